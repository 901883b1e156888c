/*
 * Lays out a panel of viewer panes and keeps them in step. The panes are the child controls of
 * panel1: they are stacked top to bottom to fill the panel, and position, start position,
 * time-scale mode and start time are passed on to each of them. A Resize normally runs the layout
 * again. During a user drag (ResizeBegin to ResizeEnd), m_ResizeHackFlag holds the layout back,
 * and ResizeEnd runs it once. Closing the form is cancelled unless the target component is in one
 * of four idle or paused modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;

namespace GFeatureViewer
{
    /// <summary>
    /// Summary description for GFeatureViewerForm.
    /// </summary>
    public class GFeatureViewerForm : FendaRel.GComponentForm
    {
        protected int m_ClientHeight = 0;
        protected int m_ClientWidth = 0;
        /// <summary>
        /// True only between ResizeBegin and ResizeEnd; while true, the Resize handler skips
        /// PlaceFeatures.
        /// </summary>
        protected bool m_ResizeHackFlag;

        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public virtual System.Windows.Forms.Panel Panel1 
        {
            get { return panel1; }
        }

        private FendaRel.GViewerPane m_TopMostViewerPane;
        private bool m_TimeScaleAbsolute = false;

		public GFeatureViewerForm()
		{
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                // hack to prevent order of resizing and moving events
                m_ResizeHackFlag = false;
            }
            catch
            {
                // Disposes the partly built form (its components, then the base) before the
                // exception is rethrown to the caller.
                Dispose(true);
                throw;
            }

		}

        /// <summary>
        /// places all pane in panel1 on new boundaries
        /// </summary>
        public void PlaceFeatures()
        {
            // With an empty panel nothing happens, so m_TopMostViewerPane keeps whatever value it
            // had; before any layout with panes, GetTopMostGViewerPane returns null.
            if(panel1.Controls.Count > 0)
            {
                // save first control c as viewer pane
                m_TopMostViewerPane = (FendaRel.GViewerPane) panel1.Controls[0];
                // While hidden, only the top pane reference is refreshed; VisibleChanged runs the
                // same handler as Resize, so the layout happens once the form is shown.
                if(Visible) 
                {
                    int height = 100;
                    int defaultHeight = 100;
                    // The window frame, caption and 3D borders taken from system metrics are
                    // subtracted from the outer form size, so the panel fits inside the window.
                    int defaultBorderThickness = SystemInformation.Border3DSize.Width+ SystemInformation.BorderSize.Width;
                    int rightBorder = 3 + SystemInformation.VerticalResizeBorderThickness + defaultBorderThickness;
                    int bottomBorder = 3 + SystemInformation.HorizontalResizeBorderThickness + 
                        SystemInformation.CaptionHeight + SystemInformation.Border3DSize.Height + 
                        SystemInformation.BorderSize.Height;

                    panel1.SetBounds(1, 1, Width - rightBorder, Height  - bottomBorder);
                    int extraPixels = 0;
                    // Panes are stretched only if each can get at least 100 pixels. Example: a
                    // panel 301 high with 3 panes gives 300 / 3 = 100 per pane. With 4 panes, 400
                    // > 300, so each pane stays at 100 and the panel's AutoScroll shows a scroll
                    // bar.
                    if(panel1.Controls.Count * defaultHeight <= panel1.Height - 1)
                    {
                        if( Controls.Count > 0 ) height = (panel1.Height - 1) / (panel1.Controls.Count);
                        // When the panes fit, they are made one pixel narrower than the panel.
                        extraPixels = 1;
                    }
                    int y = 0;
                    foreach(Control c in panel1.Controls) 
                    {
                        if(! (c is FendaRel.GViewerPane)) 
                        {
                            // Panes earlier in the collection have already been repositioned when
                            // this throws.
                            throw new System.Exception("GFeatureViewerForm: Unexpected control in Featurepanel"); 
                        }
                        // Panes are stacked in Controls order; with integer division, any
                        // remainder pixels at the bottom stay unused.
                        c.SetBounds(0,y, panel1.Width - extraPixels, height);
                        y += height;
                    }
                }
            }
        }

        public void SetPosition(TimeSpan time)
        {
            foreach (FendaRel.GViewerPane pane in GetViewerPanes()) {
                pane.SetPosition(time);
            }
        }

        public void SetStartPosition(FendaRel.GViewerPane source, TimeSpan startTime)
        {
            foreach (FendaRel.GViewerPane pane in GetViewerPanes()) {
                // The pane that reported the new start is skipped, so its own start is not reset.
                if (pane != source) pane.SetStartPosition(startTime);
            }
        }

        public FendaRel.GViewerPane GetTopMostGViewerPane()
        {
            return m_TopMostViewerPane;
        }

        internal void StartDisplay()
        {
            // One timestamp is shared by all panes, so they have a common time origin.
            DateTime offset = DateTime.UtcNow;
            foreach (FendaRel.GViewerPane pane in GetViewerPanes()) {
                pane.TimeScaleAbsolute = TimeScaleAbsolute;
                pane.StartTimeUTC = offset;
            }
        }

        internal void StopReplay()
        {
            foreach(Control c in panel1.Controls) {
                FendaRel.GViewerPane pane = c as FendaRel.GViewerPane;
                if (pane != null) {
                    // The time is read again for each pane, so the panes may get slightly
                    // different values.
                    DateTime offset = DateTime.UtcNow;
                    pane.StartTimeUTC = offset;
                }
            }
        }

        public bool TimeScaleAbsolute {
            get { return m_TimeScaleAbsolute; }
            // Existing panes are updated at once; panes added later get the value only when
            // StartDisplay runs.
            set { SetTimeScaleAbsolute(value); }
        }

        //Utility functions:

        private void SetTimeScaleAbsolute(bool value)
        {
            m_TimeScaleAbsolute = value;
            foreach (FendaRel.GViewerPane pane in GetViewerPanes()) {
                pane.TimeScaleAbsolute = value;
            }
        }


        private List<FendaRel.GViewerPane> GetViewerPanes()
        {
            // Returns a new list, so callers iterate a snapshot; non-pane controls are skipped
            // silently here, whereas PlaceFeatures throws on them.
            List<FendaRel.GViewerPane> list = new List<FendaRel.GViewerPane>();
            foreach (Control c in panel1.Controls) {
                FendaRel.GViewerPane pane = c as FendaRel.GViewerPane;
                if (pane != null) {
                    list.Add(pane);
                }
            }
            return list;
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(367, 297);
            this.panel1.TabIndex = 0;
            // 
            // GFeatureViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightBlue;
            this.ClientSize = new System.Drawing.Size(398, 318);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(152, 169);
            this.Name = "GFeatureViewerForm";
            this.ShowIcon = false;
            this.Text = "Feature Viewer";
            this.ResizeBegin += new System.EventHandler(this.GFeatureViewerForm_ResizeBegin);
            this.VisibleChanged += new System.EventHandler(this.GFeatureViewerForm_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GFeatureViewerForm_FormClosing);
            this.Resize += new System.EventHandler(this.GFeatureViewerForm_Resize);
            this.ResizeEnd += new System.EventHandler(this.GFeatureViewerForm_ResizeEnd);
            this.ResumeLayout(false);

        }
        #endregion
        #region Event handlers 
        private void GFeatureViewerForm_Resize(object sender, System.EventArgs e)
        {
            // turn of scroll bar
            AutoScroll = false;
            if(!m_ResizeHackFlag) 	{
                PlaceFeatures();
            }
        }

        private void GFeatureViewerForm_ResizeBegin(object sender, System.EventArgs e)
        {
            AutoScroll = false;
            // turn of scroll bar
            HScroll = false;
            panel1.AutoScroll = false;
            // Set after scrolling is turned off, so Resize events during the drag do no layout.
            m_ResizeHackFlag = true;
        }

        private void GFeatureViewerForm_ResizeEnd(object sender, System.EventArgs e)
        {
            // Cleared before the handler call below so that the call actually runs PlaceFeatures;
            // panel scrolling is restored first.
            m_ResizeHackFlag = false;
            panel1.AutoScroll = true;
            GFeatureViewerForm_Resize(sender, e);
        }

        private void GFeatureViewerForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Never close this form by user action
            switch (TargetGComponent.OperationMode) {
                case FendaRel.OperationModes.NoDevice:
                case FendaRel.OperationModes.Idle:
                case FendaRel.OperationModes.PlayPausedEndOfSource:
                case FendaRel.OperationModes.PlayPaused:
                    break;
                // Any other mode cancels the close, so the form stays open.
                default:
                    e.Cancel = true; //for closing application
                    break;
            }
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                try
                {
                    if (components != null) 
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    // Inside finally, so the base form is still disposed even if
                    // components.Dispose throws.
                    base.Dispose(disposing);
                }
            }
            else 
            {
                // When not disposing, only the base class cleanup runs; components is left
                // untouched.
                base.Dispose(disposing);    
            }
        }
        #endregion

    }
}
