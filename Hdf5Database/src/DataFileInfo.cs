using System;
using System.IO;

namespace Hdf5Database
{
    /// <summary>
    /// What the file search shows of one recording: subject, recording date and length, the
    /// file and whether a video was recorded with it.
    /// </summary>
    public class DataFileInfo
    {
        public DataFileInfo(string firstName, string lastName, DateTime birthday, DateTime recordingDate, TimeSpan length, FileInfo fileInfo, bool videoRecorded)
        {
            FirstName = firstName;
            LastName = lastName;
            Birthday = birthday;
            RecordingDate = recordingDate;
            Length = length;
            FileInfo = fileInfo;
            VideoRecorded = videoRecorded;
        }

        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public DateTime Birthday { get; private set; }
        public DateTime RecordingDate { get; private set; }
        public TimeSpan Length { get; private set; }
        public FileInfo FileInfo { get; private set; }
        public bool VideoRecorded { get; private set; }
    }
}
