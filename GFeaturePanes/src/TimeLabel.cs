/*
 * TimeLabel is a small user control that shows either given text or a whole number of seconds
 * formatted as a TimeSpan. LabelManager creates these labels and keeps each one in its list. It
 * adds each label to the viewer pane's controls, right-aligned at a given x.
 */
using FendaRel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GFeaturePanes
{
    public  partial class TimeLabel : UserControl 
    {
        Pen m_BlackPen;

        public TimeLabel()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the Resize and Paint handlers attach to a control
            // that is already built.
            InitializeEvents();
        }

        public virtual void Seconds(int seconds)
        {
            TimeSpan t = new TimeSpan();
            t = TimeSpan.FromSeconds(seconds);
            // TimeSpan formats as hours, minutes and seconds, with days added when present. For
            // example, 3725 seconds gives "01:02:05".
            label1.Text = t.ToString();
        }

        public virtual void Text(string text)
        {
            label1.Text = text;
        }
    }

    public class LabelManager : IDisposable
    {
        protected GViewerPane m_ViewerPane;
        protected List<TimeLabel> m_TimeLabels;

        public LabelManager(GViewerPane viewerPane)
        {
            m_ViewerPane = viewerPane;
            m_TimeLabels = new List<TimeLabel>();
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public TimeLabel generateLabel(int position)
        {
            int translatedPosition;
            TimeLabel timeLabel;
            // The position is shifted by the pane's XOffset before it is used as a control
            // coordinate.
            translatedPosition = (m_ViewerPane).XOffset + position;
            timeLabel = new TimeLabel();
            // A new label starts by showing zero seconds, "00:00:00".
            timeLabel.Seconds(0);
            timeLabel.BackColor = (m_ViewerPane).BackColor;
            m_TimeLabels.Add(timeLabel);
            (m_ViewerPane).Controls.Add(timeLabel);
            // The left edge is set so that the label's last pixel column lands on the translated
            // position. For example, a width of 208 at position 500 gives x 293, covering columns
            // 293 to 500.
            timeLabel.SetBounds(translatedPosition - timeLabel.Width + 1, 0, timeLabel.Width, timeLabel.Height);
            timeLabel.SetBounds(translatedPosition - timeLabel.Width + 1, 0, timeLabel.Width, timeLabel.Height);
            return timeLabel;
        }
    }
}
