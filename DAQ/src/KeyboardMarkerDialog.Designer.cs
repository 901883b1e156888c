namespace DAQ
{
    partial class KeyboardMarkerDialog
    {

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_DefineMarkerGroupBox = new System.Windows.Forms.GroupBox();
            this.m_KeyTextBox = new System.Windows.Forms.TextBox();
            this.m_ColorButton = new System.Windows.Forms.Button();
            this.m_ToggleCheckBox = new System.Windows.Forms.CheckBox();
            this.m_DescriptionTextBox = new System.Windows.Forms.TextBox();
            this.m_DefinedMarkersGroupBox = new System.Windows.Forms.GroupBox();
            this.m_MarkerPanel = new System.Windows.Forms.Panel();
            this.m_AddButton = new System.Windows.Forms.Button();
            this.m_RemoveButton = new System.Windows.Forms.Button();
            this.m_OKButton = new System.Windows.Forms.Button();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.m_DownButton = new System.Windows.Forms.Button();
            this.m_UpButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label4;
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            this.m_DefineMarkerGroupBox.SuspendLayout();
            this.m_DefinedMarkersGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(7, 22);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(25, 13);
            label1.TabIndex = 13;
            label1.Text = "Key";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(47, 22);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(60, 13);
            label2.TabIndex = 14;
            label2.Text = "Description";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(194, 22);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(40, 13);
            label3.TabIndex = 15;
            label3.Text = "Toggle";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(258, 22);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(31, 13);
            label4.TabIndex = 16;
            label4.Text = "Color";
            // 
            // m_DefineMarkerGroupBox
            // 
            this.m_DefineMarkerGroupBox.Controls.Add(this.m_KeyTextBox);
            this.m_DefineMarkerGroupBox.Controls.Add(label4);
            this.m_DefineMarkerGroupBox.Controls.Add(label3);
            this.m_DefineMarkerGroupBox.Controls.Add(label2);
            this.m_DefineMarkerGroupBox.Controls.Add(label1);
            this.m_DefineMarkerGroupBox.Controls.Add(this.m_ColorButton);
            this.m_DefineMarkerGroupBox.Controls.Add(this.m_ToggleCheckBox);
            this.m_DefineMarkerGroupBox.Controls.Add(this.m_DescriptionTextBox);
            this.m_DefineMarkerGroupBox.Location = new System.Drawing.Point(9, 13);
            this.m_DefineMarkerGroupBox.Name = "m_DefineMarkerGroupBox";
            this.m_DefineMarkerGroupBox.Size = new System.Drawing.Size(353, 77);
            this.m_DefineMarkerGroupBox.TabIndex = 12;
            this.m_DefineMarkerGroupBox.TabStop = false;
            this.m_DefineMarkerGroupBox.Text = "Define Marker";
            // 
            // m_KeyTextBox
            // 
            this.m_KeyTextBox.Location = new System.Drawing.Point(10, 41);
            this.m_KeyTextBox.MaxLength = 1;
            this.m_KeyTextBox.Name = "m_KeyTextBox";
            this.m_KeyTextBox.Size = new System.Drawing.Size(22, 20);
            this.m_KeyTextBox.TabIndex = 0;
            this.m_KeyTextBox.KeyPress += KeyTextBox_KeyPress;
            // 
            // m_ColorButton
            // 
            this.m_ColorButton.Location = new System.Drawing.Point(263, 39);
            this.m_ColorButton.Name = "m_ColorButton";
            this.m_ColorButton.Size = new System.Drawing.Size(23, 23);
            this.m_ColorButton.TabIndex = 3;
            this.m_ColorButton.UseVisualStyleBackColor = true;
            this.m_ColorButton.Click += ColorButton_Click;
            // 
            // m_ToggleCheckBox
            // 
            this.m_ToggleCheckBox.AutoSize = true;
            this.m_ToggleCheckBox.Location = new System.Drawing.Point(197, 44);
            this.m_ToggleCheckBox.Name = "m_ToggleCheckBox";
            this.m_ToggleCheckBox.Size = new System.Drawing.Size(59, 17);
            this.m_ToggleCheckBox.TabIndex = 2;
            this.m_ToggleCheckBox.Text = "Toggle";
            this.m_ToggleCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_DescriptionTextBox
            // 
            this.m_DescriptionTextBox.Location = new System.Drawing.Point(50, 41);
            this.m_DescriptionTextBox.Name = "m_DescriptionTextBox";
            this.m_DescriptionTextBox.Size = new System.Drawing.Size(133, 20);
            this.m_DescriptionTextBox.TabIndex = 1;
            // 
            // m_DefinedMarkersGroupBox
            // 
            this.m_DefinedMarkersGroupBox.Controls.Add(this.m_MarkerPanel);
            this.m_DefinedMarkersGroupBox.Location = new System.Drawing.Point(9, 109);
            this.m_DefinedMarkersGroupBox.Name = "m_DefinedMarkersGroupBox";
            this.m_DefinedMarkersGroupBox.Size = new System.Drawing.Size(353, 130);
            this.m_DefinedMarkersGroupBox.TabIndex = 17;
            this.m_DefinedMarkersGroupBox.TabStop = false;
            this.m_DefinedMarkersGroupBox.Text = "Defined Markers";
            // 
            // m_MarkerPanel
            // 
            this.m_MarkerPanel.AutoScroll = true;
            this.m_MarkerPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_MarkerPanel.Location = new System.Drawing.Point(7, 20);
            this.m_MarkerPanel.Name = "m_MarkerPanel";
            this.m_MarkerPanel.Size = new System.Drawing.Size(339, 102);
            this.m_MarkerPanel.TabIndex = 5;
            // 
            // m_AddButton
            // 
            this.m_AddButton.Location = new System.Drawing.Point(373, 51);
            this.m_AddButton.Name = "m_AddButton";
            this.m_AddButton.Size = new System.Drawing.Size(75, 23);
            this.m_AddButton.TabIndex = 4;
            this.m_AddButton.Text = "Add";
            this.m_AddButton.UseVisualStyleBackColor = true;
            this.m_AddButton.Click += AddButton_Click;
            // 
            // m_RemoveButton
            // 
            this.m_RemoveButton.Location = new System.Drawing.Point(373, 190);
            this.m_RemoveButton.Name = "m_RemoveButton";
            this.m_RemoveButton.Size = new System.Drawing.Size(75, 23);
            this.m_RemoveButton.TabIndex = 8;
            this.m_RemoveButton.Text = "Remove";
            this.m_RemoveButton.UseVisualStyleBackColor = true;
            this.m_RemoveButton.Click += RemoveButton_Click;
            // 
            // m_OKButton
            // 
            this.m_OKButton.Location = new System.Drawing.Point(358, 256);
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.Size = new System.Drawing.Size(75, 23);
            this.m_OKButton.TabIndex = 11;
            this.m_OKButton.Text = "OK";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += OKButton_Click;
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.Location = new System.Drawing.Point(277, 256);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_CancelButton.TabIndex = 10;
            this.m_CancelButton.Text = "Cancel";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += CancelButton_Click;
            // 
            // m_DownButton
            // 
            this.m_DownButton.Location = new System.Drawing.Point(414, 149);
            this.m_DownButton.Name = "m_DownButton";
            this.m_DownButton.Size = new System.Drawing.Size(18, 28);
            this.m_DownButton.TabIndex = 7;
            this.m_DownButton.UseVisualStyleBackColor = true;
            this.m_DownButton.Click += DownButton_Click;
            // 
            // m_UpButton
            // 
            this.m_UpButton.Location = new System.Drawing.Point(389, 149);
            this.m_UpButton.Name = "m_UpButton";
            this.m_UpButton.Size = new System.Drawing.Size(18, 28);
            this.m_UpButton.TabIndex = 6;
            this.m_UpButton.UseVisualStyleBackColor = true;
            this.m_UpButton.Click += UpButton_Click;
            // 
            // KeyboardMarkerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 291);
            this.Controls.Add(this.m_UpButton);
            this.Controls.Add(this.m_DownButton);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_RemoveButton);
            this.Controls.Add(this.m_AddButton);
            this.Controls.Add(this.m_DefinedMarkersGroupBox);
            this.Controls.Add(this.m_DefineMarkerGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "KeyboardMarkerDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Marker Definition";
            this.VisibleChanged += KeyboardMarkerDialog_VisibleChanged;
            this.m_DefineMarkerGroupBox.ResumeLayout(false);
            this.m_DefineMarkerGroupBox.PerformLayout();
            this.m_DefinedMarkersGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
