using System;
using System.Linq;
using System.Windows.Forms;
using Bravofen.Filtering;
using FendaRel;

namespace EPScope
{
    /// <summary>
    /// The EP settings of the settings menu: the trigger channels of target and non-target EPs,
    /// the pre- and post-trigger window, the bandpass of the preprocessing filter list, the
    /// baseline correction, the frames to average and the significance test. OK configures the
    /// component.
    /// </summary>
    public class EPScopeConfigurationDialog : GComponentForm
    {
        private EPScopeComponent m_Component;

        private TableLayoutPanel SettingsTable;
        private CheckBox TargetCheckBox, NonTargetCheckBox, OddEvenCheckBox, BaselineCheckBox, SignificanceCheckBox;
        private ComboBox TargetTriggerComboBox, NonTargetTriggerComboBox, BandpassComboBox, SignificanceLevelComboBox;
        private NumericUpDown TargetValueUpDown, NonTargetValueUpDown, PreTriggerUpDown, PostTriggerUpDown, PostTriggerOffsetUpDown, FramesToAverageUpDown, RequiredFramesUpDown;
        private PictureBox TimingPictureBox;
        private Button OkButton, CancelDialogButton;

        public EPScopeConfigurationDialog()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            m_Component = (EPScopeComponent)TargetGComponent;
        }

        /// <summary>
        /// Fills the lists (available trigger channels, bandpass filters, significance levels)
        /// and shows the component's current configuration.
        /// </summary>
        public override void PreShow()
        {
            var configuration = (EPScopeConfiguration)m_Component.GetConfiguration();
            // Trigger channels are detected anew on each showing, so the lists follow the current
            // signal sources.
            var triggerChannels = EPScopeComponent.DetectAvailableTriggerChannels().ToArray();

            // Setting a NumericUpDown value outside its Minimum..Maximum throws
            // ArgumentOutOfRangeException, e.g. a stored window above 10000 ms or a trigger value
            // above 65535.
            ShowFrameType(configuration.TargetEPs, TargetCheckBox, TargetTriggerComboBox, TargetValueUpDown, triggerChannels);
            ShowFrameType(configuration.NonTargetEPs, NonTargetCheckBox, NonTargetTriggerComboBox, NonTargetValueUpDown, triggerChannels);
            OddEvenCheckBox.Checked = configuration.SeparateTargetsAndNonTargetsByOddAndEvenTrials;
            PreTriggerUpDown.Value = configuration.PreTriggerWindowMilliseconds;
            PostTriggerUpDown.Value = configuration.PostTriggerWindowMilliseconds;
            PostTriggerOffsetUpDown.Value = configuration.PostTriggerOffsetMilliseconds;

            BandpassComboBox.Items.Clear();
            BandpassComboBox.Items.AddRange(m_Component.PreprocessingFilterDescriptions.BandpassFilters.ToArray());
            // Matched by type and short text rather than by reference, because the configuration
            // holds its own copy. With no match nothing is selected, and OK then stores NoFilter.
            BandpassComboBox.SelectedItem = m_Component.PreprocessingFilterDescriptions.BandpassFilters.FirstOrDefault(x => x.Type == configuration.BandpassFilter.Type
                && DigitalFilterDescription.ToShortString(x) == DigitalFilterDescription.ToShortString(configuration.BandpassFilter));

            BaselineCheckBox.Checked = configuration.BaselineCorrection;
            FramesToAverageUpDown.Value = configuration.FramesToAverage;
            SignificanceCheckBox.Checked = configuration.CalculateSignificance;
            SignificanceLevelComboBox.Items.Clear();
            SignificanceLevelComboBox.Items.AddRange(EPSignificance.SupportedSignificanceLevels.Cast<object>().ToArray());
            // A stored level that is not among the supported levels leaves nothing selected; OK
            // then keeps the stored level.
            SignificanceLevelComboBox.SelectedItem = configuration.SignificanceLevel;
            RequiredFramesUpDown.Value = configuration.RequiredSignificanceFrames;
        }

        private static void ShowFrameType(FrameTypeConfiguration frameType, CheckBox calculate, ComboBox trigger, NumericUpDown value, AsynchronSignalDescription[] triggerChannels)
        {
            trigger.Items.Clear();
            trigger.Items.AddRange(triggerChannels);
            // A stored channel that is no longer detected leaves nothing selected. Calculate then
            // shows unchecked, and OK stores it off with no channel.
            trigger.SelectedItem = triggerChannels.FirstOrDefault(x => frameType.TriggerChannel != null && x.ID == frameType.TriggerChannel.ID);
            calculate.Checked = frameType.Calculate && trigger.SelectedItem != null;
            value.Value = (decimal)frameType.TriggerValue;
        }

        private static FrameTypeConfiguration GetFrameType(CheckBox calculate, ComboBox trigger, NumericUpDown value)
        {
            var triggerChannel = (AsynchronSignalDescription)trigger.SelectedItem;
            return new FrameTypeConfiguration
            {
                Calculate = calculate.Checked && triggerChannel != null,
                TriggerChannel = triggerChannel != null ? (AsynchronSignalDescription)triggerChannel.Clone() : null,
                TriggerValue = (double)value.Value
            };
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // This starts from the component's current configuration, so settings the dialog does
            // not show keep their values.
            var configuration = (EPScopeConfiguration)m_Component.GetConfiguration();
            configuration.TargetEPs = GetFrameType(TargetCheckBox, TargetTriggerComboBox, TargetValueUpDown);
            configuration.NonTargetEPs = GetFrameType(NonTargetCheckBox, NonTargetTriggerComboBox, NonTargetValueUpDown);
            configuration.SeparateTargetsAndNonTargetsByOddAndEvenTrials = OddEvenCheckBox.Checked;
            configuration.PreTriggerWindowMilliseconds = (uint)PreTriggerUpDown.Value;
            configuration.PostTriggerWindowMilliseconds = (uint)PostTriggerUpDown.Value;
            configuration.PostTriggerOffsetMilliseconds = (uint)PostTriggerOffsetUpDown.Value;
            configuration.BandpassFilter = (DigitalFilterDescription)BandpassComboBox.SelectedItem ?? DigitalFilterDescription.NoFilter;
            configuration.BaselineCorrection = BaselineCheckBox.Checked;
            configuration.FramesToAverage = (uint)FramesToAverageUpDown.Value;
            configuration.CalculateSignificance = SignificanceCheckBox.Checked;
            configuration.SignificanceLevel = (decimal?)SignificanceLevelComboBox.SelectedItem ?? configuration.SignificanceLevel;
            configuration.RequiredSignificanceFrames = (uint)RequiredFramesUpDown.Value;
            try
            {
                m_Component.Configure(configuration);
            }
            catch (ArgumentException ex)
            {
                // Settings the processing refuses (e.g. a filter not stable at the sampling rate): the dialog stays open.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Each call adds a label and then its control, filling the two table columns row by row.
        /// The order of the calls is the order of the rows.
        /// </summary>
        private void Add(string label, Control control)
        {
            SettingsTable.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            control.Name = label;
            control.Width = 180;
            SettingsTable.Controls.Add(control);
        }

        private void InitializeComponent()
        {
            this.SettingsTable = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
            this.TimingPictureBox = new PictureBox { Image = Properties.Resources.EPTiming, SizeMode = PictureBoxSizeMode.Zoom, Size = new System.Drawing.Size(180, 60) };
            this.OkButton = new Button { Name = "OkButton", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(226, 470) };
            this.CancelDialogButton = new Button { Name = "CancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(310, 470) };
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            this.SuspendLayout();
            Add("Target EPs", this.TargetCheckBox = new CheckBox());
            Add("Target trigger", this.TargetTriggerComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
            Add("Target trigger value", this.TargetValueUpDown = new NumericUpDown { Maximum = 65535 });
            Add("Non-target EPs", this.NonTargetCheckBox = new CheckBox());
            Add("Non-target trigger", this.NonTargetTriggerComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
            Add("Non-target trigger value", this.NonTargetValueUpDown = new NumericUpDown { Maximum = 65535 });
            Add("Odd and even trials", this.OddEvenCheckBox = new CheckBox());
            Add("Timing", this.TimingPictureBox);
            Add("Pre-trigger [ms]", this.PreTriggerUpDown = new NumericUpDown { Maximum = 10000 });
            Add("Post-trigger [ms]", this.PostTriggerUpDown = new NumericUpDown { Maximum = 10000 });
            Add("Post-trigger offset [ms]", this.PostTriggerOffsetUpDown = new NumericUpDown { Maximum = 10000 });
            Add("Bandpass", this.BandpassComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            this.BandpassComboBox.Format += (s, e) => e.Value = DigitalFilterDescription.ToShortString((DigitalFilterDescription)e.ListItem);
            Add("Baseline correction", this.BaselineCheckBox = new CheckBox());
            Add("Frames to average", this.FramesToAverageUpDown = new NumericUpDown { Maximum = 100000 });
            Add("Significance", this.SignificanceCheckBox = new CheckBox());
            Add("Significance level", this.SignificanceLevelComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            Add("Required frames", this.RequiredFramesUpDown = new NumericUpDown { Maximum = 100000 });
            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(400, 505);
            this.Controls.Add(this.SettingsTable);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelDialogButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EPScopeConfigurationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Evoked Potentials Configuration";
            this.ResumeLayout(false);
        }
    }
}
