/*
 * Edits one keyboard marker as a single row: label, description, enabled and toggle flags, and
 * color. Each property reads or writes its child control directly, so the widgets themselves hold
 * the marker's state. Clicking the color button opens a color picker and stores the choice as the
 * button's back color. CompareTo orders rows by label text, and Selected is a plain flag not tied
 * to any widget.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DAQ {
	public class KeyboardMarkerDefinitionControl : UserControl, IComparable<KeyboardMarkerDefinitionControl> {

		public Color MarkerColor {
			get{ return(m_ColorButton.BackColor);}
			set{m_ColorButton.BackColor = value;}
		}
		public string Description {
			get{ return(m_DescriptionTextBox.Text);}
			set{m_DescriptionTextBox.Text = value;}
		}
		
		public bool EnableMarker {
            get { return (m_EnabledCheckBox.Checked); }
            set { m_EnabledCheckBox.Checked = value; }
		}

		public bool Toggle {
            get { return (m_ToggleCheckBox.Checked); }
            set { m_ToggleCheckBox.Checked = value; }
        }

		/// <summary>
		/// Hides the inherited Control.Name and maps to the label's text instead, so comparisons
		/// and display both use the label.
		/// </summary>
		public string Name {
			set{ m_NameLabel.Text = value;}
			get{ return(m_NameLabel.Text);}
		}

        private CheckBox m_EnabledCheckBox;
        private TextBox m_DescriptionTextBox;
        private CheckBox m_ToggleCheckBox;
        private Button m_ColorButton;
        private Label m_NameLabel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private bool m_Selected;

        public bool Selected {
            get { return m_Selected; }
            set { m_Selected = value; }
        }

        public KeyboardMarkerDefinitionControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Culture-sensitive comparison of the two labels' text; the argument must be non-null.
        /// </summary>
        public virtual int CompareTo(KeyboardMarkerDefinitionControl control) {
            return Name.CompareTo(control.Name);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The finally block makes the base class dispose even when releasing the component
            // container throws.
            if(disposing) {
                try {
                    DisposeComponents();
                } finally {
                    base.Dispose(true);
                }
            } else {
                base.Dispose(false);
            }
        }

        private void DisposeComponents() {
			if(components != null) {
                ((IDisposable)components).Dispose();
            }
		}

        private void ColorButton_Click(object sender, EventArgs e) {
            ColorDialog colorDialog1 = new ColorDialog();

            // Cancelling the dialog leaves the existing color unchanged.
            if (colorDialog1.ShowDialog() == DialogResult.OK) {
				Color myRgbColor = colorDialog1.Color;
                m_ColorButton.BackColor = myRgbColor;
            }
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			this.m_EnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.m_DescriptionTextBox = new System.Windows.Forms.TextBox();
			this.m_ToggleCheckBox = new System.Windows.Forms.CheckBox();
			this.m_ColorButton = new System.Windows.Forms.Button();
			this.m_NameLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_EnabledCheckBox
			// 
			this.m_EnabledCheckBox.AutoSize = true;
			this.m_EnabledCheckBox.Location = new System.Drawing.Point(28, 5);
			this.m_EnabledCheckBox.Name = "m_EnabledCheckBox";
			this.m_EnabledCheckBox.Size = new System.Drawing.Size(59, 17);
			this.m_EnabledCheckBox.TabIndex = 0;
			this.m_EnabledCheckBox.Text = "Enable";
			this.m_EnabledCheckBox.UseVisualStyleBackColor = true;
			// 
			// m_DescriptionTextBox
			// 
			this.m_DescriptionTextBox.Location = new System.Drawing.Point(88, 2);
			this.m_DescriptionTextBox.Name = "m_DescriptionTextBox";
			this.m_DescriptionTextBox.Size = new System.Drawing.Size(136, 20);
			this.m_DescriptionTextBox.TabIndex = 1;
			// 
			// m_ToggleCheckBox
			// 
			this.m_ToggleCheckBox.AutoSize = true;
			this.m_ToggleCheckBox.Location = new System.Drawing.Point(236, 4);
			this.m_ToggleCheckBox.Name = "m_ToggleCheckBox";
			this.m_ToggleCheckBox.Size = new System.Drawing.Size(59, 17);
			this.m_ToggleCheckBox.TabIndex = 2;
			this.m_ToggleCheckBox.Text = "Toggle";
			this.m_ToggleCheckBox.UseVisualStyleBackColor = true;
			// 
			// m_ColorButton
			// 
			this.m_ColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_ColorButton.Location = new System.Drawing.Point(299, 2);
			this.m_ColorButton.Name = "m_ColorButton";
			this.m_ColorButton.Size = new System.Drawing.Size(18, 21);
			this.m_ColorButton.TabIndex = 3;
			this.m_ColorButton.UseVisualStyleBackColor = true;
			this.m_ColorButton.Click += new System.EventHandler(this.ColorButton_Click);
			// 
			// m_NameLabel
			// 
			this.m_NameLabel.AutoSize = true;
			this.m_NameLabel.Location = new System.Drawing.Point(6, 6);
			this.m_NameLabel.Name = "m_NameLabel";
			this.m_NameLabel.Size = new System.Drawing.Size(14, 13);
			this.m_NameLabel.TabIndex = 4;
			this.m_NameLabel.Text = "A";
			// 
			// KeyboardMarkerDefinitionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_NameLabel);
			this.Controls.Add(this.m_ColorButton);
			this.Controls.Add(this.m_ToggleCheckBox);
			this.Controls.Add(this.m_DescriptionTextBox);
			this.Controls.Add(this.m_EnabledCheckBox);
			this.Name = "KeyboardMarkerDefinitionControl";
			this.Size = new System.Drawing.Size(321, 24);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

    }
}
