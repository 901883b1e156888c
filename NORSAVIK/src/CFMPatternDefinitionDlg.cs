/*
 * Edits a list of named patterns, each holding a lower and an upper level range, a colour and a
 * visibility flag. The edit fields in the Pattern group box feed Add and Apply changes, which
 * write rows into the public list view; selecting a row copies it back into those fields. On
 * Validating, each non-empty level box is rewritten by CheckLevelString into an operator followed
 * by a number from 0 to 100. ConvertToOperatorAndNumber splits such a stored level string into a
 * LimitType, and EnableControls switches editing on or off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace NORSAVIK
{
    /// <summary>
    /// listView_Pattern is the only public control, so its rows are the part of the dialog's state
    /// that other code can reach directly.
    /// </summary>
    public class CFMPatternDefinitionDlg : Form
    {
        private Button b_Cancel;

        private Button b_Apply;

        /// <summary>
        /// Its DialogResult of OK ends a modal ShowDialog with that result when clicked.
        /// </summary>
        private Button b_OK;

        private GroupBox groupBox_Pattern;

        private Label label2;

        private Label label1;

        private TextBox tb_name;

        private Label label4;

        private Label label3;

        private CheckBox cb_Visible;

        /// <summary>
        /// Its BackColor is the colour the edit fields currently hold; it starts as RGB 255,128,128
        /// from InitializeComponent.
        /// </summary>
        private Button b_Color;

        private Label label8;

        private Label label9;

        private Label label7;

        private Label label6;

        public ListView listView_Pattern;

        private ColumnHeader columnHeader1;

        private ColumnHeader columnHeader2;

        private ColumnHeader columnHeader3;

        private ColumnHeader columnHeader4;

        private ColumnHeader columnHeader5;

        private ColumnHeader columnHeader6;

        private ColumnHeader columnHeader7;

        /// <summary>
        /// Validated with '&lt;', so a bare "80" here becomes "&lt;80".
        /// </summary>
        private TextBox tb_UL_To;

        /// <summary>
        /// Validated with '&gt;', so a bare "20" here becomes "&gt;20".
        /// </summary>
        private TextBox tb_UL_From;

        private TextBox tb_LL_To;

        private TextBox tb_LL_From;

        private Button b_Add;

        private Button b_Change;

        private Button b_Remove;

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null unless other code sets it;
        /// DisposeComponents checks for that.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// If building the controls fails, the partly built form is disposed before the exception
        /// is rethrown.
        /// </summary>
        public CFMPatternDefinitionDlg()
        {
            try
            {
                InitializeComponent();
            }
            catch
            {
                // Calls the base overload directly, so this class's Dispose override and
                // DisposeComponents are skipped for the half-built form.
                base.Dispose(true);
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// On .NET Framework this lets corrupted-state exceptions such as access violations pass
        /// through this method, so the finally block still runs and the base form is disposed.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                // Components are released only on explicit disposal, not when called from a
                // finalizer.
                if (disposing)
                {
                    DisposeComponents();
                }
            }
            finally
            {
                // Runs in finally so the base form is disposed even when disposing the components
                // throws.
                base.Dispose(disposing);
            }
        }

        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Layout is suspended while every control is sized and placed, so it is computed once at
        /// the end. Inside the group box the tab order runs name (4), lower from (6), lower to (8),
        /// upper from (10), upper to (12), colour (13), visible (14); the labels take lower indexes
        /// but are not tab stops.
        /// </summary>
        private void InitializeComponent()
        {
            b_Cancel = new System.Windows.Forms.Button();
            b_Apply = new System.Windows.Forms.Button();
            b_OK = new System.Windows.Forms.Button();
            groupBox_Pattern = new System.Windows.Forms.GroupBox();
            tb_UL_To = new System.Windows.Forms.TextBox();
            tb_UL_From = new System.Windows.Forms.TextBox();
            tb_LL_To = new System.Windows.Forms.TextBox();
            tb_LL_From = new System.Windows.Forms.TextBox();
            cb_Visible = new System.Windows.Forms.CheckBox();
            b_Color = new System.Windows.Forms.Button();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            tb_name = new System.Windows.Forms.TextBox();
            listView_Pattern = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader("(none)");
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            columnHeader6 = new System.Windows.Forms.ColumnHeader();
            columnHeader7 = new System.Windows.Forms.ColumnHeader();
            b_Add = new System.Windows.Forms.Button();
            b_Change = new System.Windows.Forms.Button();
            b_Remove = new System.Windows.Forms.Button();
            groupBox_Pattern.SuspendLayout();
            SuspendLayout();

            b_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            b_Cancel.Location = new System.Drawing.Point(534, 276);
            b_Cancel.Name = "b_Cancel";
            b_Cancel.Size = new System.Drawing.Size(75, 23);
            b_Cancel.TabIndex = 6;
            b_Cancel.Text = "Cancel";
            b_Cancel.UseVisualStyleBackColor = true;

            b_Apply.Location = new System.Drawing.Point(615, 276);
            b_Apply.Name = "b_Apply";
            b_Apply.Size = new System.Drawing.Size(75, 23);
            b_Apply.TabIndex = 7;
            b_Apply.Text = "Apply";
            b_Apply.UseVisualStyleBackColor = true;

            b_OK.BackColor = System.Drawing.SystemColors.Control;
            b_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            b_OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            b_OK.Location = new System.Drawing.Point(696, 276);
            b_OK.Name = "b_OK";
            b_OK.Size = new System.Drawing.Size(75, 23);
            b_OK.TabIndex = 8;
            b_OK.Text = "OK";
            b_OK.UseVisualStyleBackColor = false;

            groupBox_Pattern.Controls.Add(tb_UL_To);
            groupBox_Pattern.Controls.Add(tb_UL_From);
            groupBox_Pattern.Controls.Add(tb_LL_To);
            groupBox_Pattern.Controls.Add(tb_LL_From);
            groupBox_Pattern.Controls.Add(cb_Visible);
            groupBox_Pattern.Controls.Add(b_Color);
            groupBox_Pattern.Controls.Add(label8);
            groupBox_Pattern.Controls.Add(label9);
            groupBox_Pattern.Controls.Add(label7);
            groupBox_Pattern.Controls.Add(label6);
            groupBox_Pattern.Controls.Add(label4);
            groupBox_Pattern.Controls.Add(label3);
            groupBox_Pattern.Controls.Add(label2);
            groupBox_Pattern.Controls.Add(label1);
            groupBox_Pattern.Controls.Add(tb_name);
            groupBox_Pattern.Location = new System.Drawing.Point(12, 12);
            groupBox_Pattern.Name = "groupBox_Pattern";
            groupBox_Pattern.Size = new System.Drawing.Size(759, 83);
            groupBox_Pattern.TabIndex = 0;
            groupBox_Pattern.TabStop = false;
            groupBox_Pattern.Text = "Pattern";

            tb_UL_To.Location = new System.Drawing.Point(515, 48);
            tb_UL_To.Name = "tb_UL_To";
            tb_UL_To.Size = new System.Drawing.Size(76, 20);
            tb_UL_To.TabIndex = 12;

            tb_UL_From.Location = new System.Drawing.Point(407, 48);
            tb_UL_From.Name = "tb_UL_From";
            tb_UL_From.Size = new System.Drawing.Size(76, 20);
            tb_UL_From.TabIndex = 10;

            tb_LL_To.Location = new System.Drawing.Point(252, 48);
            tb_LL_To.Name = "tb_LL_To";
            tb_LL_To.Size = new System.Drawing.Size(76, 20);
            tb_LL_To.TabIndex = 8;

            tb_LL_From.AcceptsReturn = true;
            tb_LL_From.Location = new System.Drawing.Point(144, 48);
            tb_LL_From.Name = "tb_LL_From";
            tb_LL_From.Size = new System.Drawing.Size(76, 20);
            tb_LL_From.TabIndex = 6;

            cb_Visible.AutoSize = true;
            cb_Visible.Location = new System.Drawing.Point(692, 50);
            cb_Visible.Name = "cb_Visible";
            cb_Visible.Size = new System.Drawing.Size(56, 17);
            cb_Visible.TabIndex = 14;
            cb_Visible.Text = "Visible";
            cb_Visible.UseVisualStyleBackColor = true;

            b_Color.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            b_Color.Location = new System.Drawing.Point(631, 46);
            b_Color.Name = "b_Color";
            b_Color.Size = new System.Drawing.Size(28, 23);
            b_Color.TabIndex = 13;
            b_Color.UseVisualStyleBackColor = false;

            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(489, 51);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(23, 13);
            label8.TabIndex = 11;
            label8.Text = "To:";

            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(371, 51);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(33, 13);
            label9.TabIndex = 9;
            label9.Text = "From:";

            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(226, 51);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(23, 13);
            label7.TabIndex = 7;
            label7.Text = "To:";

            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(108, 51);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(33, 13);
            label6.TabIndex = 5;
            label6.Text = "From:";

            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(628, 21);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(34, 13);
            label4.TabIndex = 3;
            label4.Text = "Color:";

            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(371, 21);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(86, 13);
            label3.TabIndex = 2;
            label3.Text = "Upper level [µV]:";

            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(108, 21);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(86, 13);
            label2.TabIndex = 1;
            label2.Text = "Lower level [µV]:";

            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(11, 21);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 13);
            label1.TabIndex = 0;
            label1.Text = "Name:";

            tb_name.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tb_name.Location = new System.Drawing.Point(14, 48);
            tb_name.Name = "tb_name";
            tb_name.Size = new System.Drawing.Size(76, 20);
            tb_name.TabIndex = 4;

            listView_Pattern.Columns.AddRange(
                new System.Windows.Forms.ColumnHeader[]
                {
                    columnHeader1,
                    columnHeader2,
                    columnHeader3,
                    columnHeader4,
                    columnHeader5,
                    columnHeader6,
                    columnHeader7
                });
            listView_Pattern.FullRowSelect = true;
            listView_Pattern.GridLines = true;
            listView_Pattern.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listView_Pattern.Location = new System.Drawing.Point(12, 130);
            listView_Pattern.Name = "listView_Pattern";
            listView_Pattern.Size = new System.Drawing.Size(759, 140);
            listView_Pattern.TabIndex = 4;
            listView_Pattern.UseCompatibleStateImageBehavior = false;
            listView_Pattern.View = System.Windows.Forms.View.Details;

            columnHeader1.Text = "Name";
            columnHeader1.Width = 89;
            columnHeader2.Text = "Lower level From";
            columnHeader2.Width = 121;
            columnHeader3.Text = "Lower level To";
            columnHeader3.Width = 116;
            columnHeader4.Text = "Upper level From";
            columnHeader4.Width = 121;
            columnHeader5.Text = "Upper level To";
            columnHeader5.Width = 122;
            columnHeader6.Text = "Color";
            columnHeader6.Width = 119;
            columnHeader7.Text = "Visible";
            columnHeader7.Width = 66;

            b_Add.Location = new System.Drawing.Point(12, 101);
            b_Add.Name = "b_Add";
            b_Add.Size = new System.Drawing.Size(93, 23);
            b_Add.TabIndex = 1;
            b_Add.Text = " Add";
            b_Add.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            b_Add.UseVisualStyleBackColor = true;

            b_Change.Location = new System.Drawing.Point(210, 101);
            b_Change.Name = "b_Change";
            b_Change.Size = new System.Drawing.Size(93, 23);
            b_Change.TabIndex = 3;
            b_Change.Text = "Apply changes";
            b_Change.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            b_Change.UseVisualStyleBackColor = true;

            b_Remove.Location = new System.Drawing.Point(111, 101);
            b_Remove.Name = "b_Remove";
            b_Remove.Size = new System.Drawing.Size(93, 23);
            b_Remove.TabIndex = 2;
            b_Remove.Text = "Remove";
            b_Remove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            b_Remove.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(779, 307);
            Controls.Add(b_Remove);
            Controls.Add(b_Change);
            Controls.Add(b_Add);
            Controls.Add(listView_Pattern);
            Controls.Add(b_Cancel);
            Controls.Add(b_Apply);
            Controls.Add(b_OK);
            Controls.Add(groupBox_Pattern);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CFMPatternDefinitionDlg";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "CFM Pattern Definition";

            groupBox_Pattern.ResumeLayout(false);
            groupBox_Pattern.PerformLayout();
            ResumeLayout(false);
            InitializeEvents();
        }

        /// <summary>
        /// Called last in InitializeComponent, after every control it attaches to exists.
        /// </summary>
        private void InitializeEvents()
        {
            SuspendLayout();

            b_Cancel.Click += new System.EventHandler(b_Cancel_Click);
            b_Apply.Click += new System.EventHandler(b_Apply_Click);
            b_OK.Click += new System.EventHandler(b_OK_Click);
            tb_UL_To.Validating += new System.ComponentModel.CancelEventHandler(tb_UL_To_Validating);
            tb_UL_From.Validating += new System.ComponentModel.CancelEventHandler(tb_UL_From_Validating);
            tb_LL_To.Validating += new System.ComponentModel.CancelEventHandler(tb_LL_To_Validating);
            tb_LL_From.Validating += new System.ComponentModel.CancelEventHandler(tb_LL_From_Validating);
            b_Color.Click += new System.EventHandler(b_Color_Click);
            tb_name.TextChanged += new System.EventHandler(tb_name_TextChanged);
            listView_Pattern.Leave += new System.EventHandler(listView_Pattern_Leave);
            listView_Pattern.ItemSelectionChanged +=
                new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(listView_Pattern_ItemSelectionChanged);
            b_Add.Click += new System.EventHandler(b_Add_Click);
            b_Change.Click += new System.EventHandler(b_Change_Click);
            b_Remove.Click += new System.EventHandler(b_Remove_Click);
            Load += new System.EventHandler(CFMPatternDefinitionDlg_Load);

            ResumeLayout(false);
        }

        private void CFMPatternDefinitionDlg_Load(object sender, System.EventArgs e)
        {
        }

        private void b_OK_Click(object sender, System.EventArgs e)
        {
        }

        private void b_Apply_Click(object sender, System.EventArgs e)
        {
        }

        private void b_Cancel_Click(object sender, System.EventArgs e)
        {
            // For a modal dialog, Close ends ShowDialog with Cancel, the same result the button's
            // DialogResult gives.
            Close();
        }

        /// <summary>
        /// The chosen colour is held only in the button's BackColor, which Add and Change read.
        /// Cancelling the picker leaves it unchanged.
        /// </summary>
        private void b_Color_Click(object sender, System.EventArgs e)
        {
            // colorDialog.Color is not preset, so the picker opens at its default colour rather
            // than the current one.
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                Color color = colorDialog.Color;
                b_Color.BackColor = color;
            }
        }

        private void b_Add_Click(object sender, System.EventArgs e)
        {
            // Reads every edit field first; the row is built only when all five text fields are
            // non-empty and the name is not already a key in the list.
            ListViewItem listViewItem = new ListViewItem();
            string name = tb_name.Text;
            string lowerLevelFrom = tb_LL_From.Text;
            string lowerLevelTo = tb_LL_To.Text;
            string upperLevelFrom = tb_UL_From.Text;
            string upperLevelTo = tb_UL_To.Text;
            // Visibility is stored as text, and the selection handler compares it with "TRUE"
            // exactly.
            string visible = "FALSE";
            if (cb_Visible.Checked)
            {
                visible = "TRUE";
            }

            // Level boxes left empty are not normalised by their Validating handlers, so this
            // check still sees them as missing.
            if (name != string.Empty && lowerLevelFrom != string.Empty && lowerLevelTo != string.Empty && upperLevelFrom != string.Empty &&
                upperLevelTo != string.Empty)
            {
                // The key lookup ignores case, and tb_name forces upper case anyway, so "abc" and
                // "ABC" count as the same name.
                if (listView_Pattern.Items.ContainsKey(name))
                {
                    MessageBox.Show("Name must be unique.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Name doubles as the collection key, so ContainsKey above can find
                    // duplicates.
                    listViewItem.Name = name;
                    listViewItem.Text = name;
                    // Subitem order must match the column order, because Change and the selection
                    // handler read these by index: 1-4 levels, 5 colour, 6 visibility.
                    listViewItem.SubItems.Add(lowerLevelFrom);
                    listViewItem.SubItems.Add(lowerLevelTo);
                    listViewItem.SubItems.Add(upperLevelFrom);
                    listViewItem.SubItems.Add(upperLevelTo);
                    // The colour column shows no text, only its back colour.
                    listViewItem.SubItems.Add("");
                    listViewItem.SubItems.Add(visible);
                    // Without this the subitem BackColor set below would be ignored and the row
                    // style used instead.
                    listViewItem.UseItemStyleForSubItems = false;
                    Color backColor = b_Color.BackColor;
                    // Index 5 is the empty colour subitem added above, because index 0 is the item
                    // text and the four levels take 1 to 4.
                    listViewItem.SubItems[5].BackColor = backColor;
                    // New rows are appended after the existing ones.
                    listView_Pattern.Items.Add(listViewItem);
                }
            }
            else
            {
                MessageBox.Show("All fields must be specified.", "Info", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        private void b_Remove_Click(object sender, System.EventArgs e)
        {
            // With nothing selected, MoveNext fails at once and no row is removed.
            IEnumerator enumerator = listView_Pattern.SelectedItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ((ListViewItem)enumerator.Current).Remove();
            }
        }

        /// <summary>
        /// Overwrites the single selected row with the edit fields, using the same subitem layout
        /// as Add. With nothing selected, nothing changes.
        /// </summary>
        private void b_Change_Click(object sender, System.EventArgs e)
        {
            ListViewItem listViewItem = null;
            ListView.SelectedListViewItemCollection selectedItems = listView_Pattern.SelectedItems;
            IEnumerator enumerator = selectedItems.GetEnumerator();
            // With two or more rows selected, only the message is shown and no row is touched.
            if (selectedItems.Count > 1)
            {
                MessageBox.Show("Multiple selections are not allowed.", "Info", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            else if (enumerator.MoveNext())
            {
                listViewItem = (ListViewItem)enumerator.Current;
                listViewItem.SubItems[0].Text = tb_name.Text;
                // Text and key are updated together, so later ContainsKey checks in Add find the
                // row under its new name.
                listViewItem.Name = tb_name.Text;
                listViewItem.SubItems[1].Text = tb_LL_From.Text;
                listViewItem.SubItems[2].Text = tb_LL_To.Text;
                listViewItem.SubItems[3].Text = tb_UL_From.Text;
                listViewItem.SubItems[4].Text = tb_UL_To.Text;
                Color backColor = b_Color.BackColor;
                listViewItem.SubItems[5].BackColor = backColor;
                if (cb_Visible.Checked)
                {
                    // Written in the same "TRUE"/"FALSE" form that Add uses and the selection
                    // handler reads.
                    listViewItem.SubItems[6].Text = "TRUE";
                }
                else
                {
                    listViewItem.SubItems[6].Text = "FALSE";
                }
            }
        }

        /// <summary>
        /// Normalises a level entry to an operator followed by a number clamped to 0..100. Only
        /// cOperator and '=' are recognised, in that order, and only if they appear somewhere in
        /// the entry; with neither, cOperator alone is used. With '&lt;', "=&lt;5" gives "&lt;=5",
        /// "=45" gives "=45" and "abc" gives "&lt;0". With '&gt;', "&gt;=150" gives "&gt;=100".
        /// </summary>
        private string CheckLevelString(string strLevel, [MarshalAs(UnmanagedType.U2)] char cOperator)
        {
            string strOperator = string.Empty;
            string text = string.Empty;
            if (strLevel.IndexOf(cOperator) != -1)
            {
                strOperator += cOperator;
            }

            if (strLevel.IndexOf('=') != -1)
            {
                strOperator += "=";
            }

            // Only reached when the entry holds neither character; with '>', "42" becomes ">42".
            if (strOperator.Length == 0)
            {
                strOperator += cOperator;
            }

            float num = 0f;
            int i = 0;
            // The guard plus do-while works as an ordinary loop, so an empty entry adds nothing to
            // text.
            if (i < strLevel.Length)
            {
                do
                {
                    // Every other character is dropped, the minus sign and '.' included. The comma
                    // is kept because Convert.ToSingle parses with the current culture.
                    if (char.IsDigit(strLevel[i]) || strLevel[i] == ',')
                    {
                        text += strLevel[i];
                    }

                    i = i + 1;
                } while (i < strLevel.Length);
            }

            if (string.IsNullOrEmpty(text))
            {
                num = 0f;
            }
            else
            {
                // If parsing fails, num stays 0, so the entry becomes the operator followed by 0.
                try
                {
                    // Under a culture whose group separator is ',', "1,5" parses as 15; where ','
                    // is the decimal separator it gives 1.5.
                    num = Convert.ToSingle(text);
                }
                catch (Exception)
                {
                }

                // Because '-' was dropped, "-20" reaches here as 20, so with '<' it becomes "<20"
                // rather than being clamped to 0.
                if (num < 0f)
                {
                    num = 0f;
                }
                else if (num > 100f)
                {
                    num = 100f;
                }
            }

            // Formatted with the current culture, so the decimal separator matches what
            // Convert.ToSingle accepts on the next validation.
            string value = Convert.ToString(num);
            // With '<' and 37.5 under a comma-decimal culture, this returns "<37,5".
            return strOperator + value;
        }

        private void tb_name_TextChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// e.Cancel is never set, so focus always moves on. The box shows the normalised text
        /// instead.
        /// </summary>
        private void tb_LL_From_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string text = tb_LL_From.Text;
            if (text.Length != 0)
            {
                // From boxes use '>', so a bare number gets '>' in front of it.
                text = CheckLevelString(text, '>');
                tb_LL_From.Text = text;
            }
        }

        private void tb_UL_From_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string text = tb_UL_From.Text;
            if (text.Length != 0)
            {
                // Same rule as the lower From box: '>' is the default operator.
                text = CheckLevelString(text, '>');
                tb_UL_From.Text = text;
            }
        }

        private void tb_LL_To_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string text = tb_LL_To.Text;
            if (text.Length != 0)
            {
                // To boxes use '<', so "=45" stays "=45" but a bare "45" becomes "<45".
                text = CheckLevelString(text, '<');
                tb_LL_To.Text = text;
            }
        }

        private void tb_UL_To_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string text = tb_UL_To.Text;
            if (text.Length != 0)
            {
                // Same rule as the lower To box: '<' is the default operator.
                text = CheckLevelString(text, '<');
                tb_UL_To.Text = text;
            }
        }

        /// <summary>
        /// Fires on both select and deselect. It copies the first selected row into the edit
        /// fields. When nothing is selected, the fields keep their last values.
        /// </summary>
        private void listView_Pattern_ItemSelectionChanged(object sender,
            System.Windows.Forms.ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem listViewItem = null;
            IEnumerator enumerator = listView_Pattern.SelectedItems.GetEnumerator();
            // Only the first selected row is copied; on a deselect that leaves nothing selected,
            // MoveNext fails and the fields are left as they are.
            if (enumerator.MoveNext())
            {
                listViewItem = (ListViewItem)enumerator.Current;
                tb_name.Text = listViewItem.SubItems[0].Text;
                // Setting Text from code does not raise Validating, so the stored strings are
                // shown exactly as held in the row.
                tb_LL_From.Text = listViewItem.SubItems[1].Text;
                tb_LL_To.Text = listViewItem.SubItems[2].Text;
                tb_UL_From.Text = listViewItem.SubItems[3].Text;
                tb_UL_To.Text = listViewItem.SubItems[4].Text;
                // The colour comes from the subitem's BackColor, since that cell's text is empty.
                Color backColor = listViewItem.SubItems[5].BackColor;
                b_Color.BackColor = backColor;
                // Visibility is stored as the text "TRUE" or "FALSE" in column 6.
                if (listViewItem.SubItems[6].Text == "TRUE")
                {
                    cb_Visible.Checked = true;
                }
                else
                {
                    cb_Visible.Checked = false;
                }
            }
        }

        private void listView_Pattern_Leave(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Splits a stored level string into its operator and number. Every '&lt;', '&gt;' and '='
        /// is appended in the order found. Only digits and the decimal comma form the number, so an
        /// entry without either gives a limit of 0.
        /// </summary>
        public LimitType ConvertToOperatorAndNumber(string In)
        {
            string text = string.Empty;
            // Both fields are assigned before use, which C# requires for a struct local declared
            // without new.
            LimitType result;
            result.strOperator = string.Empty;
            result.limit = 0f;
            int i = 0;
            // In must not be null, since In.Length is read here.
            if (i < In.Length)
            {
                do
                {
                    if (In[i] == '<' || In[i] == '>' || In[i] == '=')
                    {
                        // Operators keep their input order, so "=<5" gives "=<", whereas
                        // CheckLevelString would produce "<=" from the same text.
                        result.strOperator += In[i];
                    }

                    if (char.IsDigit(In[i]) || In[i] == ',')
                    {
                        text += In[i];
                    }

                    i = i + 1;
                } while (i < In.Length);
            }

            if (string.IsNullOrEmpty(text))
            {
                result.limit = 0f;
            }
            else
            {
                // Here, unlike in CheckLevelString, a parse failure throws out to the caller, and
                // the value is not clamped to 0..100.
                result.limit = Convert.ToSingle(text);
            }

            return result;
        }

        /// <summary>
        /// Disabling the group box also disables everything inside it. The list view and Cancel
        /// stay enabled, so the list can still be browsed and the dialog closed.
        /// </summary>
        public void EnableControls([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            b_Apply.Enabled = enable;
            b_OK.Enabled = enable;
            groupBox_Pattern.Enabled = enable;
            // Each child also gets its own Enabled value, so the children match the group box
            // whether it is being turned on or off.
            tb_UL_To.Enabled = enable;
            tb_UL_From.Enabled = enable;
            tb_LL_To.Enabled = enable;
            tb_LL_From.Enabled = enable;
            cb_Visible.Enabled = enable;
            b_Color.Enabled = enable;
            tb_name.Enabled = enable;
            b_Add.Enabled = enable;
            b_Change.Enabled = enable;
            b_Remove.Enabled = enable;
        }

        /// <summary>
        /// Result of ConvertToOperatorAndNumber. strOperator may be empty.
        /// </summary>
        public struct LimitType
        {
            /// <summary>
            /// Operator characters in input order, for example "&lt;=" from "&lt;=12"; empty when
            /// the string holds none.
            /// </summary>
            public string strOperator;

            /// <summary>
            /// Parsed with the current culture; 0 when the string holds no digits or commas.
            /// </summary>
            public float limit;
        }
    }
}
