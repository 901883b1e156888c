/*
 * Asks whether to stop streaming to the SD card. Yes or No stores the choice in m_StopStreaming,
 * which is exposed read-only as StopStreamingOnSDCard, and ends the dialog by setting
 * DialogResult. The caller reads the property after the dialog returns. The flag starts false, so
 * a dialog closed without either button reports that streaming should continue.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FendaRel;

namespace GMobiLabPlus
{
	/// <summary>
	/// Summary description for StopAcquisitionDialog.
	/// </summary>
	public class StopAcquisitionDialog : System.Windows.Forms.Form
	{
        #region variables
        /// <summary>
        /// Only the Yes handler sets this to true; every other way out of the dialog leaves it
        /// false.
        /// </summary>
        private bool m_StopStreaming = false;

        private PictureBox m_PictureBox;
        private Label label2;
        private Button m_YesButton;
        private Button m_NoButton;
        /// <summary>
        /// No code shown here fills this container, so Dispose skips it while it is null.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion variables

        #region public properties
        /// <summary>returns if streaming on SD card shall be stopped</summary>
        public bool StopStreamingOnSDCard { get { return m_StopStreaming; } }
        #endregion public properties

        
        /// <summary>
        /// Constructor
        /// </summary>
        public StopAcquisitionDialog()
		{
            // On any failure during setup the form is disposed before the exception is rethrown,
            // so no partly built dialog reaches the caller.
            try
            {
                // Required for Windows Form Designer support

                //initialize class variable
                m_StopStreaming = false;

                //initialize component
                InitializeComponent();                

                //icon
                m_PictureBox.Image = SystemIcons.Question.ToBitmap();
                this.Icon = SystemIcons.Question;


                //focus on no button
                m_NoButton.Focus();
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_YesButton = new System.Windows.Forms.Button();
            this.m_NoButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            this.SuspendLayout();
            // m_PictureBox
            this.m_PictureBox.Location = new System.Drawing.Point(11, 14);
            this.m_PictureBox.Name = "m_PictureBox";
            this.m_PictureBox.Size = new System.Drawing.Size(35, 35);
            this.m_PictureBox.TabIndex = 13;
            this.m_PictureBox.TabStop = false;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(54, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Stop streaming to SD card ?";
            // m_YesButton
            this.m_YesButton.Location = new System.Drawing.Point(268, 70);
            this.m_YesButton.Name = "m_YesButton";
            this.m_YesButton.Size = new System.Drawing.Size(75, 23);
            this.m_YesButton.TabIndex = 11;
            this.m_YesButton.Text = "Yes";
            this.m_YesButton.UseVisualStyleBackColor = true;
            this.m_YesButton.Click += new System.EventHandler(this.m_YesButton_Click);
            // m_NoButton
            this.m_NoButton.Location = new System.Drawing.Point(187, 70);
            this.m_NoButton.Name = "m_NoButton";
            this.m_NoButton.Size = new System.Drawing.Size(75, 23);
            this.m_NoButton.TabIndex = 10;
            this.m_NoButton.Text = "No";
            this.m_NoButton.UseVisualStyleBackColor = true;
            this.m_NoButton.Click += new System.EventHandler(this.m_NoButton_Click);
            // StopAcquisitionDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 100);
            this.Controls.Add(this.m_PictureBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_YesButton);
            this.Controls.Add(this.m_NoButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StopAcquisitionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "g.MOBIlab+ Stop Streaming To SD Card ?";
            this.Shown += new System.EventHandler(this.StopAcquisitionDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region eventhandlers
        /// <summary>
        /// eventhandler
        /// </summary>
        private void m_NoButton_Click(System.Object sender, EventArgs e)
        {
            //hide from
            m_StopStreaming = false;            
            // Ending the dialog through its result hides it and keeps the form alive, so
            // StopStreamingOnSDCard can still be read after the dialog is dismissed and the
            // instance can be shown again (Hide alone leaves the owner disabled under Mono).
            this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// eventhandler
        /// </summary>
        private void m_YesButton_Click(System.Object sender, EventArgs e)
        {
            //hide from
            m_StopStreaming = true;
            // The flag is set before the result, so it already holds true when ShowDialog returns
            // Yes to the caller.
            this.DialogResult = DialogResult.Yes;
        }
        #endregion eventhandlers
        #region form eventhandlers



        /// <summary>
        /// eventhandler when the form is shown
        /// </summary>
        private void StopAcquisitionDialog_Shown(object sender, EventArgs e)
        {
          
        }
        #endregion form eventhandlers
    }
}
