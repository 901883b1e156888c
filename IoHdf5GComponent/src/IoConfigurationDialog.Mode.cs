using System;
using FendaRel;

namespace IoHdf5GComponent {
  public partial class IoConfigurationDialog {
    /// <summary>
    /// On show, the mandatory-field checkboxes take the stored flags; an administrator gets the
    /// checkboxes to choose them, every other role the red labels of the fields to fill in.
    /// </summary>
    void IoConfigurationDialog_VisibleChanged(object sender, EventArgs e) {
      if (!Visible)
        return;
      IoConfiguration c = m_IoGComponent.GetConfiguration() as IoConfiguration;
      m_LastNameCheckBox.Checked = c.MandatoryFieldsConfiguration.LastNameMandatory;
      m_FirstNameCheckBox.Checked = c.MandatoryFieldsConfiguration.FirstNameMandatory;
      m_DayOfBirthCheckBox.Checked = c.MandatoryFieldsConfiguration.DayOfBirthMandatory;
      m_SessionCheckBox.Checked = c.MandatoryFieldsConfiguration.SessionMandatory;

      if (m_IoGComponent.UserRole == UserRoles.Administrator)
        SetAdministratorMode();
      else
        SetUserMode();
    }
  }
}
