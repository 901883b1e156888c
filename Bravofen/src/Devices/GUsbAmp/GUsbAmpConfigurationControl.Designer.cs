namespace Bravofen.Devices.GUsbAmp
{
	partial class GUsbAmpConfigurationControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvChannelSettings = new Bravofen.CheckBoxColumnListView();
			this.channelHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.acquireHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.bipolarHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.bandpassHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.notchHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.gbTestMode = new System.Windows.Forms.GroupBox();
			this.lblWaveShape = new System.Windows.Forms.Label();
			this.cbWaveShape = new System.Windows.Forms.ComboBox();
			this.lblAmplitude = new System.Windows.Forms.Label();
			this.nudAmplitude = new System.Windows.Forms.NumericUpDown();
			this.lblOffset = new System.Windows.Forms.Label();
			this.nudOffset = new System.Windows.Forms.NumericUpDown();
			this.cbTestsignal = new System.Windows.Forms.CheckBox();
			this.nudFrequency = new System.Windows.Forms.NumericUpDown();
			this.lblFrequency = new System.Windows.Forms.Label();
			this.gbOptions = new System.Windows.Forms.GroupBox();
			this.cbTrigger = new System.Windows.Forms.CheckBox();
			this.cbShortcut = new System.Windows.Forms.CheckBox();
			this.cbCounter = new System.Windows.Forms.CheckBox();
			this.cbMaster = new System.Windows.Forms.CheckBox();
			this.gbChannelSettings = new System.Windows.Forms.GroupBox();
			this.cbBipolar = new System.Windows.Forms.ComboBox();
			this.btnApplyNotch = new System.Windows.Forms.Button();
			this.btnApplyBandpass = new System.Windows.Forms.Button();
			this.btnApplyBipolar = new System.Windows.Forms.Button();
			this.cbNotch = new System.Windows.Forms.ComboBox();
			this.cbBandpass = new System.Windows.Forms.ComboBox();
			this.lblNotch = new System.Windows.Forms.Label();
			this.lblBandpass = new System.Windows.Forms.Label();
			this.lblBipolar = new System.Windows.Forms.Label();
			this.statusBar = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.gbAmplifierSettings = new System.Windows.Forms.GroupBox();
			this.lblFrameLength = new System.Windows.Forms.Label();
			this.cbFrameLength = new System.Windows.Forms.ComboBox();
			this.lblSampleRate = new System.Windows.Forms.Label();
			this.cbSampleRate = new System.Windows.Forms.ComboBox();
			this.gbCommonGround = new System.Windows.Forms.GroupBox();
			this.cbCommonGroundD = new System.Windows.Forms.CheckBox();
			this.cbCommonGroundC = new System.Windows.Forms.CheckBox();
			this.cbCommonGroundB = new System.Windows.Forms.CheckBox();
			this.cbCommonGroundA = new System.Windows.Forms.CheckBox();
			this.gbCommonReference = new System.Windows.Forms.GroupBox();
			this.cbCommonReferenceD = new System.Windows.Forms.CheckBox();
			this.cbCommonReferenceC = new System.Windows.Forms.CheckBox();
			this.cbCommonReferenceB = new System.Windows.Forms.CheckBox();
			this.cbCommonReferenceA = new System.Windows.Forms.CheckBox();
			this.gbTestMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAmplitude)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).BeginInit();
			this.gbOptions.SuspendLayout();
			this.gbChannelSettings.SuspendLayout();
			this.statusBar.SuspendLayout();
			this.gbAmplifierSettings.SuspendLayout();
			this.gbCommonGround.SuspendLayout();
			this.gbCommonReference.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvChannelSettings
			// 
			this.lvChannelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvChannelSettings.CheckBoxes = true;
			this.lvChannelSettings.CheckBoxesColumnIndex = 1;
			this.lvChannelSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.channelHeader,
            this.acquireHeader,
            this.bipolarHeader,
            this.bandpassHeader,
            this.notchHeader});
			this.lvChannelSettings.FullRowSelect = true;
			this.lvChannelSettings.GridLines = true;
			this.lvChannelSettings.HideSelection = false;
			this.lvChannelSettings.Location = new System.Drawing.Point(256, 91);
			this.lvChannelSettings.Margin = new System.Windows.Forms.Padding(3, 9, 3, 6);
			this.lvChannelSettings.Name = "lvChannelSettings";
			this.lvChannelSettings.OwnerDraw = true;
			this.lvChannelSettings.ReadOnly = false;
			this.lvChannelSettings.SelectionHighlightingBackgroundColor = System.Drawing.Color.Orange;
			this.lvChannelSettings.SelectionHighlightingForegroundColor = System.Drawing.SystemColors.WindowText;
			this.lvChannelSettings.Size = new System.Drawing.Size(751, 412);
			this.lvChannelSettings.TabIndex = 25;
			this.lvChannelSettings.UseCompatibleStateImageBehavior = false;
			this.lvChannelSettings.View = System.Windows.Forms.View.Details;
			this.lvChannelSettings.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvChannelSettings_ItemChecked);
			// 
			// channelHeader
			// 
			this.channelHeader.Text = "Channel";
			this.channelHeader.Width = 85;
			// 
			// acquireHeader
			// 
			this.acquireHeader.Text = "Acquire";
			this.acquireHeader.Width = 50;
			// 
			// bipolarHeader
			// 
			this.bipolarHeader.Text = "Bipolar";
			// 
			// bandpassHeader
			// 
			this.bandpassHeader.Text = "Bandpass";
			this.bandpassHeader.Width = 275;
			// 
			// notchHeader
			// 
			this.notchHeader.Text = "Notch";
			this.notchHeader.Width = 275;
			// 
			// gbTestMode
			// 
			this.gbTestMode.Controls.Add(this.lblWaveShape);
			this.gbTestMode.Controls.Add(this.cbWaveShape);
			this.gbTestMode.Controls.Add(this.lblAmplitude);
			this.gbTestMode.Controls.Add(this.nudAmplitude);
			this.gbTestMode.Controls.Add(this.lblOffset);
			this.gbTestMode.Controls.Add(this.nudOffset);
			this.gbTestMode.Controls.Add(this.cbTestsignal);
			this.gbTestMode.Controls.Add(this.nudFrequency);
			this.gbTestMode.Controls.Add(this.lblFrequency);
			this.gbTestMode.Location = new System.Drawing.Point(3, 85);
			this.gbTestMode.Name = "gbTestMode";
			this.gbTestMode.Size = new System.Drawing.Size(247, 160);
			this.gbTestMode.TabIndex = 5;
			this.gbTestMode.TabStop = false;
			this.gbTestMode.Text = "Test Mode";
			// 
			// lblWaveShape
			// 
			this.lblWaveShape.AutoSize = true;
			this.lblWaveShape.Enabled = false;
			this.lblWaveShape.Location = new System.Drawing.Point(6, 55);
			this.lblWaveShape.Name = "lblWaveShape";
			this.lblWaveShape.Size = new System.Drawing.Size(73, 13);
			this.lblWaveShape.TabIndex = 16;
			this.lblWaveShape.Text = "Wave Shape:";
			// 
			// cbWaveShape
			// 
			this.cbWaveShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWaveShape.Enabled = false;
			this.cbWaveShape.FormattingEnabled = true;
			this.cbWaveShape.Items.AddRange(new object[] {
            "Sine",
            "Square",
            "Sawtooth",
            "Noise"});
			this.cbWaveShape.Location = new System.Drawing.Point(116, 52);
			this.cbWaveShape.Name = "cbWaveShape";
			this.cbWaveShape.Size = new System.Drawing.Size(125, 21);
			this.cbWaveShape.TabIndex = 7;
			this.cbWaveShape.SelectedIndexChanged += new System.EventHandler(this.cbWaveShape_SelectedIndexChanged);
			// 
			// lblAmplitude
			// 
			this.lblAmplitude.AutoSize = true;
			this.lblAmplitude.Enabled = false;
			this.lblAmplitude.Location = new System.Drawing.Point(6, 107);
			this.lblAmplitude.Name = "lblAmplitude";
			this.lblAmplitude.Size = new System.Drawing.Size(78, 13);
			this.lblAmplitude.TabIndex = 14;
			this.lblAmplitude.Text = "Amplitude [µV]:";
			// 
			// nudAmplitude
			// 
			this.nudAmplitude.Enabled = false;
			this.nudAmplitude.Location = new System.Drawing.Point(116, 105);
			this.nudAmplitude.Maximum = new decimal(new int[] {
            480000,
            0,
            0,
            0});
			this.nudAmplitude.Name = "nudAmplitude";
			this.nudAmplitude.Size = new System.Drawing.Size(125, 20);
			this.nudAmplitude.TabIndex = 9;
			this.nudAmplitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudAmplitude.ThousandsSeparator = true;
			this.nudAmplitude.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudAmplitude.ValueChanged += new System.EventHandler(this.nudAmplitude_ValueChanged);
			this.nudAmplitude.Validating += new System.ComponentModel.CancelEventHandler(this.nudAmplitude_Validating);
			// 
			// lblOffset
			// 
			this.lblOffset.AutoSize = true;
			this.lblOffset.Enabled = false;
			this.lblOffset.Location = new System.Drawing.Point(6, 133);
			this.lblOffset.Name = "lblOffset";
			this.lblOffset.Size = new System.Drawing.Size(60, 13);
			this.lblOffset.TabIndex = 12;
			this.lblOffset.Text = "Offset [µV]:";
			// 
			// nudOffset
			// 
			this.nudOffset.Enabled = false;
			this.nudOffset.Location = new System.Drawing.Point(116, 131);
			this.nudOffset.Maximum = new decimal(new int[] {
            240000,
            0,
            0,
            0});
			this.nudOffset.Minimum = new decimal(new int[] {
            240000,
            0,
            0,
            -2147483648});
			this.nudOffset.Name = "nudOffset";
			this.nudOffset.Size = new System.Drawing.Size(125, 20);
			this.nudOffset.TabIndex = 10;
			this.nudOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudOffset.ThousandsSeparator = true;
			this.nudOffset.ValueChanged += new System.EventHandler(this.nudOffset_ValueChanged);
			this.nudOffset.Validating += new System.ComponentModel.CancelEventHandler(this.nudOffset_Validating);
			// 
			// cbTestsignal
			// 
			this.cbTestsignal.AutoSize = true;
			this.cbTestsignal.Location = new System.Drawing.Point(9, 25);
			this.cbTestsignal.Name = "cbTestsignal";
			this.cbTestsignal.Size = new System.Drawing.Size(121, 17);
			this.cbTestsignal.TabIndex = 6;
			this.cbTestsignal.Text = "Activate Test Signal";
			this.cbTestsignal.UseVisualStyleBackColor = true;
			this.cbTestsignal.CheckedChanged += new System.EventHandler(this.cbTestsignal_CheckedChanged);
			// 
			// nudFrequency
			// 
			this.nudFrequency.Enabled = false;
			this.nudFrequency.Location = new System.Drawing.Point(116, 79);
			this.nudFrequency.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.nudFrequency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudFrequency.Name = "nudFrequency";
			this.nudFrequency.Size = new System.Drawing.Size(125, 20);
			this.nudFrequency.TabIndex = 8;
			this.nudFrequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudFrequency.ThousandsSeparator = true;
			this.nudFrequency.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudFrequency.ValueChanged += new System.EventHandler(this.nudFrequency_ValueChanged);
			this.nudFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.nudFrequency_Validating);
			// 
			// lblFrequency
			// 
			this.lblFrequency.AutoSize = true;
			this.lblFrequency.Enabled = false;
			this.lblFrequency.Location = new System.Drawing.Point(6, 81);
			this.lblFrequency.Name = "lblFrequency";
			this.lblFrequency.Size = new System.Drawing.Size(82, 13);
			this.lblFrequency.TabIndex = 6;
			this.lblFrequency.Text = "Frequency [Hz]:";
			// 
			// gbOptions
			// 
			this.gbOptions.Controls.Add(this.cbTrigger);
			this.gbOptions.Controls.Add(this.cbShortcut);
			this.gbOptions.Controls.Add(this.cbCounter);
			this.gbOptions.Controls.Add(this.cbMaster);
			this.gbOptions.Location = new System.Drawing.Point(256, 3);
			this.gbOptions.Name = "gbOptions";
			this.gbOptions.Size = new System.Drawing.Size(242, 76);
			this.gbOptions.TabIndex = 7;
			this.gbOptions.TabStop = false;
			this.gbOptions.Text = "Options";
			// 
			// cbTrigger
			// 
			this.cbTrigger.AutoSize = true;
			this.cbTrigger.Location = new System.Drawing.Point(124, 24);
			this.cbTrigger.Name = "cbTrigger";
			this.cbTrigger.Size = new System.Drawing.Size(95, 17);
			this.cbTrigger.TabIndex = 3;
			this.cbTrigger.Text = "Enable Trigger";
			this.cbTrigger.UseVisualStyleBackColor = true;
			this.cbTrigger.CheckedChanged += new System.EventHandler(this.cbTrigger_CheckedChanged);
			// 
			// cbShortcut
			// 
			this.cbShortcut.AutoSize = true;
			this.cbShortcut.Location = new System.Drawing.Point(124, 51);
			this.cbShortcut.Name = "cbShortcut";
			this.cbShortcut.Size = new System.Drawing.Size(102, 17);
			this.cbShortcut.TabIndex = 5;
			this.cbShortcut.Text = "Enable Shortcut";
			this.cbShortcut.UseVisualStyleBackColor = true;
			this.cbShortcut.CheckedChanged += new System.EventHandler(this.cbShortcut_CheckedChanged);
			// 
			// cbCounter
			// 
			this.cbCounter.AutoSize = true;
			this.cbCounter.Location = new System.Drawing.Point(9, 51);
			this.cbCounter.Name = "cbCounter";
			this.cbCounter.Size = new System.Drawing.Size(99, 17);
			this.cbCounter.TabIndex = 4;
			this.cbCounter.Text = "Enable Counter";
			this.cbCounter.UseVisualStyleBackColor = true;
			this.cbCounter.CheckedChanged += new System.EventHandler(this.cbCounter_CheckedChanged);
			// 
			// cbMaster
			// 
			this.cbMaster.AutoSize = true;
			this.cbMaster.Location = new System.Drawing.Point(9, 24);
			this.cbMaster.Name = "cbMaster";
			this.cbMaster.Size = new System.Drawing.Size(58, 17);
			this.cbMaster.TabIndex = 2;
			this.cbMaster.Text = "Master";
			this.cbMaster.UseVisualStyleBackColor = true;
			this.cbMaster.CheckedChanged += new System.EventHandler(this.cbMaster_CheckedChanged);
			// 
			// gbChannelSettings
			// 
			this.gbChannelSettings.Controls.Add(this.cbBipolar);
			this.gbChannelSettings.Controls.Add(this.btnApplyNotch);
			this.gbChannelSettings.Controls.Add(this.btnApplyBandpass);
			this.gbChannelSettings.Controls.Add(this.btnApplyBipolar);
			this.gbChannelSettings.Controls.Add(this.cbNotch);
			this.gbChannelSettings.Controls.Add(this.cbBandpass);
			this.gbChannelSettings.Controls.Add(this.lblNotch);
			this.gbChannelSettings.Controls.Add(this.lblBandpass);
			this.gbChannelSettings.Controls.Add(this.lblBipolar);
			this.gbChannelSettings.Location = new System.Drawing.Point(3, 251);
			this.gbChannelSettings.Name = "gbChannelSettings";
			this.gbChannelSettings.Size = new System.Drawing.Size(247, 222);
			this.gbChannelSettings.TabIndex = 8;
			this.gbChannelSettings.TabStop = false;
			this.gbChannelSettings.Text = "Channel Settings";
			// 
			// cbBipolar
			// 
			this.cbBipolar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBipolar.FormattingEnabled = true;
			this.cbBipolar.Location = new System.Drawing.Point(116, 26);
			this.cbBipolar.Name = "cbBipolar";
			this.cbBipolar.Size = new System.Drawing.Size(125, 21);
			this.cbBipolar.TabIndex = 19;
			// 
			// btnApplyNotch
			// 
			this.btnApplyNotch.Location = new System.Drawing.Point(116, 190);
			this.btnApplyNotch.Name = "btnApplyNotch";
			this.btnApplyNotch.Size = new System.Drawing.Size(125, 21);
			this.btnApplyNotch.TabIndex = 24;
			this.btnApplyNotch.Text = "Apply to highlighted -->";
			this.btnApplyNotch.UseVisualStyleBackColor = true;
			this.btnApplyNotch.Click += new System.EventHandler(this.btnApplyNotch_Click);
			// 
			// btnApplyBandpass
			// 
			this.btnApplyBandpass.Location = new System.Drawing.Point(116, 122);
			this.btnApplyBandpass.Name = "btnApplyBandpass";
			this.btnApplyBandpass.Size = new System.Drawing.Size(125, 21);
			this.btnApplyBandpass.TabIndex = 22;
			this.btnApplyBandpass.Text = "Apply to highlighted -->";
			this.btnApplyBandpass.UseVisualStyleBackColor = true;
			this.btnApplyBandpass.Click += new System.EventHandler(this.btnApplyBandpass_Click);
			// 
			// btnApplyBipolar
			// 
			this.btnApplyBipolar.Location = new System.Drawing.Point(116, 53);
			this.btnApplyBipolar.Name = "btnApplyBipolar";
			this.btnApplyBipolar.Size = new System.Drawing.Size(125, 21);
			this.btnApplyBipolar.TabIndex = 20;
			this.btnApplyBipolar.Text = "Apply to highlighted -->";
			this.btnApplyBipolar.UseVisualStyleBackColor = true;
			this.btnApplyBipolar.Click += new System.EventHandler(this.btnApplyBipolar_Click);
			// 
			// cbNotch
			// 
			this.cbNotch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbNotch.DropDownWidth = 275;
			this.cbNotch.FormattingEnabled = true;
			this.cbNotch.Location = new System.Drawing.Point(116, 163);
			this.cbNotch.Name = "cbNotch";
			this.cbNotch.Size = new System.Drawing.Size(125, 21);
			this.cbNotch.TabIndex = 23;
			// 
			// cbBandpass
			// 
			this.cbBandpass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBandpass.DropDownWidth = 275;
			this.cbBandpass.FormattingEnabled = true;
			this.cbBandpass.Location = new System.Drawing.Point(116, 95);
			this.cbBandpass.Name = "cbBandpass";
			this.cbBandpass.Size = new System.Drawing.Size(125, 21);
			this.cbBandpass.TabIndex = 21;
			// 
			// lblNotch
			// 
			this.lblNotch.AutoSize = true;
			this.lblNotch.Location = new System.Drawing.Point(6, 166);
			this.lblNotch.Name = "lblNotch";
			this.lblNotch.Size = new System.Drawing.Size(39, 13);
			this.lblNotch.TabIndex = 8;
			this.lblNotch.Text = "Notch:";
			// 
			// lblBandpass
			// 
			this.lblBandpass.AutoSize = true;
			this.lblBandpass.Location = new System.Drawing.Point(6, 98);
			this.lblBandpass.Name = "lblBandpass";
			this.lblBandpass.Size = new System.Drawing.Size(57, 13);
			this.lblBandpass.TabIndex = 7;
			this.lblBandpass.Text = "Bandpass:";
			// 
			// lblBipolar
			// 
			this.lblBipolar.AutoSize = true;
			this.lblBipolar.Location = new System.Drawing.Point(6, 29);
			this.lblBipolar.Name = "lblBipolar";
			this.lblBipolar.Size = new System.Drawing.Size(42, 13);
			this.lblBipolar.TabIndex = 6;
			this.lblBipolar.Text = "Bipolar:";
			// 
			// statusBar
			// 
			this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
			this.statusBar.Location = new System.Drawing.Point(0, 509);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(1010, 22);
			this.statusBar.TabIndex = 9;
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(66, 17);
			this.statusLabel.Text = "statusLabel";
			// 
			// gbAmplifierSettings
			// 
			this.gbAmplifierSettings.Controls.Add(this.lblFrameLength);
			this.gbAmplifierSettings.Controls.Add(this.cbFrameLength);
			this.gbAmplifierSettings.Controls.Add(this.lblSampleRate);
			this.gbAmplifierSettings.Controls.Add(this.cbSampleRate);
			this.gbAmplifierSettings.Location = new System.Drawing.Point(3, 3);
			this.gbAmplifierSettings.Name = "gbAmplifierSettings";
			this.gbAmplifierSettings.Size = new System.Drawing.Size(247, 76);
			this.gbAmplifierSettings.TabIndex = 10;
			this.gbAmplifierSettings.TabStop = false;
			this.gbAmplifierSettings.Text = "Amplifier Settings";
			// 
			// lblFrameLength
			// 
			this.lblFrameLength.AutoSize = true;
			this.lblFrameLength.Location = new System.Drawing.Point(6, 52);
			this.lblFrameLength.Name = "lblFrameLength";
			this.lblFrameLength.Size = new System.Drawing.Size(75, 13);
			this.lblFrameLength.TabIndex = 11;
			this.lblFrameLength.Text = "Frame Length:";
			// 
			// cbFrameLength
			// 
			this.cbFrameLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFrameLength.FormattingEnabled = true;
			this.cbFrameLength.Location = new System.Drawing.Point(116, 49);
			this.cbFrameLength.Name = "cbFrameLength";
			this.cbFrameLength.Size = new System.Drawing.Size(125, 21);
			this.cbFrameLength.TabIndex = 10;
			this.cbFrameLength.SelectionChangeCommitted += new System.EventHandler(this.cbFrameLength_SelectionChangeCommitted);
			// 
			// lblSampleRate
			// 
			this.lblSampleRate.AutoSize = true;
			this.lblSampleRate.Location = new System.Drawing.Point(6, 25);
			this.lblSampleRate.Name = "lblSampleRate";
			this.lblSampleRate.Size = new System.Drawing.Size(93, 13);
			this.lblSampleRate.TabIndex = 1;
			this.lblSampleRate.Text = "Sample Rate [Hz]:";
			// 
			// cbSampleRate
			// 
			this.cbSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSampleRate.FormattingEnabled = true;
			this.cbSampleRate.Items.AddRange(new object[] {
            "32",
            "64",
            "128",
            "256",
            "512",
            "600",
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400"});
			this.cbSampleRate.Location = new System.Drawing.Point(116, 22);
			this.cbSampleRate.Name = "cbSampleRate";
			this.cbSampleRate.Size = new System.Drawing.Size(125, 21);
			this.cbSampleRate.TabIndex = 1;
			this.cbSampleRate.SelectedIndexChanged += new System.EventHandler(this.cbSampleRate_SelectedIndexChanged);
			// 
			// gbCommonGround
			// 
			this.gbCommonGround.Controls.Add(this.cbCommonGroundD);
			this.gbCommonGround.Controls.Add(this.cbCommonGroundC);
			this.gbCommonGround.Controls.Add(this.cbCommonGroundB);
			this.gbCommonGround.Controls.Add(this.cbCommonGroundA);
			this.gbCommonGround.Location = new System.Drawing.Point(504, 3);
			this.gbCommonGround.Name = "gbCommonGround";
			this.gbCommonGround.Size = new System.Drawing.Size(176, 76);
			this.gbCommonGround.TabIndex = 11;
			this.gbCommonGround.TabStop = false;
			this.gbCommonGround.Text = "Common Ground";
			// 
			// cbCommonGroundD
			// 
			this.cbCommonGroundD.AutoSize = true;
			this.cbCommonGroundD.Location = new System.Drawing.Point(95, 51);
			this.cbCommonGroundD.Name = "cbCommonGroundD";
			this.cbCommonGroundD.Size = new System.Drawing.Size(66, 17);
			this.cbCommonGroundD.TabIndex = 14;
			this.cbCommonGroundD.Text = "Group D";
			this.cbCommonGroundD.UseVisualStyleBackColor = true;
			this.cbCommonGroundD.CheckedChanged += new System.EventHandler(this.cbCommonGroundD_CheckedChanged);
			// 
			// cbCommonGroundC
			// 
			this.cbCommonGroundC.AutoSize = true;
			this.cbCommonGroundC.Location = new System.Drawing.Point(95, 24);
			this.cbCommonGroundC.Name = "cbCommonGroundC";
			this.cbCommonGroundC.Size = new System.Drawing.Size(65, 17);
			this.cbCommonGroundC.TabIndex = 13;
			this.cbCommonGroundC.Text = "Group C";
			this.cbCommonGroundC.UseVisualStyleBackColor = true;
			this.cbCommonGroundC.CheckedChanged += new System.EventHandler(this.cbCommonGroundC_CheckedChanged);
			// 
			// cbCommonGroundB
			// 
			this.cbCommonGroundB.AutoSize = true;
			this.cbCommonGroundB.Location = new System.Drawing.Point(9, 51);
			this.cbCommonGroundB.Name = "cbCommonGroundB";
			this.cbCommonGroundB.Size = new System.Drawing.Size(65, 17);
			this.cbCommonGroundB.TabIndex = 12;
			this.cbCommonGroundB.Text = "Group B";
			this.cbCommonGroundB.UseVisualStyleBackColor = true;
			this.cbCommonGroundB.CheckedChanged += new System.EventHandler(this.cbCommonGroundB_CheckedChanged);
			// 
			// cbCommonGroundA
			// 
			this.cbCommonGroundA.AutoSize = true;
			this.cbCommonGroundA.Location = new System.Drawing.Point(9, 24);
			this.cbCommonGroundA.Name = "cbCommonGroundA";
			this.cbCommonGroundA.Size = new System.Drawing.Size(65, 17);
			this.cbCommonGroundA.TabIndex = 11;
			this.cbCommonGroundA.Text = "Group A";
			this.cbCommonGroundA.UseVisualStyleBackColor = true;
			this.cbCommonGroundA.CheckedChanged += new System.EventHandler(this.cbCommonGroundA_CheckedChanged);
			// 
			// gbCommonReference
			// 
			this.gbCommonReference.Controls.Add(this.cbCommonReferenceD);
			this.gbCommonReference.Controls.Add(this.cbCommonReferenceC);
			this.gbCommonReference.Controls.Add(this.cbCommonReferenceB);
			this.gbCommonReference.Controls.Add(this.cbCommonReferenceA);
			this.gbCommonReference.Location = new System.Drawing.Point(686, 3);
			this.gbCommonReference.Name = "gbCommonReference";
			this.gbCommonReference.Size = new System.Drawing.Size(176, 76);
			this.gbCommonReference.TabIndex = 12;
			this.gbCommonReference.TabStop = false;
			this.gbCommonReference.Text = "Common Reference";
			// 
			// cbCommonReferenceD
			// 
			this.cbCommonReferenceD.AutoSize = true;
			this.cbCommonReferenceD.Location = new System.Drawing.Point(95, 51);
			this.cbCommonReferenceD.Name = "cbCommonReferenceD";
			this.cbCommonReferenceD.Size = new System.Drawing.Size(66, 17);
			this.cbCommonReferenceD.TabIndex = 18;
			this.cbCommonReferenceD.Text = "Group D";
			this.cbCommonReferenceD.UseVisualStyleBackColor = true;
			this.cbCommonReferenceD.CheckedChanged += new System.EventHandler(this.cbCommonReferenceD_CheckedChanged);
			// 
			// cbCommonReferenceC
			// 
			this.cbCommonReferenceC.AutoSize = true;
			this.cbCommonReferenceC.Location = new System.Drawing.Point(95, 24);
			this.cbCommonReferenceC.Name = "cbCommonReferenceC";
			this.cbCommonReferenceC.Size = new System.Drawing.Size(65, 17);
			this.cbCommonReferenceC.TabIndex = 17;
			this.cbCommonReferenceC.Text = "Group C";
			this.cbCommonReferenceC.UseVisualStyleBackColor = true;
			this.cbCommonReferenceC.CheckedChanged += new System.EventHandler(this.cbCommonReferenceC_CheckedChanged);
			// 
			// cbCommonReferenceB
			// 
			this.cbCommonReferenceB.AutoSize = true;
			this.cbCommonReferenceB.Location = new System.Drawing.Point(9, 51);
			this.cbCommonReferenceB.Name = "cbCommonReferenceB";
			this.cbCommonReferenceB.Size = new System.Drawing.Size(65, 17);
			this.cbCommonReferenceB.TabIndex = 16;
			this.cbCommonReferenceB.Text = "Group B";
			this.cbCommonReferenceB.UseVisualStyleBackColor = true;
			this.cbCommonReferenceB.CheckedChanged += new System.EventHandler(this.cbCommonReferenceB_CheckedChanged);
			// 
			// cbCommonReferenceA
			// 
			this.cbCommonReferenceA.AutoSize = true;
			this.cbCommonReferenceA.Location = new System.Drawing.Point(9, 24);
			this.cbCommonReferenceA.Name = "cbCommonReferenceA";
			this.cbCommonReferenceA.Size = new System.Drawing.Size(65, 17);
			this.cbCommonReferenceA.TabIndex = 15;
			this.cbCommonReferenceA.Text = "Group A";
			this.cbCommonReferenceA.UseVisualStyleBackColor = true;
			this.cbCommonReferenceA.CheckedChanged += new System.EventHandler(this.cbCommonReferenceA_CheckedChanged);
			// 
			// GUsbAmpConfigurationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbCommonReference);
			this.Controls.Add(this.gbCommonGround);
			this.Controls.Add(this.gbAmplifierSettings);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.gbChannelSettings);
			this.Controls.Add(this.gbOptions);
			this.Controls.Add(this.gbTestMode);
			this.Controls.Add(this.lvChannelSettings);
			this.DoubleBuffered = true;
			this.Name = "GUsbAmpConfigurationControl";
			this.Size = new System.Drawing.Size(1010, 531);
			this.gbTestMode.ResumeLayout(false);
			this.gbTestMode.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAmplitude)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).EndInit();
			this.gbOptions.ResumeLayout(false);
			this.gbOptions.PerformLayout();
			this.gbChannelSettings.ResumeLayout(false);
			this.gbChannelSettings.PerformLayout();
			this.statusBar.ResumeLayout(false);
			this.statusBar.PerformLayout();
			this.gbAmplifierSettings.ResumeLayout(false);
			this.gbAmplifierSettings.PerformLayout();
			this.gbCommonGround.ResumeLayout(false);
			this.gbCommonGround.PerformLayout();
			this.gbCommonReference.ResumeLayout(false);
			this.gbCommonReference.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ColumnHeader channelHeader;
		private System.Windows.Forms.ColumnHeader acquireHeader;
		private System.Windows.Forms.ColumnHeader bipolarHeader;
		private System.Windows.Forms.ColumnHeader bandpassHeader;
		private System.Windows.Forms.ColumnHeader notchHeader;
		private System.Windows.Forms.GroupBox gbTestMode;
		private System.Windows.Forms.Label lblWaveShape;
		private System.Windows.Forms.ComboBox cbWaveShape;
		private System.Windows.Forms.Label lblAmplitude;
		private System.Windows.Forms.NumericUpDown nudAmplitude;
		private System.Windows.Forms.Label lblOffset;
		private System.Windows.Forms.NumericUpDown nudOffset;
		private System.Windows.Forms.CheckBox cbTestsignal;
		private System.Windows.Forms.NumericUpDown nudFrequency;
		private System.Windows.Forms.Label lblFrequency;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.CheckBox cbTrigger;
		private System.Windows.Forms.CheckBox cbShortcut;
		private System.Windows.Forms.CheckBox cbCounter;
		private System.Windows.Forms.CheckBox cbMaster;
		private System.Windows.Forms.GroupBox gbChannelSettings;
		private System.Windows.Forms.ComboBox cbBipolar;
		private System.Windows.Forms.Button btnApplyNotch;
		private System.Windows.Forms.Button btnApplyBandpass;
		private System.Windows.Forms.Button btnApplyBipolar;
		private System.Windows.Forms.ComboBox cbNotch;
		private System.Windows.Forms.ComboBox cbBandpass;
		private System.Windows.Forms.Label lblNotch;
		private System.Windows.Forms.Label lblBandpass;
		private System.Windows.Forms.Label lblBipolar;
		private System.Windows.Forms.StatusStrip statusBar;
		private System.Windows.Forms.GroupBox gbAmplifierSettings;
		private System.Windows.Forms.Label lblSampleRate;
		private System.Windows.Forms.GroupBox gbCommonGround;
		private System.Windows.Forms.CheckBox cbCommonGroundB;
		private System.Windows.Forms.CheckBox cbCommonGroundA;
		private System.Windows.Forms.GroupBox gbCommonReference;
		private System.Windows.Forms.CheckBox cbCommonGroundD;
		private System.Windows.Forms.CheckBox cbCommonGroundC;
		private System.Windows.Forms.CheckBox cbCommonReferenceD;
		private System.Windows.Forms.CheckBox cbCommonReferenceC;
		private System.Windows.Forms.CheckBox cbCommonReferenceB;
		private System.Windows.Forms.CheckBox cbCommonReferenceA;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;

		protected Bravofen.CheckBoxColumnListView lvChannelSettings;
		protected System.Windows.Forms.ComboBox cbSampleRate;
		private System.Windows.Forms.Label lblFrameLength;
		private System.Windows.Forms.ComboBox cbFrameLength;
	}
}
