using System;
using System.IO;
using System.Windows.Forms;
using Bravofen.Devices;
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
        private static void Replace(MainWindow window, string category, string device)
        {
            window.Answer("Select Hardware", f =>
            {
                TreeView selected = MainWindow.Find<TreeView>(f, "SelectedHardwareTreeView");
                if (selected.Nodes.Count > 0)
                {
                    selected.SelectedNode = selected.Nodes[0];
                    MainWindow.Find<Button>(f, "RemoveHardwareButton").PerformClick();
                }
                TreeView available = MainWindow.Find<TreeView>(f, "AvailableHardwareTreeView");
                available.SelectedNode = available.Nodes[category].Nodes[device];
                MainWindow.Find<Button>(f, "AddHardwareButton").PerformClick();
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            window.Click("selectHardwareToolStripMenuItem");
        }

        private static uint Rate<T>(string component, Func<T, DeviceConfiguration> device) where T : ConfigurationDataBase
        {
            return device((T)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent(component).GetConfiguration()).SampleRate;
        }

        [Fact]
        public void TheGNautilusTheGHiAmpAndTheGBSampAreSavedLoadedAndKeptOnExit()
        {
            string file = Path.Combine(Path.GetTempPath(), "main-tests-" + Guid.NewGuid().ToString("N") + ".xml");
            using (var window = new MainWindow())
            {
                window.EnterAdministratorMode();
                Replace(window, "GNautilusComponent", "NA-0000.00.01");
                window.Answer("Device Configuration", f =>
                {
                    GNautilus.GNautilusTests.Commit(MainWindow.Find<ComboBox>(f, "cbSampleRate"), 500f);
                    MainWindow.Find<Button>(f, "btnOK").PerformClick();
                });
                window.Click("g.Nautilus...");
                Replace(window, "GHiAmpComponent", "HA-2016.01.02");
                window.Answer("Device Configuration", f =>
                {
                    MainWindow.Find<ComboBox>(f, "cbSampleRate").SelectedItem = "512";
                    MainWindow.Find<Button>(f, "btnOK").PerformClick();
                });
                window.Click("g.HIamp...");
                Replace(window, "GBSAmpComponent", "Stand-in Card:Dev1");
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
                window.ChooseFile(file);
                window.Click("LoadSetupToolStripMenuItem");
                window.AssertAnswered();
                Assert.Equal(500u, window.Get(() => Rate<GNautilusComponent.ComponentConfiguration>("GNautilusComponent", c => c.DeviceConfiguration[0].BasicConfiguration)));
                Assert.Equal(512u, window.Get(() => Rate<GHiAmpComponent.ComponentConfiguration>("GHiAmpComponent", c => c.DeviceConfiguration[0].BasicConfiguration)));
                Assert.Equal("Sampling[Hz]: 300", window.Status(1));

                window.Click("ExitToolStripMenuItem");
                window.AssertAnswered();
                Assert.True(window.Form.IsDisposed);
                Assert.True(File.Exists(Path.Combine(MainWindow.SettingsDirectory, ApplicationConfigurator.DefaultSettingsFileName)));
            }
        }
    }
}
