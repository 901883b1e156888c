using System;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
    public partial class KeyboardMarkerDialog
    {
        /// <summary>
        /// A marker key is one letter or digit.
        /// </summary>
        private void KeyTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !(Char.IsLetterOrDigit(e.KeyChar) || Char.IsControl(e.KeyChar));
        }

        /// <summary>
        /// Only an administrator may change the marker definitions; a user sees them.
        /// </summary>
        private void KeyboardMarkerDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                if (TargetGComponent.UserRole == UserRoles.User)
                {
                    DisableAllItems();
                }
                else
                {
                    EnableAllItems();
                }
            }
        }
    }
}
