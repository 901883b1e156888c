/*
 * Edits the acquisition settings of all configured amplifiers, one ConfigurationControl per tab,
 * and hands them to the component once OK passes its checks. Each control holds its own device
 * configuration, and the dialog pulls these back with GetCurrentConfiguration to count masters,
 * sum channels and align sample rates. OK requires exactly one master that has at least one
 * channel, sets every other device to the master's sample rate and validates the controls. Only
 * then does it write the control values into the configuration and call ConfigureInternal. Cancel
 * reloads the configuration from the component, so the next showing starts from the stored state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FendaRel;

namespace GUsbAmp3Component
{
    public class ConfigurationDialog : GComponentForm
    {
        private GUsbAmp3Component _gUsbAmp;
        /// <summary>
        /// Kept in tab order, because AddTabs adds a control and its tab in the same loop; tab
        /// indices and device indices are used as indices into this list.
        /// </summary>
        private List<ConfigurationControl> _configurationControls;
        private GUsbAmpXConfiguration _configuration;

        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private Button btnApplyToAll;
        private TabControl tabControl;

        public ConfigurationDialog()
        {
            InitializeComponent();
            _configurationControls = new List<ConfigurationControl>();
        }

        /// <summary>
        /// Must be called before the form is shown. With one device there is nothing to copy to, so
        /// Apply to all is disabled.
        /// </summary>
        public override void Init()
        {
            _gUsbAmp = (GUsbAmp3Component)TargetGComponent;
            if (_gUsbAmp == null)
            {
                throw new NullReferenceException("ConfigurationDialog: Component Reference == null");
            }
            _configuration = (GUsbAmpXConfiguration)_gUsbAmp.GetConfiguration();
            AddTabs();
            SetControlValues();

            if(_gUsbAmp.NumberOfConfiguredDevices == 1)
                btnApplyToAll.Enabled = false;
        }

        private void AddTabs()
        {
            // The index given to each control is one-based, so the first device gets 1, while the
            // configuration list is read with i - 1.
            for (int i = 1; i <= _gUsbAmp.NumberOfConfiguredDevices; i++)
            {
                GUsbAmpXDeviceConfiguration deviceConfiguration = _gUsbAmp.Configuration.DeviceConfiguration[i - 1];
                GUsbAmpDeviceWrapper deviceWrapper = _gUsbAmp.GetDevice(deviceConfiguration.Name);
                ConfigurationControl configurationControl = GUsbAmpFactory.CreateConfigurationControl(deviceWrapper.DeviceType, deviceWrapper.DeviceVersion);
                configurationControl.Init(i, deviceConfiguration, _gUsbAmp);
                _configurationControls.Add(configurationControl);
                TabPage tabPage = new TabPage();
                tabPage.Text = deviceConfiguration.Name;
                tabPage.Name = tabPage.Text;
                tabPage.Controls.Add(configurationControl);
                tabControl.TabPages.Add(tabPage);
            }
        }

        private void SetControlValues()
        {
            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                configurationControl.SetControlValues();
            }
        }

        /// <summary>
        /// Builds a new list in tab order from each control's configuration after its UI values are
        /// stored, and replaces the device list with it.
        /// </summary>
        private void SetConfigurationValues()
        {
            List<GUsbAmpXDeviceConfiguration> deviceConfigurationList = new List<GUsbAmpXDeviceConfiguration>();
            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                configurationControl.SetConfigurationValues();
                deviceConfigurationList.Add(configurationControl.GetCurrentConfiguration());
            }

            _configuration.DeviceConfiguration = deviceConfigurationList;
        }

        private int GetNumberOfMasterDevices()
        {
            int numberOfMasterDevices = 0;
            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                if (!configurationControl.GetCurrentConfiguration().IsSlave)
                {
                    numberOfMasterDevices++;
                }
            }
            return numberOfMasterDevices;
        }

        /// <summary>
        /// Looks only at the first non-slave device; OK calls this after making sure there is
        /// exactly one master, so that device is the master. With no master it returns false.
        /// </summary>
        private bool CheckMasterChannelConfiguration()
        {
            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                var configuration = configurationControl.GetCurrentConfiguration();
                if (!configuration.IsSlave)
                {
                    return configuration.AcquireChannels.Count >= 1;
                }
            }
            return false;
        }

        private bool ValidateDeviceConfiguration()
        {
            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                if (!configurationControl.ValidateDeviceConfiguration())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns -1 for a single device or when nothing changed, otherwise the master's rate cast
        /// to int. Example: master at 256, slaves at 256 and 512; only the second slave is set to
        /// 256, and 256 is returned, so OK shows the info message.
        /// </summary>
        private int AdaptSamplingFrequencyConfiguration()
        {
            if (_gUsbAmp.NumberOfConfiguredDevices == 1)
            {
                return -1;
            }

            if (GetNumberOfMasterDevices() != 1)
            {
                throw new Exception("AdaptSamplingFrequencyConfiguration(): Only one master may be defined");
            }

            bool adaptedFrequency = false;
            GUsbAmpXDeviceConfiguration masterConfiguration = null;
            // Stops at the first non-slave configuration; the master check above ensures one
            // exists.
            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                masterConfiguration = configurationControl.GetCurrentConfiguration();
                if (!masterConfiguration.IsSlave)
                {
                    break;
                }
            }

            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                GUsbAmpXDeviceConfiguration deviceConfiguration = configurationControl.GetCurrentConfiguration();
                if (deviceConfiguration != masterConfiguration && deviceConfiguration.SampleRate != masterConfiguration.SampleRate)
                {
                    configurationControl.SetSampleRate(masterConfiguration.SampleRate);
                    adaptedFrequency = true;
                }
            }

            if (!adaptedFrequency)
            {
                return -1;
            }
            return (int)masterConfiguration.SampleRate;
        }

        /// <summary>
        /// Example: two devices with 16 and 0 acquired channels give 16, which passes OK's
        /// at-least-one check.
        /// </summary>
        private int GetTotalNumberOfSelectedChannels()
        {
            int totalNumberOfSelectedChannels = 0;
            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                totalNumberOfSelectedChannels += configurationControl.GetCurrentConfiguration().AcquireChannels.Count;
            }
            return totalNumberOfSelectedChannels;
        }

        /// <summary>
        /// Runs on every show and hide; a role other than these three leaves OK as it was.
        /// </summary>
        private void ConfigurationDialog_VisibleChanged(object sender, EventArgs e)
        {
            // OK is enabled for Administrator and Developer and disabled for User, who may only
            // look at the settings.
            if (_gUsbAmp.UserRole == UserRoles.Administrator || _gUsbAmp.UserRole == UserRoles.Developer)
            {
                btnOK.Enabled = true;
            }
            else if (_gUsbAmp.UserRole == UserRoles.User)
            {
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// A Cancel result discards edits: the configuration is fetched again and each control gets
        /// its device entry back by index. This needs exactly one control per configured device.
        /// </summary>
        private void ConfigurationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                _configuration = (GUsbAmpXConfiguration)_gUsbAmp.GetConfiguration();

                for (int i = 0; i < _gUsbAmp.NumberOfConfiguredDevices; i++)
                {
                    _configurationControls[i].Configuration = _configuration.DeviceConfiguration[i];
                }
                SetControlValues();
            }
        }

        /// <summary>
        /// Copies the selected tab's settings to every device, including the selected one. The
        /// selected control stores its UI values first, so unsaved edits are copied too.
        /// </summary>
        private void btnApplyToAll_Click(object sender, EventArgs e)
        {
            ConfigurationControl configurationControl = _configurationControls[tabControl.SelectedIndex];
            configurationControl.SetConfigurationValues();
            GUsbAmpXDeviceConfiguration deviceConfiguration = configurationControl.Configuration;
            for (int i = 0; i < _gUsbAmp.NumberOfConfiguredDevices; i++)
            {
                string name = _configuration.DeviceConfiguration[i].Name;
                // Each device gets its own clone with its original name kept, so no two devices
                // share one object or one name. Only its control holds the clone until OK, so
                // Cancel discards it.
                _configurationControls[i].Configuration = (GUsbAmpXDeviceConfiguration)deviceConfiguration.Clone();
                _configurationControls[i].Configuration.Name = (string)name.Clone();
            }
            SetControlValues();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: master count, any channel, a channel
        /// on the master, sample-rate alignment, per-device validation, then form validation. A
        /// failure throws with a resource key as the message. The catch shows that resource and
        /// sets DialogResult to None, which keeps the dialog open despite OK's own DialogResult.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            int numberOfMasterDevices = GetNumberOfMasterDevices();
            try
            {
                if (numberOfMasterDevices == 0)
                {
                    throw new Exception("NoMaster");
                }
                else if (numberOfMasterDevices > 1)
                {
                    throw new Exception("MultipleMasters");
                }

                if (GetTotalNumberOfSelectedChannels() < 1)
                {
                    throw new Exception("NoChannelSelected");
                }

                if (!CheckMasterChannelConfiguration())
                {
                    throw new Exception("NoMasterChannelSelected");
                }

                // Rates changed here stay in the controls even if a later check keeps the dialog
                // open.
                if (AdaptSamplingFrequencyConfiguration() != -1)
                {
                    MessageBox.Show(ResourceController.GetResource("SamplingFrequencyChanged"), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                if (!ValidateDeviceConfiguration())
                {
                    // An empty message shows no box; the dialog only stays open.
                    throw new Exception(String.Empty);
                }

                if (!this.ValidateChildren())
                {
                    throw new Exception(String.Empty);
                }
            }
            catch (Exception ex)
            {
                if (!String.IsNullOrEmpty(ex.Message))
                {
                    MessageBox.Show(ResourceController.GetResource(ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                DialogResult = DialogResult.None;
                return;
            }

            // Reached only after every check: the control values become the configuration, the
            // component is configured with it, and the dialog closes with the OK result.
            SetConfigurationValues();
            _gUsbAmp.ConfigureInternal(_configuration);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values, and Cancel has CausesValidation off so a
        /// failing field does not block it; FormClosing and VisibleChanged are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            btnOK = new Button();
            btnCancel = new Button();
            btnApplyToAll = new Button();
            tabControl = new TabControl();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(778, 497);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 8;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.CausesValidation = false;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(697, 497);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnApplyToAll
            // 
            btnApplyToAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnApplyToAll.Location = new Point(12, 497);
            btnApplyToAll.Name = "btnApplyToAll";
            btnApplyToAll.Size = new Size(133, 23);
            btnApplyToAll.TabIndex = 9;
            btnApplyToAll.Text = "Apply to all amplifiers";
            btnApplyToAll.UseVisualStyleBackColor = true;
            btnApplyToAll.Click += new EventHandler(btnApplyToAll_Click);
            // 
            // tabControl
            // 
            tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl.Location = new Point(12, 12);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(841, 479);
            tabControl.TabIndex = 11;
            // 
            // ConfigurationDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(865, 532);
            Controls.Add(tabControl);
            Controls.Add(btnApplyToAll);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigurationDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Device Configuration";
            FormClosing += new FormClosingEventHandler(ConfigurationDialog_FormClosing);
            VisibleChanged += new EventHandler(ConfigurationDialog_VisibleChanged);
            ResumeLayout(false);
        }
    }
}
