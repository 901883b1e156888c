/*
 * Lets the user choose a folder of HDF5 data files, filter them by last name, first name and an
 * optional date of birth, and pick one from a sortable grid. Each filter change, a new folder from
 * Browse or the path box, and each BeginShowDirectoryContents call run Search. Search clears the
 * grid and the match count, then either replays the SearchFilesDialog's cached file list or shows
 * the dialog to scan the folder. Found files come back through NewHdf5FilesFoundHandler, which
 * filters them with DataSetFinder.Find and appends the matches as rows. Rows hold paths relative
 * to DatabaseDirectory, and SelectedFile rebuilds full paths from that same directory.
 */
using FendaRel;
using IO_HDF5;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Hdf5Database
{
    /// <summary>
    /// This is a GUI interface to define the selection.
    /// </summary>
    public class FindFileControl : UserControl
    {
        /// <summary>
        /// Each value is also the column index in the grid. The order must match the columns added
        /// in InitializeComponent. Birthday is the DayOfBirth column.
        /// </summary>
        private enum GridColumnIndex
        {
            LastName,
            FirstName,
            Birthday,
            RecordingDate,
            Length,
            Filename,
            /// <summary>
            /// Seven values in all, which is why AddDataGridViewRows sizes its row array to 7.
            /// </summary>
            VideoRecorded
        }

        /// <summary>
        /// Raised with the grid's DataGridViewCellEventArgs, and with this control as sender, when
        /// a data row is double-clicked.
        /// </summary>
        public event EventHandler CellDoubleClicked;

        /// <summary>
        /// Root folder for the search and the base that grid filenames are made relative to.
        /// </summary>
        private DirectoryInfo m_DatabaseDirectory;
        /// <summary>
        /// Created once and kept for the control's lifetime, so its cache and its files-found count
        /// carry over between searches.
        /// </summary>
        private SearchFilesDialog m_SearchFilesDialog;

        private IContainer components;
        private TextBox m_FirstNameTextBox;
        private TextBox m_LastNameTextBox;
        private DateTimePicker m_DayOfBirthDateTimePicker;
        private DataGridView m_MatchingDataSetsGridView;
        /// <summary>
        /// Hidden in InitializeComponent; searches are started by the filter, folder and checkbox
        /// handlers instead.
        /// </summary>
        private Button SearchButton;
        private CheckBox m_DayOfBirthCheckBox;
        private DataGridViewTextBoxColumn LastName;
        private DataGridViewTextBoxColumn FirstName;
        private DataGridViewTextBoxColumn DayOfBirth;
        private DataGridViewTextBoxColumn RecordingDate;
        private DataGridViewTextBoxColumn Length;
        private DataGridViewTextBoxColumn Filename;
        private DataGridViewTextBoxColumn VideoRecorded;
        private TextBox m_MatchSearchTextBox;
        /// <summary>
        /// Shows the dialog's count of files found, while m_MatchSearchTextBox shows the running
        /// match count.
        /// </summary>
        private TextBox m_AvailableDatSetsTextBox;
        private GroupBox groupBox1;
        private CheckBox m_IncludeSubFoldersCheckBox;
        /// <summary>
        /// Offers folder auto-completion; typed paths are applied only when the box loses focus.
        /// </summary>
        private TextBox m_PathTextBox;
        private Label firstnameLabel;
        private FolderBrowserDialog m_FolderBrowserDialog;

        public FindFileControl()
        {
            InitializeComponent();
            m_SearchFilesDialog = new SearchFilesDialog();
            // The handler is attached once here, so every scan or cache replay for this control
            // goes through it.
            m_SearchFilesDialog.NewHdf5FilesFound += NewHdf5FilesFoundHandler;
        }

        /// <summary>
        /// Runs a full search of the current DatabaseDirectory, so callers set that property first.
        /// </summary>
        public void BeginShowDirectoryContents()
        {
            Search();
        }
        
        public DirectoryInfo DatabaseDirectory
        {
            get {
                return m_DatabaseDirectory;
            }
            set 
            {
                m_DatabaseDirectory = value;
                // Setting Text from code only mirrors the folder; it neither searches nor updates
                // m_FileInfoReader.
                m_PathTextBox.Text = (m_DatabaseDirectory != null) ? m_DatabaseDirectory.FullName : string.Empty;
            }
        }

        public FileInfo SelectedFile
        {
            // Recomputed on each read from the current selection and DatabaseDirectory.
            get { return GetSelectedFile();}
        }
        
        /// <summary>
        /// Copies every row of the grid, with header text, as a DataObject.
        /// </summary>
        public DataObject GetClipBoardContent()
        {
            if (m_MatchingDataSetsGridView.Rows.Count == 0)
            {
                // An empty grid gives an empty DataObject instead of touching SelectedRows.
                return new DataObject();
            }

            // Assumes a row is selected.
            int rowIndex = m_MatchingDataSetsGridView.SelectedRows[0].Index;

            // Multi-select is on only long enough for SelectAll to copy every row with headers.
            // Afterwards the row that was selected before is selected again.
            m_MatchingDataSetsGridView.MultiSelect = true;
            m_MatchingDataSetsGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            m_MatchingDataSetsGridView.SelectAll();
            // Taken while every row is selected, so the copy holds the whole grid rather than only
            // the chosen row.
            DataObject obj = m_MatchingDataSetsGridView.GetClipboardContent();
            m_MatchingDataSetsGridView.MultiSelect = false;
            // Restores the single-row selection that SelectAll replaced.
            m_MatchingDataSetsGridView.Rows[rowIndex].Selected = true;
            return obj;
        }

        /// <summary>
        /// Its Directory is kept in step with each new folder picked through Browse or the path
        /// box.
        /// </summary>
        private DataFileInfoReader m_FileInfoReader = new DataFileInfoReader();

        private void AddDataGridViewRows(List<DataFileInfo> newRows)
        {
            // Rows.Add copies the values into new cells, so one array can be refilled for each
            // row.
            string[] newValues = new string[7];

            foreach (DataFileInfo d in newRows)
            {
                newValues[(int)GridColumnIndex.LastName] = d.LastName;
                newValues[(int)GridColumnIndex.FirstName] = d.FirstName;
                // A default DateTime means no birthday and is shown as an empty cell.
                newValues[(int)GridColumnIndex.Birthday] = (d.Birthday == new DateTime() ? 
                    string.Empty :
                    d.Birthday.ToShortDateString());
                // Written with the default ToString, which MatchingDataSetsGridView_SortCompare
                // later parses back with DateTime.Parse.
                newValues[(int)GridColumnIndex.RecordingDate] = d.RecordingDate.ToString();
                newValues[(int)GridColumnIndex.Length] = d.Length.ToString();
                // Reads m_DatabaseDirectory.FullName, so rows can be added only while a directory
                // is set.
                newValues[(int)GridColumnIndex.Filename] = GetRelativePath(d.FileInfo, m_DatabaseDirectory);
                newValues[(int)GridColumnIndex.VideoRecorded] = d.VideoRecorded ? "yes" : "no";
                m_MatchingDataSetsGridView.Rows.Add(newValues);
            }
        }

        private FileInfo GetSelectedFile()
        {
            FileInfo selectedFile = null;
            if (m_MatchingDataSetsGridView.SelectedRows.Count == 1)
            {
                DataGridViewTextBoxCell filenameCell = m_MatchingDataSetsGridView.SelectedRows[0].Cells[(int)GridColumnIndex.Filename] as DataGridViewTextBoxCell;
                // Rebuilds the full path from the current DatabaseDirectory and the relative name
                // in the Filename cell. The result is null unless exactly one row is selected.
                selectedFile = new FileInfo(Path.Combine(DatabaseDirectory.FullName, (string)filenameCell.Value));
            }
            return selectedFile;
        }

        private string GetRelativePath(FileInfo fileInfo, DirectoryInfo baseDirectory)
        {
            // Strips the base path as a prefix, so the file must lie under baseDirectory. For
            // "C:\Data" and "C:\Data\sub\r.h5" the result is "sub\r.h5".
            return fileInfo.FullName.Substring(baseDirectory.FullName.Length).TrimStart(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// With a month/day culture, text order puts 10/1/2020 before 9/1/2020; comparing the
        /// parsed dates here puts it after.
        /// </summary>
        private void MatchingDataSetsGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            string columName = e.Column.Name;
            if (columName == DayOfBirth.Name ||
                columName == RecordingDate.Name)
            {
                // Empty cells sort as the default DateTime, before every real date in ascending
                // order. Parsing uses the current culture, like the strings written when the rows
                // were added. Other columns keep the grid's own text comparison.
                DateTime date1 = (e.CellValue1.ToString() == string.Empty ? 
                    new DateTime() : 
                    DateTime.Parse(e.CellValue1.ToString()));
                DateTime date2 = (e.CellValue2.ToString() == string.Empty ?
                    new DateTime() :
                    DateTime.Parse(e.CellValue2.ToString()));
                e.SortResult = DateTime.Compare(date1, date2);
                // The grid uses SortResult only when Handled is true; without it the text
                // comparison would win.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Running total of matches for the current search; Search resets it to zero.
        /// </summary>
        private int m_MatchingFilesFound = 0;

        /// <summary>
        /// The search dialog may raise this from another thread, so the call is re-run on the UI
        /// thread. It can run several times per search, and each run appends rows and adds to the
        /// match count.
        /// </summary>
        private void NewHdf5FilesFoundHandler(List<DataFileInfo> hdf5Files)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<List<DataFileInfo>>(NewHdf5FilesFoundHandler), new object[] { hdf5Files });
                // Invoke waits for the call on the UI thread, and the return keeps the body from
                // running a second time on this thread.
                return;
            }

            // Null when the checkbox is clear, so the date of birth is then no filter at all.
            DateTime? dateOfBirth = m_DayOfBirthCheckBox.Checked ? 
                new DateTime?(m_DayOfBirthDateTimePicker.Value) : 
                null;

            List<DataFileInfo> dataSetList = DataSetFinder.Find(hdf5Files, m_FirstNameTextBox.Text, m_LastNameTextBox.Text, dateOfBirth);

            if (dataSetList.Count > 0)
            {
                AddDataGridViewRows(dataSetList);
            }

            // Grows with each batch, so the count covers every batch of the current search.
            m_MatchingFilesFound += dataSetList.Count;
            // The total comes from the dialog's count of files found, not from the matches.
            m_AvailableDatSetsTextBox.Text =  m_SearchFilesDialog.FilesFound.ToString();
            m_MatchSearchTextBox.Text = m_MatchingFilesFound.ToString();
        }

        private void Search()
        {
            m_SearchFilesDialog.Directory = m_DatabaseDirectory;
            // The checkbox chooses between the top folder only and all of its subfolders.
            m_SearchFilesDialog.SearchOption = (m_IncludeSubFoldersCheckBox.Checked) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            // The count and rows are cleared before results arrive, because the handler only
            // appends.
            m_MatchingFilesFound = 0;
            m_MatchingDataSetsGridView.Rows.Clear();
            // A valid cache is replayed through the same handler, so changed filters are applied
            // without scanning the folder again.
            if (m_SearchFilesDialog.CacheValid)
            {
                // Runs on the UI thread at once, filling the grid before Search returns.
                NewHdf5FilesFoundHandler(m_SearchFilesDialog.CachedHdf5FileInfos);
                return;
            }
            // When no valid cache exists, results arrive later through the NewHdf5FilesFound
            // event.
            m_SearchFilesDialog.ShowDialog();
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // DatabaseDirectory must be set before browsing.
            m_FolderBrowserDialog.SelectedPath = DatabaseDirectory.FullName;
            if (m_FolderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Going through the property also puts the new path into the path box.
                DatabaseDirectory = new DirectoryInfo(m_FolderBrowserDialog.SelectedPath);
                m_FileInfoReader.Directory = DatabaseDirectory;
            }
            // Runs even when the browser is cancelled, so the current folder is searched again.
            Search();
        }

        /// <summary>
        /// Every keystroke in a filter box starts a new search.
        /// </summary>
        private void LastNameTextBox_TextChanged(object sender, EventArgs e)
        {
            Search();
        }

        private void FirstNameTextBox_TextChanged(object sender, EventArgs e)
        {
            Search();
        }

        /// <summary>
        /// A new date searches again even with the checkbox clear, giving the same rows, since the
        /// date is ignored then.
        /// </summary>
        private void DayOfBirthDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            Search();
        }

        private void IncludeSubFoldersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Search();
        }

        /// <summary>
        /// Checking or clearing the box adds or removes the date filter on the next search.
        /// </summary>
        private void DayOfBirthCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Search();
        }

        private void MatchingDataSetsGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicks on the header row, index -1, are not passed on.
            if (e.RowIndex >= 0)
            {
                // Handlers get the grid's event args, so e.RowIndex names the row that was
                // double-clicked.
                CellDoubleClicked.Invoke(this, e);
            }
        }
        
        private void PathTextBox_Leave(object sender, EventArgs e)
        {
            // Built up front so the missing-folder branch and the exception branch both share the
            // same prefix.
            string message = Messages.CouldNotOpenDirectory + "\"" + m_PathTextBox.Text + "\"\n Reason: ";

            // Only user edits count. Setting Text through DatabaseDirectory leaves Modified false,
            // so leaving the box afterwards does not search again.
            if (m_PathTextBox.Modified)
            {
                try
                {
                    // Sets the field rather than the property, so the text the user typed is left
                    // as it is.
                    m_DatabaseDirectory = new DirectoryInfo(m_PathTextBox.Text);
                    if (m_DatabaseDirectory.Exists)
                    {
                        // The reader's directory changes only for a folder that exists, just
                        // before searching it.
                        m_FileInfoReader.Directory = DatabaseDirectory;
                        Search();
                    }
                    else
                    {
                        MessageBox.Show(message + Messages.DirectoryNotExists, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    // Path text that cannot form a DirectoryInfo throws, and the reason is shown
                    // instead.
                    MessageBox.Show(message + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void m_PathTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys go to the box unchanged.
            if (e.KeyCode == Keys.Enter)
            {
                // Moving focus to the first-name box also raises Leave on the path box, which
                // applies a typed path.
                this.GetNextControl(this.Parent, true);
                m_FirstNameTextBox.Focus();
            }
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose, then the base class
        /// releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and attaches the event handlers; the grid columns are added in the
        /// order that GridColumnIndex relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.firstnameLabel = new Label();
            this.m_DayOfBirthCheckBox = new CheckBox();
            this.m_FirstNameTextBox = new TextBox();
            this.m_LastNameTextBox = new TextBox();
            this.m_DayOfBirthDateTimePicker = new DateTimePicker();
            this.m_MatchingDataSetsGridView = new DataGridView();
            this.LastName = new DataGridViewTextBoxColumn();
            this.FirstName = new DataGridViewTextBoxColumn();
            this.DayOfBirth = new DataGridViewTextBoxColumn();
            this.RecordingDate = new DataGridViewTextBoxColumn();
            this.Length = new DataGridViewTextBoxColumn();
            this.Filename = new DataGridViewTextBoxColumn();
            this.VideoRecorded = new DataGridViewTextBoxColumn();
            this.m_MatchSearchTextBox = new TextBox();
            this.m_AvailableDatSetsTextBox = new TextBox();
            this.SearchButton = new Button();
            this.groupBox1 = new GroupBox();
            this.m_IncludeSubFoldersCheckBox = new CheckBox();
            this.m_PathTextBox = new TextBox();
            this.m_FolderBrowserDialog = new FolderBrowserDialog();
            GroupBox defineDataSetGroupBox = new GroupBox();
            Label lastnameLabel = new Label();
            GroupBox matchingDataSetGroupBox = new GroupBox();
            GroupBox searchResultGroupBox = new GroupBox();
            Label matchSearchLabel = new Label();
            Label availableDataSetsLabel = new Label();
            Label pathLabel = new Label();
            Button browseButton = new Button();
            defineDataSetGroupBox.SuspendLayout();
            matchingDataSetGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.m_MatchingDataSetsGridView)).BeginInit();
            searchResultGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DefineDataSetGroupBox
            // 
            defineDataSetGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            defineDataSetGroupBox.Controls.Add(this.firstnameLabel);
            defineDataSetGroupBox.Controls.Add(lastnameLabel);
            defineDataSetGroupBox.Controls.Add(this.m_DayOfBirthCheckBox);
            defineDataSetGroupBox.Controls.Add(this.m_FirstNameTextBox);
            defineDataSetGroupBox.Controls.Add(this.m_LastNameTextBox);
            defineDataSetGroupBox.Controls.Add(this.m_DayOfBirthDateTimePicker);
            defineDataSetGroupBox.Location = new Point(9, 62);
            defineDataSetGroupBox.Name = "DefineDataSetGroupBox";
            defineDataSetGroupBox.Size = new Size(522, 102);
            defineDataSetGroupBox.TabIndex = 0;
            defineDataSetGroupBox.TabStop = false;
            defineDataSetGroupBox.Text = "Define Dataset";
            // 
            // firstnameLabel
            // 
            this.firstnameLabel.AutoSize = true;
            this.firstnameLabel.Location = new Point(11, 47);
            this.firstnameLabel.Name = "firstnameLabel";
            this.firstnameLabel.Size = new Size(60, 13);
            this.firstnameLabel.TabIndex = 0;
            this.firstnameLabel.Text = "First Name:";
            // 
            // lastnameLabel
            // 
            lastnameLabel.AutoSize = true;
            lastnameLabel.Location = new Point(11, 23);
            lastnameLabel.Name = "lastnameLabel";
            lastnameLabel.Size = new Size(61, 13);
            lastnameLabel.TabIndex = 0;
            lastnameLabel.Text = "Last Name:";
            // 
            // m_DayOfBirthCheckBox
            // 
            this.m_DayOfBirthCheckBox.AutoSize = true;
            this.m_DayOfBirthCheckBox.Location = new Point(11, 71);
            this.m_DayOfBirthCheckBox.Name = "m_DayOfBirthCheckBox";
            this.m_DayOfBirthCheckBox.Size = new Size(85, 17);
            this.m_DayOfBirthCheckBox.TabIndex = 6;
            this.m_DayOfBirthCheckBox.Text = "Date of Birth";
            this.m_DayOfBirthCheckBox.UseVisualStyleBackColor = true;
            this.m_DayOfBirthCheckBox.CheckedChanged += new EventHandler(this.DayOfBirthCheckBox_CheckedChanged);
            // 
            // m_FirstNameTextBox
            // 
            this.m_FirstNameTextBox.Anchor = AnchorStyles.Left;
            this.m_FirstNameTextBox.Location = new Point(96, 44);
            this.m_FirstNameTextBox.Name = "m_FirstNameTextBox";
            this.m_FirstNameTextBox.Size = new Size(219, 20);
            this.m_FirstNameTextBox.TabIndex = 5;
            this.m_FirstNameTextBox.TextChanged += new EventHandler(this.FirstNameTextBox_TextChanged);
            // 
            // m_LastNameTextBox
            // 
            this.m_LastNameTextBox.Anchor = AnchorStyles.Left;
            this.m_LastNameTextBox.Location = new Point(96, 19);
            this.m_LastNameTextBox.Name = "m_LastNameTextBox";
            this.m_LastNameTextBox.Size = new Size(219, 20);
            this.m_LastNameTextBox.TabIndex = 4;
            this.m_LastNameTextBox.TextChanged += new EventHandler(this.LastNameTextBox_TextChanged);
            // 
            // m_DayOfBirthDateTimePicker
            // 
            this.m_DayOfBirthDateTimePicker.Anchor = AnchorStyles.Left;
            this.m_DayOfBirthDateTimePicker.Format = DateTimePickerFormat.Short;
            this.m_DayOfBirthDateTimePicker.Location = new Point(96, 69);
            this.m_DayOfBirthDateTimePicker.Name = "m_DayOfBirthDateTimePicker";
            this.m_DayOfBirthDateTimePicker.Size = new Size(95, 20);
            this.m_DayOfBirthDateTimePicker.TabIndex = 7;
            this.m_DayOfBirthDateTimePicker.ValueChanged += new EventHandler(this.DayOfBirthDateTimePicker_ValueChanged);
            // 
            // m_MatchingDataSetGroupBox
            // 
            matchingDataSetGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            matchingDataSetGroupBox.Controls.Add(this.m_MatchingDataSetsGridView);
            matchingDataSetGroupBox.Location = new Point(8, 173);
            matchingDataSetGroupBox.Name = "m_MatchingDataSetGroupBox";
            matchingDataSetGroupBox.Size = new Size(884, 445);
            matchingDataSetGroupBox.TabIndex = 1;
            matchingDataSetGroupBox.TabStop = false;
            matchingDataSetGroupBox.Text = "Select from matching Datasets";
            // 
            // m_MatchingDataSetsGridView
            // 
            this.m_MatchingDataSetsGridView.AllowUserToAddRows = false;
            this.m_MatchingDataSetsGridView.AllowUserToDeleteRows = false;
            this.m_MatchingDataSetsGridView.AllowUserToOrderColumns = true;
            this.m_MatchingDataSetsGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_MatchingDataSetsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_MatchingDataSetsGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.LastName,
                this.FirstName,
                this.DayOfBirth,
                this.RecordingDate,
                this.Length,
                this.Filename,
                this.VideoRecorded});
            this.m_MatchingDataSetsGridView.Location = new Point(6, 19);
            this.m_MatchingDataSetsGridView.MultiSelect = false;
            this.m_MatchingDataSetsGridView.Name = "m_MatchingDataSetsGridView";
            this.m_MatchingDataSetsGridView.ReadOnly = true;
            this.m_MatchingDataSetsGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_MatchingDataSetsGridView.Size = new Size(868, 418);
            this.m_MatchingDataSetsGridView.TabIndex = 8;
            this.m_MatchingDataSetsGridView.SortCompare += new DataGridViewSortCompareEventHandler(this.MatchingDataSetsGridView_SortCompare);
            this.m_MatchingDataSetsGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.MatchingDataSetsGridView_CellContentDoubleClick);
            // 
            // LastName
            // 
            this.LastName.DataPropertyName = "LastName";
            this.LastName.HeaderText = "Last name";
            this.LastName.Name = "LastName";
            this.LastName.ReadOnly = true;
            this.LastName.Width = 110;
            // 
            // FirstName
            // 
            this.FirstName.DataPropertyName = "FirstName";
            this.FirstName.HeaderText = "First name";
            this.FirstName.Name = "FirstName";
            this.FirstName.ReadOnly = true;
            this.FirstName.Width = 110;
            // 
            // DayOfBirth
            // 
            this.DayOfBirth.DataPropertyName = "Birthday";
            this.DayOfBirth.HeaderText = "Date of birth";
            this.DayOfBirth.Name = "DayOfBirth";
            this.DayOfBirth.ReadOnly = true;
            this.DayOfBirth.Width = 80;
            // 
            // RecordingDate
            // 
            this.RecordingDate.DataPropertyName = "RecordingDate";
            this.RecordingDate.HeaderText = "Recording date";
            this.RecordingDate.Name = "RecordingDate";
            this.RecordingDate.ReadOnly = true;
            this.RecordingDate.Width = 110;
            // 
            // Length
            // 
            this.Length.DataPropertyName = "Length";
            this.Length.HeaderText = "Recording length";
            this.Length.Name = "Length";
            this.Length.ReadOnly = true;
            this.Length.Width = 80;
            // 
            // Filename
            // 
            this.Filename.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Filename.DataPropertyName = "Filename";
            this.Filename.HeaderText = "Filename";
            this.Filename.Name = "Filename";
            this.Filename.ReadOnly = true;
            // 
            // VideoRecorded
            // 
            this.VideoRecorded.DataPropertyName = "VideoRecorded";
            this.VideoRecorded.HeaderText = "Video";
            this.VideoRecorded.Name = "VideoRecorded";
            this.VideoRecorded.ReadOnly = true;
            this.VideoRecorded.Width = 50;
            // 
            // SearchResultGroupBox
            // 
            searchResultGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            searchResultGroupBox.Controls.Add(this.m_MatchSearchTextBox);
            searchResultGroupBox.Controls.Add(this.m_AvailableDatSetsTextBox);
            searchResultGroupBox.Controls.Add(matchSearchLabel);
            searchResultGroupBox.Controls.Add(availableDataSetsLabel);
            searchResultGroupBox.Location = new Point(537, 62);
            searchResultGroupBox.Name = "SearchResultGroupBox";
            searchResultGroupBox.Size = new Size(206, 102);
            searchResultGroupBox.TabIndex = 0;
            searchResultGroupBox.TabStop = false;
            searchResultGroupBox.Text = "Found Datasets";
            // 
            // m_MatchSearchTextBox
            // 
            this.m_MatchSearchTextBox.Anchor = AnchorStyles.Right;
            this.m_MatchSearchTextBox.Location = new Point(136, 44);
            this.m_MatchSearchTextBox.Name = "m_MatchSearchTextBox";
            this.m_MatchSearchTextBox.ReadOnly = true;
            this.m_MatchSearchTextBox.Size = new Size(60, 20);
            this.m_MatchSearchTextBox.TabIndex = 22;
            this.m_MatchSearchTextBox.TabStop = false;
            // 
            // m_AvailableDatSetsTextBox
            // 
            this.m_AvailableDatSetsTextBox.Anchor = AnchorStyles.Right;
            this.m_AvailableDatSetsTextBox.Location = new Point(136, 19);
            this.m_AvailableDatSetsTextBox.Name = "m_AvailableDatSetsTextBox";
            this.m_AvailableDatSetsTextBox.ReadOnly = true;
            this.m_AvailableDatSetsTextBox.Size = new Size(60, 20);
            this.m_AvailableDatSetsTextBox.TabIndex = 21;
            this.m_AvailableDatSetsTextBox.TabStop = false;
            // 
            // m_MatchSearchLabel
            // 
            matchSearchLabel.Anchor = AnchorStyles.Right;
            matchSearchLabel.AutoSize = true;
            matchSearchLabel.Location = new Point(5, 47);
            matchSearchLabel.Name = "m_MatchSearchLabel";
            matchSearchLabel.Size = new Size(114, 13);
            matchSearchLabel.TabIndex = 0;
            matchSearchLabel.Text = "Matching your Search:";
            // 
            // m_AvailableDataSetsLabel
            // 
            availableDataSetsLabel.Anchor = AnchorStyles.Right;
            availableDataSetsLabel.AutoSize = true;
            availableDataSetsLabel.Location = new Point(5, 23);
            availableDataSetsLabel.Name = "m_AvailableDataSetsLabel";
            availableDataSetsLabel.Size = new Size(124, 13);
            availableDataSetsLabel.TabIndex = 0;
            availableDataSetsLabel.Text = "Total available Datasets:";
            // 
            // m_PathLabel
            // 
            pathLabel.AutoSize = true;
            pathLabel.Location = new Point(11, 25);
            pathLabel.Name = "m_PathLabel";
            pathLabel.Size = new Size(32, 13);
            pathLabel.TabIndex = 0;
            pathLabel.Text = "Path:";
            // 
            // m_BrowseButton
            // 
            browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            browseButton.Location = new Point(534, 20);
            browseButton.Name = "m_BrowseButton";
            browseButton.Size = new Size(75, 23);
            browseButton.TabIndex = 2;
            browseButton.Text = "Browse";
            browseButton.UseVisualStyleBackColor = true;
            browseButton.Click += new EventHandler(this.BrowseButton_Click);
            // 
            // SearchButton
            // 
            this.SearchButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.SearchButton.Location = new Point(807, 23);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new Size(75, 23);
            this.SearchButton.TabIndex = 0;
            this.SearchButton.TabStop = false;
            this.SearchButton.Text = "Search";
            this.SearchButton.UseVisualStyleBackColor = true;
            this.SearchButton.Visible = false;
            this.SearchButton.Click += new EventHandler(this.SearchButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.m_IncludeSubFoldersCheckBox);
            this.groupBox1.Controls.Add(pathLabel);
            this.groupBox1.Controls.Add(browseButton);
            this.groupBox1.Controls.Add(this.m_PathTextBox);
            this.groupBox1.Location = new Point(9, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(734, 54);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Search Directory";
            // 
            // m_IncludeSubFoldersCheckBox
            // 
            this.m_IncludeSubFoldersCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_IncludeSubFoldersCheckBox.AutoSize = true;
            this.m_IncludeSubFoldersCheckBox.Location = new Point(618, 24);
            this.m_IncludeSubFoldersCheckBox.Name = "m_IncludeSubFoldersCheckBox";
            this.m_IncludeSubFoldersCheckBox.Size = new Size(114, 17);
            this.m_IncludeSubFoldersCheckBox.TabIndex = 3;
            this.m_IncludeSubFoldersCheckBox.Text = "Include Subfolders";
            this.m_IncludeSubFoldersCheckBox.UseVisualStyleBackColor = true;
            this.m_IncludeSubFoldersCheckBox.CheckedChanged += new EventHandler(this.IncludeSubFoldersCheckBox_CheckedChanged);
            // 
            // m_PathTextBox
            // 
            this.m_PathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_PathTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.m_PathTextBox.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.m_PathTextBox.BackColor = Color.White;
            this.m_PathTextBox.Location = new Point(48, 22);
            this.m_PathTextBox.Name = "m_PathTextBox";
            this.m_PathTextBox.Size = new Size(474, 20);
            this.m_PathTextBox.TabIndex = 1;
            this.m_PathTextBox.KeyDown += new KeyEventHandler(this.m_PathTextBox_KeyDown);
            this.m_PathTextBox.Leave += new EventHandler(this.PathTextBox_Leave);
            // 
            // FindFileControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.SearchButton);
            this.Controls.Add(searchResultGroupBox);
            this.Controls.Add(matchingDataSetGroupBox);
            this.Controls.Add(defineDataSetGroupBox);
            this.Name = "FindFileControl";
            this.Size = new Size(900, 637);
            defineDataSetGroupBox.ResumeLayout(false);
            defineDataSetGroupBox.PerformLayout();
            matchingDataSetGroupBox.ResumeLayout(false);
            ((ISupportInitialize)(this.m_MatchingDataSetsGridView)).EndInit();
            searchResultGroupBox.ResumeLayout(false);
            searchResultGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
