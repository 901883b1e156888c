/*
 * Walks a directory tree one level at a time, raising an event with each directory's matching
 * files and another before entering each subdirectory, and returns every file found. Setting
 * AbortReading stops descent into further subdirectories.
 */
using System.IO;
using System;
using System.Collections.Generic;

namespace Hdf5Database
{
    internal class DirectoryReader
    {
        public event Action<string> DirectorySearchException;
        public event Action<string> NewDirectoryFound;
        public event Action<List<FileInfo>> NewFilesFound;

        private bool m_AbortReading;
        public bool AbortReading
        {
            get { return m_AbortReading; }
            set { m_AbortReading = value; }
        }

        public List<FileInfo> GetFiles(DirectoryInfo directory, string searchPattern, SearchOption searchOption)
        {
            List<FileInfo> foundFiles = new List<FileInfo>();
            try
            {
                // Only this level is listed; subdirectories are visited by the recursion below.
                FileInfo[] currentFiles = directory.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);

                foundFiles.AddRange(currentFiles);
                // Fires even with an empty list; the same list later grows with the children's
                // files.
                NewFilesFound.Invoke(foundFiles);

                if (searchOption == SearchOption.AllDirectories && !AbortReading)
                    foreach (DirectoryInfo childDirectory in directory.GetDirectories())
                    {
                        if (!AbortReading)
                        {
                            NewDirectoryFound.Invoke(childDirectory.FullName);
                            // A failing subdirectory is caught inside its own call, so its
                            // siblings are still searched.
                            List<FileInfo> childDirectoryFiles = GetFiles(childDirectory, searchPattern, SearchOption.AllDirectories);
                            foundFiles.AddRange(childDirectoryFiles);
                        }
                    }
            }
            catch (Exception)
            {
                // On error the files gathered so far are still returned.
                DirectorySearchException.Invoke(Messages.CouldNotOpenDirectory + directory.FullName);
            }
            return foundFiles;
        }
    }
}
