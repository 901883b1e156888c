/*
 * Hosts a FindFileControl in a dialog so the user can pick a file from a database directory. The
 * control is created in the constructor rather than by the designer, and it starts listing the
 * directory only once the form is shown. Pressing OK or double-clicking a cell copies the
 * control's selection into SelectedFile and sets DialogResult to OK. With no selection, a message
 * is shown and the dialog stays open.
 */
using System.IO;
using System.Windows.Forms;

namespace Hdf5Database
{
    public partial class FindFileDialog : Form
    {
        /// <summary>
        /// Set only in OKButton_Click, so it stays null unless a selection was confirmed.
        /// </summary>
        private FileInfo m_SelectedFile;

        public DirectoryInfo DatabaseDirectory
        {
            set
            {
                m_FindFileControl.DatabaseDirectory = value;
            }
            get
            {
                return m_FindFileControl.DatabaseDirectory;
            }
        }

        public FileInfo SelectedFile
        {
            get { return m_SelectedFile; }
        }

        public FindFileDialog()
        {
            InitializeComponent();

            m_FindFileControl = new FindFileControl();
            m_FindFileControl.Anchor = 
				AnchorStyles.Top | 
				AnchorStyles.Bottom | 
				AnchorStyles.Left | 
				AnchorStyles.Right;
            // Starts with no directory; callers supply one through DatabaseDirectory before the
            // form is shown.
            m_FindFileControl.DatabaseDirectory = null;
            m_FindFileControl.Location = new System.Drawing.Point(0, 0);
            m_FindFileControl.Name = "m_FindFileControl";
            m_FindFileControl.TabIndex = 31;
            m_FindFileControl.CellDoubleClicked += CellDoubleClicked;
            Controls.Add(m_FindFileControl);
        }

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            if (m_FindFileControl.SelectedFile == null)
            {
                MessageBox.Show(
                    Messages.NoFileSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            m_SelectedFile = m_FindFileControl.SelectedFile;

            // Setting DialogResult marks the dialog as confirmed; the Cancel path closes with the
            // button's designer-set Cancel result instead.
            DialogResult = DialogResult.OK; 

            Close();
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void FindFileDialog_Load(object sender, System.EventArgs e)
        {
        }

        private void FindFileDialog_Shown(object sender, System.EventArgs e)
        {
            m_FindFileControl.BeginShowDirectoryContents();
        }

        private void CopyTableButton_Click(object sender, System.EventArgs e)
        {
            Clipboard.SetDataObject(m_FindFileControl.GetClipBoardContent());
        }

        /// <summary>
        /// Routes through the OK handler so a double-click gets the same empty-selection check.
        /// </summary>
        private void CellDoubleClicked(object sender, System.EventArgs e)
        {
            OKButton_Click(sender, e);
        }
    }
}
