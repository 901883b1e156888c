/*
 * Shows the bitmaps held by a BitmapHandler one at a time, letting the user step back and forth
 * through them and copy or print the one on screen. The constructor subscribes to the handler's
 * NewBitmap event, and Dispose removes that subscription again. When the window is shown it
 * displays the handler's last bitmap. Next and Previous then move through the handler's sequence,
 * and after each move the buttons are enabled or disabled from HasNext and HasPrevious. The
 * position itself is never stored here, so the handler must be the only source of navigation
 * state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Drawing.Printing;
using Alsabex.Utils;
using System.Runtime.ExceptionServices;

namespace GFeatureViewer
{
	/// <summary>
	/// Summary description for PreviousOutputWindow.
	/// </summary>
	internal class PreviousOutputWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox FeaturePictureBox;
		private System.Windows.Forms.Button PrintButton;
		private System.Windows.Forms.Button CopyButton;
		private System.Windows.Forms.Button PreviousButton;
		private System.Windows.Forms.Button NextButton;
		private System.Windows.Forms.Panel FeaturePanel;

		/// <summary>
		/// Every navigation decision asks this handler, so its HasNext and HasPrevious answers
		/// drive all button states in the window.
		/// </summary>
		private BitmapHandler m_BitmapHandler;

		/// <summary>
		/// Subscribes to NewBitmap on the given handler; the handler must not be null. On failure
		/// the partly built window is disposed and the exception rethrown.
		/// </summary>
		public PreviousOutputWindow(BitmapHandler handler)
		{
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                m_BitmapHandler = handler;
                // The event's delegate holds a reference to this window, so the handler keeps the
                // window reachable until Dispose removes the subscription.
                m_BitmapHandler.NewBitmap += new EventHandler(NewImageHandler);  
            }
            catch
            {
                Dispose(true);
                throw;
            }
		}
		#region Dispose 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        [HandleProcessCorruptedStateExceptions]
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					// The field is null when construction failed before the handler was stored, or
					// when a null handler was passed and the subscription threw; the unsubscribe
					// is then skipped.
					if(m_BitmapHandler != null)
					{
						// A fresh delegate removes the one added in the constructor, because
						// delegates compare equal when target and method match.
						m_BitmapHandler.NewBitmap -= new EventHandler(NewImageHandler);
					}
					if(components != null)
					{
						components.Dispose();
					}
				}
				finally
				{
					// Runs in finally so the form's own resources are released even if
					// unsubscribing or disposing components throws.
					base.Dispose(disposing);
				}
			}
            else
            {
                base.Dispose(disposing);    
            }
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.Button CloseButton = new System.Windows.Forms.Button();
            this.PrintButton = new System.Windows.Forms.Button();
            this.CopyButton = new System.Windows.Forms.Button();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.FeaturePictureBox = new System.Windows.Forms.PictureBox();
            this.FeaturePanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.FeaturePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            CloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            CloseButton.Location = new System.Drawing.Point(788, 324);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new System.Drawing.Size(75, 23);
            CloseButton.TabIndex = 13;
            CloseButton.Text = "Close";
            CloseButton.UseVisualStyleBackColor = true;
            // 
            // PrintButton
            // 
            this.PrintButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PrintButton.Location = new System.Drawing.Point(697, 324);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new System.Drawing.Size(75, 23);
            this.PrintButton.TabIndex = 12;
            this.PrintButton.Text = "Print";
            this.PrintButton.UseVisualStyleBackColor = true;
            this.PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // CopyButton
            // 
            this.CopyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CopyButton.Location = new System.Drawing.Point(604, 324);
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Size = new System.Drawing.Size(75, 23);
            this.CopyButton.TabIndex = 14;
            this.CopyButton.Text = "Copy";
            this.CopyButton.UseVisualStyleBackColor = true;
            this.CopyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PreviousButton.Location = new System.Drawing.Point(12, 324);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(75, 23);
            this.PreviousButton.TabIndex = 15;
            this.PreviousButton.Text = "< Previous";
            this.PreviousButton.UseVisualStyleBackColor = true;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NextButton.Location = new System.Drawing.Point(104, 324);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(75, 23);
            this.NextButton.TabIndex = 16;
            this.NextButton.Text = "Next >";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // FeaturePictureBox
            // 
            this.FeaturePictureBox.Location = new System.Drawing.Point(0, 0);
            this.FeaturePictureBox.Name = "FeaturePictureBox";
            this.FeaturePictureBox.Size = new System.Drawing.Size(636, 120);
            this.FeaturePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.FeaturePictureBox.TabIndex = 17;
            this.FeaturePictureBox.TabStop = false;
            // 
            // FeaturePanel
            // 
            this.FeaturePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FeaturePanel.AutoScroll = true;
            this.FeaturePanel.Location = new System.Drawing.Point(0, 0);
            this.FeaturePanel.Name = "FeaturePanel";
            this.FeaturePanel.Size = new System.Drawing.Size(883, 310);
            this.FeaturePanel.TabIndex = 18;
            // 
            // PreviousOutputWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 356);
            this.FeaturePanel.Controls.Add(this.FeaturePictureBox);
            this.Controls.Add(this.FeaturePanel);
            this.Controls.Add(this.NextButton);
            this.Controls.Add(this.PreviousButton);
            this.Controls.Add(this.CopyButton);
            this.Controls.Add(CloseButton);
            this.Controls.Add(this.PrintButton);
            this.Name = "PreviousOutputWindow";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Previous Output";
            this.Shown += new System.EventHandler(this.PreviousOutputWindow_Shown);
            this.ResizeEnd += new System.EventHandler(this.PreviousOutputWindow_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.FeaturePictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region Event handlers
        /// <summary>
        /// Event handler for the BitmapHandler
        /// </summary>
        private void NewImageHandler(object sender, EventArgs e)
        {
            // A new bitmap only enables navigation buttons; the image shown does not change until
            // Next or Previous is clicked.
            if (m_BitmapHandler.HasNext)
            {
                // Buttons are only ever enabled here, never disabled; disabling is left to the
                // click and Shown handlers.
                NextButton.Enabled = true;
            }
            if (m_BitmapHandler.HasPrevious)
            {
                PreviousButton.Enabled = true;
            }     			
        }

        private void CopyButton_Click(object sender, System.EventArgs e)
        {
            // Copies the image currently shown. The button is disabled if no bitmap existed when
            // the window was shown, until Next shows one.
            System.Windows.Forms.Clipboard.SetDataObject(FeaturePictureBox.Image);
        }

        private void PrintButton_Click(object sender, System.EventArgs e)
        {
            // A new printer object is made for each click, so no print state carries over between
            // prints.
            ImagePrinter dump = new ImagePrinter();
            dump.PrintImage(FeaturePictureBox.Image);
        }

        /// <summary>
        /// After moving, HasNext decides whether Next stays enabled, so it greys out at the newest
        /// bitmap.
        /// </summary>
        private void NextButton_Click(object sender, System.EventArgs e)
        {
            if (m_BitmapHandler.HasNext)
            {
                // Copy, Print and the picture box are turned on here because Next may be the first
                // move that shows any image at all.
                FeaturePictureBox.Image = m_BitmapHandler.GetNextBitmap();
                FeaturePictureBox.Visible = true;
                CopyButton.Enabled = true;
                PrintButton.Enabled = true;
                PreviousButton.Enabled = true;
                if (!m_BitmapHandler.HasNext) NextButton.Enabled = false;
            }
            else
            {
                // Corrects an enabled Next button when nothing lies ahead.
                NextButton.Enabled = false;
            }
        }

        private void PreviousButton_Click(object sender, System.EventArgs e)
        {
            if (m_BitmapHandler.HasPrevious)
            {           
                FeaturePictureBox.Image = m_BitmapHandler.GetPreviousBitmap();
                // Next is enabled without asking HasNext; a later click on Next checks HasNext
                // again before moving.
                NextButton.Enabled = true;
                // Disables Previous once the oldest bitmap is reached.
                if (!m_BitmapHandler.HasPrevious) PreviousButton.Enabled = false;
            }
            else
            {
                // Corrects a Previous button left enabled when nothing lies behind the current
                // bitmap.
                PreviousButton.Enabled = false;  
            }

        }

        /// <summary>
        /// Starts on the latest bitmap. With none, every button is disabled and the picture box
        /// hidden.
        /// </summary>
        private void PreviousOutputWindow_Shown(object sender, System.EventArgs e)
        {
            // Starting at the last bitmap means the HasNext check below normally greys out Next
            // straight away.
            Bitmap bitmap = m_BitmapHandler.GetLastBitmap();
            if (bitmap == null)
            {
                PreviousButton.Enabled = false;
                NextButton.Enabled = false;
                CopyButton.Enabled = false;
                PrintButton.Enabled = false;
                FeaturePictureBox.Visible = false;
            }
            else
            {
                PreviousButton.Enabled = true;
                NextButton.Enabled = true;
                CopyButton.Enabled = true;
                PrintButton.Enabled = true;
                FeaturePictureBox.Visible = true;
                FeaturePictureBox.Image = bitmap;
                // All buttons are enabled first, then narrowed by what lies on either side of the
                // last bitmap.
                if (!m_BitmapHandler.HasNext) NextButton.Enabled = false;
                if (!m_BitmapHandler.HasPrevious) PreviousButton.Enabled = false;
            }
        }

        private void PreviousOutputWindow_ResizeEnd(object sender, System.EventArgs e)
        {
        }

        #endregion
    }
}
