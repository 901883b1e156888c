using System.Windows.Forms;

using GUsbAmp3Component.GUsbAmp3;

namespace GUsbAmp3Component.GUsbAmp2
{
    /// <summary>
    /// Provides the GUI for configuring the gUSBamp 2.x amplifier.
    /// </summary>
    public class GUsbAmp2ConfigurationControl : GUsbAmp3ConfigurationControl
    {
        /// <summary>
        /// Checks the selection of the enabled channels and the sample rate for correctness.
        /// </summary>
        /// <returns>Returns <c>true</c> if the enabled channels and the sample rate are valid.</returns>
        public override bool ValidateDeviceConfiguration()
        {
            // Above 4800 Hz the 2.x device needs all 16 channels and no trigger line; float.Parse
            // uses the current culture, so the combo box text must match it.
            if (float.Parse((string)SamplingRateComboBox.SelectedItem) > 4800f)
            {
                if (channelSelectionListView.CheckedItems.Count != 16 || ((GUsbAmp3DeviceConfiguration)(object)Configuration).TriggerLineEnabled)
                {
                    // Returning false keeps the configuration from being accepted; the user only
                    // sees this message box.
                    System.Windows.Forms.MessageBox.Show(string.Format("For this sample rate exactly {0} channels must be selected and no trigger lines may be used!", 16), "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }
    }
}
