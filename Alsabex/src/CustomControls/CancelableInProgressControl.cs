/*
 * Extends InProgressForm with a Cancel button placed in front of the other controls, and passes
 * that button's clicks on through the CancelClicked event so subscribers learn when the user
 * presses it.
 */
using System;
using System.Windows.Forms;

namespace Alsabex.CustomControls
{
    public class CancelableInProgressControl : InProgressForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public event EventHandler CancelClicked;

        public CancelableInProgressControl()
            : base()
        {
            // The button is created as a local inside InitializeComponent, so afterwards it is
            // reachable only through Controls and its Click wiring.
            InitializeComponent();
            m_InProgressControl.BackColor = System.Drawing.Color.White;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Raising is skipped when nobody subscribed; the button's own sender and args are
            // forwarded, so handlers see the button, not this form, as sender.
            if (CancelClicked != null)
                CancelClicked(sender, e);
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            cancelButton.Location = new System.Drawing.Point(243, 87);
            cancelButton.Name = "CancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // CancelableInProgressControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 122);
            this.Controls.Add(cancelButton);
            this.Name = "CancelableInProgressControl";
            this.Text = "CancelableInProgressControl";
            this.Controls.SetChildIndex(cancelButton, 0); 
            this.ResumeLayout(false);

        }

        #endregion
    }
}
