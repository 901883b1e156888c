namespace Alsabex.CustomControls
{
    partial class DigitalDisplayControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel TopPanel;
        private System.Windows.Forms.Panel MiddlePanel;
        private System.Windows.Forms.Panel BottomPanel;
        private System.Windows.Forms.Label TopLeftLabel;
        private System.Windows.Forms.Label TopMiddleLabel;
        private System.Windows.Forms.Label TopRightLabel;
        private System.Windows.Forms.Label MiddleLabel;
        private System.Windows.Forms.Label BottomRightLabel;
        private System.Windows.Forms.Label BottomMiddleLabel;
        private System.Windows.Forms.Label BottomLeftLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TopPanel = new System.Windows.Forms.Panel();
            this.TopLeftLabel = new System.Windows.Forms.Label();
            this.TopMiddleLabel = new System.Windows.Forms.Label();
            this.TopRightLabel = new System.Windows.Forms.Label();
            this.MiddlePanel = new System.Windows.Forms.Panel();
            this.MiddleLabel = new System.Windows.Forms.Label();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.BottomRightLabel = new System.Windows.Forms.Label();
            this.BottomMiddleLabel = new System.Windows.Forms.Label();
            this.BottomLeftLabel = new System.Windows.Forms.Label();
            this.TopPanel.SuspendLayout();
            this.MiddlePanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopPanel
            // 
            this.TopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TopPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.TopPanel.Controls.Add(this.TopLeftLabel);
            this.TopPanel.Controls.Add(this.TopMiddleLabel);
            this.TopPanel.Controls.Add(this.TopRightLabel);
            this.TopPanel.Location = new System.Drawing.Point(0, -15);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(180, 38);
            this.TopPanel.TabIndex = 7;
            // 
            // TopLeftLabel
            // 
            this.TopLeftLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.TopLeftLabel.AutoSize = true;
            this.TopLeftLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TopLeftLabel.Location = new System.Drawing.Point(-10, 1);
            this.TopLeftLabel.Name = "TopLeftLabel";
            this.TopLeftLabel.Size = new System.Drawing.Size(23, 13);
            this.TopLeftLabel.TabIndex = 0;
            this.TopLeftLabel.Text = "HR";
            this.TopLeftLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TopMiddleLabel
            // 
            this.TopMiddleLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.TopMiddleLabel.AutoSize = true;
            this.TopMiddleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TopMiddleLabel.Location = new System.Drawing.Point(57, 1);
            this.TopMiddleLabel.Name = "TopMiddleLabel";
            this.TopMiddleLabel.Size = new System.Drawing.Size(30, 13);
            this.TopMiddleLabel.TabIndex = 1;
            this.TopMiddleLabel.Text = "MAX";
            this.TopMiddleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TopRightLabel
            // 
            this.TopRightLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.TopRightLabel.AutoSize = true;
            this.TopRightLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TopRightLabel.Location = new System.Drawing.Point(124, 1);
            this.TopRightLabel.Name = "TopRightLabel";
            this.TopRightLabel.Size = new System.Drawing.Size(25, 13);
            this.TopRightLabel.TabIndex = 2;
            this.TopRightLabel.Text = "121";
            this.TopRightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MiddlePanel
            // 
            this.MiddlePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.MiddlePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.MiddlePanel.Controls.Add(this.MiddleLabel);
            this.MiddlePanel.Location = new System.Drawing.Point(0, 24);
            this.MiddlePanel.Name = "MiddlePanel";
            this.MiddlePanel.Size = new System.Drawing.Size(180, 75);
            this.MiddlePanel.TabIndex = 8;
            // 
            // MiddleLabel
            // 
            this.MiddleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MiddleLabel.AutoSize = true;
            this.MiddleLabel.Location = new System.Drawing.Point(0, 0);
            this.MiddleLabel.Name = "MiddleLabel";
            this.MiddleLabel.Size = new System.Drawing.Size(25, 13);
            this.MiddleLabel.TabIndex = 3;
            this.MiddleLabel.Text = "127";
            this.MiddleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BottomPanel
            // 
            this.BottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.BottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.BottomPanel.Controls.Add(this.BottomRightLabel);
            this.BottomPanel.Controls.Add(this.BottomMiddleLabel);
            this.BottomPanel.Controls.Add(this.BottomLeftLabel);
            this.BottomPanel.Location = new System.Drawing.Point(0, 98);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(180, 37);
            this.BottomPanel.TabIndex = 9;
            // 
            // BottomRightLabel
            // 
            this.BottomRightLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BottomRightLabel.AutoSize = true;
            this.BottomRightLabel.Location = new System.Drawing.Point(124, 0);
            this.BottomRightLabel.Name = "BottomRightLabel";
            this.BottomRightLabel.Size = new System.Drawing.Size(19, 13);
            this.BottomRightLabel.TabIndex = 9;
            this.BottomRightLabel.Text = "72";
            this.BottomRightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BottomMiddleLabel
            // 
            this.BottomMiddleLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BottomMiddleLabel.AutoSize = true;
            this.BottomMiddleLabel.Location = new System.Drawing.Point(57, 0);
            this.BottomMiddleLabel.Name = "BottomMiddleLabel";
            this.BottomMiddleLabel.Size = new System.Drawing.Size(27, 13);
            this.BottomMiddleLabel.TabIndex = 8;
            this.BottomMiddleLabel.Text = "MIN";
            this.BottomMiddleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BottomLeftLabel
            // 
            this.BottomLeftLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BottomLeftLabel.AutoSize = true;
            this.BottomLeftLabel.Location = new System.Drawing.Point(-10, -1);
            this.BottomLeftLabel.Name = "BottomLeftLabel";
            this.BottomLeftLabel.Size = new System.Drawing.Size(30, 13);
            this.BottomLeftLabel.TabIndex = 7;
            this.BottomLeftLabel.Text = "BPM";
            this.BottomLeftLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DigitalDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.BottomPanel);
            this.Controls.Add(this.MiddlePanel);
            this.Controls.Add(this.TopPanel);
            this.MaximumSize = new System.Drawing.Size(180, 120);
            this.MinimumSize = new System.Drawing.Size(90, 60);
            this.Name = "DigitalDisplayControl";
            this.Size = new System.Drawing.Size(180, 120);
            this.TopPanel.ResumeLayout(false);
            this.TopPanel.PerformLayout();
            this.MiddlePanel.ResumeLayout(false);
            this.MiddlePanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            this.BottomPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
