using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Tests.Main
{
    /// <summary>
    /// All test classes in the "Main window" collection share one MainWindow, which xunit creates
    /// before the first test and disposes after the last. Tests in one collection never run at the
    /// same time.
    /// </summary>
    [CollectionDefinition("Main window")]
    public class MainWindowCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// Runs the tests of a class in the order of their names: they go through one main window,
    /// step by step, as a user would.
    /// </summary>
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            // Ordinal order on the name makes the leading letter decide: A to K run in turn and Z
            // runs last. That matters because Z closes the window and disposes the form.
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// The jobs of the main window, one after the other in one window.
    /// </summary>
    [Collection("Main window")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class MainFormTests
    {
        private readonly MainWindow m_Window;

        public MainFormTests(MainWindow window)
        {
            m_Window = window;
        }

        /// <summary>
        /// A new GUID-named directory on each call keeps runs apart. Nothing deletes it.
        /// </summary>
        private static string NewDirectory()
        {
            string directory = Path.Combine(Path.GetTempPath(), "main-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return directory;
        }

        /// <summary>
        /// Answers the password dialog with the password (and OK).
        /// </summary>
        private void Password(string password)
        {
            // The answer is queued before the click that opens the dialog, as at every call.
            m_Window.Answer("Administrator Mode", f =>
            {
                MainWindow.Find<TextBox>(f, "m_PasswordTextBox").Text = password;
                MainWindow.Find<Button>(f, "m_OKButton").PerformClick();
            });
        }

        [Fact]
        public void A_OpensWithTheComponentsTheirMenusAndTheStrips()
        {
            // no box at all while the window starts (neither the program's nor the viewer's)
            Assert.Empty(m_Window.StartMessages);
            m_Window.Do(() =>
            {
                GComponentConfigurator configurator = ApplicationConfigurator.GetGComponentConfigurator();
                // Both sides are sorted, so the order in which components are loaded does not
                // matter.
                Assert.Equal(new[] { "IoHdf5GComponent", "KeyboardMarker", "RawDataScope", "DAQSimulator", "DAQSimulator2", "VideoGComponent", "GBSAmpComponent", "EPScope", "GFeatureViewer", "NORSAVIKComponent", "VALBEBEXComponent", "GUsbAmp3Component", "GHiAmpComponent", "GMobiLabPlusComponent", "GNautilusComponent" }.OrderBy(n => n),
                             configurator.GetLoadedComponents().Select(c => c.Name).OrderBy(n => n));
                Assert.Equal(GComponentState.ACTIVATED, configurator.GetGComponentState("IoHdf5GComponent"));
                Assert.Equal(GComponentState.ACTIVATED, configurator.GetGComponentState("RawDataScope"));

                // the forms' menus: record setup (hidden), markers, the viewer's settings and its View entry
                Assert.False(m_Window.MenuItem("Recording...").Available);
                Assert.NotNull(m_Window.MenuItem("Markers..."));
                Assert.NotNull(m_Window.MenuItem("Channels..."));
                Assert.Equal("Raw Data Viewer", m_Window.MenuItem("RawDataScope").Text);
                // the factory settings show the viewer
                Assert.True(m_Window.MenuItem("RawDataScope").Checked);

                Assert.Equal("Mode: No Device", m_Window.Status(0));
                // the factory settings' channels and seconds (as the user sees them)
                Assert.Equal(8m, decimal.Parse(m_Window.UpDown("ChannelValueToolStripNumericUpDown").Text));
                Assert.Equal(10m, decimal.Parse(m_Window.UpDown("SecondsToolStripNumericUpDown").Text));
                Assert.Equal("g.Recorder", m_Window.Form.Text);
            });
        }

        [Fact]
        public void B_AdministratorModeNeedsThePasswordWhichCanBeChanged()
        {
            // a wrong password is refused, the dialog stays until cancelled
            Password("wrong");
            // The answers are queued in the order the dialogs appear: the password dialog with
            // "wrong", the refusal box, then the password dialog again, this time cancelled.
            Func<string> refused = m_Window.Press("Invalid Password");
            m_Window.Press("Administrator Mode", DialogResult.Cancel);
            m_Window.Click("administratorModeToolStripMenuItem");
            // The refusal text is only read after the click has returned.
            Assert.Equal("The password is not valid.", refused());
            Assert.False(m_Window.Get(() => m_Window.MenuItem("administratorModeToolStripMenuItem").Checked));

            // the (empty) password is changed from the dialog, then the new one is asked for
            m_Window.Answer("Administrator Mode", f => MainWindow.Find<Button>(f, "m_ChangePasswordButton").PerformClick());
            m_Window.Answer("Change Password", f =>
            {
                MainWindow.Type(MainWindow.Find<TextBox>(f, "m_OldPasswordTextBox"), '\r');
                MainWindow.Find<TextBox>(f, "m_NewPasswordTextBox").Text = "secret";
                TextBox retype = MainWindow.Find<TextBox>(f, "m_RetypeNewPasswordTextBox");
                retype.Text = "secret";
                MainWindow.Type(retype, '\r');
                MainWindow.Find<Button>(f, "m_OKButton").PerformClick();
            });
            // E enters administrator mode again with this password.
            Password("secret");
            m_Window.Click("administratorModeToolStripMenuItem");
            m_Window.AssertAnswered();
            m_Window.Do(() =>
            {
                Assert.True(m_Window.MenuItem("administratorModeToolStripMenuItem").Checked);
                Assert.Equal(UserRoles.Administrator, ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("KeyboardMarker").UserRole);

                // Back to user mode, so the next tests start as a user.
                m_Window.MenuItem("UserModeMenu").PerformClick();
                Assert.True(m_Window.MenuItem("UserModeMenu").Checked);
                Assert.Equal(UserRoles.User, ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("KeyboardMarker").UserRole);
            });
        }

        [Fact]
        public void C_ASavedSetupIsLoadedAgain()
        {
            string file = Path.Combine(NewDirectory(), "setup.xml");
            NumericUpDown seconds = m_Window.Get(() => m_Window.UpDown("SecondsToolStripNumericUpDown"));
            // The value is set on the window's thread.
            m_Window.Do(() => seconds.Value = 3);
            m_Window.ChooseFile(file);
            m_Window.Click("SaveSetupAsToolStripMenuItem");
            // Saving also writes a ".typeinfo" file beside the setup.
            Assert.True(File.Exists(file + ".typeinfo"));

            // Changing to 7 before loading shows that the 3 comes from the file, not from a value
            // that stayed.
            m_Window.Do(() => seconds.Value = 7);
            m_Window.ChooseFile(file);
            m_Window.Click("LoadSetupToolStripMenuItem");
            m_Window.AssertAnswered();
            // The Text is checked, which is what the user sees, not only the Value.
            Assert.Equal(3m, m_Window.Get(() => decimal.Parse(seconds.Text)));
            // Only the file name is kept, not its directory.
            Assert.Equal("setup.xml", m_Window.Get(() => ApplicationConfigurator.Configuration.CurrentSettingsFileName));
        }
        [Fact]
        public void D_AConfigurationOfAnOlderVersionIsConvertedOnLoad()
        {
            // version 1.9, when the raw data viewer was called RawDataViewer
            string directory = NewDirectory();
            string old = Path.Combine(directory, "old.xml");
            // FileVersion 1.9 is what makes the load convert the file.
            File.WriteAllText(old,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<ArrayOfConfigurationDataBase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\n" +
                "  <ConfigurationDataBase xsi:type=\"ApplicationConfiguration\">\n" +
                "    <Name>gRecorder</Name><ChannelsToDisplay>4</ChannelsToDisplay><XAxisScaling>6</XAxisScaling><ZoomValue>100</ZoomValue>\n" +
                "    <Viewers><DaqViewerConfiguration><Name>RawDataViewer</Name><Show>false</Show></DaqViewerConfiguration></Viewers>\n" +
                "    <FileVersion><Major>1</Major><Minor>9</Minor><Build>0</Build><Revision>0</Revision></FileVersion>\n" +
                "  </ConfigurationDataBase>\n" +
                "</ArrayOfConfigurationDataBase>\n");
            // The type-info file names the class for each entry of the configuration file.
            File.WriteAllText(old + ".typeinfo",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<ArrayOfTypeInfo><TypeInfo><AssemblyName>gRecorder.exe</AssemblyName><ClassName>DAQ.ApplicationConfiguration</ClassName></TypeInfo></ArrayOfTypeInfo>\n");
            string converted = Path.Combine(directory, "converted.xml");

            m_Window.ChooseFile(old);
            // The queued file choices are taken in order: the open dialog first, then the dialog
            // titled "Save converted configuration".
            m_Window.ChooseFile(converted, "Save converted configuration");
            m_Window.Click("LoadSetupToolStripMenuItem");

            m_Window.AssertAnswered();
            // The converted file on disk already uses the new viewer name.
            Assert.Contains("<Name>RawDataScope</Name>", File.ReadAllText(converted));
            m_Window.Do(() =>
            {
                Assert.Equal("RawDataScope", ApplicationConfigurator.Configuration.Viewers.Single().Name);
                // the viewer window follows the loaded configuration
                Assert.False(m_Window.MenuItem("RawDataScope").Checked);
                Assert.Equal(6f, ApplicationConfigurator.Configuration.XAxisScaling);
            });
        }

        [Fact]
        public void E_AMarkerDefinedForAKeyReachesTheSignalControllerWhenTheKeyIsPressedDuringTheDisplay()
        {
            // hardware and markers are an administrator's settings
            Password("secret");
            m_Window.Click("administratorModeToolStripMenuItem");
            // Z checks this board in the saved settings.
            m_Window.SelectHardware("DAQSimulator");
            m_Window.Answer("Marker Definition", f =>
            {
                // Up on the empty list selects nothing, so Up after the marker is added still works
                MainWindow.Find<Button>(f, "m_UpButton").PerformClick();
                MainWindow.Find<TextBox>(f, "m_KeyTextBox").Text = "a";
                MainWindow.Find<TextBox>(f, "m_DescriptionTextBox").Text = "Stimulus";
                MainWindow.Find<Button>(f, "m_AddButton").PerformClick();
                MainWindow.Find<Button>(f, "m_UpButton").PerformClick();
                MainWindow.Find<Button>(f, "m_OKButton").PerformClick();
            });
            m_Window.Click("Markers...");
            m_Window.AssertAnswered();

            // The signals are collected before Play, so the marker from the key press is caught.
            List<AsynchronSignal> signals = MainWindow.RecordSignals();
            m_Window.Click("PlayToolStripMenuItem");
            try
            {
                m_Window.Do(() =>
                {
                    Assert.Equal("g.Recorder Display Mode: Data are not Recorded!", m_Window.Form.Text);
                    m_Window.Key(Keys.A);
                });
                AsynchronSignal marker = Assert.Single(signals);
                Assert.Equal("a", AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(marker.DescriptionID).Name);
                Assert.Equal(1, marker.Value);
                // the simulator's samples flow
                Assert.True(DataBufferController.GetDataBuffer().HighestValidSampleNumber > 0);
            }
            finally
            {
                // Pausing in finally keeps a failed assertion from leaving acquisition running in
                // the shared window.
                m_Window.Click("PauseToolStripMenuItem");
            }
            m_Window.AssertAnswered();
        }

        [Fact]
        public void F_AnElectrodeMontageFileIsLoaded()
        {
            string directory = NewDirectory();
            string montage = Path.Combine(directory, "montage.xml");
            File.WriteAllText(montage, "<Montage><Electrode Name=\"Cz\" Channel=\"1\" /></Montage>");

            m_Window.ChooseFile(montage);
            m_Window.Click("LoadElectrodeMontageToolStripMenuItem");

            m_Window.AssertAnswered();
            // the directory is remembered only once the montage has reached the components
            Assert.Equal(directory, m_Window.Get(() => ApplicationConfigurator.Configuration.CurrentElectrodeMontageDirectoryName));
        }

        [Fact]
        public void G_ARecordedFileIsOpenedShowsItsInfoIsClosedAndIsListedAmongTheRecentFiles()
        {
            // recording and reviewing are licensed: the stand-in refuses them
            Func<string> recordRefused = m_Window.Press("Info");
            m_Window.Click("RecordToolStripMenuItem");
            Func<string> findRefused = m_Window.Press("Info");
            m_Window.Click("FindToolStripMenuItem");
            Assert.Equal("Recording is not allowed by the licence.", recordRefused());
            Assert.Equal("Reviewing data files is not allowed by the licence.", findRefused());

            // a recording of the simulator made by the IO component the program loaded
            var io = (IoGComponent)m_Window.Get(() => ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("IoHdf5GComponent"));
            string directory = NewDirectory();
            m_Window.Click("PlayToolStripMenuItem");
            m_Window.Do(() =>
            {
                io.SetRecordFilename(Path.Combine(directory, "run.hdf5"));
                io.StartRecordingHandler();
            });
            // The wait gives the file samples to hold before recording stops.
            System.Threading.Thread.Sleep(1500);
            m_Window.Do(io.StopRecordingHandler);
            m_Window.Click("PauseToolStripMenuItem");
            // The fresh directory must hold exactly one recording.
            string file = Directory.GetFiles(directory, "*.hdf5").Single();

            m_Window.OpenBehindLicence(file);
            string info = null;
            m_Window.Answer("File Info", f =>
            {
                info = MainWindow.Find<TextBox>(f, "m_InfoTextBox").Text;
                MainWindow.Find<Button>(f, "m_CloseButton").PerformClick();
            });
            m_Window.Click("FileInfoToolStripMenuItem");
            Assert.Contains("File: " + file, info);
            Assert.Contains("Sampling[Hz]: 128", info);
            Assert.Equal("Mode: Replay", m_Window.Status(0));

            m_Window.Click("CloseToolStripMenuItem");
            m_Window.AssertAnswered();
            m_Window.Do(() =>
            {
                Assert.Equal("Mode: Standard", m_Window.Status(0));
                Assert.True(m_Window.MenuItem(file).Enabled);
            });
        }

        [Fact]
        public void H_TheAboutDialogShowsTheVersion()
        {
            string version = null;
            m_Window.Answer("About g.Recorder", f =>
            {
                version = MainWindow.Find<Label>(f, "m_VersionLabel").Text;
                MainWindow.Find<Button>(f, "m_CloseButton").PerformClick();
            });
            m_Window.Click("aboutgRecorderToolStripMenuItem");
            m_Window.AssertAnswered();
            Assert.StartsWith("g.Recorder Version", version);
        }

        [Fact]
        public void I_AfterAFileIsClosedPlayShowsTheDeviceAgain()
        {
            // the simulators at another rate and channels than the file recorded in G (128 Hz, 192 channels)
            m_Window.Answer("DAQ Simulator Configuration", f =>
            {
                // Every combo box with this name is set, not only the first.
                foreach (ComboBox rate in MainWindow.Controls(f).OfType<ComboBox>().Where(c => c.Name == "SampleRateComboBox"))
                    rate.Text = "200";
                foreach (CheckBox channel in MainWindow.Controls(f).OfType<CheckBox>().Where(c => c.Name != "channel1CheckBox"))
                    channel.Checked = false;
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("DAQ Simulator...");
            // The last ".hdf5" item in the File menu is the file recorded in G.
            m_Window.OpenBehindLicence(m_Window.Get(() => m_Window.MenuItem("FileMenu").DropDownItems.Cast<ToolStripItem>().Last(i => i.Name.EndsWith(".hdf5")).Name));
            m_Window.Click("CloseToolStripMenuItem");

            m_Window.Click("PlayToolStripMenuItem");
            try
            {
                // Polls for up to 3 s until the viewer gets data at 200 Hz, not at the file's 128
                // Hz.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => MainWindow.RawViewerData.Data != null && MainWindow.RawViewerData.SampleRate == 200, 3000));
                Assert.Equal("Sampling[Hz]: 200", m_Window.Status(1));
                Assert.Equal("Total Chan.: 12", m_Window.Status(2));
            }
            finally
            {
                m_Window.Click("PauseToolStripMenuItem");
            }
            m_Window.AssertAnswered();
        }

        [Fact]
        public void J_TheDevicesSettingsEntryIsDisabledWhilePlaying()
        {
            m_Window.Click("PlayToolStripMenuItem");
            try
            {
                // The device settings stay out of reach while acquisition runs, and come back
                // after Pause (checked below).
                Assert.False(m_Window.Get(() => m_Window.MenuItem("DAQ Simulator...").Enabled));
            }
            finally
            {
                m_Window.Click("PauseToolStripMenuItem");
            }
            m_Window.AssertAnswered();
            Assert.True(m_Window.Get(() => m_Window.MenuItem("DAQ Simulator...").Enabled));
        }

        /// <summary>
        /// The PDF printer of .ci/run (cups-pdf) writes each job into PDF in the user's home as
        /// /etc/passwd gives it; the features' print test may write there at the same time, so
        /// this job is known by its picture.
        /// </summary>
        [Fact]
        public void K_PrintActiveWindowPrintsTheViewersPictureOnOnePage()
        {
            // Each /etc/passwd line is name:password:uid:gid:gecos:home:shell, so field 5 is the
            // home directory. For "u:x:1000:1000::/home/u:/bin/sh" the output is "/home/u/PDF".
            string output = Path.Combine(File.ReadLines("/etc/passwd").Select(l => l.Split(':')).First(u => u[0] == Environment.UserName)[5], "PDF");
            // Files present before the print are left out, so only a new job can match.
            string[] earlier = Directory.Exists(output) ? Directory.GetFiles(output) : new string[0];
            // the raw viewer, hidden by the setup loaded in D, is shown from the View menu and
            // drawn on the screen
            if (!m_Window.Get(() => m_Window.MenuItem("RawDataScope").Checked))
                m_Window.Click("RawDataScope");
            // Gives the shown viewer time to draw before the size is read and printed.
            System.Threading.Thread.Sleep(1000);
            Size size = m_Window.Get(() => m_Window.Form.ActiveMdiChild.ClientSize);
            m_Window.Press("Print");
            m_Window.Click("PrintActiveWindow");
            m_Window.AssertAnswered();

            // a whole PDF file ends with %%EOF
            string printed = null, pdf = "";
            // Tries up to 300 times with 100 ms between tries, about 30 s. The lambda leaves pdf
            // holding the text of the file it matched, because FirstOrDefault stops there.
            for (int i = 0; i < 300 && printed == null; i++, System.Threading.Thread.Sleep(100))
                printed = (Directory.Exists(output) ? Directory.GetFiles(output).Except(earlier) : new string[0])
                    .FirstOrDefault(f => (pdf = File.ReadAllText(f)).Contains("/Subtype/Image") && pdf.TrimEnd().EndsWith("%%EOF"));
            Assert.NotNull(printed);
            File.Delete(printed);
            // Counts page objects but not the /Pages tree node, so the PDF must have exactly one
            // page.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(pdf, @"/Type\s*/Page\b(?!s)").Cast<System.Text.RegularExpressions.Match>());
            // the window's picture, turned a quarter to the portrait page
            Assert.Matches(@"/Subtype/Image\s[^>]*/Width " + size.Height + @"\s*/Height " + size.Width + @"\s", pdf);
        }

        /// <summary>
        /// Without a licence (FeatureTest.Failed) the window closes without the question whether
        /// to close (MainForm_FormClosing); the settings are saved all the same.
        /// </summary>
        [Fact]
        public void Z_ExitSavesTheSettings()
        {
            // The settings path is built before Exit, while the program is still open.
            string settings = Path.Combine(MainWindow.SettingsDirectory, ApplicationConfigurator.DefaultSettingsFileName);
            m_Window.Click("ExitToolStripMenuItem");

            m_Window.AssertAnswered();
            Assert.True(m_Window.Form.IsDisposed);
            ConfigurationCollection saved = ConfigurationStore.LoadConfiguration(settings);
            var configuration = (ApplicationConfiguration)saved.Get("gRecorder");
            // 6 comes from the setup loaded in D, and the board and marker come from E.
            Assert.Equal(6f, configuration.XAxisScaling);
            Assert.Equal("DAQSimulator", configuration.ConfiguredBoard.CategoryName);
            Assert.Equal("a", ((KeyboardMarkerConfiguration)saved.Get("KeyboardMarker")).AsynchronSignalDescriptionList.Single().Name);
            // The one recent file is the recording from G.
            Assert.EndsWith(".hdf5", configuration.RecentlyUsedFiles.Single());
        }
    }
}
