using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using FendaRel;

namespace GMobiLabPlus
{
    /// <summary>
    /// The g.MOBIlab+ as DAQ device: one unit on a serial port, found by the COM port scan. It
    /// acquires the configured channels (each with its notch, if any), streams to the unit's SD card
    /// when the start dialog asks for it, offers the digital outputs on a tool strip and reports
    /// their changes as asynchronous signals.
    /// </summary>
    public class GMobiLabPlusComponent : DAQDeviceGComponent, IAsynchronSignalSource, IToolStripProvider
    {
        /// <summary>
        /// The device settings read from the data directory when a unit does not report its own.
        /// </summary>
        public const string DefaultConfigurationFileName = "GMobiLabPlusDeviceConfiguration.xml";

        /// <summary>
        /// Guards the notch filters and the data buffer, which Configure replaces while the
        /// acquisition thread uses them.
        /// </summary>
        private readonly object m_Lock = new object();
        private string m_DataDirectory = "";
        private DeviceController m_DeviceController;
        private DigitalIOController m_DigitalIOController;
        private DeviceWrapper m_DeviceWrapper;
        private GMobiLabPlusConfiguration m_Configuration;
        private AcquisitionTaskDescription m_AcquisitionTaskInfo;
        private DAQDeviceDescription m_DeviceDescription;
        private DAQDeviceCapabilities m_DeviceCapabilities;
        private DataBuffer m_DataBuffer;
        private NotchFilter[] m_NotchFilters = new NotchFilter[0];
        private Thread m_AcquisitionThread;
        /// <summary>
        /// Volatile because the acquisition thread reads it on every loop.
        /// </summary>
        private volatile bool m_AcquisitionRunning;
        private bool m_StandaloneRecording;
        /// <summary>
        /// The SD card file the start dialog asked for, until the acquisition starts streaming.
        /// </summary>
        private string m_StreamingFilename;
        /// <summary>
        /// The levels of outputs 1-4 (lines InOut1-InOut4), as last set.
        /// </summary>
        private readonly bool[] m_DigitalOutputs = new bool[4];

        public virtual event AsynchronSignalDelegate NewAsynchronSignal;

        public virtual event ToolStripChangedDelegate ToolStripChanged;

        public GMobiLabPlusComponent()
        {
            m_Configuration = new GMobiLabPlusConfiguration();
            m_DeviceDescription = new DAQDeviceDescription { Name = "g.MOBIlab+", Vendor = "", MinValue = -500000, MaxValue = 500000, Unit = "µV" };
        }

        public override AcquisitionTaskDescription AcquisitionTaskInfo
        {
            get { return m_AcquisitionTaskInfo; }
        }

        public override DAQDeviceDescription DeviceDescription
        {
            get { return m_DeviceDescription; }
        }

        public override DAQDeviceCapabilities DeviceCapabilities
        {
            get { return m_DeviceCapabilities; }
        }

        /// <summary>
        /// True from the start dialog's "Yes" until the acquisition stops: the unit records to its
        /// SD card meanwhile (and goes on doing so until the stop dialog ends it).
        /// </summary>
        public override bool StandaloneRecording
        {
            get { return m_StandaloneRecording; }
            protected set
            {
                // The change event is raised only on a real change.
                if (m_StandaloneRecording == value)
                    return;
                m_StandaloneRecording = value;
                raise_StandaloneRecordingPropertyChanged(this, EventArgs.Empty);
            }
        }

        public override void SetDataDirectory(string directory)
        {
            m_DataDirectory = directory;
        }

        public override void Init()
        {
            m_Configuration.Name = Name;
            m_DeviceController = new DeviceController(m_DataDirectory, DefaultConfigurationFileName);
            m_DigitalIOController = new DigitalIOController(this);
            m_DigitalIOController.ToolStripChanged += DigitalIOToolStripChangedHandler;
            m_DigitalIOController.DigitalOutButtonClicked += DigitalOutButtonClickedHandler;
        }

        public override DeviceInfo ScanDevices()
        {
            return m_DeviceController.GetAttachedDevices();
        }

        /// <summary>
        /// Takes the unit on the selected port: its settings are kept when it is the unit
        /// configured before, else it starts from the default configuration.
        /// </summary>
        public override void SelectedDevices(DeviceInfo selectedDevices)
        {
            m_DeviceController.SelectedDevice(selectedDevices);
            string port = m_DeviceController.ActualSelectedPort;
            DeviceEntry entry = m_DeviceController.GetDeviceEntry(port);

            GMobiLabPlusConfiguration configuration = (GMobiLabPlusConfiguration)m_Configuration.Clone();
            // Earlier settings are kept only for the same serial number; another unit starts from
            // defaults.
            if (configuration.DeviceConfiguration == null || configuration.DeviceConfiguration.SerialNumber != entry.Info.SerialNumber)
                configuration = ConfigurationBuilder.CreateDefaultConfiguration(entry);
            configuration.DeviceConfiguration = entry.Info;
            configuration.Port = port;
            configuration.PortSelected = true;

            // The previous unit's connection is closed before the new port is taken.
            CloseDevice();
            m_DeviceWrapper = new DeviceWrapper(port);
            m_DeviceWrapper.Connect();
            Configure(configuration);
        }

        public override void Configure(ConfigurationDataBase configurationDataBase)
        {
            GMobiLabPlusConfiguration configuration = configurationDataBase as GMobiLabPlusConfiguration;
            if (configuration == null)
                return;
            m_Configuration = (GMobiLabPlusConfiguration)configuration.Clone();
            m_Configuration.Name = Name;
            // A configuration naming a port gets a wrapper without connecting.
            if (m_DeviceWrapper == null && m_Configuration.PortSelected)
                m_DeviceWrapper = new DeviceWrapper(m_Configuration.Port);

            if (m_Configuration.DeviceConfiguration != null)
            {
                m_AcquisitionTaskInfo = CreateAcquisitionTaskDescription();
                m_DeviceCapabilities = new DAQDeviceCapabilities();
                m_DeviceCapabilities.NumberOfAnalogInputChannels = m_Configuration.DeviceConfiguration.ChannelProperties.Length;
                m_DeviceCapabilities.AnalogChannelProperties = new List<ChannelProperties>(m_Configuration.DeviceConfiguration.ChannelProperties);
                lock (m_Lock)
                {
                    // Disposed under the lock, so the acquisition thread never runs a disposed
                    // filter.
                    foreach (NotchFilter filter in m_NotchFilters)
                        if (filter != null)
                            filter.Dispose();
                    // One slot per acquired channel, left null where the notch is 0 or less.
                    m_NotchFilters = new NotchFilter[m_AcquisitionTaskInfo.NumberOfAcquiredChannels];
                    for (int channel = 0; channel < m_NotchFilters.Length; channel++)
                    {
                        float notch = m_AcquisitionTaskInfo.ChannelProperties[channel].NotchFilter;
                        if (notch > 0)
                            m_NotchFilters[channel] = new NotchFilter((int)notch, m_AcquisitionTaskInfo.SamplingFrequency);
                    }
                    m_DataBuffer = new DataBuffer(m_AcquisitionTaskInfo, m_DeviceDescription, m_DeviceCapabilities);
                }
                DataBufferController.SignalNewDataBufferReady(m_DataBuffer);
            }

            // Unregistered before the descriptions are replaced, so the old signals do not stay
            // registered.
            m_DigitalIOController.UnregisterSignals();
            m_DigitalIOController.SignalDescriptions = m_Configuration.DigitalIOSettings;
            m_DigitalIOController.RegisterSignals();
            m_DigitalIOController.AddDigitalOutToolStrips();
            OnConfigurationChanged(this);
        }

        public override ConfigurationDataBase GetConfiguration()
        {
            return (GMobiLabPlusConfiguration)m_Configuration.Clone();
        }

        public override void OpenDevice()
        {
            if (m_DeviceWrapper != null)
                m_DeviceWrapper.Connect();
        }

        public override void CloseDevice()
        {
            if (m_DeviceWrapper != null)
                m_DeviceWrapper.Disconnect();
        }

        public override void StartSynchronDataAcquisition()
        {
            m_DeviceWrapper.Connect();
            // Channels are initialized only when the unit is not already streaming.
            if (!m_DeviceWrapper.GetDeviceInfo().IsStreaming)
                m_DeviceWrapper.InitChannels(m_Configuration);
            m_DeviceWrapper.StartAcquisition(m_Configuration);
            if (m_StreamingFilename != null)
            {
                m_DeviceWrapper.StartStreaming(m_StreamingFilename);
                // Cleared, so the file is used by one start only.
                m_StreamingFilename = null;
            }

            // Reset, so the filter state of an earlier run does not reach the first samples.
            lock (m_Lock)
                foreach (NotchFilter filter in m_NotchFilters)
                    if (filter != null)
                        filter.Reset();
            CurrentSampleNumber = 1;
            m_AcquisitionRunning = true;
            m_AcquisitionThread = new Thread(Acquire) { IsBackground = true, Name = "g.MOBIlab+ acquisition" };
            m_AcquisitionThread.Start();
        }

        public override void StopSynchronDataAcquisition()
        {
            m_AcquisitionRunning = false;
            // Not joined from the acquisition thread itself, which would wait on itself forever.
            if (m_AcquisitionThread != null && m_AcquisitionThread != Thread.CurrentThread)
                m_AcquisitionThread.Join();
            m_AcquisitionThread = null;
            // Stops the unit only after the thread has ended, so no GetData runs meanwhile.
            m_DeviceWrapper.StopAcquisition();
            StandaloneRecording = false;
            m_DataBuffer.Reset();
        }

        /// <summary>
        /// When the configuration enables streaming to the SD card: the dialog asking for it,
        /// showing the card's space and whether the unit streams already.
        /// </summary>
        public override Form GetStartAcquisitionDialog()
        {
            if (!m_Configuration.EnableStreamOnSDCard)
                return null;
            GMobiLabPlusDeviceConfiguration info = m_DeviceWrapper.GetDeviceInfo();
            StartAcquisitionDialog dialog = new StartAcquisitionDialog();
            dialog.IsStreaming = info.IsStreaming;
            dialog.SpaceLeftOnSDCard = info.SpaceLeftOnSDCard;
            // The answer is read when the dialog closes and takes effect at the next start.
            dialog.FormClosed += (sender, e) =>
            {
                if (dialog.StreamOnSDCard)
                {
                    m_StreamingFilename = dialog.StreamingFilename;
                    StandaloneRecording = true;
                }
            };
            return dialog;
        }

        /// <summary>
        /// When the unit streams to its SD card: the dialog asking whether to stop that.
        /// </summary>
        public override Form GetStopAcquisitionDialog()
        {
            if (!m_DeviceWrapper.GetDeviceInfo().IsStreaming)
                return null;
            StopAcquisitionDialog dialog = new StopAcquisitionDialog();
            dialog.VisibleChanged += (sender, e) =>
            {
                // Acts when the dialog hides, and only if it asked to stop streaming.
                if (!dialog.Visible && dialog.StopStreamingOnSDCard)
                    m_DeviceWrapper.StopStreaming();
            };
            return dialog;
        }

        public virtual ToolStrip GetToolStrip()
        {
            return m_DigitalIOController.GetToolStrip();
        }

        private AcquisitionTaskDescription CreateAcquisitionTaskDescription()
        {
            AcquisitionTaskDescription task = new AcquisitionTaskDescription();
            task.SamplingFrequency = (int)m_Configuration.SampleFrequency;
            task.ChannelProperties = new List<ChannelProperties>();
            foreach (ChannelProperties selected in m_Configuration.SelectedChannels)
            {
                ChannelProperties channel = (ChannelProperties)selected.Clone();
                channel.SampleRate = m_Configuration.SampleFrequency;
                channel.NotchFilter = m_Configuration.NotchSettings[channel.PhysicalChannelNumber - 1];
                task.ChannelProperties.Add(channel);
            }
            task.NumberOfAcquiredChannels = task.ChannelProperties.Count;
            return task;
        }

        /// <summary>
        /// Reads the unit's scans, takes each notch over its channel and hands them to the data
        /// buffer, until stopped; a failing unit stops the acquisition abnormally.
        /// </summary>
        private void Acquire()
        {
            // Room for one second per channel; for example, 8 channels at 256 Hz give 8 x 256
            // floats.
            float[,] samples = new float[m_AcquisitionTaskInfo.NumberOfAcquiredChannels, m_AcquisitionTaskInfo.SamplingFrequency];
            try
            {
                while (m_AcquisitionRunning)
                {
                    int count = m_DeviceWrapper.GetData(samples);
                    // An empty read or a stop request skips the block; the loop condition then
                    // ends the thread on a stop.
                    if (count == 0 || !m_AcquisitionRunning)
                        continue;
                    lock (m_Lock)
                    {
                        for (int channel = 0; channel < m_NotchFilters.Length; channel++)
                            if (m_NotchFilters[channel] != null)
                                m_NotchFilters[channel].Process(samples, channel, count);
                        // Written and signalled under the same lock as the filters, so Configure
                        // cannot swap the buffer in between.
                        m_DataBuffer.Write(samples, (long)CurrentSampleNumber, count);
                        m_DataBuffer.SignalDataReady((long)CurrentSampleNumber, count);
                    }
                    // Advanced after the write, so the next block starts with the following sample
                    // number.
                    CurrentSampleNumber += (ulong)count;
                }
            }
            catch (Exception exception)
            {
                // A failure after a stop was requested is not reported.
                if (m_AcquisitionRunning)
                    OnAbnormalAcquisitionStop(exception.Message);
            }
        }

        private void DigitalIOToolStripChangedHandler(ToolStrip toolStrip)
        {
            // Copied first, so an unsubscribe between the check and the call cannot leave it null.
            ToolStripChangedDelegate toolStripChanged = ToolStripChanged;
            if (toolStripChanged != null)
                toolStripChanged(this, toolStrip);
        }

        /// <summary>
        /// Toggles the output, shows its new level on the button and reports the change as a
        /// signal when the line's edge asks for it.
        /// </summary>
        private void DigitalOutButtonClickedHandler(ToolStripButton button, AsynchronSignalDescription signalDescription)
        {
            // Channel numbers InOut1 + 1 to InOut1 + 4 map to outputs 1 to 4, kept at indices 0 to
            // 3.
            int output = signalDescription.ChannelNumber - (int)DigitalIOIndexDescription.InOut1;
            bool value = !m_DigitalOutputs[output - 1];
            m_DeviceWrapper.SetDigitalOut(output, value);
            // Remembered only after the unit has taken the level.
            m_DigitalOutputs[output - 1] = value;

            EdgeDetection edge = signalDescription.Edge;
            // Going high matches a rising edge, going low a falling edge, and both match
            // RaisingFallingEdge.
            if (edge == EdgeDetection.RaisingFallingEdge || (value ? edge == EdgeDetection.RaisingEdge : edge == EdgeDetection.FallingEdge))
            {
                // Timed at the current sample; for example, sample 512 at 256 Hz is 2 s.
                TimeSpan time = TimeSpan.FromSeconds(CurrentSampleNumber / m_Configuration.SampleFrequency);
                AsynchronSignalDelegate newAsynchronSignal = NewAsynchronSignal;
                if (newAsynchronSignal != null)
                    newAsynchronSignal(this, new AsynchronSignal(signalDescription.ID, time, CurrentSampleNumber, value ? 1 : 0));
            }
            m_DigitalIOController.SetToolStripButtonLabel(button, value);
        }
    }
}
