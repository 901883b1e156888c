using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bravofen.Devices;
using Bravofen.Devices.GHiAmp;
using DAQ;
using FendaRel;
using GHiAmpComponent;
using GHiAmpComponent.GHiAmp;
using SDInet;
using Tests.Main;
using Xunit;

namespace Tests.GHiAmp
{
    /// <summary>
    /// One window for all tests of this collection, run in name order. Each test builds on the
    /// state the earlier ones left.
    /// </summary>
    [CollectionDefinition("g.HIamp")]
    public class GHiAmpCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The g.HIamp from the main window, step by step in one window, on the two amplifiers of the
    /// device library's stand-in: one is chosen and set to 512 Hz, channels 1 to 3 with a 50 Hz
    /// notch, channel 3 against channel 1; it is shown, its digital lines give markers, its
    /// impedances are measured and its calibration read, set, restored and measured anew.
    /// </summary>
    [Collection("g.HIamp")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class GHiAmpTests
    {
        private const string Serial = "HA-2016.01.01";
        private readonly MainWindow m_Window;

        public GHiAmpTests(MainWindow window)
        {
            m_Window = window;
        }

        private static GHiAmpComponent.GHiAmpComponent HiAmp
        {
            get { return (GHiAmpComponent.GHiAmpComponent)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GHiAmpComponent"); }
        }

        private static void Select(ListView list, params int[] rows)
        {
            // Deselects every other row, so that the Apply buttons act only on the given rows.
            foreach (ListViewItem item in list.Items)
                item.Selected = rows.Contains(item.Index);
        }

        /// <summary>
        /// The amplifier's 100 uV sine of n Hz on channel n, channel 3 less channel 1, at 512 Hz.
        /// </summary>
        private static double Expected(int channel, long sample)
        {
            Func<int, double> sine = n => 100 * Math.Sin(2 * Math.PI * n * sample / 512);
            // Index 0 to 2 stands for channels 1 to 3. Index 2 is channel 3 against channel 1. At
            // sample 128 channel 1 is 100 * sin(pi/2) = 100.
            return channel == 2 ? sine(3) - sine(1) : sine(channel + 1);
        }

        private static bool ScopeHoldsTheChannels()
        {
            ScopeData sdi = MainWindow.RawViewerData;
            double[,] data = sdi.Data;
            // The viewer's time times 512 is taken as the sample number of the first column.
            long position = (long)Math.Round(sdi.RelativeTime * 512);
            if (data == null || data.GetLength(0) != 3)
                return false;
            // 0.1 % of the largest value, 200 for the difference of two 100 uV sines, is 0.2,
            // which is under the 0.25 allowed.
            for (int channel = 0; channel < 3; channel++)
                for (int s = 0; s < data.GetLength(1); s++)
                    // the gains drifted by 0.1 % since the factory calibration
                    if (Math.Abs(data[channel, s] - Expected(channel, position + s)) > 0.25)
                        return false;
            return true;
        }

        [Fact]
        public void A_BothAmplifiersAreOfferedOneIsChosenAndConfiguredThroughItsDialog()
        {
            m_Window.EnterAdministratorMode();

            string[] offered = null;
            // Set before the dialog whose second Add brings up the Info box. The text is read
            // after.
            Func<string> refused = m_Window.Press("Info");
            m_Window.Answer("Select Hardware", f =>
            {
                TreeView available = MainWindow.Find<TreeView>(f, "AvailableHardwareTreeView");
                TreeNode[] amplifiers = available.Nodes["GHiAmpComponent"].Nodes.Cast<TreeNode>().ToArray();
                offered = amplifiers.Select(n => n.Name).ToArray();
                // only one g.HIamp runs: the second is refused
                foreach (TreeNode amplifier in amplifiers)
                {
                    available.SelectedNode = amplifier;
                    MainWindow.Find<Button>(f, "AddHardwareButton").PerformClick();
                }
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("selectHardwareToolStripMenuItem");

            m_Window.Answer("Device Configuration", f =>
            {
                MainWindow.Find<ComboBox>(f, "cbSampleRate").SelectedItem = "512";
                ListView channels = MainWindow.Find<ListView>(f, "lvChannelSettings");
                // Only channels 1 to 3 stay acquired.
                for (int i = 3; i < channels.Items.Count; i++)
                    channels.Items[i].Checked = false;
                // Row 2, which is channel 3, is given channel 1 as its partner.
                Select(channels, 2);
                MainWindow.Find<ComboBox>(f, "cbBipolar").SelectedItem = (ushort)1;
                MainWindow.Find<Button>(f, "btnApplyBipolar").PerformClick();
                Select(channels, 0, 1, 2);
                ComboBox notch = MainWindow.Find<ComboBox>(f, "cbNotch");
                // The notch is found by its lower cutoff, 48. The channels then report it as a 50
                // Hz notch.
                notch.SelectedItem = notch.Items.Cast<FilterInfo>().Single(filter => filter.LowerCutoffFrequency == 48);
                MainWindow.Find<Button>(f, "btnApplyNotch").PerformClick();
                MainWindow.Find<CheckBox>(f, "cbTrigger").Checked = true;
                MainWindow.Find<Button>(f, "btnOK").PerformClick();
            });
            m_Window.Click("g.HIamp...");

            m_Window.AssertAnswered();
            Assert.Equal(new[] { Serial, "HA-2016.01.02" }, offered);
            Assert.Equal("Only one device may be selected.", refused());
            Assert.Equal(new[] { Serial }, DAQBoardController.SelectedBoard.DeviceNames);
            Assert.Equal("Sampling[Hz]: 512", m_Window.Status(1));
            Assert.Equal("Total Chan.: 3", m_Window.Status(2));
            List<ChannelProperties> described = DataBufferController.GetDataBuffer().TaskDescription.ChannelProperties;
            Assert.Equal(new[] { false, false, true }, described.Select(c => c.IsBipolar));
            Assert.All(described, c => Assert.Equal(50, c.NotchFilter));
        }

        [Fact]
        public void B_PlayShowsTheAmplifiersSamplesInTheViewer()
        {
            m_Window.Click("PlayToolStripMenuItem");
            Assert.True(SpinWait.SpinUntil(ScopeHoldsTheChannels, 3000));
            m_Window.Click("PauseToolStripMenuItem");
            m_Window.AssertAnswered();
        }

        [Fact]
        public void C_ADigitalOutToggledOnTheToolStripComesBackAsMarkersOfTheTriggerLineAndTheInput()
        {
            GHiAmpComponent.GHiAmpComponent hiAmp = HiAmp;
            // the digital lines are set in their dialog: all of them cancelled, then three taken
            Func<Form, IEnumerable<AsynchronSignalDefinitionControl>> lines = f => MainWindow.Controls(f).OfType<AsynchronSignalDefinitionControl>();
            m_Window.Answer("Digital I/O Configuration", f =>
            {
                foreach (AsynchronSignalDefinitionControl line in lines(f))
                    line.IsEnabled = true;
                // Cancel must leave every line as it was. Only the three lines taken next are
                // enabled afterwards.
                MainWindow.Find<Button>(f, "btnCancel").PerformClick();
            });
            m_Window.Click("g.HIamp Digital I/O...");
            m_Window.Answer("Digital I/O Configuration", f =>
            {
                foreach (AsynchronSignalDefinitionControl line in lines(f).Where(l => l.Name == "Trigger 1" || l.Name == "In 1" || l.Name == "Out 1"))
                    line.IsEnabled = true;
                MainWindow.Find<Button>(f, "btnOk").PerformClick();
            });
            m_Window.Click("g.HIamp Digital I/O...");
            // Recording starts before Play, and the list is read under its lock.
            List<AsynchronSignal> signals = MainWindow.RecordSignals();
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();
            Func<string[]> names = () => { lock (signals) return signals.Select(s => controller.GetAsynchronSignalDescription(s.DescriptionID).Name).ToArray(); };

            m_Window.Click("PlayToolStripMenuItem");
            ToolStripItem out1 = m_Window.Get(() => m_Window.ToolItemWithText("Out 1"));
            // Lets acquisition run before the toggle, so the edge is not a level already present
            // at the start.
            Thread.Sleep(300);
            m_Window.Do(() => out1.PerformClick());
            // One toggle gives three markers: Trigger 1, In 1 and Out 1.
            Assert.True(SpinWait.SpinUntil(() => names().Length == 3, 2000));
            bool high = m_Window.Get(() => hiAmp.GetDevice(Serial).GetDigitalOutputs()[0].Value);
            m_Window.Do(() => out1.PerformClick());
            // Leaves time for a falling edge to be marked, if one were. The check below shows none
            // is.
            Thread.Sleep(300);
            bool low = !m_Window.Get(() => hiAmp.GetDevice(Serial).GetDigitalOutputs()[0].Value);
            string[] marked = names();
            m_Window.Click("PauseToolStripMenuItem");

            m_Window.AssertAnswered();
            Assert.True(high && low);
            // the setup keeps the three lines
            Assert.Equal(3, ((ComponentConfiguration)hiAmp.GetConfiguration()).DeviceConfiguration[0].DigitalIoSettings.Count(l => l.IsEnabled));
            // the edges are rising ones: going low again gives no more markers
            Assert.Equal(new[] { "In 1", "Out 1", "Trigger 1" }, marked.OrderBy(n => n));
            Assert.All(signals, s => Assert.Equal(1, s.Value));
            // the trigger line is sampled: its marker is within a block (10 samples) of the click
            ulong clicked = signals[Array.IndexOf(marked, "Out 1")].SampleNumberOfOccurence;
            // If Out 1 is marked at sample 1000, Trigger 1 must lie within 990 to 1010.
            Assert.InRange(signals[Array.IndexOf(marked, "Trigger 1")].SampleNumberOfOccurence, clicked - 10, clicked + 10);
        }

        [Fact]
        public void D_TheImpedanceDialogMeasuresAndShowsTheAcquiredChannelsImpedances()
        {
            double[] shown = null;
            m_Window.Answer("Impedance Measurement", f =>
            {
                var dialog = ((GHiAmpComponent.ImpedanceDialog)f).TargetForm;
                Button startStop = MainWindow.Find<Button>(f, "btnStartStop");
                startStop.PerformClick();
                // A Windows Forms timer ticks on the window's thread, so the dialog is polled
                // without being blocked while it measures.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    ImpedanceControl control = dialog[0];
                    // Waits until channel 3 has a value, reads all channels and stops. Once the
                    // dialog is enabled again, the measurement is over and it closes.
                    if (shown == null && !control[3].IsReset)
                    {
                        // Channels are numbered from 1. A channel that is still reset shows as
                        // NaN.
                        shown = Enumerable.Range(1, 64).Select(c => control[(ushort)c].IsReset ? double.NaN : control[(ushort)c].Impedance).ToArray();
                        startStop.PerformClick();
                    }
                    else if (shown != null && dialog.Enabled)
                    {
                        timer.Stop();
                        MainWindow.Find<Button>(f, "btnClose").PerformClick();
                    }
                };
                timer.Start();
            });
            m_Window.Click("g.HIamp Impedance...");

            m_Window.AssertAnswered();
            // channel 1 is the ground electrode, the channels not acquired are not measured
            Assert.Equal(new[] { 2000.0, 3000.0 }, shown.Skip(1).Take(2));
            Assert.All(shown.Take(1).Concat(shown.Skip(3)), impedance => Assert.True(double.IsNaN(impedance)));
        }

        [Fact]
        public void E_TheCalibrationDialogReadsSetsRestoresTheFactoryValuesAndCalibrates()
        {
            float shipped = 0;
            GHiAmpCalibrationValues set = null, factory = null, calibrated = null;
            m_Window.Answer("Device Calibration", f =>
            {
                PropertyGrid grid = MainWindow.Controls(f).OfType<PropertyGrid>().Single();
                Func<string, GHiAmpCalibrationValues> press = text =>
                {
                    MainWindow.ButtonWithText(f, text).PerformClick();
                    return (GHiAmpCalibrationValues)grid.SelectedObject;
                };
                // read when the dialog opens
                var opened = (GHiAmpCalibrationValues)grid.SelectedObject;
                shipped = opened.Factors[0];
                // Changed to 2 and written. Reading back proves it reached the device.
                opened.Factors[0] = 2;
                press("Set");
                set = press("Read");
                factory = press("Factory Settings");
                // Writes the factory values back before calibrating.
                press("Set");
                calibrated = press("Calibrate");
                MainWindow.Find<Button>(f, "btnClose").PerformClick();
            });
            m_Window.Click("g.HIamp Calibration...");

            m_Window.AssertAnswered();
            Assert.Equal(2, set.Factors[0]);
            Assert.Equal(shipped, factory.Factors[0]);
            // the gain drifted since the factory: calibrating measures it anew and keeps the result
            Assert.Equal(factory.Factors[0] / 1.001, calibrated.Factors[0], 5);
            // The calibrated factors are the ones the device now holds.
            Assert.Equal(calibrated.Factors, m_Window.Get(() => ((GHiAmpCalibrationValues)HiAmp.GetDevice(Serial).ReadCalibrationValues()).Factors));
        }

        [Fact]
        public void F_LoadedSettingsAreBroughtInLineWithTheAmplifier()
        {
            GHiAmpComponent.GHiAmpComponent hiAmp = HiAmp;
            m_Window.Do(() =>
            {
                // settings of another amplifier: a rate this one lacks, a module it has not, a
                // notch of another rate and a partner on the missing module
                var configuration = (ComponentConfiguration)hiAmp.GetConfiguration();
                var stored = (GHiAmpDeviceConfiguration)configuration.DeviceConfiguration[0].BasicConfiguration;
                // A rate this amplifier lacks. The stored rate is replaced, and the status shows
                // 256.
                stored.SampleRate = 1000;
                stored.AnalogChannelsConfiguration[100].Available = true;
                stored.AnalogChannelsConfiguration[100].Acquire = true;
                // A notch meant for 512 Hz, which no longer fits the rate once it is replaced.
                stored.AnalogChannelsConfiguration[2].NotchFilter = ((GHiAmpDeviceWrapper)hiAmp.GetDevice(Serial)).GetNotchFilters().First(filter => filter.SampleRate == 512);
                stored.AnalogChannelsConfiguration[3].BipolarChannel = 100;
                hiAmp.Configure(configuration);
            });

            m_Window.AssertAnswered();
            var verified = (GHiAmpDeviceConfiguration)((ComponentConfiguration)hiAmp.GetConfiguration()).DeviceConfiguration[0].BasicConfiguration;
            Assert.Equal(256u, verified.SampleRate);
            Assert.False(verified.AnalogChannelsConfiguration[100].Acquire);
            Assert.True(verified.AnalogChannelsConfiguration[2].NotchFilter.IsNoFilter);
            Assert.Equal(0, verified.AnalogChannelsConfiguration[3].BipolarChannel);
            Assert.Equal("Sampling[Hz]: 256", m_Window.Status(1));
        }

        [Fact]
        public void G_TwoAmplifiersOfASetupAreRefusedAtTheStart()
        {
            GHiAmpComponent.GHiAmpComponent hiAmp = HiAmp;
            Func<string> warned = m_Window.Press("Warning");
            // a setup with both amplifiers, as loaded settings may hold it
            Exception refused = m_Window.Get(() =>
            {
                // Both scanned amplifiers are selected directly, without the dialog that refuses
                // the second.
                hiAmp.SelectedDevices(hiAmp.ScanDevices());
                return Record.Exception(() => hiAmp.StartSynchronDataAcquisition());
            });

            m_Window.AssertAnswered();
            // The start gives both a warning box and an IOException.
            Assert.Equal("More than one master device is set. Please change the settings of the devices!", warned());
            Assert.IsType<IOException>(refused);
            Assert.Contains("It is not possible to use other devices in addition to a g.HIamp device.", refused.Message);
        }
    }
}
