/*
 * Adapts the shared configuration form to one g.Nautilus device. Before showing, it fills the
 * form's control with the option lists the connected device offers. When the user confirms, it
 * applies the edited settings through the component, and if they are rejected it keeps the dialog
 * open and restores the previous configuration. If preparation failed, the dialog closes itself as
 * soon as it becomes visible.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Alsabex.Utils;
using Bravofen.Devices;
using Bravofen.Devices.GNautilus;

namespace GNautilusComponent
{
    /// <summary>
    /// Configuration dialog.
    /// </summary>
    public class GNautilusConfigurationDialog : GComponentFormAdapter<ConfigurationDialog, GNautilusComponent, ComponentConfiguration>
    {
        /// <summary>
        /// False until PreShow completes without an exception; VisibleChanged closes the dialog
        /// while it is false.
        /// </summary>
        private bool _initialized;
        public GNautilusConfigurationDialog()
        {
            InitializeComponent();
            _initialized = false;
        }

        /// <summary>
        /// Called before the dialog is shown.
        /// </summary>
        public override void PreShow()
        {
            base.PreShow();

            _initialized = true;
            try
            {
                // Only the first device's basic configuration is offered for editing.
                DeviceConfiguration[] deviceConfigurations = { TargetConfiguration.DeviceConfiguration[0].BasicConfiguration };
                TargetForm.DeviceConfigurations = deviceConfigurations;
                TargetForm.Dock = DockStyle.None;
                // The size is measured with Dock None so PreferredSize reflects the contents; a
                // 12-pixel margin is added before the form fills the dialog again.
                this.ClientSize = TargetForm.PreferredSize + new Size(12, 12);
                TargetForm.Dock = DockStyle.Fill;
                TargetForm.AllowLoadFromFile = false;
                TargetForm.AllowSaveToFile = false;

                GNautilusDeviceWrapper deviceWrapper = TargetComponent.GetDevice();
                // The device returns rates as a non-float type; the control expects floats.
                var sampleRates = TargetComponent.GetDevice().GetAvailableSamplingrates().ConvertAll<float>(x => (float)x);
                var bandPass = deviceWrapper.GetAvailableBandpassFilters();
                var notch = deviceWrapper.GetAvailableNotchFilters();
                var networkCh = deviceWrapper.GetAvailableNetworkChannels();
                var sensitivities = deviceWrapper.GetAvailableSensitivities();
                var inputSources = deviceWrapper.GetAvailableInputSources();
                var i2n = deviceWrapper.GetIdx2ChannelNames();
                var n2i = deviceWrapper.GetChannelNames2Idx();

                List<FilterInfo> noBp = new List<FilterInfo>();
                List<FilterInfo> noNotch = new List<FilterInfo>();
                noBp.Add(FilterInfo.CreateNoFilter());
                noNotch.Add(FilterInfo.CreateNoFilter());

                // The first page is cast to the g.Nautilus control; if the cast or any query above
                // throws, the catch marks the dialog uninitialized.
                GNautilusConfigurationControl gn = ((GNautilusConfigurationControl)TargetForm[0]);
                gn.SampleRates = sampleRates;
                gn.BandpassFilters = bandPass;
                gn.NotchFilters = notch;
                gn.NetworkChannels = networkCh;
                gn.Sensitivities = sensitivities;
                gn.InputSources = inputSources;
                gn.Idx2ChannelNames = i2n;
                gn.ChannelNames2Idx = n2i;
                gn.AllowAdjustableFrameLength = false;
            }
            catch
            {
                _initialized = false;
            }
        }

        /// <summary>
        /// Called if the dialog is closing.
        /// </summary>
        private void ConfigurationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TargetForm.DialogResult == DialogResult.OK)
            {
                // The clone is taken before the form's values are copied in, so it holds the last
                // applied configuration to fall back on.
                ComponentConfiguration validationConfiguration = (ComponentConfiguration)TargetConfiguration.Clone();
                // The loop stops at the shorter of the two device lists, so unmatched entries keep
                // their previous settings.
                for (int i=0; i < TargetConfiguration.DeviceConfiguration.Count && i < TargetForm.DeviceConfigurations.Length; i++)
                {
                    TargetConfiguration.DeviceConfiguration[i].BasicConfiguration = TargetForm.DeviceConfigurations[i]; 
                }
                if (!TargetComponent.ConfigureInternal(TargetConfiguration))
                {
                    //switch back to last valid configuration
                    e.Cancel = true;
                    // Cancelling keeps the dialog open for correction while the component is
                    // switched back to the previous settings.
                    TargetComponent.ConfigureInternal(validationConfiguration);
                }
            }
        }

        /// <summary>
        /// Called if the visibility of the form has changed.
        /// </summary>
        private void GNautilusConfigurationDialog_VisibleChanged(object sender, EventArgs e)
        {
            // A failed PreShow closes the dialog with DialogResult None, so FormClosing does not
            // apply anything. Otherwise the user role decides whether the form is editable.
            if (Visible == true && _initialized == false)
            {
                TargetForm.DialogResult = DialogResult.None;
                Close();
            }
            else if (TargetComponent.UserRole == FendaRel.UserRoles.Administrator
                  || TargetComponent.UserRole == FendaRel.UserRoles.Developer)
            {
                TargetForm.ReadOnly = false;
            }
            else if (TargetComponent.UserRole == FendaRel.UserRoles.User)
            {
                TargetForm.ReadOnly = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.components = new System.ComponentModel.Container();
            // 
            // ConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(865, 532);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Device Configuration";
            this.VisibleChanged += new System.EventHandler(this.GNautilusConfigurationDialog_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigurationDialog_FormClosing);
            this.ResumeLayout(false);

        }
    }
}
