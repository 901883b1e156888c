using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DAQ;
using FendaRel;
using GBSAmp;
using NationalInstruments.DAQmx;
using Tests.Main;
using Xunit;

namespace Tests.GBSAmp
{
    /// <summary>
    /// Every class in the "g.BSamp" collection gets the same MainWindow instance. The card,
    /// configuration and digital IO set by one test are therefore still in place for the next.
    /// </summary>
    [CollectionDefinition("g.BSamp")]
    public class GBSAmpCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The g.BSamp amplifiers on the card of the DAQmx stand-in, from the main window step by
    /// step: the card is chosen and configured (250 Hz, +/-10 V, channels 1 and 2 of the first
    /// amplifier), acquired from, given a channel preset and a saved setup, and its digital IO
    /// is set up. The stand-in's test signal is a 1 V sine of 10 Hz.
    /// </summary>
    [Collection("g.BSamp")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class GBSAmpTests
    {
        /// <summary>
        /// One temporary directory per run, made unique by a 32-digit GUID. Only test C creates it,
        /// and it holds the preset and the saved setup.
        /// </summary>
        private static readonly string s_Directory = Path.Combine(Path.GetTempPath(), "gbsamp-" + Guid.NewGuid().ToString("N"));
        private readonly MainWindow m_Window;

        public GBSAmpTests(MainWindow window)
        {
            m_Window = window;
        }

        /// <summary>
        /// Looked up again on every access, so it returns whatever instance the application's
        /// configurator holds at that moment.
        /// </summary>
        private static GBSAmpComponent Component
        {
            get { return (GBSAmpComponent)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GBSAmpComponent"); }
        }

        /// <summary>
        /// Raises the protected OnLeave through reflection, so the control's Leave handlers run
        /// without focus having to move. The tests use this to have a typed sampling rate taken up.
        /// </summary>
        internal static void Leave(Control control)
        {
            typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Reads all lines of a port as one Int32. All lines high reads as -1 (every bit set), and
        /// all low reads as 0.
        /// </summary>
        private static int PortLevel(string port)
        {
            using (var task = new NationalInstruments.DAQmx.Task("Probe"))
            {
                task.DIChannels.CreateChannel(port, "", ChannelLineGrouping.OneChannelForAllLines);
                return new DigitalSingleChannelReader(task.Stream).ReadSingleSamplePortInt32();
            }
        }

        /// <summary>
        /// Sets what the later tests rely on: the card, 250 Hz, the +/-10 V range, the connected
        /// flag, and channels 1 and 2 only.
        /// </summary>
        [Fact]
        public void A_TheCardIsChosenAndConfiguredThroughItsDialogWhichVerifiesTheTaskFirst()
        {
            m_Window.EnterAdministratorMode();
            // no card chosen yet
            Assert.Null(m_Window.Get(() => ((GBSAmpConfiguration)Component.GetConfiguration()).DeviceId));
            m_Window.SelectHardware("GBSAmpComponent", "Stand-in Card:Dev1");

            // all 32 channels at 50 kHz are more than the card converts: the rate is set to its maximum
            string refused = null, offered = null;
            // The Error answer is registered alongside the dialog's answer, because the message
            // appears while the g.BSamp answer is still running.
            m_Window.Answer("Error", f => { refused = MainWindow.DialogText(f); f.DialogResult = DialogResult.OK; });
            m_Window.Answer("g.BSamp", f =>
            {
                TextBox rate = MainWindow.Find<TextBox>(f, "SamplingFrequencyTextBox");
                rate.Text = "50000";
                Leave(rate);
                // At 50000 Hz this OK is refused with the Error box, and the rate box is changed
                // to the card's maximum. That value is read into offered right after the click.
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
                offered = rate.Text;
                rate.Text = "250";
                Leave(rate);
                MainWindow.Find<ComboBox>(f, "InputRangeComboBox").SelectedIndex = 1;
                MainWindow.Controls(f).OfType<CheckBox>().First(c => c.Name == "GBSampConnectedCheckBox").Checked = true;
                List<ChannelPropertiesControl> channels = MainWindow.Controls(f).OfType<ChannelPropertiesControl>().ToList();
                // Unchecks every channel after the first two, so the status bar reports a total of
                // 2.
                foreach (ChannelPropertiesControl channel in channels.Skip(2))
                    channel.ChannelChecked = false;
                // Index 0 of sensitivity, lowpass and notch is set on the first channel only. The
                // second channel keeps the dialog's defaults, and the asserts below tell the two
                // apart.
                MainWindow.Find<ComboBox>(channels[0], "SensitivityCombBox").SelectedIndex = 0;
                MainWindow.Find<ComboBox>(channels[0], "LowpassComboBox").SelectedIndex = 0;
                MainWindow.Find<ComboBox>(channels[0], "NotchComboBox").SelectedIndex = 0;
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            // Only this click opens the dialog; the answers above run when it is shown.
            m_Window.Click("g.BSamp...");

            m_Window.AssertAnswered();
            Assert.Equal("The sampling frequency is too high for the selected channels on this card. It is set to the highest the card allows.", refused);
            Assert.Equal("31250", offered);
            Assert.Equal("Sampling[Hz]: 250", m_Window.Status(1));
            Assert.Equal("Total Chan.: 2", m_Window.Status(2));
            List<ChannelProperties> acquired = Component.AcquisitionTaskInfo.ChannelProperties;
            Assert.Equal(new[] { 500f, 100f, 2f, 50f }, new[] { acquired[0].SensitivityHighValue, acquired[0].LowpassFilter, acquired[0].HighpassFilter, acquired[0].NotchFilter });
            Assert.Equal(new[] { 5000f, 1000f, 2f, -1f }, new[] { acquired[1].SensitivityHighValue, acquired[1].LowpassFilter, acquired[1].HighpassFilter, acquired[1].NotchFilter });
            // Input range index 1 is checked here to give a high value of 10, the +/-10 V range
            // that test B's scaling uses.
            Assert.Equal(10, ((GBSAmpConfiguration)Component.GetConfiguration()).InputRangeHighValue);
        }

        /// <summary>
        /// The card's volts in µV: 1 V on +/-10 V is a tenth of the sensitivity.
        /// </summary>
        [Fact]
        public void B_PlayBringsTheScaledSamplesToTheDataBufferAndTheViewer()
        {
            m_Window.Click("PlayToolStripMenuItem");
            IDataBuffer buffer = DataBufferController.GetDataBuffer();
            // More than 250 samples is over a second at 250 Hz, so the 100 samples read next are
            // already in the buffer.
            Assert.True(SpinWait.SpinUntil(() => buffer.HighestValidSampleNumber > 250, 3000));
            var samples = new float[2, 100];
            // Reads sample numbers 1 to 100 into both channel rows, so index s holds sample s + 1.
            Assert.True(buffer.Read(samples, 1, 100));
            // Also waits for the raw viewer to hold two channel rows, which shows the data reached
            // the display too.
            Assert.True(SpinWait.SpinUntil(() => MainWindow.RawViewerData.Data?.GetLength(0) == 2, 3000));
            m_Window.Click("PauseToolStripMenuItem");

            m_Window.AssertAnswered();
            // Expected value is a tenth of the channel's sensitivity times the sine: 50 for
            // sensitivity 500 and 500 for 5000. At 10 Hz and 250 Hz one period is 25 samples. For
            // example, s = 6 gives 50 * sin(0.48π) ≈ 49.9 on the first channel.
            for (int s = 0; s < 100; s++)
            {
                double volts = Math.Sin(2 * Math.PI * 10 * s / 250);
                Assert.Equal(50 * volts, samples[0, s], 3);
                Assert.Equal(500 * volts, samples[1, s], 2);
            }
        }

        [Fact]
        public void C_AChannelPresetIsLoadedInTheDialogAndTheSetupIsSavedAndLoadedAgain()
        {
            Directory.CreateDirectory(s_Directory);
            string preset = Path.Combine(s_Directory, "preset.xml");
            var presetConfiguration = new DeviceConfiguration();
            presetConfiguration.ChannelConfigurationList.Add(new ChannelConfiguration
            {
                ChannelNumber = 1, LowpassLowValue = 30, LowpassHighValue = 300, HighpassLowValue = 0.1f, HighpassHighValue = 1,
                SensitivityLowValue = 100, SensitivityHighValue = 1000, NotchFrequency = 60
            });
            // Serialized with the same type the dialog's Load button reads back. The notch of 60
            // tells it apart from the 50 that test A set.
            using (var writer = new StreamWriter(preset))
                new XmlSerializer(typeof(DeviceConfiguration)).Serialize(writer, presetConfiguration);

            // a preset loaded and cancelled is not taken by OK when the dialog is opened again
            m_Window.Answer("g.BSamp", f =>
            {
                m_Window.ChooseFile(preset);
                MainWindow.Controls(f).OfType<Button>().First(b => b.Name == "LoadButton").PerformClick();
                MainWindow.Find<Button>(f, "CancelButton").PerformClick();
            });
            // Cancelling after Load must discard the preset. Reopening and pressing OK then keeps
            // the notch at 50, which the assert checks.
            m_Window.Click("g.BSamp...");
            m_Window.Answer("g.BSamp", f => MainWindow.Find<Button>(f, "OkButton").PerformClick());
            m_Window.Click("g.BSamp...");
            Assert.Equal(50f, ((GBSAmpConfiguration)Component.GetConfiguration()).DeviceConfigurationList[0].ChannelConfigurationList[0].NotchFrequency);

            m_Window.Answer("g.BSamp", f =>
            {
                m_Window.ChooseFile(preset);
                MainWindow.Controls(f).OfType<Button>().First(b => b.Name == "LoadButton").PerformClick();
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("g.BSamp...");
            string setup = Path.Combine(s_Directory, "setup.xml");
            // The path is chosen before the menu click that asks for it, as with the Load button
            // above.
            m_Window.ChooseFile(setup);
            m_Window.Click("SaveSetupAsToolStripMenuItem");

            m_Window.Answer("g.BSamp", f =>
            {
                TextBox rate = MainWindow.Find<TextBox>(f, "SamplingFrequencyTextBox");
                rate.Text = "500";
                Leave(rate);
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("g.BSamp...");
            // The rate change is applied first, so that loading the setup afterwards has something
            // to undo.
            Assert.Equal("Sampling[Hz]: 500", m_Window.Status(1));
            m_Window.ChooseFile(setup);
            m_Window.Click("LoadSetupToolStripMenuItem");

            m_Window.AssertAnswered();
            Assert.Equal("Sampling[Hz]: 250", m_Window.Status(1));
            UserConfiguration amplifier = ((GBSAmpConfiguration)Component.GetConfiguration()).UserConfigurationList[0];
            ChannelProperties first = amplifier.ChannelPropertiesList[0];
            // The preset's 100, 30, 1 and 60 come back from the setup file along with the 250 Hz.
            Assert.Equal(new[] { 100f, 30f, 1f, 60f }, new[] { first.SensitivityHighValue, first.LowpassFilter, first.HighpassFilter, first.NotchFilter });
            Assert.True(amplifier.GBSAmpConnected);
            // The card chosen in test A is still the only selected board.
            Assert.Equal("Stand-in Card:Dev1", DAQBoardController.SelectedBoard.DeviceNames.Single());
        }

        /// <summary>
        /// D1 an output (rising: first high), D2 an input; the first port is the output, the
        /// second is driven from outside during the acquisition.
        /// </summary>
        [Fact]
        public void D_DigitalIOIsConfiguredItsOutputIsToggledFromTheToolStripAndItsInputGivesASignal()
        {
            m_Window.Answer("Digital IO Settings", f =>
            {
                List<AsynchronSignalDefinitionControl> lines = MainWindow.Controls(f).OfType<AsynchronSignalDefinitionControl>().ToList();
                // D1 becomes an output. D2 is only enabled and keeps the dialog's default
                // direction, which makes it the input.
                lines[0].IsEnabled = true;
                lines[0].Direction = DigitalIODirection.Out;
                lines[1].IsEnabled = true;
                MainWindow.Find<Button>(f, "m_OkButton").PerformClick();
            });
            m_Window.Click("Digital IO...");
            // D1 starts high, so port 0 reads as -1. One click on its tool strip button brings it
            // to 0.
            Assert.Equal(-1, PortLevel("Dev1/port0"));
            Assert.Equal(new[] { "D1", "D2" }, AsynchronSignalController.GetInstance().GetAllRegisteredSignalDescriptions().Where(d => d.IsEnabled && d.SourceDevice?.SourceType == AsynchronSignalSourceType.DigitalIO).Select(d => d.Name));

            ToolStripItem button = m_Window.Get(() => m_Window.ToolItemWithText("D1"));
            m_Window.Do(() => button.PerformClick());
            Assert.Equal(0, PortLevel("Dev1/port0"));

            // Taken before Play, so signals raised during the acquisition land in this list.
            List<AsynchronSignal> signals = MainWindow.RecordSignals();
            m_Window.Click("PlayToolStripMenuItem");
            // a level the input has at the start is no edge: driven once samples come
            Assert.True(SpinWait.SpinUntil(() => DataBufferController.GetDataBuffer().HighestValidSampleNumber > 0, 3000));
            // Port 1 is driven only after the first sample, because a level already present when
            // acquisition starts gives no edge.
            using (var outside = new NationalInstruments.DAQmx.Task("Outside"))
            {
                outside.DOChannels.CreateChannel("Dev1/port1", "", ChannelLineGrouping.OneChannelForAllLines);
                // Writes 1 to port 1 and starts the task itself, which raises the port's first
                // line, D2.
                new DigitalSingleChannelWriter(outside.Stream).WriteSingleSamplePort(true, 1);
            }
            // The list is filled while acquisition runs, so it is read under its own lock.
            Assert.True(SpinWait.SpinUntil(() => { lock (signals) return signals.Count > 0; }, 3000));
            m_Window.Click("PauseToolStripMenuItem");

            m_Window.AssertAnswered();
            AsynchronSignal input = signals.Single();
            Assert.Equal("D2", AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(input.DescriptionID).Name);
            Assert.Equal(1, input.Value);
            // The edge was made after samples had begun, so it cannot be on sample 1.
            Assert.True(input.SampleNumberOfOccurence > 1);
        }

        /// <summary>
        /// With D1 and D2 as outputs, the Digital Out strip stands beside the main and the
        /// viewer's strips, its buttons inside the tool strip panel.
        /// </summary>
        [Fact]
        public void E_TheDigitalOutStripStandsBesideTheOtherStripsWithItsButtonsInThePanel()
        {
            m_Window.Answer("Digital IO Settings", f =>
            {
                foreach (AsynchronSignalDefinitionControl line in MainWindow.Controls(f).OfType<AsynchronSignalDefinitionControl>().Take(2))
                {
                    line.IsEnabled = true;
                    line.Direction = DigitalIODirection.Out;
                }
                MainWindow.Find<Button>(f, "m_OkButton").PerformClick();
            });
            m_Window.Click("Digital IO...");

            m_Window.AssertAnswered();
            // The Digital Out strip is found through the owner of its D2 button.
            ToolStrip strip = m_Window.Get(() => m_Window.ToolItemWithText("D2").Owner);
            Rectangle bounds = m_Window.Get(() => strip.Bounds), panel = m_Window.Get(() => strip.Parent.ClientRectangle);
            List<Rectangle> others = m_Window.Get(() => strip.Parent.Controls.OfType<ToolStrip>().Where(s => s != strip).Select(s => s.Bounds).ToList());
            // Item bounds are relative to their strip. Each one is shifted by the strip's location
            // into the parent panel's coordinates before the containment check.
            List<Rectangle> buttons = m_Window.Get(() => strip.Items.Cast<ToolStripItem>().Select(i => new Rectangle(bounds.Location + (Size)i.Bounds.Location, i.Size)).ToList());
            Assert.True(m_Window.Get(() => strip.Visible));
            // The two other strips are the main window's and the viewer's.
            Assert.Equal(2, others.Count);
            Assert.DoesNotContain(others, other => other.IntersectsWith(bounds));
            Assert.All(buttons, button => Assert.True(panel.Contains(button), button + " outside " + panel));
        }
    }
}
