/*
 * A fixed-size About window. InitializeComponent builds a logo picture, a link label, two group
 * boxes of labels and a Close button, and wires the click and load handlers. The constructor then
 * replaces the design-time text of the runtime version label with the version reported by the
 * running runtime. The dialog closes through its Close button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DAQ
{
	/// <summary>
	/// Zusammenfassung für AboutDialog.
	/// </summary>
	public partial class AboutDialog : Form
	{
		private PictureBox m_PictureBox;
		private LinkLabel m_LinkLabel;
		private GroupBox m_VersionInfoGroupBox;
		private GroupBox m_AckGroupBox;
		private Label m_DotNetRuntimeVersionLabel;
		private Label m_VersionLabel;
		private Label m_TibutesLabel;
		private Label m_AlgLibLabel;
		private Label m_FidLibLabel;
		private Label m_DirectShowLibLabel;
		private Button m_CloseButton;
		private Label label1;
		private Label label2;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run before the label assignment, because it is what creates
		/// m_DotNetRuntimeVersionLabel; reversing the two steps would dereference a null field.
		/// </summary>
		public AboutDialog()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// set .NET Framework Runtime version
			m_DotNetRuntimeVersionLabel.Text = MakeDotNetRuntimeVersionString();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            // Managed components are released only on explicit disposal; on the finalizer path
            // (disposing false) the call just goes on to the base form.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Environment.Version is the version of the executing runtime, so the text can differ from
		/// the designer's placeholder; for example, Version 4.0.30319.42000 yields ".NET Runtime
		/// Version 4.0.30319.42000".
		/// </summary>
		private string MakeDotNetRuntimeVersionString()
		{
			System.Version v = System.Environment.Version;
			return ".NET Runtime Version " + v.ToString();
		}


		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.m_LinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_VersionInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.m_VersionLabel = new System.Windows.Forms.Label();
            this.m_DotNetRuntimeVersionLabel = new System.Windows.Forms.Label();
            this.m_AckGroupBox = new System.Windows.Forms.GroupBox();
            this.m_DirectShowLibLabel = new System.Windows.Forms.Label();
            this.m_AlgLibLabel = new System.Windows.Forms.Label();
            this.m_FidLibLabel = new System.Windows.Forms.Label();
            this.m_TibutesLabel = new System.Windows.Forms.Label();
            this.m_CloseButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            this.m_VersionInfoGroupBox.SuspendLayout();
            this.m_AckGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_PictureBox
            // 
            this.m_PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("m_PictureBox.Image")));
            this.m_PictureBox.InitialImage = ((System.Drawing.Image)(resources.GetObject("m_PictureBox.InitialImage")));
            this.m_PictureBox.Location = new System.Drawing.Point(86, 25);
            this.m_PictureBox.Name = "m_PictureBox";
            this.m_PictureBox.Size = new System.Drawing.Size(182, 50);
            this.m_PictureBox.TabIndex = 0;
            this.m_PictureBox.TabStop = false;
            // 
            // m_LinkLabel
            // 
            this.m_LinkLabel.AutoSize = true;
            this.m_LinkLabel.Location = new System.Drawing.Point(126, 87);
            this.m_LinkLabel.Name = "m_LinkLabel";
            this.m_LinkLabel.Size = new System.Drawing.Size(103, 13);
            this.m_LinkLabel.TabIndex = 1;
            this.m_LinkLabel.TabStop = true;
            this.m_LinkLabel.Text = "http://www.bravofen.at/";
            this.m_LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_LinkClicked);
            // 
            // m_VersionInfoGroupBox
            // 
            this.m_VersionInfoGroupBox.Controls.Add(this.m_DotNetRuntimeVersionLabel);
            this.m_VersionInfoGroupBox.Controls.Add(this.m_VersionLabel);
            this.m_VersionInfoGroupBox.Location = new System.Drawing.Point(12, 156);
            this.m_VersionInfoGroupBox.Name = "m_VersionInfoGroupBox";
            this.m_VersionInfoGroupBox.Size = new System.Drawing.Size(330, 62);
            this.m_VersionInfoGroupBox.TabIndex = 2;
            this.m_VersionInfoGroupBox.TabStop = false;
            this.m_VersionInfoGroupBox.Text = "Version Info";
            // 
            // m_VersionLabel
            // 
            this.m_VersionLabel.AutoSize = true;
            this.m_VersionLabel.Location = new System.Drawing.Point(7, 20);
            this.m_VersionLabel.Name = "m_VersionLabel";
            this.m_VersionLabel.Size = new System.Drawing.Size(193, 13);
            this.m_VersionLabel.TabIndex = 0;
            this.m_VersionLabel.Text = "g.Recorder Version 5.16.00, Build 2122";
            // 
            // m_DotNetRuntimeVersionLabel
            // 
            this.m_DotNetRuntimeVersionLabel.AutoSize = true;
            this.m_DotNetRuntimeVersionLabel.Location = new System.Drawing.Point(6, 41);
            this.m_DotNetRuntimeVersionLabel.Name = "m_DotNetRuntimeVersionLabel";
            this.m_DotNetRuntimeVersionLabel.Size = new System.Drawing.Size(152, 13);
            this.m_DotNetRuntimeVersionLabel.TabIndex = 1;
            this.m_DotNetRuntimeVersionLabel.Text = ".NET Framework Version 4.6.1";
            // 
            // m_AckGroupBox
            // 
            this.m_AckGroupBox.Controls.Add(this.m_DirectShowLibLabel);
            this.m_AckGroupBox.Controls.Add(this.m_AlgLibLabel);
            this.m_AckGroupBox.Controls.Add(this.m_FidLibLabel);
            this.m_AckGroupBox.Controls.Add(this.m_TibutesLabel);
            this.m_AckGroupBox.Location = new System.Drawing.Point(12, 234);
            this.m_AckGroupBox.Name = "m_AckGroupBox";
            this.m_AckGroupBox.Size = new System.Drawing.Size(330, 100);
            this.m_AckGroupBox.TabIndex = 3;
            this.m_AckGroupBox.TabStop = false;
            this.m_AckGroupBox.Text = "Tributes";
            // 
            // m_DirectShowLibLabel
            // 
            this.m_DirectShowLibLabel.AutoSize = true;
            this.m_DirectShowLibLabel.Location = new System.Drawing.Point(9, 71);
            this.m_DirectShowLibLabel.Name = "m_DirectShowLibLabel";
            this.m_DirectShowLibLabel.Size = new System.Drawing.Size(298, 13);
            this.m_DirectShowLibLabel.TabIndex = 3;
            this.m_DirectShowLibLabel.Text = "- directshow.net library (http://directshownet.sourceforge.net) ";
            // 
            // m_AlgLibLabel
            // 
            this.m_AlgLibLabel.AutoSize = true;
            this.m_AlgLibLabel.Location = new System.Drawing.Point(9, 54);
            this.m_AlgLibLabel.Name = "m_AlgLibLabel";
            this.m_AlgLibLabel.Size = new System.Drawing.Size(146, 13);
            this.m_AlgLibLabel.TabIndex = 2;
            this.m_AlgLibLabel.Text = "- alglib (http://www.alglib.net)";
            // 
            // m_FidLibLabel
            // 
            this.m_FidLibLabel.AutoSize = true;
            this.m_FidLibLabel.Location = new System.Drawing.Point(9, 37);
            this.m_FidLibLabel.Name = "m_FidLibLabel";
            this.m_FidLibLabel.Size = new System.Drawing.Size(99, 13);
            this.m_FidLibLabel.TabIndex = 1;
            this.m_FidLibLabel.Text = "- fidlib by Alex Sample";
            // 
            // m_TibutesLabel
            // 
            this.m_TibutesLabel.AutoSize = true;
            this.m_TibutesLabel.Location = new System.Drawing.Point(7, 20);
            this.m_TibutesLabel.Name = "m_TibutesLabel";
            this.m_TibutesLabel.Size = new System.Drawing.Size(188, 13);
            this.m_TibutesLabel.TabIndex = 0;
            this.m_TibutesLabel.Text = "g.Recorder uses the following libraries:";
            // 
            // m_CloseButton
            // 
            this.m_CloseButton.Location = new System.Drawing.Point(140, 350);
            this.m_CloseButton.Name = "m_CloseButton";
            this.m_CloseButton.Size = new System.Drawing.Size(75, 23);
            this.m_CloseButton.TabIndex = 4;
            this.m_CloseButton.Text = "Close";
            this.m_CloseButton.UseVisualStyleBackColor = true;
            this.m_CloseButton.Click += new System.EventHandler(this.m_CloseButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(66, 113);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(222, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Copyright by bravofen medical engineering GmbH";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(67, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(220, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Examplestreet 1, 1234 Sampletown, Examplia";
            // 
            // AboutDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(354, 382);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_CloseButton);
            this.Controls.Add(this.m_AckGroupBox);
            this.Controls.Add(this.m_VersionInfoGroupBox);
            this.Controls.Add(this.m_LinkLabel);
            this.Controls.Add(this.m_PictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AboutDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About g.Recorder";
            this.Load += new System.EventHandler(this.AboutDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            this.m_VersionInfoGroupBox.ResumeLayout(false);
            this.m_VersionInfoGroupBox.PerformLayout();
            this.m_AckGroupBox.ResumeLayout(false);
            this.m_AckGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		
		#endregion

		private void m_CloseButton_Click(object sender, System.EventArgs e)
		{
			// Close ends the dialog whether it was shown modally or modelessly.
			Close();
		}

		private void AboutDialog_Load(object sender, System.EventArgs e)
		{
		
		}

    }
}
