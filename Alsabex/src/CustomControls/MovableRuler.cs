/*
 * A Windows Forms control the user drags sideways with the left mouse button, kept between
 * MinXPosition and MaxXPosition minus its own width. It raises OnRulerMove on each drag step and
 * OnRulerMovedEnd on release. Its look is a gradient bitmap rebuilt on every resize and drawn in
 * OnPaint, with background painting suppressed. XPosition and the MoveTo methods set Left
 * directly, without clamping and without raising either event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Alsabex.CustomControls {
    /// <summary>
    /// Receives the ruler's Left, in the parent's coordinates.
    /// </summary>
    public delegate void RulerMoveDelegate(int xCoordinate);

    public class MovableRuler : UserControl {
        public event RulerMoveDelegate OnRulerMove;
        public event RulerMoveDelegate OnRulerMovedEnd;

        private int m_MinXPosition;
        private int m_MaxXPosition;
        private bool m_DoMove;
        /// <summary>
        /// X inside the control where the left button was pressed, so the grab point stays under
        /// the cursor while dragging.
        /// </summary>
        private int m_XOffset;
        /// <summary>
        /// Kept equal to Left after each drag step or SetXPosition call.
        /// </summary>
        private int m_XPosition;

        private System.ComponentModel.Container components;

        private Bitmap m_Bitmap;

        public int MinXPosition { get { return m_MinXPosition; } set { m_MinXPosition = value; } }
        public int MaxXPosition { get { return m_MaxXPosition; } set { m_MaxXPosition = value; } }

        public int XPosition { get { return m_XPosition; } set { SetXPosition(value); } }
        //
        // Ctors
        //

        public MovableRuler() {
            InitializeComponent();

            Cursor = Cursors.Hand;
            this.BackColor = Color.DarkOrange;
            this.BringToFront();
        }

        //
        // Methods
        //

        public virtual void MoveToMinXPosition() {
            this.SetXPosition(this.MinXPosition);
        }

        public virtual void MoveToMaxXPosition() {
            // Subtracting Width puts the right edge at MaxXPosition, the same limit the drag uses.
            this.SetXPosition(this.MaxXPosition - this.Width);
        }

        //
        // Miscelaneous
        //

        protected override void Dispose(bool disposing) {
            try {
                if (disposing) {
                    if (components != null) components.Dispose();
                }
            } finally {
                base.Dispose(disposing);
            }
        }

        //
        // Helper methods
        //

        protected virtual Bitmap GetRulerBitmap() {
            Graphics g;

            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            g = Graphics.FromImage(bitmap);
            //
            // Draw body
            //
            Rectangle rectLeft = new Rectangle(0, 0, this.Width / 2, this.Height);
            // This rectangle reaches past the bitmap's right edge and is clipped there, so it
            // covers exactly the right half.
            Rectangle rectRight = new Rectangle(this.Width / 2, 0, this.Width, this.Height);

            // Both brushes span the full width, so each half shows only half its gradient: the
            // edges are BackColor and the halves meet at the midpoint of the blend toward
            // LightYellow.
            LinearGradientBrush bodyBrushLeft = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height), this.BackColor, System.Drawing.Color.LightYellow, LinearGradientMode.Horizontal);
            LinearGradientBrush bodyBrushRight = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height), System.Drawing.Color.LightYellow, this.BackColor, LinearGradientMode.Horizontal);
            g.FillRectangle(bodyBrushLeft, rectLeft);
            g.FillRectangle(bodyBrushRight, rectRight);

            return bitmap;
        }

        //
        // Event overrides
        //

        protected override void OnMouseDown(MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                Cursor = Cursors.VSplit;
                m_DoMove = true;
                m_XOffset = e.Location.X;
            } else {
                m_DoMove = false;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            if (m_DoMove) {
                // e.X is relative to the control, so the new Left is the old Left plus the mouse's
                // shift from the grab point; Left 100, grabbed at 5, mouse at 12 gives 107.
                int global_Xpos = this.Left - m_XOffset;
                int xNewPos = e.X + global_Xpos;
                if (xNewPos < this.MinXPosition) {
                    this.Left = this.MinXPosition;
                } else if (xNewPos > (this.MaxXPosition - this.Width)) {
                    this.Left = (this.MaxXPosition - this.Width);
                } else {
                    this.Left = xNewPos;
                }
                m_XPosition = this.Left;
                // Listeners get the clamped position, never the raw mouse position.
                if (OnRulerMove != null) OnRulerMove(this.Left);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            Cursor = Cursors.Hand;
            m_DoMove = false;
            // Raised on release of any button, even when no drag took place.
            if (OnRulerMovedEnd != null) OnRulerMovedEnd(this.Left);
        }

        protected override void OnPaint(PaintEventArgs e) {
            // No bitmap exists until a resize with a positive size, so nothing is drawn before
            // then.
            if (m_Bitmap == null) return;
            Point tmp = new Point(0, 0);
            e.Graphics.DrawImageUnscaled(m_Bitmap, tmp);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent) {
            //
            // Nothing here!
            //
        }

        protected override void OnResize(EventArgs e) {
            // A Bitmap cannot have a zero width or height, so smaller sizes are skipped and the
            // old bitmap is kept.
            if (this.Width >= 1 && this.Height >= 1) {
                base.OnResize(e);
                Graphics g = this.CreateGraphics();
                m_Bitmap = GetRulerBitmap();
                Point tmp = new Point(0, 0);
                g.DrawImageUnscaled(m_Bitmap, tmp);
                this.BringToFront();
            }
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MovableRuler";
            this.ResumeLayout(false);
        }

        private void SetXPosition(int xPosition) {
            m_XPosition = xPosition;
            this.Left = xPosition;
        }
    }
}
