using FendaRel;

namespace DAQ
{
    internal partial class DaqMainMenuToolStrip
    {
        /// <summary>
        /// Stores the role; the Mode menu marks the role in force.
        /// </summary>
        private void SetUserRole(UserRoles userRole)
        {
            m_UserRole = userRole;
            // A role other than User or Administrator leaves both items unchecked.
            m_UserModeToolStripMenuItem.Checked = (userRole == UserRoles.User);
            m_AdministratorModeToolStripMenuItem.Checked = (userRole == UserRoles.Administrator);
        }

        protected void raise_UserRoleChanged(UserRoles newUserRole)
        {
            // The local copy keeps the null check and the call on the same delegate, even if the
            // last handler unsubscribes in between.
            UserRoleChangedDelegate handler = UserRoleChanged;
            if (handler != null)
            {
                handler(newUserRole);
            }
        }
    }
}
