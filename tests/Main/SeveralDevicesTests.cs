using System;
using System.IO;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using Xunit;

namespace Tests.Main
{
    /// <summary>
    /// A setup in which several devices were configured one after the other.
    /// </summary>
    public class SeveralDevicesTests
    {
        /// <summary>
        /// Must be called on the window's thread. The tests call it through window.Get.
        /// </summary>
        private static ConfigurationDataBase Configuration(string component)
        {
            return ApplicationConfigurator.GetGComponentConfigurator().GetGComponent(component).GetConfiguration();
        }

        [Fact]
        public void TheGNautilusTheGHiAmpAndTheGBSampAreSavedLoadedAndKeptOnExit()
        {
            string file = Path.Combine(Path.GetTempPath(), "main-tests-" + Guid.NewGuid().ToString("N") + ".xml");
            // This test uses its own window, not the shared one from the "Main window" collection.
            using (var window = new MainWindow())
            {
                window.EnterAdministratorMode();
                window.SelectHardware("GNautilusComponent", "NA-0000.00.01");
                window.Answer("Device Configuration", f =>
                {
                    // 500 is committed through the device test helper and read back below as 500u.
                    GNautilus.GNautilusTests.Commit(MainWindow.Find<ComboBox>(f, "cbSampleRate"), 500f);
                    MainWindow.Find<Button>(f, "btnOK").PerformClick();
                });
                window.Click("g.Nautilus...");
                window.SelectHardware("GHiAmpComponent", "HA-2016.01.02");
                window.Answer("Device Configuration", f =>
                {
                    MainWindow.Find<ComboBox>(f, "cbSampleRate").SelectedItem = "512";
                    MainWindow.Find<Button>(f, "btnOK").PerformClick();
                });
                window.Click("g.HIamp...");
                window.SelectHardware("GBSAmpComponent", "Stand-in Card:Dev1");
                window.Answer("g.BSamp", f =>
                {
                    TextBox rate = MainWindow.Find<TextBox>(f, "SamplingFrequencyTextBox");
                    rate.Text = "300";
                    GBSAmp.GBSAmpTests.Leave(rate);
                    MainWindow.Find<Button>(f, "OkButton").PerformClick();
                });
                window.Click("g.BSamp...");

                window.ChooseFile(file);
                window.Click("SaveSetupAsToolStripMenuItem");
                // Loading the file just saved checks that all three devices come back from disk.
                window.ChooseFile(file);
                window.Click("LoadSetupToolStripMenuItem");
                window.AssertAnswered();
                Assert.Equal(500u, window.Get(() => ((GNautilusComponent.ComponentConfiguration)Configuration("GNautilusComponent")).DeviceConfiguration[0].BasicConfiguration.SampleRate));
                Assert.Equal(512u, window.Get(() => ((GHiAmpComponent.ComponentConfiguration)Configuration("GHiAmpComponent")).DeviceConfiguration[0].BasicConfiguration.SampleRate));
                // The status bar shows the rate of g.BSamp, the last device configured.
                Assert.Equal("Sampling[Hz]: 300", window.Status(1));

                window.Click("ExitToolStripMenuItem");
                window.AssertAnswered();
                Assert.True(window.Form.IsDisposed);
                Assert.True(File.Exists(Path.Combine(MainWindow.SettingsDirectory, ApplicationConfigurator.DefaultSettingsFileName)));
            }
        }
    }
}
