using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using GMobiLabPlusToHdf5Converter;
using SDInet;
using Tests.Main;
using Xunit;

namespace Tests.GMobiLabPlus
{
    /// <summary>
    /// One main window is shared by every test in the collection; the tests run in name order (A_,
    /// B_, ...) because each one continues from the state the previous one left.
    /// </summary>
    [CollectionDefinition("g.MOBIlab+")]
    public class GMobiLabPlusCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The g.MOBIlab+ from the main window, step by step in one window: the stand-in's unit on
    /// COM1 is found by the COM port scan, chosen and set to channels 1 and 2 with its test signal
    /// (a 50 Hz tone of 250 µV), channel 1 with a 50 Hz notch; it is shown, its digital output
    /// set from the tool strip, and streamed to its SD card, whose file is opened at the end.
    /// </summary>
    [Collection("g.MOBIlab+")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class GMobiLabPlusTests
    {
        /// <summary>
        /// A fresh folder per run, so the SD card file and recordings of earlier runs cannot
        /// satisfy the checks.
        /// </summary>
        private static readonly string s_Directory = Path.Combine(Path.GetTempPath(), "gmobilabplus-" + Guid.NewGuid().ToString("N"));
        private static readonly string s_SDCard = Path.Combine(s_Directory, "SDCard");
        /// <summary>
        /// 13107 * 5 / 131072 * 500 = 65535 / 131072 * 500 ≈ 249.996, the 250 µV tone.
        /// </summary>
        private const double ToneAmplitude = 13107 * 5.0 / 131072 * 500;
        private readonly MainWindow m_Window;

        static GMobiLabPlusTests()
        {
            // Set once, before any test runs, so the SD card that test D writes to and test E
            // opens is the folder under s_SDCard.
            Environment.SetEnvironmentVariable("GMOBILABPLUS_SDCARD", s_SDCard);
        }

        public GMobiLabPlusTests(MainWindow window)
        {
            m_Window = window;
        }

        /// <summary>
        /// The largest magnitude of each channel over the last second of the data buffer.
        /// </summary>
        private static double[] Peaks()
        {
            IDataBuffer buffer = DataBufferController.GetDataBuffer();
            int channels = buffer.TaskDescription.NumberOfAcquiredChannels;
            var samples = new float[channels, 256];
            // Reading from HighestValidSampleNumber - 256 needs more than 256 samples in the
            // buffer; test B asserts this before calling.
            Assert.True(buffer.Read(samples, buffer.HighestValidSampleNumber - 256, 256));
            return Enumerable.Range(0, channels).Select(c => Enumerable.Range(0, 256).Max(s => (double)Math.Abs(samples[c, s]))).ToArray();
        }

        private void Configure(Action<Form> settings)
        {
            m_Window.Answer("g.MOBIlab+ Configuration", f =>
            {
                settings(f);
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            // The answer is registered before the click that opens the modal dialog; clicking OK
            // inside the answer closes it.
            m_Window.Click("g.MOBIlab+...");
        }

        [Fact]
        public void A_TheUnitIsFoundByTheComPortScanChosenInTheHardwareDialogAndConfiguredThroughItsDialog()
        {
            m_Window.EnterAdministratorMode();
            string[] offered = null;
            m_Window.Answer("Select Hardware", f =>
            {
                TreeNode category = MainWindow.Find<TreeView>(f, "AvailableHardwareTreeView").Nodes["GMobiLabPlusComponent"];
                offered = category.Nodes.Cast<TreeNode>().Select(n => category.Text + ": " + n.Name).ToArray();
                category.TreeView.SelectedNode = category.Nodes[0];
                MainWindow.Find<Button>(f, "AddHardwareButton").PerformClick();
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("selectHardwareToolStripMenuItem");
            Configure(f =>
            {
                // Unchecking channels 3 to 8 leaves channels 1 and 2, which gives "Total Chan.:
                // 2".
                for (int channel = 3; channel <= 8; channel++)
                    MainWindow.Find<CheckBox>(f, "Channel" + channel + "CheckBox").Checked = false;
                MainWindow.Find<ComboBox>(f, "Channel1NotchComboBox").SelectedItem = "50";
                MainWindow.Find<CheckBox>(f, "TestSignalCheckBox").Checked = true;
            });

            m_Window.AssertAnswered();
            Assert.Equal(new[] { "g.MOBIlab+: MB000001 COM Port : COM1" }, offered);
            Assert.Equal("Sampling[Hz]: 256", m_Window.Status(1));
            Assert.Equal("Total Chan.: 2", m_Window.Status(2));
        }

        [Fact]
        public void B_PlayDeliversTheTestToneToTheBufferAndTheViewerAndTheNotchRemovesIt()
        {
            m_Window.Click("PlayToolStripMenuItem");
            // Two seconds at 256 Hz is about 512 samples, more than the 256 that Peaks reads.
            Thread.Sleep(2000);
            Assert.True(DataBufferController.GetDataBuffer().HighestValidSampleNumber > 256);
            double[] peaks = Peaks();
            double[,] shown = MainWindow.RawViewerData.Data;
            var buffered = new float[2, 256];
            // The buffer is read before Pause, so this block and the viewer's last block come from
            // the same stretch of data.
            bool read = DataBufferController.GetDataBuffer().Read(buffered, DataBufferController.GetDataBuffer().HighestValidSampleNumber - 256, 256);
            m_Window.Click("PauseToolStripMenuItem");

            m_Window.AssertAnswered();
            // Channel 2 (index 1) has no notch and carries the full tone; channel 1 has the 50 Hz
            // notch, so at most 2% of the tone may remain.
            Assert.InRange(peaks[1], ToneAmplitude * 0.99, ToneAmplitude * 1.01);
            Assert.InRange(peaks[0], 0, ToneAmplitude * 0.02);
            Assert.Equal(2, shown.GetLength(0));
            Assert.True(read && shown.GetLength(1) > 0);
            // the block the viewer was handed last is a piece of both buffered channels
            Assert.Contains(Enumerable.Range(0, 256 - shown.GetLength(1) + 1), offset => Enumerable.Range(0, shown.GetLength(1)).All(
                s => Math.Abs(buffered[0, offset + s] - shown[0, s]) < 1e-3 && Math.Abs(buffered[1, offset + s] - shown[1, s]) < 1e-3));
        }

        [Fact]
        public void C_AnOutputLineGetsAButtonOnTheToolStripThatTogglesItAndReportsTheChange()
        {
            Configure(f =>
            {
                var line = MainWindow.Find<AsynchronSignalDefinitionControl>(f, "InOut1");
                line.IsEnabled = true;
                line.Direction = DigitalIODirection.Out;
            });
            // Recording starts before the clicks, so both toggles are captured in order.
            List<AsynchronSignal> signals = MainWindow.RecordSignals();

            ToolStripItem button = m_Window.Get(() => m_Window.ToolItemWithText("InOut1"));
            // The first click switches the line on (value 1) and the second switches it off (value
            // 0).
            m_Window.Do(() => button.PerformClick());
            m_Window.Do(() => button.PerformClick());

            m_Window.AssertAnswered();
            int id = AsynchronSignalController.GetInstance().GetAllRegisteredSignalDescriptions().Single(d => d.Name == "InOut1").ID;
            Assert.Equal(new[] { id, id }, signals.Select(s => s.DescriptionID));
            Assert.Equal(new[] { 1, 0 }, signals.Select(s => s.Value));
        }

        [Fact]
        public void D_TheStartAsksToStreamToTheSDCardAndTheStopDialogOfARecordingEndsTheStream()
        {
            Configure(f => MainWindow.Find<CheckBox>(f, "StreamOnSDCardCheckBox").Checked = true);
            string space = null;
            // The start dialog is answered before Play, because Play is what raises it.
            m_Window.Answer("g.MOBIlab+ Start Streaming to SD Card ?", f =>
            {
                space = MainWindow.Find<Label>(f, "m_SpaceLeftLabel").Text;
                MainWindow.Find<TextBox>(f, "m_FilenameTextBox").Text = "TONE";
                MainWindow.Find<Button>(f, "m_StreamButton").PerformClick();
            });
            m_Window.Click("PlayToolStripMenuItem");
            Assert.Equal("g.Recorder Data are Recorded on device!", m_Window.Get(() => m_Window.Form.Text));
            Assert.Equal("Mode: Streaming", m_Window.Status(0));
            // Stop stays disabled while the unit streams to its card.
            Assert.False(m_Window.Get(() => m_Window.MenuItem("StopToolStripMenuItem").Enabled));
            Thread.Sleep(1000);
            m_Window.Click("PauseToolStripMenuItem");

            // the unit goes on streaming; a recording's stop asks to end that
            m_Window.RecordBehindLicence(Path.Combine(s_Directory, "Recordings"));
            Thread.Sleep(1000);
            // Registered before Stop, which raises the question; answering Yes ends the stream.
            m_Window.Answer("g.MOBIlab+ Stop Streaming To SD Card ?", f => MainWindow.Find<Button>(f, "m_YesButton").PerformClick());
            m_Window.Click("StopToolStripMenuItem");

            m_Window.AssertAnswered();
            Assert.Equal("1024MB", space);
            // The length is read twice, 300 ms apart; if it is unchanged, the unit has stopped
            // writing.
            long length = new FileInfo(Path.Combine(s_SDCard, "TONE.BIN")).Length;
            Thread.Sleep(300);
            Assert.Equal(length, new FileInfo(Path.Combine(s_SDCard, "TONE.BIN")).Length);
            // Between 256 * 2 * 6 = 3072 and 256 * 6 * 6 = 9216 bytes.
            Assert.InRange(length, 256 * 2 * 6, 256 * 6 * 6);
        }

        [Fact]
        public void E_TheFileTheUnitWroteToItsSDCardOpensThroughOpenAsItsTestTone()
        {
            // What OpenDataFileHandler does behind its FeatureTest line with the file chosen.
            string file = Path.Combine(s_SDCard, "TONE.BIN");
            // a page the few seconds of the file fill
            m_Window.Do(() => m_Window.UpDown("SecondsToolStripNumericUpDown").Value = 1);
            // Accepts the convert dialog that ShowDialog below opens, so ShowDialog returns OK.
            m_Window.Answer(f => f is GMobiLabPlusFileConvertDialog, f => ((Button)f.AcceptButton).PerformClick());
            m_Window.Do(() =>
            {
                var converter = new UIBinToHdf5Converter((IoHdf5GComponent.IoHdf5GComponent)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("IoHdf5GComponent"));
                var dialog = new GMobiLabPlusFileConvertDialog { SourceFilename = file, TargetFilename = Path.Combine(s_Directory, "TONE.hdf5") };
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                // The form's own handler is attached before Convert, so the end of the conversion
                // is not missed.
                converter.ConversionFinished += (UIBinToHdf5Converter.ConversionFinishedDelegate)Delegate.CreateDelegate(
                    typeof(UIBinToHdf5Converter.ConversionFinishedDelegate), m_Window.Form, "ConversionFinishedHandler");
                converter.Convert(dialog.SourceFilename, dialog.TargetFilename);
            });
            // Waits up to 10 s for the converted file to be replayed.
            Assert.True(SpinWait.SpinUntil(() => m_Window.Status(0) == "Mode: Replay", 10000));

            m_Window.AssertAnswered();
            ScopeData shown = MainWindow.RawViewerData;
            Assert.Equal(2, shown.Data.GetLength(0));
            for (int channel = 0; channel < 2; channel++)
                Assert.InRange(Enumerable.Range(0, shown.Data.GetLength(1)).Max(s => Math.Abs(shown.Data[channel, s])), ToneAmplitude * 0.95, ToneAmplitude * 1.01);
        }
    }
}
