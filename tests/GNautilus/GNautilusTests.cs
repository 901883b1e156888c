using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bravofen.Devices;
using Bravofen.Devices.GNautilus;
using DAQ;
using FendaRel;
using GNautilusComponent;
using Tests.Main;
using Xunit;
using Component = GNautilusComponent.GNautilusComponent;

namespace Tests.GNautilus
{
    [CollectionDefinition("g.Nautilus")]
    public class GNautilusCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The g.Nautilus from the main window, step by step in one window: it is chosen in the
    /// hardware dialog (the device server's stand-in has one attached) and set up through its
    /// dialogs: 500 Hz, test signal, EEG 1 and 2 with a 0.1-30 Hz bandpass, a 50 Hz notch and a
    /// ±4.5 mV range, the counter and trigger line 1.
    /// </summary>
    [Collection("g.Nautilus")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class GNautilusTests
    {
        /// <summary>
        /// Flags needed to reach the protected OnSelectionChangeCommitted.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const string Device = "NA-0000.00.01";
        private readonly MainWindow m_Window;

        public GNautilusTests(MainWindow window)
        {
            m_Window = window;
        }

        private static Component Nautilus
        {
            get { return (Component)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GNautilusComponent"); }
        }

        /// <summary>
        /// What the user's choice in a combo box raises besides the selection.
        /// </summary>
        internal static void Commit(ComboBox comboBox, object item)
        {
            comboBox.SelectedItem = item;
            // Setting SelectedItem raises SelectedIndexChanged but not SelectionChangeCommitted,
            // which WinForms raises only for a user's choice; handlers on it would otherwise not
            // run.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", Any).Invoke(comboBox, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The test signal of channel 1 and 2 (gain 1 + c/1000, uncalibrated) at 500 Hz.
        /// </summary>
        private static double TestSignal(int channel, long scan)
        {
            // For example, channel 2 has amplitude 1.002 * 20 = 20.04; a 10 Hz sine at 500 Hz
            // repeats every 50 scans.
            return (1 + channel / 1000.0) * 10 * channel * Math.Sin(2 * Math.PI * 10 * scan / 500);
        }

        [Fact]
        public void A_TheDeviceIsChosenInTheHardwareDialogAndConfiguredThroughItsDialog()
        {
            m_Window.EnterAdministratorMode();
            m_Window.SelectHardware("GNautilusComponent", Device);
            // The defaults, shown before the dialog changes them.
            Assert.Equal("Sampling[Hz]: 250", m_Window.Status(1));
            Assert.Equal("Total Chan.: 32", m_Window.Status(2));

            m_Window.Answer("Device Configuration", f =>
            {
                Commit(MainWindow.Find<ComboBox>(f, "cbSampleRate"), 500f);
                ListView channels = MainWindow.Find<ListView>(f, "lvChannelSettings");
                for (int i = 2; i < channels.Items.Count; i++)
                    channels.Items[i].Checked = false;
                // Both rows are selected so that the range, bandpass and notch applied below go to
                // EEG 1 and 2.
                channels.Items[0].Selected = channels.Items[1].Selected = true;
                MainWindow.Find<ComboBox>(f, "cbInputRange").SelectedItem = 4500.0;
                MainWindow.Find<Button>(f, "btnApplyInputRange").PerformClick();
                ComboBox bandpass = MainWindow.Find<ComboBox>(f, "cbBandpass");
                bandpass.SelectedItem = bandpass.Items.Cast<FilterInfo>().Single(x => x.LowerCutoffFrequency == 0.1f);
                MainWindow.Find<Button>(f, "btnApplyBandpass").PerformClick();
                ComboBox notch = MainWindow.Find<ComboBox>(f, "cbNotch");
                notch.SelectedItem = notch.Items.Cast<FilterInfo>().Single(x => x.LowerCutoffFrequency == 48);
                MainWindow.Find<Button>(f, "btnApplyNotch").PerformClick();
                Commit(MainWindow.Find<ComboBox>(f, "cbInputSignal"), "Test Signal");
                Commit(MainWindow.Find<ComboBox>(f, "cbNetworkChannel"), 13u);
                MainWindow.Find<CheckBox>(f, "chbCounter").Checked = true;
                MainWindow.Find<Button>(f, "btnOK").PerformClick();
            });
            m_Window.Click("g.Nautilus...");

            m_Window.AssertAnswered();
            Assert.Equal("Sampling[Hz]: 500", m_Window.Status(1));
            // EEG 1, EEG 2 and the counter.
            Assert.Equal("Total Chan.: 3", m_Window.Status(2));
            ChannelProperties eeg2 = DataBufferController.GetDataBuffer().TaskDescription.ChannelProperties[1];
            Assert.Equal(new[] { 0.1f, 30, 50 }, new[] { eeg2.HighpassFilter, eeg2.LowpassFilter, eeg2.NotchFilter });

            // what the device holds now, as the component reads it back
            GNautilusDeviceConfiguration device = Nautilus.GetDevice().GetConfiguration();
            Assert.Equal(500u, device.SampleRate);
            Assert.Equal(GNautilusDeviceConfiguration.InputSignals.TestSignal, device.InputSignal);
            Assert.Equal(13u, device.NetworkChannel);
            Assert.True(device.Counter);
            Assert.Equal(new[] { true, true, false }, device.AnalogChannelsConfiguration.Values.Take(3).Select(c => c.Acquire));
            // The device keys its channels by number from 1, so [2] is EEG 2, which is index 1 of
            // the task's channels.
            GNautilusAnalogChannelConfiguration channel2 = device.AnalogChannelsConfiguration[2];
            Assert.Equal(4500, channel2.Sensitivity);
            Assert.Equal("0.1 Hz - 30 Hz", channel2.BandpassFilter.Description);
            Assert.Equal(50, GNautilusDeviceWrapper.CalculateNotchFilterFrequency(channel2.NotchFilter));
        }
        [Fact]
        public void B_TriggerLine1IsSwitchedOnInTheDigitalIoDialog()
        {
            m_Window.Answer("Digital I/O Configuration", f =>
            {
                AsynchronSignalDefinitionControl line = MainWindow.Controls(f).OfType<AsynchronSignalDefinitionControl>().Single(c => c.Name == "Trigger 1");
                line.IsEnabled = true;
                line.Edge = EdgeDetection.RaisingEdge;
                MainWindow.Find<Button>(f, "btnOk").PerformClick();
            });
            m_Window.Click("g.Nautilus Digital I/O...");

            m_Window.AssertAnswered();
            // the digital word is acquired as a fourth channel, the line is a marker of the program
            Assert.Equal("Total Chan.: 4", m_Window.Status(2));
            Assert.True(Nautilus.GetDevice().GetConfiguration().DigitalIOs);
            AsynchronSignalDescription trigger = ((ComponentConfiguration)Nautilus.GetConfiguration()).DeviceConfiguration[0].DigitalIoSettings[0];
            // The stored description must be the very object registered with the controller, not a
            // copy.
            Assert.Same(trigger, AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(trigger.ID));
        }

        [Fact]
        public void C_PlayBringsTheTestSignalToTheBufferAndTheViewerAndTheDigitalWordMarkers()
        {
            var markers = new List<AsynchronSignal>();
            // The list is locked on both sides because it is read here while the handler may still
            // be adding to it.
            AsynchronSignalDelegate collect = (sender, signal) => { lock (markers) markers.Add(signal); };
            var data = new float[4, 600];
            double[,] shown;
            long position;
            AsynchronSignalController.GetInstance().NewAsynchronSignal += collect;
            m_Window.Click("PlayToolStripMenuItem");
            // Pause and unsubscribing run even if a wait fails, so later tests do not start with
            // acquisition running and this handler still attached.
            try
            {
                // line 1 counts the seconds: it rises at the 501st sample
                IDataBuffer buffer = DataBufferController.GetDataBuffer();
                // More than 601 samples, so that samples 1 to 600 are all valid for the read
                // below.
                Assert.True(SpinWait.SpinUntil(() => buffer.HighestValidSampleNumber > 601, 5000));
                Assert.True(SpinWait.SpinUntil(() => { lock (markers) return markers.Count > 0; }, 1000));
                Assert.True(buffer.Read(data, 1, 600));
                SDInet.ScopeData sdi = m_Window.Get(() => MainWindow.RawViewerData);
                shown = sdi.Data;
                // The viewer's time in seconds times 500 Hz gives the scan its first column is
                // compared with.
                position = (long)Math.Round(sdi.RelativeTime * 500);
            }
            finally
            {
                m_Window.Click("PauseToolStripMenuItem");
                AsynchronSignalController.GetInstance().NewAsynchronSignal -= collect;
            }

            m_Window.AssertAnswered();
            for (int s = 0; s < 600; s++)
            {
                Assert.Equal(TestSignal(1, s), data[0, s], 3);
                Assert.Equal(TestSignal(2, s), data[1, s], 3);
                // The counter starts at 0 on the first sample read.
                Assert.Equal(s, data[2, s]);
                // Integer division: the word is 0 for the first 500 samples and 1 from the 501st,
                // where the marker is expected.
                Assert.Equal(s / 500, data[3, s]);
            }
            Assert.Equal(4, shown.GetLength(0));
            for (int s = 0; s < shown.GetLength(1); s++)
                Assert.Equal(TestSignal(2, position + s), shown[1, s], 3);
            AsynchronSignal marker = markers.First();
            Assert.Equal(501ul, marker.SampleNumberOfOccurence);
            Assert.Equal(1, marker.Value);
            Assert.Equal("Trigger 1", AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(marker.DescriptionID).Name);
        }

        [Fact]
        public void D_TheImpedanceDialogMeasuresTheAcquiredChannelsUntilStopped()
        {
            Form dialog = null;
            m_Window.Answer("Impedance Measurement", f => dialog = f);
            // BeginInvoke keeps the test thread free while the modal dialog is open; the answer
            // only captures the form and leaves it open.
            m_Window.Form.BeginInvoke((Action)(() => m_Window.MenuItem("g.Nautilus Impedance...").PerformClick()));
            Assert.True(SpinWait.SpinUntil(() => dialog != null, 3000));
            var form = m_Window.Get(() => MainWindow.Controls(dialog).OfType<global::Bravofen.Devices.ImpedanceDialog>().Single());
            m_Window.Do(() => MainWindow.ButtonWithText(form, "Start").PerformClick());

            // the stand-in's electrodes: c kOhm on channel c; only EEG 1 and 2 are acquired
            Assert.True(SpinWait.SpinUntil(() => m_Window.Get(() => form[Device][2].Impedance) == 2000, 3000));
            m_Window.Do(() => MainWindow.ButtonWithText(form, "Stop").PerformClick());
            // The form is enabled again once measuring has stopped, and only then is Close
            // clicked.
            Assert.True(SpinWait.SpinUntil(() => m_Window.Get(() => form.Enabled), 3000));
            m_Window.Do(() => MainWindow.ButtonWithText(form, "Close").PerformClick());

            m_Window.AssertAnswered();
            Assert.False(m_Window.Get(() => dialog.Visible));
            Assert.Equal(1000, m_Window.Get(() => form[Device][1].Impedance));
            // Channel 3 is not acquired, so it is never measured and stays reset.
            Assert.True(m_Window.Get(() => form[Device][3].IsReset));
        }

        [Fact]
        public void E_TheCalibrationDialogReadsCalibratesResetsAndSetsTheScaling()
        {
            var shown = new List<GNautilusCalibrationValues>();
            m_Window.Answer("Device Calibration", f =>
            {
                PropertyGrid values = MainWindow.Controls(f).OfType<PropertyGrid>().Single();
                shown.Add((GNautilusCalibrationValues)values.SelectedObject);
                // A snapshot is taken after each button: read, calibrated, factory settings.
                MainWindow.ButtonWithText(f, "Calibrate").PerformClick();
                shown.Add((GNautilusCalibrationValues)values.SelectedObject);
                MainWindow.ButtonWithText(f, "Factory Settings").PerformClick();
                shown.Add((GNautilusCalibrationValues)values.SelectedObject);
                // The factory-settings values are edited and then written by Set: factor 2 on
                // channel 1 and offset 5 on channel 2.
                shown[2].Scaling.Factor[0] = 2;
                shown[2].Scaling.Offset[1] = 5;
                MainWindow.ButtonWithText(f, "Set").PerformClick();
                MainWindow.ButtonWithText(f, "Close").PerformClick();
            });
            m_Window.Click("g.Nautilus Calibration...");

            m_Window.AssertAnswered();
            Assert.All(shown[0].Scaling.Factor, factor => Assert.Equal(1, factor));
            // the calibration undoes each channel's gain of 1 + c/1000
            Assert.Equal((float)(1 / 1.001), shown[1].Scaling.Factor[0]);
            // Factor[31] is channel 32, with gain 1.032.
            Assert.Equal((float)(1 / 1.032), shown[1].Scaling.Factor[31]);
            var device = (GNautilusCalibrationValues)Nautilus.GetDevice().GetScaling();
            Assert.Equal(2, device.Scaling.Factor[0]);
            // A channel that was not edited keeps the factory factor of 1.
            Assert.Equal(1, device.Scaling.Factor[1]);
            Assert.Equal(5, device.Scaling.Offset[1]);
        }
        [Fact]
        public void F_ChosenAgainAfterTheSimulatorTheDeviceGetsItsSettingsBack()
        {
            // Switching to the simulator and back must restore the settings made in tests A and B.
            m_Window.SelectHardware("DAQSimulator", "Serial Number 1");
            m_Window.SelectHardware("GNautilusComponent", Device);

            m_Window.AssertAnswered();
            Assert.Equal("Sampling[Hz]: 500", m_Window.Status(1));
            // Still four channels: the digital word from test B is kept.
            Assert.Equal("Total Chan.: 4", m_Window.Status(2));
            Assert.Equal(500u, Nautilus.GetDevice().GetConfiguration().SampleRate);
        }

        [Fact]
        public void G_OpenedAgainTheDialogShowsTheRateAndFiltersAndCancelDiscardsItsEdits()
        {
            // A function, so that the stored configuration is read again after each Cancel.
            Func<GNautilusDeviceConfiguration> stored = () => (GNautilusDeviceConfiguration)((ComponentConfiguration)Nautilus.GetConfiguration()).DeviceConfiguration[0].BasicConfiguration;
            var shown = new List<object>();
            // The first pass edits and cancels; the second pass checks that the dialog still shows
            // the stored values.
            foreach (bool edit in new[] { true, false })
            {
                m_Window.Answer("Device Configuration", f =>
                {
                    ComboBox rate = MainWindow.Find<ComboBox>(f, "cbSampleRate");
                    ListView channels = MainWindow.Find<ListView>(f, "lvChannelSettings");
                    // Column 5 of the EEG 2 row holds its bandpass.
                    shown.AddRange(new object[] { rate.SelectedItem, channels.Items[1].SubItems[5].Text, channels.Items[0].Checked, stored().SampleRate });
                    if (edit)
                    {
                        // Committed like a user's choice, so the rate change really takes effect
                        // in the dialog before Cancel discards it.
                        Commit(rate, 250f);
                        channels.Items[0].Checked = false;
                    }
                    MainWindow.Find<Button>(f, "btnCancel").PerformClick();
                });
                m_Window.Click("g.Nautilus...");
            }

            m_Window.AssertAnswered();
            Assert.Equal(new object[] { 500f, "0.1 Hz - 30 Hz", true, 500u, 500f, "0.1 Hz - 30 Hz", true, 500u }, shown);
            Assert.Equal(500u, stored().SampleRate);
            Assert.True(stored().AnalogChannelsConfiguration[1].Acquire);
            Assert.Equal("0.1 Hz - 30 Hz", stored().AnalogChannelsConfiguration[2].BandpassFilter.Description);
            Assert.Equal(50, GNautilusDeviceWrapper.CalculateNotchFilterFrequency(stored().AnalogChannelsConfiguration[1].NotchFilter));
        }
    }
}
