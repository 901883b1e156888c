using System;
using System.Windows.Forms;

namespace GMobiLabPlusToHdf5Converter
{
    /// <summary>
    /// Asks before a mobile-lab .bin recording is converted: shows the source file and lets the
    /// user choose the hdf5 file it is converted to.
    /// </summary>
    public class GMobiLabPlusFileConvertDialog : Form
    {
        private Label m_SourceLabel;
        private TextBox m_SourceTextBox;
        private Label m_TargetLabel;
        private TextBox m_TargetTextBox;
        private Button m_BrowseButton;
        private Button m_OKButton;
        private Button m_CancelButton;
        private SaveFileDialog m_TargetFileDialog;

        public string SourceFilename
        {
            get { return m_SourceTextBox.Text; }
            set { m_SourceTextBox.Text = value; }
        }

        public string TargetFilename
        {
            get { return m_TargetTextBox.Text; }
            set { m_TargetTextBox.Text = value; }
        }

        public GMobiLabPlusFileConvertDialog()
        {
            InitializeComponent();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // Opens the dialog at the proposed target name.
            m_TargetFileDialog.FileName = TargetFilename;
            if (m_TargetFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The target is replaced only on OK; Cancel keeps the previous name.
                TargetFilename = m_TargetFileDialog.FileName;
            }
        }

        private void InitializeComponent()
        {
            m_SourceLabel = new Label();
            m_SourceTextBox = new TextBox();
            m_TargetLabel = new Label();
            m_TargetTextBox = new TextBox();
            m_BrowseButton = new Button();
            m_OKButton = new Button();
            m_CancelButton = new Button();
            m_TargetFileDialog = new SaveFileDialog();
            SuspendLayout();

            m_SourceLabel.Location = new System.Drawing.Point(12, 15);
            m_SourceLabel.Size = new System.Drawing.Size(80, 13);
            m_SourceLabel.Text = "Source file:";

            m_SourceTextBox.Location = new System.Drawing.Point(95, 12);
            m_SourceTextBox.Name = "m_SourceTextBox";
            m_SourceTextBox.ReadOnly = true;
            m_SourceTextBox.Size = new System.Drawing.Size(380, 20);

            m_TargetLabel.Location = new System.Drawing.Point(12, 44);
            m_TargetLabel.Size = new System.Drawing.Size(80, 13);
            m_TargetLabel.Text = "Target file:";

            m_TargetTextBox.Location = new System.Drawing.Point(95, 41);
            m_TargetTextBox.Name = "m_TargetTextBox";
            m_TargetTextBox.Size = new System.Drawing.Size(347, 20);

            m_BrowseButton.Location = new System.Drawing.Point(448, 39);
            m_BrowseButton.Name = "m_BrowseButton";
            m_BrowseButton.Size = new System.Drawing.Size(27, 23);
            m_BrowseButton.Text = "...";
            m_BrowseButton.Click += BrowseButton_Click;

            m_OKButton.DialogResult = DialogResult.OK;
            m_OKButton.Location = new System.Drawing.Point(319, 75);
            m_OKButton.Name = "m_OKButton";
            m_OKButton.Size = new System.Drawing.Size(75, 23);
            m_OKButton.Text = "Convert";

            m_CancelButton.DialogResult = DialogResult.Cancel;
            m_CancelButton.Location = new System.Drawing.Point(400, 75);
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.Size = new System.Drawing.Size(75, 23);
            m_CancelButton.Text = "Cancel";

            m_TargetFileDialog.DefaultExt = "hdf5";
            m_TargetFileDialog.Filter = "HDF5 files|*.hdf5|All files|*";

            AcceptButton = m_OKButton;
            CancelButton = m_CancelButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(487, 110);
            Controls.Add(m_SourceLabel);
            Controls.Add(m_SourceTextBox);
            Controls.Add(m_TargetLabel);
            Controls.Add(m_TargetTextBox);
            Controls.Add(m_BrowseButton);
            Controls.Add(m_OKButton);
            Controls.Add(m_CancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GMobiLabPlusFileConvertDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Convert .bin recording to HDF5";
            ResumeLayout(false);
        }
    }
}
