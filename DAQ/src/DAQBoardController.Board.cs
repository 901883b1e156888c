namespace DAQ
{
    using System;
    using FendaRel;

    public partial class DAQBoardController
    {
        /// <summary>
        /// Takes the device component named by the board's category as the selected DAQ device,
        /// opens it and listens to its events.
        /// </summary>
        private static void ConnectBoard(DeviceInfo board)
        {
            m_SelectedDaqBoardGComponent = m_GComponentConfigurator.GetGComponent(board.CategoryName) as DAQDeviceGComponent;
            m_SelectedDaqBoardGComponent.OpenDevice();

            m_SelectedDaqBoardGComponent.AbnormalAcquisitionStop += AbnormalAcquisitionStopHandler;
            m_SelectedDaqBoardGComponent.RecordingAllowedPropertyChanged += RecordingAllowedPropertyChangedHandler;
            m_SelectedDaqBoardGComponent.StandaloneRecordingPropertyChanged += StandaloneRecordingPropertyChangedHandler;
            m_SelectedDaqBoardGComponent.ConfigurationChanged += DAQBoardConfigurationChangedHandler;
            m_SelectedDaqBoardGComponent.OnDeviceSelectionChanged += GComponentTriggeredDeviceSelectionChanged;

            // the strips take over the device's current values
            RecordingAllowedPropertyChangedHandler(m_SelectedDaqBoardGComponent, EventArgs.Empty);
            StandaloneRecordingPropertyChangedHandler(m_SelectedDaqBoardGComponent, EventArgs.Empty);
        }

        /// <summary>
        /// Stops and closes the selected DAQ device and lets it go. Nothing happens when no device
        /// component is connected.
        /// </summary>
        private static void DisconnectBoard(DeviceInfo board)
        {
            DAQDeviceGComponent component = m_SelectedDaqBoardGComponent;
            if (component == null)
                return;

            if (m_IsAcquireing)
                component.StopSynchronDataAcquisition();
            m_IsAcquireing = false;
            m_IsRecording = false;
            component.CloseDevice();

            component.AbnormalAcquisitionStop -= AbnormalAcquisitionStopHandler;
            component.RecordingAllowedPropertyChanged -= RecordingAllowedPropertyChangedHandler;
            component.StandaloneRecordingPropertyChanged -= StandaloneRecordingPropertyChangedHandler;
            component.ConfigurationChanged -= DAQBoardConfigurationChangedHandler;
            component.OnDeviceSelectionChanged -= GComponentTriggeredDeviceSelectionChanged;

            if (component.State == GComponentState.ACTIVATED)
                m_GComponentConfigurator.DeActivateGComponent(component.Name);
            m_SelectedDaqBoardGComponent = null;
        }
    }
}
