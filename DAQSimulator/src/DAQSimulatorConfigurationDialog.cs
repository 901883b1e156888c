using System;
using System.Windows.Forms;
using FendaRel;

namespace DAQSimulator
{
    /// <summary>
    /// Configuration dialog of the DAQ simulator (layout as in LayoutTester): one ConfigurationTab
    /// per selected device. OK configures the component, "Apply to All Amplifiers" copies the
    /// settings of the shown tab to every device.
    /// </summary>
    public class DAQSimulatorConfigurationDialog : GComponentForm
    {
        private DAQSimulatorComponent m_Component;
        private DAQSimulatorConfiguration m_Configuration;

        private TabControl DevicesTabControl;
        private Button CancelDialogButton;
        private Button ApplyToAllButton;
        private Button OkButton;

        public DAQSimulatorConfigurationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows an error message box, used by the tabs' input validators.
        /// </summary>
        public static void DisplayErrorMessageBox(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override void Init()
        {
            // TargetGComponent must be a DAQSimulatorComponent, or this cast throws.
            m_Component = (DAQSimulatorComponent)TargetGComponent;
        }

        /// <summary>
        /// Builds the tabs from the component's current configuration.
        /// </summary>
        public override void PreShow()
        {
            // The tabs are rebuilt on every show from the configuration the component returns at
            // that moment.
            m_Configuration = (DAQSimulatorConfiguration)m_Component.GetConfiguration();

            DevicesTabControl.TabPages.Clear();
            foreach (DAQSimulatorDeviceConfiguration device in m_Configuration.DeviceConfiguration)
            {
                ConfigurationTab tab = new ConfigurationTab();
                tab.Init(device);
                tab.SetControlValues();
                DevicesTabControl.TabPages.Add(tab);
            }
            // Copying to all devices only makes sense with more than one device. This also keeps
            // SelectedTab from being null when the button is clicked.
            ApplyToAllButton.Enabled = m_Configuration.DeviceConfiguration.Count > 1;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A tab that fails stops the loop. Tabs before it have already written their
                // values into m_Configuration, but Configure is not called.
                foreach (ConfigurationTab tab in DevicesTabControl.TabPages)
                {
                    tab.SetConfigurationValues();
                }
            }
            catch (Exception)
            {
                // A value the tab's validator rejected: the dialog stays open.
                DialogResult = DialogResult.None;
                return;
            }
            // The component is configured only after every tab has accepted its values. OkButton's
            // DialogResult then closes the dialog.
            m_Component.Configure(m_Configuration);
        }

        private void ApplyToAllButton_Click(object sender, EventArgs e)
        {
            ConfigurationTab selectedTab = (ConfigurationTab)DevicesTabControl.SelectedTab;
            try
            {
                selectedTab.SetConfigurationValues();
            }
            catch (Exception)
            {
                // Nothing is copied while the shown tab holds a rejected value.
                return;
            }
            DAQSimulatorDeviceConfiguration source = selectedTab.Configuration;
            // The loop includes the source tab, whose values are copied onto themselves.
            foreach (ConfigurationTab tab in DevicesTabControl.TabPages)
            {
                DAQSimulatorDeviceConfiguration target = tab.Configuration;
                target.SampleRate = source.SampleRate;
                target.Amplitude = source.Amplitude;
                target.DcOffset = source.DcOffset;
                target.SignalFrequency = source.SignalFrequency;
                target.TimerInterval = source.TimerInterval;
                // Each device gets its own list, so the devices never share one channel list.
                target.AcquireChannels = new System.Collections.Generic.List<UInt32>(source.AcquireChannels);
                // This overwrites anything typed into other tabs that has not yet been written to
                // their configuration.
                tab.SetControlValues();
            }
        }

        private void InitializeComponent()
        {
            this.DevicesTabControl = new TabControl();
            this.CancelDialogButton = new Button();
            this.ApplyToAllButton = new Button();
            this.OkButton = new Button();
            this.SuspendLayout();
            this.DevicesTabControl.Location = new System.Drawing.Point(3, 3);
            this.DevicesTabControl.Name = "DevicesTabControl";
            this.DevicesTabControl.Size = new System.Drawing.Size(720, 330);
            this.DevicesTabControl.TabIndex = 0;
            this.CancelDialogButton.DialogResult = DialogResult.Cancel;
            this.CancelDialogButton.Location = new System.Drawing.Point(549, 344);
            this.CancelDialogButton.Name = "CancelButton";
            this.CancelDialogButton.Size = new System.Drawing.Size(75, 23);
            this.CancelDialogButton.TabIndex = 1;
            this.CancelDialogButton.CausesValidation = false;
            this.CancelDialogButton.Text = "Cancel";
            this.CancelDialogButton.UseVisualStyleBackColor = true;
            this.ApplyToAllButton.Location = new System.Drawing.Point(13, 344);
            this.ApplyToAllButton.Name = "ApplyToAllButton";
            this.ApplyToAllButton.Size = new System.Drawing.Size(122, 23);
            this.ApplyToAllButton.TabIndex = 2;
            this.ApplyToAllButton.Text = "Apply to All Amplifiers";
            this.ApplyToAllButton.UseVisualStyleBackColor = true;
            this.ApplyToAllButton.Click += new EventHandler(this.ApplyToAllButton_Click);
            this.OkButton.DialogResult = DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(639, 344);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(726, 379);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.ApplyToAllButton);
            this.Controls.Add(this.CancelDialogButton);
            this.Controls.Add(this.DevicesTabControl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DAQSimulatorConfigurationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DAQ Simulator Configuration";
            this.ResumeLayout(false);
        }
    }
}
