using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
    /// <summary>
    /// Holds the viewer GComponents: shows their display forms as MDI children of the main window,
    /// passes the main window's display events on to them and keeps their window layout in the
    /// application configuration.
    /// </summary>
    internal class ViewerController
    {
        private MainForm m_MainForm;
        private List<ViewerGComponent> m_Viewers = new List<ViewerGComponent>();

        public event ViewerLoaded OnViewerLoaded;

        /// <summary>
        /// Call this only once. A second call would add every viewer and every handler a second
        /// time.
        /// </summary>
        public void Init(MainForm mainForm)
        {
            m_MainForm = mainForm;
            GComponentConfigurator configurator = ApplicationConfigurator.GetGComponentConfigurator();

            foreach (GComponent gComponent in configurator.GetLoadedComponents())
            {
                ViewerGComponent viewer = gComponent as ViewerGComponent;
                if (viewer == null)
                    continue;

                // The viewer is initialized before its form is fetched. It is activated only after
                // all wiring and after joining m_Viewers, so every main window event reaches it
                // from the start.
                configurator.InitializeGComponent(viewer.Name);
                Form form = viewer.GetDisplayForm();
                form.MdiParent = mainForm;
                // a viewer window the user closes is only hidden; the View menu shows it again
                form.FormClosing += DisplayFormClosingHandler;

                mainForm.OnAutoScaleModeChanged += viewer.AutoScaleModeChangedHandler;
                mainForm.OnAutoScaleGlobal += viewer.AutoScaleGlobalHandler;
                mainForm.OnAutoScaleIndividual += viewer.AutoScaleIndividualHandler;
                mainForm.OnAutoScaleOffsetOnly += viewer.AutoScaleOffsetOnlyHandler;
                mainForm.OnChannelsToDisplayChanged += viewer.ChannelsToDisplayChangedHandler;
                mainForm.ShowDigitalInOutChanged += viewer.ShowDigitalInOutChangedHandler;
                mainForm.OnXAxisScalingChanging += viewer.XAxisScalingChangingHandler;
                mainForm.OnXAxisScalingChanged += viewer.XAxisScalingChangedHandler;
                mainForm.OnZoomFactorChanged += viewer.ZoomFactorChangedHandler;
                mainForm.OnStartDisplay += viewer.StartDisplayHandler;
                mainForm.OnPauseDisplay += viewer.PauseDisplayHandler;
                mainForm.OnStartRecording += viewer.StartRecordingHandler;
                mainForm.OnStopRecording += viewer.StopRecordingHandler;
                mainForm.OnStartReplay += viewer.StartReplayHandler;
                mainForm.OnStopReplay += viewer.StopReplayHandler;
                // The main window's position goes to every viewer. NewPositionHandler, by
                // contrast, skips the viewer that reported the position.
                mainForm.OnUserSetNewPosition += viewer.SetPosition;

                viewer.OnNewPosition += NewPositionHandler;
                viewer.ReplayDataAvailable += ReplayDataAvailableHandler;
                viewer.TimeScaleAbsoluteChanged += TimeScaleAbsoluteChangedHandler;

                m_Viewers.Add(viewer);
                configurator.ActivateGComponent(viewer.Name);

                OnViewerLoaded?.Invoke(viewer);
            }

            // These are subscribed after the loop, so the save and load handlers always see the
            // full viewer list.
            ApplicationConfigurator.OnPreConfigurationSave += PreConfigurationSaveHandler;
            ApplicationConfigurator.OnConfigurationLoaded += ConfigurationLoadedHandler;
        }

        public void SetMode(OperationModes mode)
        {
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                viewer.OperationMode = mode;
            }
        }

        /// <summary>
        /// Shows the replayed file's name in the title of each viewer window.
        /// </summary>
        public void SetReplayFileName(string fileName)
        {
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                // The title shows only the file name without its folder, e.g. "C:\data\run1.h5"
                // gives "<NiceName> - run1.h5".
                viewer.GetDisplayForm().Text = viewer.Description.NiceName + " - " + Path.GetFileName(fileName);
            }
        }

        /// <summary>
        /// Stacks the visible viewer windows one below the other over the free client area.
        /// </summary>
        public void ArrangeWindows()
        {
            List<Form> visibleForms = new List<Form>();
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                Form form = viewer.GetDisplayForm();
                if (form.Visible)
                    visibleForms.Add(form);
            }
            // This also keeps the division below from dividing by zero.
            if (visibleForms.Count == 0)
                return;

            Size maxSize = m_MainForm.MaxChildWindosSize;
            // Integer division leaves the remainder unused. For example, 700 pixels over 3 windows
            // gives 233 each, leaving 1 pixel free at the bottom.
            int height = maxSize.Height / visibleForms.Count;
            for (int i = 0; i < visibleForms.Count; i++)
            {
                // A maximized or minimized window is set back to normal so the new location and
                // size take effect.
                visibleForms[i].WindowState = FormWindowState.Normal;
                visibleForms[i].Location = new Point(0, i * height);
                visibleForms[i].Size = new Size(maxSize.Width, height);
            }
        }

        public void ShowViewer(ViewerGComponent viewer)
        {
            Form form = viewer.GetDisplayForm();
            form.Show();
            form.BringToFront();
        }

        public void CloseViewer(ViewerGComponent viewer)
        {
            // The window is only hidden, not closed, so ShowViewer can show the same form again.
            viewer.GetDisplayForm().Hide();
        }

        public void StopRecordingHandler()
        {
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                viewer.StopRecordingHandler();
            }
        }

        public void StopReplayHandler()
        {
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                viewer.StopReplayHandler();
            }
        }

        private void DisplayFormClosingHandler(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is turned into hiding. Other closes, such as the main
            // window closing, go through. A close another handler already cancelled is left alone.
            if (e.CloseReason == CloseReason.UserClosing && !e.Cancel)
            {
                e.Cancel = true;
                (sender as Form).Hide();
            }
        }

        /// <summary>
        /// A position set in one viewer is taken over by the others.
        /// </summary>
        private void NewPositionHandler(GComponent sender, TimeSpan time)
        {
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                // The viewer that reported the position is skipped, because it is already there.
                if (viewer != sender)
                    viewer.SetPosition(time);
            }
        }

        private void ReplayDataAvailableHandler(object sender, EventArgs e)
        {
            // The sender must be a ViewerGComponent. Otherwise ShowViewer receives null and
            // throws.
            ShowViewer(sender as ViewerGComponent);
        }

        private void TimeScaleAbsoluteChangedHandler(object sender, EventArgs e)
        {
            bool timeScaleAbsolute = (sender as ViewerGComponent).TimeScaleAbsolute;
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                // Viewers that already match are left untouched. If the setter raises
                // TimeScaleAbsoluteChanged again, the follow-up calls find every viewer matching
                // and stop.
                if (viewer != sender && viewer.TimeScaleAbsolute != timeScaleAbsolute)
                    viewer.TimeScaleAbsolute = timeScaleAbsolute;
            }
        }

        private void PreConfigurationSaveHandler(ConfigurationCollection configuration)
        {
            // This list replaces the saved one whole. Viewers that are not loaded now drop out of
            // the saved layout.
            List<DaqViewerConfiguration> viewerConfigurations = new List<DaqViewerConfiguration>();
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                Form form = viewer.GetDisplayForm();
                DaqViewerConfiguration viewerConfiguration = new DaqViewerConfiguration();
                viewerConfiguration.Name = viewer.Name;
                viewerConfiguration.Show = form.Visible;
                viewerConfiguration.IsMaximized = form.WindowState == FormWindowState.Maximized;
                viewerConfiguration.IsMinimized = form.WindowState == FormWindowState.Minimized;
                // the normal bounds, also when the window is maximized or minimized
                Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                viewerConfiguration.Location = bounds.Location;
                viewerConfiguration.Size = bounds.Size;
                viewerConfigurations.Add(viewerConfiguration);
            }
            // This writes to ApplicationConfigurator.Configuration, not to the collection passed
            // in.
            ApplicationConfigurator.Configuration.Viewers = viewerConfigurations;
        }

        private void ConfigurationLoadedHandler(ConfigurationCollection configuration)
        {
            foreach (ViewerGComponent viewer in m_Viewers)
            {
                // Component settings are applied before window layout. A viewer with no entry
                // keeps its current settings.
                ConfigurationDataBase viewerComponentConfiguration = configuration.Get(viewer.Name);
                if (viewerComponentConfiguration != null)
                    viewer.Configure(viewerComponentConfiguration);
            }

            List<DaqViewerConfiguration> viewerConfigurations = ApplicationConfigurator.Configuration.Viewers;
            // With no saved layout, every window keeps its current place.
            if (viewerConfigurations == null)
                return;
            foreach (DaqViewerConfiguration viewerConfiguration in viewerConfigurations)
            {
                // Entries for viewers that are not loaded are skipped. Viewers without an entry
                // keep their windows as they are.
                ViewerGComponent viewer = m_Viewers.Find(v => v.Name == viewerConfiguration.Name);
                if (viewer == null)
                    continue;

                Form form = viewer.GetDisplayForm();
                // Bounds are set in the normal state and maximize or minimize comes last. That way
                // restoring returns to the saved bounds, which were taken from RestoreBounds when
                // saving.
                form.WindowState = FormWindowState.Normal;
                form.Location = viewerConfiguration.Location;
                form.Size = viewerConfiguration.Size;
                if (viewerConfiguration.Show)
                    form.Show();
                else
                    form.Hide();
                // If both flags are set, Maximized wins.
                if (viewerConfiguration.IsMaximized)
                    form.WindowState = FormWindowState.Maximized;
                else if (viewerConfiguration.IsMinimized)
                    form.WindowState = FormWindowState.Minimized;
            }
        }
    }
}
