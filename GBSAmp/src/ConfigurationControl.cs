/*
 * Hosts the per-channel settings UI for one amplifier device: sixteen ChannelPropertiesControl
 * rows in a scrolling flow panel, a Load button that reads a DeviceConfiguration from an XML file
 * through ConfigurationController, and a connected checkbox. The constructor builds the rows, adds
 * them to the panel and applies a default device configuration. Callers then set the device number
 * and name, push a UserConfiguration in with SetUserConfiguration, and read the edited settings
 * back with GetUserConfiguration, which rebuilds ChannelProperties from the current row state on
 * each call. The list of row controls is the shared state that every loop indexes by channel
 * position.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using FendaRel;

namespace GBSAmp
{

    public partial class ConfigurationControl : UserControl
    {
        /// <summary>
        /// Channel count used as the loop bound throughout the class and in the logical channel
        /// formula; it is a mutable static read on each call, and m_ChannelPropertiesControls must
        /// hold at least this many rows whenever a loop runs.
        /// </summary>
        public static int NUMBER_OF_CHANNELS = 16;

        

        private Button LoadButton;
        private Label LoadLabel;
        private OpenFileDialog LoadFileDialog;
        private GroupBox ChannelSettingsGroupBox;
        private IContainer components;
        private string m_DeviceName;
        /// <summary>
        /// One row per physical channel, with index i holding channel i + 1; the list is filled
        /// once in the constructor and never replaced.
        /// </summary>
        private List<ChannelPropertiesControl> m_ChannelPropertiesControls;
        private ConfigurationController m_ConfigurationController;
        /// <summary>
        /// Last configuration applied, whether from the defaults, SetDeviceConfiguration or a file
        /// load; GetDeviceConfiguration hands out this same object.
        /// </summary>
        private DeviceConfiguration m_DeviceConfiguration;
        /// <summary>
        /// Folder the load dialog opens in: null until the first click, then the folder of the last
        /// file loaded successfully.
        /// </summary>
        private string m_CurrentDirectory;
        private int m_DeviceNumber;
        /// <summary>
        /// Mirrors GBSampConnectedCheckBox; the CheckedChanged handler keeps it in step, and
        /// GetUserConfiguration reads it.
        /// </summary>
        private bool m_gBSampConnected;
        private CheckBox GBSampConnectedCheckBox;
        private FlowLayoutPanel channelSettingsPanel;

        public int DeviceNumber
        {
            get { return m_DeviceNumber; }
        }

        public List<ChannelProperties> DeviceCapabilities
        {
            get { return GetDeviceCapabilities(); }
        }

        public string DeviceName
        {
            get { return this.m_DeviceName; }
            set { this.m_DeviceName = value; }
        }

        public bool gBSampConnected
        {
            get { return m_gBSampConnected; }
        }

        public ConfigurationControl()
        {
            // This flag is set only after every step succeeds; if any step throws, the finally
            // block disposes the control before the exception propagates.
            bool initialized = false;
            try
            {
                m_ChannelPropertiesControls = new List<ChannelPropertiesControl>(ConfigurationControl.NUMBER_OF_CHANNELS);
                m_ConfigurationController = new ConfigurationController();
                m_CurrentDirectory = null;
                this.DeviceName = "";
                // Must run before AddChannelPropertiesControls, because it creates
                // channelSettingsPanel, which the rows are added to.
                InitializeComponent();
                InitializeChannelPropertiesControls();
                AddChannelPropertiesControls();
                DeviceConfiguration defaultDeviceConfiguration = MakeDefaultDeviceConfiguration();
                m_DeviceConfiguration = defaultDeviceConfiguration;
                ApplyDeviceConfiguration(defaultDeviceConfiguration);
                // Changing Checked from its default false raises CheckedChanged, which already
                // updates m_gBSampConnected; the next line sets the field directly as well.
                GBSampConnectedCheckBox.Checked = true;
                m_gBSampConnected = true;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public void DisableAllItems()
        {
            LoadButton.Enabled = false;
            ChannelSettingsGroupBox.Enabled = false;
            GBSampConnectedCheckBox.Enabled = false;
        }

        public void EnableAllItems()
        {
            LoadButton.Enabled = true;
            ChannelSettingsGroupBox.Enabled = true;
            GBSampConnectedCheckBox.Enabled = true;
        }

        public DeviceConfiguration GetDeviceConfiguration()
        {
            return m_DeviceConfiguration;
        }

        /// <summary>
        /// Builds a new UserConfiguration from the current state of every row. Each channel
        /// contributes one ChannelProperties entry, and each checked channel adds its 1-based
        /// number to AcquireChannelNumbers in ascending order, which is the order
        /// ApplyUserConfiguration expects.
        /// </summary>
        public UserConfiguration GetUserConfiguration()
        {
            UserConfiguration userConfiguration = new UserConfiguration();
            userConfiguration.GBSAmpConnected = m_gBSampConnected;
            int index = 0;
            do
            {
                ChannelPropertiesControl propertiesControl = m_ChannelPropertiesControls[index];
                ChannelProperties channelProperties = new ChannelProperties();
                channelProperties.DeviceName = this.DeviceName;
                channelProperties.DeviceNumber = m_DeviceNumber;
                channelProperties.IsBipolar = false;
                channelProperties.IsTriggerChannel = false;
                // Example: device 2 at index 0 gives 2*16 + 0 - 16 + 1 = 17, so device 1 covers
                // logical channels 1 to 16 and device 2 covers 17 to 32; this agrees with
                // MakeChannelProperties for the same channel.
                channelProperties.LogicalChannelNumber = DeviceNumber * ConfigurationControl.NUMBER_OF_CHANNELS + index - ConfigurationControl.NUMBER_OF_CHANNELS + 1;
                int num = index + 1;
                channelProperties.PhysicalChannelNumber = num;
                channelProperties.HighpassFilter = propertiesControl.Highpass;
                channelProperties.LowpassFilter = propertiesControl.Lowpass;
                // -1 marks the notch as off; ApplyUserConfiguration treats any other value as on.
                channelProperties.NotchFilter = (propertiesControl.NotchOn ? propertiesControl.NotchFrequency : -1f);
                channelProperties.SensitivityHighValue = propertiesControl.Sensitivity;
                // The range is symmetric: a sensitivity of 500 gives a high value of 500 and a low
                // value of -500.
                channelProperties.SensitivityLowValue = propertiesControl.Sensitivity * -1f;
                userConfiguration.ChannelPropertiesList.Add(channelProperties);
                if (propertiesControl.ChannelChecked)
                    userConfiguration.AcquireChannelNumbers.Add(num);
                index = num;
            }
            while (index < ConfigurationControl.NUMBER_OF_CHANNELS);
            return userConfiguration;
        }

        public void SetDeviceNumber(int deviceNumber)
        {
            m_DeviceNumber = deviceNumber;
        }

        /// <summary>
        /// A null argument falls back to the built-in defaults. The configuration is applied to the
        /// rows before it is stored, so if applying throws, the previous one stays current.
        /// </summary>
        public void SetDeviceConfiguration(DeviceConfiguration configuration)
        {
            if (configuration == null)
                configuration = MakeDefaultDeviceConfiguration();
            ApplyDeviceConfiguration(configuration);
            m_DeviceConfiguration = configuration;
        }

        /// <summary>
        /// A null argument is replaced by MakeDefaultUserConfiguration, which is built from the
        /// rows' current settings. Passing null therefore re-applies the displayed filter,
        /// sensitivity and check states, with channel 1 forced on for device 1.
        /// </summary>
        public void SetUserConfiguration(UserConfiguration configuration)
        {
            if (configuration == null)
                configuration = MakeDefaultUserConfiguration();
            ApplyUserConfiguration(configuration);
        }

        /// <summary>
        /// Standard dispose pattern: designer components are released only on an explicit dispose,
        /// and base.Dispose runs in finally even if releasing them throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
                return;
            }
            try
            {
                if (components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(true);
            }
        }

        /// <summary>
        /// Adds the rows to the flow panel in channel order, which fixes their display order.
        /// </summary>
        private void AddChannelPropertiesControls()
        {
            int index = 0;
            do
            {
                channelSettingsPanel.Controls.Add(m_ChannelPropertiesControls[index]);
                index = index + 1;
            }
            while (index < ConfigurationControl.NUMBER_OF_CHANNELS);
        }

        /// <summary>
        /// Creates one row per channel, numbered from 1, with every row initially checked.
        /// </summary>
        private void InitializeChannelPropertiesControls()
        {
            int index = 0;
            do
            {
                ChannelPropertiesControl propertiesControl = new ChannelPropertiesControl();
                int num = index + 1;
                propertiesControl.ChannelNumber = num;
                propertiesControl.ChannelChecked = true;
                m_ChannelPropertiesControls.Add(propertiesControl);
                index = num;
            }
            while (index < ConfigurationControl.NUMBER_OF_CHANNELS);
        }

        /// <summary>
        /// On first use the dialog opens in ConfigurationController.ConfigDir; after that it opens
        /// in the folder of the last successful load.
        /// </summary>
        private void LoadButton_Click(object sender, EventArgs e)
        {
            if (m_CurrentDirectory == null)
                m_CurrentDirectory = ConfigurationController.ConfigDir;
            LoadFileDialog.InitialDirectory = m_CurrentDirectory;
            LoadFileDialog.FileName = "";
            LoadFileDialog.Filter = "xml Files (*.xml)|*.xml| All Files (*.*) |*.*";
            // Cancelling the dialog leaves every field and row unchanged.
            if (LoadFileDialog.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                // The stored configuration and the remembered folder change only if both loading
                // and applying succeed.
                DeviceConfiguration configuration = LoadConfiguration(LoadFileDialog.FileName);
                ApplyDeviceConfiguration(configuration);
                m_DeviceConfiguration = configuration;
                m_CurrentDirectory = new System.IO.FileInfo(LoadFileDialog.FileName).DirectoryName;
            }
            catch (System.IO.IOException ex)
            {
                // I/O failures are reported with the FileLoadError text. This catch must stay
                // ahead of the general one, which reports every other exception with
                // FileReadError.
                MessageBox.Show(ResourceController.GetStringResource("FileLoadError") + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourceController.GetStringResource("FileReadError") + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private List<ChannelProperties> GetDeviceCapabilities()
        {
            return null;
        }

        private DeviceConfiguration LoadConfiguration(string fileName)
        {
            return m_ConfigurationController.LoadConfiguration(fileName);
        }

        /// <summary>
        /// Copies filter and sensitivity values onto the rows by list position and checks exactly
        /// the channels found in AcquireChannelNumbers, walking that list with a cursor. It
        /// requires ChannelPropertiesList to hold at least NUMBER_OF_CHANNELS entries and the
        /// acquire list to be in ascending order.
        /// </summary>
        private void ApplyUserConfiguration(UserConfiguration configuration)
        {
            GBSampConnectedCheckBox.Checked = configuration.GBSAmpConnected;
            int num1 = 0;
            int num2 = 0;
            // With a null or empty acquire list, num2 stays 0, which matches no physical channel,
            // so every row ends up unchecked.
            if (configuration.AcquireChannelNumbers != null && configuration.AcquireChannelNumbers.Count > 0)
                num2 = configuration.AcquireChannelNumbers[0];
            int index = 0;
            do
            {
                ChannelProperties channelProperties = configuration.ChannelPropertiesList[index];
                ChannelPropertiesControl propertiesControl = m_ChannelPropertiesControls[index];
                propertiesControl.Highpass = channelProperties.HighpassFilter;
                propertiesControl.Lowpass = channelProperties.LowpassFilter;
                // Only the on/off state is restored from the notch value, with -1 meaning off.
                propertiesControl.NotchOn = channelProperties.NotchFilter != -1f;
                // Only the high value is read; this class always writes the low value as its
                // negation.
                propertiesControl.Sensitivity = channelProperties.SensitivityHighValue;
                // Example with acquire list [2, 5]: channel 2 matches and the cursor moves to 5;
                // channel 5 matches, there is no next entry, so num2 stays 5 and no later channel
                // matches. Entries out of ascending order are passed over, so [5, 2] checks only
                // channel 5.
                if (channelProperties.PhysicalChannelNumber == num2)
                {
                    propertiesControl.ChannelChecked = true;
                    ++num1;
                    if (configuration.AcquireChannelNumbers.Count >= num1 + 1)
                        num2 = configuration.AcquireChannelNumbers[num1];
                }
                else
                    propertiesControl.ChannelChecked = false;
                index = index + 1;
            }
            while (index < ConfigurationControl.NUMBER_OF_CHANNELS);
        }

        /// <summary>
        /// Defaults used at start-up and for a null SetDeviceConfiguration: every channel from 1 to
        /// 16 gets the same ranges (lowpass 100 to 1000, highpass 0.5 to 2, sensitivity 500 to
        /// 5000) and a notch of 50.
        /// </summary>
        private DeviceConfiguration MakeDefaultDeviceConfiguration()
        {
            DeviceConfiguration deviceConfiguration = new DeviceConfiguration();
            int index = 1;
            do
            {
                ChannelConfiguration channelConfiguration = new ChannelConfiguration();
                channelConfiguration.LowpassLowValue = 100f;
                channelConfiguration.LowpassHighValue = 1000f;
                channelConfiguration.HighpassLowValue = 0.5f;
                channelConfiguration.HighpassHighValue = 2f;
                channelConfiguration.SensitivityLowValue = 500f;
                channelConfiguration.SensitivityHighValue = 5000f;
                channelConfiguration.NotchFrequency = 50f;
                channelConfiguration.ChannelNumber = index;
                deviceConfiguration.ChannelConfigurationList.Add(channelConfiguration);
                index = index + 1;
            }
            while (index <= ConfigurationControl.NUMBER_OF_CHANNELS);
            return deviceConfiguration;
        }

        /// <summary>
        /// Builds a configuration from the rows' current settings. For device 1, channel 1 always
        /// goes into the acquire list first, and the Contains check stops it being added twice when
        /// its row is also checked. Example: device 1 with only row 3 checked gives [1, 3]; device
        /// 2 with rows 3 and 4 checked gives [3, 4].
        /// </summary>
        private UserConfiguration MakeDefaultUserConfiguration()
        {
            UserConfiguration userConfiguration = new UserConfiguration();
            if (DeviceNumber == 1)
                userConfiguration.AcquireChannelNumbers.Add(1);
            int index = 1;
            do
            {
                userConfiguration.ChannelPropertiesList.Add(MakeChannelProperties(index));
                if (m_ChannelPropertiesControls[index - 1].ChannelChecked && !userConfiguration.AcquireChannelNumbers.Contains(index))
                    userConfiguration.AcquireChannelNumbers.Add(index);
                index = index + 1;
            }
            while (index <= ConfigurationControl.NUMBER_OF_CHANNELS);
            return userConfiguration;
        }

        /// <summary>
        /// Produces the same fields as one iteration of GetUserConfiguration but takes a 1-based
        /// channel number; for example, device 1, channel 16 gives logical 1*16 + 16 - 16 = 16.
        /// </summary>
        private ChannelProperties MakeChannelProperties(int channelNumber)
        {
            ChannelPropertiesControl propertiesControl = m_ChannelPropertiesControls[channelNumber - 1];
            return new ChannelProperties()
            {
                DeviceName = this.DeviceName,
                DeviceNumber = m_DeviceNumber,
                IsBipolar = false,
                IsTriggerChannel = false,
                LogicalChannelNumber = DeviceNumber * ConfigurationControl.NUMBER_OF_CHANNELS + channelNumber - ConfigurationControl.NUMBER_OF_CHANNELS,
                PhysicalChannelNumber = channelNumber,
                HighpassFilter = propertiesControl.Highpass,
                LowpassFilter = propertiesControl.Lowpass,
                NotchFilter = (propertiesControl.NotchOn ? propertiesControl.NotchFrequency : -1f),
                SensitivityHighValue = propertiesControl.Sensitivity,
                SensitivityLowValue = propertiesControl.Sensitivity * -1f
            };
        }

        /// <summary>
        /// Keeps m_gBSampConnected in step with both user clicks and programmatic changes made by
        /// ApplyUserConfiguration.
        /// </summary>
        private void GBSampConnectedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool flag = GBSampConnectedCheckBox.Checked;
            m_gBSampConnected = flag;
        }

        /// <summary>
        /// Creates and lays out the child controls and wires the Load click and checkbox change
        /// handlers; the constructor calls it after the row list exists but before the rows are
        /// added to the panel.
        /// </summary>
        private void InitializeComponent()
        {
            LoadButton = new System.Windows.Forms.Button();
            LoadLabel = new System.Windows.Forms.Label();
            LoadFileDialog = new System.Windows.Forms.OpenFileDialog();
            ChannelSettingsGroupBox = new System.Windows.Forms.GroupBox();
            channelSettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            GBSampConnectedCheckBox = new System.Windows.Forms.CheckBox();
            ChannelSettingsGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // LoadButton
            // 
            LoadButton.Location = new System.Drawing.Point(185, 8);
            LoadButton.Name = "LoadButton";
            LoadButton.Size = new System.Drawing.Size(69, 23);
            LoadButton.TabIndex = 0;
            LoadButton.Text = "Load...";
            LoadButton.UseVisualStyleBackColor = true;
            LoadButton.Click += new System.EventHandler(LoadButton_Click);
            // 
            // LoadLabel
            // 
            LoadLabel.AutoSize = true;
            LoadLabel.Location = new System.Drawing.Point(14, 13);
            LoadLabel.Name = "LoadLabel";
            LoadLabel.Size = new System.Drawing.Size(160, 13);
            LoadLabel.TabIndex = 1;
            LoadLabel.Text = "Load Amplifier Configuration File:";
            // 
            // ChannelSettingsGroupBox
            // 
            ChannelSettingsGroupBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ChannelSettingsGroupBox.Controls.Add(channelSettingsPanel);
            ChannelSettingsGroupBox.Location = new System.Drawing.Point(3, 37);
            ChannelSettingsGroupBox.Name = "ChannelSettingsGroupBox";
            ChannelSettingsGroupBox.Size = new System.Drawing.Size(1006, 302);
            ChannelSettingsGroupBox.TabIndex = 2;
            ChannelSettingsGroupBox.TabStop = false;
            ChannelSettingsGroupBox.Text = "g.BSamp Channel Settings";
            // 
            // channelSettingsPanel
            // 
            channelSettingsPanel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            channelSettingsPanel.AutoScroll = true;
            channelSettingsPanel.Location = new System.Drawing.Point(6, 19);
            channelSettingsPanel.Name = "channelSettingsPanel";
            channelSettingsPanel.Size = new System.Drawing.Size(994, 277);
            channelSettingsPanel.TabIndex = 0;
            // 
            // GBSampConnectedCheckBox
            // 
            GBSampConnectedCheckBox.AutoSize = true;
            GBSampConnectedCheckBox.Location = new System.Drawing.Point(281, 13);
            GBSampConnectedCheckBox.Name = "GBSampConnectedCheckBox";
            GBSampConnectedCheckBox.Size = new System.Drawing.Size(124, 17);
            GBSampConnectedCheckBox.TabIndex = 3;
            GBSampConnectedCheckBox.Text = "g.BSamp Connected";
            GBSampConnectedCheckBox.UseVisualStyleBackColor = true;
            GBSampConnectedCheckBox.CheckedChanged += new System.EventHandler(GBSampConnectedCheckBox_CheckedChanged);
            // 
            // ConfigurationControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(GBSampConnectedCheckBox);
            Controls.Add(ChannelSettingsGroupBox);
            Controls.Add(LoadButton);
            Controls.Add(LoadLabel);
            Name = "ConfigurationControl";
            Size = new System.Drawing.Size(1015, 347);
            ChannelSettingsGroupBox.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
