using Hdf5Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace IO_HDF5
{
    /// <summary>
    /// Modal progress dialog of a folder search: reads the hdf5 files of Directory on a worker
    /// thread, shows the folder being read and the errors met, and passes each batch of file
    /// infos on through NewHdf5FilesFound. Cancel stops the reading. The dialog closes by itself
    /// when the reading ends without errors; otherwise it stays open to show them.
    /// </summary>
    internal class SearchFilesDialog : Form
    {
        private DataFileInfoReader m_FileInfoReader = new DataFileInfoReader();
        private Thread m_ReadThread;
        private volatile bool m_Reading = false;
        private int m_FilesFound = 0;

        private Label m_DirectoryLabel;
        private ProgressBar m_ProgressBar;
        private ListBox m_MessageListBox;
        private Button m_CancelButton;

        public event Action<List<DataFileInfo>> NewHdf5FilesFound;

        public DirectoryInfo Directory
        {
            get { return m_FileInfoReader.Directory; }
            set { m_FileInfoReader.Directory = value; }
        }

        public SearchOption SearchOption
        {
            get { return m_FileInfoReader.SearchOption; }
            set { m_FileInfoReader.SearchOption = value; }
        }

        /// <summary>
        /// True while the last complete reading of the same folder is up to date.
        /// </summary>
        public bool CacheValid
        {
            get { return m_FileInfoReader.CacheValid; }
        }

        public List<DataFileInfo> CachedHdf5FileInfos
        {
            get { return m_FileInfoReader.FileInfoListCache; }
        }

        /// <summary>
        /// Number of hdf5 files read by the last search.
        /// </summary>
        public int FilesFound
        {
            get { return m_FilesFound; }
        }

        public SearchFilesDialog()
        {
            InitializeComponent();
            m_FileInfoReader.NewFilesFound += NewFilesFoundHandler;
            // The reader raises its events while ReadInfo runs on the worker thread, so label and
            // list updates are queued to the UI thread.
            m_FileInfoReader.NewDirectoryFound += directoryName => BeginInvoke(new Action(() => m_DirectoryLabel.Text = directoryName));
            m_FileInfoReader.ReadException += AddMessage;
            m_FileInfoReader.DirectorySearchException += AddMessage;
        }

        /// <summary>
        /// This runs on the worker thread. NewHdf5FilesFound subscribers are called there too, not
        /// on the UI thread.
        /// </summary>
        private void NewFilesFoundHandler(List<DataFileInfo> dataFileInfos)
        {
            m_FilesFound += dataFileInfos.Count;
            if (NewHdf5FilesFound != null)
                NewHdf5FilesFound(dataFileInfos);
        }

        private void AddMessage(string message)
        {
            BeginInvoke(new Action(() => m_MessageListBox.Items.Add(message)));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The dialog can be shown again, so the count, messages and abort and cache flags are
            // reset on each showing.
            m_FilesFound = 0;
            m_MessageListBox.Items.Clear();
            m_DirectoryLabel.Text = Directory.FullName;
            m_CancelButton.Text = "Cancel";
            m_ProgressBar.Style = ProgressBarStyle.Marquee;
            m_FileInfoReader.AbortReading = false;
            m_FileInfoReader.InvalidateCache = false;
            // This is set before the thread starts, so a Cancel or close that comes right away
            // aborts the reading instead of closing the dialog.
            m_Reading = true;
            m_ReadThread = new Thread(ReadThreadProc);
            // A background thread doesn't keep the process alive if the application exits during a
            // search.
            m_ReadThread.IsBackground = true;
            m_ReadThread.Name = "SearchFiles";
            m_ReadThread.Start();
        }

        private void ReadThreadProc()
        {
            try
            {
                m_FileInfoReader.ReadInfo();
            }
            finally
            {
                // This is cleared before ReadingEnded is queued, so the Close in ReadingEnded
                // isn't cancelled again by OnFormClosing.
                m_Reading = false;
                BeginInvoke(new Action(ReadingEnded));
            }
        }

        private void ReadingEnded()
        {
            m_ProgressBar.Style = ProgressBarStyle.Continuous;
            // An aborted reading always closes, even with messages. This is how a close request
            // made while reading completes.
            if (m_FileInfoReader.AbortReading || m_MessageListBox.Items.Count == 0)
            {
                Close();
            }
            else
            {
                // The label was showing the last folder read. It is reset to the searched folder
                // while the errors stay on screen.
                m_DirectoryLabel.Text = Directory.FullName;
                m_CancelButton.Text = "Close";
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (m_Reading)
                AbortReading();
            else
                Close();
        }

        /// <summary>
        /// While reading, closing only stops the reading; the dialog closes when it has ended.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (m_Reading)
            {
                AbortReading();
                // The close is refused for now. ReadingEnded closes the dialog once the worker
                // sees AbortReading.
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void AbortReading()
        {
            // A cancelled reading leaves an incomplete cache.
            m_FileInfoReader.InvalidateCache = true;
            m_FileInfoReader.AbortReading = true;
        }

        private void InitializeComponent()
        {
            m_DirectoryLabel = new Label();
            m_ProgressBar = new ProgressBar();
            m_MessageListBox = new ListBox();
            m_CancelButton = new Button();
            SuspendLayout();

            m_DirectoryLabel.AutoEllipsis = true;
            m_DirectoryLabel.Location = new System.Drawing.Point(12, 9);
            m_DirectoryLabel.Name = "m_DirectoryLabel";
            m_DirectoryLabel.Size = new System.Drawing.Size(456, 13);

            m_ProgressBar.Location = new System.Drawing.Point(12, 30);
            m_ProgressBar.Name = "m_ProgressBar";
            m_ProgressBar.Size = new System.Drawing.Size(456, 16);

            m_MessageListBox.HorizontalScrollbar = true;
            m_MessageListBox.Location = new System.Drawing.Point(12, 54);
            m_MessageListBox.Name = "m_MessageListBox";
            m_MessageListBox.Size = new System.Drawing.Size(456, 95);

            m_CancelButton.Location = new System.Drawing.Point(393, 157);
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.Size = new System.Drawing.Size(75, 23);
            m_CancelButton.Text = "Cancel";
            m_CancelButton.Click += CancelButton_Click;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(480, 190);
            Controls.Add(m_DirectoryLabel);
            Controls.Add(m_ProgressBar);
            Controls.Add(m_MessageListBox);
            Controls.Add(m_CancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SearchFilesDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Searching files";
            ResumeLayout(false);
        }
    }
}
