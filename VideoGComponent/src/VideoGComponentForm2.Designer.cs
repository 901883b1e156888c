namespace VideoGComponent
{
    partial class VideoGComponentForm2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_timer = new System.Windows.Forms.Timer(this.components);
            this.m_seekBar = new System.Windows.Forms.TrackBar();
            this.m_seekBar2 = new System.Windows.Forms.HScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.m_seekBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_timer
            // 
            this.m_timer.Interval = 1777;
            // 
            // m_seekBar
            // 
            this.m_seekBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_seekBar.Enabled = false;
            this.m_seekBar.Location = new System.Drawing.Point(0, 12);
            this.m_seekBar.Name = "m_seekBar";
            this.m_seekBar.Size = new System.Drawing.Size(295, 45);
            this.m_seekBar.TabIndex = 0;
            this.m_seekBar.Visible = false;
            // 
            // m_seekBar2
            // 
            this.m_seekBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_seekBar2.Location = new System.Drawing.Point(0, 260);
            this.m_seekBar2.Name = "m_seekBar2";
            this.m_seekBar2.Size = new System.Drawing.Size(295, 20);
            this.m_seekBar2.TabIndex = 1;
            // 
            // VideoGComponentForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 277);
            this.Controls.Add(this.m_seekBar2);
            this.Controls.Add(this.m_seekBar);
            this.Name = "VideoGComponentForm2";
            this.ShowIcon = false;
            this.Text = "Video Viewer";
            ((System.ComponentModel.ISupportInitialize)(this.m_seekBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            this.InitializeEvents();
        }

        private void InitializeEvents()
        {
            this.SuspendLayout();

            this.Resize += new System.EventHandler(this.VideoGComponentForm2_Resize);
            this.Shown += new System.EventHandler(this.VideoGComponentForm2_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VideoGComponentForm2_FormClosing);
            this.m_timer.Tick += new System.EventHandler(this.timer1_Tick);
            this.m_seekBar.Scroll += new System.EventHandler(this.m_seekBar_Scroll);
            this.m_seekBar2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.m_seekBar2_Scroll);

            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TrackBar m_seekBar;
        private System.Windows.Forms.Timer m_timer;
        private System.Windows.Forms.HScrollBar m_seekBar2;
    }
}
