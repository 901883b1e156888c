/*
 * Shows the component's configuration form and applies what the user accepts. PreShow passes each
 * device's basic configuration to the form, sizes the dialog and turns off file load and save. For
 * g.HIamp controls it also lists the device's supported sample rates and filters. On closing with
 * OK, edited configurations are copied back by index and applied through ConfigureInternal; if
 * that fails, the close is cancelled and a clone of the prior configuration is applied again. The
 * user role decides whether the form is read-only whenever visibility changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FendaRel;
using Alsabex.Utils;
using Bravofen.Devices;
using System.Drawing;
using Bravofen.Devices.GHiAmp;
using GHiAmpComponent.GHiAmp;

namespace GHiAmpComponent
{
    public partial class ConfigurationDialog : GComponentFormAdapter<Bravofen.Devices.ConfigurationDialog, GHiAmpComponent, ComponentConfiguration>
    {
        #region constructor

        public ConfigurationDialog()
            : base()
        {
            InitializeComponent();
        }

        #endregion
        
        #region GComponentFormAdapter

        public override void PreShow()
        {
            base.PreShow();

            // transfer configurations to form
            DeviceConfiguration[] deviceConfigurations = new DeviceConfiguration[TargetConfiguration.DeviceConfiguration.Count];
            for (int i = 0; i < deviceConfigurations.Length; i++)
            {
                deviceConfigurations[i] = TargetConfiguration.DeviceConfiguration[i].BasicConfiguration;
            }

            TargetForm.Dock = DockStyle.None;
            TargetForm.DeviceConfigurations = deviceConfigurations;
            // 12 pixels are added in each direction to the measured size of the undocked form
            // before it is docked to fill.
            this.ClientSize = TargetForm.PreferredSize + new Size(12,12);
            TargetForm.Dock = DockStyle.Fill;

            TargetForm.AllowLoadFromFile = false;
            TargetForm.AllowSaveToFile = false;

            //-- set additional configuration options

            for(int i=0; i<deviceConfigurations.Length; i++)
            {
                List<float> sampleRates = new List<float>();
                List<FilterInfo> bandpassFilters = new List<FilterInfo>();
                List<FilterInfo> notchFilters = new List<FilterInfo>();

                // A no-filter entry heads both lists, ahead of the device's own filters.
                bandpassFilters.Add(FilterInfo.CreateNoFilter());
                notchFilters.Add(FilterInfo.CreateNoFilter());

                // All four checks must hold before the casts below; any other device keeps its
                // control's defaults.
                if (deviceConfigurations[i].DeviceType == DeviceTypes.gHIamp && deviceConfigurations[i] is GHiAmpDeviceConfiguration && TargetForm[i] is Bravofen.Devices.GHiAmp.GHiAmpConfigurationControl
                    && TargetComponent.GetDevice(deviceConfigurations[i].SerialNumber) is GHiAmp.GHiAmpDeviceWrapper)
                {
                    sampleRates.AddRange(((GHiAmpDeviceWrapper)TargetComponent.GetDevice(deviceConfigurations[i].SerialNumber)).GetSupportedSampleRates());
                    bandpassFilters.AddRange(((GHiAmpDeviceWrapper)TargetComponent.GetDevice(deviceConfigurations[i].SerialNumber)).GetBandpassFilters());
                    notchFilters.AddRange(((GHiAmpDeviceWrapper)TargetComponent.GetDevice(deviceConfigurations[i].SerialNumber)).GetNotchFilters());

                    ((GHiAmpConfigurationControl)TargetForm[i]).SampleRates = sampleRates;
                    ((GHiAmpConfigurationControl)TargetForm[i]).BandpassFilters = bandpassFilters;
                    ((GHiAmpConfigurationControl)TargetForm[i]).NotchFilters = notchFilters;
                    ((GHiAmpConfigurationControl)TargetForm[i]).AllowAdjustableFrameLength = false;
                }
            }

        }
        #endregion GComponentFormAdapter

        #region event handling

        private void ConfigurationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TargetForm.DialogResult == DialogResult.OK)
            {
                // Cloned before the edits are copied in, because the loop below overwrites the
                // entries of TargetConfiguration itself.
                ComponentConfiguration oldConfiguration = (ComponentConfiguration)TargetConfiguration.Clone();

                // transfer configuration to configuration
                for (int i = 0; i < TargetConfiguration.DeviceConfiguration.Count; i++)
                {
                    // Relies on the form's array having the same order and length as the
                    // component's list, as built in PreShow.
                    TargetConfiguration.DeviceConfiguration[i].BasicConfiguration = TargetForm.DeviceConfigurations[i];
                }

                if (!TargetComponent.ConfigureInternal(TargetConfiguration))
                {
                    // Keeps the dialog open with the edited values still in the form.
                    e.Cancel = true;
                    TargetComponent.ConfigureInternal(oldConfiguration);
                }
            }
        }

        private void ConfigurationDialog_VisibleChanged(object sender, EventArgs e)
        {
            // Roles other than these three leave ReadOnly as it was.
            if (TargetComponent.UserRole == UserRoles.Administrator || TargetComponent.UserRole == UserRoles.Developer)
                TargetForm.ReadOnly = false;
            else if (TargetComponent.UserRole == UserRoles.User)
                TargetForm.ReadOnly = true;
        }

        #endregion

    }
}
