/*
 * Shows seven labels in three stacked panels: three small labels on top, one large in the middle
 * and three small at the bottom, all rescaled together from a single height. Every text setter,
 * and the color setter, calls SetSize with the current height. SetSize sets the width to one and a
 * half times the height, then recomputes the panel heights, then the fonts, then the label
 * positions. Fonts are derived from the new panel heights, and positions from the label sizes
 * those fonts produce, so the three steps must run in that order.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Alsabex.CustomControls
{
    /// <summary>
    /// <para>
    /// Custom User Control.
    /// A digital display control with 7 labels. Three of the labels are 50% of the size, like the tops text of a HRM.
    /// One labels is full size, like the HR display of a HRM. And there are 3 more of the small size at the bottom.
    /// Labels have 3 different X-align: Left, Middle, Right and 
    /// three different Y-align: Top, Middle, Bottom.
    /// This control is not NOT meant to be resized, use SetSize() to resize, but use the property of Height and Width to
    /// get the current size of the control.
    /// </para>
    /// </summary>
    public partial class DigitalDisplayControl : UserControl
    {
        /// <summary>
        /// Ratio of the small panel height to the large one; with 0.5 the control height splits as
        /// small + large + small = 0.5 + 1 + 0.5 of the large panel height.
        /// </summary>
        float SmallLargeFactor = 0.5f;

        public string TopLeftText
        {
            get { return this.TopLeftLabel.Text; }
            set
            {
                this.TopLeftLabel.Text = value;
                // The labels are AutoSize, so new text changes their width; the full layout is
                // rerun so they stay centered or right-aligned.
                this.SetSize(this.Height);
            }
        }

        public string TopRightText
        {
            get { return this.TopRightLabel.Text; }
            set
            {
                this.TopRightLabel.Text = value;
                this.SetSize(this.Height);
            }
        }

        public string TopMiddleText
        {
            get { return this.TopMiddleLabel.Text; }
            set
            {
                this.TopMiddleLabel.Text = value;
                this.SetSize(this.Height);
            }
        }

        public string MiddleText
        {
            get { return this.MiddleLabel.Text; }
            set
            {
                this.MiddleLabel.Text = value;
                this.SetSize(this.Height);
            }
        }

        public string BottomLeftText
        {
            get { return this.BottomLeftLabel.Text; }
            set
            {
                this.BottomLeftLabel.Text = value;
                this.SetSize(this.Height);
            }
        }

        public string BottomRightText
        {
            get { return this.BottomRightLabel.Text; }
            set
            {
                this.BottomRightLabel.Text = value;
                this.SetSize(this.Height);
            }
        }

        public string BottomMiddleText
        {
            get { return this.BottomMiddleLabel.Text; }
            set
            {
                this.BottomMiddleLabel.Text = value;
                this.SetSize(this.Height);
            }
        }

        public Color MiddleTextColor {
            set
            {
                this.MiddleLabel.ForeColor= value;
                this.SetSize(this.Height);
            }
        }
        
        public DigitalDisplayControl()
        {
            InitializeComponent();

            // Clears the sample texts set by InitializeComponent. No layout runs here, so the
            // designer's positions stay until SetSize or a setter is called.
            this.TopLeftLabel.Text     = string.Empty;
            this.TopRightLabel.Text    = string.Empty;
            this.TopMiddleLabel.Text   = string.Empty;
            this.MiddleLabel.Text      = string.Empty;
            this.BottomLeftLabel.Text  = string.Empty;
            this.BottomRightLabel.Text = string.Empty;
            this.BottomMiddleLabel.Text= string.Empty;
        }

        public int CalculateWidth(int height)
        { 
            // Only the width calculation is capped; height 200 gives (120 * 3) / 2 = 180, and
            // height 61 gives 183 / 2 = 91 by integer division.
            if (height > this.MaximumSize.Height)
            {
                height = this.MaximumSize.Height;
            }

            return (height * 3) / 2;
        }

        public void SetSize(int height)
        {
            this.Height = height;
            this.Width = this.CalculateWidth(height);

            this.SetPanelBounds();
            this.SetLabelFont();
            this.SetLabelLocation();
        }

        private void SetPanelBounds()
        {
            // how big we need the three Y-Panels to be
            int largePanelHeight = (int)(this.Height / (2 * SmallLargeFactor + 1));
            // With factor 0.5 the divisor is 2, so a height of 120 gives a large panel of 60 and
            // small panels of 30, placed at Y = 0, 31 and 92.
            int smallPanelHeight =  (int)(largePanelHeight * SmallLargeFactor);

            // set Top-Panel
            TopPanel.Height = smallPanelHeight;
            TopPanel.Location = new Point(0, 0);

            // set Middle-Panel
            MiddlePanel.Height = largePanelHeight;
            MiddlePanel.Location = new Point(0, smallPanelHeight + 1);

            // set Bottom-Panel
            BottomPanel.Height = smallPanelHeight;
            BottomPanel.Location = new Point(0, largePanelHeight + smallPanelHeight + 2);
        }

        private void SetLabelLocation()
        {
          // This value is a Y offset that centers the label vertically in the top panel; the
          // bottom labels reuse it because both small panels have the same height and positions
          // are relative to each panel.
          var iTopLabelLocX = (TopPanel.Height-this.TopLeftLabel.Height)/2;
          this.TopLeftLabel.Location = new Point(0, iTopLabelLocX);
          this.TopMiddleLabel.Location = new Point(this.Width/2 - this.TopMiddleLabel.Width/2 , iTopLabelLocX);
          this.TopRightLabel.Location = new Point(this.Width - this.TopRightLabel.Width, iTopLabelLocX);

          this.BottomLeftLabel.Location = new Point(0, iTopLabelLocX);
          this.BottomMiddleLabel.Location = new Point(this.Width / 2 - this.BottomMiddleLabel.Width / 2, iTopLabelLocX);
          this.BottomRightLabel.Location = new Point(this.Width - this.BottomRightLabel.Width, iTopLabelLocX);

          // The label is centered, then nudged down by one fifteenth of its height; for a panel of
          // 60 and a label of 45 that gives Y = 7 + 3 = 10.
          this.MiddleLabel.Location = new Point(this.Width/2 - this.MiddleLabel.Width/2, (this.MiddlePanel.Height - this.MiddleLabel.Height) / 2+ this.MiddleLabel.Height/15);
        }

        private void SetLabelFont()
        {
            // This is the panel height minus its half rounded down, so 30 gives 15 and 31 gives
            // 16; the middle font is three quarters of its panel, so 60 gives 45. Pixel heights
            // are used as point sizes.
            var iTopFontSize = TopPanel.Height - TopPanel.Height/2;
            var iMiddleFontSize = MiddlePanel.Height - MiddlePanel.Height/4;

            // One Font instance is shared by all six small labels.
            Font TopFont  = new Font("Microsoft Sans Serif", iTopFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Font MidFont = new Font("Microsoft Sans Serif", iMiddleFontSize, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

            TopLeftLabel.Font   = TopFont;
            TopRightLabel.Font  = TopFont;
            TopMiddleLabel.Font = TopFont;

            BottomLeftLabel.Font   = TopFont;
            BottomRightLabel.Font  = TopFont;
            BottomMiddleLabel.Font = TopFont;

            MiddleLabel.Font    = MidFont;
        }
    }
}
