/*
 * Edits an amplifier setup in a Windows Forms dialog that has one tab per device plus a shared
 * input range and sampling frequency. The constructor fills in only the fixed defaults. Init,
 * which must run afterwards, reads the target component, works out the device count, builds one
 * ConfigurationControl per device and then loads the stored configuration into them. OK checks the
 * frequency and channel selection, builds a configuration and verifies it on a DAQmx test task
 * against the hardware's maximum clock rate, and only then hands it to the component's Configure.
 * Cancel reloads the stored values so that edits are discarded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.DAQmx;
using FendaRel;


namespace GBSAmp
{
    /// <summary>
    /// GBSAmpConfigurationDialog.
    /// </summary>
    public partial class GBSAmpConfigurationDialog : GComponentForm
    {
        /// <summary>
        /// Used at construction and whenever a stored configuration reports a sampling frequency of
        /// 0.
        /// </summary>
        private static int m_DefaultSamplingFrequency = 128;
        public static int MaxSamplingFrequency { get { return 250000;}}

        /// <summary>
        /// Control i stands for device number i+1 and matches position i in both the device and
        /// user configuration lists, which the make and set methods rely on.
        /// </summary>
        private List<ConfigurationControl> m_ConfigurationControls = new List<ConfigurationControl>();
        private List<TabPage> m_TabPages = new List<TabPage>();
        private GBSAmpComponent m_GBSAmp;
        /// <summary>
        /// Set in Init by integer division of the analog input channel count by 16, e.g. 32
        /// channels give 2 devices and 20 give 1.
        /// </summary>
        private int m_MaxNumberOfDevices;
        /// <summary>
        /// The OK handler reads and may clamp this value; it is updated from the text box only on
        /// Leave, not on each keystroke.
        /// </summary>
        private int m_SamplingFrequency;
        private System.Windows.Forms.Label InputRangeLabel;
        private System.Windows.Forms.ComboBox InputRangeComboBox;
        private System.Windows.Forms.GroupBox AmplifierSettingsGroupBox;
        private System.Windows.Forms.Label SamplingFrequencyLabel;
        private System.Windows.Forms.TabControl ChannelSettingsTabControl;
        /// <summary>
        /// Declared with new because Form already has a CancelButton property; assigning this field
        /// does not set the form's Escape-key button.
        /// </summary>
        private new System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.TextBox SamplingFrequencyTextBox;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Only the UI defaults are set here; the device tabs depend on the target component and
        /// are built in Init.
        /// </summary>
        public GBSAmpConfigurationDialog()
        {
            m_ConfigurationControls = new List<ConfigurationControl>();
            m_TabPages = new List<TabPage>();
            m_TabPages = new List<TabPage>();
            InitializeComponent();

            // The order matters: index 0 means ±5 V and index 1 means ±10 V, and both the make and
            // set methods map index to range by this order.
            InputRangeComboBox.Items.Add("+/- 5V");
            InputRangeComboBox.Items.Add("+/- 10V");
            InputRangeComboBox.SelectedIndex = 0;


            SamplingFrequencyTextBox.Text = m_DefaultSamplingFrequency.ToString();
            m_SamplingFrequency = m_DefaultSamplingFrequency;
        }

        /// <summary>
        /// Special Init() function for GComponentForm
        /// </summary>
        public override void Init()
        {
            // The cast uses as, so Init expects TargetGComponent to be a GBSAmpComponent, because
            // SetConfigurationValues dereferences m_GBSAmp.
            m_GBSAmp = TargetGComponent as GBSAmpComponent;
            m_MaxNumberOfDevices = DeviceController.NumberOfAIChannels / 16;

            // The controls must exist before SetConfigurationValues can fill them from the stored
            // configuration.
            AddConfigurationControls();

            SetConfigurationValues();
        }

        /// <summary>
        /// Disables all controls on this form.
        /// </summary>
        public void DisableAllItems()
        {
            // The Cancel button is left enabled, so the dialog can still be closed while
            // everything else is locked.
            OkButton.Enabled = false;
            AmplifierSettingsGroupBox.Enabled = false;

            foreach (ConfigurationControl cont in m_ConfigurationControls)
            {
                cont.Enabled = false;
            }
        }

        /// <summary>
        /// Enables all controls on this form.
        /// </summary>
        public void EnableAllItems()
        {
            OkButton.Enabled = true;
            AmplifierSettingsGroupBox.Enabled = true;

            foreach (ConfigurationControl cont in m_ConfigurationControls)
            {
                cont.Enabled = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out the controls and wires the frequency text box's Leave handler, which sets
        /// m_SamplingFrequency, as well as the OK and Cancel click handlers; MaxLength 7 limits the
        /// frequency text to seven characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.InputRangeLabel = new System.Windows.Forms.Label();
            this.InputRangeComboBox = new System.Windows.Forms.ComboBox();
            this.AmplifierSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.SamplingFrequencyTextBox = new System.Windows.Forms.TextBox();
            this.SamplingFrequencyLabel = new System.Windows.Forms.Label();
            this.ChannelSettingsTabControl = new System.Windows.Forms.TabControl();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.AmplifierSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // InputRangeLabel
            // 
            this.InputRangeLabel.AutoSize = true;
            this.InputRangeLabel.Location = new System.Drawing.Point(17, 18);
            this.InputRangeLabel.Name = "InputRangeLabel";
            this.InputRangeLabel.Size = new System.Drawing.Size(102, 13);
            this.InputRangeLabel.TabIndex = 0;
            this.InputRangeLabel.Text = "Select Input Range:";
            // 
            // InputRangeComboBox
            // 
            this.InputRangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InputRangeComboBox.FormattingEnabled = true;
            this.InputRangeComboBox.Location = new System.Drawing.Point(126, 15);
            this.InputRangeComboBox.Name = "InputRangeComboBox";
            this.InputRangeComboBox.Size = new System.Drawing.Size(81, 21);
            this.InputRangeComboBox.TabIndex = 1;
            // 
            // AmplifierSettingsGroupBox
            // 
            this.AmplifierSettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.AmplifierSettingsGroupBox.Controls.Add(this.SamplingFrequencyTextBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.SamplingFrequencyLabel);
            this.AmplifierSettingsGroupBox.Controls.Add(this.InputRangeComboBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.InputRangeLabel);
            this.AmplifierSettingsGroupBox.Location = new System.Drawing.Point(12, 14);
            this.AmplifierSettingsGroupBox.Name = "AmplifierSettingsGroupBox";
            this.AmplifierSettingsGroupBox.Size = new System.Drawing.Size(1022, 46);
            this.AmplifierSettingsGroupBox.TabIndex = 2;
            this.AmplifierSettingsGroupBox.TabStop = false;
            this.AmplifierSettingsGroupBox.Text = "Amplifier Settings";
            // 
            // SamplingFrequencyTextBox
            // 
            this.SamplingFrequencyTextBox.Location = new System.Drawing.Point(369, 16);
            this.SamplingFrequencyTextBox.MaxLength = 7;
            this.SamplingFrequencyTextBox.Name = "SamplingFrequencyTextBox";
            this.SamplingFrequencyTextBox.Size = new System.Drawing.Size(81, 20);
            this.SamplingFrequencyTextBox.TabIndex = 2;
            this.SamplingFrequencyTextBox.Leave += new System.EventHandler(this.SamplingFrequencyTextBox_Leave);
            // 
            // SamplingFrequencyLabel
            // 
            this.SamplingFrequencyLabel.AutoSize = true;
            this.SamplingFrequencyLabel.Location = new System.Drawing.Point(235, 18);
            this.SamplingFrequencyLabel.Name = "SamplingFrequencyLabel";
            this.SamplingFrequencyLabel.Size = new System.Drawing.Size(128, 13);
            this.SamplingFrequencyLabel.TabIndex = 2;
            this.SamplingFrequencyLabel.Text = "Sampling Frequency [Hz]:";
            // 
            // ChannelSettingsTabControl
            // 
            this.ChannelSettingsTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ChannelSettingsTabControl.Location = new System.Drawing.Point(12, 66);
            this.ChannelSettingsTabControl.Name = "ChannelSettingsTabControl";
            this.ChannelSettingsTabControl.SelectedIndex = 0;
            this.ChannelSettingsTabControl.Size = new System.Drawing.Size(1022, 373);
            this.ChannelSettingsTabControl.TabIndex = 14;
            // 
            // CancelButton
            // 
            this.CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelButton.Location = new System.Drawing.Point(865, 457);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(78, 23);
            this.CancelButton.TabIndex = 12;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.Location = new System.Drawing.Point(956, 457);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(78, 23);
            this.OkButton.TabIndex = 13;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // GBSAmpConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1044, 490);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.ChannelSettingsTabControl);
            this.Controls.Add(this.AmplifierSettingsGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GBSAmpConfigurationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "g.BSamp";
            this.VisibleChanged += new System.EventHandler(this.GBSAmpConfigurationDialog_VisibleChanged);
            this.AmplifierSettingsGroupBox.ResumeLayout(false);
            this.AmplifierSettingsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Releases all resources used by this Component.
        /// </summary>
        /// <param name="disposing">A boolean value indicating if the Componenet should be disposed.</param>
        /// <remarks>
        /// <para>Calls <see cref="indispose">Component.Dispose</see> if the Component is disposing.</para>
        /// </remarks>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose( bool disposing )
        {
            // Owned components are disposed only on explicit disposal; the finally block makes
            // base.Dispose run even if components.Dispose throws.
            if( disposing )
            {
                try
                {
                    if (components != null) 
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            else
            {
                base.Dispose(disposing);
            }
        }
		#endregion

        #region Helpers

        #region Dynamically create configuration controls
        /// <summary>
        /// With zero devices, no tabs or controls are created, so the OK handler later reports that
        /// no channel is selected.
        /// </summary>
        private void AddConfigurationControls()
        {
            if (m_MaxNumberOfDevices > 0)
            {
                for (int deviceCtr = 1; deviceCtr <= m_MaxNumberOfDevices; ++deviceCtr)
                {
                    ConfigurationControl control = new ConfigurationControl();
                    control.DeviceName = "g.BSamp";
                    // Device numbers are 1-based, and the tab titles match them, e.g. "g.BSamp 1"
                    // and "g.BSamp 2".
                    control.SetDeviceNumber(deviceCtr);

                    m_ConfigurationControls.Add(control);

                    TabPage page = new TabPage();
                    m_TabPages.Add(page);

                    page.Text = control.DeviceName + " " + deviceCtr;

                    page.Controls.Add(control);
                    ChannelSettingsTabControl.Controls.Add(page);
                }
            }
        }
        #endregion
        #endregion
        #region Make the configuration

        #region make the configuration object
        /// <summary>
        /// Gets the made device configuration.
        /// </summary>
        /// <returns>Returns the GBSAmpConfiguration object.</returns>
        private GBSAmpConfiguration MakeGBSAmpConfiguration()
        {
            GBSAmpConfiguration config = new GBSAmpConfiguration();

            // Index 0 gives ±5 and any other index gives ±10, mirroring the order of the combo box
            // items.
            int tempHighValue = (InputRangeComboBox.SelectedIndex != 0) ? 10 : 5;
            config.InputRangeHighValue = tempHighValue;

            int tempLowValue = (InputRangeComboBox.SelectedIndex != 0) ? -10 : -5;
            config.InputRangeLowValue = tempLowValue;

            // The device id and card name come from DeviceController, not from anything edited in
            // this dialog.
            config.DeviceId = DeviceController.DeviceId;
            config.NiCardName = DeviceController.DeviceName;
            config.SamplingFrequency = m_SamplingFrequency;

            // Both lists are appended in control order, keeping index i tied to device i+1 for
            // SetConfigurationValues.
            foreach (ConfigurationControl con in m_ConfigurationControls)
            {
                UserConfiguration uconfig = con.GetUserConfiguration();
                config.DeviceConfigurationList.Add(con.GetDeviceConfiguration());
                config.UserConfigurationList.Add(uconfig);

                // Channels of a device whose amplifier is not connected get the dialog's rate, -1
                // for every filter and a sensitivity equal to the input range scaled by 1e6, e.g.
                // ±10 gives 1e7 and -1e7. Connected devices keep the channel properties their
                // control returned.
                if (!uconfig.GBSAmpConnected)
                {
                    foreach (ChannelProperties channelProperty in uconfig.ChannelPropertiesList)
                    {
                        channelProperty.SampleRate = m_SamplingFrequency;
                    }
                    
                    foreach (ChannelProperties channelProperty in uconfig.ChannelPropertiesList)
                    {
                        channelProperty.LowpassFilter = -1f;
                        channelProperty.HighpassFilter = -1f;
                        channelProperty.NotchFilter = -1f;
                        channelProperty.SensitivityHighValue = config.InputRangeHighValue * 1e+06f;
                        channelProperty.SensitivityLowValue = config.InputRangeLowValue * 1e+06f;
                    }
                }
            }

            return config;
        }
        #endregion
       
        #region set the configuration
        /// <summary>
        /// Sets the configuration values.
        /// </summary>
        private void SetConfigurationValues()
        {
            // Expects the stored configuration to be a GBSAmpConfiguration, because the next lines
            // dereference it without a null check.
            GBSAmpConfiguration lastConfig = m_GBSAmp.GetConfiguration() as GBSAmpConfiguration;

            m_SamplingFrequency = (int)lastConfig.SamplingFrequency;
            // A stored 0 is treated as unset and replaced by the 128 Hz default.
            if (m_SamplingFrequency == 0)
            {
                m_SamplingFrequency = m_DefaultSamplingFrequency;
            }
            SamplingFrequencyTextBox.Text = m_SamplingFrequency.ToString();


            // Only a stored high value of exactly 10 selects ±10; any other value shows ±5.
            int inputRangeIndex = (lastConfig.InputRangeHighValue == 10) ? 1 : 0;
            InputRangeComboBox.SelectedIndex = inputRangeIndex;            

            int deviceCtr = 0;
            // If there are fewer stored entries than controls, the extra controls receive null,
            // e.g. 3 devices with 2 stored entries leave the third with null.
            foreach (ConfigurationControl channelConfigurationControl in m_ConfigurationControls)
            {
                if (lastConfig.DeviceConfigurationList.Count > deviceCtr)
                {
                    channelConfigurationControl.SetDeviceConfiguration(lastConfig.DeviceConfigurationList[deviceCtr]);
                }
                else
                {
                    channelConfigurationControl.SetDeviceConfiguration(null);
                }

                // Device numbers are reassigned 1-based, in the same order
                // AddConfigurationControls used.
                int number = deviceCtr + 1;
                channelConfigurationControl.SetDeviceNumber(number);
                deviceCtr = number;
            }

            int userConfigCtr = 0;
            foreach (ConfigurationControl channelConfigurationControl in m_ConfigurationControls)
            {
                if (lastConfig.UserConfigurationList.Count > userConfigCtr)
                {
                    channelConfigurationControl.SetUserConfiguration(lastConfig.UserConfigurationList[userConfigCtr]);
                }
                else
                {
                    channelConfigurationControl.SetUserConfiguration(null);
                }

                ++userConfigCtr;
            }
        }
        #endregion

        /// <summary>
        /// Helper to calculate the number of selected acqire channels.
        /// </summary>
        /// <returns>Return the number of acquire channels.</returns>
        private int GetNumberOfAcquireChannels()
        {
            // Sums the selected channels across all devices; a total of 0 blocks the OK handler.
            int numberOfAcquireChannels = 0;
            foreach (ConfigurationControl currentCont in m_ConfigurationControls)
            {
                UserConfiguration uconfig = currentCont.GetUserConfiguration();
                numberOfAcquireChannels += uconfig.AcquireChannelNumbers.Count;
            }

            return numberOfAcquireChannels;
        }        
        #endregion

        #region Events
        /// <summary>
        /// Cancel Button Click Event Handler.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">EventArgs.</param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Reloads the stored configuration into the controls, so the next showing starts from
            // the saved values rather than from these edits.
            SetConfigurationValues();
            Close();
        }

        /// <summary>
        /// Apply and Save Configuration, close Dialog.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">EventArgs.</param>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // The 20 Hz lower bound is checked first against the value taken at the text box's
            // last Leave.
            if (m_SamplingFrequency < 20)
            {
                MessageBox.Show(ResourceController.GetStringResource("SamplingFrequencyTooLow"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                GBSAmpConfiguration config = MakeGBSAmpConfiguration();

                if (GetNumberOfAcquireChannels() == 0)
                {
                    MessageBox.Show(ResourceController.GetStringResource("NoChannelSelected"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // The task is built only to check the configuration and is disposed by the
                    // using block whatever the outcome.
                    using (Task acquisitionTask = m_GBSAmp.BuildAcquisitionTask(config, "Test"))
                    {
                        try
                        {
                            // Verify makes DAQmx check the task settings; any errors arrive as the
                            // DaqException caught below.
                            acquisitionTask.Control(TaskAction.Verify);

                            // The rate limit comes from the hardware for this task, e.g. a request
                            // of 300000 against a maximum of 250000 is clamped to 250000 and
                            // shown, nothing is saved, and the user must press OK again.
                            double maxSamplingFrequencyHW = acquisitionTask.Timing.SampleClockMaximumRate;
                            if (m_SamplingFrequency > maxSamplingFrequencyHW)
                            {
                                string message = ResourceController.GetStringResource("SamplingFrequencyTooLarge");
                                SamplingFrequencyTextBox.Text = m_SamplingFrequency.ToString();
                                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                int maxSamplingFrqe = (int)maxSamplingFrequencyHW;
                                m_SamplingFrequency = maxSamplingFrqe;
                                SamplingFrequencyTextBox.Text = maxSamplingFrqe.ToString();
                                // Releases the task's reserved resources before the task is
                                // disposed.
                                acquisitionTask.Control(TaskAction.Unreserve);
                            }
                            else
                            {
                                // Digital I/O settings are not edited in this dialog, so they are
                                // copied from the stored configuration to keep Configure from
                                // dropping them.
                                GBSAmpConfiguration configurationToSave = m_GBSAmp.GetConfiguration() as GBSAmpConfiguration;
                                config.DigitalIOSettings = configurationToSave.DigitalIOSettings;
                                m_GBSAmp.Configure(config);
                                Close();
                            }
                        }
                        catch (DaqException dex)
                        {
                            // The DAQmx error is shown, the dialog stays open and nothing is
                            // saved.
                            MessageBox.Show(dex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }

        }
        #endregion 

        private void SamplingFrequencyTextBox_Leave(object sender, EventArgs e)
        {
            int sf;

            // When parsing fails, TryParse leaves sf at 0, which is still stored below, so a later
            // OK rejects it as below 20; focus is sent back to the box.
            if (!int.TryParse(SamplingFrequencyTextBox.Text, out sf))
            {
                MessageBox.Show(ResourceController.GetStringResource("SamplingFrequencyNotValid"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                SamplingFrequencyTextBox.Focus();
            }

            m_SamplingFrequency = sf;
        }
    }
}
