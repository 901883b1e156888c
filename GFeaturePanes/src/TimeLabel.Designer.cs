using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GFeaturePanes
{
    partial class TimeLabel
    {
        private System.ComponentModel.Container components = null;
        #region Component Designer generated code

        private System.Windows.Forms.Label label1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // TimeLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.label1);
            this.Name = "TimeLabel";
            this.Size = new System.Drawing.Size(208, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try {
                if (components != null) components.Dispose();
                }
                finally {
                base.Dispose(true);
                }
            }
            else 
            {
                base.Dispose(false);
            }
        }

        private void TimeLabel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics graphics = CreateGraphics();
            if (m_BlackPen == null)
            {
                Color color = Color.Black;
                m_BlackPen = new System.Drawing.Pen(color);
            }
            graphics.DrawLine(m_BlackPen, Width - 1, 0, Width - 1, Height);
            if (graphics != null) graphics.Dispose();
        }

        private void TimeLabel_Resize(object sender, System.EventArgs e)
        {
            Graphics graphics = CreateGraphics();
            if (m_BlackPen == null)
            {
                Color color = Color.Black;
                m_BlackPen = new System.Drawing.Pen(color);
            }
            if (graphics != null) graphics.Dispose();
        }

        private void InitializeEvents()
        {
            this.SuspendLayout();
            this.Resize += new System.EventHandler(this.TimeLabel_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TimeLabel_Paint);
            this.ResumeLayout(false);
        }
    }
}
