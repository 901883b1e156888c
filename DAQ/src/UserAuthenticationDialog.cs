using System;
using System.Drawing;
using System.Windows.Forms;

namespace DAQ
{
	/// <summary>
	/// Asks for the administrator password; OK only with the right one. The password can be
	/// changed from here.
	/// </summary>
	public class UserAuthenticationDialog : Form
	{
		private ResourceController m_ResourceController;

		private TextBox m_PasswordTextBox;
		private Button m_OKButton;
		private Button m_CancelButton;
		private Button m_ChangePasswordButton;

		public UserAuthenticationDialog()
		{
			m_ResourceController = ApplicationConfigurator.GetMessageResourceController();
			InitializeComponent();
		}

		/// <summary>
		/// Return also lands here, because OK is the AcceptButton. The button has no DialogResult
		/// of its own, so a wrong password keeps the dialog open.
		/// </summary>
		private void m_OKButton_Click(object sender, EventArgs e)
		{
			if (PasswordChecker.Check(m_PasswordTextBox.Text, true))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				MessageBox.Show(m_ResourceController.GetStringResource("InvalidPassword"), "Invalid Password", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				m_PasswordTextBox.Text = "";
				m_PasswordTextBox.Focus();
			}
		}

		private void m_ChangePasswordButton_Click(object sender, EventArgs e)
		{
			using (ChangePasswordDialog changePasswordDialog = new ChangePasswordDialog())
			{
				// Changing the password does not authenticate. The password still has to be
				// entered here afterwards.
				changePasswordDialog.ShowDialog(this);
			}
		}

		private void InitializeComponent()
		{
			Label label1 = new Label();
			m_PasswordTextBox = new TextBox();
			m_OKButton = new Button();
			m_CancelButton = new Button();
			m_ChangePasswordButton = new Button();
			SuspendLayout();

			label1.AutoSize = true;
			label1.Location = new Point(12, 15);
			label1.Text = "Administrator Password:";

			m_PasswordTextBox.Location = new Point(140, 12);
			m_PasswordTextBox.Name = "m_PasswordTextBox";
			m_PasswordTextBox.Size = new Size(140, 20);
			m_PasswordTextBox.TabIndex = 0;
			m_PasswordTextBox.UseSystemPasswordChar = true;

			m_ChangePasswordButton.Location = new Point(12, 48);
			m_ChangePasswordButton.Name = "m_ChangePasswordButton";
			m_ChangePasswordButton.Size = new Size(110, 23);
			m_ChangePasswordButton.TabIndex = 3;
			m_ChangePasswordButton.Text = "Change Password...";
			m_ChangePasswordButton.Click += m_ChangePasswordButton_Click;

			m_OKButton.Location = new Point(128, 48);
			m_OKButton.Name = "m_OKButton";
			m_OKButton.Size = new Size(75, 23);
			m_OKButton.TabIndex = 1;
			m_OKButton.Text = "OK";
			m_OKButton.Click += m_OKButton_Click;

			m_CancelButton.DialogResult = DialogResult.Cancel;
			m_CancelButton.Location = new Point(205, 48);
			m_CancelButton.Name = "m_CancelButton";
			m_CancelButton.Size = new Size(75, 23);
			m_CancelButton.TabIndex = 2;
			m_CancelButton.Text = "Cancel";

			AcceptButton = m_OKButton;
			CancelButton = m_CancelButton;
			ClientSize = new Size(292, 83);
			Controls.Add(label1);
			Controls.Add(m_PasswordTextBox);
			Controls.Add(m_ChangePasswordButton);
			Controls.Add(m_OKButton);
			Controls.Add(m_CancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "UserAuthenticationDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Administrator Mode";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
