using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using GUsbAmp3Component;
using GUsbAmp3Component.GUsbAmp3;
using Tests.Framework;
using Tests.Main;
using Xunit;
using Amplifier = GUsbAmp3Component.GUsbAmp3Component;

namespace Tests.GUsbAmp3
{
    /// <summary>
    /// The component loaded behind the licence check without the main window, and its
    /// configuration dialog from the menu of a window of its own.
    /// </summary>
    public class GUsbAmp3ComponentTests
    {
        /// <summary>
        /// Builds the component on its own, without the main window, so a test can configure it
        /// directly.
        /// </summary>
        private static Amplifier Load()
        {
            // The configurator must initialize the component before GetGComponent can hand it out.
            GComponentConfigurator configurator = BehindLicence.Load(BehindLicence.Description("GUsbAmp3Component", "GUsbAmp3Component.dll", "GUsbAmp3Component.GUsbAmp3Component", GComponentClassification.DataConnector));
            configurator.InitializeGComponent("GUsbAmp3Component");
            return (Amplifier)configurator.GetGComponent("GUsbAmp3Component");
        }

        private static GUsbAmp3DeviceConfiguration Select(Amplifier amplifier, string serial)
        {
            DeviceInfo devices = amplifier.ScanDevices();
            // Keeping only the one serial in the scan result makes that device the only one
            // selected.
            devices.DeviceNames = new List<string> { serial };
            amplifier.SelectedDevices(devices);
            // Returns the selection's own settings object, so changes made to it are picked up by
            // the next Configure.
            return (GUsbAmp3DeviceConfiguration)amplifier.Configuration.Get(serial);
        }

        [Fact]
        public void A2xDeviceReportsItsTriggerLineAtTheRisingEdgesOfTheTestSignalAndItsPolledInputWhenTheOutputWiredToItIsSet()
        {
            Amplifier amplifier = Load();
            GUsbAmp3DeviceConfiguration device = Select(amplifier, "GUA2-0001");
            device.Mode = GUsbAmp3LibraryWrapper.OperationModes.Calibrate;
            device.Dac = new GUsbAmp3LibraryWrapper.DACApplication { WaveShape = GUsbAmp3LibraryWrapper.WaveShapes.Sine, Amplitude = 1, Frequency = 8 };
            // Both lines are looked up by name. The asserts below rely on the trigger being entry
            // 0 and the input being entry 1 of DigitalIOSettings.
            device.DigitalIOSettings.Single(d => d.Name == "Trigger 1").IsEnabled = true;
            device.DigitalIOSettings.Single(d => d.Name == "Digital In 1").IsEnabled = true;
            amplifier.Configure(amplifier.Configuration);
            List<AsynchronSignal> signals = MainWindow.RecordSignals();

            IDataBuffer buffer = DataBufferController.GetDataBuffer();
            amplifier.StartSynchronDataAcquisition();
            // Lets acquisition run before the output is set, so the input's change is seen while
            // recording.
            Thread.Sleep(300);
            amplifier.WriteDigitalIO(new DigitalOutputChannel { DeviceName = "GUA2-0001", ChannelNumber = 1 }, true);
            // 160 leaves a margin beyond the 128 samples that are read from sample 1.
            Assert.True(SpinWait.SpinUntil(() => buffer.HighestValidSampleNumber > 160, 3000));
            var samples = new float[16, 128];
            // The buffer holds 16 rows, one per channel. Row 15 is the channel carrying the test
            // sine.
            Assert.True(buffer.Read(samples, 1, 128));
            amplifier.StopSynchronDataAcquisition();

            // the trigger float of each scan is not one of the samples
            for (int s = 0; s < 128; s++)
                Assert.Equal(1000 * Math.Sin(2 * Math.PI * 8 * s / 256), samples[15, s], 1);
            // Signals are added to this list from another thread, so it is read under its lock.
            lock (signals)
            {
                int trigger = device.DigitalIOSettings[0].ID, input = device.DigitalIOSettings[1].ID;
                Assert.True(signals.Count(s => s.DescriptionID == trigger) >= 4);
                // Amplitude 1 shows as 1000 in the samples. The expected sine uses 256 samples per
                // second, so 8 Hz gives a period of 32 samples and each rising edge arrives at a
                // sample number of the form 32k + 2.
                Assert.All(signals.Where(s => s.DescriptionID == trigger), s => Assert.Equal(2ul, s.SampleNumberOfOccurence % 32));
                // The polled input is reported once, with the value 1, after the output wired to
                // it is set.
                Assert.Equal(1, signals.Single(s => s.DescriptionID == input).Value);
            }
        }

        [Fact]
        public void ADeviceSelectedAgainGetsItsSettingsBack()
        {
            Amplifier amplifier = Load();
            Select(amplifier, "GUA2-0001").SampleRate = 512;
            // Configure stores the 512 before the device is dropped by selecting the other one.
            amplifier.Configure(amplifier.Configuration);

            Select(amplifier, "GUA3-0001");
            // The dropped device's settings are kept as a backup under its serial.
            Assert.Equal(512u, amplifier.Configuration.GetBackup("GUA2-0001").SampleRate);
            Assert.Equal(512u, Select(amplifier, "GUA2-0001").SampleRate);
        }

        [Fact]
        public void CancelAfterApplyToAllKeepsTheSettingsAndOkAppliesThemToBoth()
        {
            using (var window = new MainWindow())
            {
                window.EnterAdministratorMode();
                // both are masters at first
                window.Press("Warning");
                window.SelectHardware("GUsbAmp3Component", "GUA2-0001", "GUA3-0001");
                // Reads the stored configuration as "name master|slave channels" for each device,
                // so dialog changes can be compared as one string.
                Func<string> settings = () => string.Join(" ", ((GUsbAmpXConfiguration)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GUsbAmp3Component").GetConfiguration())
                    .DeviceConfiguration.Select(d => d.Name + (d.IsSlave ? " slave " : " master ") + string.Join(",", d.AcquireChannels)));
                string before = settings();
                foreach (string button in new[] { "btnCancel", "btnOK" })
                {
                    window.Answer("Device Configuration", f =>
                    {
                        // the GUA3 tab's settings, channels 3 and 16 as slave, copied to both; GUA2 is made master again
                        TabControl tabs = MainWindow.Find<TabControl>(f, "tabControl");
                        // Tab 1 is GUA3-0001 because the devices were selected with GUA2-0001
                        // first.
                        tabs.SelectedIndex = 1;
                        ListView channels = MainWindow.Find<ListView>(tabs.SelectedTab, "channelSelectionListView");
                        for (int i = 0; i < 16; i++)
                            channels.Items[i].Checked = i == 2 || i == 15;
                        MainWindow.Find<CheckBox>(tabs.SelectedTab, "MasterCheckBox").Checked = false;
                        MainWindow.Find<Button>(f, "btnApplyToAll").PerformClick();
                        MainWindow.Find<CheckBox>(tabs.TabPages[0], "MasterCheckBox").Checked = true;
                        MainWindow.Find<Button>(f, button).PerformClick();
                    });
                    window.Click("g.USBamp Configuration...");
                    window.AssertAnswered();
                    // Cancel must leave the configuration exactly as it was, even after Apply to
                    // all.
                    Assert.Equal(button == "btnOK" ? "GUA2-0001 master 3,16 GUA3-0001 slave 3,16" : before, window.Get(settings));
                }
                // 2 devices with 2 channels each give 4.
                Assert.Equal("Total Chan.: 4", window.Status(2));
            }
        }

        [Fact]
        public void TheConverterTakesFilesBeforeVersion18AndGivesA2xDeviceItsOneTriggerLine()
        {
            var converter = new ConfigurationFileConverterTargeting1800();
            string old = TestFiles.NewPath("old.xml"), converted = TestFiles.NewPath("converted.xml");
            Func<string, string> version = minor => "<ConfigurationDataBase xsi:type=\"ApplicationConfiguration\"><Name>gRecorder</Name><FileVersion><Major>1</Major><Minor>" + minor
                + "</Minor><Build>0</Build><Revision>0</Revision></FileVersion></ConfigurationDataBase>";
            string lines = string.Concat(new[] { "Trigger", "Digital In 1", "Digital In 2", "Digital Out 1", "Digital Out 2" }.Select(n => "<AsynchronSignalDescription><Name>" + n + "</Name></AsynchronSignalDescription>"));
            Action<string> write = minor => File.WriteAllText(old, "<ArrayOfConfigurationDataBase xmlns:xsi=\"" + ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace + "\">"
                + version(minor) + "<ConfigurationDataBase xsi:type=\"GUsbAmpConfiguration30\"><Name>GUsbAmpComponent30</Name><DeviceConfiguration><GUsbAmpDeviceConfiguration30>"
                + "<Name>GUA2-0001</Name><DigitalIOSettings>" + lines + "</DigitalIOSettings></GUsbAmpDeviceConfiguration30></DeviceConfiguration></ConfigurationDataBase></ArrayOfConfigurationDataBase>");
            // The converter also reads the type-info file that sits beside the configuration.
            File.WriteAllText(old + ConfigurationStore.TypeInfoFileNameSuffix, "<ArrayOfTypeInfo><TypeInfo><AssemblyName>gRecorder.exe</AssemblyName><ClassName>DAQ.ApplicationConfiguration</ClassName></TypeInfo><TypeInfo><AssemblyName>gUsbAmpComponent30.dll</AssemblyName><ClassName>GUsbAmp30.GUsbAmpConfiguration30</ClassName></TypeInfo></ArrayOfTypeInfo>");

            write("8");
            // File version 1.8 is already current for this converter. Version 1.7 needs
            // conversion.
            Assert.False(converter.ConversionNecessary(old, null));
            write("7");
            Assert.True(converter.ConversionNecessary(old, null));
            converter.Convert(old, converted);

            var configuration = (GUsbAmpXConfiguration)ConfigurationStore.LoadConfiguration(converted).Get("GUsbAmp3Component");
            // A 2.x device keeps only its first line as a trigger. The remaining four become plain
            // digital lines.
            Assert.Equal(new[] { true, false, false, false, false }, configuration.Get("GUA2-0001").DigitalIOSettings.Select(d => d.IsTrigger));
        }
    }
}
