/*
 * Makes a DateTimePicker keep its own background color and paint it itself. While enabled it
 * handles WM_ERASEBKGND by filling the client area; when disabled, painting is left to the base
 * control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Alsabex.Utils
{
    public class DateTimePickerExtended : DateTimePicker
    {
        /// <summary>
        /// Returned by the getter until BackColor is set, so the control reports red by default.
        /// </summary>
        private Color _BackColor = Color.Red;

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override Color BackColor
        {
            get
            {
                return _BackColor;
            }

            set
            {
                _BackColor = value;
                base.BackColor = value;
                // Forces a repaint so the erase message runs again with the new color.
                this.Invalidate();
            }
        }

        public DateTimePickerExtended()
        {
        }

        protected override void WndProc(ref Message m)
        {
            // A handled message is not passed on to the base, so the default erase cannot paint
            // over the fill; the device context comes from WParam.
            if (m.Msg == 0x0014 && this.Enabled) // WM_ERASEBKGND
            {
                SolidBrush aBackgroundColor = new SolidBrush(_BackColor);
                using (var g = Graphics.FromHdc(m.WParam))
                {
                    g.FillRectangle(aBackgroundColor, this.ClientRectangle);
                }
                aBackgroundColor.Dispose();
            }
            else
                base.WndProc(ref m);
        }
    }
}
