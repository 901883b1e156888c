namespace Hdf5Database
{
    partial class FindFileDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_CancelButton = new System.Windows.Forms.Button();
            m_OKButton = new System.Windows.Forms.Button();
            m_CopyTableButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_CancelButton
            // 
            m_CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_CancelButton.Location = new System.Drawing.Point(734, 621);
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.Size = new System.Drawing.Size(75, 23);
            m_CancelButton.TabIndex = 28;
            m_CancelButton.Text = "Cancel";
            m_CancelButton.UseVisualStyleBackColor = true;
            m_CancelButton.Click += CancelButton_Click;
            // 
            // m_OKButton
            // 
            m_OKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            m_OKButton.Location = new System.Drawing.Point(815, 621);
            m_OKButton.Name = "m_OKButton";
            m_OKButton.Size = new System.Drawing.Size(75, 23);
            m_OKButton.TabIndex = 27;
            m_OKButton.Text = "OK";
            m_OKButton.UseVisualStyleBackColor = true;
            m_OKButton.Click += OKButton_Click;
            // 
            // m_CopyTableButton
            // 
            m_CopyTableButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            m_CopyTableButton.Location = new System.Drawing.Point(12, 621);
            m_CopyTableButton.Name = "m_CopyTableButton";
            m_CopyTableButton.Size = new System.Drawing.Size(75, 23);
            m_CopyTableButton.TabIndex = 30;
            m_CopyTableButton.Text = "Copy table";
            m_CopyTableButton.UseVisualStyleBackColor = true;
            m_CopyTableButton.Click += CopyTableButton_Click;
            // 
            // FindFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 654);
            this.Controls.Add(m_CopyTableButton);
            this.Controls.Add(m_CancelButton);
            this.Controls.Add(m_OKButton);
            this.Name = "FindFileDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find File";
            Load += FindFileDialog_Load;
            Shown += FindFileDialog_Shown;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button m_CancelButton;
        private System.Windows.Forms.Button m_OKButton;
        private System.Windows.Forms.Button m_CopyTableButton;
        private FindFileControl m_FindFileControl;
    }
}
