using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FendaRel;

namespace GMobiLabPlus
{
    /// <summary>
    /// Configuration dialog of the g.MOBIlab+: one row of ChannelControls per analog input of the
    /// unit (acquire it, its notch), the sampling rate, the test signal, whether the start asks to
    /// stream to the SD card, and the eight digital lines. OK configures the component.
    /// </summary>
    public class GMobiLabPlusConfigurationDialog : GComponentForm
    {
        /// <summary>
        /// Vertical pitch of one channel row: row r sits at y = 20 + r * 26, so row 3 sits at y =
        /// 98.
        /// </summary>
        private const int RowHeight = 26;

        private GMobiLabPlusComponent m_Component;
        private GMobiLabPlusConfiguration m_Configuration;
        private readonly List<ChannelControls> m_ChannelControls = new List<ChannelControls>();
        private readonly List<AsynchronSignalDefinitionControl> m_DigitalLineControls = new List<AsynchronSignalDefinitionControl>();

        private Label DeviceLabel;
        private GroupBox ChannelsGroupBox;
        private Label SampleRateLabel;
        private ComboBox SampleRateComboBox;
        private CheckBox TestSignalCheckBox;
        private CheckBox StreamOnSDCardCheckBox;
        private GroupBox DigitalLinesGroupBox;
        private Button OkButton;
        private Button CancelDialogButton;

        public GMobiLabPlusConfigurationDialog()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            m_Component = (GMobiLabPlusComponent)TargetGComponent;
        }

        /// <summary>
        /// Builds the rows from the component's current configuration and the unit it names.
        /// </summary>
        public override void PreShow()
        {
            // The configuration is fetched again on every PreShow, so the rows always reflect the
            // component's current state.
            m_Configuration = (GMobiLabPlusConfiguration)m_Component.GetConfiguration();
            GMobiLabPlusDeviceConfiguration device = m_Configuration.DeviceConfiguration;
            DeviceLabel.Text = "Serial number " + device.SerialNumber + " on " + m_Configuration.Port;

            // Both lists are cleared together so that a repeated PreShow does not stack rows, and
            // row indexes stay aligned with device.ChannelProperties.
            ChannelsGroupBox.Controls.Clear();
            m_ChannelControls.Clear();
            foreach (ChannelProperties channel in device.ChannelProperties)
            {
                // The row index doubles as the index into NotchSettings, so NotchSettings must
                // hold an entry for every channel of the device.
                int row = m_ChannelControls.Count;
                ChannelControls controls = new ChannelControls(channel.PhysicalChannelNumber, row);
                // Selection is matched by physical channel number rather than by reference,
                // because OK stores clones.
                controls.SetChannelControls(
                    m_Configuration.SelectedChannels.Exists(c => c.PhysicalChannelNumber == channel.PhysicalChannelNumber),
                    channel.ChannelType,
                    (int)channel.SensitivityHighValue,
                    channel.HighpassFilter + " - " + channel.LowpassFilter + " Hz",
                    channel.IsBipolar,
                    (int)m_Configuration.NotchSettings[row]);
                // The names derive from the physical channel number, so they are unique per
                // channel.
                controls.ChannelCheckBox.Name = "Channel" + channel.PhysicalChannelNumber + "CheckBox";
                controls.NotchComboBox.Name = "Channel" + channel.PhysicalChannelNumber + "NotchComboBox";
                Control[] columns = { controls.ChannelCheckBox, controls.TypeLabel, controls.SensitivityLabel, controls.BandPassLabel, controls.BipolarLabel, controls.NotchComboBox };
                // Left x of each column, in the same order as the columns array.
                int[] left = { 10, 100, 160, 230, 340, 420 };
                for (int column = 0; column < columns.Length; column++)
                {
                    columns[column].Location = new Point(left[column], 20 + row * RowHeight);
                    ChannelsGroupBox.Controls.Add(columns[column]);
                }
                m_ChannelControls.Add(controls);
            }

            SampleRateComboBox.Items.Clear();
            // Rates are added as strings, so a rate is preselected only if the configured
            // frequency's ToString equals one of them.
            foreach (float rate in device.ChannelProperties.Select(c => c.SampleRate).Distinct())
                SampleRateComboBox.Items.Add(rate.ToString());
            SampleRateComboBox.SelectedItem = m_Configuration.SampleFrequency.ToString();
            TestSignalCheckBox.Checked = m_Configuration.GenerateTestSignal;
            StreamOnSDCardCheckBox.Checked = m_Configuration.EnableStreamOnSDCard;

            DigitalLinesGroupBox.Controls.Clear();
            m_DigitalLineControls.Clear();
            foreach (AsynchronSignalDescription line in m_Configuration.DigitalIOSettings)
            {
                AsynchronSignalDefinitionControl control = new AsynchronSignalDefinitionControl();
                control.ShowSignal(line);
                // Lines before index InOut1 may only be inputs; the lines from there on may be
                // inputs or outputs.
                control.UserSelectableDirection = m_DigitalLineControls.Count < (int)DigitalIOIndexDescription.InOut1 ? DigitalIODirection.In : DigitalIODirection.InOut;
                // Lines are stacked 30 px apart.
                control.Location = new Point(5, 15 + m_DigitalLineControls.Count * 30);
                DigitalLinesGroupBox.Controls.Add(control);
                m_DigitalLineControls.Add(control);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The list is rebuilt from scratch, so an unchecked row drops its channel.
            m_Configuration.SelectedChannels = new List<ChannelProperties>();
            for (int row = 0; row < m_ChannelControls.Count; row++)
            {
                // Row i was built from device.ChannelProperties[i], so that index yields the same
                // channel. A clone is stored, not the device's entry.
                if (m_ChannelControls[row].ChannelCheckBox.Checked)
                    m_Configuration.SelectedChannels.Add((ChannelProperties)m_Configuration.DeviceConfiguration.ChannelProperties[row].Clone());
            }
            // One notch per row, in the same order in which PreShow read them.
            m_Configuration.NotchSettings = m_ChannelControls.Select(c => (float)c.Notch).ToList();
            // Parsed with the current culture, which is the culture ToString used in PreShow.
            m_Configuration.SampleFrequency = float.Parse((string)SampleRateComboBox.SelectedItem);
            m_Configuration.GenerateTestSignal = TestSignalCheckBox.Checked;
            m_Configuration.EnableStreamOnSDCard = StreamOnSDCardCheckBox.Checked;
            for (int line = 0; line < m_DigitalLineControls.Count; line++)
            {
                // Control i was built from DigitalIOSettings[i], so the indexes match.
                m_DigitalLineControls[line].ApplyTo(m_Configuration.DigitalIOSettings[line]);
                m_Configuration.DigitalIOSettings[line].Direction = m_DigitalLineControls[line].Direction;
            }
            m_Component.Configure(m_Configuration);
        }

        private void InitializeComponent()
        {
            this.DeviceLabel = new Label();
            this.ChannelsGroupBox = new GroupBox();
            this.SampleRateLabel = new Label();
            this.SampleRateComboBox = new ComboBox();
            this.TestSignalCheckBox = new CheckBox();
            this.StreamOnSDCardCheckBox = new CheckBox();
            this.DigitalLinesGroupBox = new GroupBox();
            this.OkButton = new Button();
            this.CancelDialogButton = new Button();
            this.SuspendLayout();
            this.DeviceLabel.AutoSize = true;
            this.DeviceLabel.Location = new Point(12, 9);
            this.DeviceLabel.Name = "DeviceLabel";
            this.ChannelsGroupBox.Location = new Point(12, 30);
            this.ChannelsGroupBox.Name = "ChannelsGroupBox";
            this.ChannelsGroupBox.Size = new Size(550, 235);
            this.ChannelsGroupBox.Text = "Analog Channels";
            this.SampleRateLabel.AutoSize = true;
            this.SampleRateLabel.Location = new Point(12, 278);
            this.SampleRateLabel.Name = "SampleRateLabel";
            this.SampleRateLabel.Text = "Sampling rate [Hz]:";
            this.SampleRateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SampleRateComboBox.Location = new Point(130, 275);
            this.SampleRateComboBox.Name = "SampleRateComboBox";
            this.SampleRateComboBox.Size = new Size(75, 21);
            this.TestSignalCheckBox.AutoSize = true;
            this.TestSignalCheckBox.Location = new Point(230, 277);
            this.TestSignalCheckBox.Name = "TestSignalCheckBox";
            this.TestSignalCheckBox.Text = "Test signal";
            this.StreamOnSDCardCheckBox.AutoSize = true;
            this.StreamOnSDCardCheckBox.Location = new Point(340, 277);
            this.StreamOnSDCardCheckBox.Name = "StreamOnSDCardCheckBox";
            this.StreamOnSDCardCheckBox.Text = "Stream on SD card";
            this.DigitalLinesGroupBox.Location = new Point(12, 305);
            this.DigitalLinesGroupBox.Name = "DigitalLinesGroupBox";
            this.DigitalLinesGroupBox.Size = new Size(550, 260);
            this.DigitalLinesGroupBox.Text = "Digital Lines";
            this.OkButton.DialogResult = DialogResult.OK;
            this.OkButton.Location = new Point(406, 575);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new Size(75, 23);
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            this.CancelDialogButton.DialogResult = DialogResult.Cancel;
            this.CancelDialogButton.Location = new Point(487, 575);
            this.CancelDialogButton.Name = "CancelButton";
            this.CancelDialogButton.Size = new Size(75, 23);
            this.CancelDialogButton.Text = "Cancel";
            this.CancelDialogButton.UseVisualStyleBackColor = true;
            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelDialogButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(574, 610);
            this.Controls.Add(this.DeviceLabel);
            this.Controls.Add(this.ChannelsGroupBox);
            this.Controls.Add(this.SampleRateLabel);
            this.Controls.Add(this.SampleRateComboBox);
            this.Controls.Add(this.TestSignalCheckBox);
            this.Controls.Add(this.StreamOnSDCardCheckBox);
            this.Controls.Add(this.DigitalLinesGroupBox);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelDialogButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GMobiLabPlusConfigurationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "g.MOBIlab+ Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
