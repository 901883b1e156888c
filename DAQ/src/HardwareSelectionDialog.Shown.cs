using System;
using FendaRel;

namespace DAQ
{
    public partial class HardwareSelectionDialog
    {
        /// <summary>
        /// Scans the devices each time the dialog opens. A user may look but not change the
        /// selection.
        /// </summary>
        private void HardwareSelectionDialog_Shown(object sender, EventArgs e)
        {
            CollectDevices();
            UpdateTreeView(AvailableHardwareTreeView, m_AvailableDeviceList);
            UpdateTreeView(SelectedHardwareTreeView, m_SelectedDeviceList);

            if (m_UserRole == UserRoles.User)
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
