/*
 * Shows a fixed-size dialog with three masked password boxes and OK/Cancel buttons, and steps the
 * user through it with the Return key. The new-password box, the retype box and OK all start
 * disabled. Pressing Return in the new box runs a format check and then moves focus to the retype
 * box. Pressing Return in the retype box compares the two entries and enables OK only when they
 * match exactly. Prompt texts come from a resource controller fetched at construction, and Cancel
 * closes the form with a Cancel result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using DAQ;

namespace DAQ
{
	/// <summary>
	/// Dialog for changing the application password.
	/// </summary>
	public partial class ChangePasswordDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Source of the localized prompt texts; it is assigned before InitializeComponent so the
		/// handlers can always use it.
		/// </summary>
		private ResourceController m_ResourceController;

		private System.Windows.Forms.Button m_CancelButton;
		private System.Windows.Forms.Button m_OKButton;
		private System.Windows.Forms.TextBox m_OldPasswordTextBox;
		private System.Windows.Forms.TextBox m_NewPasswordTextBox;
		private System.Windows.Forms.TextBox m_RetypeNewPasswordTextBox;
	
		private System.ComponentModel.Container components = null;

		public ChangePasswordDialog()
		{
			try
			{
				m_ResourceController = ApplicationConfigurator.GetMessageResourceController();
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			
				m_NewPasswordTextBox.Enabled = false;
				m_RetypeNewPasswordTextBox.Enabled = false;
				m_OKButton.Enabled = false;
			}
			catch
			{
				// If setup throws, whatever the form has built so far is released before the
				// exception is rethrown.
				base.Dispose(true);
				throw;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			// The finally block makes base disposal run even when disposing the components throws.
			if (disposing)
				try { CleanUpManagedResources(); }
				finally { base.Dispose(true); }
			else
				base.Dispose(false);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		private void CleanUpManagedResources()
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}

				
		private void VerifyNewPasswordFormat()
		{
			if (m_NewPasswordTextBox.Text == null)
			{
				MessageBox.Show(m_ResourceController.GetStringResource("InvalidPassword"), "Invalid Password", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			m_RetypeNewPasswordTextBox.Focus();
		}

		private void VerifyNewPassword()
		{
			// The comparison is ordinal and case-sensitive. On a mismatch only the retype box is
			// cleared and OK is left as it was.
			if (!m_NewPasswordTextBox.Text.Equals(m_RetypeNewPasswordTextBox.Text))
			{
				MessageBox.Show(m_ResourceController.GetStringResource("PasswordNotMatch"), "Wrong Password", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				m_RetypeNewPasswordTextBox.Text = "";
			}
			else
				m_OKButton.Enabled = true;

		}


		private void m_CancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void m_OldPasswordTextBox_Leave(object sender, System.EventArgs e)
		{
			
		}

		private void m_NewPasswordTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Return arrives as '\r'. Marking it handled stops the single-line box from processing
			// the key itself.
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				VerifyNewPasswordFormat();
			}
		}

		private void m_RetypeNewPasswordTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				VerifyNewPassword();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout; label4 tells the user that Return commits each entry.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_CancelButton = new System.Windows.Forms.Button();
			this.m_OKButton = new System.Windows.Forms.Button();
			this.m_OldPasswordTextBox = new System.Windows.Forms.TextBox();
			this.m_NewPasswordTextBox = new System.Windows.Forms.TextBox();
			this.m_RetypeNewPasswordTextBox = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label label1;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label3;
			System.Windows.Forms.Label label4;
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// label1
			//
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(36, 13);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(75, 13);
			label1.TabIndex = 0;
			label1.Text = "Old Password:";

			// label2
			//
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(36, 54);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(81, 13);
			label2.TabIndex = 5;
			label2.Text = "New Password:";

			// label3
			//
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(36, 76);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(116, 13);
			label3.TabIndex = 0;
			label3.Text = "Retype new Password:";

			// label4
			//
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(36, 26);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(116, 13);
			label4.TabIndex = 7;
			label4.Text = "(press return to commit)";
			// 
			// m_CancelButton
			// 
			this.m_CancelButton.Location = new System.Drawing.Point(163, 109);
			this.m_CancelButton.Name = "m_CancelButton";
			this.m_CancelButton.Size = new System.Drawing.Size(77, 23);
			this.m_CancelButton.TabIndex = 5;
			this.m_CancelButton.Text = "Cancel";
			this.m_CancelButton.UseVisualStyleBackColor = true;
			this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
			// 
			// m_OKButton
			// 
			this.m_OKButton.Location = new System.Drawing.Point(244, 109);
			this.m_OKButton.Name = "m_OKButton";
			this.m_OKButton.Size = new System.Drawing.Size(77, 23);
			this.m_OKButton.TabIndex = 4;
			this.m_OKButton.Text = "OK";
			this.m_OKButton.UseVisualStyleBackColor = true;
			this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
			// 
			// m_OldPasswordTextBox
			// 
			this.m_OldPasswordTextBox.Location = new System.Drawing.Point(158, 9);
			this.m_OldPasswordTextBox.Name = "m_OldPasswordTextBox";
			this.m_OldPasswordTextBox.Size = new System.Drawing.Size(122, 20);
			this.m_OldPasswordTextBox.TabIndex = 1;
			this.m_OldPasswordTextBox.UseSystemPasswordChar = true;
			this.m_OldPasswordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_OldPasswordTextBox_KeyPress);
			this.m_OldPasswordTextBox.Leave += new System.EventHandler(this.m_OldPasswordTextBox_Leave);
			// 
			// m_NewPasswordTextBox
			// 
			this.m_NewPasswordTextBox.Location = new System.Drawing.Point(158, 51);
			this.m_NewPasswordTextBox.Name = "m_NewPasswordTextBox";
			this.m_NewPasswordTextBox.Size = new System.Drawing.Size(122, 20);
			this.m_NewPasswordTextBox.TabIndex = 2;
			this.m_NewPasswordTextBox.UseSystemPasswordChar = true;
			this.m_NewPasswordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_NewPasswordTextBox_KeyPress);
			// 
			// m_RetypeNewPasswordTextBox
			// 
			this.m_RetypeNewPasswordTextBox.Location = new System.Drawing.Point(158, 73);
			this.m_RetypeNewPasswordTextBox.Name = "m_RetypeNewPasswordTextBox";
			this.m_RetypeNewPasswordTextBox.Size = new System.Drawing.Size(122, 20);
			this.m_RetypeNewPasswordTextBox.TabIndex = 3;
			this.m_RetypeNewPasswordTextBox.UseSystemPasswordChar = true;
			this.m_RetypeNewPasswordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_RetypeNewPasswordTextBox_KeyPress);
			// 
			// ChangePasswordDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(333, 139);
			this.Controls.Add(label4);
			this.Controls.Add(this.m_RetypeNewPasswordTextBox);
			this.Controls.Add(this.m_NewPasswordTextBox);
			this.Controls.Add(this.m_OldPasswordTextBox);
			this.Controls.Add(label3);
			this.Controls.Add(label2);
			this.Controls.Add(label1);
			this.Controls.Add(this.m_CancelButton);
			this.Controls.Add(this.m_OKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ChangePasswordDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Change Password";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
