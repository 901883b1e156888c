using System.Linq;
using System.Windows.Forms;
using Bravofen.Devices;
using Bravofen.Devices.GHiAmp;
using Bravofen.Devices.GNautilus;
using Bravofen.Devices.GUsbAmp;
using Xunit;

namespace Tests.Bravofen
{
    public class DeviceDialogsTest
    {
        /// <summary>
        /// The serial number is set after the defaults are loaded, so the given number is the one
        /// that is kept.
        /// </summary>
        private static T Configuration<T>(string serialNumber, params ushort[] channels) where T : DeviceConfiguration, new()
        {
            var configuration = new T();
            configuration.LoadDefaultConfiguration(channels);
            configuration.SerialNumber = serialNumber;
            return configuration;
        }

        [Fact]
        public void ImpedanceDialogShowsTheGivenValuesOnEachDeviceTab()
        {
            var dialog = new ImpedanceDialog();
            dialog.DeviceConfigurations = new DeviceConfiguration[]
            {
                Configuration<GUsbAmpDeviceConfiguration>("UB-1", 1, 2, 3, 4),
                Configuration<GNautilusDeviceConfiguration>("NA-2", 1, 2, 3)
            };
            dialog.Show();

            // A value of 4000 is shown as "4 k". Channel 4 gets no value and shows "---".
            dialog["UB-1"].SetImpedance(3, 4000, false);
            dialog["NA-2"].SetImpedance(2, 40000, true);
            // Selects the second tab, index 1, which the asserts check.
            dialog.SelectTabForDevice("NA-2");
            ((RadioButton)dialog.Controls.Find("rbShowImpedanceValues", true)[0]).Checked = true;
            Application.DoEvents();

            var tabs = (TabControl)dialog.Controls["tabControl"];
            Assert.Equal(2, tabs.TabPages.Count);
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Equal("4 k", dialog["UB-1"][3].Text);
            Assert.Equal("---", dialog["UB-1"][4].Text);
            Assert.Equal("40 k", dialog["NA-2"][2].Text);
            Assert.NotEqual(dialog["UB-1"][3].ImpedanceColor, dialog["NA-2"][2].ImpedanceColor);
            dialog.Close();
        }

        [Fact]
        public void ConfigurationDialogEditsCopiesOfTheConfigurationsItIsGiven()
        {
            var hiAmp = Configuration<GHiAmpDeviceConfiguration>("HA-1", 1, 2, 3);
            var nautilus = Configuration<GNautilusDeviceConfiguration>("NA-2", 1, 2);
            var dialog = new ConfigurationDialog();
            dialog.DeviceConfigurations = new DeviceConfiguration[] { hiAmp, nautilus };
            dialog.Show();

            // The common reference only accepts channels the control has listed.
            var hiAmpControl = (GHiAmpConfigurationControl)dialog[0];
            // Channel 2 is one of the channels 1 to 3 that the configuration lists.
            hiAmpControl.CommonReferenceChannel = 2;
            Assert.Equal(2, hiAmpControl.CommonReferenceChannel);
            Assert.IsType<GNautilusConfigurationControl>(dialog[1]);
            // The dialog holds copies, not the given objects, and it keeps their order.
            Assert.NotSame(hiAmp, dialog.DeviceConfigurations[0]);
            Assert.Equal(new[] { "HA-1", "NA-2" }, dialog.DeviceConfigurations.Select(c => c.SerialNumber));
            dialog.Close();
        }
    }
}
