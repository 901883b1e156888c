using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using Tests.Main;
using VideoCapture;
using Xunit;
using ScopeControl = Bravofen.GScope.WinForms.SampledScope;

namespace Tests.Video
{
    /// <summary>
    /// One MainWindow is shared by every test in the "Video" collection. The tests run in name
    /// order, A to E, and each builds on the state the one before it left.
    /// </summary>
    [CollectionDefinition("Video")]
    public class VideoCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The video viewer in one main window, step by step: the camera in video mode Display, the
    /// video settings, a recording with its video in mode Record, its replay, and a file without
    /// video.
    /// </summary>
    [Collection("Video")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class VideoTests
    {
        /// <summary>
        /// Static, so C's recording is the file D and E open.
        /// </summary>
        private static readonly string s_Directory = Path.Combine(Path.GetTempPath(), "video-" + Guid.NewGuid().ToString("N"));
        private readonly MainWindow m_Window;

        public VideoTests(MainWindow window)
        {
            m_Window = window;
        }

        private static ViewerGComponent Viewer(string name)
        {
            return (ViewerGComponent)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent(name);
        }

        private static VideoGComponent.VideoGComponent Video
        {
            get { return (VideoGComponent.VideoGComponent)Viewer("VideoGComponent"); }
        }

        private static string Recording
        {
            // Only one recording exists until E copies it. After that, First could return either
            // file.
            get { return Directory.GetFiles(s_Directory, "*.hdf5").First(); }
        }

        /// <summary>
        /// The video mode chosen on the main tool strip: 0 Off, 1 Display, 2 Record.
        /// </summary>
        private void VideoMode(int index)
        {
            // Runs on the window's UI thread.
            m_Window.Do(() => ((ToolStripComboBox)m_Window.ToolItem("m_VideoToolStripComboBox")).SelectedIndex = index);
        }

        /// <summary>
        /// The video window is shown with the (camera's or file's) video renderer's window in it.
        /// </summary>
        private bool ShowsVideo()
        {
            Form window = Video.GetDisplayForm();
            return m_Window.Get(() => window.Visible && MainWindow.Controls(window).Any(c => c.Name == "VideoRendererWindow" && c.Visible));
        }

        [Fact]
        public void A_DisplayShowsTheCameraInTheVideoWindowAndOffHidesIt()
        {
            // Mode 1 is Display.
            VideoMode(1);
            Assert.True(ShowsVideo());
            Assert.True(m_Window.Get(() => m_Window.MenuItem("VideoGComponent").Checked));

            VideoMode(0);
            Assert.False(m_Window.Get(() => Video.GetDisplayForm().Visible));
            m_Window.AssertAnswered();
        }

        [Fact]
        public void B_TheVideoSettingsOfferTheCameraItsMicrophoneAndTheProfilesAndKeepTheChoice()
        {
            // the settings are offered while video is on
            VideoMode(1);
            string[][] offered = null;
            // The handler is registered before the click that opens the dialog.
            m_Window.Answer("Video", f =>
            {
                offered = new[] { "VideoDeviceComboBox", "AudioDeviceComboBox", "ProfileComboBox" }
                    .Select(n => MainWindow.Find<ComboBox>(f, n))
                    .Select(c => c.Items.Cast<object>().Select(c.GetItemText).ToArray()).ToArray();
                // Index 6 is "256kBit", as asserted below.
                MainWindow.Find<ComboBox>(f, "ProfileComboBox").SelectedIndex = 6;
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("Video...");
            string chosen = null;
            m_Window.Answer("Video", f =>
            {
                chosen = MainWindow.Find<ComboBox>(f, "ProfileComboBox").Text;
                // Cancel, so the second opening only reads the choice kept from the first.
                MainWindow.Find<Button>(f, "CancelButton").PerformClick();
            });
            m_Window.Click("Video...");

            m_Window.AssertAnswered();
            Assert.Equal(new[] { "Stand-in Camera" }, offered[0]);
            Assert.Equal(new[] { "Stand-in Camera Microphone" }, offered[1]);
            Assert.Equal(15, offered[2].Length);
            Assert.Equal("256kBit", offered[2][6]);
            Assert.Equal("256kBit", chosen);
        }

        [Fact]
        public void C_RecordWritesTheVideoBesideTheRecordingWhileItRunsAndStopsWithIt()
        {
            // Administrator mode and the simulator hardware are needed before a recording can
            // start.
            m_Window.EnterAdministratorMode();
            m_Window.SelectHardware("DAQSimulator", "Serial Number 1");

            VideoMode(2);
            // Started before recording begins, so the elapsed time bounds the video length from
            // above.
            Stopwatch recording = Stopwatch.StartNew();
            m_Window.RecordBehindLicence(s_Directory);
            // The video sits beside the recording, named with ".asf" appended to its path.
            string video = Recording + ".asf";
            Assert.True(File.Exists(video));
            Assert.True(ShowsVideo());
            // At least 1.5 s of video, the lower bound checked below.
            Thread.Sleep(1500);
            m_Window.Click("StopToolStripMenuItem");
            recording.Stop();
            m_Window.AssertAnswered();

            // the file holds the video up to the recording's stop; the camera is shown again
            TimeSpan length = m_Window.Get(() =>
            {
                using (var capture = new Capture(null, null, null))
                {
                    capture.setupReplay(video);
                    return capture.getDuration();
                }
            });
            // Between the 1.5 s slept and the stopwatch's time.
            Assert.InRange(length.TotalSeconds, 1.5, recording.Elapsed.TotalSeconds);
            Assert.True(ShowsVideo());
        }

        [Fact]
        public void D_TheVideoOfAReplayFollowsTheReplayPositionAndItsSeekBarMovesTheReplay()
        {
            // Opens the file C recorded.
            m_Window.OpenBehindLicence(Recording);
            Assert.Equal("Mode: Replay", m_Window.Status(0));
            Assert.True(ShowsVideo());
            HScrollBar seekBar = MainWindow.Find<HScrollBar>(Video.GetDisplayForm(), "m_seekBar2");
            // The seek bar steps in 0.1 s, since Value 5 means 0.5 s below. A maximum of 15 or
            // more means at least 1.5 s.
            Assert.True(m_Window.Get(() => seekBar.Enabled && seekBar.Maximum >= 15));

            m_Window.Do(() =>
            {
                m_Window.ToolItem("m_HoursTextBox").Text = "0";
                m_Window.ToolItem("m_MinutesTextBox").Text = "0";
                m_Window.ToolItem("m_SecondsTextBox").Text = "1";
                m_Window.ToolItem("jumpToButton").PerformClick();
            });
            Assert.Equal(1.0, m_Window.Get(() => Video.GetPosition()).TotalSeconds, 3);

            // the seek bar moved to 0.5 s: the data viewer's cursor, where the replay goes on
            m_Window.Do(() =>
            {
                // Setting Value raises no Scroll event, so OnScroll is invoked directly, as a
                // user's scroll would be.
                seekBar.Value = 5;
                typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(seekBar, new object[] { new ScrollEventArgs(ScrollEventType.SmallDecrement, 5) });
            });
            ScopeControl scope = MainWindow.RawViewerScope;
            // 5 steps of 0.1 s put the data viewer's cursor at 0.5 s.
            Assert.Equal(0.5, m_Window.Get(() => scope.GetMovableCursorPosition()), 3);
            Assert.Equal(0.5, m_Window.Get(() => Video.GetPosition()).TotalSeconds, 3);
            m_Window.AssertAnswered();
        }

        [Fact]
        public void E_AFileWithoutVideoShowsNoVideoWindow()
        {
            // Closing leaves replay, so Display shows the camera again.
            m_Window.Click("CloseToolStripMenuItem");
            VideoMode(1);
            Assert.True(ShowsVideo());

            // A copy of the recording without a matching ".asf" file beside it.
            string withoutVideo = Path.Combine(s_Directory, "without-video.hdf5");
            File.Copy(Recording, withoutVideo);
            m_Window.OpenBehindLicence(withoutVideo);
            Assert.Equal("Mode: Replay", m_Window.Status(0));
            Assert.False(m_Window.Get(() => Video.GetDisplayForm().Visible));
            m_Window.AssertAnswered();
        }
    }
}
