using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FendaRel;
using Tests.Framework;
using Xunit;

namespace Tests.Simulators
{
    /// <summary>
    /// Each test loads its own configurator with both simulators.
    /// </summary>
    public class SimulatorTests
    {
        /// <summary>
        /// Both simulators loaded behind the licence check from a description file, initialized.
        /// </summary>
        private static GComponentConfigurator LoadSimulators()
        {
            GComponentConfigurator configurator = BehindLicence.Load(
                BehindLicence.Description("DAQSimulator", "DAQSimulator.dll", "DAQSimulator.DAQSimulatorComponent", GComponentClassification.DataConnector),
                BehindLicence.Description("DAQSimulator2", "DAQSimulator2.dll", "DAQSimulator2.DAQSimulator2Component", GComponentClassification.DataConnector));
            configurator.InitializeGComponent("DAQSimulator");
            configurator.InitializeGComponent("DAQSimulator2");
            return configurator;
        }

        /// <summary>
        /// Replaces the scanned device names with these before selecting.
        /// </summary>
        private static void Select(DAQDeviceGComponent device, params string[] names)
        {
            DeviceInfo info = device.ScanDevices();
            info.DeviceNames = names.ToList();
            device.SelectedDevices(info);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Shown modeless, so the test can set controls and click buttons while the dialog is open.
        /// </summary>
        private static GComponentForm Shown(GComponentForm dialog)
        {
            dialog.Init();
            dialog.PreShow();
            dialog.Show();
            return dialog;
        }

        /// <summary>
        /// Starts the device, waits a second and checks the rate and the sine of the first channel.
        /// </summary>
        private static void AssertDeliversSine(DAQDeviceGComponent device, int rate, int channels, float amplitude, float offset, int frequency)
        {
            // The buffer already carries the rate and channel count set in the dialog, before the
            // device is opened.
            IDataBuffer buffer = DataBufferController.GetDataBuffer();
            Assert.Equal(rate, buffer.TaskDescription.SamplingFrequency);
            Assert.Equal(channels, buffer.TaskDescription.NumberOfAcquiredChannels);

            device.OpenDevice();
            // Timed from before the start, so start-up counts against the rate, hence ±30%: 200 Hz
            // must give 140..260 samples per second.
            var watch = Stopwatch.StartNew();
            device.StartSynchronDataAcquisition();
            Thread.Sleep(1000);
            long samples = buffer.HighestValidSampleNumber - 1;
            double seconds = watch.Elapsed.TotalSeconds;
            var data = new float[channels, 20];
            // Samples 1..20 are read, and sample 1 is checked against phase 0 of the sine.
            Assert.True(buffer.Read(data, 1, 20));
            device.StopSynchronDataAcquisition();
            device.CloseDevice();

            Assert.InRange(samples / seconds, rate * 0.7, rate * 1.3);
            for (int s = 0; s < 20; s++)
            {
                // At 200 Hz a 5 Hz period takes 40 samples, so s = 10 is a quarter period, giving
                // 10 + 50 = 60.
                double expected = offset + amplitude * Math.Sin(2 * Math.PI * frequency * s / rate);
                Assert.Equal(expected, data[0, s], 3);
                // The last enabled channel carries the same sine as the first.
                Assert.Equal(data[0, s], data[channels - 1, s]);
            }
        }

        [Fact]
        public void DAQSimulatorConfiguredThroughItsDialogDeliversTheConfiguredSine()
        {
            var simulator = (DAQSimulator.DAQSimulatorComponent)LoadSimulators().GetGComponent("DAQSimulator");
            Select(simulator, "Serial Number 3");
            var dialog = Shown(new DAQSimulator.DAQSimulatorConfigurationDialog { TargetGComponent = simulator });

            Find<ComboBox>(dialog, "SampleRateComboBox").Text = "200";
            Find<ComboBox>(dialog, "AmplitudeComboBox").Text = "50";
            Find<ComboBox>(dialog, "DcOffsetComboBox").Text = "10";
            Find<ComboBox>(dialog, "SignalFrequencyComboBox").Text = "5";
            Find<ComboBox>(dialog, "TimerIntervalComboBox").Text = "50";
            // Only channels 1 and 2 stay enabled, hence 2 channels below.
            for (int channel = 3; channel <= 16; channel++)
                Find<CheckBox>(dialog, "channel" + channel + "CheckBox").Checked = false;
            Find<Button>(dialog, "OkButton").PerformClick();
            dialog.Close();

            AssertDeliversSine(simulator, 200, 2, 50, 10, 5);
        }

        [Fact]
        public void DAQSimulator2ConfiguredThroughItsDialogDeliversTheConfiguredSine()
        {
            var simulator = (DAQSimulator2.DAQSimulator2Component)LoadSimulators().GetGComponent("DAQSimulator2");
            Select(simulator, "Serial Number 1");
            var dialog = Shown(new DAQSimulator2.DAQSimulator2ConfigurationDialog { TargetGComponent = simulator });

            Find<TextBox>(dialog, "txtSampleRate").Text = "100";
            Find<TextBox>(dialog, "txtAmplitude").Text = "20";
            Find<TextBox>(dialog, "txtDCOffset").Text = "-5";
            Find<TextBox>(dialog, "txtSignalFrequency").Text = "2";
            ListView channels = Find<ListView>(dialog, "lvChannels");
            // The first four channels stay enabled.
            for (int i = 4; i < channels.Items.Count; i++)
                channels.Items[i].Checked = false;
            Find<Button>(dialog, "btnOK").PerformClick();
            dialog.Close();

            AssertDeliversSine(simulator, 100, 4, 20, -5, 2);
        }

        [Fact]
        public void BothSimulatorsAreOfferedAsSimulatorBoardsUnderTheirComponentName()
        {
            GComponentConfigurator configurator = LoadSimulators();
            foreach (string name in new[] { "DAQSimulator", "DAQSimulator2" })
            {
                DeviceInfo info = ((DAQDeviceGComponent)configurator.GetGComponent(name)).ScanDevices();
                // Both report the simulator classification, with their own component name as
                // category.
                Assert.Equal(GComponentClassification.SimulatorDaqBoardBased, info.Classification);
                Assert.Equal(name, info.CategoryName);
            }
        }

        [Fact]
        public void DAQSimulatorGivesAReselectedDeviceItsSettingsBack()
        {
            var simulator = (DAQSimulator.DAQSimulatorComponent)LoadSimulators().GetGComponent("DAQSimulator");
            Select(simulator, "Serial Number 1", "Serial Number 2");
            var configuration = (DAQSimulator.DAQSimulatorConfiguration)simulator.GetConfiguration();
            configuration.Get("Serial Number 2").Amplitude = 7;
            simulator.Configure(configuration);

            // Dropping device 2 and selecting it again must not lose its amplitude of 7.
            Select(simulator, "Serial Number 1");
            Select(simulator, "Serial Number 1", "Serial Number 2");

            configuration = (DAQSimulator.DAQSimulatorConfiguration)simulator.GetConfiguration();
            Assert.Equal(7, configuration.Get("Serial Number 2").Amplitude);
            // Device 1 was never changed and keeps amplitude 1.
            Assert.Equal(1, configuration.Get("Serial Number 1").Amplitude);
        }

        [Fact]
        public void DAQSimulatorApplyToAllCopiesTheShownDevicesSettings()
        {
            var simulator = (DAQSimulator.DAQSimulatorComponent)LoadSimulators().GetGComponent("DAQSimulator");
            Select(simulator, "Serial Number 1", "Serial Number 2");
            var dialog = Shown(new DAQSimulator.DAQSimulatorConfigurationDialog { TargetGComponent = simulator });

            // Each device has its own control, named after it, holding its own combo boxes.
            Find<ComboBox>(dialog.Controls.Find("Serial Number 1", true).Single(), "AmplitudeComboBox").Text = "33";
            Find<Button>(dialog, "ApplyToAllButton").PerformClick();
            Find<Button>(dialog, "OkButton").PerformClick();
            dialog.Close();

            var configuration = (DAQSimulator.DAQSimulatorConfiguration)simulator.GetConfiguration();
            Assert.All(configuration.DeviceConfiguration, device => Assert.Equal(33, device.Amplitude));
        }

        [Fact]
        public void ASimulatorRefusesADeviceSelectionOnceActivated()
        {
            GComponentConfigurator configurator = LoadSimulators();
            var simulator = (DAQDeviceGComponent)configurator.GetGComponent("DAQSimulator2");
            Select(simulator, "Serial Number 1");
            configurator.ActivateGComponent("DAQSimulator2");

            // Throws<Exception> passes only for Exception itself, not for a derived type.
            Assert.Throws<Exception>(() => Select(simulator, "Serial Number 2"));
        }
    }
}
