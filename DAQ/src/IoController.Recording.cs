namespace DAQ
{
    internal partial class IoController
    {
        /// <summary>
        /// This passes the recording start straight on to the IO component.
        /// </summary>
        public void StartRecordingHandler()
        {
            m_IoGComponent.StartRecordingHandler();
        }
    }
}
