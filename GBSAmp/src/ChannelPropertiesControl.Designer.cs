namespace GBSAmp
{
    partial class ChannelPropertiesControl
    {
        #region class variables
        private System.Windows.Forms.CheckBox ChannelCheckBox;
        private System.Windows.Forms.Label SensitivityLabel;
        private System.Windows.Forms.Label HighpassLabel;
        private System.Windows.Forms.Label LoppassLabel;
        private System.Windows.Forms.Label NotchLabel;
        private System.Windows.Forms.ComboBox SensitivityCombBox;
        private System.Windows.Forms.ComboBox HighpassComboBox;
        private System.Windows.Forms.ComboBox LowpassComboBox;
        private System.Windows.Forms.ComboBox NotchComboBox;


        private System.ComponentModel.Container components;

        #endregion class variables

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ChannelCheckBox = new System.Windows.Forms.CheckBox();
            this.SensitivityLabel = new System.Windows.Forms.Label();
            this.HighpassLabel = new System.Windows.Forms.Label();
            this.LoppassLabel = new System.Windows.Forms.Label();
            this.NotchLabel = new System.Windows.Forms.Label();
            this.SensitivityCombBox = new System.Windows.Forms.ComboBox();
            this.HighpassComboBox = new System.Windows.Forms.ComboBox();
            this.LowpassComboBox = new System.Windows.Forms.ComboBox();
            this.NotchComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // ChannelCheckBox
            // 
            this.ChannelCheckBox.AutoSize = true;
            this.ChannelCheckBox.Location = new System.Drawing.Point(4, 4);
            this.ChannelCheckBox.Name = "ChannelCheckBox";
            this.ChannelCheckBox.Size = new System.Drawing.Size(15, 14);
            this.ChannelCheckBox.TabIndex = 0;
            this.ChannelCheckBox.UseVisualStyleBackColor = true;
            // 
            // SensitivityLabel
            // 
            this.SensitivityLabel.AutoSize = true;
            this.SensitivityLabel.Location = new System.Drawing.Point(4, 108);
            this.SensitivityLabel.Name = "SensitivityLabel";
            this.SensitivityLabel.Size = new System.Drawing.Size(34, 13);
            this.SensitivityLabel.TabIndex = 1;
            this.SensitivityLabel.Text = "Sens." ;
            // 
            // HighpassLabel
            // 
            this.HighpassLabel.AutoSize = true;
            this.HighpassLabel.Location = new System.Drawing.Point(4, 81);
            this.HighpassLabel.Name = "HighpassLabel";
            this.HighpassLabel.Size = new System.Drawing.Size(25, 13);
            this.HighpassLabel.TabIndex = 2;
            this.HighpassLabel.Text = "HP:" ;
            // 
            // LoppassLabel
            //
            this.LoppassLabel.AutoSize = true;
            this.LoppassLabel.Location = new System.Drawing.Point(4, 27);
            this.LoppassLabel.Name = "LoppassLabel";
            this.LoppassLabel.Size = new System.Drawing.Size(23, 13);
            this.LoppassLabel.TabIndex = 3;
            this.LoppassLabel.Text = "LP:";
            // 
            // NotchLabel
            // 
            this.NotchLabel.AutoSize = true;
            this.NotchLabel.Location = new System.Drawing.Point(4, 54);
            this.NotchLabel.Name = "NotchLabel";
            this.NotchLabel.Size = new System.Drawing.Size(39, 13);
            this.NotchLabel.TabIndex = 4;
            this.NotchLabel.Text = "Notch:";
            // 
            // SensitivityCombBox
            // 
            this.SensitivityCombBox.FormattingEnabled = true;
            this.SensitivityCombBox.Location = new System.Drawing.Point(44, 105);
            this.SensitivityCombBox.MaxDropDownItems = 2;
            this.SensitivityCombBox.Name = "SensitivityCombBox";
            this.SensitivityCombBox.Size = new System.Drawing.Size(71, 21);
            this.SensitivityCombBox.TabIndex = 8;
            // 
            // HighpassComboBox
            // 
            this.HighpassComboBox.FormattingEnabled = true;
            this.HighpassComboBox.Location = new System.Drawing.Point(44, 78);
            this.HighpassComboBox.MaxDropDownItems = 2;
            this.HighpassComboBox.Name = "HighpassComboBox";
            this.HighpassComboBox.Size = new System.Drawing.Size(71, 21);
            this.HighpassComboBox.TabIndex = 7;
            // 
            // LowpassComboBox
            // 
            this.LowpassComboBox.FormattingEnabled = true;
            this.LowpassComboBox.Location = new System.Drawing.Point(44, 24);
            this.LowpassComboBox.MaxDropDownItems = 2;
            this.LowpassComboBox.Name = "LowpassComboBox";
            this.LowpassComboBox.Size = new System.Drawing.Size(71, 21);
            this.LowpassComboBox.TabIndex = 5;
            // 
            // NotchComboBox
            // 
            this.NotchComboBox.FormattingEnabled = true;
            this.NotchComboBox.Location = new System.Drawing.Point(44, 51);
            this.NotchComboBox.MaxDropDownItems = 2;
            this.NotchComboBox.Name = "NotchComboBox";
            this.NotchComboBox.Size = new System.Drawing.Size(71, 21);
            this.NotchComboBox.TabIndex = 6;
            this.NotchComboBox.SelectedIndexChanged += new System.EventHandler(this.NotchComboBox_SelectedIndexChanged);
            // 
            // ChannelPropertiesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.NotchComboBox);
            this.Controls.Add(this.LowpassComboBox);
            this.Controls.Add(this.HighpassComboBox);
            this.Controls.Add(this.SensitivityCombBox);
            this.Controls.Add(this.NotchLabel);
            this.Controls.Add(this.LoppassLabel);
            this.Controls.Add(this.HighpassLabel);
            this.Controls.Add(this.SensitivityLabel);
            this.Controls.Add(this.ChannelCheckBox);
            this.Name = "ChannelPropertiesControl";
            this.Size = new System.Drawing.Size(118, 132);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region windows form generated

        /// <summary>
        /// Resources are cleanded up in this function
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        #endregion windows form generated
    }
}
