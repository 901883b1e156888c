/*
 * Builds the WinForms controls for one channel row and converts between device values and their
 * display. The constructor creates the controls with "-" placeholders and selects the first notch
 * item. SetChannelControls then pushes values in: it formats the sensitivity, picks the polarity
 * text and maps the notch to an item. Notch reads the combo box back into the same numbers, with
 * -1 meaning no notch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GMobiLabPlus
{
    class ChannelControls
    {
        private CheckBox channelCheckBox;
        private Label typeLabel;
        private Label sensitivityLabel;
        private Label bandPassLabel;
        private Label bipolarLabel;
        private ComboBox notchComboBox;

        public CheckBox ChannelCheckBox
        {
            get { return channelCheckBox; }
            set { channelCheckBox = value; }
        }

        public Label TypeLabel
        {
            get { return typeLabel; }
            set { typeLabel = value; }
        }

        public Label SensitivityLabel
        {
            get { return sensitivityLabel; }
            set { sensitivityLabel = value; }
        }

        public Label BandPassLabel
        {
            get { return bandPassLabel; }
            set { bandPassLabel = value; }
        }

        public Label BipolarLabel
        {
            get { return bipolarLabel; }
            set { bipolarLabel = value; }
        }

        public ComboBox NotchComboBox
        {
            get { return notchComboBox; }
            set { notchComboBox = value; }
        }

        /// <summary>
        /// Read-only, and recomputed from the combo box on every read, so it reflects whatever the
        /// user has selected since SetChannelControls ran.
        /// </summary>
        public int Notch
        {
            get { return this.GetNotch(); }
        }

        /// <summary>
        /// Only the checkbox takes the caller's tabIndex and channel number. The other controls get
        /// fixed settings and must be placed on a form by the caller.
        /// </summary>
        public ChannelControls(int channelNumber, int tabIndex)
        {
            this.channelCheckBox = new CheckBox();
            this.channelCheckBox.AutoSize = true;
            this.channelCheckBox.TabIndex = tabIndex;
            this.channelCheckBox.Text = "Channel " + channelNumber;
            this.channelCheckBox.UseVisualStyleBackColor = true;

            this.typeLabel = new Label();
            this.typeLabel.AutoSize = true;
            this.typeLabel.Text = "-";

            this.sensitivityLabel = new Label();
            this.sensitivityLabel.AutoSize = true;
            this.sensitivityLabel.Text = "-";
            this.sensitivityLabel.TextAlign = ContentAlignment.TopCenter;

            this.bandPassLabel = new Label();
            this.bandPassLabel.AutoSize = true;
            this.bandPassLabel.Text = "-";
            this.bandPassLabel.TextAlign = ContentAlignment.MiddleCenter;

            this.bipolarLabel = new Label();
            this.bipolarLabel.AutoSize = true;
            this.bipolarLabel.Text = "-";
            this.bipolarLabel.TextAlign = ContentAlignment.TopCenter;

            this.notchComboBox = new ComboBox();
            this.notchComboBox.FormattingEnabled = true;
            // Item order matters: index 0 is "none", which the constructor selects below so that
            // Notch has an item to read before SetChannelControls is called.
            this.notchComboBox.Items.AddRange(new object[] { "none", "50", "60" });
            this.notchComboBox.Name =
                "NochtComboBox";
            this.notchComboBox.Size = new System.Drawing.Size(75, 21);
            this.notchComboBox.TabIndex = 37;
            // DropDownList stops the user from typing free text, so the selected item stays one of
            // the three strings that GetNotch compares.
            notchComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.notchComboBox.SelectedIndex = 0;
        }

        public void SetChannelControls(
            bool @checked,
            string type,
            int sensitivity,
            string bandPass,
            bool isBipolar,
            int notch)
        {
            this.channelCheckBox.Checked = @checked;
            this.typeLabel.Text = type;

            // Sensitivity is treated as microvolts and scaled with integer division. For example,
            // 2000000 shows "2V", 1500 shows "1mV" because the fraction is dropped, and 250 shows
            // "250uV"; 0 shows "-".
            if (sensitivity == 0)
            {
                this.sensitivityLabel.Text = "-";
            }
            else
            {
                if (sensitivity >= 1000000)
                {
                    int sen = sensitivity / 1000000;
                    this.sensitivityLabel.Text = sen.ToString() + "V";
                }
                else if (sensitivity >= 1000)
                {
                    int sen = sensitivity / 1000;
                    this.sensitivityLabel.Text = sen.ToString() + "mV";
                }
                else
                {
                    int sen = sensitivity;
                    this.sensitivityLabel.Text = sen.ToString() + "uV";
                }
            }

            this.bandPassLabel.Text = bandPass;

            if (isBipolar)
            {
                this.bipolarLabel.Text = "Bipolar";
            }
            else
            {
                this.bipolarLabel.Text = "Unipolar";
            }

            // Only -1, 50 and 60 map to an item; any other value leaves the string null.
            string Notch = null;
            if (notch == -1)
            {
                Notch = "none";
            }
            else if (notch == 50)
            {
                Notch = "50";
            }
            else if (notch == 60)
            {
                Notch = "60";
            }

            // Selecting by the string picks the list item with the equal value, which keeps the
            // display in step with the numeric notch.
            this.notchComboBox.SelectedItem = Notch;
        }

        /// <summary>
        /// Inverse of the mapping in SetChannelControls: "none" gives -1 and "60" gives 60. Any
        /// other text, in practice "50", falls through to 50.
        /// </summary>
        private int GetNotch()
        {
            string notchText = (string)this.notchComboBox.SelectedItem;

            if (notchText.Equals("none"))
            {
                return -1;
            }
            else if (notchText.Equals("60"))
            {
                return 60;
            }
            else
            {
                return 50;
            }
        }
    }
}
