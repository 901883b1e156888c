using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FendaRel;

namespace Tests.RawDataScope
{
    /// <summary>
    /// The file part of a replay, as the viewer uses it: the random access buffer and the markers
    /// the test fills in.
    /// </summary>
    public class ReplaySource : IoGComponent
    {
        /// <summary>
        /// Null until a test sets it; GetRandomAccessDataBuffer hands out whatever is here at that
        /// moment.
        /// </summary>
        public IDataBuffer Buffer;
        public List<AsynchronSignal> Signals = new List<AsynchronSignal>();

        /// <summary>
        /// Recording and playback calls are accepted and do nothing; file name and size are empty.
        /// </summary>
        public override void Init() { }
        public override void Configure(ConfigurationDataBase configuration) { }
        public override ConfigurationDataBase GetConfiguration() { return null; }
        public override DataFileMetaInfo MetaInfo { get { return null; } }
        public override string GetFileName() { return ""; }
        public override void StartRecordingHandler() { }
        public override void StopRecordingHandler() { }
        public override void InitReplay() { }
        public override void StartReplayHandler() { }
        public override void PauseReplayHandler() { }
        public override void StopReplayHandler() { }
        public override void SetRecordFilename(string file_name) { }
        public override void SetReplayFilename(string file_name) { }
        public override void SetDefaultDirectory(string dir_name) { }
        public override long GetFileSize() { return 0; }
        public override IOElementCLI OpenRecordIOSection(string section) { return null; }
        public override IOElementCLI OpenReplayIOSection(string section) { return null; }
        public override IDataBuffer GetRandomAccessDataBuffer() { return Buffer; }
        public override void ContinueReplayAt(long position) { }
        /// <summary>
        /// No descriptions of its own: the test registers them with the AsynchronSignalController.
        /// </summary>
        public override List<AsynchronSignalDescription> GetAsynchronSignalDescriptions() { return new List<AsynchronSignalDescription>(); }

        public override List<AsynchronSignal> GetAsynchronSignals(TimeSpan startTime, TimeSpan endTime)
        {
            // Start is included and end excluded, so a marker exactly on a page boundary is listed
            // only with the later page, never with both.
            return Signals.Where(x => x.TimeOfOccurence >= startTime && x.TimeOfOccurence < endTime).ToList();
        }
    }

    /// <summary>
    /// The samples of a recorded file, numbered from 0 like the recording part's random access
    /// buffer; channel c of sample s holds Value(c, s).
    /// </summary>
    public class ReplayBuffer : IDataBuffer
    {
        private readonly Func<int, long, float> _value;
        private readonly long _count;

        /// <summary>
        /// rate is in Hz and count is the total number of samples; channels are numbered from 1 in
        /// their properties.
        /// </summary>
        public ReplayBuffer(int rate, int channels, long count, Func<int, long, float> value)
        {
            _value = value;
            _count = count;
            // The range of ±100 matches the MinValue and MaxValue of the device description.
            var properties = Enumerable.Range(1, channels).Select(c => new ChannelProperties { DeviceNumber = 1, DeviceName = "1", PhysicalChannelNumber = c, LogicalChannelNumber = c, SampleRate = rate, SensitivityLowValue = -100, SensitivityHighValue = 100, ChannelName = "", ChannelType = "" }).ToList();
            TaskDescription = new AcquisitionTaskDescription { SamplingFrequency = rate, NumberOfAcquiredChannels = channels, ChannelProperties = properties };
            DaqDeviceCapabilities = new DAQDeviceCapabilities { NumberOfAnalogInputChannels = channels, AnalogChannelProperties = properties.Select(x => (ChannelProperties)x.Clone()).ToList() };
            DaqDeviceDescription = new DAQDeviceDescription { Name = "Replay", MinValue = -100, MaxValue = 100, Unit = "uV" };
        }

        public float BufferStatus { get; set; }
        /// <summary>
        /// The valid samples are always 0..count-1 and writes are ignored; a count of 400 gives
        /// 0..399.
        /// </summary>
        public long LowestValidSampleNumber { get { return 0; } set { } }
        public long HighestValidSampleNumber { get { return _count - 1; } set { } }
        public DAQDeviceCapabilities DaqDeviceCapabilities { get; private set; }
        public DAQDeviceDescription DaqDeviceDescription { get; private set; }
        public AcquisitionTaskDescription TaskDescription { get; private set; }
        public DataSource Source { get { return DataSource.IO; } }

        public void AddFilter(FilterFunction filter) { }
        /// <summary>
        /// A new event, created signalled, is returned on each call, so a wait on it returns at
        /// once.
        /// </summary>
        public AutoResetEvent GetTriggerEvent() { return new AutoResetEvent(true); }
        public void Reset() { }
        public void SignalDataReady(long startSampleNumber, int numberOfSamples) { }

        /// <summary>
        /// targetBuffer needs at least channels rows and numberOfSamples columns. Value is called
        /// for every cell, and the result is always true.
        /// </summary>
        public bool Read(float[,] targetBuffer, long startSampleNumber, int numberOfSamples)
        {
            for (int c = 0; c < TaskDescription.NumberOfAcquiredChannels; c++)
                for (int s = 0; s < numberOfSamples; s++)
                    targetBuffer[c, s] = _value(c, startSampleNumber + s);
            return true;
        }
    }
}
