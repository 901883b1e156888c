/*
 * Simulates a data acquisition device that produces sine-wave data on a timer. ScanDevices offers
 * sixteen named devices. SelectedDevices or Configure builds one device configuration per selected
 * name, then rebuilds the channel description, the capabilities and the shared DataBuffer from it.
 * Init must run first, because it creates the timer and the single default device configuration
 * that Configure and AdaptConfiguration clone. Once StartSynchronDataAcquisition arms the timer,
 * each tick of CreateDataSamples fills a channel-by-sample block, writes it to the DataBuffer, and
 * advances CurrentSampleNumber and the elapsed time. A tick that arrives while the previous one is
 * still running ends the acquisition as abnormal.
 */
using System;
using System.Collections.Generic;
using FendaRel;

namespace DAQSimulator2
{
    public class DAQSimulator2Component : DAQDeviceGComponent
    {
        /// <summary>
        /// Fixed channel count per device, used as the stride when numbering logical channels
        /// across devices and when sizing the capabilities.
        /// </summary>
        public const int ChannelsPerDevice = 16;
        /// <summary>
        /// Number of device names that ScanDevices offers.
        /// </summary>
        public const int NumProvidedDevices = 16;
        private DAQSimulator2Configuration _configuration;
        private DAQSimulator2Configuration _defaultConfiguration;
        /// <summary>
        /// Created in Init with only a callback, so it stays idle until
        /// StartSynchronDataAcquisition calls Change.
        /// </summary>
        private System.Threading.Timer _timer;
        private int _timerInterval;
        /// <summary>
        /// Milliseconds between consecutive samples, that is 1000 divided by the sampling
        /// frequency.
        /// </summary>
        private double _timeIncrement;
        /// <summary>
        /// Simulated time in milliseconds of the first sample of the next block; it feeds the
        /// waveform generators.
        /// </summary>
        private double _elapsedTime;
        private int _samplingFrequency;
        private bool _acquisitionRunning;
        /// <summary>
        /// Latched by CreateDataSamples when ticks overlap, reported and cleared in
        /// StopSynchronDataAcquisition.
        /// </summary>
        private bool _abnormalAcquisitionStop;
        /// <summary>
        /// Set for the duration of one CreateDataSamples call, so that an overlapping tick can
        /// detect that the previous one has not finished.
        /// </summary>
        private bool _dataCreationInProgress;
        private DataBuffer _dataBuffer;
        /// <summary>
        /// Reused block indexed as [channel, sample], rewritten on every tick and sized by
        /// InitAcquisitionMembers.
        /// </summary>
        private float[,] _internalDataBuffer;
        /// <summary>
        /// Samples generated per channel on each timer tick.
        /// </summary>
        private int _channelBufferSize;

        private AcquisitionTaskDescription _acquisitionTaskInfo;
        private DAQDeviceCapabilities _deviceCapabilities;
        private DAQDeviceDescription _deviceDescription;

        public override AcquisitionTaskDescription AcquisitionTaskInfo
        {
            get
            {
                return _acquisitionTaskInfo;
            }
        }

        public override DAQDeviceCapabilities DeviceCapabilities
        {
            get
            {
                return _deviceCapabilities;
            }
        }

        public override DAQDeviceDescription DeviceDescription
        {
            get
            {
                return _deviceDescription;
            }
        }

        private DeviceInfo _selectedDeviceInfo;

        public DeviceInfo SelectedDeviceInfo
        {
            get
            {
                return _selectedDeviceInfo;
            }
            set
            {
                _selectedDeviceInfo = value;
            }
        }

        /// <summary>
        /// Reads SelectedDeviceInfo, so it needs a selection or a prior Configure call, which fills
        /// SelectedDeviceInfo when it is null.
        /// </summary>
        public int DeviceCount
        {
            get
            {
                return SelectedDeviceInfo.DeviceNames.Count;
            }
        }

        /// <summary>
        /// The device description is built here because CreateAcquisitionTaskDescription and
        /// CreateDeviceCapabilities read its MinValue and MaxValue.
        /// </summary>
        public DAQSimulator2Component()
        {
            _configuration = new DAQSimulator2Configuration();
            _defaultConfiguration = new DAQSimulator2Configuration();
            _deviceDescription = CreateDeviceDescription();
        }

        /// <summary>
        /// Sample numbering starts at 1. Change(0, interval) fires the first tick immediately and
        /// then repeats every _timerInterval milliseconds.
        /// </summary>
        public override void StartSynchronDataAcquisition()
        {
            _elapsedTime = 0.0;
            CurrentSampleNumber = 1;
            _acquisitionRunning = true;
            _timer.Change(0, _timerInterval);
        }

        /// <summary>
        /// Also called from the timer callback when ticks overlap. The abnormal stop is reported
        /// before the flag is cleared, so the notification is not lost.
        /// </summary>
        public override void StopSynchronDataAcquisition()
        {
            _acquisitionRunning = false;
            _timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            if (_abnormalAcquisitionStop)
            {
                OnAbnormalAcquisitionStop("Samples missed");
            }
            _dataCreationInProgress = false;
            _abnormalAcquisitionStop = false;
            _dataBuffer.Reset();
        }

        public override void CloseDevice()
        { }

        public override void OpenDevice()
        { }

        /// <summary>
        /// Produces the names "Serial Number 1" through "Serial Number 16", one for each provided
        /// device.
        /// </summary>
        public override DeviceInfo ScanDevices()
        {
            DeviceInfo info = new DeviceInfo();
            info.CategoryName = Name;
            info.Classification = GComponentClassification.SimulatorDaqBoardBased;
            info.NiceName = Description.NiceName;
            info.MaxNumberOfDevices = -1;
            info.DeviceNames = new List<string>();
            for (int i = 1; i <= NumProvidedDevices; i++)
            {
                info.DeviceNames.Add(string.Format("Serial Number {0}", i));
            }
            return info;
        }

        public override void SelectedDevices(DeviceInfo selectedDevices)
        {
            // A device selection is accepted only in the INITIALIZED state, that is before the
            // component is activated. Otherwise an exception is thrown.
            if (State != GComponentState.INITIALIZED)
            {
                throw new Exception("DAQ Simulator 2 GComponent not in INITIALIZED state");
            }

            SelectedDeviceInfo = selectedDevices;

            // Configure rebuilds the task description, capabilities and buffer. AdaptConfiguration
            // then replaces every device entry with a default clone named after the selected
            // device.
            Configure(_configuration);
            AdaptConfiguration();
        }

        /// <summary>
        /// A null argument casts to null and is replaced by an empty configuration, and an argument
        /// of another type makes the cast throw. Each selected device name gets a clone of the
        /// matching entry in conf, or a renamed clone of the default. Those entries are then used
        /// to derive everything else.
        /// </summary>
        public override void Configure(ConfigurationDataBase configuration)
        {
            RecordingAllowed = true;
            DAQSimulator2Configuration conf = (DAQSimulator2Configuration)configuration;
            if (conf == null)
            {
                conf = new DAQSimulator2Configuration();
            }
            _configuration.DeviceConfiguration.Clear();

            // With no prior selection, the device list is taken from the names stored in the given
            // configuration.
            if (SelectedDeviceInfo == null)
            {
                SelectedDeviceInfo = new DeviceInfo();
                SelectedDeviceInfo.DeviceNames = new List<string>();
                foreach (DAQSimulator2DeviceConfiguration devConf in conf.DeviceConfiguration)
                {
                    SelectedDeviceInfo.DeviceNames.Add(devConf.DeviceName);
                }
                SelectedDeviceInfo.CategoryName = Name;
                SelectedDeviceInfo.NiceName = Description.NiceName;
                SelectedDeviceInfo.Classification = GComponentClassification.SimulatorDaqBoardBased;
                SelectedDeviceInfo.MaxNumberOfDevices = -1;
            }

            foreach (string devName in SelectedDeviceInfo.DeviceNames)
            {
                DAQSimulator2DeviceConfiguration devConf = conf.Get(devName);
                if (devConf == null)
                {
                    // The default entry at index 0 exists only after Init has run.
                    DAQSimulator2DeviceConfiguration newConf = (DAQSimulator2DeviceConfiguration)_defaultConfiguration.DeviceConfiguration[0].Clone();
                    newConf.DeviceName = devName;
                    _configuration.DeviceConfiguration.Add(newConf);
                }
                else
                {
                    _configuration.DeviceConfiguration.Add((DAQSimulator2DeviceConfiguration)devConf.Clone());
                }
            }

            // Order matters: capabilities read _acquisitionTaskInfo.SamplingFrequency, and
            // InitAcquisitionMembers builds the buffer from both objects.
            _acquisitionTaskInfo = CreateAcquisitionTaskDescription();
            _deviceCapabilities = CreateDeviceCapabilities();
            InitAcquisitionMembers();
            OnConfigurationChanged(this);
        }

        public override ConfigurationDataBase GetConfiguration()
        {
            // Hands out a clone rather than the live _configuration object.
            return (DAQSimulator2Configuration)_configuration.Clone();
        }

        /// <summary>
        /// The default device samples at 256 Hz with a 1 Hz signal of amplitude 1 and no offset,
        /// uses a 50 ms timer period, and acquires all sixteen channels.
        /// </summary>
        public override void Init()
        {
            _configuration.Name = Name;
            _defaultConfiguration.Name = Name;
            DAQSimulator2DeviceConfiguration devConf = new DAQSimulator2DeviceConfiguration();
            devConf.AcquireChannels = new List<int>();

            devConf.DeviceName = "";
            devConf.SampleRate = 256;
            devConf.Amplitude = 1;
            devConf.DCOffset = 0.0f;
            devConf.SignalFrequency = 1;
            devConf.MaxChannels = ChannelsPerDevice;
            devConf.TimerInterval = 50;
            for (int i = 1; i <= devConf.MaxChannels; i++)
            {
                devConf.AcquireChannels.Add(i);
            }
            _defaultConfiguration.DeviceConfiguration.Add(devConf);
            _timer = new System.Threading.Timer(new System.Threading.TimerCallback(CreateDataSamples));
        }

        /// <summary>
        /// Only the first device's sample rate is used, and it is applied to every channel. Devices
        /// are numbered from 1 by their position in DeviceConfiguration. For example, channel 3 of
        /// the second device gets logical number 3 + 16 = 19.
        /// </summary>
        protected AcquisitionTaskDescription CreateAcquisitionTaskDescription()
        {
            AcquisitionTaskDescription info = new AcquisitionTaskDescription();
            info.SamplingFrequency = _configuration.DeviceConfiguration[0].SampleRate;

            List<ChannelProperties> channelList = new List<ChannelProperties>();
            int deviceCount = 0;
            foreach (DAQSimulator2DeviceConfiguration devConf in _configuration.DeviceConfiguration)
            {
                foreach (int acqChannel in devConf.AcquireChannels)
                {
                    ChannelProperties channelProps = new ChannelProperties();
                    channelProps.SampleRate = info.SamplingFrequency;
                    channelProps.HighpassFilter = -1;
                    channelProps.LowpassFilter = -1;
                    channelProps.NotchFilter = -1;
                    channelProps.LogicalChannelNumber = acqChannel + (deviceCount * ChannelsPerDevice);
                    channelProps.PhysicalChannelNumber = acqChannel;
                    channelProps.IsTriggerChannel = false;
                    channelProps.DeviceName = (deviceCount + 1).ToString();
                    channelProps.DeviceNumber = deviceCount + 1;
                    channelProps.ChannelName = "";
                    channelProps.ChannelType = "";
                    channelProps.SensitivityHighValue = _deviceDescription.MaxValue;
                    channelProps.SensitivityLowValue = _deviceDescription.MinValue;
                    channelList.Add(channelProps);
                }
                deviceCount++;
            }
            info.ChannelProperties = channelList;
            info.NumberOfAcquiredChannels = channelList.Count;
            return info;
        }

        protected DAQDeviceDescription CreateDeviceDescription()
        {
            DAQDeviceDescription description = new DAQDeviceDescription()
            {
                Name = "DAQ Simulator 2",
                Vendor = "Example Devices Inc.",
                MinValue = -100000.0f,
                MaxValue = 100000.0f,
                Unit = "µV"
            };
            return description;
        }

        /// <summary>
        /// Lists all sixteen channels of every selected device, whatever AcquireChannels holds. For
        /// example, three devices give 48 analog input channels with logical numbers 1 to 48.
        /// </summary>
        protected DAQDeviceCapabilities CreateDeviceCapabilities()
        {
            DAQDeviceCapabilities capabilities = new DAQDeviceCapabilities();

            capabilities.NumberOfAnalogInputChannels = (DeviceCount * ChannelsPerDevice);

            capabilities.AnalogChannelProperties = new List<ChannelProperties>();
            for (int device = 0; device < DeviceCount; device++)
            {
                for (int ch = 1; ch <= ChannelsPerDevice; ch++)
                {
                    ChannelProperties channelProps = new ChannelProperties();
                    channelProps.SampleRate = _acquisitionTaskInfo.SamplingFrequency;
                    channelProps.HighpassFilter = -1;
                    channelProps.LowpassFilter = -1;
                    channelProps.NotchFilter = -1;
                    channelProps.LogicalChannelNumber = ch + (device * ChannelsPerDevice);
                    channelProps.PhysicalChannelNumber = ch;
                    channelProps.IsTriggerChannel = false;
                    channelProps.DeviceName = (device + 1).ToString();
                    channelProps.DeviceNumber = device + 1;
                    channelProps.ChannelName = "";
                    channelProps.ChannelType = "";
                    channelProps.SensitivityHighValue = _deviceDescription.MaxValue;
                    channelProps.SensitivityLowValue = _deviceDescription.MinValue;
                    capabilities.AnalogChannelProperties.Add(channelProps);
                }
            }
            return capabilities;
        }

        /// <summary>
        /// Besides setting _dataBuffer, the new buffer is announced through
        /// DataBufferController.SignalNewDataBufferReady.
        /// </summary>
        protected DataBuffer CreateDataBuffer()
        {
            _dataBuffer = new DataBuffer(_acquisitionTaskInfo, _deviceDescription, _deviceCapabilities);
            DataBufferController.SignalNewDataBufferReady(_dataBuffer);
            return _dataBuffer;
        }

        /// <summary>
        /// Timing comes from the first device entry. With the defaults of 256 Hz and 50 ms, the
        /// increment is 3.90625 ms and the block size is ceiling(12.8) = 13 samples, so each tick
        /// advances simulated time by 50.78125 ms.
        /// </summary>
        protected void InitAcquisitionMembers()
        {
            _samplingFrequency = _configuration.DeviceConfiguration[0].SampleRate;
            _abnormalAcquisitionStop = false;
            _timerInterval = _configuration.DeviceConfiguration[0].TimerInterval;
            _timeIncrement = 1000.0 / _samplingFrequency;
            _channelBufferSize = (int)Math.Ceiling(_samplingFrequency * _timerInterval / 1000.0);
            _dataBuffer = CreateDataBuffer();
            _internalDataBuffer = new float[_acquisitionTaskInfo.NumberOfAcquiredChannels, _channelBufferSize];
        }

        /// <summary>
        /// Takes the fractional part of the elapsed cycles and ramps from dcOffset - amplitude up
        /// to dcOffset + amplitude once per period. For example, at 1 Hz and 250 ms the fraction is
        /// 0.25, giving dcOffset - 0.5 * amplitude.
        /// </summary>
        protected float SawtoothGenerator(UInt32 frequency, double milliseconds, float dcOffset, float amplitude)
        {
            float value = (float)(dcOffset - amplitude + (2 * amplitude) * (((frequency * milliseconds) / 1000.0) - Math.Floor((frequency * milliseconds) / 1000.0)));
            return value;
        }

        /// <summary>
        /// Has a period of 1000 / frequency milliseconds. For example, at 1 Hz and 250 ms the
        /// result is dcOffset + amplitude.
        /// </summary>
        protected float SineGenerator(UInt32 frequency, double milliseconds, float dcOffset, float amplitude)
        {
            float value = (float)(dcOffset + amplitude * Math.Sin(2 * Math.PI * frequency * milliseconds / 1000.0));
            return value;
        }

        /// <summary>
        /// Runs on a thread-pool thread for each timer tick. If the previous tick is still
        /// generating, acquisition is stopped as abnormal. Ticks that arrive while the abnormal
        /// flag is still set return without doing anything.
        /// </summary>
        protected void CreateDataSamples(Object data)
        {
            if (_abnormalAcquisitionStop)
            {
                return;
            }

            if (_dataCreationInProgress)
            {
                _abnormalAcquisitionStop = true;
                StopSynchronDataAcquisition();
                return;
            }

            _dataCreationInProgress = true;

            for (int ch = 0; ch < _acquisitionTaskInfo.ChannelProperties.Count; ch++)
            {
                // LogicalChannelNumber is 1-based and counts sixteen channels per device, so
                // dividing by 16 and rounding up gives the 1-based device index. For example,
                // channel 17 gives ceiling(17/16) = 2, which is the second device configuration.
                int deviceNumber = (int)Math.Ceiling(_acquisitionTaskInfo.ChannelProperties[ch].LogicalChannelNumber / (double)ChannelsPerDevice);
                float dcOffset = _configuration.DeviceConfiguration[deviceNumber - 1].DCOffset;
                float amplitude = _configuration.DeviceConfiguration[deviceNumber - 1].Amplitude;
                UInt32 signalFrequency = _configuration.DeviceConfiguration[deviceNumber - 1].SignalFrequency;
                for (int s = 0; s < _channelBufferSize; s++)
                {
                    // Sample s of a block is taken at _elapsedTime + s * _timeIncrement, so
                    // consecutive blocks form a continuous waveform.
                    _internalDataBuffer[ch, s] = SineGenerator(signalFrequency, (_elapsedTime + (_timeIncrement * s)), dcOffset, amplitude);
                }
            }

            // Samples are always generated, but they are written and time is advanced only while
            // acquisition is running, so a tick that arrives after a stop does not touch the
            // buffer.
            if (_acquisitionRunning)
            {
                _dataBuffer.Write(_internalDataBuffer, (long)CurrentSampleNumber, _channelBufferSize);
                _dataBuffer.SignalDataReady((long)CurrentSampleNumber, _channelBufferSize);
                // With 13-sample blocks, writes start at sample numbers 1, 14, 27 and so on.
                CurrentSampleNumber += (ulong)_channelBufferSize;
                _elapsedTime += _channelBufferSize * _timeIncrement;
            }

            _dataCreationInProgress = false;
        }

        /// <summary>
        /// Both branches end with exactly one default clone per selected device, in DeviceNames
        /// order. Any per-device settings already present are discarded.
        /// </summary>
        private void AdaptConfiguration()
        {
            if (_configuration.DeviceConfiguration.Count == 0)
            {
                for (int deviceNumber = 0; deviceNumber < DeviceCount; deviceNumber++)
                {
                    DAQSimulator2DeviceConfiguration defConf = (DAQSimulator2DeviceConfiguration)_defaultConfiguration.DeviceConfiguration[0].Clone();
                    defConf.DeviceName = SelectedDeviceInfo.DeviceNames[deviceNumber];
                    _configuration.DeviceConfiguration.Add(defConf);
                }
            }
            else
            {
                _configuration.DeviceConfiguration.Clear();
                foreach (string deviceName in SelectedDeviceInfo.DeviceNames)
                {
                    DAQSimulator2DeviceConfiguration defConf = (DAQSimulator2DeviceConfiguration)_defaultConfiguration.DeviceConfiguration[0].Clone();
                    defConf.DeviceName = deviceName;
                    _configuration.DeviceConfiguration.Add(defConf);
                }
            }
        }
    }
}
