using System.Windows.Forms;
namespace Bravofen.Devices.GNautilus
{
    partial class GNautilusConfigurationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cbNetworkChannel = new System.Windows.Forms.ComboBox();
            this.lblNetworkChannel = new System.Windows.Forms.Label();
            this.chbCAR = new System.Windows.Forms.CheckBox();
            this.chbNoiseReduction = new System.Windows.Forms.CheckBox();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.cbInputRange = new System.Windows.Forms.ComboBox();
            this.btnApplyInputRange = new System.Windows.Forms.Button();
            this.cbInputSignal = new System.Windows.Forms.ComboBox();
            this.gbChannelSettings = new System.Windows.Forms.GroupBox();
            this.btnApplyUseForNoiseReduction = new System.Windows.Forms.Button();
            this.cbUseForNoiseReduction = new System.Windows.Forms.ComboBox();
            this.lblUseForNoiseReduction = new System.Windows.Forms.Label();
            this.btnApplyCAR = new System.Windows.Forms.Button();
            this.cbCAR = new System.Windows.Forms.ComboBox();
            this.lblCAR = new System.Windows.Forms.Label();
            this.cbBipolar = new System.Windows.Forms.ComboBox();
            this.btnApplyNotch = new System.Windows.Forms.Button();
            this.btnApplyBandpass = new System.Windows.Forms.Button();
            this.btnApplyBipolar = new System.Windows.Forms.Button();
            this.cbNotch = new System.Windows.Forms.ComboBox();
            this.cbBandpass = new System.Windows.Forms.ComboBox();
            this.lblNotch = new System.Windows.Forms.Label();
            this.lblBandpass = new System.Windows.Forms.Label();
            this.lblBipolar = new System.Windows.Forms.Label();
            this.lblInputRange = new System.Windows.Forms.Label();
            this.lblInputSignal = new System.Windows.Forms.Label();
            this.gbAdditionalSettings = new System.Windows.Forms.GroupBox();
            this.cbSampleRate = new System.Windows.Forms.ComboBox();
            this.cbFrameLength = new System.Windows.Forms.ComboBox();
            this.lblFrameLength = new System.Windows.Forms.Label();
            this.chbDigitalIOs = new System.Windows.Forms.CheckBox();
            this.lblSampleRate = new System.Windows.Forms.Label();
            this.chbValidFlag = new System.Windows.Forms.CheckBox();
            this.chbSOC = new System.Windows.Forms.CheckBox();
            this.chbLinkQuality = new System.Windows.Forms.CheckBox();
            this.chbCounter = new System.Windows.Forms.CheckBox();
            this.chbAccelerationData = new System.Windows.Forms.CheckBox();
            this.lvChannelSettings = new Bravofen.CheckBoxColumnListView();
            this.numberHeader = new System.Windows.Forms.ColumnHeader();
            this.channelHeader = new System.Windows.Forms.ColumnHeader();
            this.acquisitionHeader = new System.Windows.Forms.ColumnHeader();
            this.sensitivityHeader = new System.Windows.Forms.ColumnHeader();
            this.bipolarHeader = new System.Windows.Forms.ColumnHeader();
            this.bandpassHeader = new System.Windows.Forms.ColumnHeader();
            this.notchHeader = new System.Windows.Forms.ColumnHeader();
            this.carHeader = new System.Windows.Forms.ColumnHeader();
            this.noiseReductionHeader = new System.Windows.Forms.ColumnHeader();
            this.statusBar.SuspendLayout();
            this.gbChannelSettings.SuspendLayout();
            this.gbAdditionalSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbNetworkChannel
            // 
            this.cbNetworkChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNetworkChannel.FormattingEnabled = true;
            this.cbNetworkChannel.Items.AddRange(new object[] {
            "auto"});
            this.cbNetworkChannel.Location = new System.Drawing.Point(959, 33);
            this.cbNetworkChannel.Name = "cbNetworkChannel";
            this.cbNetworkChannel.Size = new System.Drawing.Size(129, 21);
            this.cbNetworkChannel.TabIndex = 30;
            this.cbNetworkChannel.SelectionChangeCommitted += new System.EventHandler(this.cbNetworkChannel_SelectionChangeCommitted);
            // 
            // lblNetworkChannel
            // 
            this.lblNetworkChannel.AutoSize = true;
            this.lblNetworkChannel.Location = new System.Drawing.Point(956, 17);
            this.lblNetworkChannel.Name = "lblNetworkChannel";
            this.lblNetworkChannel.Size = new System.Drawing.Size(92, 13);
            this.lblNetworkChannel.TabIndex = 27;
            this.lblNetworkChannel.Text = "Network Channel:";
            // 
            // chbCAR
            // 
            this.chbCAR.AutoSize = true;
            this.chbCAR.Location = new System.Drawing.Point(15, 35);
            this.chbCAR.Name = "chbCAR";
            this.chbCAR.Size = new System.Drawing.Size(48, 17);
            this.chbCAR.TabIndex = 4;
            this.chbCAR.Text = "CAR";
            this.chbCAR.UseVisualStyleBackColor = true;
            this.chbCAR.CheckedChanged += new System.EventHandler(this.chbCAR_CheckedChanged);
            // 
            // chbNoiseReduction
            // 
            this.chbNoiseReduction.AutoSize = true;
            this.chbNoiseReduction.Location = new System.Drawing.Point(15, 19);
            this.chbNoiseReduction.Name = "chbNoiseReduction";
            this.chbNoiseReduction.Size = new System.Drawing.Size(105, 17);
            this.chbNoiseReduction.TabIndex = 3;
            this.chbNoiseReduction.Text = "Noise Reduction";
            this.chbNoiseReduction.UseVisualStyleBackColor = true;
            this.chbNoiseReduction.CheckedChanged += new System.EventHandler(this.chbNoiseReduction_CheckedChanged);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(66, 17);
            this.statusLabel.Text = "statusLabel";
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusBar.Location = new System.Drawing.Point(0, 591);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(1130, 22);
            this.statusBar.TabIndex = 21;
            // 
            // cbInputRange
            // 
            this.cbInputRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInputRange.FormattingEnabled = true;
            this.cbInputRange.Location = new System.Drawing.Point(10, 45);
            this.cbInputRange.Name = "cbInputRange";
            this.cbInputRange.Size = new System.Drawing.Size(162, 21);
            this.cbInputRange.TabIndex = 11;
            this.cbInputRange.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbInputRange_Format);
            // 
            // btnApplyInputRange
            // 
            this.btnApplyInputRange.Location = new System.Drawing.Point(10, 72);
            this.btnApplyInputRange.Name = "btnApplyInputRange";
            this.btnApplyInputRange.Size = new System.Drawing.Size(162, 21);
            this.btnApplyInputRange.TabIndex = 12;
            this.btnApplyInputRange.Text = "Apply to highlighted -->";
            this.btnApplyInputRange.UseVisualStyleBackColor = true;
            this.btnApplyInputRange.Click += new System.EventHandler(this.btnApplyInputRange_Click);
            // 
            // cbInputSignal
            // 
            this.cbInputSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInputSignal.FormattingEnabled = true;
            this.cbInputSignal.Location = new System.Drawing.Point(671, 33);
            this.cbInputSignal.Name = "cbInputSignal";
            this.cbInputSignal.Size = new System.Drawing.Size(129, 21);
            this.cbInputSignal.TabIndex = 13;
            this.cbInputSignal.SelectedIndexChanged += new System.EventHandler(this.cbInputSignal_SelectionChangeCommitted);
            // 
            // gbChannelSettings
            // 
            this.gbChannelSettings.Controls.Add(this.btnApplyUseForNoiseReduction);
            this.gbChannelSettings.Controls.Add(this.cbUseForNoiseReduction);
            this.gbChannelSettings.Controls.Add(this.lblUseForNoiseReduction);
            this.gbChannelSettings.Controls.Add(this.btnApplyCAR);
            this.gbChannelSettings.Controls.Add(this.cbCAR);
            this.gbChannelSettings.Controls.Add(this.lblCAR);
            this.gbChannelSettings.Controls.Add(this.cbBipolar);
            this.gbChannelSettings.Controls.Add(this.btnApplyNotch);
            this.gbChannelSettings.Controls.Add(this.btnApplyBandpass);
            this.gbChannelSettings.Controls.Add(this.btnApplyBipolar);
            this.gbChannelSettings.Controls.Add(this.cbNotch);
            this.gbChannelSettings.Controls.Add(this.cbBandpass);
            this.gbChannelSettings.Controls.Add(this.lblNotch);
            this.gbChannelSettings.Controls.Add(this.lblBandpass);
            this.gbChannelSettings.Controls.Add(this.lblBipolar);
            this.gbChannelSettings.Controls.Add(this.cbInputRange);
            this.gbChannelSettings.Controls.Add(this.btnApplyInputRange);
            this.gbChannelSettings.Controls.Add(this.lblInputRange);
            this.gbChannelSettings.Location = new System.Drawing.Point(3, 74);
            this.gbChannelSettings.Name = "gbChannelSettings";
            this.gbChannelSettings.Size = new System.Drawing.Size(182, 514);
            this.gbChannelSettings.TabIndex = 18;
            this.gbChannelSettings.TabStop = false;
            this.gbChannelSettings.Text = "Channel Settings";
            // 
            // btnApplyUseForNoiseReduction
            // 
            this.btnApplyUseForNoiseReduction.Location = new System.Drawing.Point(10, 482);
            this.btnApplyUseForNoiseReduction.Name = "btnApplyUseForNoiseReduction";
            this.btnApplyUseForNoiseReduction.Size = new System.Drawing.Size(162, 21);
            this.btnApplyUseForNoiseReduction.TabIndex = 32;
            this.btnApplyUseForNoiseReduction.Text = "Apply to highlighted -->";
            this.btnApplyUseForNoiseReduction.UseVisualStyleBackColor = true;
            this.btnApplyUseForNoiseReduction.Click += new System.EventHandler(this.btnApplyUseForNoiseReduction_Click);
            // 
            // cbUseForNoiseReduction
            // 
            this.cbUseForNoiseReduction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUseForNoiseReduction.FormattingEnabled = true;
            this.cbUseForNoiseReduction.Location = new System.Drawing.Point(10, 455);
            this.cbUseForNoiseReduction.Name = "cbUseForNoiseReduction";
            this.cbUseForNoiseReduction.Size = new System.Drawing.Size(162, 21);
            this.cbUseForNoiseReduction.TabIndex = 31;
            // 
            // lblUseForNoiseReduction
            // 
            this.lblUseForNoiseReduction.AutoSize = true;
            this.lblUseForNoiseReduction.Location = new System.Drawing.Point(7, 439);
            this.lblUseForNoiseReduction.Name = "lblUseForNoiseReduction";
            this.lblUseForNoiseReduction.Size = new System.Drawing.Size(126, 13);
            this.lblUseForNoiseReduction.TabIndex = 30;
            this.lblUseForNoiseReduction.Text = "Use for Noise Reduction:";
            // 
            // btnApplyCAR
            // 
            this.btnApplyCAR.Location = new System.Drawing.Point(10, 400);
            this.btnApplyCAR.Name = "btnApplyCAR";
            this.btnApplyCAR.Size = new System.Drawing.Size(162, 21);
            this.btnApplyCAR.TabIndex = 29;
            this.btnApplyCAR.Text = "Apply to highlighted -->";
            this.btnApplyCAR.UseVisualStyleBackColor = true;
            this.btnApplyCAR.Click += new System.EventHandler(this.btnApplyCAR_Click);
            // 
            // cbCAR
            // 
            this.cbCAR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCAR.FormattingEnabled = true;
            this.cbCAR.Location = new System.Drawing.Point(10, 373);
            this.cbCAR.Name = "cbCAR";
            this.cbCAR.Size = new System.Drawing.Size(162, 21);
            this.cbCAR.TabIndex = 28;
            // 
            // lblCAR
            // 
            this.lblCAR.AutoSize = true;
            this.lblCAR.Location = new System.Drawing.Point(7, 357);
            this.lblCAR.Name = "lblCAR";
            this.lblCAR.Size = new System.Drawing.Size(32, 13);
            this.lblCAR.TabIndex = 27;
            this.lblCAR.Text = "CAR:";
            // 
            // cbBipolar
            // 
            this.cbBipolar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBipolar.FormattingEnabled = true;
            this.cbBipolar.Location = new System.Drawing.Point(10, 127);
            this.cbBipolar.Name = "cbBipolar";
            this.cbBipolar.Size = new System.Drawing.Size(162, 21);
            this.cbBipolar.TabIndex = 21;
            // 
            // btnApplyNotch
            // 
            this.btnApplyNotch.Location = new System.Drawing.Point(10, 318);
            this.btnApplyNotch.Name = "btnApplyNotch";
            this.btnApplyNotch.Size = new System.Drawing.Size(162, 21);
            this.btnApplyNotch.TabIndex = 26;
            this.btnApplyNotch.Text = "Apply to highlighted -->";
            this.btnApplyNotch.UseVisualStyleBackColor = true;
            this.btnApplyNotch.Click += new System.EventHandler(this.btnApplyNotch_Click);
            // 
            // btnApplyBandpass
            // 
            this.btnApplyBandpass.Location = new System.Drawing.Point(10, 236);
            this.btnApplyBandpass.Name = "btnApplyBandpass";
            this.btnApplyBandpass.Size = new System.Drawing.Size(162, 21);
            this.btnApplyBandpass.TabIndex = 24;
            this.btnApplyBandpass.Text = "Apply to highlighted -->";
            this.btnApplyBandpass.UseVisualStyleBackColor = true;
            this.btnApplyBandpass.Click += new System.EventHandler(this.btnApplyBandpass_Click);
            // 
            // btnApplyBipolar
            // 
            this.btnApplyBipolar.Location = new System.Drawing.Point(10, 154);
            this.btnApplyBipolar.Name = "btnApplyBipolar";
            this.btnApplyBipolar.Size = new System.Drawing.Size(162, 21);
            this.btnApplyBipolar.TabIndex = 22;
            this.btnApplyBipolar.Text = "Apply to highlighted -->";
            this.btnApplyBipolar.UseVisualStyleBackColor = true;
            this.btnApplyBipolar.Click += new System.EventHandler(this.btnApplyBipolar_Click);
            // 
            // cbNotch
            // 
            this.cbNotch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNotch.DropDownWidth = 275;
            this.cbNotch.FormattingEnabled = true;
            this.cbNotch.Location = new System.Drawing.Point(10, 291);
            this.cbNotch.Name = "cbNotch";
            this.cbNotch.Size = new System.Drawing.Size(162, 21);
            this.cbNotch.TabIndex = 25;
            // 
            // cbBandpass
            // 
            this.cbBandpass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBandpass.DropDownWidth = 275;
            this.cbBandpass.FormattingEnabled = true;
            this.cbBandpass.Location = new System.Drawing.Point(10, 209);
            this.cbBandpass.Name = "cbBandpass";
            this.cbBandpass.Size = new System.Drawing.Size(162, 21);
            this.cbBandpass.TabIndex = 23;
            // 
            // lblNotch
            // 
            this.lblNotch.AutoSize = true;
            this.lblNotch.Location = new System.Drawing.Point(7, 275);
            this.lblNotch.Name = "lblNotch";
            this.lblNotch.Size = new System.Drawing.Size(39, 13);
            this.lblNotch.TabIndex = 20;
            this.lblNotch.Text = "Notch:";
            // 
            // lblBandpass
            // 
            this.lblBandpass.AutoSize = true;
            this.lblBandpass.Location = new System.Drawing.Point(7, 193);
            this.lblBandpass.Name = "lblBandpass";
            this.lblBandpass.Size = new System.Drawing.Size(57, 13);
            this.lblBandpass.TabIndex = 19;
            this.lblBandpass.Text = "Bandpass:";
            // 
            // lblBipolar
            // 
            this.lblBipolar.AutoSize = true;
            this.lblBipolar.Location = new System.Drawing.Point(7, 111);
            this.lblBipolar.Name = "lblBipolar";
            this.lblBipolar.Size = new System.Drawing.Size(42, 13);
            this.lblBipolar.TabIndex = 18;
            this.lblBipolar.Text = "Bipolar:";
            // 
            // lblInputRange
            // 
            this.lblInputRange.AutoSize = true;
            this.lblInputRange.Location = new System.Drawing.Point(7, 29);
            this.lblInputRange.Name = "lblInputRange";
            this.lblInputRange.Size = new System.Drawing.Size(128, 13);
            this.lblInputRange.TabIndex = 6;
            this.lblInputRange.Text = "Input Range (Resolution):";
            // 
            // lblInputSignal
            // 
            this.lblInputSignal.AutoSize = true;
            this.lblInputSignal.Location = new System.Drawing.Point(668, 17);
            this.lblInputSignal.Name = "lblInputSignal";
            this.lblInputSignal.Size = new System.Drawing.Size(71, 13);
            this.lblInputSignal.TabIndex = 7;
            this.lblInputSignal.Text = "Input Source:";
            // 
            // gbAdditionalSettings
            // 
            this.gbAdditionalSettings.Controls.Add(this.cbSampleRate);
            this.gbAdditionalSettings.Controls.Add(this.cbFrameLength);
            this.gbAdditionalSettings.Controls.Add(this.lblFrameLength);
            this.gbAdditionalSettings.Controls.Add(this.chbDigitalIOs);
            this.gbAdditionalSettings.Controls.Add(this.lblSampleRate);
            this.gbAdditionalSettings.Controls.Add(this.chbValidFlag);
            this.gbAdditionalSettings.Controls.Add(this.chbSOC);
            this.gbAdditionalSettings.Controls.Add(this.chbLinkQuality);
            this.gbAdditionalSettings.Controls.Add(this.chbCounter);
            this.gbAdditionalSettings.Controls.Add(this.cbNetworkChannel);
            this.gbAdditionalSettings.Controls.Add(this.lblNetworkChannel);
            this.gbAdditionalSettings.Controls.Add(this.chbAccelerationData);
            this.gbAdditionalSettings.Controls.Add(this.chbNoiseReduction);
            this.gbAdditionalSettings.Controls.Add(this.chbCAR);
            this.gbAdditionalSettings.Controls.Add(this.cbInputSignal);
            this.gbAdditionalSettings.Controls.Add(this.lblInputSignal);
            this.gbAdditionalSettings.Location = new System.Drawing.Point(3, 3);
            this.gbAdditionalSettings.Name = "gbAdditionalSettings";
            this.gbAdditionalSettings.Size = new System.Drawing.Size(1094, 65);
            this.gbAdditionalSettings.TabIndex = 24;
            this.gbAdditionalSettings.TabStop = false;
            this.gbAdditionalSettings.Text = "Amplifier Settings";
            // 
            // cbSampleRate
            // 
            this.cbSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSampleRate.FormatString = "0 Hz";
            this.cbSampleRate.FormattingEnabled = true;
            this.cbSampleRate.Location = new System.Drawing.Point(815, 33);
            this.cbSampleRate.Name = "cbSampleRate";
            this.cbSampleRate.Size = new System.Drawing.Size(129, 21);
            this.cbSampleRate.TabIndex = 10;
            this.cbSampleRate.SelectedIndexChanged += new System.EventHandler(this.cbSampleRate_SelectedIndexChanged);
            // 
            // cbFrameLength
            // 
            this.cbFrameLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrameLength.FormattingEnabled = true;
            this.cbFrameLength.Items.AddRange(new object[] {
            "auto"});
            this.cbFrameLength.Location = new System.Drawing.Point(527, 33);
            this.cbFrameLength.Name = "cbFrameLength";
            this.cbFrameLength.Size = new System.Drawing.Size(129, 21);
            this.cbFrameLength.TabIndex = 35;
            this.cbFrameLength.SelectionChangeCommitted += new System.EventHandler(this.cbFrameLength_SelectionChangeCommitted);
            // 
            // lblFrameLength
            // 
            this.lblFrameLength.AutoSize = true;
            this.lblFrameLength.Location = new System.Drawing.Point(524, 17);
            this.lblFrameLength.Name = "lblFrameLength";
            this.lblFrameLength.Size = new System.Drawing.Size(75, 13);
            this.lblFrameLength.TabIndex = 34;
            this.lblFrameLength.Text = "Frame Length:";
            // 
            // chbDigitalIOs
            // 
            this.chbDigitalIOs.AutoSize = true;
            this.chbDigitalIOs.Location = new System.Drawing.Point(372, 19);
            this.chbDigitalIOs.Name = "chbDigitalIOs";
            this.chbDigitalIOs.Size = new System.Drawing.Size(87, 17);
            this.chbDigitalIOs.TabIndex = 31;
            this.chbDigitalIOs.Text = "Digital Inputs";
            this.chbDigitalIOs.UseVisualStyleBackColor = true;
            this.chbDigitalIOs.CheckedChanged += new System.EventHandler(this.chbDigitalIOs_CheckedChanged);
            // 
            // lblSampleRate
            // 
            this.lblSampleRate.AutoSize = true;
            this.lblSampleRate.Location = new System.Drawing.Point(812, 17);
            this.lblSampleRate.Name = "lblSampleRate";
            this.lblSampleRate.Size = new System.Drawing.Size(71, 13);
            this.lblSampleRate.TabIndex = 11;
            this.lblSampleRate.Text = "Sample Rate:";
            // 
            // chbValidFlag
            // 
            this.chbValidFlag.AutoSize = true;
            this.chbValidFlag.Location = new System.Drawing.Point(372, 35);
            this.chbValidFlag.Name = "chbValidFlag";
            this.chbValidFlag.Size = new System.Drawing.Size(116, 17);
            this.chbValidFlag.TabIndex = 9;
            this.chbValidFlag.Text = "Validation Indicator";
            this.chbValidFlag.UseVisualStyleBackColor = true;
            this.chbValidFlag.CheckedChanged += new System.EventHandler(this.chbValidFlag_CheckedChanged);
            // 
            // chbSOC
            // 
            this.chbSOC.AutoSize = true;
            this.chbSOC.Location = new System.Drawing.Point(253, 35);
            this.chbSOC.Name = "chbSOC";
            this.chbSOC.Size = new System.Drawing.Size(88, 17);
            this.chbSOC.TabIndex = 8;
            this.chbSOC.Text = "Battery Level";
            this.chbSOC.UseVisualStyleBackColor = true;
            this.chbSOC.CheckedChanged += new System.EventHandler(this.chbSOC_CheckedChanged);
            // 
            // chbLinkQuality
            // 
            this.chbLinkQuality.AutoSize = true;
            this.chbLinkQuality.Location = new System.Drawing.Point(253, 19);
            this.chbLinkQuality.Name = "chbLinkQuality";
            this.chbLinkQuality.Size = new System.Drawing.Size(81, 17);
            this.chbLinkQuality.TabIndex = 7;
            this.chbLinkQuality.Text = "Link Quality";
            this.chbLinkQuality.UseVisualStyleBackColor = true;
            this.chbLinkQuality.CheckedChanged += new System.EventHandler(this.chbLinkQuality_CheckedChanged);
            // 
            // chbCounter
            // 
            this.chbCounter.AutoSize = true;
            this.chbCounter.Location = new System.Drawing.Point(134, 35);
            this.chbCounter.Name = "chbCounter";
            this.chbCounter.Size = new System.Drawing.Size(63, 17);
            this.chbCounter.TabIndex = 6;
            this.chbCounter.Text = "Counter";
            this.chbCounter.UseVisualStyleBackColor = true;
            this.chbCounter.CheckedChanged += new System.EventHandler(this.chbCounter_CheckedChanged);
            // 
            // chbAccelerationData
            // 
            this.chbAccelerationData.AutoSize = true;
            this.chbAccelerationData.Location = new System.Drawing.Point(134, 19);
            this.chbAccelerationData.Name = "chbAccelerationData";
            this.chbAccelerationData.Size = new System.Drawing.Size(111, 17);
            this.chbAccelerationData.TabIndex = 5;
            this.chbAccelerationData.Text = "Acceleration Data";
            this.chbAccelerationData.UseVisualStyleBackColor = true;
            this.chbAccelerationData.CheckedChanged += new System.EventHandler(this.chbAccelerationData_CheckedChanged);
            // 
            // lvChannelSettings
            // 
            this.lvChannelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvChannelSettings.CheckBoxes = true;
            this.lvChannelSettings.CheckBoxesColumnIndex = 2;
            this.lvChannelSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.numberHeader,
            this.channelHeader,
            this.acquisitionHeader,
            this.sensitivityHeader,
            this.bipolarHeader,
            this.bandpassHeader,
            this.notchHeader,
            this.carHeader,
            this.noiseReductionHeader});
            this.lvChannelSettings.FullRowSelect = true;
            this.lvChannelSettings.GridLines = true;
            this.lvChannelSettings.HideSelection = false;
            this.lvChannelSettings.Location = new System.Drawing.Point(191, 74);
            this.lvChannelSettings.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.lvChannelSettings.Name = "lvChannelSettings";
            this.lvChannelSettings.OwnerDraw = true;
            this.lvChannelSettings.ReadOnly = false;
            this.lvChannelSettings.SelectionHighlightingBackgroundColor = System.Drawing.Color.Orange;
            this.lvChannelSettings.SelectionHighlightingForegroundColor = System.Drawing.SystemColors.WindowText;
            this.lvChannelSettings.Size = new System.Drawing.Size(936, 511);
            this.lvChannelSettings.TabIndex = 23;
            this.lvChannelSettings.UseCompatibleStateImageBehavior = false;
            this.lvChannelSettings.View = System.Windows.Forms.View.Details;
            this.lvChannelSettings.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvChannelSettings_ItemChecked);
            // 
            // numberHeader
            // 
            this.numberHeader.Text = "";
            this.numberHeader.Width = 40;
            // 
            // channelHeader
            // 
            this.channelHeader.Text = "Channel";
            this.channelHeader.Width = 55;
            // 
            // acquisitionHeader
            // 
            this.acquisitionHeader.Text = "Acquire";
            this.acquisitionHeader.Width = 48;
            // 
            // sensitivityHeader
            // 
            this.sensitivityHeader.Text = "Input Range";
            this.sensitivityHeader.Width = 80;
            // 
            // bipolarHeader
            // 
            this.bipolarHeader.Text = "Bipolar Channel";
            this.bipolarHeader.Width = 90;
            // 
            // bandpassHeader
            // 
            this.bandpassHeader.Text = "Bandpass Filter";
            this.bandpassHeader.Width = 230;
            // 
            // notchHeader
            // 
            this.notchHeader.Text = "Notch Filter";
            this.notchHeader.Width = 230;
            // 
            // carHeader
            // 
            this.carHeader.Text = "CAR";
            this.carHeader.Width = 50;
            // 
            // noiseReductionHeader
            // 
            this.noiseReductionHeader.Text = "Noise Reduction";
            this.noiseReductionHeader.Width = 95;
            // 
            // GNautilusConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbAdditionalSettings);
            this.Controls.Add(this.lvChannelSettings);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.gbChannelSettings);
            this.Name = "GNautilusConfigurationControl";
            this.Size = new System.Drawing.Size(1130, 613);
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.gbChannelSettings.ResumeLayout(false);
            this.gbChannelSettings.PerformLayout();
            this.gbAdditionalSettings.ResumeLayout(false);
            this.gbAdditionalSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code
        #region Controls
        private CheckBoxColumnListView lvChannelSettings;
        private ColumnHeader channelHeader;
        private ColumnHeader sensitivityHeader;
        private CheckBox chbNoiseReduction;
        private ToolStripStatusLabel statusLabel;
        private StatusStrip statusBar;
        private ComboBox cbInputRange;
        private Button btnApplyInputRange;
        private ComboBox cbInputSignal;
        private GroupBox gbChannelSettings;
        private Label lblInputSignal;
        private Label lblInputRange;
        private ComboBox cbBipolar;
        private Button btnApplyNotch;
        private Button btnApplyBandpass;
        private Button btnApplyBipolar;
        private ComboBox cbNotch;
        private ComboBox cbBandpass;
        private Label lblNotch;
        private Label lblBandpass;
        private Label lblBipolar;
        private ColumnHeader bipolarHeader;
        private ColumnHeader bandpassHeader;
        private ColumnHeader notchHeader;
        private CheckBox chbCAR;
        private ComboBox cbNetworkChannel;
        private Label lblNetworkChannel;
        private ColumnHeader acquisitionHeader;
        private GroupBox gbAdditionalSettings;
        private CheckBox chbValidFlag;
        private CheckBox chbSOC;
        private CheckBox chbLinkQuality;
        private CheckBox chbCounter;
        private CheckBox chbAccelerationData;
        private Label lblSampleRate;
        private ComboBox cbSampleRate;
        private ColumnHeader carHeader;
        private Button btnApplyCAR;
        private ComboBox cbCAR;
        private Label lblCAR;
        private Button btnApplyUseForNoiseReduction;
        private ComboBox cbUseForNoiseReduction;
        private Label lblUseForNoiseReduction;
        private ColumnHeader noiseReductionHeader;
        private CheckBox chbDigitalIOs;
        private ComboBox cbFrameLength;
        private Label lblFrameLength;
        private ColumnHeader numberHeader;
        #endregion Controls
    }
}
