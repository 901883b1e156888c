/*
 * Asks the user whether to start streaming to the SD card and records the answer. The caller sets
 * SpaceLeftOnSDCard (in bytes) and IsStreaming before showing the form, because the Shown handler
 * reads them to fill the space label and to lock the Yes button and filename box while streaming
 * is active. Yes or No stores the choice in StreamOnSDCard and closes the form. StreamingFilename
 * reads and writes the filename text box, which is upper-cased, limited to eight characters and
 * checked against Path.GetInvalidFileNameChars as the user types.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using FendaRel;

namespace GMobiLabPlus
{
    /// <summary>
    /// Dialog asking whether to start streaming to the SD card
    /// </summary>
    public class StartAcquisitionDialog : System.Windows.Forms.Form
    {
        #region variables
        private System.Windows.Forms.Button m_CloseButton;
        private System.Windows.Forms.Label m_SpaceLeftLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Backing store for StreamingFilename; the property holds no copy of its own.
        /// </summary>
        private System.Windows.Forms.TextBox m_FilenameTextBox;
        private System.Windows.Forms.Label m_FilenameLabel;
        private System.Windows.Forms.Button m_StreamButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox m_PictureBox;        
        /// <summary>
        /// Stays false unless Yes is pressed, so closing the form any other way reports no
        /// streaming.
        /// </summary>
        private bool m_StreamOnSDCard = false;
        /// <summary>
        /// Read as bytes by the Shown handler, which turns it into whole megabytes.
        /// </summary>
        private int m_SpaceLeftOnSDCard = 0;
        private bool m_IsStreaming = false;
        private System.ComponentModel.Container components = null;
        #endregion variables

        #region public properties
        /// <summary>get / set whether to stream on SD card</summary>
        public bool StreamOnSDCard { set { m_StreamOnSDCard = value; } get { return m_StreamOnSDCard; } }
        /// <summary>get / set space left on SD card</summary>
        public int SpaceLeftOnSDCard { set { m_SpaceLeftOnSDCard = value; } get { return m_SpaceLeftOnSDCard; } }
        /// <summary>get / set status of streaming</summary>
        public bool IsStreaming { set { m_IsStreaming = value; } get { return m_IsStreaming; } }
        /// <summary>get / set streaming filename</summary>
        public string StreamingFilename { set { m_FilenameTextBox.Text = value; } get { return m_FilenameTextBox.Text; }}
        #endregion public properties

        /// <summary>
        /// Constructor
        /// </summary>
        public StartAcquisitionDialog()
        {
            // If building the controls or setting the icons throws, the half-built form is
            // disposed and the exception is rethrown, so the caller never gets an instance.
            try
            {
                // Required for Windows Form Designer support

                //initialize component not display information
                InitializeComponent();           

                //default filename no ticks
                StreamingFilename = "SESSION" ;                
                // StreamingFilename already wrote to this text box, so this assigns the same value
                // again.
                m_FilenameTextBox.Text = StreamingFilename;

                //icon
                m_PictureBox.Image = SystemIcons.Question.ToBitmap();                
                this.Icon = SystemIcons.Question;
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
            // components is disposed only on an explicit Dispose call and only when it exists;
            // base.Dispose then releases the form and its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.m_CloseButton = new System.Windows.Forms.Button();
            this.m_FilenameTextBox = new System.Windows.Forms.TextBox();
            this.m_FilenameLabel = new System.Windows.Forms.Label();
            this.m_SpaceLeftLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_StreamButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            this.SuspendLayout();
            // m_CloseButton
            this.m_CloseButton.Location = new System.Drawing.Point(184, 125);
            this.m_CloseButton.Name = "m_CloseButton";
            this.m_CloseButton.Size = new System.Drawing.Size(75, 23);
            this.m_CloseButton.TabIndex = 4;
            this.m_CloseButton.Text = "No";
            this.m_CloseButton.UseVisualStyleBackColor = true;
            this.m_CloseButton.Click += new System.EventHandler(this.m_CloseButton_Click);
            // m_FilenameTextBox
            this.m_FilenameTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.m_FilenameTextBox.Location = new System.Drawing.Point(260, 21);
            this.m_FilenameTextBox.MaxLength = 8;
            this.m_FilenameTextBox.Name = "m_FilenameTextBox";
            this.m_FilenameTextBox.Size = new System.Drawing.Size(81, 20);
            this.m_FilenameTextBox.TabIndex = 2;
            this.m_FilenameTextBox.WordWrap = false;
            this.m_FilenameTextBox.TextChanged += new System.EventHandler(this.m_FilenameTextBox_TextChanged);
            // m_FilenameLabel
            this.m_FilenameLabel.AutoSize = true;
            this.m_FilenameLabel.Location = new System.Drawing.Point(205, 24);
            this.m_FilenameLabel.Name = "m_FilenameLabel";
            this.m_FilenameLabel.Size = new System.Drawing.Size(52, 13);
            this.m_FilenameLabel.TabIndex = 0;
            this.m_FilenameLabel.Text = "Filename:";
            // m_SpaceLeftLabel
            this.m_SpaceLeftLabel.AutoSize = true;
            this.m_SpaceLeftLabel.Location = new System.Drawing.Point(130, 24);
            this.m_SpaceLeftLabel.Name = "m_SpaceLeftLabel";
            this.m_SpaceLeftLabel.Size = new System.Drawing.Size(48, 13);
            this.m_SpaceLeftLabel.TabIndex = 0;
            this.m_SpaceLeftLabel.Text = "1234 KB";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Space left on SD card:";
            // groupBox2
            this.groupBox2.Controls.Add(this.m_FilenameTextBox);
            this.groupBox2.Controls.Add(this.m_FilenameLabel);
            this.groupBox2.Controls.Add(this.m_SpaceLeftLabel);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(4, 64);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(355, 54);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SD Card Info";
            // m_StreamButton
            this.m_StreamButton.Location = new System.Drawing.Point(271, 125);
            this.m_StreamButton.Name = "m_StreamButton";
            this.m_StreamButton.Size = new System.Drawing.Size(75, 23);
            this.m_StreamButton.TabIndex = 5;
            this.m_StreamButton.Text = "Yes";
            this.m_StreamButton.UseVisualStyleBackColor = true;
            this.m_StreamButton.Click += new System.EventHandler(this.m_StreamButton_Click);
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(52, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Start streaming to SD card ?";
            // m_PictureBox
            this.m_PictureBox.Location = new System.Drawing.Point(10, 15);
            this.m_PictureBox.Name = "m_PictureBox";
            this.m_PictureBox.Size = new System.Drawing.Size(35, 35);
            this.m_PictureBox.TabIndex = 7;
            this.m_PictureBox.TabStop = false;
            // StartAcquisitionDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 154);
            this.Controls.Add(this.m_PictureBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_StreamButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.m_CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StartAcquisitionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "g.MOBIlab+ Start Streaming to SD Card ?";
            this.Load += new System.EventHandler(this.StartAcquisitionDialog_Load);
            this.Shown += new System.EventHandler(this.StartAcquisitionDialog_Shown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Form widget eventhandlers
        /// <summary>
        /// close without streaming
        /// </summary>
        private void m_CloseButton_Click(System.Object sender, EventArgs e)
        {
            //hide form
            StreamOnSDCard = false;
            // StreamOnSDCard is set before closing so the caller can read the choice once the
            // dialog returns.
            this.Close();
        }

        /// <summary>
        /// close and start streaming
        /// </summary>
        private void m_StreamButton_Click(System.Object sender, EventArgs e)
        {
            //request streaming on SD card
            StreamOnSDCard = true;
            //hide form
            this.Close();            
        }

        /// <summary>
        /// validate the filename for invalid characters
        /// </summary>
        private void m_FilenameTextBox_TextChanged(System.Object sender, EventArgs e)
        {
            //get the filename
            string filename = m_FilenameTextBox.Text;

            //get the system defined invalid characters for a filename
            char[] invalidChars = Path.GetInvalidFileNameChars();

            //loop through available characters and delete invalid ones
            for (int i = 0; i < invalidChars.Length; i++)
            {
                //find character in filename
                string searchChar = new string(invalidChars[i],1);
                // An empty name contains no character, so the trimming below is never reached with
                // an empty string. Assigning Text fires this handler again, so the shortened name
                // is checked anew.
                if (filename.Contains(searchChar))
                {
                    //display messagebox
                    System.Windows.Forms.MessageBox.Show(ResourceController.GetStringResource("InvalidFileChararcter") + searchChar,
                        "Error", System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    //remove last character  
                    m_FilenameTextBox.Text = filename.Substring(0, filename.Length - 1);
                }
            }
        }
        #endregion Form handlers

        #region form eventhandlers
        /// <summary>
        /// This procedure adjusts the form settings to the propertysettings
        /// whenever the from is shown
        /// </summary>
        private void StartAcquisitionDialog_Shown(object sender, EventArgs e)
        {
            // showing the form
            int spaceLeftInMB;
            try
            {
                bool isStreaming = this.IsStreaming;
                // Integer division in two steps, bytes to kilobytes to megabytes: 5,242,880 gives
                // 5, and any value below 1,048,576 gives 0.
                spaceLeftInMB = this.SpaceLeftOnSDCard / 1024 / 1024;
                //try catch necessary because function throws exception if no SD card is present

                //enable disable dialog       
                if (isStreaming == true)
                {
                    //if streaming is already active disable user interaction
                    m_FilenameLabel.Enabled = false;
                    // While streaming is already active only the No button stays usable, so the
                    // dialog cannot start a second stream.
                    m_FilenameTextBox.Enabled = false;
                    m_StreamButton.Enabled = false;
                }
                else
                {
                    //enable controls
                    m_FilenameLabel.Enabled = true;
                    m_FilenameTextBox.Enabled = true;
                    m_StreamButton.Enabled = true;
                }
                // A result of 0, meaning less than one whole megabyte, is shown as no card rather
                // than as 0MB.
                if (spaceLeftInMB == 0)
                {
                    m_SpaceLeftLabel.Text = "No card inserted";
                }
                else
                {
                    m_SpaceLeftLabel.Text = spaceLeftInMB.ToString() + "MB";
                }
            }
            catch (DeviceException)
            {
                // Replaces the size shown in the space label if a DeviceException is raised inside
                // the block above.
                string strSpaceLeft = "Error reading status";
                m_SpaceLeftLabel.Text = strSpaceLeft;
            }
        }

        /// <summary>
        /// eventhandler when the form is loaded
        /// </summary>
        private void StartAcquisitionDialog_Load(object sender, EventArgs e)
        {
           
        }
        #endregion
    }
}
