/*
 * Simulates a data acquisition device and exposes it through the device component base class. Init
 * must run first: it creates a default 16-channel device template and a stopped timer. Configure
 * merges the incoming configuration with kept backups and that template for each selected device
 * name. From the result it builds the task description, the device capabilities, the timing values
 * and a new data buffer, in that order. Start and StopSynchronDataAcquisition switch the timer
 * that calls CollectData on and off. SineGenerator turns a time in milliseconds into a sample
 * value.
 */
using FendaRel;
using System;
using System.Collections.Generic;
using System.Threading;

namespace DAQSimulator
{
    public partial class DAQSimulatorComponent : DAQDeviceGComponent
    {
        private DeviceInfo m_SelectedDeviceInfo;
        /// <summary>
        /// Active configuration: DeviceConfiguration holds one entry per selected device, and
        /// BackUpDeviceConfiguration keeps copies of configs received in Configure so they can be
        /// reused when a device name comes back.
        /// </summary>
        private DAQSimulatorConfiguration m_Configuration;
        /// <summary>
        /// Template whose first device entry is cloned for any device that has no incoming or
        /// backup configuration; it is filled in Init.
        /// </summary>
        private DAQSimulatorConfiguration m_DefaultConfiguration;
        /// <summary>
        /// These three flags are shared with the timer callback; StopSynchronDataAcquisition clears
        /// them after stopping the timer.
        /// </summary>
        private bool m_AcquisitionRunning;
        private bool m_DataCollectionInProgress;
        private bool m_AbnormalAcquisitionStop;
        private System.Threading.Timer m_Timer;
        private int m_TimerInterval;
        /// <summary>
        /// Milliseconds between two samples, set in InitAcquireMembers.
        /// </summary>
        private float m_TimeIncrement;
        /// <summary>
        /// Samples per channel produced in one timer tick.
        /// </summary>
        private int m_ChannelBufferSize;
        private float[,] m_InternalDataBuffer;
        private DataBuffer m_DataBuffer;
        private int m_SamplingFrequency;
        private UInt64 m_ElapsedSamples;
        private AcquisitionTaskDescription m_AcquisitionTaskInfo;
        private DAQDeviceDescription m_DeviceDescription;
        private DAQDeviceCapabilities m_DeviceCapabilities;
        /// <summary>
        /// Number of simulated devices that ScanDevices reports.
        /// </summary>
        private int NUM_DEVICES = 12;

        override public AcquisitionTaskDescription AcquisitionTaskInfo
        {
            get
            {
                return m_AcquisitionTaskInfo;
            }
        }

        override public DAQDeviceDescription DeviceDescription
        {
            get
            {
                return m_DeviceDescription;
            }
        }

        override public DAQDeviceCapabilities DeviceCapabilities
        {
            get
            {
                return m_DeviceCapabilities;
            }
        }

        /// <summary>
        /// Reads SelectedDeviceInfo directly, so it throws NullReferenceException until a
        /// DeviceInfo has been set by Configure or SelectedDevices.
        /// </summary>
        public int NumberOfDevices
        {
            get
            {
                return SelectedDeviceInfo.DeviceNames.Count;
            }
        }

        public DeviceInfo SelectedDeviceInfo
        {
            get
            {
                return m_SelectedDeviceInfo;
            }
            set
            {
                m_SelectedDeviceInfo = value;
            }
        }

        public DAQSimulatorComponent()
            : base()
        {
            // Both configurations are created here so Init can fill them; the device description
            // is set now because channel sensitivities read it later.
            m_Configuration = new DAQSimulatorConfiguration();
            m_DefaultConfiguration = new DAQSimulatorConfiguration();

            SetDeviceDescription();
        }

        /// <summary>
        /// Must run before Configure and before acquisition, since Configure clones the template
        /// added here and Start uses m_Timer.
        /// </summary>
        public override void Init()
        {
            m_Configuration.Name = Name;
            m_DefaultConfiguration.Name = Name;

            DAQSimulatorDeviceConfiguration daqDevice = new DAQSimulatorDeviceConfiguration();
            List<UInt32> channelList = new List<UInt32>();
            // The default device acquires all 16 channels, matching MaxChannels below.
            channelList.AddRange(new UInt32[]{1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16});
            daqDevice.AcquireChannels = channelList;
            daqDevice.DeviceName = "";
            daqDevice.SampleRate = 128;
            daqDevice.Amplitude = 1;
            daqDevice.DcOffset = 0;
            daqDevice.MaxChannels = 16;
            daqDevice.SignalFrequency = 1;
            daqDevice.TimerInterval = 50;

            m_DefaultConfiguration.DeviceConfiguration.Add(daqDevice);

            // This constructor takes no due time or period, so the timer stays stopped until
            // StartSynchronDataAcquisition calls Change.
            m_Timer = new System.Threading.Timer(CollectData);
        }

        /// <summary>
        /// Sets up the device list and configs, task description, capabilities and data buffer. It
        /// then raises the configuration-changed notification.
        /// </summary>
        public override void Configure(ConfigurationDataBase configuration)
        {
            RecordingAllowed = true;

            // Input of any other type, or null, is treated as an empty configuration, so each
            // device falls back to its backup or the default template.
            DAQSimulatorConfiguration daqSimulatorConfig = configuration as DAQSimulatorConfiguration;
            if (daqSimulatorConfig == null)
            { daqSimulatorConfig = new DAQSimulatorConfiguration(); }

            m_Configuration.DeviceConfiguration.Clear();

            // With no device selection yet, the selection is taken from the device names in the
            // incoming configuration.
            if (SelectedDeviceInfo == null)
            {
                SelectedDeviceInfo = new DeviceInfo();

                var devNames = new List<string>();
                foreach (var device in daqSimulatorConfig.DeviceConfiguration)
                {
                    devNames.Add(device.DeviceName);
                }

                SelectedDeviceInfo.CategoryName = Name;
                SelectedDeviceInfo.NiceName = Description.NiceName;
                SelectedDeviceInfo.Classification = GComponentClassification.SimulatorDaqBoardBased;
                SelectedDeviceInfo.MaxNumberOfDevices = -1;
                SelectedDeviceInfo.DeviceNames = devNames;
            }

            // Priority for each selected name: an incoming config wins and also replaces any
            // backup under that name; otherwise a backup is reused; otherwise the default template
            // is cloned and renamed.
            foreach (var device in SelectedDeviceInfo.DeviceNames)
            {
                var daqSimulatorDevice = daqSimulatorConfig.Get(device);
                var backUpDevice = m_Configuration.GetBackUp(device);
                if (daqSimulatorDevice == null)
                {
                    if (backUpDevice != null)
                    {
                        m_Configuration.DeviceConfiguration.Add(backUpDevice);
                    }
                    else
                    {
                        var newDevice = (DAQSimulatorDeviceConfiguration)m_DefaultConfiguration.DeviceConfiguration[0].Clone();
                        newDevice.DeviceName = device;
                        m_Configuration.DeviceConfiguration.Add(newDevice);
                    }
                }
                else
                {
                    if (backUpDevice != null)
                    {
                        m_Configuration.BackUpDeviceConfiguration.Remove(backUpDevice);
                    }

                    // Separate clones go to the backup list and the active list, so neither shares
                    // an object with the caller's configuration or with each other.
                    m_Configuration.BackUpDeviceConfiguration.Add(daqSimulatorDevice.Clone() as DAQSimulatorDeviceConfiguration);
                    m_Configuration.DeviceConfiguration.Add(daqSimulatorDevice.Clone() as DAQSimulatorDeviceConfiguration);
                }
            }
            
            // Order matters. Capabilities read the task description's SamplingFrequency, and
            // InitAcquireMembers passes both objects to the new data buffer. All three index
            // DeviceConfiguration[0], so at least one device must be selected.
            SetAcquisitionTaskDescription();
            SetDeviceCapabilities();

            // Set some acquire members
            InitAcquireMembers();

            // Notify configuration changed
            this.OnConfigurationChanged(this);
        }

        /// <summary>
        /// Returns a clone, so changes by the caller do not reach the component's state until
        /// passed back through Configure.
        /// </summary>
        public override ConfigurationDataBase GetConfiguration()
        {
            return m_Configuration.Clone() as ConfigurationDataBase;
        }

        public override void OpenDevice()
        {

        }

        public override void CloseDevice()
        {

        }

        /// <summary>
        /// Lists NUM_DEVICES fixed names, "Serial Number 1" to "Serial Number 12", without touching
        /// any hardware.
        /// </summary>
        public override DeviceInfo ScanDevices()
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            var deviceNames = new List<string>();
            for (var i = 1; i <= NUM_DEVICES; i++)
            {
                deviceNames.Add(@"Serial Number " + i);
            }

            deviceInfo.CategoryName = Name;
            deviceInfo.NiceName = Description.NiceName;
            deviceInfo.Classification = GComponentClassification.SimulatorDaqBoardBased;
            deviceInfo.MaxNumberOfDevices = -1;
            deviceInfo.DeviceNames = deviceNames;
            return deviceInfo;
        }

        /// <summary>
        /// Throws unless the component is in the INITIALIZED state.
        /// </summary>
        public override void SelectedDevices(DeviceInfo selectedDevices)
        {
            if (State != GComponentState.INITIALIZED)
            {
                throw new Exception("DAQ Simulator GComponent not in INITIALIZED state");
            }

            SelectedDeviceInfo = selectedDevices;

            // Rebuilds task, capabilities and buffers using the component's own configuration.
            // AdaptConfiguration then rebuilds the device list, so anything Configure derived
            // reflects the list as it stood before that call.
            this.Configure(m_Configuration);

            //Set Task Configuration
            AdaptConfiguration();
        }

        /// <summary>
        /// Requires Configure to have run, because m_TimerInterval and the data buffer are set
        /// there.
        /// </summary>
        public override void StartSynchronDataAcquisition()
        {
            m_ElapsedSamples = 0;
            CurrentSampleNumber = 1;
            m_AcquisitionRunning = true;
            // A due time of 0 makes the first callback fire at once; it then repeats every
            // m_TimerInterval milliseconds.
            m_Timer.Change(0, m_TimerInterval);
        }

        /// <summary>
        /// The timer is stopped before the flags are cleared. An abnormal stop is reported once and
        /// then cleared, and the data buffer is reset for the next run.
        /// </summary>
        public override void StopSynchronDataAcquisition()
        {
            m_AcquisitionRunning = false;
            m_Timer.Change(Timeout.Infinite, Timeout.Infinite);
            
            if (m_AbnormalAcquisitionStop)
            {
                OnAbnormalAcquisitionStop("Sample missed");
            }

            m_DataCollectionInProgress = false;
            m_AbnormalAcquisitionStop = false;
            m_DataBuffer.Reset();
        }

        /// <summary>
        /// With an empty device list, each selected name gets a template clone. Otherwise the list
        /// is rebuilt from backups by name, with template clones for names that have no backup.
        /// </summary>
        private void AdaptConfiguration()
        {
            if (m_Configuration.DeviceConfiguration.Count == 0) // Created for the first time. Use default config
            {
                for (int i = 0; i < NumberOfDevices; i++)
                {
                    var newDevice = (DAQSimulatorDeviceConfiguration)m_DefaultConfiguration.DeviceConfiguration[0].Clone();
                    newDevice.DeviceName = SelectedDeviceInfo.DeviceNames[i];

                    m_Configuration.DeviceConfiguration.Add(newDevice);
                }
            }
            else
            {
                m_Configuration.DeviceConfiguration.Clear();
                foreach (var device in SelectedDeviceInfo.DeviceNames)
                {
                    var backUpDevice = m_Configuration.GetBackUp(device);
                    if (backUpDevice != null)
                    {
                        m_Configuration.DeviceConfiguration.Add(backUpDevice);
                    }
                    else
                    {
                        var newDevice = (DAQSimulatorDeviceConfiguration)m_DefaultConfiguration.DeviceConfiguration[0].Clone();
                        newDevice.DeviceName = device;
                        m_Configuration.DeviceConfiguration.Add(newDevice);
                    }
                }
            }
        }

        /// <summary>
        /// The new buffer replaces m_DataBuffer and is announced through DataBufferController
        /// before it is returned.
        /// </summary>
        private DataBuffer CreateDataBuffer()
        {
            var newDataBuffer = new DataBuffer(m_AcquisitionTaskInfo, m_DeviceDescription, m_DeviceCapabilities);
            m_DataBuffer = newDataBuffer;
            DataBufferController.SignalNewDataBufferReady(newDataBuffer);
            return m_DataBuffer;
        }

        /// <summary>
        /// The sampling rate is taken from the first device only, and every channel entry uses that
        /// rate.
        /// </summary>
        private void SetAcquisitionTaskDescription()
        {
            m_AcquisitionTaskInfo = new AcquisitionTaskDescription
            {
                SamplingFrequency = (int)m_Configuration.DeviceConfiguration[0].SampleRate
            };

            var allChannelProperties = new List<ChannelProperties>();
            var i = 1;
            var logicalChannel = 0;
            // Device number i starts at 1. Each device gets a block of 16 logical channels, so
            // logical = 16 * (i - 1) + physical; for example, physical channel 3 on device 2
            // becomes logical channel 19. Only channels in AcquireChannels are listed.
            foreach (var device in m_Configuration.DeviceConfiguration)
            {
                foreach (var channel in device.AcquireChannels)
                {
                    ChannelProperties channelProperty;
                    var channelNumber = (int)channel;

                    channelProperty = new ChannelProperties
                    {
                        SampleRate = m_AcquisitionTaskInfo.SamplingFrequency,
                        HighpassFilter = -1,
                        LowpassFilter = -1,
                        NotchFilter = -1,
                        LogicalChannelNumber = logicalChannel + channelNumber,
                        PhysicalChannelNumber = channelNumber,
                        IsTriggerChannel = false,
                        DeviceName = i.ToString(),
                        DeviceNumber = i,
                        ChannelName = "",
                        ChannelType = "",
                        SensitivityHighValue = m_DeviceDescription.MaxValue,
                        SensitivityLowValue = m_DeviceDescription.MinValue
                    };
                    allChannelProperties.Add(channelProperty);
                }
                logicalChannel += 16;
                i++;
            }

            m_AcquisitionTaskInfo.NumberOfAcquiredChannels = allChannelProperties.Count;
            m_AcquisitionTaskInfo.ChannelProperties = allChannelProperties;
        }

        /// <summary>
        /// Describes every device as having 16 analog channels, whatever its MaxChannels or
        /// selection; with 2 devices this gives 32 entries, logical 1 to 32.
        /// </summary>
        private void SetDeviceCapabilities()
        {
            // Reads m_AcquisitionTaskInfo, so SetAcquisitionTaskDescription must have run first.
            m_DeviceCapabilities = new DAQDeviceCapabilities
            {
                NumberOfAnalogInputChannels = NumberOfDevices * 16
            };

            var allChannelProperties = new List<ChannelProperties>();
            // The guard keeps the do-while loop from adding one device's channels when no device
            // is selected.
            if (NumberOfDevices > 0)
            {
                var logicalChannel = 0;
                var i = 1;
                do
                {
                    for (int channel = 1; channel <= 16; channel++)
                    {
                        ChannelProperties channelProperty;

                        channelProperty = new ChannelProperties
                        {
                            SampleRate = m_AcquisitionTaskInfo.SamplingFrequency,
                            HighpassFilter = -1,
                            LowpassFilter = -1,
                            NotchFilter = -1,
                            LogicalChannelNumber = logicalChannel + channel,
                            PhysicalChannelNumber = channel,
                            IsTriggerChannel = false,
                            DeviceName = i.ToString(),
                            DeviceNumber = i,
                            ChannelName = "",
                            ChannelType = "",
                            SensitivityHighValue = m_DeviceDescription.MaxValue,
                            SensitivityLowValue = m_DeviceDescription.MinValue
                        };

                        allChannelProperties.Add(channelProperty);
                    }
                    i++;
                    logicalChannel += 16;
                }
                while (i - 1 < NumberOfDevices);
            }

            m_DeviceCapabilities.AnalogChannelProperties = allChannelProperties;
        }

        /// <summary>
        /// Called from the constructor, so MaxValue and MinValue are ready when channel
        /// sensitivities are built.
        /// </summary>
        private void SetDeviceDescription()
        {
            var deviceDescription = new DAQDeviceDescription();
            m_DeviceDescription = deviceDescription;
            deviceDescription.Name = "DAQ Simulator";
            m_DeviceDescription.Vendor = "Dratatix Technologies";
            m_DeviceDescription.MaxValue = 100000;
            m_DeviceDescription.MinValue = -100000;
            m_DeviceDescription.Unit = "uV";
        }

        /// <summary>
        /// Derives the timing values from the first device. For 128 Hz and 50 ms, m_TimeIncrement =
        /// 1000 / 128 = 7.8125 ms and m_ChannelBufferSize = round(128 * 50 / 1000) = round(6.4) = 6
        /// samples per tick.
        /// </summary>
        private void InitAcquireMembers()
        {
            m_SamplingFrequency = (int)m_Configuration.DeviceConfiguration[0].SampleRate;

            m_AbnormalAcquisitionStop = false;

            var acquisitionFrequency = m_SamplingFrequency;
            var timerInterval = (Int32)m_Configuration.DeviceConfiguration[0].TimerInterval;
            m_TimerInterval = timerInterval;
            m_TimeIncrement = (float)(1000.0/(float)acquisitionFrequency);
            // The product is computed in int before the division by 1000.0.
            m_ChannelBufferSize = (Int32)Math.Round(acquisitionFrequency * timerInterval / 1000.0);

            m_DataBuffer = CreateDataBuffer();
            // One row per acquired channel and one column per sample in a tick; the buffer must be
            // rebuilt whenever the channel count or the buffer size changes.
            m_InternalDataBuffer = new float[m_AcquisitionTaskInfo.NumberOfAcquiredChannels, m_ChannelBufferSize];
        }

        /// <summary>
        /// The time is in milliseconds, hence the division by 1000. For example, f = 1 Hz at t =
        /// 250 ms gives sin(pi / 2) = 1, so the result is amplitude + dcOffset.
        /// </summary>
        private float SineGenerator(int signalFrequency, float time, float dcOffset, float amplitude)
        {
            return (float)(Math.Sin(time*(2.0f*Math.PI)/1000*signalFrequency)*amplitude + dcOffset);
        }
    }
}
