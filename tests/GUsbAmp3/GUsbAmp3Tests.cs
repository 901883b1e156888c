using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using GUsbAmp3Component;
using GUsbAmp3Component.GUsbAmp3;
using SDInet;
using Tests.Main;
using Xunit;
using Amplifier = GUsbAmp3Component.GUsbAmp3Component;

namespace Tests.GUsbAmp3
{
    /// <summary>
    /// One MainWindow is shared by every test in this collection, so each test starts from the
    /// state the previous one left.
    /// </summary>
    [CollectionDefinition("g.USBamp")]
    public class GUsbAmp3Collection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The amplifier component from the main window, step by step in one window, with the two
    /// devices of the library's stand-in: GUA3-0001 (3.x) is chosen first and made the master at
    /// 512 Hz with channels 1 and 2 on its 8 Hz test sine of 2 mV, GUA2-0001 (2.x) follows it as
    /// slave with its 16 channels.
    /// </summary>
    [Collection("g.USBamp")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class GUsbAmp3Tests
    {
        /// <summary>
        /// Also finds private instance fields, such as the calibration dialog's worker thread.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly MainWindow m_Window;

        public GUsbAmp3Tests(MainWindow window)
        {
            m_Window = window;
        }

        private static Amplifier Component
        {
            get { return (Amplifier)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GUsbAmp3Component"); }
        }

        private static GUsbAmp3DeviceConfiguration Settings(string serial)
        {
            return (GUsbAmp3DeviceConfiguration)Component.Configuration.Get(serial);
        }

        private static GUsbAmp3DeviceWrapper Device(string serial)
        {
            return (GUsbAmp3DeviceWrapper)Component.GetDevice(serial);
        }

        /// <summary>
        /// The dialog's tab page of the device.
        /// </summary>
        private static TabPage Page(Form dialog, string serial)
        {
            return MainWindow.Controls(dialog).OfType<TabPage>().Single(p => p.Name == serial);
        }

        private static double Sine(long sample)
        {
            // Amplitude 2 shows as 2000. At 512 samples per second, 8 Hz gives a period of 64
            // samples.
            return 2000 * Math.Sin(2 * Math.PI * 8 * sample / 512);
        }

        private static float Factor(string serial, int channel)
        {
            // The device fills 16 factors and 16 offsets. The channel is numbered from 1, so
            // channel 1 is factors[0].
            float[] factors = new float[16], offsets = new float[16];
            Device(serial).ReadCalibration(factors, offsets);
            return factors[channel - 1];
        }

        private static Thread Worker(Form dialog)
        {
            // Reads the dialog's private worker thread by reflection.
            return (Thread)dialog.GetType().GetField("_calibrationThread", Any).GetValue(dialog);
        }

        /// <summary>
        /// Acts on the calibration dialog once its worker has read the values from the devices.
        /// </summary>
        private static void WhenRead(Form dialog, Action act)
        {
            // While the worker is running, the check is posted again rather than waited on, so the
            // dialog's thread keeps handling messages between tries.
            if (Worker(dialog).IsAlive)
                dialog.BeginInvoke((Action)(() => { Thread.Sleep(10); WhenRead(dialog, act); }));
            else
                act();
        }

        [Fact]
        public void A_BothDevicesAreChosenInTheHardwareDialogAndConfiguredThroughTheDialogWhichRefusesTwoMasters()
        {
            // Test names start with A to E and are run by name, because each test builds on the
            // setup the previous one left.
            m_Window.EnterAdministratorMode();
            // both are masters by default
            Func<string> selectionWarning = m_Window.Press("Warning");
            m_Window.SelectHardware("GUsbAmp3Component", "GUA3-0001", "GUA2-0001");

            // The answers are read only after the dialog has closed.
            Func<string> refused = null, adapted = null;
            m_Window.Answer("Device Configuration", f =>
            {
                TabPage master = Page(f, "GUA3-0001");
                MainWindow.Find<ComboBox>(master, "SamplingRateComboBox").SelectedItem = "512";
                ListView channels = MainWindow.Find<ListView>(master, "channelSelectionListView");
                // Unchecking items 2 to 15 leaves only channels 1 and 2 acquired.
                for (int i = 2; i < 16; i++)
                    channels.Items[i].Checked = false;
                ListView channelSettings = MainWindow.Find<ListView>(master, "ChannelSettingsListView");
                // The bandpass and notch apply to every selected row, here channels 1 and 2.
                channelSettings.Items[0].Selected = true;
                channelSettings.Items[1].Selected = true;
                MainWindow.Find<ComboBox>(master, "BandpassComboBox").SelectedItem = "0.1 Hz - 30 Hz";
                MainWindow.Find<Button>(master, "BandpassApplyButton").PerformClick();
                MainWindow.Find<ComboBox>(master, "NotchComboBox").SelectedItem = "50 Hz";
                MainWindow.Find<Button>(master, "NotchApplyButton").PerformClick();
                // With row 0 deselected, the bipolar setting applies only to channel 2.
                channelSettings.Items[0].Selected = false;
                MainWindow.Find<ComboBox>(master, "BipolarComboBox").SelectedIndex = 1;
                MainWindow.Find<Button>(master, "BipolarApplyButton").PerformClick();
                // Unchecking group B turns off Ref2, while Ref1 stays on.
                MainWindow.Find<CheckBox>(master, "CrGroupBCheckBox").Checked = false;
                MainWindow.Find<RadioButton>(master, "TestSignalRadioButton").Checked = true;
                MainWindow.Find<ComboBox>(master, "WaveTypeComboBox").SelectedItem = "Sine";
                MainWindow.Find<NumericUpDown>(master, "amplitudeNud").Value = 2;
                MainWindow.Find<NumericUpDown>(master, "frequencyNud").Value = 8;

                // Both devices are still masters, so OK shows an error and the dialog stays open.
                refused = m_Window.Press("Error");
                MainWindow.Find<Button>(f, "btnOK").PerformClick();
                Assert.True(f.Visible);

                // Making GUA2-0001 a slave lets OK succeed. The slave takes the master's 512 Hz,
                // which raises the info message.
                MainWindow.Find<CheckBox>(Page(f, "GUA2-0001"), "MasterCheckBox").Checked = false;
                adapted = m_Window.Press("Info");
                MainWindow.Find<Button>(f, "btnOK").PerformClick();
            });
            m_Window.Click("g.USBamp Configuration...");

            m_Window.AssertAnswered();
            Assert.Equal(ResourceController("MultipleMasters"), selectionWarning());
            Assert.Equal(ResourceController("MultipleMasters"), refused());
            Assert.Equal(ResourceController("SamplingFrequencyChanged"), adapted());
            m_Window.Do(() =>
            {
                GUsbAmp3DeviceConfiguration master = Settings("GUA3-0001"), slave = Settings("GUA2-0001");
                Assert.Equal(new[] { "GUA3-0001", "GUA2-0001" }, Component.Configuration.DeviceConfiguration.Select(d => d.Name));
                Assert.Equal(512u, master.SampleRate);
                Assert.Equal(new ushort[] { 1, 2 }, master.AcquireChannels);
                Assert.Equal(new[] { 0.1f, 30f }, new[] { master.BandpassSettings[1].LowerCutoffFrequency, master.BandpassSettings[1].UpperCutoffFrequency });
                Assert.Equal(50f, Amplifier.CalculateNotchFilterFrequency(master.NotchSettings[1]));
                // Channel 3 is not acquired, so its bandpass is left unset at -1.
                Assert.Equal(-1, master.BandpassSettings[2].FilterIndex);
                Assert.Equal(new byte[] { 0, 1 }, new[] { master.BipolarChannels.Channel1, master.BipolarChannels.Channel2 });
                Assert.False(master.CommonReference.Ref2);
                Assert.True(master.CommonReference.Ref1);
                Assert.Equal(GUsbAmp3LibraryWrapper.OperationModes.Calibrate, master.Mode);
                Assert.Equal(new GUsbAmp3LibraryWrapper.DACApplication { WaveShape = GUsbAmp3LibraryWrapper.WaveShapes.Sine, Amplitude = 2, Frequency = 8 }, master.Dac);
                Assert.False(master.IsSlave);
                Assert.True(slave.IsSlave);
                Assert.Equal(512u, slave.SampleRate);
            });
            Assert.Equal("Sampling[Hz]: 512", m_Window.Status(1));
            // 2 channels from the master plus the slave's 16 give 18.
            Assert.Equal("Total Chan.: 18", m_Window.Status(2));
        }

        private static string ResourceController(string key)
        {
            // The expected message texts are read from the component's resources by reflection, so
            // they match whatever language the resources hold.
            return (string)typeof(Amplifier).Assembly.GetType("GUsbAmp3Component.ResourceController").GetMethod("GetResource").Invoke(null, new object[] { key });
        }

        [Fact]
        public void B_TheDigitalIODialogEnablesATriggerLineAndAnOutputWhoseToolStripButtonSetsItWithAMarkerOnTheRisingEdge()
        {
            m_Window.Answer("Digital IO Configuration", f =>
            {
                TabPage page = Page(f, "GUA3-0001");
                MainWindow.Find<AsynchronSignalDefinitionControl>(page, "Trigger 1").IsEnabled = true;
                MainWindow.Find<AsynchronSignalDefinitionControl>(page, "Digital Out 1").IsEnabled = true;
                MainWindow.Find<Button>(f, "btnOK").PerformClick();
            });
            m_Window.Click("g.USBamp Digital IO...");
            m_Window.AssertAnswered();
            Assert.True(m_Window.Get(() => Settings("GUA3-0001").TriggerLineEnabled));

            // Recording starts after the dialog, so only the signals from the button are captured.
            List<AsynchronSignal> signals = MainWindow.RecordSignals();
            ToolStripItem button = m_Window.Get(() => m_Window.ToolItemWithText("Digital Out 1"));
            m_Window.Do(() => button.PerformClick());
            Assert.True(m_Window.Get(() => Device("GUA3-0001").GetDigitalOutputs()[0].Value));
            m_Window.Do(() => button.PerformClick());
            Assert.False(m_Window.Get(() => Device("GUA3-0001").GetDigitalOutputs()[0].Value));

            // Setting and then clearing the output gives exactly one marker, from the rising edge,
            // with value 1.
            AsynchronSignal marker = signals.Single();
            Assert.Equal(m_Window.Get(() => Settings("GUA3-0001").DigitalIOSettings.Single(d => d.Name == "Digital Out 1").ID), marker.DescriptionID);
            Assert.Equal(1, marker.Value);
            m_Window.AssertAnswered();
        }

        [Fact]
        public void C_PlayBringsTheTestSignalToTheBufferAndTheViewerAndEachRisingEdgeOfTheTriggerLineBecomesAMarker()
        {
            List<AsynchronSignal> signals = MainWindow.RecordSignals();
            m_Window.Click("PlayToolStripMenuItem");
            IDataBuffer buffer = DataBufferController.GetDataBuffer();
            // 768 samples is 1.5 s at 512 Hz. This leaves a margin beyond the 256 samples read
            // from sample 1.
            Assert.True(SpinWait.SpinUntil(() => buffer.HighestValidSampleNumber > 768, 5000));

            var samples = new float[18, 256];
            Assert.True(buffer.Read(samples, 1, 256));
            for (int s = 0; s < 256; s++)
            {
                // Row 0 is the master's channel 1. The 8 Hz sine at 512 Hz repeats every 64
                // samples.
                Assert.Equal(Sine(s), samples[0, s], 1);
                Assert.Equal(samples[0, s], samples[1, s]);
                // Row 2 is the first channel of the slave, GUA2-0001, which has no test signal.
                Assert.Equal(0, samples[2, s]);
            }

            Assert.True(SpinWait.SpinUntil(() =>
            {
                ScopeData data = MainWindow.RawViewerData;
                // Converts the viewer's time into a sample position. For example, 1.5 s gives
                // position 768, and each displayed sample is compared with the sine at that
                // position.
                long position = (long)Math.Round(data.RelativeTime * 512);
                return data.Data != null && Enumerable.Range(0, data.Data.GetLength(1)).All(s => Math.Abs(data.Data[0, s] - Sine(position + s)) < 0.1);
            }, 3000));
            Assert.True(SpinWait.SpinUntil(() => MainWindow.RawViewerData.Markers?.Length > 0, 3000));
            m_Window.Click("PauseToolStripMenuItem");
            m_Window.AssertAnswered();

            int trigger = m_Window.Get(() => Settings("GUA3-0001").DigitalIOSettings[0].ID);
            lock (signals)
            {
                // At 8 Hz, 10 edges need about 1.25 s of recording.
                Assert.True(signals.Count >= 10);
                // the sine rises through 0 after sample 0 of each period of 64 samples (numbered from 1)
                Assert.All(signals, s => Assert.Equal(trigger, s.DescriptionID));
                Assert.All(signals, s => Assert.Equal(2ul, s.SampleNumberOfOccurence % 64));
            }
        }

        [Fact]
        public void D_TheCalibrationDialogReadsSetsAndOnCancelRestoresTheDevicesValues()
        {
            Form dialog = null;
            m_Window.Answer("Device Calibration", f => WhenRead(dialog = f, () =>
            {
                DataGridView grid = MainWindow.Find<DataGridView>(Page(f, "GUA3-0001"), "calibrationGridView");
                // The factor read from the device starts at 1 and is set to 2.
                Assert.Equal(1f, grid.Rows[0].Cells[1].Value);
                grid.Rows[0].Cells[1].Value = 2f;
                MainWindow.Find<Button>(f, "btnApply").PerformClick();
            }));
            m_Window.Click("g.USBamp Calibration...");
            // the values are sent by a worker of the dialog
            Assert.True(Worker(dialog).Join(3000));
            Assert.Equal(2f, m_Window.Get(() => Factor("GUA3-0001", 1)));

            float calibrated = 0;
            m_Window.Answer("Device Calibration", f => WhenRead(f, () =>
            {
                DataGridView grid = MainWindow.Find<DataGridView>(Page(f, "GUA3-0001"), "calibrationGridView");
                Assert.Equal(2f, grid.Rows[0].Cells[1].Value);
                MainWindow.Find<Button>(Page(f, "GUA3-0001"), "calibrateButton").PerformClick();
                // Calibrate writes to the device at once, so the factor is read back before
                // Cancel.
                calibrated = Factor("GUA3-0001", 1);
                Assert.Equal(1f, grid.Rows[0].Cells[1].Value);
                // Cancel must put back the value of 2 that the dialog read when it opened.
                MainWindow.Find<Button>(f, "btnCancel").PerformClick();
            }));
            m_Window.Click("g.USBamp Calibration...");

            m_Window.AssertAnswered();
            Assert.Equal(1f, calibrated);
            Assert.True(Worker(dialog).Join(3000));
            Assert.Equal(2f, m_Window.Get(() => Factor("GUA3-0001", 1)));
        }

        [Fact]
        public void E_ASetupOfTheOlderComponentIsConvertedOnLoadAndItsDeviceConfigured()
        {
            // before version 1.8: the component was GUsbAmpComponent, its device settings had other names
            int bandpass = GUsbAmp3LibraryWrapper.GetFilterSpec().Single(x => x.SampleRate == 128 && x.LowerCutoffFrequency == 0.1f && x.UpperCutoffFrequency == 30).FilterIndex;
            Func<int, string, string> filter = (index, type) => "<Filter><SamplingRate>128</SamplingRate><Type>" + type + "</Type><FilterIndex>" + index + "</FilterIndex></Filter>";
            Func<string, bool, string> line = (name, enabled) => "<AsynchronSignalDescription><Name>" + name + "</Name><IsEnabled>" + enabled.ToString().ToLower()
                + "</IsEnabled><ChannelNumber>1</ChannelNumber><Direction>" + (name.StartsWith("Trigger") ? "In" : "Out") + "</Direction></AsynchronSignalDescription>";
            // A fresh directory per run keeps old output from being taken as the converted file.
            string directory = Path.Combine(Path.GetTempPath(), "gusbamp-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            string old = Path.Combine(directory, "old.xml"), converted = Path.Combine(directory, "converted.xml");
            File.WriteAllText(old,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ArrayOfConfigurationDataBase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\n" +
                "<ConfigurationDataBase xsi:type=\"ApplicationConfiguration\"><Name>gRecorder</Name><ConfiguredBoard><CategoryName>GUsbAmpComponent</CategoryName>" +
                "<NiceName>gUSBamp</NiceName><MaxNumberOfDevices>-1</MaxNumberOfDevices><Classification>DaqBoardBased</Classification>" +
                "<DeviceNames><string>GUA3-0001</string></DeviceNames></ConfiguredBoard></ConfigurationDataBase>\n" +
                "<ConfigurationDataBase xsi:type=\"GUsbAmpConfiguration\"><Name>GUsbAmpComponent</Name><DeviceConfiguration><GUsbAmpDeviceConfiguration>" +
                "<Name>GUA3-0001</Name><SampleRate>128</SampleRate><AcquireChannels><unsignedShort>3</unsignedShort></AcquireChannels>" +
                "<BandpassSettings>" + filter(bandpass, "Chebychef") + string.Concat(Enumerable.Repeat(filter(-1, "NA"), 15)) + "</BandpassSettings>" +
                "<NotchSettings>" + string.Concat(Enumerable.Repeat(filter(-1, "NA"), 16)) + "</NotchSettings>" +
                "<Reference><Reference1>true</Reference1><Reference2>true</Reference2><Reference3>true</Reference3><Reference4>false</Reference4></Reference>" +
                "<EnableTriggerLine>true</EnableTriggerLine><EnableSc>true</EnableSc>" +
                "<Dac><WaveShape>Sine</WaveShape><Amplitude>1</Amplitude><Frequency>10</Frequency></Dac><DigitalIOSettings>" +
                line("Trigger 1", true) + line("Trigger 2", false) + line("Trigger 3", false) + line("Trigger 4", false) +
                line("Digital Out 1", true) + line("Digital Out 2", false) + line("Digital Out 3", false) + line("Digital Out 4", false) +
                "</DigitalIOSettings></GUsbAmpDeviceConfiguration></DeviceConfiguration></ConfigurationDataBase>\n</ArrayOfConfigurationDataBase>\n");
            // The type-info file names the old assembly and class, which is how the old component
            // is recognised.
            File.WriteAllText(old + ".typeinfo",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ArrayOfTypeInfo>" +
                "<TypeInfo><AssemblyName>gRecorder.exe</AssemblyName><ClassName>DAQ.ApplicationConfiguration</ClassName></TypeInfo>" +
                "<TypeInfo><AssemblyName>gUsbAmpComponent.dll</AssemblyName><ClassName>GUsbAmp.GUsbAmpConfiguration</ClassName></TypeInfo></ArrayOfTypeInfo>\n");

            // The first answered file dialog opens the old setup. The second one saves the
            // converted copy.
            m_Window.ChooseFile(old);
            m_Window.ChooseFile(converted, "Save converted configuration");
            m_Window.Click("LoadSetupToolStripMenuItem");

            m_Window.AssertAnswered();
            Assert.Contains("<ClassName>GUsbAmp3Component.GUsbAmpXConfiguration</ClassName>", File.ReadAllText(converted + ".typeinfo"));
            Assert.Equal("Sampling[Hz]: 128", m_Window.Status(1));
            Assert.Equal("Total Chan.: 1", m_Window.Status(2));
            m_Window.Do(() =>
            {
                Assert.Equal("GUsbAmp3Component", ApplicationConfigurator.Configuration.ConfiguredBoard.CategoryName);
                GUsbAmp3DeviceConfiguration device = (GUsbAmp3DeviceConfiguration)Component.Configuration.DeviceConfiguration.Single();
                Assert.Equal("GUA3-0001", device.Name);
                Assert.Equal(new ushort[] { 3 }, device.AcquireChannels);
                Assert.Equal(GUsbAmpXDeviceConfiguration.FilterTypes.Chebychev, device.BandpassSettings[0].Type);
                Assert.Equal(128f, device.BandpassSettings[0].SampleRate);
                Assert.Equal(GUsbAmpXDeviceConfiguration.FilterTypes.NotSet, device.NotchSettings[0].Type);
                // Reference4 was false in the file, so Ref4 keeps its default.
                Assert.Equal(new GUsbAmp3LibraryWrapper.Ref { Ref1 = true, Ref2 = true, Ref3 = true }, device.CommonReference);
                Assert.True(device.EnableSC);
                // All four Trigger lines become triggers and the four outputs do not.
                Assert.Equal(new[] { true, true, true, true, false, false, false, false }, device.DigitalIOSettings.Select(d => d.IsTrigger));
                Assert.True(device.TriggerLineEnabled);
                Assert.NotNull(m_Window.MenuItem("g.USBamp Configuration..."));
            });
        }
    }
}
