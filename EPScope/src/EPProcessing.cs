/*
 * Turns continuous multichannel samples into trigger-locked, averaged frames and publishes them as
 * one combined result array. Raw blocks pass through an optional digital-filter pipeline into a
 * DataFramer. Each trigger requests a frame around its sample position, and when the framer
 * reports a finished frame it is optionally baseline-corrected, averaged per classification,
 * combined with a significance frame, run through a sample suppressor and routed into interleaved
 * rows of _result. Initialize must succeed before NewRawData or NewTrigger, and it and Reset take
 * _rawDataLock before _triggerLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravofen.Filtering;
using Bravofen.Filtering.Generic;

namespace EPScope
{
    /// <summary>
    /// T is the sample type of every buffer here; pipeline, averager and router outputs are cast
    /// back to T[,].
    /// </summary>
    class EPProcessing<T>
    {
        private bool _initialized;
        private int _channelCount;
        /// <summary>
        /// Rows are interleaved per used input channel in the order TargetEP, NonTargetEP,
        /// Significance; ProcessDataFrame replaces this reference with the router's output.
        /// </summary>
        private T[,] _result;
        private IList<int> _rawDataChannelsToUse;
        private IPipeline _rawDataFiltering;
        private DataFramer<T> _framer;
        /// <summary>
        /// One buffer shared by every frame request and by the baseline-correction filter,
        /// allocated with the frame geometry in Initialize.
        /// </summary>
        private T[,] _intermediateFrameBuffer;
        private IPipeline _frameFiltering;
        private IDictionary<FrameType, FrameAverager> _frameAveragers;
        private EPSignificance _epSignificance;
        private SampleSuppressor<T> _sampleSuppressor;
        private ChannelRouter<T> _channelRouter;
        /// <summary>
        /// For each frame type, maps an input channel index to the row of _result that receives it.
        /// </summary>
        private IDictionary<FrameType, IDictionary<int, int>> _channelRoutings;
        /// <summary>
        /// Keyed by trigger sample position; a second trigger at the same position adds a
        /// classification to the existing list instead of requesting another frame.
        /// </summary>
        private IDictionary<UInt64, List<FrameType>> _pendingRequests;
        private bool _separateTargetAndNonTargetsByEvenAndOddTrials;
        /// <summary>
        /// Flips on every non-Significance trigger while alternating mode is on; cleared by
        /// Initialize and Reset.
        /// </summary>
        private bool _isOddTrial;
        /// <summary>
        /// Guards the raw-data path and is always taken before _triggerLock where both are held.
        /// </summary>
        private object _rawDataLock;
        private object _triggerLock;

        /// <summary>
        /// Occurs when the result has been updated.
        /// </summary>
        public event ResultChangedEventHandler ResultChanged;
        /// <summary>
        /// Occurs when the format of the result has changed.
        /// </summary>
        public event ResultFormatChangedEventHandler ResultFormatChanged;

        protected void OnResultChanged(UInt64 triggerPosition, IList<int> updatedChannels)
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a null invocation.
            ResultChangedEventHandler resultChangedEvent = ResultChanged;
            if (resultChangedEvent != null)
                resultChangedEvent(this, triggerPosition, _result, updatedChannels);
        }

        protected void OnResultFormatChanged(double sampleRate, IList<IList<Tuple<uint, FrameType>>> plotChannels, uint frameLength, int frameOffset)
        {
            ResultFormatChangedEventHandler resultFormatChangedEvent = ResultFormatChanged;
            if (resultFormatChangedEvent != null)
                resultFormatChangedEvent(this, sampleRate, plotChannels, frameLength, frameOffset);
        }

        public bool Initialized
        {
            get
            {
                return _initialized;
            }
        }

        public int ChannelCount
        {
            get
            {
                return _channelCount;
            }
        }

        public IList<int> UsedInputChannelIndices
        {
            get
            {
                // The copy keeps callers from editing the stored list, which is the same list
                // object passed to Initialize.
                return new List<int>(_rawDataChannelsToUse);
            }
        }

        /// <summary>
        /// Read only by Initialize when it configures the suppressor, so a new value takes effect
        /// at the next Initialize.
        /// </summary>
        public T ClearDrawingAreaSampleValue
        {
            get;
            set;
        }

        public T[,] Result
        {
            get
            {
                return _result;
            }
        }

        public int PendingTriggers
        {
            get
            {
                lock (_triggerLock)
                {
                    // Counts trigger positions whose frames have not yet been processed.
                    return _pendingRequests.Count;
                }
            }
        }

        /// <summary>
        /// Leaves the chain uninitialized, so NewRawData and NewTrigger throw until Initialize
        /// succeeds.
        /// </summary>
        public EPProcessing()
            : base()
        {
            _initialized = false;
            ClearDrawingAreaSampleValue = default(T);
            _separateTargetAndNonTargetsByEvenAndOddTrials = false;
            _isOddTrial = false;
            _rawDataLock = new object();
            _triggerLock = new object();
        }

        public EPProcessing(int channelCount, IList<int> rawDataChannelsToUse, double sampleRate, EPScopeConfiguration epConfiguration) : this()
        {
            Initialize(channelCount, rawDataChannelsToUse, sampleRate, epConfiguration, true);
        }

        public void Initialize(int channelCount, IList<int> rawDataChannelsToUse, double sampleRate, EPScopeConfiguration epConfiguration, bool resetCurrentSamplePosition)
        {
            // Cleared before validation so a throwing call leaves the chain marked uninitialized.
            _initialized = false;

            if (channelCount < 1)
                throw new ArgumentOutOfRangeException("channelCount", channelCount, "Parameter is less than 1.");

            if (rawDataChannelsToUse.Any(x => x < 0 || x >= channelCount))
                throw new ArgumentException("At least one specified input channel index exceeds the number of available input channels.", "rawDataChannelsToUse");

            if (sampleRate <= 0)
                throw new ArgumentOutOfRangeException("sampleRate", sampleRate, "Parameter is less than or equals zero.");

            // The check uses the unrounded sample count, so a window of 0.5 samples is rejected
            // even though the ceiling below would give 1.
            if ((sampleRate * (epConfiguration.PreTriggerWindowMilliseconds + epConfiguration.PostTriggerOffsetMilliseconds + epConfiguration.PostTriggerWindowMilliseconds) / 1000d) < 1d)
                throw new ArgumentOutOfRangeException("The frame length resulting from the specified pre- and post-trigger durations and offsets is less than 1.");

            if ((sampleRate * (epConfiguration.PreTriggerWindowMilliseconds + epConfiguration.PostTriggerOffsetMilliseconds + epConfiguration.PostTriggerWindowMilliseconds) / 1000d) > UInt32.MaxValue)
                throw new ArgumentOutOfRangeException("The frame length resulting from the specified pre- and post-trigger durations and offsets exceeds the maximum limit of " + UInt32.MaxValue + ".");

            // Keeps the negated pre-trigger sample count within the int range needed by the cast
            // below.
            if (-(sampleRate * (epConfiguration.PreTriggerWindowMilliseconds) / 1000d) < Int32.MinValue)
                throw new ArgumentOutOfRangeException("The frame offset resulting from the specified pre-trigger duration exceeds the maximum limit of " + (-(long)Int32.MinValue) + ".");

            // Example: at 1000 Hz with 100 ms pre-trigger, 20 ms post-trigger offset and 500 ms
            // window, the offset is -100 and the length is ceil(620) = 620 samples.
            int dataFrameOffset = (int)(-Math.Ceiling((sampleRate * epConfiguration.PreTriggerWindowMilliseconds) / 1000d));
            uint dataFrameLength = (uint)Math.Ceiling((sampleRate * (epConfiguration.PreTriggerWindowMilliseconds + epConfiguration.PostTriggerOffsetMilliseconds + epConfiguration.PostTriggerWindowMilliseconds)) / 1000d);

            lock (_rawDataLock)
            {
                lock (_triggerLock)
                {
                    // Captured before the framer is replaced so it can be restored below when the
                    // position is not being reset.
                    UInt64 currentSamplePosition = _framer != null ? _framer.CurrentSamplePosition : 0;

                    _channelCount = channelCount;
                    _separateTargetAndNonTargetsByEvenAndOddTrials = epConfiguration.SeparateTargetsAndNonTargetsByOddAndEvenTrials;
                    _isOddTrial = false;
                    _rawDataChannelsToUse = rawDataChannelsToUse;
                    _rawDataFiltering = new Pipeline();
                    _framer = new DataFramer<T>(channelCount, dataFrameLength, dataFrameOffset);
                    _frameFiltering = new Pipeline();
                    _frameAveragers = new Dictionary<FrameType, FrameAverager>();
                    // Receives the pre-trigger sample count and the post-trigger offset in
                    // samples, 100 and 20 in the example above.
                    _sampleSuppressor = new SampleSuppressor<T>((uint)Math.Abs(dataFrameOffset), (uint)Math.Ceiling((sampleRate * epConfiguration.PostTriggerOffsetMilliseconds) / 1000d));
                    _channelRouter = new ChannelRouter<T>();
                    _channelRoutings = new Dictionary<FrameType, IDictionary<int, int>>();
                    _pendingRequests = new Dictionary<ulong, List<FrameType>>();

                    // Throws an ArgumentException for an unusable filter, which leaves
                    // _initialized false.
                    AddRawDataFilter(epConfiguration.BandpassFilter, channelCount, sampleRate);

                    // Must exist before AddFrameFilter, which installs it as the baseline filter's
                    // output buffer.
                    _intermediateFrameBuffer = new T[channelCount, dataFrameLength];

                    if (epConfiguration.BaselineCorrection)
                        AddFrameFilter(new BaselineCorrection(0, (uint)Math.Abs(dataFrameOffset)), _intermediateFrameBuffer);

                    _frameAveragers[FrameType.TargetEP] = new FrameAverager(channelCount, dataFrameLength, epConfiguration.FramesToAverage);
                    _frameAveragers[FrameType.NonTargetEP] = new FrameAverager(channelCount, dataFrameLength, epConfiguration.FramesToAverage);

                    // Significance is computed from the two averagers themselves, so it reflects
                    // whatever they have accumulated.
                    _epSignificance = new EPSignificance(_frameAveragers[FrameType.TargetEP], _frameAveragers[FrameType.NonTargetEP]);
                    _epSignificance.SignificanceLevel = epConfiguration.SignificanceLevel;
                    _epSignificance.RequiredFrames = epConfiguration.RequiredSignificanceFrames;
                    _epSignificance.Enabled = epConfiguration.CalculateSignificance;

                    _sampleSuppressor.SuppressSamplesValue = ClearDrawingAreaSampleValue;

                    // The array order fixes both the row interleaving and the type reported for
                    // each row in plotChannels.
                    FrameType[] plotContent = new FrameType[] { FrameType.TargetEP, FrameType.NonTargetEP, FrameType.Significance };

                    for (int pcIndex = 0; pcIndex < plotContent.Length; ++pcIndex)
                    {
                        FrameType frameType = plotContent[pcIndex];
                        _channelRoutings[frameType] = new Dictionary<int, int>();

                        for (int rdcIndex = 0; rdcIndex < _rawDataChannelsToUse.Count; ++rdcIndex)
                        {
                            int rdc = _rawDataChannelsToUse[rdcIndex];
                            // Example: used channels {2, 5} route channel 2 to rows 0, 1 and 2 and
                            // channel 5 to rows 3, 4 and 5; a channel listed twice keeps only the
                            // rows of its last occurrence.
                            _channelRoutings[frameType][rdc] = rdcIndex * plotContent.Length + pcIndex;
                        }
                    }

                    // Three rows per used channel and one column per frame sample.
                    _result = new T[plotContent.Length * _rawDataChannelsToUse.Count, dataFrameLength];

                    _channelRouter.SetPreAllocatedOutputBuffer(_result);

                    _framer.DataFrameFinished += DataFramer_DataFrameFinished;

                    if (!resetCurrentSamplePosition)
                        _framer.CurrentSamplePosition = currentSamplePosition;

                    List<IList<Tuple<uint, FrameType>>> plotChannels = new List<IList<Tuple<uint, FrameType>>>(_rawDataChannelsToUse.Count);
                    // Capacity equals the used-channel count. For i = 1 this yields rows 3, 4 and
                    // 5 tagged TargetEP, NonTargetEP and Significance through x % 3.
                    for (int i = 0; i < plotChannels.Capacity; ++i)
                        plotChannels.Add(Enumerable.Range(i * plotContent.Length, plotContent.Length).Select(x => Tuple.Create((uint)x, plotContent[x % plotContent.Length])).ToList());

                    // Raised while both locks are held, so handlers run inside them.
                    OnResultFormatChanged(sampleRate, plotChannels, dataFrameLength, dataFrameOffset);

                    _initialized = true;
                }
            }
        }

        /// <summary>
        /// Empties every stage, pending request and result row, then reports all rows as changed at
        /// position 0; with false the framer is cleared but keeps its sample position.
        /// </summary>
        public void Reset(bool resetCurrentSamplePosition)
        {
            lock (_rawDataLock)
            {
                lock (_triggerLock)
                {
                    if (!_initialized)
                        return;

                    _isOddTrial = false;

                    _rawDataFiltering.Reset();

                    if (resetCurrentSamplePosition)
                        _framer.Reset();
                    else
                        _framer.Clear();

                    _frameFiltering.Reset();

                    foreach (FrameAverager frameAverager in _frameAveragers.Values)
                        frameAverager.Reset();

                    _epSignificance.Reset();

                    _channelRouter.Reset();

                    _pendingRequests.Clear();

                    Array.Clear(_result, 0, _result.Length);

                    OnResultChanged(0, Enumerable.Range(0, _result.GetLength(0)).ToList());
                }
            }
        }

        /// <summary>
        /// The block is range-limited by sampleOffset and sampleCount for each filter, filtered,
        /// then handed to the framer; if the framer raises DataFrameFinished during this call,
        /// ProcessDataFrame takes _triggerLock while _rawDataLock is held, the same order
        /// Initialize uses.
        /// </summary>
        public void NewRawData(T[,] rawData, long sampleOffset, long sampleCount)
        {
            lock (_rawDataLock)
            {
                if (!_initialized)
                    throw new InvalidOperationException("The EP processing chain has not been initialized yet.");
                else if (rawData == null)
                    throw new ArgumentNullException("rawData");
                else if (rawData.GetLength(0) != _channelCount)
                    throw new ArgumentException("The number of channels in the input array does not match the processing chain's configured number of channels.", "rawData");

                // Registers rawData itself as each filter's preallocated output buffer.
                SetRawDataFilteringIntermediateBuffer(rawData, sampleOffset, sampleCount);

                T[,] filteredRawData = (T[,])_rawDataFiltering.Execute(rawData);

                _framer.NewRawData(filteredRawData, null, sampleOffset, sampleCount);
            }
        }

        /// <summary>
        /// Only the first trigger at a position asks the framer for a frame; each call still
        /// records one classification for it.
        /// </summary>
        public void NewTrigger(UInt64 samplePosition, FrameType classification)
        {
            lock (_triggerLock)
            {
                if (!_initialized)
                    throw new InvalidOperationException("The EP processing chain has not been initialized yet.");

                if (!_pendingRequests.ContainsKey(samplePosition))
                {
                    _pendingRequests[samplePosition] = new List<FrameType>();
                    _framer.RequestDataFrame(samplePosition, _intermediateFrameBuffer);
                }

                // Example with alternation on: three triggers become TargetEP, NonTargetEP and
                // TargetEP whatever their given classification; Significance triggers pass through
                // without flipping the parity.
                if (_separateTargetAndNonTargetsByEvenAndOddTrials && classification != FrameType.Significance)
                {
                    _isOddTrial = !_isOddTrial;
                    if (_isOddTrial)
                        classification = FrameType.TargetEP;
                    else
                        classification = FrameType.NonTargetEP;
                }

                _pendingRequests[samplePosition].Add(classification);
            }
        }

        /// <summary>
        /// Takes and removes the pending classifications under _triggerLock and does the heavier
        /// work after releasing it, so NewTrigger is not blocked meanwhile. Frames with no pending
        /// request are ignored.
        /// </summary>
        private void ProcessDataFrame(T[,] dataFrame, UInt64 triggerPosition)
        {
            List<FrameType> plotContent = null;

            lock (_triggerLock)
            {
                if (!_pendingRequests.ContainsKey(triggerPosition))
                    return;

                plotContent = _pendingRequests[triggerPosition];
                _pendingRequests.Remove(triggerPosition);
            }

            // Appending Significance last makes it run after the averagers for this frame have
            // been updated; an empty list adds nothing and only raises the event.
            if (plotContent.Count > 0)
                plotContent.Add(FrameType.Significance);

            // Frame filtering runs once per frame, shared by every classification recorded for it.
            dataFrame = (T[,])_frameFiltering.Execute(dataFrame);

            SortedSet<int> updatedChannels = new SortedSet<int>();

            object preSuppressionResult = null;

            foreach (FrameType currFrameType in plotContent)
            {
                // Significance has no averager entry, hence the separate branch; two identical
                // classifications at one position feed the frame to that averager twice.
                if (currFrameType != FrameType.Significance)
                    preSuppressionResult = _frameAveragers[currFrameType].Execute(dataFrame);
                else
                    preSuppressionResult = _epSignificance.CalculateSignificance();

                // The suppressor writes into the buffer it is given, the output just produced by
                // the averager or significance stage.
                _sampleSuppressor.SetPreAllocatedOutputBuffer(preSuppressionResult);
                preSuppressionResult = _sampleSuppressor.Execute(preSuppressionResult);

                // The router is reconfigured per frame type so each stage's output lands in that
                // type's rows of the shared result.
                _channelRouter.ChannelRouting = _channelRoutings[currFrameType];

                _result = (T[,])_channelRouter.Execute(preSuppressionResult);

                // The sorted set reports each updated row once, in ascending order.
                updatedChannels.UnionWith(_channelRoutings[currFrameType].Values);
            }

            OnResultChanged(triggerPosition, updatedChannels.ToArray());
        }

        private void SetRawDataFilteringIntermediateBuffer(T[,] intermediateBuffer, long sampleOffset, long sampleCount)
        {
            // Every registered raw-data filter is cast to DigitalFilter, the only kind
            // AddRawDataFilter registers.
            foreach (IFilter filter in _rawDataFiltering.GetRegisteredFilters())
            {
                ((DigitalFilter)filter).DelimitInputRange(sampleOffset, sampleCount);
                filter.SetPreAllocatedOutputBuffer(intermediateBuffer);
            }
        }

        private void AddRawDataFilter(DigitalFilterDescription filterDescription, int channelCount, double sampleRate)
        {
            // A null description or FilterType.None means no raw-data filtering and no registered
            // filter.
            if (filterDescription == null || filterDescription.Type == FilterType.None)
                return;

            try
            {
                DigitalFilter filter = new DigitalFilter(filterDescription, channelCount, sampleRate);
                if (!filter.IsStable)
                    throw new ArgumentException("The filter is not stable at the current sampling rate.");

                _rawDataFiltering.Register(filter);
            }
            catch (Exception ex)
            {
                // Any failure, including instability at this sample rate, is rethrown as one
                // ArgumentException that describes the filter and keeps the cause as the inner
                // exception.
                throw new ArgumentException(string.Format("Cannot use the selected {0} {1} filter. {2}", DigitalFilterDescription.ToShortString(filterDescription), filterDescription.Type.ToString().ToLowerInvariant(), ex.Message), ex);
            }
        }

        private void AddFrameFilter(IFilter filter, T[,] preAllocatedOutputBuffer)
        {
            // The output buffer is set before registration, so the filter is fully configured once
            // it joins the pipeline.
            filter.SetPreAllocatedOutputBuffer(preAllocatedOutputBuffer);
            _frameFiltering.Register(filter);
        }

        /// <summary>
        /// Adapts the framer's event signature to ProcessDataFrame; the offset and length are not
        /// needed because they were fixed in Initialize.
        /// </summary>
        private void DataFramer_DataFrameFinished(object sender, T[,] dataFrame, UInt64 triggerPosition, int dataFrameOffset, uint dataFrameLength)
        {
            ProcessDataFrame(dataFrame, triggerPosition);
        }

        /// <summary>
        /// The result argument is the shared _result array itself, the same one later frames
        /// update.
        /// </summary>
        public delegate void ResultChangedEventHandler(object sender, UInt64 triggerPosition, T[,] result, IList<int> updatedChannels);
        public delegate void ResultFormatChangedEventHandler(object sender, double sampleRate, IList<IList<Tuple<uint, FrameType>>> plotChannels, uint frameLength, int frameOffset);
    }
}
