using System;
using FendaRel;

namespace GBSAmp
{
    public partial class GBSAmpConfigurationDialog
    {
        /// <summary>
        /// A user sees the settings; other roles may change them.
        /// </summary>
        private void GBSAmpConfigurationDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                if (m_GBSAmp.UserRole == UserRoles.User)
                    DisableAllItems();
                else
                    EnableAllItems();
            }
        }
    }
}
