/*
 * Connects one or more g.Nautilus amplifiers to the host framework, configures them, and streams
 * their samples into a DataBuffer. The flow runs in a fixed order. The user scans and selects
 * devices, and ConfigurationController opens them. The configuration is then sent to the first
 * device, digital I/O signals are registered, and a fresh DataBuffer is built from the
 * configuration and announced to DataBufferController. StartSynchronDataAcquisition runs
 * DoAcquisition on a dedicated thread. That thread writes each packet into the current buffer and
 * signals it until _acquisitionRunning is cleared. Errors on the worker are posted back to the UI
 * thread through the SynchronizationContext captured at start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using FendaRel;

using Bravofen.Devices.GNautilus;
using Bravofen.Gds.Client.API.Wrapper;

namespace GNautilusComponent
{
    /// <summary>
    /// GComponent for acquisition of biosignals from one or more g.Nautilus.
    /// </summary>
    public class GNautilusComponent : DAQDeviceGComponent, IAsynchronSignalSource
    {
        /// <summary>
        /// Raised for every asynchronous (digital I/O) signal the device wrapper reports while
        /// DoAcquisition is subscribed to it.
        /// </summary>
        public event AsynchronSignalDelegate NewAsynchronSignal;

        /// <summary>
        /// Worker created anew by each StartSynchronDataAcquisition call and joined by
        /// StopSynchronDataAcquisition.
        /// </summary>
        private Thread _acquisitionThread;
        /// <summary>
        /// Replaced on every reconfiguration by CreateDataBuffer; the description properties below
        /// and DoAcquisition all read whichever instance is current.
        /// </summary>
        private DataBuffer _dataBuffer;
        private GNautilusDeviceWrapper _deviceWrapper;
        private ConfigurationController _configurationController;
        private ComponentDescriptionBuilder _gNautilusDescriptionBuilder;
        /// <summary>
        /// Loop condition for DoAcquisition. The UI thread sets it before starting the worker and
        /// clears it to stop; the worker also clears it on exit so a later start is accepted.
        /// </summary>
        private bool _acquisitionRunning = false;
        private DigitalIOController _digitalIoController;
        /// <summary>
        /// Each subscriber is invoked separately with BeginInvoke, so a slow handler cannot hold up
        /// the acquisition thread that raised the signal, and handlers run concurrently rather than
        /// in sequence.
        /// </summary>
        protected void OnNewAsynchronSignal(object sender, AsynchronSignal signal)
        {
            if (NewAsynchronSignal != null)
            {
                //dispatches this event implicit in a background thread using Delegate.BeginInvoke()
                foreach (AsynchronSignalDelegate handler in NewAsynchronSignal.GetInvocationList())
                    handler.BeginInvoke(sender, signal, null, null);

            }
        }
        /// <summary>
        /// Length of internal data buffer in seconds
        /// </summary>
        public TimeSpan DataBufferLength
        {
            get
            {
                // Ten seconds of history; DataBuffer turns this into ceil(rate × 10) samples, e.g.
                // 250 Hz gives 2500 samples per channel.
                return new TimeSpan(0, 0, 10); ;
            }
        }
        /// <summary>
        /// Returns the device wrapper.
        /// </summary>
        /// <returns>GNautilusDeviceWrapper</returns>
        public GNautilusDeviceWrapper GetDevice()
        {
            return _deviceWrapper;
        }


        /// <summary>
        /// Returns the current component configuration or sets a configuration.
        /// </summary>
        public ComponentConfiguration Configuration
        {
            get
            {
                // The controller owns the configuration object, so every reader in this class sees
                // the same instance it updates.
                return _configurationController.Configuration;
            }
            private set
            {
                _configurationController.Configuration = value;
            }
        }

        /// <summary>
        /// Returns the last acquisition task description or null.
        /// </summary>
        public override AcquisitionTaskDescription AcquisitionTaskInfo
        {
            get
            {
                // These three properties delegate to the most recently created DataBuffer, so they
                // change whenever TransmitCreateAndNotify builds a new one.
                return _dataBuffer.TaskDescription;
            }
        }

        /// <summary>
        /// Returns the last device description or null.
        /// </summary>
        public override DAQDeviceDescription DeviceDescription
        {
            get
            {
                return _dataBuffer.DaqDeviceDescription;
            }
        }

        /// <summary>
        /// Returns the last device capabilities or null.
        /// </summary>
        public override DAQDeviceCapabilities DeviceCapabilities
        {
            get
            {
                return _dataBuffer.DaqDeviceCapabilities;
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public GNautilusComponent()
        {
            // The wrapper is shared by the configuration controller, the description builder and
            // acquisition, so they all operate on the same device connection.
            _deviceWrapper = new GNautilusDeviceWrapper();
            _configurationController = new ConfigurationController(_deviceWrapper);
            _gNautilusDescriptionBuilder = new ComponentDescriptionBuilder(_deviceWrapper);
            _digitalIoController = new DigitalIOController(this);

            // Construction fails with NotSupportedException when the device libraries cannot be
            // loaded, so a component instance exists only when the libraries were loadable.
            if (!AllDevicesLoadable())
            {
                throw new NotSupportedException("g.Nautilus GComponent: At least one library required to operate a device supported by this component could not be loaded. Maybe it is not installed.");
            }
        }

        /// <summary>
        /// Returns whether the libraries required by this component could be initialized.
        /// </summary>
        public bool AllDevicesLoadable()
        {
            // Any exception, including one from Initialize, is swallowed and reported as false. On
            // success the client library has been initialized as a side effect; CloseDevice later
            // uninitializes it.
            try
            {
                if (!(new GNautilusGdsClientApiLibraryWrapper().IsDeviceLibraryLoadable()))
                {
                    return false;
                }
                GdsClientApiLibraryWrapper.Initialize();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prepare down streaming device.
        /// Do not open an exclusive connection to your device.
        /// Will be called in context of the main thread.
        /// </summary>
        public override void Init()
        {
            // nothing to do here
        }

        private void ShowGDSDiedMessageBox(GdsException ex)
        {
            // Only the GDS_DIED error code produces a dialog; other GdsExceptions are handled by
            // the caller without user feedback here.
            if (ex != null && ex.ErrorCode == GdsClientApiLibraryWrapper.ErrorCodes.GDS_DIED)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Scans for available device connections
        /// </summary>
        /// <returns>List available device connections</returns>
        public override DeviceInfo ScanDevices()
        {
            try
            {
                // The liveness check comes first so a dead service surfaces as a GdsException,
                // which is caught below instead of failing later inside the scan.
                _deviceWrapper.AssertGDSIsAlive();
                return _deviceWrapper.GetAttachedDevices(true);
            }
            catch (GdsException ex)
            {
                ShowGDSDiedMessageBox(ex);
                Logger.GetInstance().LogMessage(string.Format("Scan Info: Couldn't scan for 'g.Nautilus' devices. {0}", ex.Message));
                // Null tells the caller no devices could be listed; the reason is only in the log.
                return null;
            }
        }

        /// <summary>
        /// Handles selected device.
        /// </summary>
        /// <param name="selectedDevices">list of selected devices</param>
        public override void SelectedDevices(DeviceInfo selectedDevices)
        {
            try
            {
                // Device selection is rejected unless the component is INITIALIZED or ACTIVATED;
                // the exception lands in the general catch below, which closes the device.
                if (State != GComponentState.INITIALIZED && State != GComponentState.ACTIVATED)
                {
                    throw new Exception(string.Format("g.Nautilus GComponent not in {0} or {1} state", GComponentState.INITIALIZED.ToString(), GComponentState.ACTIVATED.ToString()));
                }
                _deviceWrapper.AssertGDSIsAlive();

                bool deviceStillOpen = false;

                // Try to establish connections to the selected devices.
                do
                {
                    // Keeps retrying the connection while the user chooses Retry; Cancel throws,
                    // which leaves the loop and reaches the outer catch-all.
                    try
                    {
                        _configurationController.NewDeviceSelection(selectedDevices);
                        deviceStillOpen = true;
                    }
                    catch (Exception ex1)
                    {
                        MessageBoxButtons buttons = MessageBoxButtons.RetryCancel;
                        DialogResult result = MessageBox.Show(ex1.Message, "Error", buttons);
                        if (result == DialogResult.Cancel)
                        {
                            throw new Exception("Couldn't connect to device.");
                        }
                    }
                }
                while (!deviceStillOpen);

                // The new selection is configured immediately; the bool result is not checked
                // because ConfigureInternal already shows its own error dialog.
                ConfigureInternal(Configuration);
            }
            catch (GdsException ex)
            {
                ShowGDSDiedMessageBox(ex);
                // On any failure the device is closed and listeners are told the selection is now
                // empty (null).
                CloseDevice();
                raise_OnDeviceSelectionChanged(this, null);
            }
            catch
            {
                CloseDevice();
                raise_OnDeviceSelectionChanged(this, null);
            }
        }

        /// <summary>
        /// Disconnect from device.
        /// </summary>
        public override void CloseDevice()
        {
            // Digital I/O signals are detached before the connection is dropped.
            _digitalIoController.UnregisterSignals();
            bool gdsNotDied = false;
            try 
            {
                // Disconnect reports whether the service is still alive. If it throws, the flag
                // stays false, the library is left initialized, and the exception propagates after
                // the finally block.
                gdsNotDied = _deviceWrapper.Disconnect();
            }
            finally 
            {
                if (gdsNotDied)
                    GdsClientApiLibraryWrapper.Uninitialize();
            
            }
        }

        /// <summary>
        /// See FendaRel::IConfigurable. Gets called when the configuration has changed externally.
        /// Will be called in context of the main thread.
        /// </summary>
        /// <param name="configuration">New configuration</param>
        public override void Configure(ConfigurationDataBase configuration)
        {
            try
            {
                // Unlike ConfigureInternal, a failure here is only logged, and the device is
                // closed and deselected instead of showing a dialog.
                _deviceWrapper.AssertGDSIsAlive();
                _configurationController.Configuration = configuration as ComponentConfiguration;

                RecordingAllowed = true;
                // ConfigureDigitalIo ends in TransmitCreateAndNotify, so an external configuration
                // also reaches the device and replaces the data buffer.
                ConfigureDigitalIo(_configurationController.Configuration);

            }
            catch (Exception ex)
            {
                Logger.GetInstance().LogMessage(string.Format("g.Nautilus: Failed to configure device. {0}", ex.Message));
                CloseDevice();
                raise_OnDeviceSelectionChanged(this, null);
            }

        }

        /// <summary>
        /// Checks if this configuration is applicable to connected device. Transmits the configuration to device if all checks succeed.
        /// Creates BasicDataBuffer. If successful notifies UI than configuration has changed.
        /// </summary>
        /// <param name="configuration">New configuration</param>
        /// <returns>true if this configuration is applicable to connected device.</returns>
        internal bool ConfigureInternal(ConfigurationDataBase configuration)
        {
            try
            {
                _deviceWrapper.AssertGDSIsAlive();
                RecordingAllowed = true;

                // Validation and transmission happen inside these calls; any exception means the
                // configuration is not applicable, and false is returned after showing the
                // message. The dialog relies on this to revert.
                _configurationController.NewConfigurationInternal(configuration as ComponentConfiguration);
                ConfigureDigitalIo(configuration as ComponentConfiguration);
                return true; // no exception was thrown => configuration is applicable
            }
            catch (GdsException ex)
            {
                MessageBox.Show(string.Format("A device reported an error while transmitting the settings.\n\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("A device reported an error while transmitting the settings.\n\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
        }

        /// <summary>
        /// The passed configuration must have at least as many device entries as the current one,
        /// because it is indexed by the same position i.
        /// </summary>
        internal void ConfigureDigitalIo(ComponentConfiguration configuration)
        {
            List<AsynchronSignalDescription> signalDescriptions = new List<AsynchronSignalDescription>();
            SortedDictionary<int, uint> additionalChannelsPerDevice = new SortedDictionary<int, uint>(); //deviceNumber, bufferLength

            for (int i = 0; i < _configurationController.Configuration.DeviceConfiguration.Count; i++)
            {
                ComponentDeviceConfiguration componentDeviceConfiguration = _configurationController.Configuration.DeviceConfiguration[i];
                // The current configuration takes over each device's digital I/O settings from the
                // passed one before the wrapper applies them.
                componentDeviceConfiguration.DigitalIoSettings = configuration.DeviceConfiguration[i].DigitalIoSettings;
                List<AsynchronSignalDescription> newSignalDescriptions = _deviceWrapper.SetDigitalIoSettings(configuration.DeviceConfiguration.ElementAt(i));
                foreach (AsynchronSignalDescription item in newSignalDescriptions)
                {
                    if (item.IsEnabled && item.Direction == DigitalIODirection.In && item.IsTrigger)
                    {
                        additionalChannelsPerDevice[i + 1] = 1;
                    }
                }
                // Descriptions returned by the wrapper are only published for devices whose
                // digital I/O settings are non-null.
                if (componentDeviceConfiguration.DigitalIoSettings != null)
                {
                    signalDescriptions.AddRange(newSignalDescriptions);
                }
            }

            _digitalIoController.SignalDescriptions = signalDescriptions;
            // Unregistering before registering replaces the previous signal set instead of adding
            // to it.
            _digitalIoController.UnregisterSignals();
            _digitalIoController.RegisterSignals();

            // Always the final step, so every digital I/O change also retransmits the
            // configuration and rebuilds the buffer.
            TransmitCreateAndNotify();
        }

        /// <summary>
        /// Transmits configuration to device, creates BasicDataBuffer, notifies UI.
        /// </summary>
        internal void TransmitCreateAndNotify()
        {
            // Order matters: the device gets its settings first, then a buffer is sized from the
            // same configuration, then the UI is notified so it reads the new buffer's
            // descriptions.
            TransmitConfiguration();
            _dataBuffer = CreateDataBuffer();
            OnConfigurationChanged(this); //OnConfigurationChanged
        }

        /// <summary>
        /// Returns current configuration.
        /// </summary>
        /// <returns>Current configuration</returns>
        public override ConfigurationDataBase GetConfiguration()
        {
            return _configurationController.Configuration;
        }

        /// <summary>
        /// Starts data acquisition. Acquisition thread context: Do not touch the user interface in this context.
        /// </summary>
        public override void StartSynchronDataAcquisition()
        {
            // The context is captured on the calling thread; DoAcquisition uses it to post error
            // handling back to this thread.
            SynchronizationContext synchronizationContext = SynchronizationContext.Current;
            // Only one acquisition at a time; the flag is set just before the acquisition thread starts.
            if (_acquisitionRunning)
                throw new GComponentException("g.Nautilus: Acquisition already running!");
            if (synchronizationContext == null)
                throw new GComponentException("g.Nautilus: Internal error. Cannot start data acquisition from a non-UI thread.");

            // A foreground thread at highest priority, so the process does not exit while
            // acquisition runs and packet reads are favoured over other work.
            _acquisitionThread = new Thread(new ParameterizedThreadStart(DoAcquisition));
            _acquisitionThread.Name = "GNautilusComponent Data Acquisition Thread";
            _acquisitionThread.IsBackground = false;
            _acquisitionThread.Priority = ThreadPriority.Highest;
            _acquisitionRunning = true;
            _acquisitionThread.Start(synchronizationContext);
        }

        /// <summary>
        /// Stops data acquisition.
        /// </summary>
        public override void StopSynchronDataAcquisition()
        {
            // Clearing the flag lets the loop finish its current WriteData call; Join then waits
            // until the finally block has reset the buffer and stopped streaming.
            _acquisitionRunning = false;
            _acquisitionThread.Join();
        }
        private void StopDataAcquisitionAbnormal(string message)
        {
            // Runs on the UI thread via Post, so it may notify the framework and raise the
            // selection change from there.
            Logger.GetInstance().LogMessage(string.Format("g.Nautilus:  Abnormal Acquistion Stop."));
            OnAbnormalAcquisitionStop(message);
            raise_OnDeviceSelectionChanged(this, null);
        }

        /// <summary>
        /// Reads data packets and store it into data buffer.
        /// </summary>
        public void DoAcquisition(object parameter)
        {
            SynchronizationContext synchronizationContext = parameter as SynchronizationContext;

            // Sample numbering starts at 1 because DataBuffer.Read rejects start numbers below 1
            // and maps sample n to slot (n − 1) mod capacity.
            CurrentSampleNumber = 1;
            ulong receivedSamples = 0;
            uint bufferSizeInSeconds = 10;
            int dataReadyThresholdInMs = 30;
            ulong bytesPerScan = 0;
            uint sampleRate = 0;
            Exception dataAcquisitionError = null;

            try
            {
                #region Data Aquistion

                _deviceWrapper.AssertGDSIsAlive();

                // Only the first device's sample rate is used for the whole acquisition, matching
                // the rate CreateAcquisitionTaskDescription stores.
                sampleRate = _configurationController.Configuration.DeviceConfiguration[0].BasicConfiguration.SampleRate;
                // Returns the number of bytes per scan, which every WriteData call in the loop
                // uses.
                bytesPerScan = _deviceWrapper.InitializeAcquisition(bufferSizeInSeconds, dataReadyThresholdInMs, sampleRate);
                _deviceWrapper.NewAsynchronSignal += new AsynchronSignalDelegate(OnNewAsynchronSignal);

                while (_acquisitionRunning)
                {
                    // Each call copies the next packet into _dataBuffer at CurrentSampleNumber and
                    // returns how many samples it wrote, which may be zero.
                    receivedSamples = _deviceWrapper.WriteData(
                        _dataBuffer, CurrentSampleNumber, bytesPerScan, sampleRate, 
                        ((GNautilusDeviceConfiguration)_configurationController.Configuration.DeviceConfiguration[0].BasicConfiguration).DigitalIOs, _gNautilusDescriptionBuilder.DigIOOffset
                    );

                    if (receivedSamples > 0)
                    {
                        // Only after the data is in the buffer are filters called and trigger
                        // events set, so consumers never see a range before it is written.
                        // Example: a first packet of 30 samples gives SignalDataReady(1, 30),
                        // HighestValidSampleNumber becomes 31, and the next packet starts at 31.
                        _dataBuffer.SignalDataReady((long)CurrentSampleNumber, (int)receivedSamples);
                    }

                    CurrentSampleNumber += receivedSamples; // add received scans to current scan
                }
                #endregion

            }
            catch (Exception ex)
            {
                Logger.GetInstance().LogMessage(string.Format("g.Nautilus: Error during acquisition. {0}", ex.Message));
                dataAcquisitionError = ex;
            }
            finally
            {
                // Cleanup runs on both normal stop and error: unsubscribe, clear the buffer's
                // valid range, then stop streaming.
                _deviceWrapper.NewAsynchronSignal -= new AsynchronSignalDelegate(OnNewAsynchronSignal);
                _dataBuffer.Reset();

                try
                {
                    // A failure to stop streaming is only logged, so it cannot hide the original
                    // acquisition error or skip the flag reset below.
                    _deviceWrapper.StopStreaming();
                }
                catch (Exception ex)
                {
                    // consume
                    Logger.GetInstance().LogMessage(string.Format("g.Nautilus: Error terminating data acquisition. {0}", ex.Message));
                }

                // Only a failed acquisition is reported; the UI-thread handler logs it, raises the
                // abnormal stop and deselects the device.
                if (dataAcquisitionError != null)
                {
                    // notify UI thread about thread abortion
                    synchronizationContext.Post(obj => { StopDataAcquisitionAbnormal(dataAcquisitionError.Message); }, null);
                }

                // Cleared on both paths so a later StartSynchronDataAcquisition does not report an
                // acquisition as still running.
                _acquisitionRunning = false;
            }
        }


        /// <summary>
        /// Gets called when selecting the component for active server.
        /// </summary>
        public override void OpenDevice()
        {
        }

        /// <summary>
        /// Transmits configuration.
        /// </summary>
        private void TransmitConfiguration()
        {
            // Only the first device's basic configuration is sent.
            _deviceWrapper.SetConfiguration((GNautilusDeviceConfiguration)_configurationController.Configuration.DeviceConfiguration[0].BasicConfiguration);
        }

        /// <summary>
        /// Creates DataBuffer according to description of the connected device and signals that it is ready.
        /// </summary>
        private DataBuffer CreateDataBuffer()
        {
            DAQDeviceDescription deviceDescription = CreateDeviceDescription();
            DAQDeviceCapabilities deviceCapabilities = CreateDeviceCapabilities(deviceDescription);
            AcquisitionTaskDescription taskDescription = CreateAcquisitionTaskDescription(deviceDescription);

            // The buffer is stored in the field here as well as returned, so DataBufferController
            // is signalled with the same instance the component keeps.
            _dataBuffer = new DataBuffer(taskDescription, deviceDescription, deviceCapabilities, this.DataBufferLength);
            DataBufferController.SignalNewDataBufferReady(_dataBuffer);
            return _dataBuffer;
        }

        /// <summary>
        /// Creates an acquisition task description accoring to connected device.
        /// </summary>
        /// <param name="deviceDescription">Device description.</param>
        /// <returns>AcquisitionTaskDescription.</returns>
        private AcquisitionTaskDescription CreateAcquisitionTaskDescription(DAQDeviceDescription deviceDescription)
        {
            // Both builders need the description, so a null one fails fast with
            // ArgumentNullException.
            if (deviceDescription == null)
            {
                throw new ArgumentNullException("deviceDescription");
            }

            AcquisitionTaskDescription taskDescription = new AcquisitionTaskDescription();
            List<ChannelProperties> analogChannelProperties = new List<ChannelProperties>();
            // The builder receives the empty list before the loop, so whatever it adds per device
            // ends up in ChannelProperties, and the list's count becomes the channel count.
            _gNautilusDescriptionBuilder.AnalogChannelProperties = analogChannelProperties;

            int channelNumber = 1; // number of next channel
            // Devices are numbered from 1 in configuration order. DataBuffer groups its storage by
            // these numbers, and channelNumber carries across devices by reference.
            int deviceNumber = 0; // number of current device

            foreach (ComponentDeviceConfiguration cfg in _configurationController.Configuration.DeviceConfiguration)
            {
                deviceNumber++;

                if (cfg.BasicConfiguration.DeviceType == Bravofen.Devices.DeviceTypes.gNautilus)
                {
                    _gNautilusDescriptionBuilder.BuildChannelProperties(cfg, deviceDescription, deviceNumber, true, ref channelNumber);
                }
                else
                {
                    // Any device type other than g.Nautilus aborts the whole build.
                    throw new ArgumentException(string.Format("Device type '{0}' in combination with configuration type '{1}' not supported.",
                        cfg.BasicConfiguration.DeviceType.ToString(), cfg.GetType().ToString()));
                }
            }


            taskDescription.ChannelProperties = analogChannelProperties;
            taskDescription.NumberOfAcquiredChannels = analogChannelProperties.Count;
            taskDescription.RecordingDateBegin = DateTime.Now;
            // The rate of the first device stands for all devices; DataBuffer sizes its capacity
            // from it.
            taskDescription.SamplingFrequency = (int)this._configurationController.Configuration.DeviceConfiguration[0].BasicConfiguration.SampleRate;
            
            return taskDescription;
        }

        /// <summary>
        /// Creates a device description according to connected device.
        /// </summary>
        /// <returns>DAQDeviceDescription.</returns>
        private DAQDeviceDescription CreateDeviceDescription()
        {
            DAQDeviceDescription deviceDescription = new DAQDeviceDescription();
            // Fixed range of ±250000 uV, independent of the configuration.
            deviceDescription.MaxValue = 250000;
            deviceDescription.MinValue = -250000;
            deviceDescription.Unit = "uV";
            deviceDescription.Vendor = "Example Instruments";
            deviceDescription.Name = "g.Nautilus (";

            // Each serial number is followed by a space, e.g. serials X1 and X2 give "g.Nautilus
            // (X1 X2 )".
            foreach (ComponentDeviceConfiguration cfg in _configurationController.Configuration.DeviceConfiguration)
            {
                deviceDescription.Name += cfg.BasicConfiguration.SerialNumber + " ";
            }
            deviceDescription.Name += ")";
            return deviceDescription;
        }

        /// <summary>
        /// Creates a device capabilities according to connected device.
        /// </summary>
        /// <param name="deviceDescription">Device description.</param>
        /// <returns>DAQDeviceCapabilities.</returns>
        private DAQDeviceCapabilities CreateDeviceCapabilities(DAQDeviceDescription deviceDescription)
        {
            if (deviceDescription == null)
            {
                throw new ArgumentNullException("deviceDescription");
            }

            DAQDeviceCapabilities deviceCapabilities = new DAQDeviceCapabilities();
            List<ChannelProperties> analogChannelProperties = new List<ChannelProperties>();
            // Same builder pattern as the task description, but the list becomes the capabilities'
            // analog channels, and false is passed to BuildChannelProperties instead of true.
            _gNautilusDescriptionBuilder.AnalogChannelProperties = analogChannelProperties;

            int channelNumber = 1; // number of next channel
            int deviceNumber = 0; // number of current device

            foreach (ComponentDeviceConfiguration cfg in _configurationController.Configuration.DeviceConfiguration)
            {
                deviceNumber++;

                if (cfg.BasicConfiguration.DeviceType == Bravofen.Devices.DeviceTypes.gNautilus)
                {
                    _gNautilusDescriptionBuilder.BuildChannelProperties(cfg, deviceDescription, deviceNumber, false, ref channelNumber);
                }
                else
                {
                    throw new ArgumentException(string.Format("Device type '{0}' in combination with configuration type '{1}' not supported.",
                        cfg.BasicConfiguration.DeviceType.ToString(), cfg.GetType().ToString()));
                }
            }

            deviceCapabilities.AnalogChannelProperties = analogChannelProperties;
            deviceCapabilities.NumberOfAnalogInputChannels = analogChannelProperties.Count;
            return deviceCapabilities;
        }
    }
}
