/*
 * Provides a tab page for editing one simulated device's amplifier settings (sampling rate, signal
 * frequency, amplitude, DC offset, timer interval) and choosing which channels to acquire. The
 * constructor builds the fixed controls. Init must run before SetConfigurationValues: it binds the
 * tab to a device configuration and adds one check box per channel. The Leave handlers check each
 * combo box as the user exits it. SetConfigurationValues later parses the texts and writes them,
 * with the checked channels, into the bound configuration object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DAQSimulator
{
    #region ConfigurationTab
    /// <summary>
    /// Configuration Tab 
    /// </summary>
    public partial class ConfigurationTab : TabPage
    {
        private Container components = null;
        private System.Windows.Forms.GroupBox AmplifierSettingsGroupBox;
        private System.Windows.Forms.ComboBox SampleRateComboBox;
        private System.Windows.Forms.Label SampleRateLabel;
        private System.Windows.Forms.GroupBox ChannelSelectionGroupBox;
        /// <summary>
        /// One check box per channel, where index 0 is channel 1; the list is created only in
        /// AddChannelCheckBoxes, so it stays null until Init has run.
        /// </summary>
        private List<CheckBox> m_ChannelCheckBoxes;
        private System.Windows.Forms.Label SignalFrequencyLabel;
        private System.Windows.Forms.ComboBox DcOffsetComboBox;
        private System.Windows.Forms.ComboBox AmplitudeComboBox;
        private System.Windows.Forms.ComboBox SignalFrequencyComboBox;
        private System.Windows.Forms.Label DcOffsetLabel;
        private System.Windows.Forms.Label AmplitudeLabel;
        private System.Windows.Forms.ComboBox TimerIntervalComboBox;
        private System.Windows.Forms.Label TimerIntervalLabel;
        /// <summary>
        /// Held by reference, so SetConfigurationValues changes the same object the caller passed
        /// to Init.
        /// </summary>
        DAQSimulatorDeviceConfiguration m_Configuration;

        /// <summary>
        /// Property for the device configuration
        /// </summary>
        public DAQSimulatorDeviceConfiguration Configuration
        {
            get
            {
                return m_Configuration;
            }
            set
            {
                m_Configuration = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationTab()
        {

            // Set only after InitializeComponent returns, so the finally block can tell whether
            // construction completed.
            bool initialized = false;

            try
            {
                InitializeComponent();
                initialized = true;
            }
            finally
            {

                // When InitializeComponent threw, the partly built page is disposed and the
                // exception then continues to the caller.
                if (!initialized)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Enable items
        /// </summary>
        public void EnableAllItems()
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Disable items
        /// </summary>
        public void DisableAllItems()
        {
            this.Enabled = false;
        }

        /// <summary>
        /// Initializes the configuration tab component with the current configuration
        /// </summary>
        /// <param name="configuration">configuration</param>
        public void Init(DAQSimulatorDeviceConfiguration configuration)
        {
            // Text is the caption shown on the tab, so each device's tab carries its device name.
            this.Text = configuration.DeviceName;
            this.Name = configuration.DeviceName;

            Configuration = configuration;

            // Runs after Configuration is assigned because the number of boxes comes from its
            // MaxChannels.
            AddChannelCheckBoxes();
        }

        /// <summary>
        /// Sets the configuration values given by the UI elements to the components respective variables 
        /// </summary>
        public void SetConfigurationValues()
        {
            // Parse throws on text that is not a valid number or is out of range, and the fields
            // are written one at a time, so a failure on a later field leaves the earlier fields
            // already updated.
            Configuration.SampleRate = UInt32.Parse(this.SampleRateComboBox.Text);
            Configuration.Amplitude = float.Parse(this.AmplitudeComboBox.Text);
            Configuration.DcOffset = float.Parse(this.DcOffsetComboBox.Text);
            Configuration.SignalFrequency = UInt32.Parse(this.SignalFrequencyComboBox.Text);
            Configuration.TimerInterval = UInt32.Parse(this.TimerIntervalComboBox.Text);

            UInt32 channelNumber;
            List<UInt32> channelList = new List<UInt32>();

            // Box index i stands for channel i + 1; with boxes 0 and 2 checked the list becomes
            // {1, 3}. The loop expects at least MaxChannels boxes, which holds as long as
            // MaxChannels has not grown since Init.
            for (channelNumber = 0; channelNumber < Configuration.MaxChannels; channelNumber++)
            {
                if (m_ChannelCheckBoxes[(int)(channelNumber)].Checked)
                    channelList.Add((UInt32)(System.Byte)(channelNumber + 1));
            }
            // The list is replaced as a whole, so checking no boxes stores an empty channel list.
            Configuration.AcquireChannels = channelList;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Dynamically creates the channel selection checboxes depending on the number of channels of the device
        /// </summary>
        private void AddChannelCheckBoxes()
        {
            // Boxes are laid out in columns of two, 86 pixels apart, with odd channels on the row
            // at y = 20 and even channels at y = 44. For example, channel 3 goes to x = (2 / 2) *
            // 86 + 7 = 93, y = 20, and channel 4 goes to x = (3 / 2) * 86 + 7 = 93, y = 44.
            int maxChannels = (int)Configuration.MaxChannels;

            m_ChannelCheckBoxes = new List<CheckBox>(maxChannels);

            for (int channel = 1; channel <= maxChannels; channel++)
            {

                CheckBox checkbox = new CheckBox();
                checkbox.AutoSize = true;

                int remainder = 0;
                // Only the remainder is used here, to tell odd channels from even ones; the column
                // comes from the DivRem quotient below.
                Math.DivRem(channel, 2, out remainder);
                if (remainder != 0)
                {
                    checkbox.Location = new System.Drawing.Point(Math.DivRem(channel - 1, 2, out remainder) * 86 + 7, 20);
                }
                else
                {
                    checkbox.Location = new System.Drawing.Point(Math.DivRem(channel - 1, 2, out remainder) * 86 + 7, 44);
                }

                checkbox.Name = "channel" + channel + "CheckBox";
                checkbox.Size = new System.Drawing.Size(82, 17);
                // Tab order starts at 6 for channel 1, so the boxes follow the combo boxes, which
                // use indices 1 to 5.
                checkbox.TabIndex = channel + 5;
                checkbox.Text = "Channel " + channel;

                m_ChannelCheckBoxes.Add(checkbox);

                this.ChannelSelectionGroupBox.Controls.Add(checkbox);
            }
        }

        /// <summary>
        /// Validates the signal frequency of the combox if it is numeric. If it is not numeric a message is displayed.
        /// </summary>
        private void SignalFrequencyComboBox_Check(object sender, EventArgs e)
        {
            // Wired to the combo box's Leave event. On text that does not parse as UInt32 it shows
            // the resource message and puts focus back, without changing the text.
            UInt32 signalFrquency;
            bool boolSignalFrquency = false;
            boolSignalFrquency = UInt32.TryParse(this.SignalFrequencyComboBox.Text, out signalFrquency);
            if (!boolSignalFrquency)
            {
                DAQSimulatorConfigurationDialog.DisplayErrorMessageBox(ResourceController.GetStringResource("SignalFrequencyWrongFormat"));
                this.SignalFrequencyComboBox.Focus();
            }
        }

        /// <summary>
        /// Validates the amplitude of the combox if it is numeric. If it is not numeric a message is displayed.
        /// </summary>
        private void AmplitudeComboBox_Check(object sender, EventArgs e)
        {
            // Same pattern as the frequency check, but any float parses, including negative and
            // fractional values.
            float amplitude;
            bool boolAmplitude = false;
            boolAmplitude = float.TryParse(this.AmplitudeComboBox.Text, out amplitude);
            if (!boolAmplitude)
            {
                DAQSimulatorConfigurationDialog.DisplayErrorMessageBox(ResourceController.GetStringResource("AmplitudeWrongFormat"));
                this.AmplitudeComboBox.Focus();
            }
        }

        /// <summary>
        /// Validates the DC offset of the combox if it is numeric. If it is not numeric a message is displayed.
        /// </summary>
        private void DcOffsetComboBox_Check(object sender, EventArgs e)
        {
            // Accepts any float, so a negative offset is valid here.
            float dcOffset;
            bool boolDcOffset = false;
            boolDcOffset = float.TryParse(this.DcOffsetComboBox.Text, out dcOffset);
            if (!boolDcOffset)
            {
                DAQSimulatorConfigurationDialog.DisplayErrorMessageBox(ResourceController.GetStringResource("DcOffsetWrongFormat"));
                this.DcOffsetComboBox.Focus();
            }
        }

        /// <summary>
        /// Validates the sample rate of the combox if it is numeric. If it is not numeric a message is displayed.
        /// </summary>
        private void SampleRateComboBox_Check(object sender, EventArgs e)
        {
            // UInt32 parsing rejects negative and fractional input such as "-1" or "12.5".
            UInt32 sampleRate;
            bool bSampleRate = false;
            bSampleRate = UInt32.TryParse(this.SampleRateComboBox.Text, out sampleRate);
            if (!bSampleRate)
            {
                DAQSimulatorConfigurationDialog.DisplayErrorMessageBox(ResourceController.GetStringResource("SampleRateWrongFormat"));
                this.SampleRateComboBox.Focus();
            }
        }

        /// <summary>
        /// Validates the timer interval of the combox if it is numeric. If it is not numeric a message is displayed.
        /// </summary>
        private void TimerIntervalComboBox_Check(object sender, EventArgs e)
        {
            // Same UInt32 check as the sample rate; the value is later read as the interval in
            // milliseconds.
            UInt32 timerInterval;
            bool bTimerInterval = false;
            bTimerInterval = UInt32.TryParse(this.TimerIntervalComboBox.Text, out timerInterval);
            if (!bTimerInterval)
            {
                DAQSimulatorConfigurationDialog.DisplayErrorMessageBox(ResourceController.GetStringResource("TimerIntervalWrongFormat"));
                this.TimerIntervalComboBox.Focus();
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Builds the fixed controls and hooks each combo box's Leave event to its check method.
        /// The channel group box starts empty and is filled by AddChannelCheckBoxes. The Name set
        /// at the end is replaced by the device name in Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.AmplifierSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.TimerIntervalComboBox = new System.Windows.Forms.ComboBox();
            this.TimerIntervalLabel = new System.Windows.Forms.Label();
            this.DcOffsetComboBox = new System.Windows.Forms.ComboBox();
            this.AmplitudeComboBox = new System.Windows.Forms.ComboBox();
            this.SignalFrequencyComboBox = new System.Windows.Forms.ComboBox();
            this.DcOffsetLabel = new System.Windows.Forms.Label();
            this.AmplitudeLabel = new System.Windows.Forms.Label();
            this.SignalFrequencyLabel = new System.Windows.Forms.Label();
            this.ChannelSelectionGroupBox = new System.Windows.Forms.GroupBox();
            this.SampleRateComboBox = new System.Windows.Forms.ComboBox();
            this.SampleRateLabel = new System.Windows.Forms.Label();
            this.AmplifierSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // AmplifierSettingsGroupBox
            // 
            this.AmplifierSettingsGroupBox.Controls.Add(this.TimerIntervalComboBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.TimerIntervalLabel);
            this.AmplifierSettingsGroupBox.Controls.Add(this.DcOffsetComboBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.AmplitudeComboBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.SignalFrequencyComboBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.DcOffsetLabel);
            this.AmplifierSettingsGroupBox.Controls.Add(this.AmplitudeLabel);
            this.AmplifierSettingsGroupBox.Controls.Add(this.SignalFrequencyLabel);
            this.AmplifierSettingsGroupBox.Controls.Add(this.ChannelSelectionGroupBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.SampleRateComboBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.SampleRateLabel);
            this.AmplifierSettingsGroupBox.Location = new System.Drawing.Point(13, 13);
            this.AmplifierSettingsGroupBox.Name = "AmplifierSettingsGroupBox";
            this.AmplifierSettingsGroupBox.Size = new System.Drawing.Size(712, 174);
            this.AmplifierSettingsGroupBox.TabIndex = 0;
            this.AmplifierSettingsGroupBox.TabStop = false;
            this.AmplifierSettingsGroupBox.Text = "Amplifier Settings";
            // 
            // TimerIntervalComboBox
            // 
            this.TimerIntervalComboBox.FormattingEnabled = true;
            this.TimerIntervalComboBox.Location = new System.Drawing.Point(422, 42);
            this.TimerIntervalComboBox.Name = "TimerIntervalComboBox";
            this.TimerIntervalComboBox.Size = new System.Drawing.Size(93, 21);
            this.TimerIntervalComboBox.TabIndex = 4;
            this.TimerIntervalComboBox.Leave += new System.EventHandler(this.TimerIntervalComboBox_Check);
            // 
            // TimerIntervalLabel
            // 
            this.TimerIntervalLabel.AutoSize = true;
            this.TimerIntervalLabel.Location = new System.Drawing.Point(320, 45);
            this.TimerIntervalLabel.Name = "TimerIntervalLabel";
            this.TimerIntervalLabel.Size = new System.Drawing.Size(96, 13);
            this.TimerIntervalLabel.TabIndex = 5;
            this.TimerIntervalLabel.Text = "Timer Interval [ms]:";
            // 
            // DcOffsetComboBox
            // 
            this.DcOffsetComboBox.FormattingEnabled = true;
            this.DcOffsetComboBox.Location = new System.Drawing.Point(605, 42);
            this.DcOffsetComboBox.Name = "DcOffsetComboBox";
            this.DcOffsetComboBox.Size = new System.Drawing.Size(97, 21);
            this.DcOffsetComboBox.TabIndex = 5;
            this.DcOffsetComboBox.Leave += new System.EventHandler(this.DcOffsetComboBox_Check);
            // 
            // AmplitudeComboBox
            // 
            this.AmplitudeComboBox.FormattingEnabled = true;
            this.AmplitudeComboBox.Location = new System.Drawing.Point(605, 15);
            this.AmplitudeComboBox.Name = "AmplitudeComboBox";
            this.AmplitudeComboBox.Size = new System.Drawing.Size(97, 21);
            this.AmplitudeComboBox.TabIndex = 3;
            this.AmplitudeComboBox.Leave += new System.EventHandler(this.AmplitudeComboBox_Check);
            // 
            // SignalFrequencyComboBox
            // 
            this.SignalFrequencyComboBox.Location = new System.Drawing.Point(422, 15);
            this.SignalFrequencyComboBox.MaxLength = 6;
            this.SignalFrequencyComboBox.Name = "SignalFrequencyComboBox";
            this.SignalFrequencyComboBox.Size = new System.Drawing.Size(93, 21);
            this.SignalFrequencyComboBox.TabIndex = 2;
            this.SignalFrequencyComboBox.Leave += new System.EventHandler(this.SignalFrequencyComboBox_Check);
            // 
            // DcOffsetLabel
            // 
            this.DcOffsetLabel.AutoSize = true;
            this.DcOffsetLabel.Location = new System.Drawing.Point(528, 45);
            this.DcOffsetLabel.Name = "DcOffsetLabel";
            this.DcOffsetLabel.Size = new System.Drawing.Size(78, 13);
            this.DcOffsetLabel.TabIndex = 6;
            this.DcOffsetLabel.Text = "DC Offset [uV]:";
            // 
            // AmplitudeLabel
            // 
            this.AmplitudeLabel.AutoSize = true;
            this.AmplitudeLabel.Location = new System.Drawing.Point(527, 18);
            this.AmplitudeLabel.Name = "AmplitudeLabel";
            this.AmplitudeLabel.Size = new System.Drawing.Size(78, 13);
            this.AmplitudeLabel.TabIndex = 7;
            this.AmplitudeLabel.Text = "Amplitude [uV]:";
            // 
            // SignalFrequencyLabel
            // 
            this.SignalFrequencyLabel.AutoSize = true;
            this.SignalFrequencyLabel.Location = new System.Drawing.Point(302, 19);
            this.SignalFrequencyLabel.Name = "SignalFrequencyLabel";
            this.SignalFrequencyLabel.Size = new System.Drawing.Size(114, 13);
            this.SignalFrequencyLabel.TabIndex = 8;
            this.SignalFrequencyLabel.Text = "Signal Frequency [Hz]:";
            // 
            // ChannelSelectionGroupBox
            // 
            this.ChannelSelectionGroupBox.Location = new System.Drawing.Point(10, 92);
            this.ChannelSelectionGroupBox.Name = "ChannelSelectionGroupBox";
            this.ChannelSelectionGroupBox.Size = new System.Drawing.Size(693, 71);
            this.ChannelSelectionGroupBox.TabIndex = 9;
            this.ChannelSelectionGroupBox.TabStop = false;
            this.ChannelSelectionGroupBox.Text = "Channel Selection";
            // 
            // SampleRateComboBox
            // 
            this.SampleRateComboBox.FormattingEnabled = true;
            this.SampleRateComboBox.Location = new System.Drawing.Point(108, 17);
            this.SampleRateComboBox.Name = "SampleRateComboBox";
            this.SampleRateComboBox.Size = new System.Drawing.Size(121, 21);
            this.SampleRateComboBox.TabIndex = 1;
            this.SampleRateComboBox.Leave += new System.EventHandler(this.SampleRateComboBox_Check);
            // 
            // SampleRateLabel
            // 
            this.SampleRateLabel.AutoSize = true;
            this.SampleRateLabel.Location = new System.Drawing.Point(7, 20);
            this.SampleRateLabel.Name = "SampleRateLabel";
            this.SampleRateLabel.Size = new System.Drawing.Size(98, 13);
            this.SampleRateLabel.TabIndex = 10;
            this.SampleRateLabel.Text = "Sampling Rate [Hz]:";
            // 
            // ConfigurationTab
            // 
            this.Controls.Add(this.AmplifierSettingsGroupBox);
            this.Name = "DAQSimulatorTab";
            this.Size = new System.Drawing.Size(740, 269);
            this.AmplifierSettingsGroupBox.ResumeLayout(false);
            this.AmplifierSettingsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
    #endregion
}
