using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bravofen.Filtering;
using DAQ;
using FendaRel;
using SDInet;
using Tests.Main;
using Xunit;

namespace Tests.EndToEnd
{
    /// <summary>
    /// Every test in this collection gets the same MainWindow instance. Tests run in name order, so
    /// each one starts from the state the previous test left.
    /// </summary>
    [CollectionDefinition("First acquisition")]
    public class FirstAcquisitionCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The first acquisition from the main window, step by step in one window: the simulator is
    /// chosen and set to 200 Hz, channels 1 and 2, a 5 Hz sine of 50 uV on 10 uV; it is shown,
    /// recorded and replayed in the raw data viewer.
    /// </summary>
    [Collection("First acquisition")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class FirstAcquisitionTests
    {
        /// <summary>
        /// Lets reflection reach the non-public instance members GetScopeModule and OnScroll.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Created once per run and made unique by the Guid. The recording made in D is the only
        /// .hdf5 file here, which the Single() calls in D and E depend on.
        /// </summary>
        private static readonly string s_Directory = Path.Combine(Path.GetTempPath(), "first-acquisition-" + Guid.NewGuid().ToString("N"));
        private readonly MainWindow m_Window;

        public FirstAcquisitionTests(MainWindow window)
        {
            m_Window = window;
        }

        /// <summary>
        /// The simulator's sample n at 200 Hz: 10 + 50·sin(2π·5·n/200). The period is 40 samples,
        /// so n = 10 gives 60 and n = 30 gives -40.
        /// </summary>
        private static double Sine(long sample)
        {
            return 10 + 50 * Math.Sin(2 * Math.PI * 5 * sample / 200);
        }

        /// <summary>
        /// The scope's last samples of both channels are the configured sine at their time.
        /// </summary>
        private bool ScopeHoldsTheSine()
        {
            ScopeData sdi = MainWindow.RawViewerData;
            double[,] data = sdi.Data;
            // The page's start time in seconds times 200 gives the index of its first sample. For
            // example, 1.0 s gives 200.
            long position = (long)Math.Round(sdi.RelativeTime * 200);
            // After a pause the data is null. Any row count other than two fails, because A
            // switches off channels 3 to 16.
            if (data == null || data.GetLength(0) != 2)
                return false;
            // Channel 1 must match the sine within 1e-3. Channel 2 gets the same signal, so it
            // must equal channel 1 exactly.
            for (int s = 0; s < data.GetLength(1); s++)
                if (Math.Abs(data[0, s] - Sine(position + s)) > 1e-3 || data[1, s] != data[0, s])
                    return false;
            return true;
        }

        [Fact]
        public void A_TheSimulatorIsChosenInTheHardwareDialogAndConfiguredThroughItsDialog()
        {
            // hardware is an administrator's setting; a first start has the empty password
            m_Window.EnterAdministratorMode();

            string[] offered = null;
            // Each answer is set up before the click that opens its dialog.
            m_Window.Answer("Select Hardware", f =>
            {
                TreeView available = MainWindow.Find<TreeView>(f, "AvailableHardwareTreeView");
                // Read before Add is clicked, so each entry is a hardware type with the number of
                // devices offered when the dialog opened.
                offered = available.Nodes.Cast<TreeNode>().Select(n => n.Name + ": " + n.Nodes.Count).ToArray();
                available.SelectedNode = available.Nodes["DAQSimulator"].Nodes["Serial Number 1"];
                MainWindow.Find<Button>(f, "AddHardwareButton").PerformClick();
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("selectHardwareToolStripMenuItem");
            m_Window.Answer("DAQ Simulator Configuration", f =>
            {
                MainWindow.Find<ComboBox>(f, "SampleRateComboBox").Text = "200";
                MainWindow.Find<ComboBox>(f, "AmplitudeComboBox").Text = "50";
                MainWindow.Find<ComboBox>(f, "DcOffsetComboBox").Text = "10";
                MainWindow.Find<ComboBox>(f, "SignalFrequencyComboBox").Text = "5";
                // Only channels 1 and 2 stay on. The status bar's "Total Chan.: 2" and the two
                // rows ScopeHoldsTheSine expects both rely on this.
                for (int channel = 3; channel <= 16; channel++)
                    MainWindow.Find<CheckBox>(f, "channel" + channel + "CheckBox").Checked = false;
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("DAQ Simulator...");

            m_Window.AssertAnswered();
            // Both lists are sorted, so the order of the tree is not part of the check.
            Assert.Equal(new[] { "DAQSimulator: 12", "DAQSimulator2: 16", "GBSAmpComponent: 1", "GUsbAmp3Component: 2", "GHiAmpComponent: 2", "GMobiLabPlusComponent: 1", "GNautilusComponent: 1" }.OrderBy(n => n), offered.OrderBy(n => n));
            Assert.Equal("Mode: Standard", m_Window.Status(0));
            Assert.Equal("Sampling[Hz]: 200", m_Window.Status(1));
            Assert.Equal("Total Chan.: 2", m_Window.Status(2));
        }

        [Fact]
        public void B_PlayShowsTheSimulatorsSamplesInTheViewerPauseStopsThemAndPlayGoesOn()
        {
            m_Window.Click("PlayToolStripMenuItem");
            // The predicate is polled until it holds or three seconds have passed, since the first
            // page takes time to arrive.
            Assert.True(SpinWait.SpinUntil(ScopeHoldsTheSine, 3000));

            m_Window.Click("PauseToolStripMenuItem");
            Assert.Equal("Mode: Standard", m_Window.Status(0));
            // Pausing clears the viewer's data but keeps the standard mode.
            Assert.Null(MainWindow.RawViewerData.Data);

            m_Window.Click("PlayToolStripMenuItem");
            Assert.True(SpinWait.SpinUntil(ScopeHoldsTheSine, 3000));
            m_Window.Click("PauseToolStripMenuItem");
            m_Window.AssertAnswered();
        }

        [Fact]
        public void C_TimeScaleZoomAutoscaleAndChannelsSetOnTheMainToolStripReachTheViewer()
        {
            // The zoom and autoscale state is read from the scope module reached through the
            // non-public GetScopeModule.
            var renderer = (gSCOPE_qtLib.SampledScopeStandIn)typeof(global::Bravofen.GScope.WinForms.GScopeControl).GetMethod("GetScopeModule", Any).Invoke(MainWindow.RawViewerScope, null);
            // Set up before the actions. invalidZoom() gives the message text afterwards.
            Func<string> invalidZoom = m_Window.Press("Error");
            m_Window.Do(() =>
            {
                // a zoom factor that is no number is refused by Zoom In before the box is left
                m_Window.ToolItem("ZoomToolStripTextBox").Text = "abc";
                m_Window.ToolItem("ZoomInToolStripButton").PerformClick();
                // Asserted below as a displayed time of 1.0 s.
                m_Window.UpDown("SecondsToolStripNumericUpDown").Value = 1;
                // Both autoscale settings are asserted, so the later one-off click must leave
                // continuous autoscale on.
                m_Window.ToolItem("AutoScaleToolStripButton").PerformClick();
                // a one-off autoscale sets the zoom back to 100 %
                m_Window.ToolItem("autoScaleIndividualToolStripButton").PerformClick();
                // Starting from 100 %, this is the one Zoom In that is accepted, and it gives the
                // factor 2.0 asserted below.
                m_Window.ToolItem("ZoomInToolStripButton").PerformClick();
                m_Window.UpDown("ChannelValueToolStripNumericUpDown").Value = 1;
            });

            m_Window.AssertAnswered();
            Assert.Equal("The zoom factor is not a valid number.", invalidZoom());
            Assert.Equal(1.0, MainWindow.RawViewerScope.GetDisplayedTime());
            Assert.Equal(2.0, renderer.ZoomFactors[0]);
            Assert.True(renderer.ContinuousAutoscale);
            Assert.Equal("Individual", renderer.Autoscale);
            Assert.Equal(1u, MainWindow.RawViewerScope.GetDisplayedChannelsCount());
        }

        [Fact]
        public void D_RecordIsRefusedByTheLicenceAndBehindTheCheckTheFileHoldsTheSamplesAndTheMarker()
        {
            // Set up before Record, whose refusal shows this message box.
            Func<string> refused = m_Window.Press("Info");
            m_Window.Click("RecordToolStripMenuItem");
            Assert.Equal("Recording is not allowed by the licence.", refused());

            // Defining marker "b" makes the B key press below a recorded marker.
            m_Window.Answer("Marker Definition", f =>
            {
                MainWindow.Find<TextBox>(f, "m_KeyTextBox").Text = "b";
                MainWindow.Find<TextBox>(f, "m_DescriptionTextBox").Text = "Blink";
                MainWindow.Find<Button>(f, "m_AddButton").PerformClick();
                MainWindow.Find<Button>(f, "m_OKButton").PerformClick();
            });
            m_Window.Click("Markers...");

            m_Window.RecordBehindLicence(s_Directory);
            Assert.Equal("Mode: Recording", m_Window.Status(0));
            // About 2 s before the marker and 2.3 s after it, so roughly 860 samples at 200 Hz.
            // The range 700 to 1200 leaves room for start and stop latency.
            Thread.Sleep(2000);
            m_Window.Do(() => m_Window.Key(Keys.B));
            Thread.Sleep(2300);
            m_Window.Click("StopToolStripMenuItem");
            m_Window.AssertAnswered();
            Assert.Equal("Mode: Standard", m_Window.Status(0));

            using (var hdf5 = new IOControllerHdf5CLI())
            {
                IOElementCLI raw = hdf5.openReadOnly(Directory.GetFiles(s_Directory, "*.hdf5").Single(), "RawData");
                int count = (int)raw.size("Samples")[0];
                float[,] samples = null;
                raw.readByRef("Samples", ref samples, 0, (ulong)count);
                raw.close();
                Assert.InRange(count, 700, 1200);
                for (int s = 0; s < count; s++)
                    Assert.Equal(Sine(s), samples[1, s], 3);

                IOElementCLI markers = hdf5.openReadOnly(Directory.GetFiles(s_Directory, "*.hdf5").Single(), "AsynchronData");
                int[,] time = null, type = null;
                markers.readByRef("Time", ref time, 0, 1);
                markers.readByRef("TypeID", ref type, 0, 1);
                // The marker's TypeID is resolved through the type list stored in the same file.
                var types = (List<AsynchronSignalDescription>)markers.read("AsynchronSignalTypes", typeof(AsynchronSignalDescriptionList));
                markers.close();
                // fired meanwhile: a second or more after the start and before the stop
                Assert.InRange(time[0, 0], 200, count - 200);
                Assert.Equal("b", types.Single(d => d.ID == type[0, 0]).Name);
            }
        }

        [Fact]
        public void E_TheRecordingIsReplayedPagedJumpedInAndTheNavigatorListsItsMarker()
        {
            // Opens the file recorded by D, which runs first because of the name order.
            m_Window.OpenBehindLicence(Directory.GetFiles(s_Directory, "*.hdf5").Single());
            Assert.Equal("Mode: Replay", m_Window.Status(0));
            // Replay starts at 0 s, so ScopeHoldsTheSine compares from sine sample 0.
            Assert.Equal(0.0, MainWindow.RawViewerData.RelativeTime);
            Assert.True(ScopeHoldsTheSine());

            m_Window.Do(() =>
            {
                ScrollBar scrollBar = MainWindow.Find<ScrollBar>(MainWindow.RawViewer, "horizontalScrollBar");
                // OnScroll is protected. Invoking it with EndScroll at value 10 acts like the end
                // of a drag, and here it lands the page at 1.0 s.
                typeof(ScrollBar).GetMethod("OnScroll", Any).Invoke(scrollBar, new object[] { new ScrollEventArgs(ScrollEventType.EndScroll, 10) });
            });
            Assert.Equal(1.0, MainWindow.RawViewerData.RelativeTime, 6);
            Assert.True(ScopeHoldsTheSine());

            m_Window.Do(() =>
            {
                m_Window.ToolItem("m_HoursTextBox").Text = "0";
                m_Window.ToolItem("m_MinutesTextBox").Text = "0";
                m_Window.ToolItem("m_SecondsTextBox").Text = "3";
                m_Window.ToolItem("jumpToButton").PerformClick();
            });
            // Jumping to 0:00:03 must leave the page start after 2 s and no later than 3 s.
            Assert.InRange(MainWindow.RawViewerData.RelativeTime, 2.01, 3.0);
            Assert.True(ScopeHoldsTheSine());

            ListView navigator = MainWindow.Find<ListView>(MainWindow.RawViewer, "lvAsynchronSignals");
            // The navigator's second column holds the marker's name.
            Assert.Equal("b", m_Window.Get(() => navigator.Items.Cast<ListViewItem>().Single().SubItems[1].Text));
            m_Window.AssertAnswered();
        }

        [Fact]
        public void F_AVisualizationFilterChosenOnTheViewersToolStripChangesTheSamplesHandedToTheScope()
        {
            // the page holds 5 whole periods: their mean is the offset, which the highpass removes
            Func<double> mean = () => MainWindow.RawViewerData.Data.Cast<double>().Average();
            Assert.Equal(10, mean(), 3);
            m_Window.Do(() =>
            {
                var highpass = (ToolStripComboBox)m_Window.ToolItem("highpassToolStripComboBox");
                // Chooses the first shipped highpass description with a 1 Hz lower cutoff.
                highpass.SelectedItem = highpass.Items.Cast<DigitalFilterDescription>().First(x => x.LowerCutoffFrequency == 1);
            });

            m_Window.AssertAnswered();
            Assert.InRange(mean(), -3, 3);
        }
    }
}
