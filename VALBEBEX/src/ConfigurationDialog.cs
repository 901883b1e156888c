/*
 * A settings form that edits a feature's configuration for its spectral display. On Load it copies
 * the stored values into spinners while m_Loading is set, then SetControls recomputes every
 * spinner's Minimum, Maximum and Increment from epoch length, NFFT, stop frequency and the
 * acquisition sampling frequency. Every spinner's ValueChanged reruns SetControls, so the limits
 * follow each edit. OK writes the values back as typed properties, derives the pane settings,
 * reinitialises the feature and hides; Cancel only hides. The Colormap button edits the color list
 * in a second dialog and stores it at once, whether or not OK is pressed later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VALBEBEX
{
	public class ConfigurationDialog : FendaRel.GComponentForm
	{
		/// <summary>
		/// Source and sink of all settings: its configuration is read on Load and written on OK,
		/// and InitFeature is called after the write.
		/// </summary>
		private VALBEBEX m_Feature;

		private Button buttonOK;

		private Button buttonCancel;

		private GroupBox groupBoxCalculation;

		private Label label6;

		private Label label5;

		private Label label4;

		private Label label3;

		private Label label2;

		private GroupBox groupBoxDisplay;

		private Label label1;

		private NumericUpDown numericStopFrequency;

		private NumericUpDown numericStartFrequency;

		private NumericUpDown numericOverlap;

		private NumericUpDown numericBlockOverlap;

		private NumericUpDown numericNFFT;

		private NumericUpDown numericTimeOnScreen;

		private NumericUpDown numericEpoch;

		private Label label9;

		private NumericUpDown numericAmplMax;

		private NumericUpDown numericAmplMin;

		private Label label8;

		private Label label7;

		private Label label10;

		/// <summary>
		/// A drop-down list despite its name; its items are color counts held as strings, read back
		/// through SelectedItem.ToString().
		/// </summary>
		private ComboBox numericColor;

		private Button Colormap;

		/// <summary>
		/// True only while Load fills the spinners; it makes SetControls cap AmplMin by AmplMax's
		/// Maximum, because AmplMin is loaded before AmplMax and AmplMax may still hold its
		/// designer value of 200.
		/// </summary>
		private bool m_Loading;

		private Container components;

		public ConfigurationDialog(VALBEBEX feature)
		{
			bool initialized = false;
			try
			{
				this.InitializeComponent();
				this.m_Feature = feature;
				initialized = true;
			}
			finally
			{
				// If InitializeComponent throws, the half-built form is disposed before the
				// exception leaves the constructor.
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeComponents()
		{
			Container container = this.components;
			if (container != null)
			{
				container.Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeComponents();
				}
				finally
				{
					// Runs in finally so the base form is disposed even if disposing the component
					// container throws.
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		private void InitializeComponent()
		{
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.groupBoxCalculation = new GroupBox();
			this.Colormap = new Button();
			this.numericColor = new ComboBox();
			this.label10 = new Label();
			this.numericAmplMax = new NumericUpDown();
			this.numericAmplMin = new NumericUpDown();
			this.label8 = new Label();
			this.label7 = new Label();
			this.numericEpoch = new NumericUpDown();
			this.label9 = new Label();
			this.numericStopFrequency = new NumericUpDown();
			this.numericStartFrequency = new NumericUpDown();
			this.numericOverlap = new NumericUpDown();
			this.numericBlockOverlap = new NumericUpDown();
			this.numericNFFT = new NumericUpDown();
			this.label6 = new Label();
			this.label5 = new Label();
			this.label4 = new Label();
			this.label3 = new Label();
			this.label2 = new Label();
			this.groupBoxDisplay = new GroupBox();
			this.numericTimeOnScreen = new NumericUpDown();
			this.label1 = new Label();
			this.groupBoxCalculation.SuspendLayout();
			((ISupportInitialize)this.numericAmplMax).BeginInit();
			((ISupportInitialize)this.numericAmplMin).BeginInit();
			((ISupportInitialize)this.numericEpoch).BeginInit();
			((ISupportInitialize)this.numericStopFrequency).BeginInit();
			((ISupportInitialize)this.numericStartFrequency).BeginInit();
			((ISupportInitialize)this.numericOverlap).BeginInit();
			((ISupportInitialize)this.numericBlockOverlap).BeginInit();
			((ISupportInitialize)this.numericNFFT).BeginInit();
			this.groupBoxDisplay.SuspendLayout();
			((ISupportInitialize)this.numericTimeOnScreen).BeginInit();
			base.SuspendLayout();
			this.buttonOK.Location = new Point(241, 354);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonCancel.Location = new Point(160, 354);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.groupBoxCalculation.Controls.Add(this.Colormap);
			this.groupBoxCalculation.Controls.Add(this.numericColor);
			this.groupBoxCalculation.Controls.Add(this.label10);
			this.groupBoxCalculation.Controls.Add(this.numericAmplMax);
			this.groupBoxCalculation.Controls.Add(this.numericAmplMin);
			this.groupBoxCalculation.Controls.Add(this.label8);
			this.groupBoxCalculation.Controls.Add(this.label7);
			this.groupBoxCalculation.Controls.Add(this.numericEpoch);
			this.groupBoxCalculation.Controls.Add(this.label9);
			this.groupBoxCalculation.Controls.Add(this.numericStopFrequency);
			this.groupBoxCalculation.Controls.Add(this.numericStartFrequency);
			this.groupBoxCalculation.Controls.Add(this.numericOverlap);
			this.groupBoxCalculation.Controls.Add(this.numericBlockOverlap);
			this.groupBoxCalculation.Controls.Add(this.numericNFFT);
			this.groupBoxCalculation.Controls.Add(this.label6);
			this.groupBoxCalculation.Controls.Add(this.label5);
			this.groupBoxCalculation.Controls.Add(this.label4);
			this.groupBoxCalculation.Controls.Add(this.label3);
			this.groupBoxCalculation.Controls.Add(this.label2);
			this.groupBoxCalculation.Location = new Point(12, 12);
			this.groupBoxCalculation.Name = "groupBoxCalculation";
			this.groupBoxCalculation.Size = new Size(304, 266);
			this.groupBoxCalculation.TabIndex = 3;
			this.groupBoxCalculation.TabStop = false;
			this.groupBoxCalculation.Text = "Calculation";
			this.Colormap.Location = new Point(193, 229);
			this.Colormap.Name = "Colormap";
			this.Colormap.Size = new Size(75, 23);
			this.Colormap.TabIndex = 24;
			this.Colormap.Text = "Colormap...";
			this.Colormap.UseVisualStyleBackColor = true;
			this.numericColor.DisplayMember = "(none)";
			this.numericColor.DropDownStyle = ComboBoxStyle.DropDownList;
			this.numericColor.FormattingEnabled = true;
			this.numericColor.Items.AddRange(new object[]
			{
				"64",
				"128",
				"256",
				"512",
				"1024"
			});
			this.numericColor.Location = new Point(129, 231);
			this.numericColor.Name = "numericColor";
			this.numericColor.Size = new Size(58, 21);
			this.numericColor.TabIndex = 23;
			this.numericColor.Text = "256";
			this.label10.AutoSize = true;
			this.label10.Location = new Point(6, 234);
			this.label10.Name = "label10";
			this.label10.Size = new Size(91, 13);
			this.label10.TabIndex = 22;
			this.label10.Text = "Number of Colors:";
			this.numericAmplMax.Location = new Point(129, 205);
			this.numericAmplMax.Maximum = new decimal(new int[]
			{
				5000,
				0,
				0,
				0
			});
			this.numericAmplMax.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericAmplMax.Name = "numericAmplMax";
			this.numericAmplMax.Size = new Size(58, 20);
			this.numericAmplMax.TabIndex = 20;
			this.numericAmplMax.Value = new decimal(new int[]
			{
				200,
				0,
				0,
				0
			});
			this.numericAmplMin.DecimalPlaces = 1;
			this.numericAmplMin.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
			this.numericAmplMin.Location = new Point(129, 179);
			this.numericAmplMin.Maximum = new decimal(new int[]
			{
				2000,
				0,
				0,
				0
			});
			this.numericAmplMin.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
			this.numericAmplMin.Name = "numericAmplMin";
			this.numericAmplMin.Size = new Size(58, 20);
			this.numericAmplMin.TabIndex = 19;
			this.numericAmplMin.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
			this.label8.AutoSize = true;
			this.label8.Location = new Point(6, 207);
			this.label8.Name = "label8";
			this.label8.Size = new Size(101, 13);
			this.label8.TabIndex = 18;
			this.label8.Text = "Amplitude Max [uV]:";
			this.label7.AutoSize = true;
			this.label7.Location = new Point(6, 181);
			this.label7.Name = "label7";
			this.label7.Size = new Size(98, 13);
			this.label7.TabIndex = 17;
			this.label7.Text = "Amplitude Min [uV]:";
			this.numericEpoch.Location = new Point(129, 153);
			this.numericEpoch.Maximum = new decimal(new int[]
			{
				720,
				0,
				0,
				0
			});
			this.numericEpoch.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericEpoch.Name = "numericEpoch";
			this.numericEpoch.Size = new Size(58, 20);
			this.numericEpoch.TabIndex = 16;
			this.numericEpoch.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.label9.AutoSize = true;
			this.label9.Location = new Point(6, 155);
			this.label9.Name = "label9";
			this.label9.Size = new Size(98, 13);
			this.label9.TabIndex = 15;
			this.label9.Text = "Epoch Duration [s]:";
			this.numericStopFrequency.Increment = new decimal(new int[]
			{
				10,
				0,
				0,
				0
			});
			this.numericStopFrequency.Location = new Point(129, 101);
			this.numericStopFrequency.Maximum = new decimal(new int[]
			{
				40000,
				0,
				0,
				0
			});
			this.numericStopFrequency.Name = "numericStopFrequency";
			this.numericStopFrequency.Size = new Size(58, 20);
			this.numericStopFrequency.TabIndex = 14;
			this.numericStopFrequency.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericStartFrequency.Increment = new decimal(new int[]
			{
				10,
				0,
				0,
				0
			});
			this.numericStartFrequency.Location = new Point(129, 75);
			this.numericStartFrequency.Maximum = new decimal(new int[]
			{
				40000,
				0,
				0,
				0
			});
			this.numericStartFrequency.Name = "numericStartFrequency";
			this.numericStartFrequency.Size = new Size(58, 20);
			this.numericStartFrequency.TabIndex = 13;
			this.numericOverlap.Increment = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.numericOverlap.Location = new Point(129, 49);
			this.numericOverlap.Maximum = new decimal(new int[]
			{
				40000,
				0,
				0,
				0
			});
			this.numericOverlap.Name = "numericOverlap";
			this.numericOverlap.Size = new Size(58, 20);
			this.numericOverlap.TabIndex = 12;
			this.numericOverlap.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericBlockOverlap.Increment = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.numericBlockOverlap.Location = new Point(129, 127);
			this.numericBlockOverlap.Maximum = new decimal(new int[]
			{
				40000,
				0,
				0,
				0
			});
			this.numericBlockOverlap.Name = "numericBlockOverlap";
			this.numericBlockOverlap.Size = new Size(58, 20);
			this.numericBlockOverlap.TabIndex = 11;
			this.numericNFFT.Increment = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.numericNFFT.Location = new Point(129, 23);
			this.numericNFFT.Maximum = new decimal(new int[]
			{
				40000,
				0,
				0,
				0
			});
			this.numericNFFT.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericNFFT.Name = "numericNFFT";
			this.numericNFFT.Size = new Size(58, 20);
			this.numericNFFT.TabIndex = 10;
			this.numericNFFT.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.label6.AutoSize = true;
			this.label6.Location = new Point(6, 77);
			this.label6.Name = "label6";
			this.label6.Size = new Size(107, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "Start Frequency [Hz]:";
			this.label5.AutoSize = true;
			this.label5.Location = new Point(6, 103);
			this.label5.Name = "label5";
			this.label5.Size = new Size(104, 13);
			this.label5.TabIndex = 3;
			this.label5.Text = "End Frequency [Hz]:";
			this.label4.AutoSize = true;
			this.label4.Location = new Point(6, 51);
			this.label4.Name = "label4";
			this.label4.Size = new Size(62, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Overlap [n]:";
			this.label3.AutoSize = true;
			this.label3.Location = new Point(6, 129);
			this.label3.Name = "label3";
			this.label3.Size = new Size(87, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Blockoverlap [n]:";
			this.label2.AutoSize = true;
			this.label2.Location = new Point(6, 25);
			this.label2.Name = "label2";
			this.label2.Size = new Size(52, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "NFFT [n]:";
			this.groupBoxDisplay.Controls.Add(this.numericTimeOnScreen);
			this.groupBoxDisplay.Controls.Add(this.label1);
			this.groupBoxDisplay.Location = new Point(12, 284);
			this.groupBoxDisplay.Name = "groupBoxDisplay";
			this.groupBoxDisplay.Size = new Size(304, 64);
			this.groupBoxDisplay.TabIndex = 4;
			this.groupBoxDisplay.TabStop = false;
			this.groupBoxDisplay.Text = "Display";
			this.numericTimeOnScreen.DecimalPlaces = 1;
			this.numericTimeOnScreen.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
			this.numericTimeOnScreen.Location = new Point(129, 24);
			this.numericTimeOnScreen.Maximum = new decimal(new int[]
			{
				720,
				0,
				0,
				0
			});
			this.numericTimeOnScreen.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
			this.numericTimeOnScreen.Name = "numericTimeOnScreen";
			this.numericTimeOnScreen.Size = new Size(58, 20);
			this.numericTimeOnScreen.TabIndex = 11;
			this.numericTimeOnScreen.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				65536
			});
			this.label1.AutoSize = true;
			this.label1.Location = new Point(6, 26);
			this.label1.Name = "label1";
			this.label1.Size = new Size(110, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Time on Screen [min]:";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(323, 388);
			base.Controls.Add(this.groupBoxDisplay);
			base.Controls.Add(this.groupBoxCalculation);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.buttonOK);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ConfigurationDialog";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Compressed Spectral Array Configuration";
			this.groupBoxCalculation.ResumeLayout(false);
			this.groupBoxCalculation.PerformLayout();
			((ISupportInitialize)this.numericAmplMax).EndInit();
			((ISupportInitialize)this.numericAmplMin).EndInit();
			((ISupportInitialize)this.numericEpoch).EndInit();
			((ISupportInitialize)this.numericStopFrequency).EndInit();
			((ISupportInitialize)this.numericStartFrequency).EndInit();
			((ISupportInitialize)this.numericOverlap).EndInit();
			((ISupportInitialize)this.numericBlockOverlap).EndInit();
			((ISupportInitialize)this.numericNFFT).EndInit();
			this.groupBoxDisplay.ResumeLayout(false);
			this.groupBoxDisplay.PerformLayout();
			((ISupportInitialize)this.numericTimeOnScreen).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
			this.InitializeEvents();
		}

		/// <summary>
		/// Handlers are attached only after the designer code has set every initial Value, so those
		/// assignments don't reach SetControls; SetControls reads m_Feature, which the constructor
		/// assigns just after this.
		/// </summary>
		private void InitializeEvents()
		{
			base.SuspendLayout();
			this.buttonOK.Click += this.buttonOK_Click;
			this.buttonCancel.Click += this.buttonCancel_Click;
			this.Colormap.Click += this.Colormap_Click;
			this.numericAmplMax.ValueChanged += this.SetControls;
			this.numericAmplMin.ValueChanged += this.SetControls;
			this.numericEpoch.ValueChanged += this.SetControls;
			this.numericStopFrequency.ValueChanged += this.SetControls;
			this.numericStartFrequency.ValueChanged += this.SetControls;
			this.numericOverlap.ValueChanged += this.SetControls;
			this.numericBlockOverlap.ValueChanged += this.SetControls;
			this.numericNFFT.ValueChanged += this.SetControls;
			this.numericTimeOnScreen.ValueChanged += this.SetControls;
			this.Load += this.ConfigurationDialog_Load;
			base.ResumeLayout(false);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			FendaRel.GFeatureConfig configuration = this.m_Feature.GetConfiguration();
			decimal value = this.numericNFFT.Value;
			configuration.IntProperty("NFFT", Convert.ToInt32(value));
			value = this.numericBlockOverlap.Value;
			configuration.IntProperty("Blockoverlap", Convert.ToInt32(value));
			value = this.numericOverlap.Value;
			configuration.IntProperty("Overlap", Convert.ToInt32(value));
			value = this.numericEpoch.Value;
			configuration.FloatProperty("Epoch", Convert.ToSingle(value));
			value = this.numericStartFrequency.Value;
			configuration.DoubleProperty("StartFrequency", Convert.ToDouble(value));
			value = this.numericStopFrequency.Value;
			configuration.DoubleProperty("EndFrequency", Convert.ToDouble(value));
			value = this.numericTimeOnScreen.Value;
			configuration.DoubleProperty("TimeOnScreen", Convert.ToDouble(value));
			value = this.numericAmplMax.Value;
			configuration.IntProperty("MaxAmplitude", Convert.ToInt32(value));
			value = this.numericAmplMin.Value;
			configuration.DoubleProperty("MinAmplitude", Convert.ToDouble(value));
			// An epoch of 2 s gives 0.5 samples per second; the epoch spinner's minimum of 1 keeps
			// the divisor above zero.
			configuration.PaneConfiguration.SamplesPerSecond = 1.0 / (double)configuration.FloatProperty("Epoch");
			// Rounds the time on screen up to whole units, so 2.3 becomes 3.
			configuration.PaneConfiguration.TimeOnScreen = (int)Math.Ceiling(configuration.DoubleProperty("TimeOnScreen"));
			configuration.StringProperty("DrawColors", this.numericColor.SelectedItem.ToString());
			// Called only after every property is written, so the feature starts from the new
			// values.
			this.m_Feature.InitFeature();
			base.Hide();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			base.Hide();
		}

		private void ConfigurationDialog_Load(object sender, EventArgs e)
		{
			FendaRel.GFeatureConfig configuration = this.m_Feature.GetConfiguration();
			this.m_Loading = true;
			// Epoch is loaded first because the limits of the other spinners derive from it. End
			// frequency is loaded before start frequency because start's Maximum is the stop value
			// minus 1. A NumericUpDown throws when Value is set outside its current range.
			decimal value = Convert.ToDecimal(configuration.FloatProperty("Epoch"));
			this.numericEpoch.Value = value;
			value = Convert.ToDecimal(configuration.IntProperty("NFFT"));
			this.numericNFFT.Value = value;
			value = Convert.ToDecimal(configuration.IntProperty("Blockoverlap"));
			this.numericBlockOverlap.Value = value;
			value = Convert.ToDecimal(configuration.IntProperty("Overlap"));
			this.numericOverlap.Value = value;
			value = Convert.ToDecimal(configuration.DoubleProperty("EndFrequency"));
			this.numericStopFrequency.Value = value;
			value = Convert.ToDecimal(configuration.DoubleProperty("StartFrequency"));
			this.numericStartFrequency.Value = value;
			value = Convert.ToDecimal(configuration.DoubleProperty("MinAmplitude"));
			this.numericAmplMin.Value = value;
			value = Convert.ToDecimal(configuration.IntProperty("MaxAmplitude"));
			this.numericAmplMax.Value = value;
			value = Convert.ToDecimal(configuration.DoubleProperty("TimeOnScreen"));
			this.numericTimeOnScreen.Value = value;
			this.numericColor.SelectedItem = configuration.StringProperty("DrawColors");
			// Called explicitly because a loaded value equal to a spinner's current value raises
			// no ValueChanged.
			this.SetControls(null, null);
			this.m_Loading = false;
		}

		private void SetControls(object sender, EventArgs e)
		{
			// Fixed limits: 12 is the time-on-screen maximum for epochs under a minute, 32 is the
			// NFFT minimum, 10 the step for NFFT and overlaps, 0 the overlap minimum, and 1 the
			// minimum and step for frequencies.
			int num = 12;
			int num2 = 32;
			int num3 = 10;
			int num4 = 0;
			int num5 = 1;
			Convert.ToInt32(this.numericNFFT.Value);
			float num6 = Convert.ToSingle(this.numericEpoch.Value);
			Convert.ToDouble(this.numericStopFrequency.Value);
			Convert.ToInt32(this.numericAmplMax.Value);
			int samplingFrequency = this.m_Feature.GetConfiguration().GetAcquisitionTaskDescription().SamplingFrequency;
			// For a 1 s epoch, ceil(1/6)=1 gives a minimum of 0.1; for a 30 s epoch, ceil(5)=5
			// gives 0.5.
			decimal minimum = new decimal(Math.Ceiling((double)num6 / 6.0) / 10.0);
			this.numericTimeOnScreen.Minimum = minimum;
			decimal increment = new decimal(0.1);
			this.numericTimeOnScreen.Increment = increment;
			double num7 = (double)num6 / 60.0;
			if (num7 < 1.0)
			{
				decimal maximum = (decimal)num;
				this.numericTimeOnScreen.Maximum = maximum;
			}
			else
			{
				// For a 120 s epoch, num7 is 2, so the maximum is 360.
				decimal maximum2 = new decimal(Math.Ceiling(720.0 / num7));
				this.numericTimeOnScreen.Maximum = maximum2;
			}
			decimal minimum2 = (decimal)num2;
			this.numericNFFT.Minimum = minimum2;
			int num8 = samplingFrequency;
			// Samples per epoch; at 256 Hz with a 2 s epoch, NFFT may reach 512, and block overlap
			// reaches 256.
			double value = (double)num8 * (double)num6;
			decimal maximum3 = new decimal((float)value);
			this.numericNFFT.Maximum = maximum3;
			decimal increment2 = (decimal)num3;
			this.numericNFFT.Increment = increment2;
			decimal minimum3 = (decimal)num4;
			this.numericOverlap.Minimum = minimum3;
			int value2 = Convert.ToInt32(this.numericNFFT.Value);
			// Overlap may be at most half of NFFT: an NFFT of 512 allows 256.
			decimal maximum4 = new decimal(Math.Floor((double)value2 * 0.5));
			this.numericOverlap.Maximum = maximum4;
			decimal increment3 = (decimal)num3;
			this.numericOverlap.Increment = increment3;
			decimal minimum4 = (decimal)num4;
			this.numericBlockOverlap.Minimum = minimum4;
			decimal increment4 = (decimal)num3;
			this.numericBlockOverlap.Increment = increment4;
			decimal maximum5 = new decimal(Math.Floor(value * 0.5));
			this.numericBlockOverlap.Maximum = maximum5;
			decimal value3 = this.numericStopFrequency.Value;
			double num9 = (double)num8 * 0.5;
			decimal d = new decimal(num9);
			// At 256 Hz the limit is 127. Assigning a different Value here raises ValueChanged and
			// reruns SetControls before this call continues.
			if (d < value3)
			{
				decimal value4 = new decimal(Math.Ceiling(num9) - 1.0);
				this.numericStopFrequency.Value = value4;
			}
			decimal maximum6 = new decimal(Math.Ceiling(num9) - 1.0);
			this.numericStopFrequency.Maximum = maximum6;
			decimal minimum5 = (decimal)num5;
			this.numericStopFrequency.Minimum = minimum5;
			decimal increment5 = (decimal)num5;
			this.numericStopFrequency.Increment = increment5;
			double num10 = Convert.ToDouble(this.numericStopFrequency.Value);
			// Keeps start below stop: a stop of 40 allows a start of at most 39.
			decimal maximum7 = new decimal(num10 - 1.0);
			this.numericStartFrequency.Maximum = maximum7;
			decimal minimum6 = (decimal)num4;
			this.numericStartFrequency.Minimum = minimum6;
			decimal increment6 = (decimal)num5;
			this.numericStartFrequency.Increment = increment6;
			int value5;
			if (this.m_Loading)
			{
				value5 = Convert.ToInt32(this.numericAmplMax.Maximum);
			}
			else
			{
				value5 = Convert.ToInt32(this.numericAmplMax.Value);
			}
			decimal minimum7 = new decimal(0.1);
			this.numericAmplMin.Minimum = minimum7;
			decimal minimum8 = this.numericAmplMin.Minimum;
			decimal d2 = new decimal((double)value5 - 0.1);
			// With AmplMax at 200 the range is 0.1 to 199.9; Math.Max keeps the Maximum from
			// dropping below the Minimum when AmplMax is 0.1 or less.
			decimal maximum8 = Math.Max(d2, minimum8);
			this.numericAmplMin.Maximum = maximum8;
			decimal increment7 = new decimal(0.1);
			this.numericAmplMin.Increment = increment7;
		}

		private void Colormap_Click(object sender, EventArgs e)
		{
			// The stored color list is rebuilt only when its length differs from the chosen color
			// count, so edits to a list of matching size are kept. The dialog's result is stored
			// whatever ShowDialog returns.
			FendaRel.GFeatureConfig configuration = this.m_Feature.GetConfiguration();
			int num = Convert.ToInt32(this.numericColor.SelectedItem.ToString());
			new List<int>();
			List<int> list = configuration.IntListProperty("CSA_Colors");
			if (num != list.Count)
			{
				list.Clear();
				this.m_Feature.CalculateCSAColorMap(list, num);
			}
			ColormapConfigDialog colormapConfigDialog = new ColormapConfigDialog();
			colormapConfigDialog.CSA_Colors = list;
			colormapConfigDialog.ShowDialog();
			configuration.IntListProperty("CSA_Colors", colormapConfigDialog.CSA_Colors);
		}
	}
}
