using System;
using System.Windows.Forms;

namespace DAQ
{
	public partial class ChangePasswordDialog
	{
		/// <summary>
		/// Return commits the old password: a right one opens the new-password boxes.
		/// </summary>
		private void m_OldPasswordTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Handling the key keeps the Return character out of the text box.
				e.Handled = true;
				if (PasswordChecker.Check(m_OldPasswordTextBox.Text, true))
				{
					m_OldPasswordTextBox.Enabled = false;
					m_NewPasswordTextBox.Enabled = true;
					m_RetypeNewPasswordTextBox.Enabled = true;
					m_NewPasswordTextBox.Focus();
				}
				else
				{
					MessageBox.Show(m_ResourceController.GetStringResource("InvalidPassword"), "Invalid Password", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					// A wrong password is cleared, and the new-password boxes stay disabled.
					m_OldPasswordTextBox.Text = "";
				}
			}
		}

		private void m_OKButton_Click(object sender, EventArgs e)
		{
			PasswordChecker.ChangePassword(m_NewPasswordTextBox.Text);
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
