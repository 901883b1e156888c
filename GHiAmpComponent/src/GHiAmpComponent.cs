using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using FendaRel;
using Bravofen.Devices.GHiAmp;
using Alsabex.Utils;

namespace GHiAmpComponent
{
    /// <summary>
    /// INSERTS "THE" NEW COMPONENT INTO THE OLD FRAMEWORK
    /// </summary>
    public class GHiAmpComponent: DAQDeviceGComponent, IAsynchronSignalSource, IToolStripProvider
    {
        /// <summary>
        /// Only stored here; SetConfigDirectory writes it, but nothing in this class reads it back.
        /// </summary>
        private string _dataDirectory;
        private ConfigurationController _configurationController;
        private DeviceController _deviceController;
        private DigitalIoController _digitalIoController;
        private DataBuffer _dataBuffer;
        private GHiAmp.GHiAmpDescriptionBuilder _gHiAmpDescriptionBuilder;

        #region Threads

        /// <summary>
        /// Created anew on each start; StopSynchronDataAcquisition joins it, so calling stop before
        /// any start dereferences null.
        /// </summary>
        private Thread _acquireThread;
        /// <summary>
        /// Set true just before the acquisition thread is started, and cleared by
        /// stop or by an error; the loop in DoAcquisition runs while it is true.
        /// </summary>
        private bool _acquisitionRunning;

        #endregion

        #region AsyncSignals

        public event AsynchronSignalDelegate NewAsynchronSignal;

        #endregion

        #region ToolStripChangedEvent
        public event ToolStripChangedDelegate ToolStripChanged;

        /// <summary>
        /// Raises the <see cref="NewAsynchronSignal"/> event.
        /// </summary>
        /// <param name="sender">the object sending the event</param>
        /// <param name="signal">the signal that triggered the event</param>
        protected void OnNewAsynchronSignal(object sender, AsynchronSignal signal)
        {
            if (NewAsynchronSignal != null)
            {
                // Each handler is invoked in turn on the calling thread, so during acquisition
                // handlers run on the device callback or acquisition thread, not the UI thread.
                foreach (Delegate del in NewAsynchronSignal.GetInvocationList())
                {
                    ((AsynchronSignalDelegate)del)(sender, signal);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="ToolStripChanged"/> event.
        /// </summary>
        /// <param name="toolStrip">The tool strip which has been changed.</param>
        protected void OnToolStripChanged(ToolStrip toolStrip)
        {
            if (ToolStripChanged != null)
            {
                ToolStripChanged(this, toolStrip);
            }
        }

        #endregion

        #region Properties

        #region DeviceInfo

        /// <summary>
        /// Gets the category (= "friendly" manufacturer name) of this device.
        /// </summary>
        /// <value>GHiAmpComponent</value>
        public new static string CategoryName
        {
            get 
            { 
                return "GHiAmpComponent"; 
            }
        }

        /// <summary>
        /// Gets the "friendly" model name of this device.
        /// </summary>
        /// <value>g.HIamp</value>
        public new static string NiceName
        {
            get
            {
                return "g.HIamp";
            }
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Gets the configuration of this component.
        /// </summary>
        /// <value>The current configuration</value>
        public new ComponentConfiguration Configuration
        {
            get
            {
                return _configurationController.Configuration;
            }
            private set
            {
                _configurationController.Configuration = value;
            }
        }

        /// <summary>
        /// Gets the number of currently configured devices.
        /// </summary>
        /// <value>The number of configured devices.</value>
        public int NumberOfConfiguredDevices
        {
            get
            {
                return _deviceController.NumberOfConfiguredDevices;
            }
        }

        /// <summary>
        /// Gets or sets the directory where config files are to be saved.
        /// </summary>
        /// <value>A string containing the directory.</value>
        public string DataDirectory
        {
            get
            {
                return _dataDirectory;
            }
            set
            {
                _dataDirectory = value;
            }
        }

        #endregion

        #region AcquisitonTask

        public override AcquisitionTaskDescription AcquisitionTaskInfo
        {
            get
            {
                return _dataBuffer.TaskDescription;
            }
        }

        #endregion

        #region DeviceDescriptions

        public override DAQDeviceDescription DeviceDescription
        {
            get
            {
                return _dataBuffer.DaqDeviceDescription;
            }
        }

        public override DAQDeviceCapabilities DeviceCapabilities
        {
            get
            {
                return _dataBuffer.DaqDeviceCapabilities;
            }
        }
        #endregion
        #region DataBufferLength
        /// <summary>
        /// Gets the length of the internal data buffer.
        /// </summary>
        /// <value>The length of the internal data buffer in seconds.</value>
        public TimeSpan DataBufferLength
        {
            get
            {
                // Ten seconds of samples; passed to every DataBuffer this component creates.
                return new TimeSpan(0, 0, 10);
            }
        }


        /// <summary>
        /// Gets the TimeFrame, this is the period of the timer of the data acquisition.
        /// </summary>
        /// <value>The timer period, which is 20 milliseconds.</value>
        public TimeSpan TimeFrame
        {
            get
            {
                // Twenty milliseconds; copied to each device before configuration and before
                // acquisition so all devices deliver data in the same block period.
                return new TimeSpan(0, 0, 0, 0, 20);
            }
        } 
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GHiAmpComponent"/> class.
        /// </summary>
        /// <exception cref="System.NotSupportedException">thrown if required libraries can not be loaded.</exception>
        public GHiAmpComponent()
        {
            _deviceController = new DeviceController();

            _configurationController = new ConfigurationController(_deviceController);

            _digitalIoController = new DigitalIoController(this);
            _digitalIoController.ToolStripChanged += DigitalIoController_ToolStripChanged;
            _digitalIoController.DigitalOutButtonClicked += DigitalIoController_DigitalOutButtonClicked;

            _gHiAmpDescriptionBuilder = new GHiAmp.GHiAmpDescriptionBuilder();
            // Construction fails as a whole if any supported device library cannot be loaded, so
            // the framework never gets a half-usable component.
            if (AllDevicesLoadable() == false)
            {
                throw new System.NotSupportedException("g.HIamp GComponent: At least one library required to operate a device" +
                    " supported by this component could not be loaded. Maybe it is not installed.");
            }
        }

        #endregion

        #region Helpers

        public bool AllDevicesLoadable()
        {
            SupportedDeviceCategory[] supportedDevices = GetSupportedDeviceCategories();
            foreach (var dev in supportedDevices)
            {
                try
                {
                    // A wrapper with an empty serial number is created only to ask whether its
                    // native library loads; any exception, including a missing DLL, counts as not
                    // loadable.
                    if (DeviceWrapper.Create(dev.Type, string.Empty).IsDeviceLibraryLoadable() == false)
                    {
                        return false;
                    }
                }
                catch (Exception) // yes, we want to explicitly swallow all exceptions.
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Mandatory GComponent methods

        /// <summary>
        /// Nothing to do here.
        /// </summary>
        public override void Init()
        {

        }

        /// <summary>
        /// Scans for attached g.HIamp devices.
        /// </summary>
        /// <returns>An array containing <see cref="DeviceInfo"/> structures, one for each attached device</returns>
        public override DeviceInfo ScanDevices()
        {
            return _deviceController.GetAttachedDevices(true);
        }

        /// <summary>
        /// Gets the first device instance for a given device class name.
        /// </summary>
        /// <param name="serialNumber">Serial number of the device.</param>
        /// <returns>Instance of a supported bravoFen device or null, if no device was found for the given class name.</returns>
        public DeviceWrapper GetDevice(string serialNumber)
        {
            return _deviceController.GetDevice(serialNumber);
        }

        /// <summary>
        /// Gets the tool strip controlling the digital I/O functionality of this component, or <see langword="null"/> 
        /// if the device doesn't provide digital I/O signals at all.
        /// </summary>
        /// <returns>The digital I/O tool strip.</returns>
        public virtual ToolStrip GetToolStrip()
        {
            return _digitalIoController.DIoToolStrip;
        }

        /// <summary>
        /// Gets the current device configuration.
        /// </summary>
        /// <returns>An configuration object which represents the component configuration.</returns>
        public override ConfigurationDataBase GetConfiguration()
        {
            return _configurationController.Configuration;
        }

        /// <summary>
        /// Sets the directory for loading and storing device configurations.
        /// </summary>
        /// <param name="directory">Absolute directory path.</param>
        public override void SetConfigDirectory(string directory)
        {
            DataDirectory = directory;
        }

        /// <summary>
        /// Sets the device this component is to use.
        /// </summary>
        /// <param name="selectedDevices">A <see cref="DeviceInfo"/> with exactly one element containing the device info
        /// for the device selected by the framework user.</param>
        /// <exception cref="Exception">
        /// Thrown if the <see cref="GHiAmpComponent"/> is not in one of the states 
        /// <see cref="GComponentState.INITIALIZED"/> or <see cref="GComponentState.ACTIVATED"/>
        /// </exception>
        public override void SelectedDevices(DeviceInfo selectedDevices)
        {
            if (this.State != GComponentState.INITIALIZED && this.State != GComponentState.ACTIVATED)
            {
                throw new Exception("g.HIamp GComponent not in INITIALIZED or ACTIVATED state");
            }
            // Order matters: the device controller must know the new devices before the
            // configuration controller builds a configuration for them, and ConfigureInternal then
            // transmits that configuration to those devices.
            _deviceController.SetDevices(selectedDevices);
            _configurationController.NewDeviceSelection(selectedDevices);
            ConfigureInternal(Configuration);
        }

        /// <summary>
        /// Currently does nothing, because we can't "open" a device in the old framework.
        /// </summary>
        public override void OpenDevice()
        {

        }

        /// <summary>
        /// Only unregisters the digital I/O signals, because we can't "close" a device in the old framework.
        /// </summary>
        public override void CloseDevice()
        {
            _digitalIoController.UnregisterSignals();
        }

        /// <summary>
        /// Starts acquiring data synchronously, filling in a big buffer which can be accessed while acquiring
        /// via the <see cref="DataBufferController"/>.
        /// </summary>
        /// <exception cref="System.IO.IOException">Thrown if the start of the acquisition fails.</exception>
        public override void StartSynchronDataAcquisition()
        {
            // Forced collection before the high-priority thread starts, so a collection pause is
            // less likely to delay the first data blocks.
            GC.Collect(); // collect any garbage that may impede acquisition performance
            if (_acquisitionRunning == true)
            {
                throw new GComponentException("g.HIamp: Acquisition already running!");
            }
            try
            {
                // Throws on an invalid configuration without showing a message box; the catch
                // below wraps it into an IOException for the caller.
                ValidateConfiguration(false, true);
                _acquireThread = new Thread(DoAcquisition);
                _acquireThread.Name = "GHiAmpComponent Data Acquisition Thread";
                // Foreground thread, so the process keeps running until the acquisition loop ends
                // and devices are stopped in its finally block.
                _acquireThread.IsBackground = false;
                _acquireThread.Priority = ThreadPriority.Highest;

                _acquisitionRunning = true;
                _acquireThread.Start();
            }
            catch (Exception ex)
            {
                // Only thread creation or validation failures reach here; errors during device
                // start happen later on the new thread and are reported through
                // StopAcquisitionAbnormal instead.
                _acquisitionRunning = false;
                _dataBuffer.Reset();
                string error = "Couldn't start data acquisition.";
                if (ex is ValidationException)
                {
                    error += " The selected configuration is invalid.";
                }
                if (ex is DeviceException)
                {
                    error += " A device reported an error while transmitting the settings.";
                }
                throw new System.IO.IOException(String.Format("{0}\n\n{1}", error, ex.Message), ex);
            }
        }

        /// <summary>
        /// Stops the current synchronous data acquisition.
        /// </summary>
        public override void StopSynchronDataAcquisition()
        {
            _acquisitionRunning = false;
            // Blocks the caller until the acquisition thread has stopped every device and reset
            // the buffer.
            _acquireThread.Join();
        }

        /// <summary>
        /// Reads the value of an digital input channel.
        /// </summary>
        /// <param name="channel">the channel to be read</param>
        /// <returns>the value of the specified channel</returns>
        public override bool ReadDigitalIO(DigitalInputChannel channel)
        {
            DeviceWrapper device = _deviceController.GetDevice(channel.DeviceName);
            if (device == null)
            {
                throw new DeviceException(String.Format("Error while reading digital I/O - Unknown Device: {0}", channel.DeviceName));
            }
            DigitalIoDescription[] digitalInputChannels = device.GetDigitalInputs();

            // Channel numbers are 1-based; channel 1 reads index 0. A number above the device's
            // input count throws IndexOutOfRangeException.
            return digitalInputChannels[channel.ChannelNumber - 1].Value;
        }

        /// <summary>
        /// Writes a value to a given digital output channel.
        /// </summary>
        /// <param name="channel">The desired channel.</param>
        /// <param name="value">The value to be written.</param>
        public override void WriteDigitalIO(DigitalOutputChannel channel, bool value)
        {
            DeviceWrapper device = _deviceController.GetDevice(channel.DeviceName);
            if (device == null)
            {
                throw new DeviceException(String.Format("Error while reading digital I/O - Unknown Device: {0}", channel.DeviceName));
            }
            // A fresh array means every Set flag starts false; only the target channel is marked
            // Set, so the device changes that output and leaves the others as they are.
            DigitalIoDescription[] digitalOutput = new DigitalIoDescription[device.NumberOfDigitalOutputs];
            for (int i = 0; i < digitalOutput.Length; i++)
            {
                digitalOutput[i].Set = (i == (channel.ChannelNumber - 1));
            }
            digitalOutput[channel.ChannelNumber - 1].Value = value;
            device.SetDigitalOut(digitalOutput);
        }

        /// <summary>
        /// Configures the component by validating it and then setting the device configurations of each of the attached
        /// devices.
        /// </summary>
        /// <param name="configuration">The configuration to be set.</param>
        public override void Configure(ConfigurationDataBase configuration)
        {
            // Set before the try so recording stays allowed even when configuring fails and the
            // selection is cleared.
            RecordingAllowed = true;
            try
            {
                DeviceInfo attachedDevices = _deviceController.GetAttachedDevices(false);

                _configurationController.Configuration = configuration as ComponentConfiguration;
                // With no attached devices or no configured device, the device selection is
                // reported as cleared instead of configuring.
                if (attachedDevices != null && NumberOfConfiguredDevices > 0)
                {
                    try
                    {
                        // The buffer is built first because ConfigureDigitalIo writes trigger
                        // channels into it; validation errors here are shown to the user and not
                        // rethrown.
                        _dataBuffer = CreateDataBuffer();
                        ValidateConfiguration(true, false);
                        TransmitConfiguration();
                        _deviceController.SetCallSequence();
                        ConfigureDigitalIo(_configurationController.Configuration);
                    }
                    catch (ValidationException ex)
                    {
                        MessageBox.Show(String.Format("The selected configuration is invalid.\n\n{0}", ex.Message), 
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (DeviceException ex)
                    {
                        MessageBox.Show(String.Format("A device reported an error while transmitting the settings.\n\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    raise_OnDeviceSelectionChanged(this, (DeviceInfo)null);
                }
            }
            catch
            {
                // Any other failure, including one from GetAttachedDevices, is also reported as a
                // cleared device selection.
                raise_OnDeviceSelectionChanged(this, (DeviceInfo)null);
            }
        }

        #endregion
        #region Internal Methods

        public bool ValidateConfiguration(bool showErrorMessage, bool throwException)
        {
            try
            {
                _configurationController.ValidateConfiguration();
                return true;
            }
            catch (ValidationException ex)
            {
                if (showErrorMessage)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (throwException)
                {
                    // Rethrowing with "throw ex" resets the stack trace to this method.
                    throw ex;
                }
                else
                {
                    return false;
                }
            }
        }

        public void TransmitConfiguration()
        {
            // Each entry is matched to its device by serial number; a serial with no matching
            // device makes GetDevice return null and the next line throw.
            foreach (var config in _configurationController.Configuration.DeviceConfiguration)
            {
                var device = _deviceController.GetDevice(config.BasicConfiguration.SerialNumber);
                device.TimeFrame = TimeFrame;
                device.SetConfiguration(config);
            }
            
        }

        /// <summary>
        /// Configures the component with the file properties available at the time.
        /// </summary>
        internal bool ConfigureInternal(ConfigurationDataBase configuration)
        {
            try
            {
                RecordingAllowed = true;
                // Unlike Configure, this path does not validate; it adopts the configuration and
                // transmits it directly.
                _configurationController.NewConfigurationInternal(configuration as ComponentConfiguration);
                TransmitConfiguration();
                _deviceController.SetCallSequence();
                // Rebuilt after transmission so channel descriptions reflect the settings the
                // devices accepted.
                _dataBuffer = CreateDataBuffer();
                ConfigureDigitalIo(configuration as ComponentConfiguration);
                // Note: We have to trigger the configuration-changed explicitly, because in the hand-shake, the EEG-Class calls the ConfigureInternal(confing) method to configure
                // without an implicit call to the configuration-change event we have to do this explicitly
                // We configure after we loaded all LASTKNOWN settings and such such method calls are unnecessary in the old GComponent-Framework and this fact can not 
                // be changed easily
                OnConfigurationChanged(this);
                return true;
            }
            catch (DeviceException ex)
            {
                MessageBox.Show(String.Format("A device reported an error while transmitting the settings.\n\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        internal void ConfigureDigitalIo(ComponentConfiguration configuration)
        {
            List<AsynchronSignalDescription> signalDescriptions = new List<AsynchronSignalDescription>();
			var triggerDevicesSortedDictionary = new SortedDictionary<int, uint>();

            // Settings are copied by index, so the given configuration must list devices in the
            // same order and at least as many as the current one.
            for (int i = 0; i < _configurationController.Configuration.DeviceConfiguration.Count; i++)
            {
                ComponentDeviceConfiguration deviceConfig = _configurationController.Configuration.DeviceConfiguration[i];
                DeviceWrapper device = _deviceController.GetDevice(deviceConfig.BasicConfiguration.SerialNumber);
                deviceConfig.DigitalIoSettings = configuration.DeviceConfiguration[i].DigitalIoSettings;

                List<AsynchronSignalDescription> newSignalDescriptions = device.SetDigitalIoSettings(deviceConfig);

                foreach(AsynchronSignalDescription signalDesc in newSignalDescriptions)
                {
					if ((signalDesc.IsEnabled == true) &&
						(signalDesc.Direction == DigitalIODirection.In) &&
						(signalDesc.IsTrigger == true))
					{
						// Key is the 1-based device position; a device with any enabled input
						// trigger gets one extra buffer channel. Example: triggers on the first
						// and third device give {1:1, 3:1}.
						triggerDevicesSortedDictionary[i + 1] = 1;
					}
                }

                // Signals are published only for devices that have digital I/O settings, though
                // triggers above are counted regardless.
                if (deviceConfig.DigitalIoSettings != null)
                {
                    signalDescriptions.AddRange(newSignalDescriptions);
                }
            }
            _digitalIoController.SignalDescriptions = signalDescriptions;
            _digitalIoController.AddDigitalOutToolStrips();

            // ConfigureInternal and Configure create the buffer before this call, so a new one is
            // made only when the buffer does not yet exist.
            if (_dataBuffer == null) // not true when acquring data and is setting triggered
            {
                _dataBuffer = CreateDataBuffer();
            }

            _dataBuffer.AdditionalChannelsPerDevice = triggerDevicesSortedDictionary;

            // Unregister before register so signals from the previous configuration are not listed
            // twice.
            _digitalIoController.UnregisterSignals();
            _digitalIoController.RegisterSignals();
            OnConfigurationChanged(this);
        }

        #region Acquisition

        private void StartAcquisition()
        {
            var deviceEnumerator = _deviceController.GetCallSequenceEnumerator();
            var startedDevices = new List<DeviceWrapper>();

            // Two passes: every device is initialised before any is started, so devices in the
            // call sequence begin acquiring as close together as possible.
            while (deviceEnumerator.MoveNext())
			{
				DeviceWrapper curDevice = deviceEnumerator.Current;
                Logger.GetInstance().LogMessage(String.Format("g.HIamp: Initialize device {0}", curDevice.SerialNumber));                
                curDevice.TimeFrame = TimeFrame;
                curDevice.InitAcquisition();

                curDevice.NewAsynchronSignal += OnNewAsynchronSignal;
            }

            deviceEnumerator = _deviceController.GetCallSequenceEnumerator();
            while (deviceEnumerator.MoveNext())
			{
				try
				{
					DeviceWrapper curDevice = deviceEnumerator.Current;
                    Logger.GetInstance().LogMessage(String.Format("g.HIamp: Start device {0}", curDevice.SerialNumber));
                    curDevice.StartAcquisition();
                    // Each device starts counting from the component's current sample number,
                    // which DoAcquisition sets to 1.
                    curDevice.CurrentSampleNumber = CurrentSampleNumber;
                    startedDevices.Add(curDevice);
                }
                catch (Exception ex)
				{
					// Only devices already started are stopped, then the error is passed on;
					// devices that were only initialised are left to ResetDevices in the caller.
					foreach (var device in startedDevices)
					{
						device.StopAcquisition();
					}
					throw ex;
				}
            }
        }

        /// <summary>
        /// Run thread, that acquires data from the attached devices
        /// </summary>
        private void DoAcquisition()
        {
            int curBufferedSamples = 0;
            int bufferedSamples = 0;
            int deviceCount = 0;
            DeviceWrapper[] devices = new DeviceWrapper[_deviceController.NumberOfConfiguredDevices];

            var deviceEnumerator = _deviceController.GetCallSequenceEnumerator();
            // Sample numbers start at 1, so the values computed from them minus 1 are never 0.
            CurrentSampleNumber = 1; // protect against the following values (where 1 is subtracted) being 0
            while (deviceEnumerator.MoveNext())
            {
                // Snapshot of the call sequence; the loop below reads devices in this order each
                // pass.
                devices[deviceCount++] = deviceEnumerator.Current;

            }
            try
            {
                StartAcquisition();
            }
            catch (Exception)
            {
                // Start failures end the thread quietly here: the devices and buffer are reset and
                // the framework is told through OnAbnormalAcquisitionStop, not by an exception.
                ResetDevices();
                StopAcquisitionAbnormal("Could not start data acquisition.");
                return;
            }
            try
            {
                while (_acquisitionRunning == true)
                {
                    // Receive data from all devices
                    bufferedSamples = 0;
                    // for every device
                    for (int nDevice = 0; nDevice < deviceCount; nDevice++)
                    {
                        try
                        {
                            curBufferedSamples = devices[nDevice].WriteData(_dataBuffer);
                            devices[nDevice].CurrentSampleNumber += (ulong)curBufferedSamples;
                            if (curBufferedSamples > 0)
                            {
                                // Holds the count from the last device that delivered data, not a
                                // sum; the devices are expected to deliver equal block sizes.
                                bufferedSamples = curBufferedSamples;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any device error ends the whole acquisition; the finally block still
                            // runs StopAcquisition afterwards.
                            ResetDevices();
                            StopAcquisitionAbnormal(ex.Message);
                            return;
                        }
                    }

                    // Another batch of data received?
                    if (bufferedSamples > 0)
                    {
                        // Signal the new data
                        _dataBuffer.SignalDataReady((long)CurrentSampleNumber, bufferedSamples);
                        CurrentSampleNumber += (ulong)bufferedSamples;
                    }
                }
            }
            finally
            {
                Logger.GetInstance().LogMessage("g.HIamp: acquisition loop stopped");
                // Runs on normal stop, device errors and unexpected exceptions, so devices are
                // always stopped and the buffer reset when the loop exits.
                StopAcquisition();
                Logger.GetInstance().LogMessage("g.HIamp: acquisition stopped");
            }
        }

        /// <summary>
        /// Normal stop with no error condition --> Parameterless function override.
        /// </summary>
        private void StopAcquisition()
        {
            _acquisitionRunning = false;

            var devices = _deviceController.GetCallSequenceEnumerator();
            while (devices.MoveNext() == true)
            {
                DeviceWrapper device = devices.Current;
                try
                {
                    // Handler removed before stopping so a late signal is not forwarded; errors
                    // from any device are ignored so the rest are still stopped.
                    device.NewAsynchronSignal -= OnNewAsynchronSignal;
                    device.StopAcquisition();
                }
                catch
                {
                }
            }
            _dataBuffer.Reset();
        }

        /// <summary>
        /// Stop method in case of device error condition.
        /// </summary>
        private void StopAcquisitionAbnormal(string message)
        {
            _acquisitionRunning = false;
            Logger.GetInstance().LogMessage(String.Format("g.HIamp:  Abnormal Acquistion Stop ({0})", message));
            OnAbnormalAcquisitionStop(message);
            
        }

        /// <summary>
        /// Errors from ResetDevice are logged, so one failing device does not keep later devices and
        /// the buffer from being reset.
        /// </summary>
        private void ResetDevices()
        {
            var devices = _deviceController.GetCallSequenceEnumerator();
            while (devices.MoveNext() == true)
            {
                try
                {
                    devices.Current.ResetDevice();
                }
                catch (Exception resetEx)
                {
                    Logger.GetInstance().LogMessage(String.Format("g.HIamp: device reset failed ({0})", resetEx.Message));
                }
            }
            _dataBuffer.Reset();
        }
        #endregion

        #region Data Buffer Management

        /// <summary>
        /// Creates a <see cref="DataBuffer"/> for the component including all necessary setup.
        /// </summary>
        /// <returns>The configured data buffer.</returns>
        private DataBuffer CreateDataBuffer()
        {
            DAQDeviceDescription deviceDescription = CreateDeviceDescription();
            DAQDeviceCapabilities deviceCapabilities = CreateDeviceCapabilities(deviceDescription);
            AcquisitionTaskDescription taskDescription = CreateAcquisitionTaskDescription(deviceDescription);
            // Assigned to the field as well as returned, so callers that discard the result still
            // replace the component's buffer.
            _dataBuffer = new DataBuffer(taskDescription, deviceDescription, deviceCapabilities, DataBufferLength);

            // Tells the framework a new buffer exists; consumers holding the old buffer must
            // switch to this one.
            DataBufferController.SignalNewDataBufferReady(_dataBuffer);

            return _dataBuffer;
        }

        /// <summary>
        /// Creates an <see cref="AcquisitionTaskDescription"/> for this instance, using the current deviceInfo = null.
        /// </summary>
        /// <param name="deviceDescription">The <see cref="DAQDeviceDescription"/> the data buffer is created for.</param>
        /// <returns>The configured <see cref="AcquisitionTaskDescription"/> object for this instance.</returns>
        public AcquisitionTaskDescription CreateAcquisitionTaskDescription(DAQDeviceDescription deviceDescription)
        {
            if (deviceDescription == null)
            {
                throw new ArgumentNullException("deviceDescription");
            }
            AcquisitionTaskDescription acqTaskDescription = new AcquisitionTaskDescription();
            var channelProperties = new List<ChannelProperties>();
            // The builder appends to this list, so the channel count below is whatever it added
            // across all devices.
            _gHiAmpDescriptionBuilder.AnalogChannelProperties = channelProperties;
            // Passed by reference so physical channel numbers keep counting across devices instead
            // of restarting at 1 for each.
            int physicalCounter = 1;

			int deviceNumber = 0;
            foreach (var config in _configurationController.Configuration.DeviceConfiguration)
			{
				deviceNumber += 1;
				if (config.BasicConfiguration is GHiAmpDeviceConfiguration &&
                    config.BasicConfiguration.DeviceType == Bravofen.Devices.DeviceTypes.gHIamp)
                {
                    _gHiAmpDescriptionBuilder.BuildChannelProperties(config, deviceDescription, deviceNumber, true, ref physicalCounter);
                }
                else
                {
                    throw new ArgumentException(String.Format("Device type '{0}' in combination with configuration type '{1}' not supported.", config.BasicConfiguration.DeviceType.ToString(), config.GetType().ToString()));
                }
            }
            acqTaskDescription.ChannelProperties = channelProperties;
            acqTaskDescription.NumberOfAcquiredChannels = channelProperties.Count;
            // Sampling rate is taken from the first device only; an empty device list throws here.
            acqTaskDescription.SamplingFrequency = (int)_configurationController.Configuration.DeviceConfiguration[0].BasicConfiguration.SampleRate;
            return acqTaskDescription;
        }

        public DAQDeviceDescription CreateDeviceDescription()
        {
            DAQDeviceDescription deviceDescription = new DAQDeviceDescription();
            deviceDescription.Vendor = "Dratatix Technologies";
            // Range given in microvolts, matching Unit below: ±250000 uV is ±250 mV.
            deviceDescription.MaxValue = 250000;            
            deviceDescription.MinValue = -250000;
            deviceDescription.Unit = "uV";            

            // Example name for two devices: "g.HIamp ( A B )".
            deviceDescription.Name = "g.HIamp ( ";
            foreach (var config in _configurationController.Configuration.DeviceConfiguration)
            {
                if (config.BasicConfiguration is GHiAmpDeviceConfiguration &&
                    config.BasicConfiguration.DeviceType == Bravofen.Devices.DeviceTypes.gHIamp)
                {
                    deviceDescription.Name += config.BasicConfiguration.SerialNumber + " ";
                }
                else
                {
                    throw new ArgumentException(String.Format("Device type '{0}' in combination with device configuration of type '{1}' not supported.", config.BasicConfiguration.DeviceType.ToString(), config.GetType().ToString()));
                }
            }
            deviceDescription.Name += ")";
            return deviceDescription;
        }

        public DAQDeviceCapabilities CreateDeviceCapabilities(DAQDeviceDescription deviceDescription)
        {
            if (deviceDescription == null)
            {
                throw new ArgumentNullException("deviceDescription");
            }
            DAQDeviceCapabilities deviceCapabilities = new DAQDeviceCapabilities();
            var channelProperties = new List<ChannelProperties>();
            int physicalCounter = 1;
            _gHiAmpDescriptionBuilder.AnalogChannelProperties = channelProperties;
            int deviceNumber = 0;
            foreach (var config in _configurationController.Configuration.DeviceConfiguration)
            {
                deviceNumber += 1;
                if (config.BasicConfiguration is GHiAmpDeviceConfiguration &&
                    config.BasicConfiguration.DeviceType == Bravofen.Devices.DeviceTypes.gHIamp)
                {
                    // Same as CreateAcquisitionTaskDescription except that false is passed, so the
                    // builder produces capability properties rather than acquisition properties.
                    _gHiAmpDescriptionBuilder.BuildChannelProperties(config, deviceDescription, deviceNumber, false, ref physicalCounter);
                }
                else
                {
                    throw new ArgumentException(String.Format("Device type '{0}' in combination with configuration type '{1}' not supported.", config.BasicConfiguration.DeviceType.ToString(), config.GetType().ToString()));
                }
            }
            deviceCapabilities.AnalogChannelProperties = channelProperties;
            deviceCapabilities.NumberOfAnalogInputChannels = channelProperties.Count;
            return deviceCapabilities;
        }
        #endregion

        #endregion

        #region EventHandlers

        private void DigitalIoController_DigitalOutButtonClicked(ToolStripButton sender, AsynchronSignalDescription signalDescription)
        {
            string serial = signalDescription.SourceDevice.DeviceSerial;
            DeviceWrapper device = _deviceController.GetDevice(serial);

            if (device != null)
            {
                try
                {
                    DigitalIoDescription[] digitalOutputState = device.GetDigitalOutputs();

                    // Channel numbers outside 1..NumberOfDigitalOutputs are ignored without a
                    // message.
                    if (signalDescription.ChannelNumber >= 1 && signalDescription.ChannelNumber <= device.NumberOfDigitalOutputs)
                    {
                        bool newValue = !digitalOutputState[signalDescription.ChannelNumber - 1].Value;
                        // Only the clicked channel is marked Set; the other entries keep the state
                        // just read back, so only that output is toggled.
                        digitalOutputState[signalDescription.ChannelNumber - 1].Set = true;
                        digitalOutputState[signalDescription.ChannelNumber - 1].Value = newValue;                        
                        device.SetDigitalOut(digitalOutputState);

                        AsynchronSignal signal = new AsynchronSignal(
                            signalDescription.ID,
                            new TimeSpan((long)(CurrentSampleNumber * 10000000UL / (ulong)(long)_dataBuffer.TaskDescription.SamplingFrequency)),
                            CurrentSampleNumber,
                            Convert.ToInt32(newValue));

                        // An event is raised only when the new level matches the configured edge,
                        // or for every toggle when the edge is Both.
                        if (((newValue == true) && (signalDescription.Edge == EdgeDetection.RaisingEdge)) || 
                            (((newValue == false) && (signalDescription.Edge == EdgeDetection.FallingEdge)) || (signalDescription.Edge == EdgeDetection.RaisingFallingEdge)))
                        {                            
                            OnNewAsynchronSignal(this, signal);
                        }
                                             
                        // The label is updated whether or not an event was raised.
                        _digitalIoController.SetToolStripButtonLabel(sender, newValue);
                    }
                }
                catch (DeviceException)
                {
                    MessageBox.Show("Error while trying to set digital out!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }

        private void DigitalIoController_ToolStripChanged(ToolStrip toolStrip)
        {
            OnToolStripChanged(toolStrip);
        }

        #endregion

        #region Static
        public static SupportedDeviceCategory[] GetSupportedDeviceCategories()
        {
            List<SupportedDeviceCategory> supportedDevices = new List<SupportedDeviceCategory>()
            {
                new SupportedDeviceCategory(Bravofen.Devices.DeviceTypes.gHIamp, "g.HIamp", 1, 
                    Bravofen.Devices.GHiAmp.GHiAmpLibraryWrapper.ScanDevices)
            };
            return supportedDevices.ToArray();
        }
        #endregion
    }
}
