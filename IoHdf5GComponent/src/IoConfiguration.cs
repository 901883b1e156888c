/*
 * Holds the HDF5 I/O settings for recording and replay: whether raw data is saved, whether and how
 * long recording is limited, the default output path and file-name prefix, the replay speed, and
 * the subject, session and mandatory-field descriptions. Each setting is a private field behind a
 * plain property, with no checks. The constructor fills in defaults. Clone copies the current
 * values into a new instance.
 */
using System;
using System.Xml.Serialization;
using System.Runtime;
using System.Runtime.InteropServices;

using   FendaRel;

namespace IoHdf5GComponent
{
	/// <summary>
    /// Configuration of I/O of HDF5.
	/// </summary>
    [Serializable]
    public class IoConfiguration : ConfigurationDataBase
	{
        private    bool          saveRawData;
        public bool               SaveRawData
        {
            // On interop, the bool is marshalled as a single byte rather than the default
            // four-byte Win32 BOOL, and the setter below does the same.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return saveRawData;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                saveRawData = value;
            }
        }
        private    bool          limitRecording;
        public bool               LimitRecording
        {
            // Same one-byte marshalling as SaveRawData, so native callers see a one-byte flag.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return limitRecording;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                limitRecording = value;
            }
        }
        /// <summary>
        /// Stored exactly as given, with no range check, so zero or negative values pass through
        /// unchanged.
        /// </summary>
        private    int           maxRecordingTime;
        public int                MaxRecordingTime
        {
            get
            {
                return maxRecordingTime;
            }
            set
            {
                maxRecordingTime = value;
            }
        }
        /// <summary>
        /// Path and file-name prefix are stored verbatim, without validation, so null or empty
        /// strings are accepted.
        /// </summary>
        private    string         defaultPath;
        public string              DefaultPath
        {
            get
            {
                return defaultPath;
            }
            set
            {
                defaultPath = value;
            }
        }
        private    string         defaultFileName;
        public string              DefaultFileName
        {
            get
            {
                return defaultFileName;
            }
            set
            {
                defaultFileName = value;
            }
        }
        private    SubjectDescription       subjectDescription;
        public SubjectDescription  SubjectDescription
        {
            get
            {
                return subjectDescription;
            }
            set
            {
                subjectDescription = value;
            }
        }
        private    SessionDescription       sessionDescription;
        public SessionDescription  SessionDescription
        {
            get
            {
                return sessionDescription;
            }
            set
            {
                sessionDescription = value;
            }
        }
        private    float           replaySpeed;
        public float               ReplaySpeed
        {
            get
            {
                return replaySpeed;
            }
            set
            {
                replaySpeed = value;
            }
        }
        private    MandatoryFields mandatoryFieldsConfiguration;
        public MandatoryFields           MandatoryFieldsConfiguration
        {
            get
            {
                return mandatoryFieldsConfiguration;
            }
            set
            {
                mandatoryFieldsConfiguration = value;
            }
        }

        /// <summary>
        /// Defaults are no length limit, raw data saved, a root-of-C path, a "RecordSession_"
        /// prefix, a limit value of 3660 and a replay speed of 1.0. Name is set on the base class.
        /// </summary>
        public IoConfiguration()
        {
            LimitRecording = false;
            SaveRawData = true;
            DefaultPath = @"c:\";
            DefaultFileName = @"RecordSession_";
            MaxRecordingTime = 3660;
            Name = "IoHdf5GComponent";
            ReplaySpeed = 1.0f;
            SubjectDescription = new SubjectDescription();
            SubjectDescription.Comment = "";
            // Day of birth starts at the moment of construction in UTC, so two instances built at
            // different times get different values.
            DateTime dayOfBirth = DateTime.UtcNow;
            SubjectDescription.DayOfBirth = dayOfBirth;
            SessionDescription = new SessionDescription();
            MandatoryFieldsConfiguration = new MandatoryFields();

        }

        /// <summary>
        /// Builds a fresh instance through the constructor and then overwrites each setting from
        /// this one, so the description objects made by that constructor are discarded.
        /// </summary>
        public override object Clone()
        {
            IoConfiguration iocfg = new IoConfiguration();
            iocfg.Name = this.Name;
            iocfg.DefaultPath = this.DefaultPath;
            iocfg.DefaultFileName = this.DefaultFileName;
            iocfg.LimitRecording = this.LimitRecording;
            iocfg.SaveRawData = this.SaveRawData;
            iocfg.MaxRecordingTime = this.MaxRecordingTime;
            iocfg.ReplaySpeed = this.ReplaySpeed;
            iocfg.SessionDescription = this.SessionDescription;
            // The subject description must be a class, because the constructor sets a member
            // through the property. The clone therefore shares the same object, and edits made
            // through either instance show up in both.
            iocfg.SubjectDescription = this.SubjectDescription;
            iocfg.MandatoryFieldsConfiguration = this.MandatoryFieldsConfiguration;
            return iocfg;

        }
    }
}
