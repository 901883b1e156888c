/*
 * Exposes one or more attached acquisition devices to a host framework as a single synchronous
 * data source that can also raise asynchronous digital signals. Configuration flows from the
 * configuration controller to each device wrapper, which the device controller looks up by name. A
 * shared GUsbAmpDataBuffer is then built from the same configuration and announced to the host.
 * Starting acquisition resends the settings and launches a dedicated thread. That thread
 * initializes and then starts the devices in the device controller's call sequence, and on each
 * pass makes every device write one block into the buffer before signalling it. Digital outputs
 * are toggled from tool strip buttons, and each toggle becomes a timestamped asynchronous signal
 * stamped from the shared sample counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ConfigurationFileConverter;
using Alsabex.Utils;
using FendaRel;
using Bravofen.Devices;
using GUsbAmp3Component;
using GUsbAmp3Component.GUsbAmp3;
using System.Linq;
using DeviceException = FendaRel.DeviceException;

namespace GUsbAmp3Component
{
    public class GUsbAmp3Component : DAQDeviceGComponent, IAsynchronSignalSource, IToolStripProvider
    {
        #region Static Properties

        /// <summary>
        /// Static but replaced by every constructor call, so Init registers whichever converter
        /// instance the most recent construction created.
        /// </summary>
        private static ConfigurationFileConverterTargeting1800 GUsbAmpConfigurationFileConverter;

        public static string CategoryName
        {
            get { return "GUsbAmp3Component"; }
        }

        public static string NiceName
        {
            get { return "g.USBamp"; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes go through the configuration controller, whose copy is the one that
        /// transmit, buffer creation and digital IO setup all read.
        /// </summary>
        public GUsbAmpXConfiguration Configuration
        {
            get
            {
                return _configurationController.Configuration;
            }

            private set { _configurationController.Configuration = value; }
        }

        public string DataDirectory
        {
            get { return _dataDirectory; }
            set { _dataDirectory = value; }
        }

        public int NumberOfConfiguredDevices
        {
            get { return _deviceController.NumberOfConfiguredDevices; }
        }

        /// <summary>
        /// Valid only after Configure or ConfigureInternal has created a buffer; before that
        /// _dataBuffer is null and this getter throws a NullReferenceException, as do the two
        /// properties below.
        /// </summary>
        public override AcquisitionTaskDescription AcquisitionTaskInfo
        {
            get { return _dataBuffer.TaskDescription; }
        }

        public override DAQDeviceDescription DeviceDescription
        {
            get { return _dataBuffer.DaqDeviceDescription; }
        }

        public override DAQDeviceCapabilities DeviceCapabilities
        {
            get { return _dataBuffer.DaqDeviceCapabilities; }
        }

        /// <summary>
        /// Block length in milliseconds. Each device gets it before starting, and the buffer uses
        /// it to size its ring, for example 10*1000/20 = 500 blocks for 10 seconds.
        /// </summary>
        public int TimeFrame
        {
            get { return 20; }
        }

        #endregion

        #region Members

        private string _dataDirectory;
        
        private ConfigurationController _configurationController;

        private DeviceController        _deviceController; 

        private DigitalIOController     _digitalIOController;
        
        private GUsbAmpDataBuffer       _dataBuffer;
        /// <summary>
        /// One-based number of the next sample to be written. It is advanced by the acquisition
        /// thread and read by the digital out click handler to timestamp signals.
        /// </summary>
        private UInt64                  _sampleNumber;

        private Thread                  _acquireThread;
        /// <summary>
        /// Loop condition of the acquisition thread; cleared by the normal stop path,
        /// StopAcquisition and StopAcquisitionAbnormal.
        /// </summary>
        private bool                    _acquisitionRunning;

        #endregion

        #region Constructor

        /// <summary>
        /// Wires the digital IO events before the library check, so the check runs last. The
        /// constructor throws NotSupportedException when any supported device category's library
        /// cannot be loaded.
        /// </summary>
        public GUsbAmp3Component()
        {
            GUsbAmpConfigurationFileConverter = new ConfigurationFileConverterTargeting1800();

            _deviceController        = new DeviceController();
            _configurationController = new ConfigurationController(_deviceController);

            _digitalIOController     = new DigitalIOController(this);
            _digitalIOController.ToolStripChanged      += DigitalIOController_ToolStripChanged;
            _digitalIOController.DigitalOutButtonClicked += DigitalIOController_DigitalOutButtonClicked;

            if (!AllDevicesLoadable())
            {
                throw new NotSupportedException("g.USBamp GComponent: At least one library required to operate a device supported by this component could not be loaded. Maybe it is not installed.");
            }
        }

        /// <summary>
        /// Creates a throwaway wrapper with an empty serial number for each supported category only
        /// to ask whether its library loads. Any exception counts as not loadable, so with the two
        /// categories listed below, both must pass for true.
        /// </summary>
        public bool AllDevicesLoadable()
        {
            foreach (SupportedDeviceCategory deviceCategory in GetSupportedDeviceCategories())
            {
                try
                {
                    if (!GUsbAmpFactory.CreateGUsbAmpDeviceWrapper(deviceCategory.Type, deviceCategory.SupportedMajorHardwareVersion, string.Empty).IsDeviceLibraryLoadable())
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region DAQDevice Interface Implementation

        #region GComponent Interface

        /// <summary>
        /// Makes the converter created in the constructor known to the shared converter singleton.
        /// </summary>
        public override void Init()
        {
            ConfigurationFileConverter.ConfigurationFileConverter.GetInstance().AddConverter(GUsbAmpConfigurationFileConverter);
        }

        /// <summary>
        /// Uses two levels of error handling. A DeviceException while transmitting only shows a
        /// message box. Any other failure, or having no attached devices or no configured devices,
        /// reports a null device selection instead.
        /// </summary>
        public override void Configure(ConfigurationDataBase configuration)
        {
            RecordingAllowed = true;

            try
            {
                DeviceInfo attachedDevices = _deviceController.GetAttachedDevices(false);

                // The as cast yields null when the configuration is of another type.
                _configurationController.Configuration = configuration as GUsbAmpXConfiguration;

                if (attachedDevices != null && NumberOfConfiguredDevices > 0)
                {
                    try
                    {
                        // Must come before ConfigureDigitalIO, which writes the trigger line
                        // configuration into this buffer.
                        _dataBuffer = CreateDataBuffer();

                        TransmitConfiguration();

                        // Fixes the device order that the start, stop and acquisition loops later
                        // enumerate.
                        _deviceController.SetCallSequence();

                        ConfigureDigitalIO(_configurationController.Configuration);

                    }
                    catch (DeviceException e)
                    {
                        MessageBox.Show(string.Format("A device reported an error while transmitting the settings.\n\n{0}", e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    raise_OnDeviceSelectionChanged(this, null);
                }
            }
            catch
            {
                raise_OnDeviceSelectionChanged(this, null);
            }
        }

        public override ConfigurationDataBase GetConfiguration()
        {
            return _configurationController.Configuration;
        }

        public override void OpenDevice()
        {
        }

        public override void CloseDevice()
        {
            // Only drops the digital signal registrations; devices are stopped by the acquisition
            // stop path, not here.
            _digitalIOController.UnregisterSignals();
        }

        #endregion
        
        #region IToolStripProvider Interface

        public GUsbAmpDeviceWrapper GetDevice(string serialNumber)
        {
            return _deviceController.GetDevice(serialNumber);
        }

        public virtual ToolStrip GetToolStrip()
        {
            return _digitalIOController.DioToolStrip;
        }

        #endregion

        #region IAsynchronSignal Interface

        /// <summary>
        /// Looks the device up by channel.DeviceName. ChannelNumber is one-based, so channel 1
        /// reads entry 0 of the device's digital input array.
        /// </summary>
        public override bool ReadDigitalIO(DigitalInputChannel channel)
        {
            GUsbAmpDeviceWrapper device = _deviceController.GetDevice(channel.DeviceName);

            if (device == null)
            {
                throw new DeviceException(string.Format("Error while reading digital IO - Unknown Device: {0}", channel.DeviceName));
            }

            DigitalIODescription[] digitalIoDescriptions = device.GetDigitalInputs();

            return digitalIoDescriptions[channel.ChannelNumber - 1].Value;
        }

        public override void WriteDigitalIO(DigitalOutputChannel channel, bool value)
        {
            GUsbAmpDeviceWrapper device = _deviceController.GetDevice(channel.DeviceName);
            
            if (device == null)
            {
                throw new DeviceException(string.Format("Error while reading digital IO - Unknown Device: {0}", channel.DeviceName));
            }

            // A fresh array in which only the target entry is flagged Set. For channel 2 on a
            // four-output device, Set is false, true, false, false, and only that entry's Value is
            // assigned below.
            DigitalIODescription[] digitalIoDescriptions = new DigitalIODescription[device.NumberOfDigitalOutputs];

            for (int i = 0; i < digitalIoDescriptions.Length; i++)
            {
                digitalIoDescriptions[i].Set = (i == channel.ChannelNumber - 1);
            }

            digitalIoDescriptions[channel.ChannelNumber - 1].Value = value;

            device.SetDigitalOut(digitalIoDescriptions);
        }

        #endregion

        public override DeviceInfo ScanDevices()
        {
            return _deviceController.GetAttachedDevices(true);
        }

        public override void SetConfigDirectory(string directory)
        {
            DataDirectory = directory;
        }

        /// <summary>
        /// Accepts a new selection only in the INITIALIZED or ACTIVATED state. It stores the
        /// devices, lets the configuration controller adapt to them, and then reruns the full
        /// internal configuration.
        /// </summary>
        public override void SelectedDevices(DeviceInfo selectedDevices)
        {
            if (State != GComponentState.INITIALIZED && State != GComponentState.ACTIVATED)
            {
                throw new Exception("g.UsbAmp GComponent not in INITIALIZED or ACTIVATED state");
            }

            _deviceController.SetDevices(selectedDevices);

            _configurationController.NewDeviceSelection(selectedDevices);

            ConfigureInternal(Configuration);
        }

        #endregion

        #region External Service - **don't touch**

        public override void StartSynchronDataAcquisition()
        {
            // Forces a full collection of all generations before the acquisition thread is
            // created.
            GC.Collect(2);
            if (_acquisitionRunning)
            {
                throw new GComponentException("GUsbAmpComponent: Acquisition already running!");
            }

            try
            {
                // Settings are resent to every device on each start, not only at configuration
                // time.
                TransmitConfiguration();

                _acquireThread = new Thread(DoAcquisition);
                _acquireThread.Name = "g.USBamp Data Acquisition Thread";
                // A foreground thread keeps the process alive until the stop path joins it.
                _acquireThread.IsBackground = false;
                _acquireThread.Priority = ThreadPriority.Highest;
                // Set before Start so the new thread finds the flag true when it reaches its loop.
                _acquisitionRunning = true;
                _acquireThread.Start();
            }
            catch (Exception e)
            {
                _acquisitionRunning = false;
                _dataBuffer.Reset();
                throw new IOException("Couldn't start data acquisition", e.InnerException);
            }
        }

        /// <summary>
        /// Clears the flag and waits for the thread to finish its current pass, so devices are
        /// stopped and the buffer reset only after the last WriteData has returned.
        /// </summary>
        public override void StopSynchronDataAcquisition()
        {
            _acquisitionRunning = false;
            _acquireThread.Join();

            Logger.GetInstance().LogMessage("gUSBamp:  AcquisitionThread Stopped");

            StopAcquisition();

            Logger.GetInstance().LogMessage("gUSBamp:  Acquisition Stopped");
        }

        #endregion

        #region Internal Functions - **don't touch**
        
        /// <summary>
        /// Matches each device configuration to its wrapper by Name; a name the device controller
        /// does not know gives a null wrapper and a NullReferenceException here.
        /// </summary>
        public void TransmitConfiguration()
        {
            foreach (GUsbAmpXDeviceConfiguration configuration in _configurationController.Configuration.DeviceConfiguration)
            {
                GUsbAmpDeviceWrapper wrapper = _deviceController.GetDevice(configuration.Name);
                wrapper.SetConfiguration(configuration);
            }
        }

        /// <summary>
        /// Unlike Configure, this transmits settings and sets the call sequence before creating the
        /// buffer. It raises OnConfigurationChanged itself in addition to the one raised at the end
        /// of ConfigureDigitalIO.
        /// </summary>
        internal void ConfigureInternal(ConfigurationDataBase configuration)
        {
            try
            {
                RecordingAllowed = true;

                _configurationController.NewConfigurationInternal(configuration as GUsbAmpXConfiguration);
                
                TransmitConfiguration();

                _deviceController.SetCallSequence();

                _dataBuffer = CreateDataBuffer();

                ConfigureDigitalIO(configuration as GUsbAmpXConfiguration);

                OnConfigurationChanged(this);
            }
            catch (DeviceException e)
            {
                MessageBox.Show(string.Format("A device reported an error while transmitting the settings.\n\n{0}", e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Walks the controller's device configurations with a parallel index into the passed
        /// configuration, copying its DigitalIOSettings by position. Both lists are therefore
        /// expected to hold the same devices in the same order. Each device yields signal
        /// descriptions and a 0 or 1 trigger flag that sizes the buffer's trigger column.
        /// </summary>
        internal void ConfigureDigitalIO(GUsbAmpXConfiguration configuration)
        {
            int index = 0;
            List<AsynchronSignalDescription> signalDescriptions = new List<AsynchronSignalDescription>();
            // One entry per configured device, in the same order as the configuration list that
            // the buffer's per-device arrays also follow.
            int[] triggersEnabled = new int[NumberOfConfiguredDevices];

            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in _configurationController.Configuration.DeviceConfiguration)
            {
                GUsbAmpDeviceWrapper device = _deviceController.GetDevice(deviceConfiguration.Name);

                deviceConfiguration.DigitalIOSettings = configuration.DeviceConfiguration[index].DigitalIOSettings;
                
                try
                {
                    List<AsynchronSignalDescription> signalDescription = device.SetDigitalIOSettings(deviceConfiguration.DigitalIOSettings, deviceConfiguration.CombinedTriggerSettings);

                    foreach (AsynchronSignalDescription description in signalDescription)
                    {
                        if (description.IsEnabled && description.Direction == DigitalIODirection.In && description.IsTrigger)
                        {
                            // Stays 1 however many input triggers a device has, since the buffer
                            // reserves at most one extra 4-byte column per device.
                            triggersEnabled[index] = 1;
                        }
                    }

                    signalDescriptions.AddRange(signalDescription);
                }
                catch
                {
                    // A failing device gets no signals and keeps trigger flag 0; the loop
                    // continues with the next device.
                    MessageBox.Show(string.Format("{0}\n\nDevice: {1}", ResourceController.GetResource("DigitalIOError"), deviceConfiguration.Name), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                index++;
            }

            _digitalIOController.SignalDescriptions = signalDescriptions;
            _digitalIOController.AddDigitalOutToolStrips();

            // Reallocates every per-device array in the buffer, so any data already written is
            // discarded.
            _dataBuffer.SetTriggerLineConfiguration(triggersEnabled);

            // Unregistering first keeps repeated configuration from registering the same signals
            // twice.
            _digitalIOController.UnregisterSignals();
            _digitalIOController.RegisterSignals();

            OnConfigurationChanged(this);
        }

        /// <summary>
        /// Builds the description first because the capabilities and task info both copy its name
        /// and value range. It collects the acquire-channel count of each device in configuration
        /// order, then both assigns the new buffer to _dataBuffer and returns it.
        /// </summary>
        private GUsbAmpDataBuffer CreateDataBuffer()
        {
            DAQDeviceDescription      daqDeviceDescription      = GetDeviceDescription();
            DAQDeviceCapabilities     daqDeviceCapabilities     = GetDeviceCapabilities(daqDeviceDescription);
            AcquisitionTaskDescription acquisitionTaskDescription = GetAcquisitionTaskInfo(daqDeviceDescription);
            int[]                     numberOfAcquireChannels   = new int[_deviceController.NumberOfConfiguredDevices];

            for (int i = 0; i < _deviceController.NumberOfConfiguredDevices; i++ )
            {
                GUsbAmpXDeviceConfiguration configuration = _configurationController.Configuration.DeviceConfiguration[i];
                numberOfAcquireChannels[i] = configuration.AcquireChannels.Count;
            }
            
            // Bytes per channel for one TimeFrame block at the first device's sampling rate; the
            // buffer multiplies this by the number of blocks in 10 seconds.
            int sourceBufferSizePerChannel = GUsbAmpDeviceWrapper.CalculateBufferSizePerChannel(acquisitionTaskDescription.SamplingFrequency, TimeFrame);

            _dataBuffer = new GUsbAmpDataBuffer(acquisitionTaskDescription, daqDeviceDescription, daqDeviceCapabilities, TimeFrame, sourceBufferSizePerChannel, numberOfAcquireChannels);

            DataBufferController.SignalNewDataBufferReady(_dataBuffer);

            return _dataBuffer;
        }

        #endregion

        #region Event Handlers

        private void DigitalIOController_ToolStripChanged(ToolStrip toolStrip)
        {
            OnToolStripChanged(toolStrip);
        }

        /// <summary>
        /// Toggles one output. It reads all current outputs, inverts the chosen one, marks it Set
        /// and writes the whole array back. Channel numbers outside 1 to NumberOfDigitalOutputs do
        /// nothing. The button label follows the new value even when the edge setting suppresses
        /// the signal.
        /// </summary>
        private void DigitalIOController_DigitalOutButtonClicked(ToolStripButton sender, AsynchronSignalDescription signalDescription)
        {
            string serialNumber = signalDescription.SourceDevice.DeviceSerial;
            GUsbAmpDeviceWrapper currentDevice = _deviceController.GetDevice(serialNumber);

            if (currentDevice != null)
            {
                try
                {
                    DigitalIODescription[] digitalOutputs = currentDevice.GetDigitalOutputs();

                    if (signalDescription.ChannelNumber >= 1 && signalDescription.ChannelNumber <= currentDevice.NumberOfDigitalOutputs)
                    {
                        bool value = !digitalOutputs[signalDescription.ChannelNumber - 1].Value;

                        digitalOutputs[signalDescription.ChannelNumber - 1].Set   = true;
                        digitalOutputs[signalDescription.ChannelNumber - 1].Value = value;

                        currentDevice.SetDigitalOut(digitalOutputs);

                        // Time is in 100-nanosecond ticks from the shared sample counter. For
                        // sample 2561 at 256 Hz, 2561*10000000/256 gives 100039062 ticks, about
                        // 10.004 seconds.
                        AsynchronSignal signal = new AsynchronSignal(signalDescription.ID, new TimeSpan((long)(_sampleNumber * 10000000 / (ulong) (long) _dataBuffer.TaskDescription.SamplingFrequency)), _sampleNumber, Convert.ToInt32(value));

                        // Raises the signal only for the configured edge: rising when the output
                        // becomes true, falling when it becomes false.
                        if ((value && signalDescription.Edge == EdgeDetection.RaisingEdge) ||
                            (!value && signalDescription.Edge == EdgeDetection.FallingEdge) ||
                            signalDescription.Edge == EdgeDetection.RaisingFallingEdge)
                        {
                            OnNewAsynchronSignal(this, signal);
                        }

                        _digitalIOController.SetToolStripButtonLabel(sender, value);
                    }
                }
                catch (DeviceException)
                {
                    MessageBox.Show(ResourceController.GetResource("ErrorSettingDigitalOut"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region Device Information - **don't touch**

        /// <summary>
        /// The sampling rate comes from the first device configuration only. Logical channel
        /// numbers add the MaxNumberOfChannels of all earlier devices, so unacquired channels leave
        /// gaps. With two 16-channel devices, acquiring channel 3 of the second gives logical
        /// channel 19.
        /// </summary>
        private AcquisitionTaskDescription GetAcquisitionTaskInfo(DAQDeviceDescription deviceDescription)
        {
            if (deviceDescription == null)
            {
                throw new ArgumentNullException("deviceDescription");
            }

            AcquisitionTaskDescription acquisitionTask = new AcquisitionTaskDescription();
            acquisitionTask.SamplingFrequency = (int)_configurationController.Configuration.DeviceConfiguration[0].SampleRate;

            List<ChannelProperties>    channelProperties    = new List<ChannelProperties>();
            int                        deviceNumber         = 0;
            int                        logicalChannelCounter = 0;

            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in _configurationController.Configuration.DeviceConfiguration)
            {
                foreach (ushort device in deviceConfiguration.AcquireChannels)
                {
                    int deviceChannel = device;

                    ChannelProperties channelProperty = new ChannelProperties();
                    // AcquireChannels holds one-based channel numbers indexing the filter
                    // settings. A FilterIndex of -1 is reported as -1 for the filter frequency.
                    channelProperty.HighpassFilter = deviceConfiguration.BandpassSettings[deviceChannel - 1].FilterIndex == -1 ? -1 : deviceConfiguration.BandpassSettings[deviceChannel - 1].LowerCutoffFrequency;
                    channelProperty.LowpassFilter = deviceConfiguration.BandpassSettings[deviceChannel - 1].FilterIndex == -1 ? -1 : deviceConfiguration.BandpassSettings[deviceChannel - 1].UpperCutoffFrequency;
                    channelProperty.NotchFilter = deviceConfiguration.NotchSettings[deviceChannel - 1].FilterIndex == -1 ? -1 : CalculateNotchFilterFrequency(deviceConfiguration.NotchSettings[deviceChannel - 1]);
                    channelProperty.IsTriggerChannel = false;

                    channelProperty.LogicalChannelNumber = deviceChannel + logicalChannelCounter;
                    channelProperty.PhysicalChannelNumber = deviceChannel;
                    channelProperty.SampleRate = (float)acquisitionTask.SamplingFrequency;
                    channelProperty.DeviceName = deviceConfiguration.Name;
                    channelProperty.DeviceNumber = deviceNumber + 1;
                    
                    channelProperty.SensitivityLowValue = deviceDescription.MinValue;
                    channelProperty.SensitivityHighValue = deviceDescription.MaxValue;
                    
                    channelProperties.Add(channelProperty);
                }

                deviceNumber++;
                logicalChannelCounter += deviceConfiguration.MaxNumberOfChannels;
            }

            acquisitionTask.NumberOfAcquiredChannels = channelProperties.Count;
            acquisitionTask.ChannelProperties        = channelProperties;

            return acquisitionTask;
        }

        /// <summary>
        /// The name is the prefix followed by each configured device Name with a trailing space,
        /// then a closing parenthesis. The range of -250000 to 250000 in uV applies to every
        /// channel.
        /// </summary>
        private DAQDeviceDescription GetDeviceDescription()
        {
            DAQDeviceDescription deviceDescription = new DAQDeviceDescription();

            string deviceName = "g.USBamp (";

            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in _configurationController.Configuration.DeviceConfiguration)
            {
                deviceName += deviceConfiguration.Name + " ";
            }

            deviceName += ")";

            deviceDescription.Name     = deviceName;
            deviceDescription.Vendor   = "Dratatix Technologies";
            deviceDescription.MinValue = -250000;
            deviceDescription.MaxValue = 250000;
            deviceDescription.Unit     = "uV";

            return deviceDescription;
        }

        /// <summary>
        /// Lists every channel each device could provide, acquired or not, using the same logical
        /// numbering as the task info. Here DeviceName is the combined description name rather than
        /// the per-device name.
        /// </summary>
        private DAQDeviceCapabilities GetDeviceCapabilities(DAQDeviceDescription deviceDescription)
        {
            if (deviceDescription == null)
            {
                throw new ArgumentNullException("deviceDescription");
            }

            DAQDeviceCapabilities deviceCapabilities = new DAQDeviceCapabilities();

            int deviceNumber = 0;
            int logicalChannel = 0;

            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in _configurationController.Configuration.DeviceConfiguration)
            {
                deviceCapabilities.NumberOfAnalogInputChannels += deviceConfiguration.MaxNumberOfChannels;
            }
            
            deviceCapabilities.AnalogChannelProperties = new List<ChannelProperties>();

            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in _configurationController.Configuration.DeviceConfiguration)
            {
                for (int channel = 1; channel <= deviceConfiguration.MaxNumberOfChannels; channel++)
                {
                    ChannelProperties channelProperty = new ChannelProperties();
                    channelProperty.LogicalChannelNumber = channel + logicalChannel;
                    channelProperty.PhysicalChannelNumber = channel;
                    channelProperty.DeviceName = deviceDescription.Name;
                    channelProperty.DeviceNumber = deviceNumber + 1;

                    channelProperty.SensitivityLowValue = deviceDescription.MinValue;
                    channelProperty.SensitivityHighValue = deviceDescription.MaxValue;

                    deviceCapabilities.AnalogChannelProperties.Add(channelProperty);
                }

                deviceNumber++;
                logicalChannel += deviceConfiguration.MaxNumberOfChannels;
            }

            return deviceCapabilities;
        }
        
        #endregion
        
        #region Acquisition - **don't touch**

        /// <summary>
        /// Exceptions from individual devices are swallowed so that every device is still
        /// unsubscribed and stopped; afterwards the buffer counters are reset.
        /// </summary>
        private void ResetDevices()
        {
            IEnumerator<GUsbAmpDeviceWrapper> devices = _deviceController.GetCallSequenceEnumerator();

            while (devices.MoveNext())
            {
                try
                {
                    devices.Current.NewAsynchronSignal -= OnNewAsynchronSignal;
                    devices.Current.StopAcquisition();
                }
                catch
                {
                }
            }

            _dataBuffer.Reset();
        }

        /// <summary>
        /// Runs on the acquisition thread, so the host's abnormal stop notification is raised from
        /// that thread.
        /// </summary>
        private void StopAcquisitionAbnormal(string message)
        {
            _acquisitionRunning = false;

            Logger.GetInstance().LogMessage(string.Format("gUSBamp:  Abnormal Acquistion Stop : {0}",message));

            OnAbnormalAcquisitionStop(message);
        }

        /// <summary>
        /// Uses two passes so that no device starts until every device in the call sequence has
        /// been initialized and subscribed. If a start throws, the devices already started are
        /// stopped and the exception is rethrown. The caller's ResetDevices then unsubscribes and
        /// stops all devices.
        /// </summary>
        private void StartAcquisition()
        {
            IEnumerator<GUsbAmpDeviceWrapper> devices = _deviceController.GetCallSequenceEnumerator();
            List<GUsbAmpDeviceWrapper> startedDevices = new List<GUsbAmpDeviceWrapper>();

            while (devices.MoveNext())
            {
                GUsbAmpDeviceWrapper device = devices.Current;

                Console.WriteLine("Init Device {0}", device.SerialNumber);

                device.TimeFrame = TimeFrame;
                device.InitAcquisition();
                device.NewAsynchronSignal += OnNewAsynchronSignal;
            }

            devices = _deviceController.GetCallSequenceEnumerator();

            while (devices.MoveNext())
            {
                try
                {
                    GUsbAmpDeviceWrapper device = devices.Current;

                    Logger.GetInstance().LogMessage(string.Format("gUSBamp:  Started Device {0}", device.SerialNumber));

                    device.TimeFrame = TimeFrame;
                    device.StartAcquisition();
                    // At this point CurrentSampleNumber is the 1 set at the top of DoAcquisition.
                    device.CurrentSampleNumber = CurrentSampleNumber;
                    startedDevices.Add(device);

                }
                catch (Exception e)
                {
                    foreach(GUsbAmpDeviceWrapper startedDevice in startedDevices)
                    {
                        startedDevice.StopAcquisition();
                    }

                    throw e;
                }
            }
        }

        /// <summary>
        /// Same as ResetDevices but also clears the running flag.
        /// </summary>
        private void StopAcquisition()
        {
            _acquisitionRunning = false;

            IEnumerator<GUsbAmpDeviceWrapper> devices = _deviceController.GetCallSequenceEnumerator();

            while (devices.MoveNext())
            {
                GUsbAmpDeviceWrapper device = devices.Current;

                try
                {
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
        /// Copies the call sequence into an array so each pass indexes the devices directly, with i
        /// holding their count. On each pass every device writes one block, the buffer is signalled
        /// once with the block's first sample number, and the counter advances. Any device error
        /// resets the devices, reports an abnormal stop and ends the thread.
        /// </summary>
        private void DoAcquisition()
        {
            _sampleNumber = 1;
            CurrentSampleNumber = _sampleNumber;

            int i   = 0;
            int scansRead = 0;
            // Sized by NumberOfConfiguredDevices, so the call sequence must not yield more devices
            // than that.
            GUsbAmpDeviceWrapper[] devices = new GUsbAmpDeviceWrapper[NumberOfConfiguredDevices];
            IEnumerator<GUsbAmpDeviceWrapper> deviceIterator = _deviceController.GetCallSequenceEnumerator();

            while (deviceIterator.MoveNext())
            {
                devices[i++] = deviceIterator.Current;
            }

            try
            {
                StartAcquisition();
            }
            catch (Exception)
            {
                ResetDevices();
                StopAcquisitionAbnormal("Could not start data acquisition.");
                return;
            }

            while (_acquisitionRunning)
            {
                for (int deviceIndex = 0; deviceIndex < i; ++deviceIndex)
                {
                    try
                    {
                        if (devices[deviceIndex].NumberOfAcquireChannels > 0)
                        {
                            // The return value is the number of samples in the block. A device with
                            // no acquire channels keeps the previous device's count.
                            scansRead = devices[deviceIndex].WriteData(_dataBuffer);
                        }

                        // Gives each device the number just past this pass's block, while the
                        // shared counter is advanced only after all devices have written.
                        devices[deviceIndex].CurrentSampleNumber = _sampleNumber + (UInt64) scansRead;
                    }
                    catch (Exception e)
                    {
                        ResetDevices();
                        StopAcquisitionAbnormal(e.Message);
                        return;
                    }
                }

                // Called once per pass after every device has written, because it advances the
                // single block position that all devices' Write calls share. For example, starting
                // at 1 with 10 scans signals (1, 10), and the next pass starts at 11.
                _dataBuffer.SignalDataReady((long)_sampleNumber, scansRead);

                _sampleNumber += (UInt64) scansRead;
                CurrentSampleNumber = _sampleNumber;

            }
        }

        #endregion
        
        /// <summary>
        /// The midpoint of the notch band, for example (48 + 52) / 2 = 50.
        /// </summary>
        public static float CalculateNotchFilterFrequency(GUsbAmpXDeviceConfiguration.Filter filter)
        {
            return (filter.UpperCutoffFrequency + filter.LowerCutoffFrequency) / 2;
        }

        #region IAsynchronSignalSource Members

        public event AsynchronSignalDelegate NewAsynchronSignal;
        public event ToolStripChangedDelegate ToolStripChanged;

        /// <summary>
        /// Also subscribed to each device's NewAsynchronSignal while acquiring. Subscribers are
        /// called one by one in list order, and an exception from one stops the rest.
        /// </summary>
        protected void OnNewAsynchronSignal(object sender, AsynchronSignal signal)
        {
            if (NewAsynchronSignal != null)
            {
                foreach (AsynchronSignalDelegate del in NewAsynchronSignal.GetInvocationList())
                {
                    del(sender, signal);
                }
            }
        }

        protected void OnToolStripChanged(ToolStrip toolStrip)
        {
            if (ToolStripChanged != null)
            {
                ToolStripChanged(this, toolStrip);
            }
        }

        #endregion

        /// <summary>
        /// Two categories of the same device type that differ only in major hardware version, 2 and
        /// 3, and share one scan function. AllDevicesLoadable checks each of them.
        /// </summary>
        public static SupportedDeviceCategory[] GetSupportedDeviceCategories()
        {
            return new List<SupportedDeviceCategory>()
            {
                new SupportedDeviceCategory(DeviceTypes.gUSBamp, "g.USBamp", 2, GUsbAmp3LibraryWrapper.ScanDevices),
                new SupportedDeviceCategory(DeviceTypes.gUSBamp, "g.USBamp", 3, GUsbAmp3LibraryWrapper.ScanDevices)
            }.ToArray();
        }
    }
}
