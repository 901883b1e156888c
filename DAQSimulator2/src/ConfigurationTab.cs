/*
 * Provides a tab page for editing one simulated DAQ device's settings: sample rate, signal
 * frequency, amplitude, DC offset, buffer interval and which channels are acquired. Init must run
 * first, because it binds the configuration object and creates one checkbox item per channel, and
 * the two Set methods index into both. SetControlValues copies the configuration into the
 * controls, and SetConfigurationValues parses the controls back into it. Each input has a
 * Validating handler that shows an error box and cancels the focus change when its text fails to
 * parse or is out of range, since the Parse calls in SetConfigurationValues would otherwise throw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace DAQSimulator2
{
    internal class ConfigurationTab : TabPage
    {
        #region Private Variables...
        // A variable to remember that we need to dispose of our designer.
        private IContainer components;
        /// <summary>
        /// Set by Init, then read and written in place by both Set methods, so neither may be
        /// called before Init.
        /// </summary>
        private DAQSimulator2DeviceConfiguration _deviceConfiguration;
        #endregion

        #region Properties...
        /// <summary>
        /// The DAQ device configuration for this device.
        /// </summary>
        public DAQSimulator2DeviceConfiguration DeviceConfiguration
        {
            get
            {
                return this._deviceConfiguration;
            }
            set
            {
                this._deviceConfiguration = value;
            }
        }
        #endregion

        #region Private Controls...
        private System.Windows.Forms.GroupBox gbSimulatorSettings;
        private System.Windows.Forms.GroupBox gbChannelSettings;
        private System.Windows.Forms.TextBox txtSampleRate;
        private System.Windows.Forms.Label lblSampleRateUnit;
        private System.Windows.Forms.Label lblSignalFrequency;
        private System.Windows.Forms.TextBox txtSignalFrequency;
        private System.Windows.Forms.Label lblSignalFrequencyUnit;
        private System.Windows.Forms.Label lblAmplitude;
        private System.Windows.Forms.TextBox txtAmplitude;
        private System.Windows.Forms.Label lblAmplitudeUnit;
        private System.Windows.Forms.Label lblDCOffset;
        private System.Windows.Forms.Label lblDCOffsetUnit;
        private System.Windows.Forms.TextBox txtDCOffset;
        private System.Windows.Forms.Label lblBufferSize;
        private System.Windows.Forms.Label lblBufferSizeUnit;
        /// <summary>
        /// Limited to 1..100000 in steps of 10 and shown in ms; it carries TimerInterval in both
        /// directions.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudBufferSize;
        /// <summary>
        /// Checkbox items in which item index i stands for channel i + 1.
        /// </summary>
        private System.Windows.Forms.ListView lvChannels;
        private System.Windows.Forms.Label lblSampleRate;
        #endregion

        #region Control Initialization...
        /// <summary>
        /// Method required for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSampleRate = new System.Windows.Forms.Label();
            this.gbSimulatorSettings = new System.Windows.Forms.GroupBox();
            this.txtSampleRate = new System.Windows.Forms.TextBox();
            this.lblSampleRateUnit = new System.Windows.Forms.Label();
            this.lblSignalFrequency = new System.Windows.Forms.Label();
            this.txtSignalFrequency = new System.Windows.Forms.TextBox();
            this.lblSignalFrequencyUnit = new System.Windows.Forms.Label();
            this.lblAmplitude = new System.Windows.Forms.Label();
            this.txtAmplitude = new System.Windows.Forms.TextBox();
            this.lblAmplitudeUnit = new System.Windows.Forms.Label();
            this.lblDCOffset = new System.Windows.Forms.Label();
            this.txtDCOffset = new System.Windows.Forms.TextBox();
            this.lblDCOffsetUnit = new System.Windows.Forms.Label();
            this.lblBufferSize = new System.Windows.Forms.Label();
            this.nudBufferSize = new System.Windows.Forms.NumericUpDown();
            this.lblBufferSizeUnit = new System.Windows.Forms.Label();
            this.gbChannelSettings = new System.Windows.Forms.GroupBox();
            this.lvChannels = new System.Windows.Forms.ListView();
            this.gbSimulatorSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBufferSize)).BeginInit();
            this.gbChannelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSampleRate
            // 
            this.lblSampleRate.AutoSize = true;
            this.lblSampleRate.Location = new System.Drawing.Point(6, 33);
            this.lblSampleRate.Name = "lblSampleRate";
            this.lblSampleRate.Size = new System.Drawing.Size(71, 13);
            this.lblSampleRate.TabIndex = 0;
            this.lblSampleRate.Text = "Sample Rate:";
            // 
            // gbSimulatorSettings
            // 
            this.gbSimulatorSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSimulatorSettings.Controls.Add(this.lblSampleRate);
            this.gbSimulatorSettings.Controls.Add(this.txtSampleRate);
            this.gbSimulatorSettings.Controls.Add(this.lblSampleRateUnit);
            this.gbSimulatorSettings.Controls.Add(this.lblSignalFrequency);
            this.gbSimulatorSettings.Controls.Add(this.txtSignalFrequency);
            this.gbSimulatorSettings.Controls.Add(this.lblSignalFrequencyUnit);
            this.gbSimulatorSettings.Controls.Add(this.lblAmplitude);
            this.gbSimulatorSettings.Controls.Add(this.txtAmplitude);
            this.gbSimulatorSettings.Controls.Add(this.lblAmplitudeUnit);
            this.gbSimulatorSettings.Controls.Add(this.lblDCOffset);
            this.gbSimulatorSettings.Controls.Add(this.txtDCOffset);
            this.gbSimulatorSettings.Controls.Add(this.lblDCOffsetUnit);
            this.gbSimulatorSettings.Controls.Add(this.lblBufferSize);
            this.gbSimulatorSettings.Controls.Add(this.nudBufferSize);
            this.gbSimulatorSettings.Controls.Add(this.lblBufferSizeUnit);
            this.gbSimulatorSettings.Controls.Add(this.gbChannelSettings);
            this.gbSimulatorSettings.Location = new System.Drawing.Point(3, 3);
            this.gbSimulatorSettings.Name = "gbSimulatorSettings";
            this.gbSimulatorSettings.Size = new System.Drawing.Size(806, 199);
            this.gbSimulatorSettings.TabIndex = 0;
            this.gbSimulatorSettings.TabStop = false;
            this.gbSimulatorSettings.Text = "Simulator Settings";
            // 
            // txtSampleRate
            // 
            this.txtSampleRate.Location = new System.Drawing.Point(83, 30);
            this.txtSampleRate.Name = "txtSampleRate";
            this.txtSampleRate.Size = new System.Drawing.Size(60, 20);
            this.txtSampleRate.TabIndex = 0;
            this.txtSampleRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtSampleRate_Validating);
            // 
            // lblSampleRateUnit
            // 
            this.lblSampleRateUnit.AutoSize = true;
            this.lblSampleRateUnit.Location = new System.Drawing.Point(149, 33);
            this.lblSampleRateUnit.Name = "lblSampleRateUnit";
            this.lblSampleRateUnit.Size = new System.Drawing.Size(20, 13);
            this.lblSampleRateUnit.TabIndex = 0;
            this.lblSampleRateUnit.Text = "Hz";
            // 
            // lblSignalFrequency
            // 
            this.lblSignalFrequency.AutoSize = true;
            this.lblSignalFrequency.Location = new System.Drawing.Point(263, 33);
            this.lblSignalFrequency.Name = "lblSignalFrequency";
            this.lblSignalFrequency.Size = new System.Drawing.Size(92, 13);
            this.lblSignalFrequency.TabIndex = 0;
            this.lblSignalFrequency.Text = "Signal Frequency:";
            // 
            // txtSignalFrequency
            // 
            this.txtSignalFrequency.Location = new System.Drawing.Point(361, 30);
            this.txtSignalFrequency.Name = "txtSignalFrequency";
            this.txtSignalFrequency.Size = new System.Drawing.Size(60, 20);
            this.txtSignalFrequency.TabIndex = 0;
            this.txtSignalFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.txtSignalFrequency_Validating);
            // 
            // lblSignalFrequencyUnit
            // 
            this.lblSignalFrequencyUnit.AutoSize = true;
            this.lblSignalFrequencyUnit.Location = new System.Drawing.Point(427, 33);
            this.lblSignalFrequencyUnit.Name = "lblSignalFrequencyUnit";
            this.lblSignalFrequencyUnit.Size = new System.Drawing.Size(20, 13);
            this.lblSignalFrequencyUnit.TabIndex = 0;
            this.lblSignalFrequencyUnit.Text = "Hz";
            // 
            // lblAmplitude
            // 
            this.lblAmplitude.AutoSize = true;
            this.lblAmplitude.Location = new System.Drawing.Point(453, 33);
            this.lblAmplitude.Name = "lblAmplitude";
            this.lblAmplitude.Size = new System.Drawing.Size(56, 13);
            this.lblAmplitude.TabIndex = 0;
            this.lblAmplitude.Text = "Amplitude:";
            // 
            // txtAmplitude
            // 
            this.txtAmplitude.Location = new System.Drawing.Point(515, 30);
            this.txtAmplitude.Name = "txtAmplitude";
            this.txtAmplitude.Size = new System.Drawing.Size(60, 20);
            this.txtAmplitude.TabIndex = 0;
            this.txtAmplitude.Validating += new System.ComponentModel.CancelEventHandler(this.txtAmplitude_Validating);
            // 
            // lblAmplitudeUnit
            // 
            this.lblAmplitudeUnit.AutoSize = true;
            this.lblAmplitudeUnit.Location = new System.Drawing.Point(581, 33);
            this.lblAmplitudeUnit.Name = "lblAmplitudeUnit";
            this.lblAmplitudeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblAmplitudeUnit.TabIndex = 0;
            this.lblAmplitudeUnit.Text = "µV";
            // 
            // lblDCOffset
            // 
            this.lblDCOffset.AutoSize = true;
            this.lblDCOffset.Location = new System.Drawing.Point(453, 59);
            this.lblDCOffset.Name = "lblDCOffset";
            this.lblDCOffset.Size = new System.Drawing.Size(56, 13);
            this.lblDCOffset.TabIndex = 0;
            this.lblDCOffset.Text = "DC Offset:";
            // 
            // txtDCOffset
            // 
            this.txtDCOffset.Location = new System.Drawing.Point(515, 56);
            this.txtDCOffset.Name = "txtDCOffset";
            this.txtDCOffset.Size = new System.Drawing.Size(60, 20);
            this.txtDCOffset.TabIndex = 0;
            this.txtDCOffset.Validating += new System.ComponentModel.CancelEventHandler(this.txtDCOffset_Validating);
            // 
            // lblDCOffsetUnit
            // 
            this.lblDCOffsetUnit.AutoSize = true;
            this.lblDCOffsetUnit.Location = new System.Drawing.Point(581, 59);
            this.lblDCOffsetUnit.Name = "lblDCOffsetUnit";
            this.lblDCOffsetUnit.Size = new System.Drawing.Size(20, 13);
            this.lblDCOffsetUnit.TabIndex = 0;
            this.lblDCOffsetUnit.Text = "µV";
            // 
            // lblBufferSize
            // 
            this.lblBufferSize.AutoSize = true;
            this.lblBufferSize.Location = new System.Drawing.Point(218, 58);
            this.lblBufferSize.Name = "lblBufferSize";
            this.lblBufferSize.Size = new System.Drawing.Size(135, 13);
            this.lblBufferSize.TabIndex = 0;
            this.lblBufferSize.Text = "Signal Creation Buffer Size:";
            // 
            // nudBufferSize
            // 
            this.nudBufferSize.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudBufferSize.Location = new System.Drawing.Point(361, 56);
            this.nudBufferSize.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudBufferSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBufferSize.Name = "nudBufferSize";
            this.nudBufferSize.Size = new System.Drawing.Size(60, 20);
            this.nudBufferSize.TabIndex = 0;
            this.nudBufferSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudBufferSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblBufferSizeUnit
            // 
            this.lblBufferSizeUnit.AutoSize = true;
            this.lblBufferSizeUnit.Location = new System.Drawing.Point(427, 58);
            this.lblBufferSizeUnit.Name = "lblBufferSizeUnit";
            this.lblBufferSizeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblBufferSizeUnit.TabIndex = 0;
            this.lblBufferSizeUnit.Text = "ms";
            // 
            // gbChannelSettings
            // 
            this.gbChannelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbChannelSettings.Controls.Add(this.lvChannels);
            this.gbChannelSettings.Location = new System.Drawing.Point(6, 82);
            this.gbChannelSettings.Name = "gbChannelSettings";
            this.gbChannelSettings.Size = new System.Drawing.Size(794, 110);
            this.gbChannelSettings.TabIndex = 0;
            this.gbChannelSettings.TabStop = false;
            this.gbChannelSettings.Text = "Acquired Channels";
            // 
            // lvChannels
            // 
            this.lvChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvChannels.CheckBoxes = true;
            this.lvChannels.Location = new System.Drawing.Point(6, 19);
            this.lvChannels.Name = "lvChannels";
            this.lvChannels.Size = new System.Drawing.Size(772, 86);
            this.lvChannels.TabIndex = 0;
            this.lvChannels.UseCompatibleStateImageBehavior = false;
            this.lvChannels.View = System.Windows.Forms.View.SmallIcon;
            this.lvChannels.Validating += new System.ComponentModel.CancelEventHandler(this.lvChannels_Validating);
            // 
            // ConfigurationTab
            // 
            this.Controls.Add(this.gbSimulatorSettings);
            this.Size = new System.Drawing.Size(812, 205);
            this.gbSimulatorSettings.ResumeLayout(false);
            this.gbSimulatorSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBufferSize)).EndInit();
            this.gbChannelSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Public Methods...
        /// <summary>
        /// The required default constructor.
        /// </summary>
        public ConfigurationTab()
        {
            InitializeComponent();
        }
        /// <summary>
        /// A method that is called to dispose this dialog when needed.
        /// </summary>
        protected override void Dispose(
            bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Initializes this control with the specified DAQ device type and name.
        /// </summary>
        /// <param name="deviceConfiguration">DAQ device configuration.</param>
        public void Init(
            DAQSimulator2DeviceConfiguration deviceConfiguration)
        {
            //Save the device type/name selection
            this.Text = deviceConfiguration.DeviceName;
            // Name takes the device name as well as Text, and TabControl.TabPages key lookups
            // match on Name.
            this.Name = deviceConfiguration.DeviceName;
            this.DeviceConfiguration = deviceConfiguration;

            //Populate the control
            for (int index = 1; index <= this.DeviceConfiguration.MaxChannels; index++)
            {
                // Items are appended without clearing, so calling Init again adds a second set;
                // with MaxChannels 4 this creates "Channel 1" to "Channel 4" at indices 0 to 3.
                this.lvChannels.Items.Add(new ListViewItem(String.Format("Channel {0}", index)));
            }
        }
        /// <summary>
        /// Synchronizes control values with configuration values on the form.
        /// </summary>
        public void SetControlValues()
        {
            this.txtSampleRate.Text = this.DeviceConfiguration.SampleRate.ToString();
            this.txtAmplitude.Text = this.DeviceConfiguration.Amplitude.ToString();
            this.txtDCOffset.Text = this.DeviceConfiguration.DCOffset.ToString();
            this.txtSignalFrequency.Text = this.DeviceConfiguration.SignalFrequency.ToString();
            // Assigning a NumericUpDown Value outside Minimum..Maximum throws, so TimerInterval
            // must lie within 1..100000 here.
            this.nudBufferSize.Value = (decimal)this.DeviceConfiguration.TimerInterval;

            for (int index = 0; index < this.DeviceConfiguration.MaxChannels; index++)
            {
                // Channel numbers are 1-based while items are 0-based, so index 0 is checked when
                // the list holds 1.
                this.lvChannels.Items[index].Checked = this.DeviceConfiguration.AcquireChannels.Contains(index + 1);
            }
        }
        /// <summary>
        /// Synchronizes configuration values with control values on the form.
        /// </summary>
        public void SetConfigurationValues()
        {
            // Each Parse throws on unparsable or overflowing text; the Validating handlers below
            // reject such text when focus leaves the box.
            this.DeviceConfiguration.SampleRate = int.Parse(this.txtSampleRate.Text);
            this.DeviceConfiguration.Amplitude = float.Parse(this.txtAmplitude.Text);
            this.DeviceConfiguration.DCOffset = float.Parse(this.txtDCOffset.Text);
            this.DeviceConfiguration.SignalFrequency = uint.Parse(this.txtSignalFrequency.Text);
            // The spin box range keeps the value within 1..100000, so the cast to int cannot
            // overflow.
            this.DeviceConfiguration.TimerInterval = (int)this.nudBufferSize.Value;

            // A new list replaces the old one rather than clearing it; with items 0 and 2 checked
            // it becomes [1, 3].
            this.DeviceConfiguration.AcquireChannels = new List<int>();
            foreach (ListViewItem item in this.lvChannels.Items)
            {
                if (item.Checked)
                {
                    this.DeviceConfiguration.AcquireChannels.Add(item.Index + 1);
                }
            }
        }
        #endregion

        #region Control Events...
        /// <summary>
        /// Cancels validation when no channel box is checked, keeping focus on the list.
        /// </summary>
        private void lvChannels_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                int selectedChannels = 0;

                foreach (ListViewItem item in this.lvChannels.Items)
                {
                    if (item.Checked)
                    {
                        selectedChannels++;
                    }
                }
                // The exception only routes control into the catch block, which shows the message;
                // the bare catch would also treat any other exception as an invalid selection.
                if (selectedChannels == 0)
                {
                    //We should have selected at least one channel.
                    throw new ArgumentException();
                }
            }
            catch 
            {
                MessageBox.Show(this, String.Format(
                    "Invalid channel selection! At least one channel must be selected!"),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Setting Cancel keeps focus on the control until the input is corrected.
                e.Cancel = true;
            }
        }
        private void txtSampleRate_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // A parse failure, an overflow and a value of zero or less all reach the same
                // catch; "0" and "-3" fail the comparison, while "abc" fails inside Parse.
                if (int.Parse(this.txtSampleRate.Text) <= 0)
                {
                    //We should have selected any value greater than zero
                    throw new ArgumentException();
                }
            }
            catch (Exception)
            {
                // The message gives the accepted range as 1 to int.MaxValue, matching the parse
                // plus the greater-than-zero check.
                MessageBox.Show(this, String.Format(
                    "Invalid sample rate! Value must be between {0} and {1}.",
                    1, int.MaxValue),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                e.Cancel = true;
            }
        }
        private void txtSignalFrequency_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // uint.Parse already rejects negative text with an OverflowException, so this
                // comparison only catches zero; "-5" fails in Parse and "0" fails here.
                if (uint.Parse(this.txtSignalFrequency.Text) <= 0)
                {
                    //We should have selected any value greater than zero
                    throw new ArgumentException();
                }
            }
            catch (Exception)
            {
                MessageBox.Show(this, String.Format(
                    "Invalid signal frequency! Value must be between {0} and {1}.",
                    1, uint.MaxValue),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                e.Cancel = true;
            }
        }
        private void txtAmplitude_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // The parsed value is discarded; the parse only proves the text is a float, so any
                // float, negative ones included, is accepted.
                var amplitude = float.Parse(this.txtAmplitude.Text);
            }
            catch (Exception)
            {
                // The range shown is the full float range, because no bound is checked beyond
                // parsing.
                MessageBox.Show(this, String.Format(
                    "Invalid value for amplitude! Value must be between {0} and {1}.",
                    float.MinValue, float.MaxValue),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                e.Cancel = true;
            }
        }
        private void txtDCOffset_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // As with amplitude, only parseability is checked, and the value itself is
                // discarded.
                var dcOffset = float.Parse(this.txtDCOffset.Text);
            }
            catch (Exception)
            {
                MessageBox.Show(this, String.Format(
                    "Invalid value for DC offset! Value must be between {0} and {1}.",
                    float.MinValue, float.MaxValue),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                e.Cancel = true;
            }
        }
        #endregion
    }
}
