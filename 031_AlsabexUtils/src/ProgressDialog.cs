namespace Alsabex.Utils
{
    /// <summary>
    /// The wait dialog the device dialogs show while a measurement completes: Alsabex's progress
    /// form, whose animation steps every Speed milliseconds.
    /// </summary>
    public class ProgressDialog : Alsabex.InProgressForm
    {
        public int Speed
        {
            set { m_InProgressControl.UpdateFrequency = value; }
        }
    }
}
