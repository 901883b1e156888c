using System;
using FendaRel;

namespace GBSAmp
{
    public partial class DigitalIOConfigurationDialog
    {
        /// <summary>
        /// A user sees the settings; other roles may change them.
        /// </summary>
        private void DigitalIOConfigurationDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                if (m_GBSAmpComponent.UserRole == UserRoles.User)
                    DisableAllItems();
                else
                    EnableAllItems();
            }
        }
    }
}
