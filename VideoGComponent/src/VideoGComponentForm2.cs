/*
 * Makes this form the preview window of a VideoGComponent, registering it on Init and again when
 * shown, passing window messages to the component and fitting the video area to the client size.
 * Both seek bars use a scale of ten steps per second: scrolling either one sets the component's
 * position, and each timer tick reads the position back into both. SetupSeekBar sets that scale
 * from the media length and turns the bars and timer on or off. Closing is refused unless the
 * component is idle, paused or without a device.
 */
using System;
using System.Windows.Forms;

using FendaRel;

namespace VideoGComponent
{
    public partial class VideoGComponentForm2 : GComponentForm
    {
        /// <summary>
        /// Slider steps per second of media, so a bar value of 125 stands for 12.5 seconds.
        /// </summary>
        const double SLIDERSTEPSPERSECOND = 10;
        const int WM_GRAPHNOTIFY = 0x8001;

        public VideoGComponentForm2()
        {
            this.InitializeComponent();
        }

        public override void Init()
        {
            ((VideoGComponent)this.TargetGComponent).SetPreviewWindow(this);
        }

        public virtual void SetupSeekBar(TimeSpan max)
        {
            // For a 60 second length, n = 600 and nLargeStep = 600 >> 9 = 1, so LargeChange is
            // SmallChange + 3 and TickFrequency is max(11, 100) = 100. A zero length gives n = 0,
            // which disables both bars and the timer.
            int n = (int)((max.TotalSeconds * SLIDERSTEPSPERSECOND));
            bool fEnable = (n != 0);
            EnableSeekBarAndTimer(fEnable);

            m_seekBar.Maximum = n;
            int nLargeStep = n >> 9;
            m_seekBar.LargeChange = m_seekBar.SmallChange + nLargeStep + 2;
            m_seekBar.TickFrequency = Math.Max(nLargeStep + 10, 100);

            m_seekBar2.Maximum = n;
            // Uses the track bar's SmallChange, so both bars have the same large step.
            m_seekBar2.LargeChange = m_seekBar.SmallChange + nLargeStep + 2;
        }

        protected override void WndProc(ref Message m)
        {
            // The graph event is handled first, then every message, this one included, goes to the
            // owner notification and the base handler.
            if (m.Msg == WM_GRAPHNOTIFY)
            {
                ((VideoGComponent)this.TargetGComponent).HandleGraphEventOnPreviewWindow();
            }
            ((VideoGComponent)this.TargetGComponent).NotifyOwnerOfVideoControlMessage(ref m);
            base.WndProc(ref m);
        }

        public void EnableSeekBarAndTimer(bool enable)
        {
            m_timer.Enabled = enable;
            // While recording both bars stay disabled whatever is requested, but the timer
            // still follows the enable flag.
            if (this.TargetGComponent.OperationMode == OperationModes.RecordRunning)
            {
                m_seekBar.Enabled = false;
                m_seekBar2.Enabled = false;
            }
            else
            {
                m_seekBar.Enabled = enable;
                m_seekBar2.Enabled = enable;
            }
        }

        private void VideoGComponentForm2_Shown(object sender, EventArgs e)
        {
            ((VideoGComponent)this.TargetGComponent).SetPreviewWindow(this);
        }

        private void VideoGComponentForm2_Resize(object sender, EventArgs e)
        {
            resizeVideoWindow();
        }

        private void VideoGComponentForm2_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // Any mode not listed, such as playing or recording, cancels the close.
            switch (this.TargetGComponent.OperationMode)
            {
                case OperationModes.Idle:
                case OperationModes.PlayPausedEndOfSource:
                case OperationModes.PlayPaused:
                case OperationModes.NoDevice:
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }

        private void resizeVideoWindow()
        {
            VideoGComponent vComponent = (VideoGComponent)this.TargetGComponent;
            vComponent.SetVideoControlPosInPreviewWindow(0, 0, this.ClientSize.Width, this.ClientSize.Height);
        }

        private void m_seekBar_Scroll(object sender, EventArgs e)
        {
            VideoGComponent mmComponent = (VideoGComponent)this.TargetGComponent;
            // A bar value of 125 becomes 12.5 seconds.
            TimeSpan position = TimeSpan.FromSeconds(m_seekBar.Value / SLIDERSTEPSPERSECOND);
            mmComponent.SetPosition(position);
            mmComponent.VideoPositionChanged(position);
        }

        private void m_seekBar2_Scroll(object sender, ScrollEventArgs e)
        {
            VideoGComponent myVideoComponent = (VideoGComponent)this.TargetGComponent;
            TimeSpan position = TimeSpan.FromSeconds((m_seekBar2.Value / SLIDERSTEPSPERSECOND));
            myVideoComponent.SetPosition(position);
            // While dragging the thumb and at the end of a scroll only the position is set. Other
            // scroll types, such as clicks or arrow steps, also raise VideoPositionChanged.
            if ((e.Type != ScrollEventType.ThumbTrack) && (e.Type != ScrollEventType.EndScroll))
            {
                myVideoComponent.VideoPositionChanged(position);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            VideoGComponent  myVideoComponent = (VideoGComponent)this.TargetGComponent;
            TimeSpan position = myVideoComponent.GetPosition();
            // Truncates to tenths of a second, so 3.47 seconds becomes 34.
            int pos = (int)(position.TotalSeconds * SLIDERSTEPSPERSECOND);
            m_seekBar.Value = pos;
            m_seekBar2.Value = pos;
        }

    }
}
