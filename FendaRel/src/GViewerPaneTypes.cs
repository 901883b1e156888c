/*
 * Supplies the building blocks for a pane that plots sampled channel data over time: a
 * serializable ARGB color, a vertical grid, a horizontal scroll bar, a channel label control and
 * event arguments carrying a page's start and end time. VerticalGrid keeps two cursors across
 * calls: DrawIfEnabled resumes drawing from where the previous call stopped, and NewPoint
 * remembers the last x coordinate and the last grid line crossed until Reset clears them. The
 * scroll bar stores its position in hundredths of a second and converts it to and from 1-based
 * sample numbers through SamplingFrequency. SetScrollBarParameters should run before positions are
 * set, because those setters clamp to Maximum.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;

namespace FendaRel
{
    /// <summary>
    /// Keeps the four channels as plain ints so the color can be serialized; nothing limits them to
    /// 0..255 until toSystemColor hands them to Color.FromArgb, which throws ArgumentException for
    /// any channel outside that range.
    /// </summary>
    [Serializable]
    public class GColor
    {
        private int gfTransparency;
        private int gfRed;
        private int gfGreen;
        private int gfBlue;

        public int A
        {
            get
            {
                return gfTransparency;
            }
            set
            {
                gfTransparency = value;
            }
        }

        public int R
        {
            get
            {
                return gfRed;
            }
            set
            {
                gfRed = value;
            }
        }

        public int G
        {
            get
            {
                return gfGreen;
            }
            set
            {
                gfGreen = value;
            }
        }

        public int B
        {
            get
            {
                return gfBlue;
            }
            set
            {
                gfBlue = value;
            }
        }
        public Color toSystemColor()
        {
            return Color.FromArgb(gfTransparency, gfRed, gfGreen, gfBlue);
        }

        /// <summary>
        /// Copies the byte channels, so values read back after this call are always within 0..255.
        /// </summary>
        public void FromSystemColor(Color sysColor)
        {
            gfTransparency = sysColor.A;
            gfRed = sysColor.R;
            gfGreen = sysColor.G;
            gfBlue = sysColor.B;
        }
    }

    /// <summary>
    /// Holds the x positions of vertical grid lines in ascending order and carries state between
    /// calls, so one grid list serves both incremental drawing and crossing detection as points
    /// arrive.
    /// </summary>
    public class VerticalGrid
    {
        private List<int> _VerticalGridPositions;
        /// <summary>
        /// Index of the grid line where the next DrawIfEnabled call starts; it persists between
        /// calls so each redraw picks up where the last one left off.
        /// </summary>
        private int _DrawingGridPositionIndex;
        private Pen _GridPen;
        /// <summary>
        /// Width in pixels of the band at the right edge of the drawing rectangle; grid lines
        /// inside it are counted so they are drawn again on the next call.
        /// </summary>
        private int _RulerWidth;
        /// <summary>
        /// Index of the last grid line that NewPoint reported as passed; -1 means none has been
        /// passed since construction or Reset.
        /// </summary>
        private int m_PassedGridPositionIndex;
        private int m_LastPointXCoordinate;
        /// <summary>
        /// Taken only by DrawIfEnabled.
        /// </summary>
        private object m_SyncObject;

        public List<int> VerticalGridPositions
		{
			get
			{
				return  _VerticalGridPositions;
			}
			set
			{
				_VerticalGridPositions = value;
			}
		}

        public int DrawingGridPositionIndex
        {
            get
            {
                return _DrawingGridPositionIndex;
            }
            set
            {
                _DrawingGridPositionIndex = value;
            }
        }

        public int PassedGridPositionIndex
        {
            get
            {
                return m_PassedGridPositionIndex;
            }
        }

        public Pen GridPen
        {
            get
            {
                return _GridPen;
            }
            set
            {
                _GridPen = value;
            }
        }

        public int RulerWidth
        {
            get
            {
                return _RulerWidth;
            }
            set
            {
                _RulerWidth = value;
            }
        }

        public VerticalGrid()
        {
            m_PassedGridPositionIndex = (-1);
            m_SyncObject = new object();
            _VerticalGridPositions = new List<int>();
        }

        /// <summary>
        /// Draws consecutive grid lines from the stored index while they lie within the rectangle's
        /// horizontal span, then rewinds the index by the number of lines that fell in the ruler
        /// band. For example, positions 10, 20, 30, 40, a rectangle from x 0 with width 35,
        /// RulerWidth 10 and rulerDrawn true: 10, 20 and 30 are drawn, 30 is counted because 30
        /// &gt;= 25, the loop stops at 40, and the index steps back from 3 to 2, so the next call
        /// starts at 30. With enabled false nothing is drawn, but the index still advances.
        /// </summary>
        public void DrawIfEnabled(Graphics graphics, Rectangle rectangle, bool rulerDrawn, bool enabled)
        {
            if ((graphics != null) && (_VerticalGridPositions.Count != 0))
            {
                Monitor.Enter(m_SyncObject);
                try
                {
                    int left = rectangle.X;
                    int width = rectangle.Width;
                    // If the line at the stored index lies outside the rectangle, the loop never
                    // runs and the index stays put.
                    int position = _VerticalGridPositions[_DrawingGridPositionIndex];
                    int rulerLineCount = 0;
                    while (position >= left && position <= width + left)
                    {
                        if (enabled)
                        {
                            graphics.DrawLine(_GridPen, position, rectangle.Y, position, rectangle.Y + rectangle.Height);
                        }
                        if (position >= width + left - _RulerWidth && rulerDrawn)
                        {
                            rulerLineCount = rulerLineCount + 1;
                        }
                        _DrawingGridPositionIndex = _DrawingGridPositionIndex + 1;
                        // Reaching the end of the list returns early; the finally block still
                        // releases the lock. The index steps back one when ruler lines were
                        // counted, so the last line is drawn again; otherwise it wraps to 0 for
                        // the next pass.
                        if (_DrawingGridPositionIndex == _VerticalGridPositions.Count)
                        {
                            if (rulerLineCount > 0)
                            {
                                _DrawingGridPositionIndex = _DrawingGridPositionIndex - 1;
                            }
                            else
                            {
                                _DrawingGridPositionIndex = 0;
                            }
                            return;
                        }
                        position = _VerticalGridPositions[_DrawingGridPositionIndex];
                    }
                    // Rewinds so lines hidden under the ruler band are drawn again on the next
                    // call; the check keeps the index from going negative.
                    if (_DrawingGridPositionIndex >= rulerLineCount)
                    {
                        _DrawingGridPositionIndex = _DrawingGridPositionIndex - rulerLineCount;
                    }
                }
                finally
                {
                    Monitor.Exit(m_SyncObject);
                }
            }
        }

        /// <summary>
        /// Reports whether the movement from the previous x coordinate to this one crosses the next
        /// grid line. Only that one line is checked, so one call advances the passed index by at
        /// most one even if several lines lie between the two points.
        /// </summary>
        public bool NewPoint(int xCoordinate)
        {
            bool gridPassed = false;
            int lastXCoordinate = m_LastPointXCoordinate;
            // With an empty list the lookup below throws. With a single entry, the check against
            // entry 1 is skipped.
            int lastIndex = _VerticalGridPositions.Count - 1;
            int nextIndex;
            // Once the last line has been passed, the next candidate wraps back to the first line,
            // as when plotting restarts at the left.
            if (m_PassedGridPositionIndex == lastIndex)
            {
                nextIndex = 0;
            }
            else
            {
                nextIndex = m_PassedGridPositionIndex + 1;
            }
            int gridPosition = _VerticalGridPositions[nextIndex];
            if (nextIndex == 0 && ((lastIndex > 0 && lastXCoordinate < _VerticalGridPositions[1]) || xCoordinate >= gridPosition))
            {
                gridPassed = true;
                m_PassedGridPositionIndex = 0;
            }
            else if (gridPosition >= lastXCoordinate && gridPosition < xCoordinate)
            {
                gridPassed = true;
                m_PassedGridPositionIndex = nextIndex;
            }
            else if (nextIndex == lastIndex && xCoordinate >= gridPosition)
            {
                // The last line also counts when the new x has reached or gone beyond it, even if
                // the previous x was already past it.
                gridPassed = true;
                m_PassedGridPositionIndex = nextIndex;
            }
            m_LastPointXCoordinate = xCoordinate;
            return gridPassed;
        }

        public void Reset()
        {
            m_LastPointXCoordinate = 0;
            m_PassedGridPositionIndex = (-1);
            _DrawingGridPositionIndex = 0;
        }
    }

    /// <summary>
    /// Horizontal scroll bar whose Value counts hundredths of a second; the time and sample
    /// properties convert through that scale and clamp to the bar's range.
    /// </summary>
    public class GViewerPaneScrollBar : HScrollBar
    {
        /// <summary>
        /// Scale between seconds and scroll bar units: 1 second equals 100 units.
        /// </summary>
        private static int ScrollBarValueMultiplier = 100;
        private float _SamplingFrequency;
        private float m_SecondsPerPage;
        private float m_NumberOfPages;
        private int m_GridLinesPerPage;

        public long SamplePosition
        {
            get
            {
                return GetSamplePosition();
            }
            set
            {
                SetSamplePosition(value);
            }
        }

        public float TimePosition
        {
            get
            {
                return GetTimePosition();
            }
            set
            {
                SetTimePosition(value);
            }
        }

        public float NumberOfPages
        {
            get
            {
                return m_NumberOfPages;
            }
            set
            {
                SetScrollBarParameters(value, m_SecondsPerPage, m_GridLinesPerPage);
            }
        }

        public float SecondsPerPage
        {
            get
            {
                return m_SecondsPerPage;
            }
            set
            {
                SetScrollBarParameters(m_NumberOfPages, value, m_GridLinesPerPage);
            }
        }

        public int GridLinesPerPage
        {
            get
            {
                return m_GridLinesPerPage;
            }
            set
            {
                SetScrollBarParameters(m_NumberOfPages, m_SecondsPerPage, value);
            }
        }

        public float SamplingFrequency
        {
            get
            {
                return _SamplingFrequency;
            }
            set
            {
                _SamplingFrequency = value;
            }
        }

        public GViewerPaneScrollBar()
            : base()
        {
        }

        /// <summary>
        /// Derives the range and step sizes from the page geometry and then stores the inputs,
        /// which the single-value property setters reuse. Example: 3 pages of 2.5 seconds with 7
        /// grid lines gives Maximum 750, LargeChange 200 because seconds are truncated before
        /// scaling, and SmallChange 250 / 5 = 50.
        /// </summary>
        public void SetScrollBarParameters(float numberOfPages, float secondsPerPage, int gridLinesPerPage)
        {
            Minimum = 0;
            if (gridLinesPerPage > 0)
            {
                Maximum = (int)(ScrollBarValueMultiplier * (numberOfPages * (double)secondsPerPage));
                LargeChange = ScrollBarValueMultiplier * (int)(secondsPerPage);
                // A small step covers the span between adjacent grid lines, with two lines
                // excluded from the count of intervals.
                SmallChange = (int)(ScrollBarValueMultiplier * (double)secondsPerPage / (gridLinesPerPage - 2));
            }
            else
            {
                Maximum = (int)(ScrollBarValueMultiplier * (numberOfPages * (double)secondsPerPage));
                // Without grid lines a page is split into nine small steps using whole seconds:
                // 2.5 seconds gives LargeChange 200 and SmallChange 200 / 9 = 22.
                int wholeSeconds = (int)(secondsPerPage);
                LargeChange = ScrollBarValueMultiplier * wholeSeconds;
                SmallChange = ScrollBarValueMultiplier * wholeSeconds / 9;
            }
            m_NumberOfPages = numberOfPages;
            m_SecondsPerPage = secondsPerPage;
            m_GridLinesPerPage = gridLinesPerPage;
        }

        private void ReleaseManagedResources()
        {
        }

        /// <summary>
        /// Converts the position to a 1-based sample number: Value 250 at 1000 Hz gives 250 * 1000
        /// / 100 + 1 = 2501.
        /// </summary>
        private long GetSamplePosition()
        {
            double samples;
            double value = (float)Value;
            samples = SamplingFrequency * value;
            return (long)(samples / ScrollBarValueMultiplier + 1);
        }

        private float GetTimePosition()
        {
            double value = (float)Value;
            return (float)(value / ScrollBarValueMultiplier);
        }

        /// <summary>
        /// Inverse of GetSamplePosition without the +1: sample 2501 at 1000 Hz gives 2.501 s, then
        /// 250.1, truncated to 250, so it round-trips to the same Value.
        /// </summary>
        private void SetSamplePosition(long sampleNumber)
        {
            int newValue;
            double time = (float)sampleNumber / (double)SamplingFrequency;
            newValue = (int)(ScrollBarValueMultiplier * time);
            // Clamping is needed because the ScrollBar.Value setter throws
            // ArgumentOutOfRangeException outside Minimum..Maximum.
            if (newValue > Maximum)
            {
                newValue = Maximum;
            }
            else if (newValue < Minimum)
            {
                newValue = Minimum;
            }
            Value = newValue;
        }

        private void SetTimePosition(float time)
        {
            // The time is truncated to whole seconds before scaling, so 2.75 s lands on Value 200,
            // not 275.
            int newValue = ScrollBarValueMultiplier * (int)(time);
            if (newValue > Maximum)
            {
                newValue = Maximum;
            }
            else if (newValue < Minimum)
            {
                newValue = Minimum;
            }
            Value = newValue;
        }

        /// <summary>
        /// Releases this class's own resources before the base control's, and the finally block
        /// makes sure the base disposal runs even if that release throws.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// Draws a channel's side label: tick marks with y-axis values along the right edge, and the
    /// channel number and description written vertically. Callers set the write-only properties and
    /// then call Update or let the control repaint.
    /// </summary>
    public class GViewerPaneLabel : UserControl
    {
        private int _Offset;
        private List<int> m_YScalingPositions;
        private List<float> m_YScalingValues;
        private string m_Description;
        private int m_ChannelNumber;
        private int m_TextHeight;
        private string m_FontFamily;

        public string Description
        {
            set
            {
                m_Description = value;
            }
        }

        public List<int> YScalingPositions
        {
            set
            {
                m_YScalingPositions = value;
            }
        }

        public List<float> YScalingValues
        {
            set
            {
                m_YScalingValues = value;
            }
        }

        public int ChannelNumber
        {
            set
            {
                m_ChannelNumber = value;
            }
        }

        public int TextHeight
        {
            get
            {
                return m_TextHeight;
            }
            set
            {
                m_TextHeight = value;
            }
        }

        public int Offset
        {
            get
            {
                return _Offset;
            }
            set
            {
                _Offset = value;
            }
        }

        /// <summary>
        /// If InitializeComponent throws, the finally block disposes the partly built control
        /// before the exception propagates.
        /// </summary>
        public GViewerPaneLabel()
            : base()
        {
            bool initialized = false;
            try
            {
                m_FontFamily = "Arial";
                m_TextHeight = 10;
                m_YScalingPositions = new List<int>();
                m_YScalingValues = new List<float>();
                m_Description = "";
                InitializeComponent();
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    Dispose(true);
                }
            }
            return;
        }

        /// <summary>
        /// Hides Control.Update and draws at once onto a Graphics created for the control, instead
        /// of waiting for a Paint event.
        /// </summary>
        public new void Update()
        {
            Graphics graphics = CreateGraphics();
            DrawControl(graphics);
            if (graphics != null)
            {
                graphics.Dispose();
            }
            return;
        }

        private void ReleaseManagedResources()
        {
        }

        private void Clear(Graphics graphics)
        {
            Color backColor = BackColor;
            graphics.Clear(backColor);
            return;
        }

        private void DrawChannelNumber(Font font, Graphics graphics)
        {
            Brush brush;
            int textHeight;
            StringFormat format;
            RectangleF layout;
            Rectangle bounds;
            string text;
            int channelNumber = m_ChannelNumber;
            text = "Ch. Nr. " + channelNumber.ToString();
            format = new StringFormat(StringFormatFlags.NoWrap);
            format.Alignment = StringAlignment.Center;
            brush = new SolidBrush(ForeColor);
            textHeight = m_TextHeight;
            // Laid out in the rotated frame. Rotated y is the distance from the control's left
            // edge, so with TextHeight 10 the number starts 17 px in, below the description. The
            // width of Height centers the text along the control's full height.
            bounds = new Rectangle(0, textHeight / 2 + textHeight + 2, Height, font.Height);
            layout = bounds;
            graphics.DrawString(text, font, brush, layout, format);
            if (brush != null)
            {
                brush.Dispose();
            }
            return;
        }

        private void DrawChannelDescription(Font font, Graphics graphics)
        {
            Brush brush;
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.Alignment = StringAlignment.Center;
            brush = new SolidBrush(ForeColor);
            RectangleF layout;
            // Description goes first, TextHeight / 2 pixels from the left edge in screen terms;
            // with TextHeight 10 that is 5 px.
            Rectangle bounds = new Rectangle(0, m_TextHeight / 2, Height, font.Height);
            layout = bounds;
            graphics.DrawString(m_Description, font, brush, layout, format);
            if (brush != null)
            {
                brush.Dispose();
            }
            return;
        }

        /// <summary>
        /// Pairs positions and values by index: a position with no matching value gets an empty
        /// label, and values beyond the number of positions are ignored.
        /// </summary>
        private void DrawScaling(Font font, Graphics graphics)
        {
            Brush brush = new SolidBrush(ForeColor);
            Pen pen = new Pen(ForeColor);
            int index = 0;
            foreach (int position in m_YScalingPositions)
            {
                string text = "";
                if (m_YScalingValues.Count > index)
                {
                    float scalingValue = m_YScalingValues[index];
                    text = scalingValue.ToString();
                }
                // Each tick is 3 px long at the right edge, moved down by Offset.
                graphics.DrawLine(pen, Width - 3, Offset + position, Width, Offset + position);
                SizeF textSize = graphics.MeasureString(text, font);
                double width = (float)Width;
                // Right-aligns the value text 4 px left of the edge, with its top at the tick's y.
                graphics.DrawString(text, font, brush, (float)(width - textSize.Width - 4), Offset + position);
                index = index + 1;
            }
            if (pen != null)
            {
                pen.Dispose();
            }
            if (brush != null)
            {
                brush.Dispose();
            }
            return;
        }

        /// <summary>
        /// Order matters: the scaling is drawn while the Graphics is still unrotated, and only then
        /// is the transform changed for the vertical text. The transform stays on the Graphics
        /// passed in.
        /// </summary>
        private void DrawControl(Graphics graphics)
        {
            Font scalingFont;
            Font numberFont;
            // Sizes are in pixels: bold TextHeight for the description, one pixel smaller for the
            // number, two smaller for the scale values.
            Font descriptionFont = new Font(m_FontFamily, m_TextHeight, FontStyle.Bold, GraphicsUnit.Pixel);
            numberFont = new Font(m_FontFamily, m_TextHeight - 1f, FontStyle.Regular, GraphicsUnit.Pixel);
            scalingFont = new Font(m_FontFamily, m_TextHeight - 2f, FontStyle.Regular, GraphicsUnit.Pixel);
            Clear(graphics);
            DrawScaling(scalingFont, graphics);
            // Both calls prepend to the transform, so a point (x, y) maps to screen (y, Height -
            // x). Rotated x = 0 sits at the bottom and x = Height at the top, and the text reads
            // bottom to top.
            graphics.RotateTransform(270);
            graphics.TranslateTransform((float)(-Height), 0);
            DrawChannelNumber(numberFont, graphics);
            DrawChannelDescription(descriptionFont, graphics);
            if (numberFont != null)
            {
                numberFont.Dispose();
            }
            if (descriptionFont != null)
            {
                descriptionFont.Dispose();
            }
            if (scalingFont != null)
            {
                scalingFont.Dispose();
            }
            return;
        }

        private void InitializeComponent()
        {
            AutoScaleMode = AutoScaleMode.Font;
            Resize += new System.EventHandler(GViewerPaneLabelResize);
            Paint += new PaintEventHandler(GViewerPaneLabelPaint);
        }

        private void GViewerPaneLabelResize(object sender,System.EventArgs e)
        {
        }

        /// <summary>
        /// Repaints fully on every Paint event, since DrawControl clears to BackColor first.
        /// </summary>
        private void GViewerPaneLabelPaint(object sender,PaintEventArgs e)
        {
            DrawControl(e.Graphics);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// Carries the start and end time of a page shown by the viewer; the parameterless constructor
    /// leaves both at TimeSpan.Zero.
    /// </summary>
    public class PageEventArgs : EventArgs
    {
        private TimeSpan _PageStartTime;
        private TimeSpan _PageEndTime;
		
		public TimeSpan PageStartTime
		{
			get
			{
				return _PageStartTime;
			}
			set
			{
				_PageStartTime = value;
			}
		}
		
		public TimeSpan PageEndTime
		{
			get
			{
				return _PageEndTime;
			}
			set
			{
				_PageEndTime = value;
			}
		}
		
        public PageEventArgs(TimeSpan pageStartTime,TimeSpan pageEndTime)
        {
            PageStartTime = pageStartTime;
            PageEndTime = pageEndTime;
        }

        public PageEventArgs()
        {
        }
    }
}
