/*
 * Shows a sampled scope next to a navigator for asynchronous signals, with a scroll bar and a
 * cursor time display, and sets these controls up according to the current operation mode. Callers
 * set up channels through ConfigureDataTransfer, pass sample blocks to DrawSamples and queue
 * asynchronous signals into a marker buffer, which DrawSamples reads for each block it draws.
 * Cursor moves, scrolling, resizing and displayed-range changes are reported through the
 * CursorPositionChanged and PageRedrawRequested events, which matter most while playback is
 * paused. Channel names, types, scaling and colors are copied both ways between the scope and an
 * AcquisitionTaskDescription, and edits made in the scope are written back to the target
 * component's task description. Several handlers share the Resizing flag to hold back redraw
 * requests while the layout is changing.
 */
using Bravofen.GScope.Common;
using Bravofen.GScope.WinForms;
using FendaRel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SampledScope = Bravofen.GScope.Common.SampledScope;

namespace RawDataScope
{
    internal partial class RawDataScopeForm : GComponentForm
    {
        /// <summary>
        /// Paper and pen colors given to each channel taken from the device capabilities, before
        /// any previous task settings replace them.
        /// </summary>
        private readonly static Color DefaultPaperColor = Color.White;
        private readonly static Color DefaultPenColor = Color.FromArgb(2, 76, 124);

        /// <summary>
        /// Text painted on the left panel while the mode is NoDevice, followed by the font family
        /// used to paint it.
        /// </summary>
        private const string NoDeviceString = "No Device Selected";
        private const string FontFamily = "Arial";

        private OperationModes _operationMode;
        /// <summary>
        /// When false, DrawSamples still takes markers from the buffer but passes no data to the
        /// scope.
        /// </summary>
        private bool _drawSignals;

        // horizontal scroll bar related
        private TimeSpan _totalTimeRange;
        // draw data
        private DateTime _absoluteTimeBase;
        // asynchron signals
        private MarkerDefinitionController _markerDefinitionController;
        /// <summary>
        /// Null until ConfigureDataTransfer or a signal registration or unregistration creates it;
        /// each of these replaces it, so markers queued in the old buffer are dropped.
        /// </summary>
        private MarkerDrawBuffer _markerBuffer;

        /// <summary>
        /// The two Rejected events fire when the scope applies a different value than the one
        /// requested; the other three pass cursor, redraw and time-mode changes on to listeners.
        /// </summary>
        public event EventHandler DisplayedChannelsRejected;
        public event EventHandler DisplayedTimeRangeRejected;
        public event NewPositionDelegate CursorPositionChanged;
        public event PageRedrawRequestedDelegate PageRedrawRequested;
        public event EventHandler ShowAbsoluteTimeChanged;

        #region protected methods

        protected void OnDisplayedChannelsRejected()
        {
            EventHandler handler = DisplayedChannelsRejected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void OnDisplayedTimeRangeRejected()
        {
            EventHandler handler = DisplayedTimeRangeRejected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised with TargetGComponent as the sender, not this form.
        /// </summary>
        protected void OnCursorPositionChanged(TimeSpan newCursorPosition)
        {
            NewPositionDelegate handler = CursorPositionChanged;
            if (handler != null)
            {
                handler(TargetGComponent, newCursorPosition);
            }
        }

        /// <summary>
        /// pageStart is a time relative to the start of the data, as held by the scroll bar.
        /// </summary>
        protected void OnPageRedrawRequested(TimeSpan pageStart, RedrawReason reason)
        {
            PageRedrawRequestedDelegate handler = PageRedrawRequested;
            if (handler != null)
            {
                handler(pageStart, reason);
            }
        }

        /// <summary>
        /// Also raised with TargetGComponent as the sender.
        /// </summary>
        protected void OnShowAbsoluteTimeChanged()
        {
            EventHandler handler = ShowAbsoluteTimeChanged;
            if (handler != null)
            {
                handler(TargetGComponent, EventArgs.Empty);
            }
        }

        #endregion

        #region protected properties
        
        /// <summary>
        /// True while the layout is changing; rawDataScope_Resize requests no redraw while it is
        /// set.
        /// </summary>
        protected bool Resizing
        {
            get;
            set;
        }

        #endregion

        #region public properties

        public AsynchronSignalNavigator AsynchronSignalNavigator
        {
            get
            {
                return asynchronSignalNavigator;
            }
        }

        /// <summary>
        /// Setting it runs SetOperationMode, which reconfigures the scope and enables or disables
        /// the controls.
        /// </summary>
        public OperationModes OperationMode
        {
            get
            {
                return _operationMode;
            }
            set
            {
                SetOperationMode(value);
            }
        }

        public bool ShowAsynchronSignals
        {
            set
            {
                rawDataScope.SetDrawMarkers(value);
            }
        }

        public bool CropSignals
        {
            get
            {
                return rawDataScope.GetCropSignals();
            }
            set
            {
                rawDataScope.SetCropSignals(value);
            }
        }

        protected bool DrawSignals
        {
            set
            {
                if (value && !_drawSignals)
                {
                    // reset to the active toggle state
                    ResetToggleSignals(_markerBuffer.GetActiveToggleMarkers());
                }
                _drawSignals = value;
            }
        }

        public uint DisplayedChannels
        {
            get
            {
                return rawDataScope.GetDisplayedChannelsCount();
            }
            set
            {
                // The scope returns the count it actually applied, and any difference from the
                // requested value raises DisplayedChannelsRejected.
                uint rejectedDisplayedChannelCount = rawDataScope.SetDisplayedChannelsCount(value);
                if (rejectedDisplayedChannelCount != value)
                {
                    OnDisplayedChannelsRejected();
                }
            }
        }

        public TimeSpan DisplayedTimeRange
        {
            get
            {
                // A read from another thread is marshalled to the UI thread, where the recursive
                // call takes the else branch.
                if (rawDataScope.InvokeRequired)
                {
                    return (TimeSpan)rawDataScope.Invoke(new Func<TimeSpan>(() =>
                    {
                        return DisplayedTimeRange;
                    }));
                }
                else
                {
                    double displayTime = rawDataScope.GetDisplayedTime();
                    // The scope gives the time in seconds as a double, and FromSecondsAccurate
                    // turns it into a TimeSpan.
                    return RawDataScopeComponent.FromSecondsAccurate(displayTime);
                }
            }
            set
            {
                // Uses the same rejection check as DisplayedChannels, compared in seconds. The
                // scroll bar is reconfigured even after a rejection, because it reads the page
                // length back from the scope.
                double rejectedDisplayedTime = rawDataScope.SetDisplayedTime(value.TotalSeconds);
                if (rejectedDisplayedTime != value.TotalSeconds)
                {
                    OnDisplayedTimeRangeRejected();
                }
                UpdateHorizontalScrollbar();
                // While paused, the page at the current scroll position has to be redrawn at the
                // new time scale.
                if(_operationMode == OperationModes.PlayPausedEndOfSource || _operationMode == OperationModes.PlayPaused)
                {
                    OnPageRedrawRequested(horizontalScrollBar.TimePosition, RedrawReason.DisplayedTimeRangeChanged);
                    
                    // force cursor position to be "valid" in the new time scale
                    SetCursorRelativePosition(GetCursorRelativePosition());
                }
            }
        }

        /// <summary>
        /// Length of the whole source; it sets how many pages the scroll bar spans and the upper
        /// limit SetCursorRelativePosition clamps to.
        /// </summary>
        public TimeSpan TotalTimeRange
        {
            get
            {
                return _totalTimeRange;
            }
            set
            {
                _totalTimeRange = value;

                UpdateHorizontalScrollbar();
            }
        }

        public bool ShowAbsoluteTime
        {
            get
            {
                return rawDataScope.GetShowAbsoluteTime();
            }
        }

        /// <summary>
        /// Start of the data; wherever it is used it is first converted to local time, both for
        /// absolute time labels and for cursor conversions.
        /// </summary>
        public DateTime AbsoluteTimeBase
        {
            set
            {
                _absoluteTimeBase = value;
            }
        }

        /// <summary>
        /// Relative time of the first sample on the current page, read from the scroll bar.
        /// </summary>
        public TimeSpan CurrentPageStart
        {
            get
            {
                return horizontalScrollBar.TimePosition;
            }
        }

        /// <summary>
        /// A percentage applied to every channel: 100 becomes a factor of 1.0 and 50 becomes 0.5.
        /// </summary>
        public double ZoomFactor
        {
            set
            {
                Dictionary<uint, double> intialZoomFactors = new Dictionary<uint, double>((int)rawDataScope.ChannelCount);
                for (uint ch = 0; ch < rawDataScope.ChannelCount; ch++)
                {
                    intialZoomFactors.Add(ch, value / 100.0);
                }
                rawDataScope.SetZoomFactors(intialZoomFactors);
            }
        }

        public bool AutoScaleContinuous
        {
            set
            {
                rawDataScope.AutoScaleContinuous(value);
            }
        }
        #endregion public properties

        #region constructor

        public RawDataScopeForm()
            :base()
        {
            InitializeComponent();

            HScroll = false;

            // The navigator panel stays collapsed until the navigator holds signals; see
            // asynchronSignalNavigator_ItemCollectionChanged.
            pnlMain.Panel2Collapsed = true;

            _drawSignals = true;
            _totalTimeRange = TimeSpan.Zero;
            _absoluteTimeBase = default(DateTime);
            _markerDefinitionController = new MarkerDefinitionController(rawDataScope);
            // ConfigureDataTransfer or a signal registration creates the buffer later.
            _markerBuffer = null;
        }

        #endregion constructor

        #region public methods

        /// <summary>
        /// Initialises the scope first, then sets the defaults through the properties so that their
        /// side effects run: Idle mode, markers shown, empty total range, no continuous autoscale,
        /// zoom factor 1.0 and no cropping.
        /// </summary>
        public override void Init()
        {
            rawDataScope.Initialize(null);
            rawDataScope.SetFocusPolicy(FocusPolicy.WheelFocus);
            rawDataScope.SetStartAtEvenTimeOnResize(false);

            OperationMode = OperationModes.Idle;
            ShowAsynchronSignals = true;
            TotalTimeRange = TimeSpan.Zero;
            AutoScaleContinuous = false;
            ZoomFactor = 100.0;
            CropSignals = false;
        }
        
        /// <summary>
        /// Converts the value to seconds, lets the scope validate it and converts the result back.
        /// Unlike the DisplayedTimeRange setter, it raises no event.
        /// </summary>
        public TimeSpan ValidateDisplayedTimeRange(TimeSpan displayedTimeRange)
        {
            double validatedTimeRange = rawDataScope.ValidateDisplayedTime(displayedTimeRange.TotalSeconds);
            return RawDataScopeComponent.FromSecondsAccurate(validatedTimeRange);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Tells the scroll bar how many pages the total range spans. For example, 60 s total with
        /// a 10 s page gives 6.0, and if either range is zero the value stays at one page. The grid
        /// line count and the sampling rate are passed along with it.
        /// </summary>
        protected void UpdateHorizontalScrollbar()
        {
            TimeSpan totalTimeRange = TotalTimeRange;
            TimeSpan displayedTimeRange = DisplayedTimeRange;
            double pageRangeFull = 1;
            if (totalTimeRange > TimeSpan.Zero && displayedTimeRange > TimeSpan.Zero)
            {
                pageRangeFull = totalTimeRange.TotalSeconds / displayedTimeRange.TotalSeconds;
            }

            uint verticalGridLinesCount = rawDataScope.GetVerticalGridLinesCount();

            horizontalScrollBar.Configure(pageRangeFull, displayedTimeRange, (int)verticalGridLinesCount, rawDataScope.SamplingRate);
        }

        /// <summary>
        /// Moves the first displayed channel by channelsToScroll and clamps it to
        /// 0..ChannelCount-1. With the first channel at 2, scrolling by -8 gives -6, which is
        /// clamped to 0. The sum is held in a long so it can go negative before the clamp.
        /// </summary>
        protected void ScrollChannels(int channelsToScroll)
        {
            long newFirstDisplayedChannel = rawDataScope.GetFirstDisplayedChannel() + channelsToScroll;
            newFirstDisplayedChannel = Math.Min(newFirstDisplayedChannel, rawDataScope.ChannelCount - 1);
            newFirstDisplayedChannel = Math.Max(newFirstDisplayedChannel, 0);

            rawDataScope.SetFirstDisplayedChannel((uint)newFirstDisplayedChannel);
        }

        /// <summary>
        /// Multiplies each channel's range (Item1) by factor and leaves the offset (Item2)
        /// unchanged. The keys are copied to an array first because the dictionary is written
        /// inside the loop.
        /// </summary>
        protected void ScaleAmplitudeRange(double factor)
        {
            IDictionary<uint, Tuple<double, double>> amplitudeScaling = rawDataScope.GetAmplitudeScaling();
            foreach (uint key in amplitudeScaling.Keys.ToArray())
            {
                amplitudeScaling[key] = Tuple.Create(amplitudeScaling[key].Item1 * factor, amplitudeScaling[key].Item2);
            }
            rawDataScope.SetAmplitudeScaling(amplitudeScaling);
        }

        /// <summary>
        /// PageUp and PageDown move by one screen of channels; Up halves every amplitude range and
        /// Down doubles it. Handled keys return true so they go no further, and all other keys go
        /// to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int displayedChannels = (int)DisplayedChannels;

            switch (keyData)
            {
                // scroll channels
                case Keys.PageUp: ScrollChannels(-displayedChannels); return true;
                case Keys.PageDown: ScrollChannels(displayedChannels); return true;

                // scale amplitude range
                case Keys.Up: ScaleAmplitudeRange(0.5); return true;
                case Keys.Down: ScaleAmplitudeRange(2.0); return true;

                default: return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Stores the mode, then sets up the scope and the controls under the Resizing guard, so
        /// that a Resize raised while the scope is shown or hidden does not request a page redraw.
        /// </summary>
        private void SetOperationMode(OperationModes operationMode)
        {
            _operationMode = operationMode;
            Resizing = true;
            try
            {
                // Signals are always drawn: the trigger modes that hid them have no counterpart in
                // OperationModes.
                DrawSignals = true;

                // Hiding the scope in NoDevice uncovers Panel1, where the no-device text is painted.
                rawDataScope.Visible = _operationMode != OperationModes.NoDevice;
                switch(operationMode)
                {
                    // Clears data and markers and paints the no-device text at once;
                    // pnlMain_Panel1_Paint paints it again on later repaints.
                    case OperationModes.NoDevice:
                        ClearSignals();
                        rawDataScope.SetSDIState(SDIState.Stopped);
                        asynchronSignalNavigator.Enabled = false;
                        horizontalScrollBar.Enabled = false;
                        timeSpanControl.Time = null;
                        DrawNoDeviceBackground();
                        break;
                    // Live: device idle, streaming or recording.
                    case OperationModes.Idle:
                    case OperationModes.StreamRunning:
                    case OperationModes.RecordStarting:
                    case OperationModes.RecordRunning:
                    case OperationModes.RecordPaused:
                        // Live modes stop the scope's SDI state, disable navigation and blank the
                        // cursor time display.
                        rawDataScope.SetSDIState(SDIState.Stopped);
                        asynchronSignalNavigator.Enabled = false;
                        horizontalScrollBar.Enabled = false;
                        timeSpanControl.Time = null;
                        break;
                    // Reading a file page by page.
                    case OperationModes.PlayPausedEndOfSource:
                    case OperationModes.PlayPaused:
                        // Paused playback is the only mode that puts the SDI state into Running
                        // and enables the navigator; the cursor time display is left as it is.
                        rawDataScope.SetSDIState(SDIState.Running);
                        asynchronSignalNavigator.Enabled = true;
                        horizontalScrollBar.Enabled = true;
                        break;
                    case OperationModes.PlayRunning:
                        // The scroll bar stays enabled while DrawSamples moves it page by page,
                        // but horizontalScrollBar_Scroll ignores user scrolling in this mode.
                        rawDataScope.SetSDIState(SDIState.Stopped);
                        asynchronSignalNavigator.Enabled = false;
                        horizontalScrollBar.Enabled = true;
                        break;
                    // Any other mode disables navigation and leaves the SDI state unchanged.
                    default:
                        asynchronSignalNavigator.Enabled = false;
                        horizontalScrollBar.Enabled = false;
                        timeSpanControl.Time = null;
                        break;
                }
            }
            finally
            {
                // Runs even if a call above throws, so Resizing does not stay set.
                Resizing = false;
            }
        }

        /// <summary>
        /// Resizes the scope to the buffer's channel count and sampling rate, keeping the frame
        /// size, and gives the scroll bar the same rate. It then builds a fresh marker buffer from
        /// the current toggle marker ids and sets up the channels. DrawSamples needs a marker
        /// buffer created here or by a signal registration.
        /// </summary>
        public void ConfigureDataTransfer(IDataBuffer dataBuffer, AcquisitionTaskDescription previousTaskDescription, bool initializeChannelsFromDataBufferOnly)
        {
            uint channelCount = (uint)dataBuffer.TaskDescription.NumberOfAcquiredChannels;
            uint samplingRate = (uint)dataBuffer.TaskDescription.SamplingFrequency;

            rawDataScope.Update(channelCount, samplingRate, rawDataScope.FrameSize);

            horizontalScrollBar.SamplingFrequencyHz = samplingRate;

            _markerBuffer = new MarkerDrawBuffer(_markerDefinitionController.GetToggleMarkerIds());
            
            InitializeChannels(dataBuffer.DaqDeviceCapabilities, dataBuffer.TaskDescription, previousTaskDescription, initializeChannelsFromDataBufferOnly);
        }

        /// <summary>
        /// Returns without any change if either input is null. Unless onlyFromTaskDescription is
        /// set, each acquired channel takes its name, type, coloring, sensitivity range and offset
        /// from the matching previous channel (same device name and physical channel). If there is
        /// none, it takes them from the capability entry (same device number and physical channel).
        /// The result is then applied to the scope.
        /// </summary>
        private void InitializeChannels(DAQDeviceCapabilities deviceCapabilities, AcquisitionTaskDescription taskDescription, AcquisitionTaskDescription previousTaskDescription, bool onlyFromTaskDescription)
        {
            if (deviceCapabilities == null || taskDescription == null)
            {
                return;
            }
            
            ChannelColoring defaultChannelColoring = new ChannelColoring();
            defaultChannelColoring.PaperColor = DefaultPaperColor.ToArgb();
            defaultChannelColoring.PenColor = DefaultPenColor.ToArgb();

            // Values are written into the object returned by Clone, and that object, not
            // taskDescription, is what gets applied.
            AcquisitionTaskDescription cloned = (AcquisitionTaskDescription)taskDescription.Clone();
            if (!onlyFromTaskDescription)
            {
                foreach (ChannelProperties acquiredChannel in cloned.ChannelProperties)
                {
                    ChannelProperties modeledChannel = deviceCapabilities.AnalogChannelProperties.Find(x =>
                                                                               x.DeviceNumber == acquiredChannel.DeviceNumber
                                                                               && x.PhysicalChannelNumber == acquiredChannel.PhysicalChannelNumber);
                    // default values from capabilities
                    modeledChannel.ChannelColoring = defaultChannelColoring;

                    // A previous channel found here replaces the capability entry completely, its
                    // coloring included.
                    if (previousTaskDescription != null && previousTaskDescription.ChannelProperties != null)
                    {
                        ChannelProperties previousChannel = previousTaskDescription.ChannelProperties.Find(x =>
                                                                            x.DeviceName == acquiredChannel.DeviceName
                                                                            && x.PhysicalChannelNumber == acquiredChannel.PhysicalChannelNumber);
                        if (previousChannel != null)
                        {
                            // override default values from capabilities
                            modeledChannel = previousChannel;
                        }
                    }
                    acquiredChannel.ChannelName = modeledChannel.ChannelName;
                    acquiredChannel.ChannelType = modeledChannel.ChannelType;
                    acquiredChannel.ChannelColoring = modeledChannel.ChannelColoring;
                    acquiredChannel.SensitivityLowValue = modeledChannel.SensitivityLowValue;
                    acquiredChannel.SensitivityHighValue = modeledChannel.SensitivityHighValue;
                    acquiredChannel.Offset = modeledChannel.Offset;
                }
            }

            ApplyTaskDescriptionToConfiguration(cloned);
        }

        /// <summary>
        /// Builds dictionaries keyed by list index and hands each one to the scope in a single
        /// call. Scaling is stored as (half range, center plus Offset): low -100, high 100, Offset
        /// 5 gives (100, 5), and low 0, high 200, Offset 0 gives (100, 100). A null description
        /// does nothing.
        /// </summary>
        public void ApplyTaskDescriptionToConfiguration(AcquisitionTaskDescription taskDescription)
        {
            if (taskDescription != null)
            {
                Dictionary<uint, string[]> channelNames = new Dictionary<uint, string[]>();
                Dictionary<uint, ChannelType> channelTypes = new Dictionary<uint, ChannelType>();
                Dictionary<uint, Tuple<double, double>> channelScaling = new Dictionary<uint, Tuple<double, double>>();
                Dictionary<uint, Color> channelDataColors = new Dictionary<uint, Color>();
                Dictionary<uint, Color> channelPaperColors = new Dictionary<uint, Color>();

                for (uint iCh = 0; iCh < taskDescription.ChannelProperties.Count; iCh++)
                {
                    ChannelProperties channelProperties = taskDescription.ChannelProperties[(int)iCh];

                    ChannelLabel channelLabel = new ChannelLabel();
                    channelLabel.ChannelName = channelProperties.ChannelName;
                    channelLabel.DeviceNumber = channelProperties.DeviceNumber;
                    channelLabel.PhysicalChannelNumber = channelProperties.PhysicalChannelNumber;
                    channelLabel.LogicalChannelNumber = channelProperties.LogicalChannelNumber;

                    // The label is built from the name and the three channel numbers;
                    // ApplyConfigurationToTaskDescription parses it back to recover the name.
                    channelNames.Add(iCh, channelLabel.GetLabel());
                    try
                    {
                        // A type that cannot be parsed is stored as ChannelType.None instead of
                        // aborting the whole configuration.
                        channelTypes.Add(iCh, Helpers.ParseEnumFromDescription<ChannelType>(channelProperties.ChannelType));
                    }
                    catch
                    {
                        // in case the type of a dynamic channel is still unknown
                        channelTypes.Add(iCh, ChannelType.None);
                    }
                    double range = (channelProperties.SensitivityHighValue - channelProperties.SensitivityLowValue) / 2;
                    double offset = channelProperties.SensitivityHighValue - range + channelProperties.Offset;
                    channelScaling.Add(iCh, Tuple.Create(range, offset));
                    // Stored ARGB integers become Colors here, and ToArgb turns them back when
                    // they are written to a task description.
                    channelDataColors.Add(iCh, Color.FromArgb(channelProperties.ChannelColoring.PenColor));
                    channelPaperColors.Add(iCh, Color.FromArgb(channelProperties.ChannelColoring.PaperColor));
                }

                rawDataScope.SetChannelNames(channelNames);
                rawDataScope.SetChannelTypes(channelTypes);
                rawDataScope.SetAmplitudeScaling(channelScaling);
                rawDataScope.SetChannelDataColors(channelDataColors);
                rawDataScope.SetChannelPaperColors(channelPaperColors);
            }
        }

        /// <summary>
        /// Reads every setting from the scope and writes all of them into taskDescription; a null
        /// description does nothing.
        /// </summary>
        public void ApplyConfigurationToTaskDescription(AcquisitionTaskDescription taskDescription)
        {
            if (taskDescription != null)
            {
                IDictionary<uint, string[]> channelNames = rawDataScope.GetChannelNames();
                IDictionary<uint, ChannelType> channelTypes = rawDataScope.GetChannelTypes();
                IDictionary<uint, Tuple<double, double>> channelScaling = rawDataScope.GetAmplitudeScaling();
                IDictionary<uint, Color> channelDataColors = rawDataScope.GetChannelDataColors();
                IDictionary<uint, Color> channelPaperColors = rawDataScope.GetChannelPaperColors();

                ApplyConfigurationToTaskDescription(taskDescription, channelNames, channelTypes, channelScaling, channelDataColors, channelPaperColors);
            }
        }

        /// <summary>
        /// Writes the settings back into taskDescription by list index. A null dictionary, or one
        /// with no entry for an index, leaves that property of that channel unchanged, which lets
        /// the change handlers pass one dictionary at a time. Scaling maps back as low = -range,
        /// high = +range, Offset = center, so (100, 100) becomes low -100, high 100, Offset 100.
        /// </summary>
        private void ApplyConfigurationToTaskDescription(AcquisitionTaskDescription taskDescription, IDictionary<uint, string[]> channelNames, IDictionary<uint, ChannelType> channelTypes, IDictionary<uint, Tuple<double, double>> channelScaling, IDictionary<uint, Color> channelDataColors, IDictionary<uint, Color> channelPaperColors)
        {
            if (taskDescription != null)
            {
                List<ChannelProperties> channelPropertyList = taskDescription.ChannelProperties;
                for (int idx = 0; idx < channelPropertyList.Count; idx++)
                {
                    uint channelNumber = (uint)idx;
                    ChannelProperties channelProperties = channelPropertyList[idx];
                    ChannelColoring channelColoring = channelProperties.ChannelColoring;

                    if (channelNames != null && channelNames.ContainsKey(channelNumber))
                    {
                        ChannelLabel channelLabel;
                        // A label that does not parse clears the name rather than keeping the old
                        // one.
                        if (ChannelLabel.TryParse(channelNames[channelNumber], out channelLabel))
                        {
                            channelProperties.ChannelName = channelLabel.ChannelName;
                        }
                        else
                        {
                            channelProperties.ChannelName = String.Empty;
                        }
                    }
                    if (channelTypes != null && channelTypes.ContainsKey(channelNumber))
                    {
                        channelProperties.ChannelType = Helpers.GetDescription(channelTypes[channelNumber]);
                    }
                    if (channelScaling != null && channelScaling.ContainsKey(channelNumber))
                    {
                        channelProperties.SensitivityLowValue = (float)-channelScaling[channelNumber].Item1;
                        channelProperties.SensitivityHighValue = (float)channelScaling[channelNumber].Item1;
                        channelProperties.Offset = (float)channelScaling[channelNumber].Item2;
                    }
                    if (channelDataColors != null && channelDataColors.ContainsKey(channelNumber))
                    {
                        channelColoring.PenColor = channelDataColors[channelNumber].ToArgb();
                    }
                    if (channelPaperColors != null && channelPaperColors.ContainsKey(channelNumber))
                    {
                        channelColoring.PaperColor = channelPaperColors[channelNumber].ToArgb();
                    }
                    channelProperties.ChannelColoring = channelColoring;
                }
            }
        }

        /// <summary>
        /// Sets the channel count before the XML is loaded, keeping the sampling rate and the frame
        /// size.
        /// </summary>
        public void SetAppearanceConfiguration(string appearanceConfiguration, uint channelCount)
        {
            rawDataScope.Update(channelCount, rawDataScope.SamplingRate, rawDataScope.FrameSize);
            rawDataScope.SetConfigurationXml(appearanceConfiguration);
        }
        
        /// <summary>
        /// Returns the scope's appearance XML together with the channel count it belongs to, the
        /// pair SetAppearanceConfiguration takes.
        /// </summary>
        public string GetAppearanceConfiguration(out uint channelCount)
        {
            channelCount = rawDataScope.ChannelCount;
            return rawDataScope.GetConfigurationXml();
        }

        public void ShowChannelConfigurationDialog()
        {
            rawDataScope.ShowChannelConfigurationDialog();
        }

        public void ShowDataViewerConfigurationDialog()
        {
            rawDataScope.ShowDataViewerConfigurationDialog();
        }

        /// <summary>
        /// A null definition resets the scope to an empty Montage. Only a real montage writes the
        /// scope's channel names back to the target component's task description.
        /// </summary>
        public void SetElectrodeMontage(ElectrodeMontageDefinition electrodeMontage)
        {
            Montage montage = (electrodeMontage != null) ? Montage.Parse(electrodeMontage.ElectrodeMontage) : new Montage();
            rawDataScope.SetMontage(montage);
            if (electrodeMontage != null)
            {
                // changed, as GScope modifies the channel names
                ApplyConfigurationToTaskDescription(((RawDataScopeComponent)TargetGComponent).AcquisitionTaskDescription, rawDataScope.GetChannelNames(), null, null, null, null);
            }
        }

        public void DrawSamples(ulong sampleNumber, float[,] data, long sampleCount)
        {
            // sampleCount may not exceed the second dimension of data, which holds the samples.
            if (sampleCount > data.GetLongLength(1))
            {
                throw new ArgumentException("The specified range of samples to draw is greater than the number available samples.");
            }
            // Markers for this block are taken from the buffer even when drawing is switched off.
            ICollection<SampledScope.Marker> markers = _markerBuffer.GetDrawBuffer(sampleNumber, sampleCount);
            if (_drawSignals)
            {
                // The start time is sampleNumber / SamplingRate, so sample 512 at 256 Hz starts at
                // 2 s. The absolute label is the local time of day of the base plus that offset.
                double startTimeSeconds = (double)sampleNumber / rawDataScope.SamplingRate;
                double startTimeSecondsOfDay;
                DateTime absoluteTime = _absoluteTimeBase.ToLocalTime();
                absoluteTime = absoluteTime.AddSeconds(startTimeSeconds);
                startTimeSecondsOfDay = absoluteTime.TimeOfDay.TotalSeconds;
                rawDataScope.SetData(startTimeSeconds, data, (uint)sampleCount, startTimeSecondsOfDay, markers.ToArray());
            }

            // update scrollbar during replay
            if (_operationMode == OperationModes.PlayRunning)
            {
                // take number of samples in full pages
                ulong samplesPerPageRange = (ulong)Math.Floor(DisplayedTimeRange.TotalSeconds * rawDataScope.SamplingRate);
                // Snaps the scroll bar to the start of the page that holds the end of this block.
                // With a 10 s page at 256 Hz a page has 2560 samples; a block at 5000 with 256
                // samples ends at 5256, which gives 2 × 2560 = 5120.
                horizontalScrollBar.SamplePosition = ((ulong)((long)sampleNumber + sampleCount) / samplesPerPageRange) * samplesPerPageRange;
            }
        }

        /// <summary>
        /// Passes the scope the first sample values of the next page; a null array is rejected.
        /// </summary>
        public void GivePageRenderHint(float[] nextPageStartSample)
        {
            if (nextPageStartSample == null)
            {
                throw new ArgumentNullException("nextPageStartSample");
            }
            rawDataScope.SetLastRenderTargetValue(nextPageStartSample);
        }
        
        public void ForcePageRedraw()
        {
            rawDataScope.ForceDataReadFromBeginning();
        }

        public void ClearSignals()
        {
            // The marker buffer can still be null before ConfigureDataTransfer or a signal
            // registration.
            if (_markerBuffer != null)
            {
                _markerBuffer.Clear();
            }
            rawDataScope.ClearData();
        }

        public void ClearSignalsFromCurrentPosition()
        {
            rawDataScope.ClearDataFromCurrentPosition();
        }
        
        public void AutoScaleOnce(SampledScope.AutoScaleMode autoScaleMode)
        {
            rawDataScope.AutoScale(autoScaleMode);
        }

        #endregion

        #region public methods - asynchron signals

        /// <summary>
        /// Clears the scope, adds the descriptions and rebuilds the marker buffer so that its
        /// toggle ids include the new signals; markers queued in the old buffer are dropped with
        /// it.
        /// </summary>
        public void SignalDescriptionsRegistered(List<AsynchronSignalDescription> asynchronSignalDescriptionList)
        {
            rawDataScope.ClearData();
            _markerDefinitionController.Add(asynchronSignalDescriptionList);
            _markerBuffer = new MarkerDrawBuffer(_markerDefinitionController.GetToggleMarkerIds());
        }

        /// <summary>
        /// Same steps as SignalDescriptionsRegistered, removing the descriptions instead of adding
        /// them.
        /// </summary>
        public void SignalDescriptionsUnregistered(List<AsynchronSignalDescription> asynchronSignalDescriptionList)
        {
            rawDataScope.ClearData();
            _markerDefinitionController.Remove(asynchronSignalDescriptionList);
            _markerBuffer = new MarkerDrawBuffer(_markerDefinitionController.GetToggleMarkerIds());
        }

        public void ResetToggleSignals(IEnumerable<AsynchronSignal> activeToggleSignals)
        {
            // Each active signal becomes a marker with its id, position 0 and value 1.
            IEnumerable<SampledScope.Marker> toggleMarkers = activeToggleSignals.Select(x =>
                                                               new SampledScope.Marker(_markerDefinitionController.GetMarkerId(x), 0U, 1));
            ResetToggleSignals(toggleMarkers);
        }

        /// <summary>
        /// Clears every toggle marker in the scope before initialising the given ones, then records
        /// the same set in the marker buffer.
        /// </summary>
        protected void ResetToggleSignals(IEnumerable<SampledScope.Marker> activeToggleMarkers)
        {
            rawDataScope.ResetAllActiveToggleMarkers();
            rawDataScope.InitializeToggleMarkers(activeToggleMarkers.ToArray());
            _markerBuffer.SetActiveToggleMarkers(activeToggleMarkers);
        }

        public void DrawAsynchronSignal(AsynchronSignal signal)
        {
            // Only queues the marker at the signal's sample number; nothing reaches the scope
            // until DrawSamples next reads the buffer.
            _markerBuffer.Add(_markerDefinitionController.GetMarkerId(signal), signal.SampleNumberOfOccurence, signal.Value);
        }

        public void DrawAsynchronSignal(IEnumerable<AsynchronSignal> signals)
        {
            foreach (AsynchronSignal signal in signals)
            {
                DrawAsynchronSignal(signal);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Shows the navigator panel only while it lists signals. Resizing holds back the redraw
        /// request that the layout change could otherwise trigger.
        /// </summary>
        private void asynchronSignalNavigator_ItemCollectionChanged(object sender, EventArgs e)
        {
            Resizing = true;
            try
            {
                pnlMain.Panel2Collapsed = asynchronSignalNavigator.Signals.Count == 0;
            }
            finally
            {
                Resizing = false;
            }
        }

        /// <summary>
        /// Selecting a signal moves the cursor to its time; deselection does nothing.
        /// </summary>
        private void asynchronSignalNavigator_ItemSelectionChanged(object sender, NavigatorItemSelectionChangedEventArgs<AsynchronSignal> e)
        {
            if (e.IsSelected)
            {
                SetCursorRelativePosition(e.Item.TimeOfOccurence);
            }
        }
        
        /// <summary>
        /// Calls from other threads are marshalled to the UI thread. The position is clamped to
        /// 0..TotalTimeRange, the page scrolls if the cursor falls outside it, and the scope cursor
        /// is set in relative or absolute time to match the scope's display mode.
        /// </summary>
        public void SetCursorRelativePosition(TimeSpan relativeCursorPosition)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)
                    delegate ()
                    {
                        SetCursorRelativePosition(relativeCursorPosition);
                    }
                    );
            }
            else
            {
                if (relativeCursorPosition < TimeSpan.Zero)
                {
                    relativeCursorPosition = TimeSpan.Zero;
                }
                else if (relativeCursorPosition > TotalTimeRange)
                {
                    relativeCursorPosition = TotalTimeRange;
                }

                // One tenth of a page, for example 1 s for a 10 s page, keeps the cursor away from
                // the page edge after a scroll.
                TimeSpan noHorizontalScrollMargin = TimeSpan.FromTicks(horizontalScrollBar.TimeRangePerPage.Ticks / 10);

                // view start
                if (relativeCursorPosition < horizontalScrollBar.TimePosition)
                {
                    // With the cursor before the page, the page starts one margin before it, so a
                    // cursor at 3 s gives a page start of 2 s.
                    horizontalScrollBar.TimePosition = relativeCursorPosition - noHorizontalScrollMargin;
                    OnPageRedrawRequested(horizontalScrollBar.TimePosition, RedrawReason.CursorPositionChanged);
                }
                // view end
                else if (relativeCursorPosition > horizontalScrollBar.TimePosition + horizontalScrollBar.TimeRangePerPage)
                {
                    // With the cursor after the page, the page ends one margin plus one
                    // quantization interval past it. For a 10 s page and a cursor at 16 s, the
                    // start is 16 + 1 + Q - 10 = 7 s + Q.
                    horizontalScrollBar.TimePosition = relativeCursorPosition + noHorizontalScrollMargin + horizontalScrollBar.QuantizationInterval - horizontalScrollBar.TimeRangePerPage;
                    OnPageRedrawRequested(horizontalScrollBar.TimePosition, RedrawReason.CursorPositionChanged);
                }
                
                timeSpanControl.Time = relativeCursorPosition;

                TimeSpan cursorPosition = relativeCursorPosition;
                // In absolute mode the scope expects a time of day: the local base plus the
                // relative offset. Listeners receive this same converted value.
                if (rawDataScope.GetShowAbsoluteTime())
                {
                    DateTime absoluteTime = _absoluteTimeBase.ToLocalTime();
                    absoluteTime = absoluteTime.Add(relativeCursorPosition);
                    cursorPosition = absoluteTime.TimeOfDay;
                }
                
                rawDataScope.SetMovableCursorPosition(cursorPosition.TotalSeconds);
                OnCursorPositionChanged(cursorPosition);
            }
        }

        public TimeSpan GetCursorRelativePosition()
        {
            return GetCursorRelativePosition(rawDataScope.GetMovableCursorPosition(), rawDataScope.GetShowAbsoluteTime());
        }

        /// <summary>
        /// Reverses the conversion in SetCursorRelativePosition: in absolute mode the base's local
        /// time of day is subtracted, so 10:00:05 with a base at 10:00:00 gives 5 s.
        /// </summary>
        private TimeSpan GetCursorRelativePosition(double cursorPositionSeconds, bool isAbsolutePosition)
        {
            // fix for NaN return value of GetMovableCursorPosition(). As this function only returns NaN if the ScopeTime has not been set - no Update (otherwise 0.0).
            if (Double.IsNaN(cursorPositionSeconds))
            {
                cursorPositionSeconds = 0.0;
            }
            TimeSpan result = RawDataScopeComponent.FromSecondsAccurate(cursorPositionSeconds);
            if (isAbsolutePosition)
            {
                result -= _absoluteTimeBase.ToLocalTime().TimeOfDay;
            }
            return result;
        }

        /// <summary>
        /// Paints at once on a Graphics created for the left panel, outside any paint cycle.
        /// </summary>
        private void DrawNoDeviceBackground()
        {
            using (Graphics g = pnlMain.Panel1.CreateGraphics())
            {
                DrawNoDeviceBackground(g);
            }
        }

        private void DrawNoDeviceBackground(Graphics g)
        {
            StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
            Font font = new Font(FontFamily, 20, FontStyle.Bold, GraphicsUnit.Pixel);
            // The text is red, or black when the form background is red itself.
            SolidBrush brush = new SolidBrush(BackColor == Color.Red ? Color.Black : Color.Red);

            g.DrawString(NoDeviceString, font, brush, new Rectangle(10, 10, 200, 20), stringFormat);

            font.Dispose();
            brush.Dispose();
            stringFormat.Dispose();
        }

        private void pnlMain_Panel1_Paint(object sender, PaintEventArgs e)
        {
            if (OperationMode == OperationModes.NoDevice)
            {
                DrawNoDeviceBackground(e.Graphics);
            }
        }

        /// <summary>
        /// While playback is paused and no layout change is in progress, a resize requests a redraw
        /// of the current page and re-applies the cursor time shown in timeSpanControl.
        /// </summary>
        private void rawDataScope_Resize(object sender, EventArgs e)
        {
            if (!Resizing)
            {
                switch (_operationMode)
                {
                    case OperationModes.PlayPausedEndOfSource:
                    case OperationModes.PlayPaused:
                        OnPageRedrawRequested(horizontalScrollBar.TimePosition, RedrawReason.Resize);
                        if (timeSpanControl.Time != null)
                        {
                            SetCursorRelativePosition(timeSpanControl.Time.Value);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// While the cursor is being dragged, only the time display follows it; listeners are told
        /// once the move ends.
        /// </summary>
        private void rawDataScope_MovableCursorMoving(object sender, MovableCursorEventArgs e)
        {
            timeSpanControl.Time = GetCursorRelativePosition();
        }

        /// <summary>
        /// A finished move clears the navigator selection, updates the time display and notifies
        /// listeners.
        /// </summary>
        private void rawDataScope_MovableCursorMoved(object sender, MovableCursorEventArgs e)
        {
            asynchronSignalNavigator.ClearSelection();
            TimeSpan cursorPosition = GetCursorRelativePosition();
            timeSpanControl.Time = cursorPosition;
            OnCursorPositionChanged(cursorPosition);
        }

        private void rawDataScope_ShowAbsoluteTimeChanged(object sender, ShowAbsoluteTimeChangedEventArgs e)
        {
            OnShowAbsoluteTimeChanged();
        }

        /// <summary>
        /// The grid line count is one of the scroll bar's parameters, so the scroll bar is
        /// reconfigured.
        /// </summary>
        private void rawDataScope_VerticalGridLinesCountChanged(object sender, GridLinesCountChangedEventArgs e)
        {
            UpdateHorizontalScrollbar();
        }

        #endregion - private methods

        #region raw data scope events

        /// <summary>
        /// This handler and the four below each write just one property back to the target
        /// component's task description, passing null for the rest.
        /// </summary>
        private void rawDataScope_ChannelNamesChanged(object sender, EventArgs e)
        {
            ApplyConfigurationToTaskDescription(((RawDataScopeComponent)TargetGComponent).AcquisitionTaskDescription, rawDataScope.GetChannelNames(), null, null, null, null);
        }

        private void rawDataScope_ChannelTypesChanged(object sender, EventArgs e)
        {
            ApplyConfigurationToTaskDescription(((RawDataScopeComponent)TargetGComponent).AcquisitionTaskDescription, null, rawDataScope.GetChannelTypes(), null, null, null);
        }

        private void rawDataScope_ChannelScalingChanged(object sender, EventArgs e)
        {
            ApplyConfigurationToTaskDescription(((RawDataScopeComponent)TargetGComponent).AcquisitionTaskDescription, null, null, rawDataScope.GetAmplitudeScaling(), null, null);
        }

        private void rawDataScope_ChannelDataColorsChanged(object sender, EventArgs e)
        {
            ApplyConfigurationToTaskDescription(((RawDataScopeComponent)TargetGComponent).AcquisitionTaskDescription, null, null, null, rawDataScope.GetChannelDataColors(), null);
        }

        private void rawDataScope_ChannelPaperColorsChanged(object sender, EventArgs e)
        {
            ApplyConfigurationToTaskDescription(((RawDataScopeComponent)TargetGComponent).AcquisitionTaskDescription, null, null, null, null, rawDataScope.GetChannelPaperColors());
        }

        #endregion - raw data scope events

        /// <summary>
        /// Holds back redraw requests during a drag resize; ResizeEnd clears the flag and runs one
        /// resize pass.
        /// </summary>
        private void RawDataScopeForm_ResizeBegin(object sender, EventArgs e)
        {
            Resizing = true;
        }

        private void RawDataScopeForm_ResizeEnd(object sender, EventArgs e)
        {
            Resizing = false;
            rawDataScope_Resize(sender, e);
        }
        
        private void RawDataScopeForm_MouseWheel(object sender, MouseEventArgs e)
        {
            // One notch (a Delta of 120 with the usual scroll delta of 120) scrolls by one
            // channel, and wheeling up scrolls toward channel 0.
            ScrollChannels(-(e.Delta) / SystemInformation.MouseWheelScrollDelta);
        }

        private void horizontalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // disable during asynchron replay
            if (_operationMode != OperationModes.PlayRunning)
            {
                asynchronSignalNavigator.ClearSelection();
                // EndScroll requests the page at the position where the thumb was released and
                // reports the cursor; ThumbTrack only refreshes the time display. All other scroll
                // types do nothing.
                switch (e.Type)
                {
                    case ScrollEventType.EndScroll:
                        OnPageRedrawRequested(horizontalScrollBar.GetTimePositionFromScrollbarValue(e.NewValue), RedrawReason.Scroll);
                        OnCursorPositionChanged(GetCursorRelativePosition());
                        timeSpanControl.Time = GetCursorRelativePosition();
                        break;
                    case ScrollEventType.ThumbTrack:
                        timeSpanControl.Time = GetCursorRelativePosition();
                        break;
                }
            }
        }
        
    }
}
