using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NationalInstruments.DAQmx;
using FendaRel;

namespace GBSAmp
{
    public delegate void GBSAmpToolStripChangedDelegate(ToolStrip toolStrip);

    public delegate void DigitalOutButtonClickedDelegate(ToolStripButton button, AsynchronSignalDescription signalDescription);

    /// <summary>
    /// The g.BSamp amplifiers, one on each 16 analog inputs of a National Instruments DAQ card.
    /// The card measures the amplifiers' outputs in volts within the input range; a channel's
    /// sensitivity is the input that gives the top of that range, so a sample in µV is the
    /// voltage times sensitivity / input range. The card's digital ports are the digital IO
    /// channels: outputs are toggled from the tool strip, inputs are read during the acquisition.
    /// </summary>
    public class GBSAmpComponent : DAQDeviceGComponent, IAsynchronSignalSource, IToolStripProvider
    {
        private GBSAmpConfiguration m_Configuration;
        private AcquisitionTaskDescription m_AcquisitionTaskInfo;
        private DAQDeviceCapabilities m_DeviceCapabilities;
        private DAQDeviceDescription m_DeviceDescription;
        private DataBuffer m_DataBuffer;
        private DigitalIOController m_DigitalIOController;
        private Dictionary<int, bool> m_DigitalLevels = new Dictionary<int, bool>();
        private Task m_AcquisitionTask;
        private List<KeyValuePair<AsynchronSignalDescription, Task>> m_DigitalInputTasks;
        private Thread m_AcquisitionThread;
        private volatile bool m_AcquisitionRunning;

        public event AsynchronSignalDelegate NewAsynchronSignal;

        public event ToolStripChangedDelegate ToolStripChanged;

        public override AcquisitionTaskDescription AcquisitionTaskInfo
        {
            get { return m_AcquisitionTaskInfo; }
        }

        public override DAQDeviceCapabilities DeviceCapabilities
        {
            get { return m_DeviceCapabilities; }
        }

        public override DAQDeviceDescription DeviceDescription
        {
            get { return m_DeviceDescription; }
        }

        public GBSAmpComponent()
        {
            m_Configuration = new GBSAmpConfiguration();
            m_DeviceDescription = new DAQDeviceDescription();
            m_DeviceDescription.Name = "g.BSamp";
            m_DeviceDescription.Unit = "µV";
        }

        public override void Init()
        {
            m_Configuration.Name = Name;
            m_DigitalIOController = new DigitalIOController(this);
            m_DigitalIOController.ToolStripChanged += DigitalIOController_ToolStripChanged;
            m_DigitalIOController.DigitalOutButtonClicked += DigitalIOController_DigitalOutButtonClicked;
        }

        public override void SetConfigDirectory(string directory)
        {
            ConfigurationController.ConfigDir = directory;
        }

        public override void OpenDevice()
        {
        }

        public override void CloseDevice()
        {
        }

        public override DeviceInfo ScanDevices()
        {
            return DeviceController.GetAttachedDevices();
        }

        /// <summary>
        /// Takes the card; the channel settings stay until its dialog configures them.
        /// </summary>
        public override void SelectedDevices(DeviceInfo selectedDevices)
        {
            DeviceController.SetDevices(selectedDevices);
            m_Configuration.NiCardName = DeviceController.DeviceName;
            m_Configuration.DeviceId = DeviceController.DeviceId;
            // With no amplifier configured yet, only the card is recorded; there would be no
            // channel to build a task for.
            if (m_Configuration.UserConfigurationList.Count > 0)
                Configure(m_Configuration);
        }

        /// <summary>
        /// A configuration of another card (a loaded setup) selects that card first.
        /// </summary>
        public override void Configure(ConfigurationDataBase configuration)
        {
            // A null configuration or one of another type falls back to the current one, which is
            // then applied again.
            GBSAmpConfiguration gBSAmpConfiguration = configuration as GBSAmpConfiguration ?? m_Configuration;
            // A null DeviceId keeps the selected card.
            if (gBSAmpConfiguration.DeviceId != null && gBSAmpConfiguration.DeviceId != DeviceController.DeviceId)
                DeviceController.SetDevices(DeviceController.CreateDeviceInfo(gBSAmpConfiguration));
            // Stored as a copy, and GetConfiguration hands out copies too, so callers never change
            // the live configuration.
            m_Configuration = (GBSAmpConfiguration)gBSAmpConfiguration.Clone();
            m_Configuration.Name = Name;

            CreateTaskDescription();
            // With no acquired channel, no new buffer is announced and
            // StartSynchronDataAcquisition refuses to start.
            if (m_AcquisitionTaskInfo.NumberOfAcquiredChannels > 0)
            {
                m_DataBuffer = new DataBuffer(m_AcquisitionTaskInfo, m_DeviceDescription, m_DeviceCapabilities);
                DataBufferController.SignalNewDataBufferReady(m_DataBuffer);
            }
            ApplyDigitalIOSettings();
            OnConfigurationChanged(this);
        }

        public override ConfigurationDataBase GetConfiguration()
        {
            return (GBSAmpConfiguration)m_Configuration.Clone();
        }

        /// <summary>
        /// A task that reads the acquired channels of the configuration in their order within
        /// the range and at the rate it gives.
        /// </summary>
        public Task BuildAcquisitionTask(GBSAmpConfiguration configuration, string name)
        {
            Task task = new Task(name);
            foreach (ChannelProperties channel in AcquiredChannels(configuration))
            {
                // Logical channel numbers start at 1, and the analog inputs at ai0: logical
                // channel 17 reads DeviceId + "/ai16".
                task.AIChannels.CreateVoltageChannel(configuration.DeviceId + "/ai" + (channel.LogicalChannelNumber - 1), "", AITerminalConfiguration.Differential,
                    configuration.InputRangeLowValue, configuration.InputRangeHighValue, AIVoltageUnits.Volts);
            }
            // The last argument sizes the buffer at one second of samples per channel, e.g. 256 at
            // 256 Hz.
            task.Timing.ConfigureSampleClock("", configuration.SamplingFrequency, SampleClockActiveEdge.Rising, SampleQuantityMode.ContinuousSamples, (int)configuration.SamplingFrequency);
            return task;
        }

        /// <summary>
        /// A digital IO channel is a port of the card that can be read and written.
        /// </summary>
        public int GetNumberOfDigitalIOChannels()
        {
            // Only ports available in both directions count: 3 input and 2 output ports give 2
            // channels.
            return Math.Min(DeviceController.NumberOfDIChannels, DeviceController.NumberOfDOChannels);
        }

        public void ConfigureDigitalIO(GBSAmpConfiguration configuration)
        {
            // Only the digital IO part is replaced; the analog task description and the data
            // buffer stay.
            m_Configuration.DigitalIOSettings = configuration.DigitalIOSettings;
            ApplyDigitalIOSettings();
            OnConfigurationChanged(this);
        }

        public ToolStrip GetToolStrip()
        {
            return m_DigitalIOController.GetToolStrip();
        }

        public override void StartSynchronDataAcquisition()
        {
            if (m_AcquisitionTaskInfo == null || m_AcquisitionTaskInfo.NumberOfAcquiredChannels == 0)
                throw new DeviceException(ResourceController.GetStringResource("NoChannelSelected"));
            // Sample numbers start at 1, and edge time stamps are derived from them.
            CurrentSampleNumber = 1;
            m_AcquisitionTask = BuildAcquisitionTask(m_Configuration, "Acquisition");
            m_AcquisitionTask.Start();
            m_DigitalInputTasks = new List<KeyValuePair<AsynchronSignalDescription, Task>>();
            foreach (AsynchronSignalDescription description in m_Configuration.DigitalIOSettings)
            {
                if (description.IsEnabled && description.Direction == DigitalIODirection.In)
                {
                    Task task = new Task("DigitalIn" + description.ChannelNumber);
                    task.DIChannels.CreateChannel(DeviceController.SelectedDevice.DIPorts[description.ChannelNumber - 1], "", ChannelLineGrouping.OneChannelForAllLines);
                    m_DigitalInputTasks.Add(new KeyValuePair<AsynchronSignalDescription, Task>(description, task));
                    // The starting level is read before the thread runs, so the first change is
                    // measured against the real level, not against low.
                    m_DigitalLevels[description.ChannelNumber] = new DigitalSingleChannelReader(task.Stream).ReadSingleSamplePortInt32() != 0;
                }
            }
            // The flag is set before the thread starts, otherwise the loop could end at once.
            m_AcquisitionRunning = true;
            m_AcquisitionThread = new Thread(DoAcquisition);
            m_AcquisitionThread.IsBackground = true;
            m_AcquisitionThread.Start();
        }

        public override void StopSynchronDataAcquisition()
        {
            // Clearing the flag lets the loop end after the read in progress; Join waits up to one
            // block for it. The thread is null if acquisition never started.
            m_AcquisitionRunning = false;
            if (m_AcquisitionThread == null)
                return;
            m_AcquisitionThread.Join();
            m_AcquisitionThread = null;
            m_AcquisitionTask.Dispose();
            foreach (KeyValuePair<AsynchronSignalDescription, Task> input in m_DigitalInputTasks)
                input.Value.Dispose();
            // The reset happens only after Join, so no Write from the acquisition thread can
            // overlap it.
            m_DataBuffer.Reset();
        }

        /// <summary>
        /// Reads blocks of 50 ms, scales them to µV, hands them to the data buffer and looks at
        /// the digital inputs after each block.
        /// </summary>
        private void DoAcquisition()
        {
            AnalogMultiChannelReader reader = new AnalogMultiChannelReader(m_AcquisitionTask.Stream);
            // Blocks of 50 ms: 1000 Hz gives 50 samples. Integer division makes 250 Hz give 12
            // samples (48 ms), and any rate below 20 Hz gives 1.
            int samplesPerRead = Math.Max(1, m_AcquisitionTaskInfo.SamplingFrequency / 20);
            // Sensitivity 1000 µV with an input range top of 10 V gives 100 µV per volt, so 5 V
            // becomes 500 µV. Both this list and the task use AcquiredChannels, so the scales line
            // up with the task's rows.
            double[] scales = AcquiredChannels(m_Configuration).Select(c => (double)c.SensitivityHighValue / m_Configuration.InputRangeHighValue).ToArray();
            try
            {
                while (m_AcquisitionRunning)
                {
                    double[,] samples = reader.ReadMultiSample(samplesPerRead);
                    for (int channel = 0; channel < scales.Length; channel++)
                        for (int sample = 0; sample < samplesPerRead; sample++)
                            samples[channel, sample] *= scales[channel];
                    // The data is written before readiness is signalled, so listeners find it in
                    // the buffer.
                    m_DataBuffer.Write(samples, (long)CurrentSampleNumber, samplesPerRead);
                    m_DataBuffer.SignalDataReady((long)CurrentSampleNumber, samplesPerRead);
                    ReadDigitalInputs();
                    // Advanced only after the digital inputs are read, so an edge is stamped with
                    // the first sample of the block just read.
                    CurrentSampleNumber += (ulong)samplesPerRead;
                }
            }
            catch (DaqException exception)
            {
                // On a DAQ error the loop ends; the tasks stay until StopSynchronDataAcquisition
                // disposes them.
                m_AcquisitionRunning = false;
                OnAbnormalAcquisitionStop(exception.Message);
            }
        }

        private void ReadDigitalInputs()
        {
            foreach (KeyValuePair<AsynchronSignalDescription, Task> input in m_DigitalInputTasks)
            {
                bool high = new DigitalSingleChannelReader(input.Value.Stream).ReadSingleSamplePortInt32() != 0;
                // Only a change of level raises a signal; m_DigitalLevels keeps the last level of
                // each channel.
                if (high != m_DigitalLevels[input.Key.ChannelNumber])
                {
                    m_DigitalLevels[input.Key.ChannelNumber] = high;
                    RaiseOnEdge(input.Key, high);
                }
            }
        }

        /// <summary>
        /// The channels that are acquired, in the order of the amplifiers and their channels.
        /// </summary>
        private static IEnumerable<ChannelProperties> AcquiredChannels(GBSAmpConfiguration configuration)
        {
            foreach (UserConfiguration userConfiguration in configuration.UserConfigurationList)
                foreach (ChannelProperties channel in userConfiguration.ChannelPropertiesList)
                    if (userConfiguration.AcquireChannelNumbers.Contains(channel.PhysicalChannelNumber))
                        yield return channel;
        }

        private void CreateTaskDescription()
        {
            List<ChannelProperties> channels = new List<ChannelProperties>();
            foreach (ChannelProperties channel in AcquiredChannels(m_Configuration))
            {
                // The sample rate is set on a copy, so the configuration's channel entries stay
                // untouched.
                ChannelProperties acquired = (ChannelProperties)channel.Clone();
                acquired.SampleRate = m_Configuration.SamplingFrequency;
                channels.Add(acquired);
            }
            m_AcquisitionTaskInfo = new AcquisitionTaskDescription();
            m_AcquisitionTaskInfo.SamplingFrequency = (int)m_Configuration.SamplingFrequency;
            m_AcquisitionTaskInfo.ChannelProperties = channels;
            m_AcquisitionTaskInfo.NumberOfAcquiredChannels = channels.Count;

            m_DeviceCapabilities = new DAQDeviceCapabilities();
            m_DeviceCapabilities.AnalogChannelProperties = m_Configuration.UserConfigurationList.SelectMany(u => u.ChannelPropertiesList).ToList();
            m_DeviceCapabilities.NumberOfAnalogInputChannels = m_DeviceCapabilities.AnalogChannelProperties.Count;

            // The range is symmetric around zero and covers the largest sensitivity; with no
            // channel it is 0.
            m_DeviceDescription.MaxValue = channels.Count > 0 ? channels.Max(c => c.SensitivityHighValue) : 0;
            m_DeviceDescription.MinValue = -m_DeviceDescription.MaxValue;
        }

        /// <summary>
        /// Registers the digital IO channels as signals, sets each output to the level its
        /// button shows first (high for a rising edge) and builds the digital-out tool strip.
        /// </summary>
        private void ApplyDigitalIOSettings()
        {
            // Unregistering first keeps a repeated apply from leaving the earlier registrations in
            // place.
            m_DigitalIOController.UnregisterSignals();
            m_DigitalIOController.SignalDescriptions = m_Configuration.DigitalIOSettings;
            m_DigitalIOController.RegisterSignals();
            foreach (AsynchronSignalDescription description in m_Configuration.DigitalIOSettings)
            {
                if (description.IsEnabled && description.Direction == DigitalIODirection.Out)
                    WriteDigitalOut(description.ChannelNumber, description.Edge == EdgeDetection.RaisingEdge);
            }
            m_DigitalIOController.AddDigitalOutToolStrips();
        }

        /// <summary>
        /// High sets every line of the port.
        /// </summary>
        private void WriteDigitalOut(int channelNumber, bool high)
        {
            using (Task task = new Task("DigitalOut" + channelNumber))
            {
                task.DOChannels.CreateChannel(DeviceController.SelectedDevice.DOPorts[channelNumber - 1], "", ChannelLineGrouping.OneChannelForAllLines);
                // -1 sets every bit, and with it every line of the port. The write starts the task
                // itself.
                new DigitalSingleChannelWriter(task.Stream).WriteSingleSamplePort(true, high ? -1 : 0);
            }
            // The level is recorded only after a write that did not throw; the button toggles from
            // this value.
            m_DigitalLevels[channelNumber] = high;
        }

        /// <summary>
        /// A signal goes out when the new level matches the channel's edge.
        /// </summary>
        private void RaiseOnEdge(AsynchronSignalDescription description, bool high)
        {
            if ((high && description.Edge == EdgeDetection.RaisingEdge) || (!high && description.Edge == EdgeDetection.FallingEdge)
                || description.Edge == EdgeDetection.RaisingFallingEdge)
            {
                // Ticks are 100 ns: sample 512 at 256 Hz gives 2 s, i.e. 20,000,000 ticks. Sample
                // 1 lies one sample period after zero.
                AsynchronSignal signal = new AsynchronSignal(description.ID, TimeSpan.FromTicks((long)(CurrentSampleNumber * 1e7 / m_Configuration.SamplingFrequency)),
                    CurrentSampleNumber, high ? 1 : 0);
                // The local copy keeps a handler removed between the check and the call from
                // making the call on null.
                AsynchronSignalDelegate handler = NewAsynchronSignal;
                if (handler != null)
                    handler(this, signal);
            }
        }

        private void DigitalIOController_DigitalOutButtonClicked(ToolStripButton button, AsynchronSignalDescription signalDescription)
        {
            try
            {
                // This toggles from the last written level, which ApplyDigitalIOSettings records
                // for each enabled output.
                bool high = !m_DigitalLevels[signalDescription.ChannelNumber];
                WriteDigitalOut(signalDescription.ChannelNumber, high);
                RaiseOnEdge(signalDescription, high);
                m_DigitalIOController.SetToolStripButtonLabel(button, high);
            }
            catch (DaqException exception)
            {
                // The write comes first, so after a failure the level and the button label stay as
                // they were.
                MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DigitalIOController_ToolStripChanged(ToolStrip toolStrip)
        {
            ToolStripChangedDelegate handler = ToolStripChanged;
            if (handler != null)
                handler(this, toolStrip);
        }
    }
}
