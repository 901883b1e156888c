using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RawDataScope
{
    /// <summary>
    /// Horizontal scroll bar for navigating through the raw data scope's data.
    /// </summary>
    internal class HorizontalScrollBar : HScrollBar
    {
        #region Constants

        /// <summary>
        /// Denotes the number of trailing grid lines.
        /// </summary>
        public const int TrailingGridLineIntervals = 1;

        /// <summary>
        /// Denotes the scroll-bar resolution.
        /// </summary>
        public const int ScrollResolution = 1;

        #endregion
        #region Members

        // required to maintain time position when re-configuring
        double _pageCount;
        // required to maintain time position when re-configuring
        int _gridLinesPerPage;
        // required to maintain time position when re-configuring
        TimeSpan _timeRangePerPage;
        // required to maintain time position when re-configuring
        double _samplingFrequencyHz;

        /// <summary>
        /// Gets or sets the number time range per page.
        /// </summary>
        public TimeSpan TimeRangePerPage
        {
            // Setting any of these properties calls Configure again with the other stored values,
            // which keeps the time position.
            get
            {
                return _timeRangePerPage;
            }
            set
            {
                Configure(_pageCount, value, _gridLinesPerPage, _samplingFrequencyHz);
            }
        }

        /// <summary>
        /// Gets/Sets the sampling frequency
        /// </summary>
        public double SamplingFrequencyHz 
        { 
            set
            {
                Configure(_pageCount, _timeRangePerPage, _gridLinesPerPage, value);
            }
            get
            {
                return _samplingFrequencyHz;
            }
        }

        /// <summary>
        /// Gets/Set the current time position.
        /// </summary>
        public TimeSpan TimePosition
        {
            get 
            {
                if (InvokeRequired)
                {
                    // The getter calls itself on the UI thread, where InvokeRequired is false.
                    return (TimeSpan)Invoke(new Func<TimeSpan>(() => { return TimePosition; }));
                }
                return GetTimePositionFromScrollbarValue(Value);
            }
            set 
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker( () => { TimePosition = value; }));
                    return;
                }

                // A zero time range would make this division meaningless, but Configure rejects
                // zero ranges. Example: 2.5 s with 1 s per page and 10 grid lines gives floor(25)
                // = 25.
                double quotient = value.TotalSeconds / _timeRangePerPage.TotalSeconds;
                // Clip keeps the value inside Minimum and Maximum minus LargeChange, so positions
                // past the end land on the last full page.
                Value = Clip(Math.Floor(quotient * _gridLinesPerPage * ScrollResolution));
            }
        }

        /// <summary>
        /// Sets the current position in samples.
        /// </summary>
       public ulong SamplePosition
        {
            set
            { 
                // With a sample count of 1000 at 500 Hz, the position is 2 s.
                TimePosition = RawDataScopeComponent.FromSecondsAccurate(value / SamplingFrequencyHz);
            }
        }

        /// <summary>
        /// Gets the time equivalent of one scroll-bar step.
        /// </summary>
        public TimeSpan QuantizationInterval
        {
            get
            {
                // return the quantized time scale
                return TimeSpan.FromTicks(_timeRangePerPage.Ticks / _gridLinesPerPage);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="HorizontalScrollBar"/> class.
        /// </summary>
        public HorizontalScrollBar()
        {
            InitializeComponent();

            _pageCount = 1;
            _gridLinesPerPage = 10;
            _timeRangePerPage = RawDataScopeComponent.FromSecondsAccurate(1);
            _samplingFrequencyHz = 1;

            // Defaults: one page of 1 s with 10 grid lines at 1 Hz, all of which pass Configure's
            // checks.
            Configure(_pageCount, _timeRangePerPage, _gridLinesPerPage, _samplingFrequencyHz);
        }

        /// <summary>
        /// Configures the horizontal scroll bars.
        /// </summary>
        /// <param name="pageCount">Denotes the horizontal scroll-bar's page count.</param>
        /// <param name="timeRangePerPage">Denotes the displayed time range.</param>
        /// <param name="gridLinesPerPage">Denotes the number of displayed grid lines corresponding to the specified <paramref name="timeRangePerPage"/></param>
        /// <param name="samplingFrequencyHz">Denotes the sampling frequency.</param>
        public void Configure(double pageCount, TimeSpan timeRangePerPage, int gridLinesPerPage, double samplingFrequencyHz)
        {
            if (pageCount <= 0)
            {
                throw new ArgumentOutOfRangeException(@"pageCount", pageCount, @"Value must be greater than zero.");
            }
            if (gridLinesPerPage < 1)
            {
                throw new ArgumentOutOfRangeException(@"gridLinesPerPage", gridLinesPerPage, @"Value must be greater than or equal one.");
            }
            if (timeRangePerPage <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(@"timeRangePerPage", timeRangePerPage, @"Value must represent a time span greater than zero.");
            }
            if (samplingFrequencyHz <= 0)
            {
                throw new ArgumentOutOfRangeException(@"samplingFrequencyHz", samplingFrequencyHz, @"Value must be greater than zero.");
            }
            // Arguments are checked on the calling thread before switching to the UI thread, so
            // bad values throw in the caller.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { Configure(pageCount, timeRangePerPage, gridLinesPerPage, samplingFrequencyHz); }));
                return;
            }

            // backup time position
            TimeSpan timePosition = TimePosition;

            // configure scroll bar
            SmallChange = ScrollResolution;
            LargeChange = gridLinesPerPage;
            // Two pages of 10 lines plus one trailing interval give 21 steps, so Maximum is 20.
            Maximum = (int)Math.Ceiling(pageCount * gridLinesPerPage + TrailingGridLineIntervals * ScrollResolution) - 1;

            // keep settings
            _pageCount = pageCount;
            _gridLinesPerPage = gridLinesPerPage;
            _timeRangePerPage = timeRangePerPage;
            _samplingFrequencyHz = samplingFrequencyHz;

            // The old position is captured with the old scale and reapplied with the new one, so
            // the displayed time stays put across a reconfiguration.
            TimePosition = timePosition;
        }

        /// <summary>
        /// Gets the current time position corresponding to the specified value.
        /// </summary>
        /// <param name="value">Denotes the scoll bar value corresponding to the time position.</param>
        /// <returns>Time position associated with the specified <paramref name="value"/>.</returns>
        public TimeSpan GetTimePositionFromScrollbarValue(int value)
        {
            // convert value in scrolling steps to value in grid line spacings
            double valueStepsInGridSpacings = value / (double)ScrollResolution;
            // convert grid line spacings to time
            double deltaTimeSeconds = _timeRangePerPage.TotalSeconds / _gridLinesPerPage;

            // With ScrollResolution at 1, value 25, 1 s per page and 10 lines give 2.5 s.
            return RawDataScopeComponent.FromSecondsAccurate(valueStepsInGridSpacings * deltaTimeSeconds);
        }

        /// <summary>
        /// Clips the specified <paramref name="value"/> so that it is within the scroll-bar bounds.
        /// </summary>
        /// <param name="value">Desired scrollbar position.</param>
        /// <returns>Value clipped to scroll-bar range.</returns>
        protected int Clip(double value)
        {
            // declarations
            double lowerBound;
            double upperBound;
            double clipped;

            // clip
            lowerBound = Minimum;
            // The upper bound subtracts LargeChange to match the largest value a user can scroll
            // to. It is held at zero or more for very short ranges.
            upperBound = Math.Max(Maximum - LargeChange, 0);

            clipped = Math.Max(value, lowerBound);
            clipped = Math.Min(clipped, upperBound);

            return (int)Math.Floor(clipped);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Designer instance.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #endregion
    }
}
