/*
 * Keeps one process-wide DAQ board selection and the acquisition, recording and replay flags as
 * static state, and reports each change through static events. Init must run first: it stores the
 * main form, configurator and resource controller, initializes the loaded data connector
 * components, and subscribes to configuration loading and replay start and stop. A board becomes
 * selected through the user (DaqBoardSelectionChanged), through a loaded configuration
 * (ConfigurationLoadedHandler) or through a component (GComponentTriggeredDeviceSelectionChanged);
 * the first two disconnect the old board, connect the new one and activate its component.
 * StartDisplay, PauseDisplay, StartRecording and StopRecording check the three flags to decide
 * whether to start or stop synchronous acquisition on the selected component.
 */
namespace DAQ
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows.Forms;
    using FendaRel;

    /// <summary>
    /// DAQBoardController manages the currently selected DAQ device including
    /// recording and display modes.
    /// </summary>
    public partial class DAQBoardController
    {
        /// <summary>
        /// Holds information about attached boards
        /// </summary>
        public static DeviceList AttachedBoards => ScanDevices();

        /// <summary>
        /// Holds information about selected board
        /// </summary>
        public static DeviceInfo SelectedBoard => m_SelectedBoard;

        /// <summary>
        /// The selected DAQ device
        /// </summary>
        public static DAQDeviceGComponent SelectedDaqBoardGComponent => m_SelectedDaqBoardGComponent;

        /// <summary>
        /// Event raised in case of abnormal acquisiton stop
        /// </summary>
        public static event AbnormalAcquisitionStopEventHandler AbnormalAcquisitionStop;

        /// <summary>
        /// Event raised if the DaqBoardSelection changed
        /// </summary>
        public static event DaqBoardSelectionChanged OnDaqBoardSelectionChanged;

        /// <summary>
        /// Event raised if the DaqBoardConfiguration changed
        /// </summary>
        public static event DaqBoardConfigurationChanged OnDaqBoardConfigurationChanged;

        /// <summary>
        /// Event raised if the standalone recordig status has changed
        /// </summary>
        public static event Action<bool> StandaloneRecordingChanged;

        /// <summary>
        /// Event raised if the recording allowed status has changed
        /// </summary>
        public static event Action<bool> RecordingAllowedPropertyChanged;

        /// <summary>
        /// Raised in case of abnormal acquisition stop
        /// </summary>
        public static void OnAbnormalAcquisitionStop(string reason)
        {
            // The event is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null reference. Unlike
            // AbnormalAcquisitionStopHandler, this shows no message and leaves the flags alone.
            AbnormalAcquisitionStopEventHandler tempAbnormalAcquisitionStop = AbnormalAcquisitionStop;

            // Check for subscribers.
            if (tempAbnormalAcquisitionStop != null)
            {
                tempAbnormalAcquisitionStop(reason);
            }
        }

        /// <summary>
        /// Raised if the DaqBoardSelection changed
        /// </summary>
        public static void DaqBoardSelectionChanged(DeviceInfo selectedBoard)
        {
            // The method proceeds when nothing is selected, when clearing, or when the new board
            // differs by Equals. Reselecting an equal board does nothing. Clearing when nothing is
            // selected still proceeds and raises the event with (null, null).
            if ((m_SelectedBoard == null) || (selectedBoard == null) || (!m_SelectedBoard.Equals(selectedBoard)))
            {
                // The old board is captured before it is replaced, so it can be disconnected and
                // still be reported to subscribers.
                DeviceInfo oldSelectedBoard = m_SelectedBoard;

                if (oldSelectedBoard != null)
                {
                    // The old board is disconnected before the new one is connected.
                    DisconnectBoard(oldSelectedBoard);
                }

                if (selectedBoard != null)
                {
                    // The stored value is the result of Clone, not the caller's instance. After
                    // that the board is connected, passed to the component and the component is
                    // activated by name, in that order.
                    m_SelectedBoard = (DeviceInfo)selectedBoard.Clone();
                    ConnectBoard(m_SelectedBoard);
                    m_SelectedDaqBoardGComponent.SelectedDevices(m_SelectedBoard);
                    m_GComponentConfigurator.ActivateGComponent(m_SelectedDaqBoardGComponent.Name);
                }
                else
                {
                    m_SelectedBoard = null;
                }

                // Both flags are reset, so the next StartDisplay or StartRecording starts from
                // idle on the new board. m_IsReplaying is left as it was.
                m_IsAcquireing = false;
                m_IsRecording = false;

                DaqBoardSelectionChanged selectionChanged = OnDaqBoardSelectionChanged;

                // Check for subscribers.
                if (selectionChanged != null)
                {
                    // Subscribers receive the new board first and the old board second. The new
                    // board is null when the selection was cleared.
                    selectionChanged(m_SelectedBoard, oldSelectedBoard);
                }
            }
        }

        /// <summary>
        /// Connects the board of the loaded configuration and raises
        /// the selection changed event.
        /// </summary>
        public static void ConfigurationLoadedHandler(ConfigurationCollection configuration)
        {
            FendaRel.ConfigurationDataBase componentconfig = null;
            Exception exception = null;

            // The board named in the application configuration decides the selection. The
            // configuration argument is not read.
            DeviceInfo socketBoard = ApplicationConfigurator.Configuration.ConfiguredBoard;
            // When no board is configured, the current board stays selected and connected.
            // Subscribers are still told (null, old).
            if (socketBoard == null)
            {
                DeviceInfo oldSelectedBoard = m_SelectedBoard;
                DaqBoardSelectionChanged selectionChanged = OnDaqBoardSelectionChanged;

                // Check for subscribers.
                if (selectionChanged != null)
                {
                    selectionChanged(null, oldSelectedBoard);
                }
            }
            else
            {
                DeviceInfo oldSelectedBoard = m_SelectedBoard;

                if (oldSelectedBoard != null)
                {
                    DisconnectBoard(oldSelectedBoard);
                }

                // An exception from connecting, looking up the stored component configuration,
                // configuring or activating all lands in the catch below.
                try
                {
                    m_SelectedBoard = (DeviceInfo)socketBoard.Clone();
                    ConnectBoard(m_SelectedBoard);

                    componentconfig = ApplicationConfigurator.GComponentConfiguration.Get(m_SelectedDaqBoardGComponent.Name);
                    m_SelectedDaqBoardGComponent.Configure(componentconfig);
                    m_GComponentConfigurator.ActivateGComponent(m_SelectedDaqBoardGComponent.Name);
                }
                catch (Exception exp)
                {
                    exception = exp;
                    // The board is disconnected and the selection is set to null, so subscribers
                    // receive null as the new board after the failure is logged and shown.
                    DisconnectBoard(m_SelectedBoard);
                    m_SelectedBoard = null;
                    Console.WriteLine("Exception on connecting selected DAQ Board - " + exception.Message);
                    Console.WriteLine(exception.StackTrace);

                    Logger logger = Logger.GetInstance();
                    logger.LogMessage("Error connecting selected DAQ Board: " + exception.Message + " Stacktrace :" + exception.StackTrace);

                    MessageBoxes.DisplayWarningMessageBox("Couldn't connect selected DAQ board." + "\n\r" +
                    m_ResourceController.GetStringResource("PressOkToContinue") + "\n\r" +
                    "Reason: " + "Maybe the component that maintains the device failed to load." + "\n\r" +
                    exception.Message);
                }

                // This is either the connected board or null after a failure. The handler never
                // throws to its caller for these steps.
                DeviceInfo newSelectedBoard = m_SelectedBoard;
                DaqBoardSelectionChanged selectionChanged = OnDaqBoardSelectionChanged;

                // Check for subscribers.
                if (selectionChanged != null)
                {
                    selectionChanged(newSelectedBoard, oldSelectedBoard);
                }
            }
        }

        /// <summary>
        /// if the selecetd device changed of a GComponent this method is called in MainForm
        /// and DAQBoardController is informed about the changes
        /// </summary>
        /// <param name="gComponent">Sending device component</param>
        /// <param name="device">Description of selected device</param>
        public static void GComponentTriggeredDeviceSelectionChanged(DeviceGComponent gComponent, DeviceInfo device)
        {
            // A non-null device is stored as given: no Clone, no ConnectBoard, no activation and
            // no flag reset. Only subscribers are informed.
            if (device != null)
            {
                DeviceInfo oldDaqBoard = m_SelectedBoard;
                m_SelectedBoard = device;

                DeviceInfo newDaqBoard = m_SelectedBoard;

                DaqBoardSelectionChanged selectionChanged = OnDaqBoardSelectionChanged;

                // Check for subscribers.
                if (selectionChanged != null)
                {
                    selectionChanged(newDaqBoard, oldDaqBoard);
                }
            }
            else
            {
                // A null device goes through the full path, which disconnects the current board
                // and resets the acquisition and recording flags.
                DaqBoardSelectionChanged(null);
            }
        }

        /// <summary>
        /// Initializes the acquisition controler
        /// </summary>
        public static void Init(MainForm mainForm)
        {
            // Debug.Assert only fires in debug builds. A null form would otherwise fail at the
            // event subscription below.
            Debug.Assert(mainForm != null);

            // StartDisplay and StartRecording later switch this form's cursor.
            m_MainForm = mainForm;

            m_IsAcquireing = false;
            m_IsRecording = false;

            // The configurator and resource controller must be set before InitDeviceGComponents,
            // which uses both.
            m_GComponentConfigurator = ApplicationConfigurator.GetGComponentConfigurator();
            m_ResourceController = ApplicationConfigurator.GetMessageResourceController();

            InitDeviceGComponents();

            // register for configuration
            ApplicationConfigurator.OnConfigurationLoaded += new ConfigurationLoaded(ConfigurationLoadedHandler);

            // register for replay
            mainForm.OnStartReplay += StartReplayHandler;
            // Calling Init more than once adds these handlers again, so each event would then run
            // its handler several times.
            mainForm.OnStopReplay += StopReplayHandler;
        }

        /// <summary>
        /// Starts displaying data
        /// </summary>
        public static void StartDisplay()
        {
            // While recording or replaying, this call does nothing.
            if ((!m_IsRecording) && (!m_IsReplaying))
            {
                if (m_SelectedDaqBoardGComponent == null)
                {
                    throw new Exception("No DAQ Board selected");
                }

                // The cursor is restored in finally even if starting throws. Because
                // m_IsAcquireing is set only after a successful start, an exception leaves it
                // false.
                Cursor oldCursor = m_MainForm.Cursor;
                try
                {
                    m_MainForm.Cursor = Cursors.WaitCursor;

                    m_SelectedDaqBoardGComponent.StartSynchronDataAcquisition();
                }
                finally
                {
                    m_MainForm.Cursor = oldCursor;
                }

                m_IsAcquireing = true;
            }
        }

        /// <summary>
        /// Pauses the display of the samples.
        /// </summary>
        public static void PauseDisplay()
        {
            // Ignored while recording or replaying, so a pause cannot interrupt a recording.
            if ((!m_IsRecording) && (!m_IsReplaying))
            {
                m_SelectedDaqBoardGComponent.StopSynchronDataAcquisition();
                m_IsAcquireing = false;
            }
        }

        /// <summary>
        /// Stop recording
        /// </summary>
        public static void StopRecording()
        {
            // Acquisition stops when either flag is set, so this also ends a plain display.
            if (m_IsRecording || m_IsAcquireing)
            {
                m_SelectedDaqBoardGComponent.StopSynchronDataAcquisition();
                m_IsAcquireing = false;
                m_IsRecording = false;
            }
        }

        /// <summary>
        /// Starts recording
        /// </summary>
        public static void StartRecording()
        {
            if (m_SelectedDaqBoardGComponent == null)
            {
                throw new Exception("No DAQ Board selected");
            }

            // If the display is already acquiring, recording only sets its flag and acquisition is
            // not restarted. Example: StartDisplay then StartRecording calls
            // StartSynchronDataAcquisition once and leaves both flags true.
            if (m_IsAcquireing)
            {
                m_IsRecording = true;
            }
            else
            {
                Cursor oldCursor = m_MainForm.Cursor;
                try
                {
                    m_MainForm.Cursor = Cursors.WaitCursor;

                    m_SelectedDaqBoardGComponent.StartSynchronDataAcquisition();
                }
                finally
                {
                    m_MainForm.Cursor = oldCursor;
                }

                m_IsAcquireing = true;
                m_IsRecording = true;
            }
        }

        /// <summary>
        /// Live acquisition is stopped only if it is running and a component exists. m_IsRecording
        /// is not changed here.
        /// </summary>
        public static void StartReplayHandler()
        {
            if (m_IsAcquireing && (m_SelectedDaqBoardGComponent != null))
            {
                m_SelectedDaqBoardGComponent.StopSynchronDataAcquisition();
                m_IsAcquireing = false;
                m_IsReplaying = true;
            }

            // This sets the replay flag also when nothing was acquiring.
            m_IsReplaying = true;
        }

        public static void StopReplayHandler()
        {
            // All three flags are cleared. Acquisition is not restarted, so the display stays
            // stopped until StartDisplay is called.
            m_IsReplaying = false;
            m_IsRecording = false;
            m_IsAcquireing = false;

            if (m_SelectedDaqBoardGComponent != null)
            {
                // The component is reconfigured from its stored configuration, restoring its
                // device settings after replay.
                ConfigurationDataBase componentconfig = ApplicationConfigurator.GComponentConfiguration.Get(m_SelectedDaqBoardGComponent.Name);
                m_SelectedDaqBoardGComponent.Configure(componentconfig);
            }
        }

        /// <summary>
        /// Displays the reason of the abnormal acquisition stop and raises
        /// the abnormal acquisition stop event.
        /// </summary>
        private static void AbnormalAcquisitionStopHandler(string reason)
        {
            // The resource text is joined directly to the reason, with no separator added here.
            MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource("AbnormalAcquistionStop") + reason);

            // All three flags are cleared before subscribers run, so handlers that query state see
            // an idle controller.
            m_IsAcquireing = false;
            m_IsRecording = false;
            m_IsReplaying = false;

            AbnormalAcquisitionStopEventHandler handlerAbnormalAcquisitionStop = AbnormalAcquisitionStop;
            if (handlerAbnormalAcquisitionStop != null)
            {
                handlerAbnormalAcquisitionStop(reason);
            }
        }

        private static void RecordingAllowedPropertyChangedHandler(object sender, EventArgs args)
        {
            // The sender must be a DAQDeviceGComponent, or the cast throws InvalidCastException.
            bool recordingallowed = ((DAQDeviceGComponent)sender).RecordingAllowed;
            Action<bool> tempRecordingAllowedPropertyChanged = RecordingAllowedPropertyChanged;
            if (tempRecordingAllowedPropertyChanged  != null)
            {
                tempRecordingAllowedPropertyChanged(recordingallowed);
            }
        }

        private static void DAQBoardConfigurationChangedHandler(GComponent gComponent)
        {
            DaqBoardConfigurationChanged daqBoardConfigurationChanged = OnDaqBoardConfigurationChanged;
            // For any other GComponent type, the as-cast yields null and subscribers receive null.
            DAQDeviceGComponent component = gComponent as DAQDeviceGComponent;
            if (daqBoardConfigurationChanged != null)
            {
                daqBoardConfigurationChanged(component);
            }
        }

        private static void InitDeviceGComponents()
        {
            // The list is copied into a new List, so the loop walks a snapshot of the loaded
            // components.
            List<GComponent> loadedComponents = new List<GComponent>(m_GComponentConfigurator.GetLoadedComponents());

            foreach (GComponent component in loadedComponents)
            {
                if (component.Description.Classification == GComponentClassification.DataConnector)
                {
                    DAQDeviceGComponent daqcomponent = component as DAQDeviceGComponent;
                    try
                    {
                        daqcomponent.SetConfigDirectory(ApplicationConfigurator.ConfigDirectory);
                        if (daqcomponent.State == GComponentState.LOADED)
                        {
                            // Initialization runs only for components still in LOADED, so
                            // repeated calls do not initialize the same component twice.
                            m_GComponentConfigurator.InitializeGComponent(component.Name);
                        }
                    }
                    catch (ConfigurationException)
                    {
                        // Only ConfigurationException is caught here: the user is warned and the
                        // loop continues with the remaining components. Other exceptions propagate
                        // out of Init.
                        MessageBoxes.DisplayWarningMessageBox(m_ResourceController.GetStringResource("DeviceInitializationError")
                        + component.Name
                        + "\n" + m_ResourceController.GetStringResource("PressOkToContinue"));
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every read of AttachedBoards and fetches the configurator again from
        /// ApplicationConfigurator. Each data connector still in LOADED is initialized and then
        /// asked for its devices. Example: with two connectors, one returning null and one
        /// returning zero device names, the method returns null rather than an empty list.
        /// </summary>
        private static DeviceList ScanDevices()
        {
            GComponentConfigurator gcompConfigurator = ApplicationConfigurator.GetGComponentConfigurator();
            DeviceList deviceList = new DeviceList();

            List<GComponent> loadedComponents = gcompConfigurator.GetLoadedComponents();
            foreach (GComponent component in loadedComponents)
            {
                if (component.Description.Classification == GComponentClassification.DataConnector)
                {
                    DAQDeviceGComponent daqcomponent = component as DAQDeviceGComponent;
                    try
                    {
                        daqcomponent.SetConfigDirectory(ApplicationConfigurator.ConfigDirectory);
                        if (daqcomponent.State == GComponentState.LOADED)
                        {
                            gcompConfigurator.InitializeGComponent(component.Name);
                        }
                    }
                    catch (ConfigurationException)
                    {
                        MessageBoxes.DisplayWarningMessageBox(m_ResourceController.GetStringResource("DeviceInitializationError")
                        + component.Name
                        + "\n" + m_ResourceController.GetStringResource("PressOkToContinue"));
                    }

                    // The scan runs even when initialization above raised a
                    // ConfigurationException.
                    DeviceInfo daqDevices = daqcomponent.ScanDevices();
                    if (daqDevices != null)
                    {
                        // Results with no device names are dropped, so every entry in the list
                        // names at least one device.
                        if (daqDevices.DeviceNames.Count > 0)
                        {
                            deviceList.Add(daqDevices);
                        }
                    }
                }
            }

            if (deviceList.Count == 0)
            {
                return null;
            }

            return deviceList;
        }

        private static void StandaloneRecordingPropertyChangedHandler(object sender, EventArgs args)
        {
            // The sender must be a DAQDeviceGComponent. Subscribers receive the component's
            // current StandaloneRecording value, not the event arguments.
            bool standaloneRecording = ((DAQDeviceGComponent)sender).StandaloneRecording;
            Action<bool> tempStandaloneRecordingChanged = StandaloneRecordingChanged;
            if (tempStandaloneRecordingChanged != null)
            {
                tempStandaloneRecordingChanged(standaloneRecording);
            }
        }

        #region members

        /// <summary>
        /// Written by DaqBoardSelectionChanged, ConfigurationLoadedHandler and
        /// GComponentTriggeredDeviceSelectionChanged. A null value means no board is selected.
        /// </summary>
        private static DeviceInfo m_SelectedBoard = null;
        private static GComponentConfigurator m_GComponentConfigurator = null;
        private static DAQDeviceGComponent m_SelectedDaqBoardGComponent = null;
        private static ResourceController m_ResourceController = null;
        private static MainForm m_MainForm = null;
        /// <summary>
        /// True after a successful StartSynchronDataAcquisition call and until the next stop,
        /// selection change, replay start or abnormal stop.
        /// </summary>
        private static bool m_IsAcquireing;
        /// <summary>
        /// Set only by StartRecording, which also ensures m_IsAcquireing is true. While it is set,
        /// StartDisplay and PauseDisplay do nothing.
        /// </summary>
        private static bool m_IsRecording;
        /// <summary>
        /// Set by StartReplayHandler and cleared by StopReplayHandler and
        /// AbnormalAcquisitionStopHandler. While it is set, StartDisplay and PauseDisplay do
        /// nothing.
        /// </summary>
        private static bool m_IsReplaying;

        #endregion
    }
}
