using IoHdf5GComponent;
using System.IO;
using System.Collections.Generic;
using FendaRel;
using System;

namespace Hdf5Database
{
    /// <summary>
    /// DataFileInfoReader reads relevant information about Hdf5 files and gathers them into DataFileInfo objects.
    /// When executed it searches for a given directory for files with the .hdf5 extension and reads
    /// the information needed for database entries.
    /// Use the properties to control the reader.
    /// </summary>
    internal class DataFileInfoReader
    {
        //Used to read the actual .hdf5 files
        private IOControllerHdf5CLI m_IoController;

        private DirectoryInfo m_CachedDirectory;
        private SearchOption m_CachedSearchOption;

        //Directory that shall be searched
        private DirectoryInfo m_Directory;
        public DirectoryInfo Directory
        {
            get { return m_Directory; }
            set { m_Directory = value; }
        }

        private DirectoryReader m_DirectoryReader;

        private SearchOption m_SearchOption;
        public SearchOption SearchOption
        {
            get { return m_SearchOption; }
            set { m_SearchOption = value; }
        }

        private bool m_AbortReading;
        public bool AbortReading
        {
            get { return m_AbortReading; }
            // Forwarded so the directory walk stops too, not just file parsing.
            set { m_AbortReading = value; m_DirectoryReader.AbortReading = value;  }

        }


        private bool m_InvalidateCache;
        public bool InvalidateCache
        {
            get { return m_InvalidateCache; }
            set { m_InvalidateCache = value; }
        }
        public bool CacheValid
        {
            get
            {
                if (!this.InvalidateCache)
                {
                    // The cache holds only while the folder's last write time is earlier than the
                    // last read, and the folder and search option are unchanged; a change deep
                    // inside a subfolder does not always update the top folder's write time.
                    if (System.IO.Directory.GetLastWriteTime(Directory.FullName).CompareTo(m_CacheDate) < 0 && m_CachedDirectory.FullName == Directory.FullName && m_CachedSearchOption == SearchOption)
                        return true;
                }
                return false;
            }
        }

        //Results (list of DataFileInfo) are stored here after the search is finished
        private List<DataFileInfo> m_FileInfoListCache = new List<DataFileInfo>();
        /// <summary>
        /// Tick zero makes the write-time test fail until the first ReadInfo completes.
        /// </summary>
        private DateTime m_CacheDate = new DateTime(0);
        public List<DataFileInfo> FileInfoListCache
        {
            get { return m_FileInfoListCache; }
        }

        public event Action<string> ReadException;
        public event Action<string> DirectorySearchException;
        public event Action<string> NewDirectoryFound;
        public event Action<List<DataFileInfo>> NewFilesFound;
        public event EventHandler FinishedReading;

 

        public DataFileInfoReader()
        {
            m_InvalidateCache = false;
            m_IoController = new IOControllerHdf5CLI();
            m_DirectoryReader = new DirectoryReader();
            m_DirectoryReader.DirectorySearchException += DirectoryReadExceptionHandler;
            m_DirectoryReader.NewDirectoryFound += NewDirectoryFoundHandler;
            m_DirectoryReader.NewFilesFound += NewFilesFoundHandler;
        }

        /// <summary>
        /// Collects all DataFileInfo from the given directory and its subdirectories (if SearchOption is AllDirectories)
        /// </summary>
        public void ReadInfo()
        {
            // The cache is rebuilt from scratch and filled incrementally by NewFilesFoundHandler
            // while the walk runs.
            m_FileInfoListCache = new List<DataFileInfo>();
            try
            {
                m_DirectoryReader.GetFiles(Directory, "*.hdf5", SearchOption);
            }
            catch(UnauthorizedAccessException ex)
            {
                DirectorySearchException.Invoke(ex.Message);
            }

            // Cache metadata is recorded even after an abort, so a partial result can later be
            // treated as valid unless InvalidateCache is set.
            m_CacheDate = DateTime.Now;
            m_CachedDirectory = Directory;
            m_CachedSearchOption = SearchOption;
            // FinishedReading is suppressed on abort, so listeners get no completion signal for a
            // cancelled read.
            if (!AbortReading)
                FinishedReading?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gating function for all read errors. Redirects the message to a delegated event handler. 
        /// </summary>
        /// <param name="directoryName">Name of directory that occured the error</param>
        private void DirectoryReadExceptionHandler(string directoryName)
        {
            DirectorySearchException.Invoke(directoryName);
        }

        /// <summary>
        /// Gating function for new directory notifiation. Redirects the message to a delegated event handler.
        /// </summary>
        /// <param name="directoryName"></param>
        private void NewDirectoryFoundHandler(string directoryName)
        {
            NewDirectoryFound.Invoke(directoryName);
        }

        /// <summary>
        /// Gating function for new files notifiation. Creates a list of DataFileInfo objects from the FileInfo objects and redirects the list to a delegated event handler.
        /// </summary>
        /// <param name="hdf5Files"></param>
        private void NewFilesFoundHandler(List<FileInfo>hdf5Files)
        {
            List<DataFileInfo> dataFileInfos = new List<DataFileInfo>();
            foreach (FileInfo file in hdf5Files)
            {
                if (!AbortReading)
                {
                    // A file that fails to parse is reported and skipped; the rest of the batch
                    // continues.
                    try { dataFileInfos.Add(ReadInfo(file)); }
                    catch (Exception)
                    {
                        ReadException.Invoke(Messages.CouldNotParseFile + file.FullName);
                    }
                }
            }
            // Files parsed before an abort are still cached even though the batch is not
            // announced.
            m_FileInfoListCache.AddRange(dataFileInfos);
            if(!AbortReading)
                NewFilesFound.Invoke(dataFileInfos);
        }

        /// <summary>
        /// Read the virtual HDF file to gather information about subject details, recording day, file size etc.
        /// Places this information in a DataFileInfo object.
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns>A DataFileInfo object with all info found in the hdf5 file</returns>
        private DataFileInfo ReadInfo(FileInfo fileInfo)
        {
            // Opened read-only and always closed in the finally block below, even when reading the
            // descriptions throws.
            IOElementCLI selectedFile = m_IoController.openReadOnly(fileInfo.FullName, "RawData");

            AcquisitionTaskDescription taskDescription = null;

            SubjectDescription subjectDescription = null;

            TimeSpan recordingDuration = new TimeSpan(0);

            ulong sampleCount = 0; 

            bool videoRecorded = false;

            try
            {
                taskDescription = selectedFile.read(IoHdf5GComponent.IoHdf5GComponent.TASKDESCRIPTION, typeof(AcquisitionTaskDescription)) as AcquisitionTaskDescription;

                if (selectedFile.contains("SubjectDescription"))
                    subjectDescription = selectedFile.read("SubjectDescription", typeof(SubjectDescription)) as SubjectDescription;
                else
                {
                    //Create dummy description
                    subjectDescription = new SubjectDescription();
                    subjectDescription.FirstName = string.Empty;
                    subjectDescription.LastName = string.Empty;
                    subjectDescription.DayOfBirth = new DateTime(0);
                }

                if (selectedFile.contains("Samples"))
                    sampleCount = Math.Max((selectedFile.size("Samples"))[0], 1) - 1;

                // Skipped for zero frequency to avoid division by zero; whole seconds only, e.g.
                // 10,001 samples at 1000 Hz gives 10 s.
                if (taskDescription.SamplingFrequency != 0)
                    recordingDuration = new TimeSpan(0, 0, (int) (sampleCount / (ulong)taskDescription.SamplingFrequency));
            }
            finally
            {
                selectedFile.close();
            }            
            // An analog companion is a file of the same full name with ".asf" appended, e.g.
            // "a.hdf5.asf".
            if (System.IO.File.Exists(fileInfo.FullName + ".asf"))            
                videoRecorded = true;            

            return new DataFileInfo(subjectDescription.FirstName, subjectDescription.LastName, subjectDescription.DayOfBirth, taskDescription.RecordingDateBegin, recordingDuration, fileInfo, videoRecorded);
        }
    }
}
