/*
 * Builds a fixed dialog of amplifier settings: labelled combo boxes, a nested channel group with
 * two check boxes, and Cancel, Apply and OK buttons. The constructor runs InitializeComponent,
 * which creates, places and nests every control. The event handlers it attaches have empty bodies.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace DAQSimulator
{
	public class LayoutTester : Form
	{
		private GroupBox AmplifierSettingsGroupBox;

		private ComboBox SampleRateComboBox;

		private Label SampleRateLabel;

		private GroupBox ChannelSelectionGroupBox;

		private CheckBox checkBox4;

		private CheckBox checkBox3;

		private Button CancelButton;

		private Button ApplyToAllButton;

		private Button OkButton;

		private Label SignalFrequencyLabel;

		private ComboBox DcOffsetComboBox;

		private ComboBox AmplitudeComboBox;

		private ComboBox SignalFrequencyComboBox;

		private Label DcOffsetLabel;

		private ComboBox TimerIntervalComboBox;

		private Label TimerIntervalLabel;

		private Label AmplitudeLabel;

		private System.ComponentModel.Container components;

		public LayoutTester()
			: base()
		{
			// Stays false if InitializeComponent throws, so the finally block disposes the partly
			// built form before the exception propagates.
			bool initialized = false;

			try
			{
				this.InitializeComponent();
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeComponents()
		{
			System.ComponentModel.Container container = this.components;
			// Disposal is skipped when no container was assigned.
			if (container != null)
			{
				container.Dispose();
			}
		}

		private void InitializeComponent()
		{
			this.AmplifierSettingsGroupBox = new GroupBox();
			this.TimerIntervalComboBox = new ComboBox();
			this.TimerIntervalLabel = new Label();
			this.DcOffsetComboBox = new ComboBox();
			this.AmplitudeComboBox = new ComboBox();
			this.SignalFrequencyComboBox = new ComboBox();
			this.DcOffsetLabel = new Label();
			this.AmplitudeLabel = new Label();
			this.SignalFrequencyLabel = new Label();
			this.ChannelSelectionGroupBox = new GroupBox();
			this.checkBox4 = new CheckBox();
			this.checkBox3 = new CheckBox();
			this.SampleRateComboBox = new ComboBox();
			this.SampleRateLabel = new Label();
			this.CancelButton = new Button();
			this.ApplyToAllButton = new Button();
			this.OkButton = new Button();
			this.AmplifierSettingsGroupBox.SuspendLayout();
			this.ChannelSelectionGroupBox.SuspendLayout();
			base.SuspendLayout();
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
			this.AmplifierSettingsGroupBox.Enter += new System.EventHandler(this.groupBox1_Enter);
			this.TimerIntervalComboBox.FormattingEnabled = true;
			this.TimerIntervalComboBox.Location = new System.Drawing.Point(422, 42);
			this.TimerIntervalComboBox.Name = "TimerIntervalComboBox";
			this.TimerIntervalComboBox.Size = new System.Drawing.Size(93, 21);
			this.TimerIntervalComboBox.TabIndex = 12;
			this.TimerIntervalLabel.AutoSize = true;
			this.TimerIntervalLabel.Location = new System.Drawing.Point(320, 45);
			this.TimerIntervalLabel.Name = "TimerIntervalLabel";
			this.TimerIntervalLabel.Size = new System.Drawing.Size(96, 13);
			this.TimerIntervalLabel.TabIndex = 11;
			this.TimerIntervalLabel.Text = "Timer Interval [ms]:";
			this.DcOffsetComboBox.FormattingEnabled = true;
			this.DcOffsetComboBox.Location = new System.Drawing.Point(605, 42);
			this.DcOffsetComboBox.Name = "DcOffsetComboBox";
			this.DcOffsetComboBox.Size = new System.Drawing.Size(97, 21);
			this.DcOffsetComboBox.TabIndex = 10;
			this.DcOffsetComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox3_SelectedIndexChanged);
			this.AmplitudeComboBox.FormattingEnabled = true;
			this.AmplitudeComboBox.Location = new System.Drawing.Point(605, 15);
			this.AmplitudeComboBox.Name = "AmplitudeComboBox";
			this.AmplitudeComboBox.Size = new System.Drawing.Size(97, 21);
			this.AmplitudeComboBox.TabIndex = 9;
			this.SignalFrequencyComboBox.FormattingEnabled = true;
			this.SignalFrequencyComboBox.Location = new System.Drawing.Point(422, 15);
			this.SignalFrequencyComboBox.MaxLength = 5;
			this.SignalFrequencyComboBox.Name = "SignalFrequencyComboBox";
			this.SignalFrequencyComboBox.Size = new System.Drawing.Size(93, 21);
			this.SignalFrequencyComboBox.TabIndex = 8;
			this.SignalFrequencyComboBox.Leave += new System.EventHandler(this.SignalFrequencyComboBox_Leave);
			this.DcOffsetLabel.AutoSize = true;
			this.DcOffsetLabel.Location = new System.Drawing.Point(543, 45);
			this.DcOffsetLabel.Name = "DcOffsetLabel";
			this.DcOffsetLabel.Size = new System.Drawing.Size(56, 13);
			this.DcOffsetLabel.TabIndex = 7;
			this.DcOffsetLabel.Text = "DC Offset:";
			this.AmplitudeLabel.AutoSize = true;
			this.AmplitudeLabel.Location = new System.Drawing.Point(542, 18);
			this.AmplitudeLabel.Name = "AmplitudeLabel";
			this.AmplitudeLabel.Size = new System.Drawing.Size(56, 13);
			this.AmplitudeLabel.TabIndex = 6;
			this.AmplitudeLabel.Text = "Amplitude:";
			this.SignalFrequencyLabel.AutoSize = true;
			this.SignalFrequencyLabel.Location = new System.Drawing.Point(302, 19);
			this.SignalFrequencyLabel.Name = "SignalFrequencyLabel";
			this.SignalFrequencyLabel.Size = new System.Drawing.Size(114, 13);
			this.SignalFrequencyLabel.TabIndex = 5;
			this.SignalFrequencyLabel.Text = "Signal Frequency [Hz]:";
			this.ChannelSelectionGroupBox.Controls.Add(this.checkBox4);
			this.ChannelSelectionGroupBox.Controls.Add(this.checkBox3);
			this.ChannelSelectionGroupBox.Location = new System.Drawing.Point(10, 92);
			this.ChannelSelectionGroupBox.Name = "ChannelSelectionGroupBox";
			this.ChannelSelectionGroupBox.Size = new System.Drawing.Size(696, 71);
			this.ChannelSelectionGroupBox.TabIndex = 4;
			this.ChannelSelectionGroupBox.TabStop = false;
			this.ChannelSelectionGroupBox.Text = "Channel Selection";
			this.checkBox4.AutoSize = true;
			this.checkBox4.Location = new System.Drawing.Point(7, 43);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new System.Drawing.Size(80, 17);
			this.checkBox4.TabIndex = 1;
			this.checkBox4.Text = "checkBox4";
			this.checkBox4.UseVisualStyleBackColor = true;
			this.checkBox3.AutoSize = true;
			this.checkBox3.Location = new System.Drawing.Point(7, 20);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(80, 17);
			this.checkBox3.TabIndex = 0;
			this.checkBox3.Text = "checkBox3";
			this.checkBox3.UseVisualStyleBackColor = true;
			this.SampleRateComboBox.FormattingEnabled = true;
			this.SampleRateComboBox.Location = new System.Drawing.Point(112, 16);
			this.SampleRateComboBox.Name = "SampleRateComboBox";
			this.SampleRateComboBox.Size = new System.Drawing.Size(93, 21);
			this.SampleRateComboBox.TabIndex = 1;
			this.SampleRateLabel.AutoSize = true;
			this.SampleRateLabel.Location = new System.Drawing.Point(7, 20);
			this.SampleRateLabel.Name = "SampleRateLabel";
			this.SampleRateLabel.Size = new System.Drawing.Size(90, 13);
			this.SampleRateLabel.TabIndex = 0;
			this.SampleRateLabel.Text = "Sample Rate [Hz]";
			this.CancelButton.Location = new System.Drawing.Point(549, 344);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.CancelButton.TabIndex = 1;
			this.CancelButton.Text = "Cancel";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.ApplyToAllButton.Location = new System.Drawing.Point(13, 344);
			this.ApplyToAllButton.Name = "ApplyToAllButton";
			this.ApplyToAllButton.Size = new System.Drawing.Size(122, 23);
			this.ApplyToAllButton.TabIndex = 2;
			this.ApplyToAllButton.Text = "Apply to All Amplifiers";
			this.ApplyToAllButton.UseVisualStyleBackColor = true;
			this.OkButton.Location = new System.Drawing.Point(639, 344);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.TabIndex = 3;
			this.OkButton.Text = "OK";
			this.OkButton.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(726, 379);
			base.Controls.Add(this.OkButton);
			base.Controls.Add(this.ApplyToAllButton);
			base.Controls.Add(this.CancelButton);
			base.Controls.Add(this.AmplifierSettingsGroupBox);
			base.Name = "LayoutTester";
			this.Text = "LayoutTester";
			this.AmplifierSettingsGroupBox.ResumeLayout(false);
			this.AmplifierSettingsGroupBox.PerformLayout();
			this.ChannelSelectionGroupBox.ResumeLayout(false);
			this.ChannelSelectionGroupBox.PerformLayout();
			base.ResumeLayout(false);
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		}

		private void comboBox3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void SignalFrequencyComboBox_Leave(object sender, System.EventArgs e)
		{
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The return inside try skips base.Dispose(false), while finally still calls
			// base.Dispose(true) even if disposing the container throws.
			if (disposing)
			{
				try
				{
					DisposeComponents();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			base.Dispose(false);
		}
	}
}
