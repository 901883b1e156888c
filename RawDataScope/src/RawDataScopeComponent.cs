/*
 * Drives a scope display of sampled channel data in two ways. Live streaming or recording: a
 * DataTransfer client pushes blocks, which are filtered and appended at a running sample position.
 * Replay from a random-access file: whole pages are read in chunks, filtered and drawn on request.
 * Mode changes arrive through SetOperationMode and the Start, Stop and Pause handlers, which start
 * or stop the transfer and decide whether the display, sample position and filter state are kept
 * or reset. Each new data buffer rebinds both buffers, the transfer and the visualization-only
 * filter pipe. Toolbar filter selections rebuild the pipe, and _currentSamplePosition is the
 * shared position that live drawing, page redraws and position events all read and advance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FendaRel;
using System.Threading;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;
using System.Drawing.Printing;
using ConfigurationFileConverter;
using Bravofen.Filtering;

namespace RawDataScope
{
    /// <summary>
    /// Owns the scope form, its tool strip and the two configuration managers, and connects them to
    /// the shared data buffer, the IO component's replay buffer and the asynchronous signal
    /// controller.
    /// </summary>
    public class RawDataScopeComponent : ViewerGComponent, IToolStripProvider, IElectrodeMontageSupport
    {

        #region private fields

        /// <summary>
        /// Total number of float cells in the replay block buffer, split among all channels: 6 ×
        /// 1024 × 1024 = 6,291,456, so with 16 channels InitReplay allots 393,216 samples per
        /// channel, and each read or filter pass of a replay page moves at most that many samples.
        /// </summary>
        const int ReplayBlockBufferLengthTotal = (int)(1024 * 1024 * 6);

        /// <summary>
        /// Written together with _previousOperationMode only in SetOperationMode; the handlers
        /// compare the two to tell a resume from a fresh start.
        /// </summary>
        private OperationModes _operationMode;
        private RawDataScopeToolStripProvider _toolStripProvider;
        private OperationModes _previousOperationMode;
        private RawDataScopeForm _rawDataScopeForm;
        private ConfigurationManager _configurationManager;
        /// <summary>
        /// Holds the configuration taken when a new buffer arrives outside replay; leaving replay
        /// for Idle or NoDevice makes it the current manager again. Both fields start as the same
        /// object.
        /// </summary>
        private ConfigurationManager _backupConfigurationManager;
        /// <summary>
        /// Set by Configure and cleared by the next new data buffer; while set, that buffer's task
        /// description is first updated from the form's configuration.
        /// </summary>
        private bool _initializeChannelPropertiesFromConfiguration;

        private IDataBuffer _dataBuffer; // the shared data buffer filled by the data acquisition component
        private IDataBuffer _replayBuffer; // the buffer used to read the replay file
        /// <summary>
        /// Allocated by InitReplay as channels × samples-per-block and reused as scratch space by
        /// page redraws, filter initialization and the page render hint.
        /// </summary>
        private float[,] _replayBlockBuffer; // the temporary buffer which is used when new data is to be displayed
        private DataTransfer _dataTransfer; // the thread used for data transfer
        private VisualizationFilterDescriptionProvider _visualizationFilterDescriptions;
        private IPipeline _visualizationFilterPipe;
        /// <summary>
        /// Longest settling time among the registered visualization filters, as a sample count at
        /// the current sampling rate; InitializeVisualizationFilters feeds up to this many samples
        /// before a page start so the filters have settled there.
        /// </summary>
        private Int64 _visualizationFilterSettlingSamples;
        private IoGComponent _ioComponent;
        /// <summary>
        /// Reads asynchronous signals from the IO component, for the whole recording in InitReplay
        /// and chunk by chunk during page redraws.
        /// </summary>
        private AsynchronSignalReader _asynchronSignalReader;

        /// <summary>
        /// Signal time of the last position event raised during PlayRunning; also set when the
        /// cursor moves, so the next event comes a full interval later.
        /// </summary>
        private TimeSpan _lastSynchronization;
        /// <summary>
        /// Minimum signal time between two position events raised while replay is running.
        /// </summary>
        private readonly TimeSpan ReplaySynchronizationInterval = FromSecondsAccurate(1);

        /// <summary>
        /// Sample index at which the next block is drawn. Each live block advances it; a redraw
        /// sets it to the page start and advances it per chunk, so after a redraw it points one
        /// past the drawn range.
        /// </summary>
        private Int64 _currentSamplePosition; // y position of the next point to add

        /// <summary>
        /// Taken by RedrawPagePart and again by InitializeVisualizationFilters so that page redraws
        /// run one at a time; Monitor locks are reentrant, so the nested lock does not block.
        /// </summary>
        private Object _redrawPageLock;
        #endregion


        public event ToolStripChangedDelegate ToolStripChanged;

        /// <summary>
        /// Raises ToolStripChanged with the given strip; with no subscribers nothing happens.
        /// </summary>
        protected void OnToolStripChanged(ToolStrip toolStrip)
        {
            if (ToolStripChanged != null)
                ToolStripChanged(this, toolStrip);
        }

        /// <summary>
        /// Setting runs SetOperationMode, which records the previous mode before reacting to the
        /// new one.
        /// </summary>
        public override OperationModes OperationMode
        {
            get { return _operationMode; }
            set { SetOperationMode(value); }
        }

        internal RawDataScopeForm RawDataScopeForm => _rawDataScopeForm;

        /// <summary>
        /// Valid only after the first data buffer has arrived; _dataBuffer is null before that.
        /// </summary>
        internal AcquisitionTaskDescription AcquisitionTaskDescription => _dataBuffer.TaskDescription;

        /// <summary>
        /// Backed by the tool strip provider, so it works only after Init has created the provider.
        /// Setting false resets all three filter selections to their None entries, so turning
        /// filters on again starts without any filter; setting the current value does nothing.
        /// </summary>
        protected bool VisualizationFiltersEnabled
        {
            get => _toolStripProvider.VisualizationFiltersEnabled;
            set
            {
                if (_toolStripProvider.VisualizationFiltersEnabled != value)
                {
                    _toolStripProvider.VisualizationFiltersEnabled = value;

                    // disable the visualization filters
                    if (!value)
                    {
                        _toolStripProvider.SelectedLowpassFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.LowpassFilters);
                        _toolStripProvider.SelectedHighpassFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.HighpassFilters);
                        _toolStripProvider.SelectedNotchFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.NotchFilters);
                    }
                }
            }
        }

        /// <summary>
        /// Full path of the filter description text file, set by SetConfigDirectory and read by
        /// Init.
        /// </summary>
        protected string VisualizationFilterDescriptionsFileName { get; set; }


        /// <summary>
        /// Wires the form's closing, cursor, redraw and time-display events to this component and
        /// registers DataTransfer_NewDataAvailable as the target for transferred blocks. The two
        /// configuration managers start as one object, and the buffers stay null until the first
        /// data buffer arrives. The tool strip is created only in Init.
        /// </summary>
        public RawDataScopeComponent()
        {
            _redrawPageLock = new Object();

            _currentSamplePosition = 0;
            _toolStripProvider = null;

            _rawDataScopeForm = new RawDataScopeForm();
            _rawDataScopeForm.TargetGComponent = this;
            _rawDataScopeForm.FormClosing += RawDataScopeForm_FormClosing;
            _rawDataScopeForm.CursorPositionChanged += RawDataScopeForm_CursorPositionChanged;
            _rawDataScopeForm.PageRedrawRequested += RawDataScopeForm_PageRedrawRequested;
            _rawDataScopeForm.ShowAbsoluteTimeChanged += RawDataScopeForm_ShowAbsoluteTimeChanged;

            _configurationManager = new ConfigurationManager();
            _backupConfigurationManager = _configurationManager;
            _initializeChannelPropertiesFromConfiguration = false;

            _dataTransfer = new DataTransfer();
            _dataTransfer.ClientName = "Raw Data Scope";
            _dataTransfer.RegisterTargetMethod(DataTransfer_NewDataAvailable);

            _ioComponent = null;
            _asynchronSignalReader = new AsynchronSignalReader();
            _startReplayFromBeginning = true;
            _lastSynchronization = TimeSpan.Zero;

            _dataBuffer = null;
            _replayBuffer = null;

            _replayBlockBuffer = null;

            _visualizationFilterPipe = new Pipeline();
            _visualizationFilterDescriptions = new VisualizationFilterDescriptionProvider();
            _visualizationFilterSettlingSamples = 0;

        }

        /// <summary>
        /// A failure to load the filter description file is only logged, so the rest of Init still
        /// runs. The tool strip is created after the form is initialized and the descriptions are
        /// loaded, because it takes its filter lists from the description provider. The controller
        /// subscriptions come last, so new data buffers and asynchronous signals reach a component
        /// that is already set up.
        /// </summary>
        public override void Init()
        {
            try
            {
                _visualizationFilterDescriptions.LoadFilterDescriptionsFromFile(VisualizationFilterDescriptionsFileName);
            }
            catch (Exception exc)
            {
                Logger.GetInstance().LogMessage($"{Name}: Couldn't load visualization-only filters from file '{VisualizationFilterDescriptionsFileName}'. {exc.Message}");
            }

            _rawDataScopeForm.Init();
            CreateToolStrip();

            _configurationManager.TargetComponent = this;
            _configurationManager.CreateDefaultConfiguration();

            // register a converter to target version 1.10
            ConfigurationFileConverter.ConfigurationFileConverter.GetInstance().AddConverter(new ConfigurationFileConverterTargeting1_10_0_0());
            ConfigurationFileConverter.ConfigurationFileConverter.GetInstance().AddConverter(new ConfigurationFileConverterTargeting1_10_1_0());

            DataBufferController.OnNewDataBufferReady += DataBufferController_NewDataBufferReady;

            AsynchronSignalController.GetInstance().NewAsynchronSignal += AsynchronSignalController_NewAsynchronSignal;
            AsynchronSignalController.GetInstance().SignalDescriptionsRegistered += AsynchronSignalController_SignalDescriptionsRegistered;
            AsynchronSignalController.GetInstance().SignalDescriptionsUnregistered += AsynchronSignalController_SignalDescriptionsUnregistered;

        }

        public override GComponentForm GetDisplayForm()
        {
            return _rawDataScopeForm;
        }

        /// <summary>
        /// Converts seconds to a TimeSpan by rounding to the nearest 100 ns tick; for example 1/3 s
        /// gives 3,333,333.33 ticks, rounded to 3,333,333. Each seconds-to-TimeSpan conversion in
        /// this class goes through it.
        /// </summary>
        public static TimeSpan FromSecondsAccurate(double seconds)
        {
            return TimeSpan.FromTicks((long)Math.Round((double)TimeSpan.TicksPerSecond * seconds));
        }

        /// <summary>
        /// Only sets the filter description path; Init reads it.
        /// </summary>
        public override void SetConfigDirectory(string directory)
        {
            VisualizationFilterDescriptionsFileName = Path.Combine(directory, String.Format("RawDataScopeVisualizationFilterDescriptions.txt"));
        }

        /// <summary>
        /// Has the manager pull the current settings before returning them, so the returned object
        /// reflects the present state rather than the last one applied.
        /// </summary>
        public override ConfigurationDataBase GetConfiguration()
        {
            _configurationManager.RetrieveConfiguration();
            return _configurationManager.Configuration;
        }

        /// <summary>
        /// Only a RawDataScopeConfiguration is accepted; any other type, or null, raises
        /// ArgumentException before anything changes. After the configuration is applied, the flag
        /// makes the next new data buffer take its channel properties from it.
        /// </summary>
        public override void Configure(ConfigurationDataBase configuration)
        {
            var configurationData = configuration as RawDataScopeConfiguration;
            if (configurationData == null)
                throw new ArgumentException(string.Format("{0}: The configuration could not be set. Invalid configuration type.", Description.NiceName));

            _configurationManager.Configuration = configurationData;
            _configurationManager.ApplyConfiguration();

            _initializeChannelPropertiesFromConfiguration = true;
            OnConfigurationChanged(this);
        }

        /// <summary>
        /// Rebuilds the visualization pipe from the three tool strip selections, in the order
        /// notch, highpass, lowpass, then recomputes the settling sample count. If a filter cannot
        /// be built, its selection is set back to None and registration stops there, so later
        /// filters stay unregistered. The settling count then keeps its previous value, and the
        /// error is shown as a warning.
        /// </summary>
        private void ConfigureVisualizationFilterPipe()
        {
            var selectNoneNotchOnError = new Action(() => _toolStripProvider.SelectedNotchFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.NotchFilters));
            var selectNoneLowpassOnError = new Action(() => _toolStripProvider.SelectedLowpassFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.LowpassFilters));
            var selectNoneHighpassOnError = new Action(() => _toolStripProvider.SelectedHighpassFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.HighpassFilters));

            _visualizationFilterPipe.Clear();
            try
            {
                RegisterVisualizationFilter(_toolStripProvider.SelectedNotchFilter, selectNoneNotchOnError);
                RegisterVisualizationFilter(_toolStripProvider.SelectedHighpassFilter, selectNoneHighpassOnError);
                RegisterVisualizationFilter(_toolStripProvider.SelectedLowpassFilter, selectNoneLowpassOnError);

                // pipe settling time
                var registeredFilters = _visualizationFilterPipe.GetRegisteredFilters();
                TimeSpan pipeSettlingTime = TimeSpan.Zero;
                // The pipe has settled once its slowest filter has, so the maximum settling time
                // is used: 2 s at 500 Hz gives 1000 samples, and 3.1 ms at 1000 Hz gives 3.1,
                // rounded up to 4.
                if (registeredFilters != null && registeredFilters.Count > 0)
                    pipeSettlingTime = registeredFilters.Max(x => ((DigitalFilter)x).SettlingTime);

                // convert to sample count; without filters it is 0, also before the first data buffer
                _visualizationFilterSettlingSamples = pipeSettlingTime == TimeSpan.Zero ? 0 : (long)Math.Ceiling(pipeSettlingTime.TotalSeconds * _dataBuffer.TaskDescription.SamplingFrequency);
            }
            catch (Exception exc)
            {
                MessageBox.Show(_rawDataScopeForm, exc.Message, Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _rawDataScopeForm.Focus();
            }
        }

        /// <summary>
        /// Null or None descriptions register nothing. The filter is built for the current buffer's
        /// channel count and sampling rate and is rejected when it is unstable at that rate. Any
        /// error first runs errorAction and is then rethrown as ArgumentException naming the filter
        /// and its type, with the original as inner exception.
        /// </summary>
        private void RegisterVisualizationFilter(DigitalFilterDescription filterDescription, Action errorAction)
        {
            if (filterDescription == null || filterDescription.Type == FilterType.None)
                return;

            var numberOfChannels = _dataBuffer.TaskDescription.NumberOfAcquiredChannels;
            var samplingRate = _dataBuffer.TaskDescription.SamplingFrequency;
            try
            {
                var filter = new DigitalFilter(filterDescription, numberOfChannels, samplingRate);
                if (!filter.IsStable)
                    throw new ArgumentException(string.Format("The filter is not stable at the current sampling rate."));
                _visualizationFilterPipe.Register(filter);
            }
            catch (Exception exc)
            {
                errorAction?.Invoke();
                throw new ArgumentException(string.Format("Cannot use the selected {1} visualization-only {2} filter. {0}", exc.Message, DigitalFilterDescription.ToShortString(filterDescription), filterDescription.Type.ToString().ToLowerInvariant()), exc);
            }
        }

        /// <summary>
        /// Brings the filter state to what it would be at settledSamplePosition by feeding it the
        /// samples just before that position. The pipe is reset and each filter is initialized from
        /// one sample at the start offset. The samples up to the position are then filtered chunk
        /// by chunk, and the output is discarded. Does nothing without registered filters; a
        /// cancellation stops the feed early.
        /// </summary>
        private void InitializeVisualizationFilters(long settledSamplePosition, CancellationToken cancellationToken)
        {
            lock (_redrawPageLock)
            {
                var registeredFilters = _visualizationFilterPipe.GetRegisteredFilters();
                if (registeredFilters.Count > 0)
                {
                    _visualizationFilterPipe.Reset();

                    // Starts settling samples before the target but not before the first valid
                    // sample: with 0 as lowest valid sample, target 5000 and 1000 settling samples
                    // start at 4000 and feed 1000 samples, while target 300 starts at max(-700, 0)
                    // = 0 and feeds only 300.
                    var initializationSampleOffset = Math.Max(settledSamplePosition - _visualizationFilterSettlingSamples, _replayBuffer.LowestValidSampleNumber);
                    var skippedSamples = settledSamplePosition - initializationSampleOffset;

                    // read the first samples into the buffer
                    _replayBuffer.Read(_replayBlockBuffer, initializationSampleOffset, 1);

                    // initialize the filters
                    foreach (var filter in registeredFilters)
                    {
                        var digitalFilter = filter as DigitalFilter;
                        // Initialize reads column 0 of the block buffer, the single sample just
                        // read.
                        digitalFilter?.Initialize(_replayBlockBuffer, 0);
                    }

                    // initialize the filters
                    var samplesToRead = skippedSamples;
                    var skippedSamplesCounter = 0L;
                    while (samplesToRead > 0 && !cancellationToken.IsCancellationRequested)
                    {
                        // Chunks are limited by the block buffer's per-channel length, so long
                        // settling ranges take several passes.
                        var samplesToReadChunk = (int)Math.Min(samplesToRead, _replayBlockBuffer.GetLength(1));

                        // read the data from the data buffer into the visualization buffer
                        _replayBuffer.Read(_replayBlockBuffer, initializationSampleOffset + skippedSamplesCounter, samplesToReadChunk);

                        // apply the visualization filters
                        ApplyVisualizationFilters(_replayBlockBuffer, cancellationToken, 0, samplesToReadChunk);

                        // update the skipped sample counter
                        skippedSamplesCounter += samplesToReadChunk;
                        samplesToRead -= samplesToReadChunk;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Pulls the current settings into the manager and keeps them in a separate manager built
        /// from it, which RestoreBackupConfiguration later applies.
        /// </summary>
        private void BackupConfiguration()
        {
            _configurationManager.RetrieveConfiguration();
            _backupConfigurationManager = new ConfigurationManager(_configurationManager);
        }

        /// <summary>
        /// Makes the backup the current manager and applies it through Configure, which also sets
        /// the flag so the next data buffer takes its channel properties from it. Afterwards both
        /// fields refer to the same manager until the next backup.
        /// </summary>
        private void RestoreBackupConfiguration()
        {
            _configurationManager = _backupConfigurationManager;
            Configure(_configurationManager.Configuration);
        }

        /// <summary>
        /// Raises the change event only when the value actually changes.
        /// </summary>
        internal void SetTimeScaleAbsolute(bool timeScaleAbsolute)
        {
            if (this.TimeScaleAbsolute != timeScaleAbsolute)
            {
                this.TimeScaleAbsolute = timeScaleAbsolute;
                this.raise_TimeScaleAbsoluteChanged(this, EventArgs.Empty);
            }
        }

        public override void AutoScaleModeChangedHandler(bool on)
        {
            _rawDataScopeForm.AutoScaleContinuous = on;
        }

        public override void AutoScaleGlobalHandler()
        {
            _rawDataScopeForm.AutoScaleOnce(Bravofen.GScope.Common.SampledScope.AutoScaleMode.Global);
        }

        public override void AutoScaleIndividualHandler()
        {
            _rawDataScopeForm.AutoScaleOnce(Bravofen.GScope.Common.SampledScope.AutoScaleMode.Individual);
        }

        public override void AutoScaleOffsetOnlyHandler()
        {
            _rawDataScopeForm.AutoScaleOnce(Bravofen.GScope.Common.SampledScope.AutoScaleMode.OffsetOnly);
        }

        public override void ChannelsToDisplayChangedHandler(int newValue)
        {
            _rawDataScopeForm.DisplayedChannels = (uint)newValue;
        }

        public override void ShowDigitalInOutChangedHandler(bool show)
        {
            _rawDataScopeForm.ShowAsynchronSignals = show;
        }

        /// <summary>
        /// Cancels the change when the time range the form accepts differs from the requested one
        /// by more than one sample period: a request for 10 s that the form turns into 9.99 s at
        /// 256 Hz differs by 2.56 samples and is cancelled. Without a buffer and task description
        /// nothing is cancelled.
        /// </summary>
        public override void XAxisScalingChangingHandler(float newValue, CancelEventArgs e)
        {
            var newValueTS = FromSecondsAccurate(newValue);
            TimeSpan actualValueTS = _rawDataScopeForm.ValidateDisplayedTimeRange(newValueTS);
            // check the scopes displayed time against the samples shown on a page
            if (_dataBuffer != null && _dataBuffer.TaskDescription != null)
                if (Math.Abs((newValueTS - actualValueTS).TotalSeconds) * _dataBuffer.TaskDescription.SamplingFrequency > 1)
                    e.Cancel = true;
        }

        public override void XAxisScalingChangedHandler(float newValue)
        {
            _rawDataScopeForm.DisplayedTimeRange = FromSecondsAccurate(newValue);
        }

        public override void ZoomFactorChangedHandler(float newValue)
        {
            _rawDataScopeForm.ZoomFactor = newValue;
        }

        public void SetElectrodeMontage(ElectrodeMontageDefinition electrodeMontage)
        {
            _rawDataScopeForm.SetElectrodeMontage(electrodeMontage);
        }

        #region Handling of the OperationMode

        /// <summary>
        /// Records the old mode before storing the new one, so the switch and every handler called
        /// afterwards can tell where the component came from. Leaving any replay mode for NoDevice
        /// or Idle clears the signal navigator and restores the configuration backed up before
        /// replay. NoDevice also turns visualization filters off and drops a pending
        /// configuration-to-channel transfer.
        /// </summary>
        private void SetOperationMode(OperationModes operationMode)
        {
            _previousOperationMode = _operationMode;
            _operationMode = operationMode;

            _rawDataScopeForm.OperationMode = operationMode;
            switch (operationMode)
            {
                case OperationModes.NoDevice:
                    VisualizationFiltersEnabled = false;
                    _initializeChannelPropertiesFromConfiguration = false;
                    if (_previousOperationMode == OperationModes.PlayPausedEndOfSource
                        || _previousOperationMode == OperationModes.PlayRunning
                        || _previousOperationMode == OperationModes.PlayPaused)
                    {
                        _rawDataScopeForm.AsynchronSignalNavigator.Clear();
                        RestoreBackupConfiguration();
                    }
                    break;

                case OperationModes.Idle:
                    VisualizationFiltersEnabled = true;

                    if (_previousOperationMode == OperationModes.PlayPausedEndOfSource
                        || _previousOperationMode == OperationModes.PlayRunning
                        || _previousOperationMode == OperationModes.PlayPaused)
                    {
                        _rawDataScopeForm.AsynchronSignalNavigator.Clear();
                        RestoreBackupConfiguration();
                    }
                    break;

                case OperationModes.PlayPausedEndOfSource:
                    VisualizationFiltersEnabled = true;

                    // Entering replay from Idle or NoDevice copies the task description into
                    // the display configuration before replay is set up.
                    if (_previousOperationMode == OperationModes.Idle || _previousOperationMode == OperationModes.NoDevice)
                        if (_dataBuffer != null)
                            _rawDataScopeForm.ApplyTaskDescriptionToConfiguration(_dataBuffer.TaskDescription);

                    // Coming from PlayRunning keeps the page and only moves the cursor back to
                    // the current position. Any other route sets up replay again from time zero.
                    if (_previousOperationMode != OperationModes.PlayRunning)
                    {
                        // InitReplay must come first: it sets the total time range and allocates
                        // the block buffer that RedrawPage reads into.
                        InitReplay();
                        RedrawPage(TimeSpan.Zero);
                        _rawDataScopeForm.SetCursorRelativePosition(TimeSpan.Zero);
                    }
                    else
                    {
                        // we just returned to the PlayPausedEndOfSource mode from the PlayRunning mode
                        _rawDataScopeForm.ClearSignalsFromCurrentPosition();
                        // Cursor time is the sample position over the sampling rate, e.g. 2560
                        // samples at 256 Hz gives 10 s.
                        _rawDataScopeForm.SetCursorRelativePosition(FromSecondsAccurate((double)_currentSamplePosition / AcquisitionTaskDescription.SamplingFrequency));
                    }
                    break;

                // Other modes only pass the new mode on to the form here.
                default:
                    ;
                    break;
            }
        }

        #region Operation mode initialized->started->stopped

        /// <summary>
        /// Resets the drawing state for a fresh run: position zero, an absolute time base taken
        /// from the current UTC time, and a cleared display.
        /// </summary>
        private void PrepareDisplay()
        {
            // Resuming from RecordPaused keeps the position, the time base and the drawn signals.
            if (_previousOperationMode != OperationModes.RecordPaused)
            {
                // The filter state is kept when a run continues from StreamRunning, RecordRunning or
                // PlayRunning, and reset otherwise.
                if (_previousOperationMode != OperationModes.StreamRunning && _previousOperationMode != OperationModes.RecordRunning && _previousOperationMode != OperationModes.PlayRunning)
                    _visualizationFilterPipe.Reset();

                _currentSamplePosition = 0;
                _rawDataScopeForm.AbsoluteTimeBase = DateTime.UtcNow;
                _rawDataScopeForm.ClearSignals();
            }
        }

        /// <summary>
        /// Starts the transfer only for StreamRunning or RecordRunning; when resuming from
        /// RecordPaused this handler does nothing.
        /// </summary>
        public override void StartDisplayHandler()
        {
            if (_previousOperationMode != OperationModes.RecordPaused)
            {
                if (_operationMode == OperationModes.StreamRunning || _operationMode == OperationModes.RecordRunning)
                {
                    PrepareDisplay();
                    _dataTransfer.Start();
                }
            }
        }

        /// <summary>
        /// For Idle or PlayPaused the transfer is stopped. In PlayPaused the cursor time is taken
        /// before RedrawPage, because the redraw moves _currentSamplePosition to the end of the
        /// page; the page is then redrawn and the cursor put back at the position reached. In every
        /// other case only the signals after the current position are cleared.
        /// </summary>
        public override void PauseDisplayHandler()
        {
            if (_operationMode == OperationModes.Idle || _operationMode == OperationModes.PlayPaused)
            {
                _dataTransfer.Stop();

                if (_operationMode == OperationModes.PlayPaused)
                {
                    var cursorPosition = FromSecondsAccurate((double)_currentSamplePosition / AcquisitionTaskDescription.SamplingFrequency);

                    RedrawPage(_rawDataScopeForm.CurrentPageStart);

                    _rawDataScopeForm.SetCursorRelativePosition(cursorPosition);
                }
                else
                    _rawDataScopeForm.ClearSignalsFromCurrentPosition();
            }
            else
                _rawDataScopeForm.ClearSignalsFromCurrentPosition();
        }

        public override void StartRecordingHandler()
        {
            // A switch from StreamRunning to RecordRunning restarts the transfer on a cleared display, so
            // the recording starts at position zero.
            if (_operationMode == OperationModes.RecordRunning && _previousOperationMode == OperationModes.StreamRunning)
            {
                // The transfer is stopped before PrepareDisplay so that no block is drawn while
                // the position and display are reset.
                _dataTransfer.Stop();
                PrepareDisplay();
                _dataTransfer.Start();
            }
        }

        /// <summary>
        /// Stops the transfer and clears the display from the current position onward.
        /// </summary>
        public override void StopRecordingHandler()
        {
            _dataTransfer.Stop();
            _rawDataScopeForm.ClearSignalsFromCurrentPosition();
        }
        #endregion

        #region Operation mode replay

        /// <summary>
        /// True until replay starts from the beginning. InitReplay and a cursor move to sample 0
        /// set it again, and any other cursor move clears it.
        /// </summary>
        private bool _startReplayFromBeginning;

        /// <summary>
        /// When starting from the beginning, filters, position, display and sync time are reset
        /// before the transfer starts. Otherwise the page is redrawn from its start up to the
        /// cursor, which leaves the filter state and _currentSamplePosition at the cursor for the
        /// transfer to continue from. A cancelled redraw resets the pipe so the transfer starts
        /// from a fresh filter state.
        /// </summary>
        public override void StartReplayHandler()
        {
            if (_startReplayFromBeginning)
            {
                _visualizationFilterPipe.Reset();

                _startReplayFromBeginning = false;
                _currentSamplePosition = 0;
                _rawDataScopeForm.ClearSignals();
                _lastSynchronization = TimeSpan.Zero;
            }
            else
            {
                // redraw the page up until the position of the cursor
                var drawLength = _rawDataScopeForm.GetCursorRelativePosition() - _rawDataScopeForm.CurrentPageStart;

                var finished = RedrawPagePartWithFeedback(_rawDataScopeForm.CurrentPageStart, drawLength, out bool endOfFileReached);
                if (!finished)
                    _visualizationFilterPipe.Reset();
            }

            _dataTransfer.Start();
        }

        /// <summary>
        /// In any replay mode, after stopping, signals past the current position are cleared and
        /// the cursor is placed at that position.
        /// </summary>
        public override void StopReplayHandler()
        {
            _dataTransfer.Stop();

            if (_operationMode == OperationModes.PlayPausedEndOfSource || _operationMode == OperationModes.PlayRunning || _operationMode == OperationModes.PlayPaused)
            {
                _rawDataScopeForm.ClearSignalsFromCurrentPosition();
                _rawDataScopeForm.SetCursorRelativePosition(FromSecondsAccurate((double)_currentSamplePosition / AcquisitionTaskDescription.SamplingFrequency));
            }
        }

        #endregion

        #endregion

        #region Data buffer event handlers

        private void DataBufferController_NewDataBufferReady(IDataBuffer dataBuffer)
        {
            // The live configuration is backed up only when the new buffer does not come from a
            // replay. Replay restores this backup when it returns to NoDevice or Idle.
            if (_operationMode != OperationModes.PlayPausedEndOfSource && _operationMode != OperationModes.PlayRunning && _operationMode != OperationModes.PlayPaused)
                BackupConfiguration();

            // Starts as the previous buffer's task description, or null for the first buffer; only
            // a pending Configure switches it to the new buffer's description after writing the
            // form's configuration into it.
            var taskDescription = _dataBuffer != null ? _dataBuffer.TaskDescription : null;
            if (_initializeChannelPropertiesFromConfiguration)
            {
                // to be sure the amplifier channel configuration is taken over into the sample configuration, 
                // a flag is set by the configure function.
                if (dataBuffer != null)
                    _rawDataScopeForm.ApplyConfigurationToTaskDescription(dataBuffer.TaskDescription);

                taskDescription = dataBuffer != null ? dataBuffer.TaskDescription : null;
                _initializeChannelPropertiesFromConfiguration = false;
            }

            // GetIoGComponent has to return a component here, since its random-access buffer
            // becomes the source for page redraws.
            _ioComponent = GetIoGComponent();
            _dataBuffer = dataBuffer;
            _replayBuffer = _ioComponent.GetRandomAccessDataBuffer();

            _dataTransfer.SetSourceBuffer(dataBuffer);
            // The last argument tells the form whether the buffer comes from the IO source.
            _rawDataScopeForm.ConfigureDataTransfer(dataBuffer, taskDescription, dataBuffer.Source == DataSource.IO);

            // By this point the flag is always false, so the form's configuration is written into
            // the new buffer's task description on every call.
            if (!_initializeChannelPropertiesFromConfiguration)
                _rawDataScopeForm.ApplyConfigurationToTaskDescription(dataBuffer.TaskDescription);

            // The pipe is rebuilt after _dataBuffer is replaced, because the filters are sized for
            // the new buffer's channel count and sampling rate.
            ConfigureVisualizationFilterPipe();

            OnConfigurationChanged(this);
        }

        #endregion

        #region Data transfer event handlers

        /// <summary>
        /// Runs for each block the transfer delivers: the block is filtered in place, drawn at the
        /// current position, and the position is advanced by the block length. During PlayRunning a
        /// position event is raised once at least one second of signal time has passed since the
        /// last one; at 256 Hz with 64-sample blocks that is every fourth block.
        /// </summary>
        private void DataTransfer_NewDataAvailable(float[,] targetBuffer, int numberOfSamples)
        {
            targetBuffer = ApplyVisualizationFilters(targetBuffer, CancellationToken.None, 0, numberOfSamples);

            _rawDataScopeForm.DrawSamples((ulong)_currentSamplePosition, targetBuffer, numberOfSamples);
            _currentSamplePosition += numberOfSamples;

            if (_operationMode == OperationModes.PlayRunning)
            {
                // Current time
                var curTime = FromSecondsAccurate((double)_currentSamplePosition / _dataBuffer.TaskDescription.SamplingFrequency);
                //  synchronize and raise a position changed event
                if (curTime - _lastSynchronization >= ReplaySynchronizationInterval)
                {
                    raise_OnNewPosition(this, curTime);
                    _lastSynchronization = curTime;
                }
            }
        }

        #endregion

        #region Asynchron signal event handlers

        private void AsynchronSignalController_NewAsynchronSignal(Object source, AsynchronSignal signal)
        {
            _rawDataScopeForm.DrawAsynchronSignal(signal);
        }

        private void AsynchronSignalController_SignalDescriptionsRegistered(Object source, List<AsynchronSignalDescription> asynchronSignalDescriptionList)
        {
            _rawDataScopeForm.SignalDescriptionsRegistered(asynchronSignalDescriptionList);
        }

        private void AsynchronSignalController_SignalDescriptionsUnregistered(Object source, List<AsynchronSignalDescription> asynchronSignalDescriptionList)
        {
            _rawDataScopeForm.SignalDescriptionsUnregistered(asynchronSignalDescriptionList);
        }

        #endregion

        /// <summary>
        /// Filters in place: each filter is limited to the given sample range and writes back into
        /// the source buffer, so the returned array is the one passed in. With filters disabled the
        /// buffer is returned unchanged. A cancelled run resets the pipe so that no filter keeps
        /// the state of a partly processed block.
        /// </summary>
        private float[,] ApplyVisualizationFilters(float[,] sourceBuffer, CancellationToken cancellationToken, long sampleOffset = 0, long sampleCount = -1)
        {
            if (VisualizationFiltersEnabled)
            {
                foreach(var filter in _visualizationFilterPipe.GetRegisteredFilters())
                {
                    ((DigitalFilter)filter).DelimitInputRange(sampleOffset, sampleCount);
                    filter.SetPreAllocatedOutputBuffer(sourceBuffer);
                }

                _visualizationFilterPipe.Execute(sourceBuffer, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                {
                    _visualizationFilterPipe.Reset();
                }
            }

            return sourceBuffer;
        }

        #region Functions used for replay

        /// <summary>
        /// Prepares a newly entered replay. The total time comes from the highest valid sample
        /// number, e.g. 76,800 samples at 256 Hz gives 300 s, and the absolute time from the
        /// recording's start date. The block buffer is sized from the channel count, and the
        /// navigator is refilled in ascending order with the asynchronous signals read for the
        /// whole recording. Must run before any page redraw, since redraws read into the block
        /// buffer.
        /// </summary>
        void InitReplay()
        {
            _startReplayFromBeginning = true;

            _rawDataScopeForm.TotalTimeRange = FromSecondsAccurate((double)_replayBuffer.HighestValidSampleNumber / _replayBuffer.TaskDescription.SamplingFrequency);
            _rawDataScopeForm.AbsoluteTimeBase = _replayBuffer.TaskDescription.RecordingDateBegin;

            // Buffer used to transfer the block of data from the buffer  to the raw data view component
            var channels = _replayBuffer.TaskDescription.NumberOfAcquiredChannels;
            _replayBlockBuffer = new float[channels, (int)(ReplayBlockBufferLengthTotal / channels)];

            // read the toggle events
            _asynchronSignalReader.ReadAsynchronSignals(_ioComponent, TimeSpan.Zero, _rawDataScopeForm.TotalTimeRange);

            // fill the asynch signaling navigator
            _rawDataScopeForm.AsynchronSignalNavigator.Clear();
            _rawDataScopeForm.AsynchronSignalNavigator.AddRange(_asynchronSignalReader.ReadSignals, SortOrder.Ascending);
        }

        /// <summary>
        /// Moves the IO component's replay to a sample and makes it the drawing position. A
        /// position at or past the highest valid sample restarts at 0, and the IO component
        /// receives one more than the display position. Throws GComponentException when the IO
        /// component lacks random access.
        /// </summary>
        void SetReplayDisplayingPosition(Int64 startSampleNumber)
        {
            var ioComponent = _ioComponent as IRandomAccess;
            if (ioComponent == null)
                throw new GComponentException("RawDataScope: Excpected a random access IoGComponent.");

            if (startSampleNumber >= ioComponent.GetRandomAccessDataBuffer().HighestValidSampleNumber)
                startSampleNumber = 0;

            ioComponent.ContinueReplayAt(startSampleNumber + 1);
            _currentSamplePosition = startSampleNumber;
            _startReplayFromBeginning = startSampleNumber == 0;
        }
        #endregion

        /// <summary>
        /// Moves only the cursor and clears the navigator's selection.
        /// </summary>
        public override void SetPosition(TimeSpan time)
        {
            _rawDataScopeForm.SetCursorRelativePosition(time);

            _rawDataScopeForm.AsynchronSignalNavigator.ClearSelection();
        }

        #region Form event handlers
        private void RawDataScopeForm_PageRedrawRequested(TimeSpan pageStart, RedrawReason reason)
        {
            RedrawPage(pageStart);
        }

        /// <summary>
        /// Redraws a full page under the progress dialog. If the dialog was cancelled or the file
        /// ended inside the page, the rest of the page is cleared. Otherwise the first sample past
        /// the page is read, filtered and handed to the form as a render hint. Errors are shown in
        /// message boxes and are not passed on.
        /// </summary>
        void RedrawPage(TimeSpan pageStart)
        {
            try
            {
                var endOfFileReached = false;
                var finished = RedrawPagePartWithFeedback(pageStart, _rawDataScopeForm.DisplayedTimeRange, out endOfFileReached);
                if (endOfFileReached || !finished)
                    _rawDataScopeForm.ClearSignalsFromCurrentPosition();
                else
                {
                    // Render a preview of how the last drawn page will look like and give it to the navigator
                    _replayBuffer.Read(_replayBlockBuffer, _currentSamplePosition, 1);
                    ApplyVisualizationFilters(_replayBlockBuffer, CancellationToken.None, 0, 1);

                    var samples = new float[_replayBlockBuffer.GetLength(0)];
                    for (int ch = 0; ch < _replayBlockBuffer.GetLength(0); ch++)
                    {
                        samples[ch] = _replayBlockBuffer[ch, 0];
                    }
                    _rawDataScopeForm.GivePageRenderHint(samples);
                }

                _rawDataScopeForm.ForcePageRedraw();
            }
            catch (ArgumentException exc)
            {
                MessageBox.Show("Internal error: " + exc.Message, Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Unable to read Sample Data
            }
            catch
            {
                MessageBox.Show("Error reading data file. Sample number: " + _currentSamplePosition + ".", Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Unable to read Sample Data
            }
        }

        /// <summary>
        /// Asynchronously redraws a part of the current page. Displays a cancellable progress bar of the visualization filter initialization and rendering.
        /// </summary>
        /// <param name="pageStart"></param>
        /// <param name="drawLength"></param>
        /// <param name="endOfFileReached"></param>
        /// <returns>True if redrawing this page part was not cancelled, false otherwise.</returns>
        private bool RedrawPagePartWithFeedback(TimeSpan pageStart, TimeSpan drawLength, out bool endOfFileReached)
        {
            // These sample counts serve only the progress callback: a start of 10 s and a length
            // of 10 s at 500 Hz give 5000 and 5000, so a position of 7500 reports 50 %. Filter
            // progress is reported until it reaches 100, then rendering progress.
            var pageStartSamples = pageStart.TotalSeconds * _replayBuffer.TaskDescription.SamplingFrequency;
            var samplesToDraw = drawLength.TotalSeconds * _replayBuffer.TaskDescription.SamplingFrequency;

            // The work action writes eof, and it is copied to the out parameter after the dialog
            // returns, because a lambda cannot capture an out parameter.
            bool eof = false;
            Action<CancellationToken> workAction = cancellationToken =>
            {
                RedrawPagePart(pageStart, drawLength, cancellationToken, out eof);
            };

            Func<ProgressChangedEventArgs> progressChangedFunc = () =>
            {
                var filterProgress = _visualizationFilterPipe.GetFilterProgressPercentage();
                var renderProgress = 100.0 * Math.Max(_currentSamplePosition - pageStartSamples, 0) / samplesToDraw;

                if (filterProgress < 100.0)
                    return new ProgressChangedEventArgs((int)Math.Round(filterProgress), "Filtering...");
                else
                    return new ProgressChangedEventArgs((int)Math.Round(renderProgress), "Rendering...");
            };

            var finished = Alsabex.CustomControls.CancelableProgressBar.ShowDialog(_rawDataScopeForm, workAction, progressChangedFunc, true, "Please wait...", 1000);

            endOfFileReached = eof;
            return finished;
        }

        /// <summary>
        /// Redraws the specified part of the current page.
        /// </summary>
        /// <param name="pageStart"></param>
        /// <param name="drawLength"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="endOfFileReached"></param>
        private void RedrawPagePart(TimeSpan pageStart, TimeSpan drawLength, CancellationToken cancellationToken, out bool endOfFileReached)
        {
            // The lock keeps redraws one at a time while they rewrite _currentSamplePosition and
            // the block buffer.
            lock (_redrawPageLock)
            {
                // The start is floored and the length rounded: 2.5 s at 256 Hz starts at 640, and
                // 10 s draws 2560. With 3000 as highest valid sample, 640 + 2560 = 3200 exceeds
                // it, so only 2360 samples are drawn and endOfFileReached is set.
                var pageStartSample = (Int64)Math.Floor(pageStart.TotalSeconds * _replayBuffer.TaskDescription.SamplingFrequency);
                var numberOfSamplesToDraw = (Int64)Math.Round(drawLength.TotalSeconds * _replayBuffer.TaskDescription.SamplingFrequency);

                endOfFileReached = (pageStartSample + numberOfSamplesToDraw > _replayBuffer.HighestValidSampleNumber);
                if (endOfFileReached)
                    numberOfSamplesToDraw = _replayBuffer.HighestValidSampleNumber - pageStartSample;

                _currentSamplePosition = pageStartSample;

                try
                {
                    // read toggle signals
                    var toggleSignals = _asynchronSignalReader.GetActivatedToggleSignals(_ioComponent, pageStart);
                    // The display is cleared and reset to the toggle signals the reader reports as
                    // active at the page start, so toggles set earlier in the file still show on
                    // this page.
                    _rawDataScopeForm.ClearSignals();
                    _rawDataScopeForm.ResetToggleSignals(toggleSignals);

                    // initialize the filters
                    InitializeVisualizationFilters(pageStartSample, cancellationToken);

                    var samplesToRead = numberOfSamplesToDraw;
                    var samplesReadTotal = 0L;
                    while (samplesToRead > 0 && !cancellationToken.IsCancellationRequested)
                    {
                        var samplesToReadChunk = (int)Math.Min(samplesToRead, _replayBlockBuffer.GetLength(1));

                        // read the data from the data buffer into the visualization buffer
                        _replayBuffer.Read(_replayBlockBuffer, _currentSamplePosition, samplesToReadChunk);

                        // apply the visualization filters
                        ApplyVisualizationFilters(_replayBlockBuffer, cancellationToken, 0, samplesToReadChunk);

                        // read and draw the asynchronous signal changes
                        _asynchronSignalReader.ReadAsynchronSignals(_ioComponent, (ulong)_currentSamplePosition, samplesToReadChunk, (float)_dataBuffer.TaskDescription.SamplingFrequency);
                        _rawDataScopeForm.DrawAsynchronSignal(_asynchronSignalReader.ReadSignals);

                        // draw the samples into the graph
                        _rawDataScopeForm.DrawSamples((ulong)_currentSamplePosition, _replayBlockBuffer, samplesToReadChunk);

                        samplesReadTotal += samplesToReadChunk;
                        samplesToRead -= samplesToReadChunk;
                        _currentSamplePosition += samplesToReadChunk;
                    }
                }
                catch (ArgumentException exc)
                {
                    MessageBox.Show("Internal error: " + exc.Message, Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Unable to read Sample Data
                }
                catch
                {
                    MessageBox.Show($"Error reading data file. Sample number from-to: {pageStartSample}-{pageStartSample + numberOfSamplesToDraw}.", Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Unable to read Sample Data
                }
            }
        }

        /// <summary>
        /// Forwards the cursor move as a position event, then makes it the replay start: 12.5 s at
        /// 256 Hz becomes sample 3200, since the cast truncates. The sync time is set to the cursor
        /// so the next running-replay event comes a full interval later.
        /// SetReplayDisplayingPosition overrides the flag cleared here and sets it again when the
        /// cursor is at sample 0.
        /// </summary>
        private void RawDataScopeForm_CursorPositionChanged(GComponent sender, TimeSpan time)
        {
            raise_OnNewPosition(sender, time);

            // save the cursor position as the replay start position
            _lastSynchronization = time;
            _startReplayFromBeginning = false;
            SetReplayDisplayingPosition((long)(time.TotalSeconds * AcquisitionTaskDescription.SamplingFrequency));
        }
        #endregion

        #region Tool strip setup

        public ToolStrip GetToolStrip()
        {
            return _toolStripProvider.ToolStrip;
        }

        internal RawDataScopeToolStripProvider GetToolStripProvider()
        {
            return _toolStripProvider;
        }

        /// <summary>
        /// Creates the provider with the loaded filter lists, selects None in each list, subscribes
        /// to its change events and passes the strip to ToolStripChanged listeners.
        /// </summary>
        private void CreateToolStrip()
        {
            _toolStripProvider = new RawDataScopeToolStripProvider();
            _toolStripProvider.CropSignals = _rawDataScopeForm.CropSignals;
            _toolStripProvider.LowpassFilters = _visualizationFilterDescriptions.LowpassFilters;
            _toolStripProvider.SelectedLowpassFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.LowpassFilters);
            _toolStripProvider.HighpassFilters = _visualizationFilterDescriptions.HighpassFilters;
            _toolStripProvider.SelectedHighpassFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.HighpassFilters);
            _toolStripProvider.NotchFilters = _visualizationFilterDescriptions.NotchFilters;
            _toolStripProvider.SelectedNotchFilter = DigitalFilterDescriptionList.GetNoneFilter(_toolStripProvider.NotchFilters);

            _toolStripProvider.CropSignalsChanged += ToolStrip_CropSignalsChanged;
            _toolStripProvider.SelectedLowpassFilterChanged += ToolStrip_SelectedLowpassFilterChanged;
            _toolStripProvider.SelectedHighpassFilterChanged += ToolStrip_SelectedHighpassFilterChanged;
            _toolStripProvider.SelectedNotchFilterChanged += ToolStrip_SelectedNotchFilterChanged;

            OnToolStripChanged(_toolStripProvider.ToolStrip);
        }

        private void ToolStrip_CropSignalsChanged(object sender, EventArgs e)
        {
            _rawDataScopeForm.CropSignals = _toolStripProvider.CropSignals;
        }

        /// <summary>
        /// Rebuilds the pipe; only paused replay redraws the page, since in running modes each
        /// incoming block already passes through the rebuilt pipe.
        /// </summary>
        private void ToolStrip_SelectedLowpassFilterChanged(object sender, EventArgs e)
        {
            ConfigureVisualizationFilterPipe();
            if (OperationMode == OperationModes.PlayPausedEndOfSource || OperationMode == OperationModes.PlayPaused)
                RedrawPage(_rawDataScopeForm.CurrentPageStart);
        }

        /// <summary>
        /// Same as the lowpass handler, for the highpass selection.
        /// </summary>
        private void ToolStrip_SelectedHighpassFilterChanged(object sender, EventArgs e)
        {
            ConfigureVisualizationFilterPipe();
            if (OperationMode == OperationModes.PlayPausedEndOfSource || OperationMode == OperationModes.PlayPaused)
                RedrawPage(_rawDataScopeForm.CurrentPageStart);
        }

        /// <summary>
        /// Same as the lowpass handler, for the notch selection.
        /// </summary>
        private void ToolStrip_SelectedNotchFilterChanged(object sender, EventArgs e)
        {
            ConfigureVisualizationFilterPipe();
            if (OperationMode == OperationModes.PlayPausedEndOfSource || OperationMode == OperationModes.PlayPaused)
                RedrawPage(_rawDataScopeForm.CurrentPageStart);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Cancels closing while streaming, recording, paused recording or running replay.
        /// </summary>
        private void RawDataScopeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_operationMode == OperationModes.StreamRunning
                || _operationMode == OperationModes.RecordRunning
                || _operationMode == OperationModes.RecordPaused
                || _operationMode == OperationModes.PlayRunning)
                // raw data scope cannot be closed in these operation modes
                e.Cancel = true;
        }

        /// <summary>
        /// Passes the form's absolute-time choice on to the component's time scale, which raises
        /// its change event only when the value changes.
        /// </summary>
        void RawDataScopeForm_ShowAbsoluteTimeChanged(object sender, EventArgs e)
        {
            SetTimeScaleAbsolute(_rawDataScopeForm.ShowAbsoluteTime);
        }
        #endregion

    }
}
