using System;
using System.Drawing;
using System.Windows.Forms;
using HandleProcessCorruptedStateExceptions = System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute;

namespace NORSAVIK
{
	public partial class NORSAVIKDialog : FendaRel.GComponentForm
	{
		#region Windows Form Designer generated code
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cb_Classify;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button b_OK;
        private System.Windows.Forms.Button b_Apply;
        private System.Windows.Forms.Button b_Cancel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown num_fu;
        private System.Windows.Forms.NumericUpDown num_fo;
        private System.Windows.Forms.NumericUpDown num_Percentice;
        private System.Windows.Forms.NumericUpDown num_Epoch;
        private System.Windows.Forms.Button b_Pattern;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private NumericUpDown numTimeOnScreen;
        private Label label1;
        private System.ComponentModel.IContainer components;

        private void DisposeComponents()
        {
            if (components != null)
                components.Dispose();
        }
        
		private void InitializeComponent()
        {
			b_OK = new Button();
			b_Apply = new Button();
			b_Cancel = new Button();
			label3 = new Label();
			cb_Classify = new CheckBox();
			label5 = new Label();
			label7 = new Label();
			label8 = new Label();
			num_fu = new NumericUpDown();
			num_fo = new NumericUpDown();
			num_Percentice = new NumericUpDown();
			num_Epoch = new NumericUpDown();
			b_Pattern = new Button();
			this.groupBox1 = new GroupBox();
			this.groupBox2 = new GroupBox();
			this.groupBox3 = new GroupBox();
			this.numTimeOnScreen = new NumericUpDown();
			this.label1 = new Label();
			((System.ComponentModel.ISupportInitialize)(this.num_fu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.num_fo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.num_Percentice)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.num_Epoch)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numTimeOnScreen)).BeginInit();
			base.SuspendLayout();
			// 
			// b_OK
			// 
			this.b_OK.BackColor = System.Drawing.SystemColors.Control;
			this.b_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.b_OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.b_OK.Location = new System.Drawing.Point(379, 294);
			this.b_OK.Name = "b_OK";
			this.b_OK.Size = new System.Drawing.Size(75, 23);
			this.b_OK.TabIndex = 6;
			this.b_OK.Text = "OK";
			this.b_OK.UseVisualStyleBackColor = false;
			// 
			// b_Apply
			// 
			this.b_Apply.Location = new System.Drawing.Point(298, 294);
			this.b_Apply.Name = "b_Apply";
			this.b_Apply.Size = new System.Drawing.Size(75, 23);
			this.b_Apply.TabIndex = 5;
			this.b_Apply.Text = "Apply";
			this.b_Apply.UseVisualStyleBackColor = true;
			// 
			// b_Cancel
			// 
			this.b_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.b_Cancel.Location = new System.Drawing.Point(217, 294);
			this.b_Cancel.Name = "b_Cancel";
			this.b_Cancel.Size = new System.Drawing.Size(75, 23);
			this.b_Cancel.TabIndex = 4;
			this.b_Cancel.Text = "Cancel";
			this.b_Cancel.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(6, 33);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(119, 13);
			label3.TabIndex = 0;
			label3.Text = "Lowest Frequency [Hz]:";
			// 
			// cb_Classify
			// 
			cb_Classify.AutoSize = true;
			cb_Classify.Location = new System.Drawing.Point(9, 25);
			cb_Classify.Name = "cb_Classify";
			cb_Classify.Size = new System.Drawing.Size(123, 17);
			cb_Classify.TabIndex = 0;
			cb_Classify.Text = "Classify CFM Pattern";
			cb_Classify.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(231, 33);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(121, 13);
			label5.TabIndex = 2;
			label5.Text = "Highest Frequency [Hz]:";
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(6, 72);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(74, 13);
			label7.TabIndex = 2;
			label7.Text = "Percentile [%]:";
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(231, 72);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(109, 13);
			label8.TabIndex = 4;
			label8.Text = "Epoch Duration [min]:";
			// 
			// num_fu
			// 
			this.num_fu.DecimalPlaces = 1;
			this.num_fu.Location = new System.Drawing.Point(131, 31);
			this.num_fu.Maximum = new decimal(new[] {30, 0, 0, 0});
			this.num_fu.Name = "num_fu";
			this.num_fu.Size = new System.Drawing.Size(52, 20);
			this.num_fu.TabIndex = 1;
			// 
			// num_fo
			// 
			this.num_fo.DecimalPlaces = 1;
			this.num_fo.Location = new System.Drawing.Point(358, 31);
			this.num_fo.Name = "num_fo";
			this.num_fo.Size = new System.Drawing.Size(52, 20);
			this.num_fo.TabIndex = 3;
			// 
			// num_Percentice
			// 
			this.num_Percentice.Location = new System.Drawing.Point(131, 70);
			this.num_Percentice.Name = "num_Percentice";
			this.num_Percentice.Size = new System.Drawing.Size(52, 20);
			this.num_Percentice.TabIndex = 3;
			// 
			// num_Epoch
			// 
			this.num_Epoch.DecimalPlaces = 1;
			this.num_Epoch.Location = new System.Drawing.Point(358, 70);
			this.num_Epoch.Maximum = new decimal(new[] {10, 0, 0, 0});
			this.num_Epoch.Minimum = new decimal(new[] {1, 0, 0, 65536});
			this.num_Epoch.Name = "num_Epoch";
			this.num_Epoch.Size = new System.Drawing.Size(52, 20);
			this.num_Epoch.TabIndex = 5;
			this.num_Epoch.Value = new decimal(new[] {1, 0, 0, 0});
			// 
			// b_Pattern
			// 
			b_Pattern.Location = new System.Drawing.Point(234, 21);
			b_Pattern.Name = "b_Pattern";
			b_Pattern.Size = new System.Drawing.Size(155, 23);
			b_Pattern.TabIndex = 1;
			b_Pattern.Text = "Pattern Definition ...";
			b_Pattern.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.num_fo);
			this.groupBox1.Controls.Add(label5);
			this.groupBox1.Controls.Add(this.num_fu);
			this.groupBox1.Controls.Add(label3);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(442, 71);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Filter Band";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(b_Pattern);
			this.groupBox2.Controls.Add(this.num_Epoch);
			this.groupBox2.Controls.Add(this.num_Percentice);
			this.groupBox2.Controls.Add(label8);
			this.groupBox2.Controls.Add(label7);
			this.groupBox2.Controls.Add(cb_Classify);
			this.groupBox2.Location = new System.Drawing.Point(12, 99);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(442, 126);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Classification";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.numTimeOnScreen);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Location = new System.Drawing.Point(12, 231);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(442, 57);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Display";
			// 
			// numTimeOnScreen
			// 
			this.numTimeOnScreen.Increment = new decimal(new[] {10, 0, 0, 0});
			this.numTimeOnScreen.Location = new System.Drawing.Point(131, 24);
			this.numTimeOnScreen.Maximum = new decimal(new[] {720, 0, 0, 0});
			this.numTimeOnScreen.Minimum = new decimal(new[] {1, 0, 0, 0});
			this.numTimeOnScreen.Name = "numTimeOnScreen";
			this.numTimeOnScreen.Size = new System.Drawing.Size(52, 20);
			this.numTimeOnScreen.TabIndex = 1;
			this.numTimeOnScreen.Value = new decimal(new[] {1, 0, 0, 0});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(110, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Time on Screen [min]:";
			// 
			// NORSAVIKDialog
			// 
			base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(466, 327);
			base.Controls.Add(this.groupBox3);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.b_Cancel);
			base.Controls.Add(this.b_Apply);
			base.Controls.Add(this.b_OK);
			base.Controls.Add(this.groupBox1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "NORSAVIKDialog";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Cerebral Function Monitor Configuration";
			((System.ComponentModel.ISupportInitialize)(this.num_fu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.num_fo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.num_Percentice)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.num_Epoch)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numTimeOnScreen)).EndInit();
			base.ResumeLayout(false);

		}
        private void InitializeEvents()
        {
            this.SuspendLayout();

            //
            // b_OK
            // 
            this.b_OK.Click += new System.EventHandler(this.b_OK_Click);
            // 
            // b_Apply
            // 
            this.b_Apply.Click += new System.EventHandler(this.b_Apply_Click);
            // 
            // b_Cancel
            // 
            this.b_Cancel.Click += new System.EventHandler(this.b_Cancel_Click);
            //
            // cb_Classify
            //
            this.cb_Classify.CheckedChanged += new System.EventHandler(this.cb_Classify_CheckedChanged);
            //
            // num_fu
            //
            this.num_fu.Validating += new System.ComponentModel.CancelEventHandler(this.num_fu_Validating);
            // 
            // num_fo
            // 
            this.num_fo.Validating += new System.ComponentModel.CancelEventHandler(this.num_fo_Validating);
            // 
            //b_Pattern
            //
            this.b_Pattern.Click += new System.EventHandler(this.b_Pattern_Click);
            // 
            // NORSAVIKDialog
            //

            this.Load += new System.EventHandler(this.NORSAVIKDialog_Load);
            this.Activated += new System.EventHandler(this.NORSAVIKDialog_Activated);
            this.VisibleChanged += new System.EventHandler(this.NORSAVIKDialog_VisibleChanged);

            this.ResumeLayout(false);
        }
        
		#endregion
        #region Constructor and destructor

        #endregion Constructor and destructor

        #region Implementation - Windows
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
		if (disposing)
		{
			try
			{
				DisposeComponents();
			}
			finally
			{
				base.Dispose(true);
			}
		}
		else
		{
			base.Dispose(false);
		}
		}

		#endregion Implementation - Windows

	}
}
