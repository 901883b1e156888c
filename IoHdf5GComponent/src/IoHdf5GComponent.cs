using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using FendaRel;
using System.Threading;

namespace IoHdf5GComponent
{
    /**
     * \brief io-component using hdf5 format for recording and replay
     * */
    public partial class IoHdf5GComponent : IoGComponent, IElectrodeMontageSupport, IDisposable
    {
        /// <summary>
        /// hdf5 - txt-section held for Daq Description
        /// </summary>
        public static string TASKDESCRIPTION = "AcquisitionTaskDescription";

        /// <summary>
        /// These section names are used both to write and to read files, so changing them breaks
        /// reading of existing files.
        /// </summary>
        public const string DEVICEDESCRIPTION = "DAQDeviceDescription";
        public const string DEVICECAPABILITIES = "DAQDeviceCapabilities";
        public const string SUBJECTDESCRIPTION = "SubjectDescription";
        public const string SESSIONDESCRIPTION = "SessionDescription";
        public const string ELECTRODEMONTAGEDEFINITION = "ElectrodeMontageDefinition";
        
        // hdf5 - raw data section
        public const string SAMPLES = "Samples";
        public const string SECTIONNAME = "RawData";
        /// <summary>
        /// Written to the Version section and stored as FileVersion in MetaInfo.
        /// </summary>
        public const string VERSION = "0.3";

        // hdf5 - version section
        public const string VERSIONSECTION = "Version";

        public const string SAVEDFEATURESKEY = "SavedFeatues";
        public const string NRFEATURESKEY = "NumberOfFeatures";
        public const string FEATUREUNIQUENAME = "NameOfFeatureNr";

        private int UPDATEINTERVALL = 50;//ms

        /// <summary>
        /// 67108864 bytes is 64 MiB.
        /// </summary>
        private int REPLAYCOPYBUFFERSIZEBYTES = 67108864;//bytes

        private IDataBuffer m_DataBuffer = null;
        private DataBuffer m_ReplayDataBuffer;

        /// The purpose of this buffer is to reduce the number of IO calls.
        private float[,] m_ReplayCopyBuffer = null;
        private ulong m_ReplayFileMaxSamples = 0;

        /// <summary>
        /// Wrapper to C++ class
        /// </summary>
        private IOElementCLI m_RecordIOElelment = null;
        
        /// <summary>
        /// Wrapper to C++ class
        /// </summary>
        private IOElementCLI m_ReplayIOElement = null;
        
        /// <summary>
        /// Wrapper to C++ class
        /// </summary>
        private IOControllerHdf5CLI m_IOController;
        
        private IoConfiguration m_IOConfiguration;
        
        private string m_RecordFilenameUserPart = null;
        private string m_RecordFilename = null;
        
        private string m_ReplayFilename = null;

        private ElectrodeMontageDefinition m_ElectrodeMontageDefinition = null;

        private DataFileMetaInfo m_MetaInfo;

        private bool m_IsRecording = false;

        private bool m_IsReplaying = false;

        private bool m_IsSavingData = false;

        /// <summary>
        /// Replay read position, in samples; reset to 0 by StopReplay.
        /// </summary>
        private ulong m_SamplePositionRead = 0;

        /// <summary>
        /// Samples written to the current record file; it is also the offset for the next write.
        /// </summary>
        private ulong m_SamplePositionWrite = 0;

        private System.Threading.Timer m_ReplayTimer;

        private DataTransfer m_DataTransfer;

        private DateTime m_LastTickerCall;

        private Logger m_Logger;

        private AsynchronSignalReaderWriter m_AsynchronReaderWriter;

        private bool m_IsReadingReplayData = false;

        private OperationModes m_OperationMode;

        public IoHdf5GComponent()
        {
            // The timer is created stopped; StartReplayHandler starts it with Change.
            m_ReplayTimer = new Timer(Ticker);
            m_IOController = new IOControllerHdf5CLI();
            m_IOConfiguration = new IoConfiguration();
            m_Logger = Logger.GetInstance();

            m_DataTransfer = new DataTransfer();
            m_DataTransfer.ClientName = "Data Recorder";
            m_DataTransfer.RegisterTargetMethod(RecordDataThreadProc);

            m_AsynchronReaderWriter = new AsynchronSignalReaderWriter();
            // The signal reader/writer must use the same controller as this component to reach the
            // same files.
            m_AsynchronReaderWriter.IOController = m_IOController;
        }
        private void DisposeResources()
        {
            ReleaseResources();
        }
        private void ReleaseResources()
        {
            // Flags are cleared and the replay file closed before the timer and controller are
            // disposed.
            if (m_IsRecording)
            {
                StopRecording();
            }
            m_IsRecording = false;
            m_IsReplaying = false;
            CloseReplay();
            m_ReplayTimer.Change(-1, -1);
            IDisposable o1, o2;
            IDisposable o = this.m_ReplayTimer;
            if (null != o)
            {
                o.Dispose();
            }
            o1 = this.m_RecordIOElelment as IDisposable;
            if (null != o1)
            {
                o1.Dispose();
            }
            o2 = this.m_IOController;
            if (null != o2)
            {
                o2.Dispose();
            }
            this.m_ReplayTimer = null;
            this.m_RecordIOElelment = null;
            this.m_IOController = null;
            this.m_DataBuffer = null;

        }
        /// <summary>
        /// Initialize IoRecorder - reads settings of IoSettings object.
        /// </summary>
        /// 
        public override void Init()
        {
            DataBufferController.OnNewDataBufferReady += NewDataBufferReadyHandler;
            // Constructing these serializers prepares XML serialization of the metadata types at
            // Init, before the first file access.
            System.Xml.Serialization.XmlSerializer s1 = new System.Xml.Serialization.XmlSerializer(typeof(AcquisitionTaskDescription));
            System.Xml.Serialization.XmlSerializer s2 = new System.Xml.Serialization.XmlSerializer(typeof(DAQDeviceCapabilities));
            System.Xml.Serialization.XmlSerializer s3 = new System.Xml.Serialization.XmlSerializer(typeof(DAQDeviceDescription));
            System.Xml.Serialization.XmlSerializer s4 = new System.Xml.Serialization.XmlSerializer(typeof(SessionDescription));
            System.Xml.Serialization.XmlSerializer s5 = new System.Xml.Serialization.XmlSerializer(typeof(SubjectDescription));
            System.Xml.Serialization.XmlSerializer s6 = new System.Xml.Serialization.XmlSerializer(typeof(ElectrodeMontageDefinition));
            System.Xml.Serialization.XmlSerializer s7 = new System.Xml.Serialization.XmlSerializer(typeof(AsynchronSignalDescriptionList));

        }

        /** 
		* @brief 
		* Set Configuration 
		* */
        public override void Configure(ConfigurationDataBase configuration)
        {
            IoConfiguration icostate = configuration as IoConfiguration;
            if (null != icostate)
            {
                // A configured path that does not exist is replaced by the previous default path.
                if (false == System.IO.Directory.Exists(icostate.DefaultPath))
                {
                    icostate.DefaultPath = m_IOConfiguration.DefaultPath;
                }

                m_IOConfiguration = icostate;
                // Guarantees MandatoryFieldsConfiguration is never null after Configure.
                if (null == m_IOConfiguration.MandatoryFieldsConfiguration)
                {
                    m_IOConfiguration.MandatoryFieldsConfiguration = new MandatoryFields();
                }
                this.OnConfigurationChanged(this);
            }
        }

        /**
        * @brief
        * Get configuration
        */
        public override ConfigurationDataBase GetConfiguration()
        {
            // A clone is returned, so callers cannot change the live configuration.
            return m_IOConfiguration.Clone() as ConfigurationDataBase;
        }

        public override DataFileMetaInfo MetaInfo
        {
            get
            {
                return m_MetaInfo;
            }
        }

        /*** 
		* \brief 
		* slot, signal registered through event system, sets data pointer to current buffer.
		* @Note: Thread of Signal: Calling ThreadPool Thread sending DataBufferController Event
		* DataTransfer Thread of IoRecorder is not effected, as data pointer is only accessed, when transfer thread is not active
		* */
        public void NewDataBufferReadyHandler(IDataBuffer data_buffer)
        {
            // While replaying, live acquisition buffers are ignored, so neither the record source
            // nor m_DataBuffer is switched away.
            if (false == m_IsReplaying)
            {
                m_DataBuffer = data_buffer;
                m_DataTransfer.SetSourceBuffer(data_buffer);
            }
        }

        /** 
		* @brief 
		* Method called by DataTransfer Thread of IoRecorder to transfer the data to a file.
		* While replaying the recording may be stopped and restarted.
		* */
        public void RecordDataThreadProc(float[,] data, int number_of_samples)
        {
            // The flag skips a call that arrives while another block is still being saved, and
            // zero-length blocks are ignored entirely.
            if ((0 != number_of_samples) && (false == m_IsSavingData))
            {
                m_IsSavingData = true;

                if (null == m_DataBuffer)
                {
                    m_Logger.LogMessage("IoHdf5GComponent RecordDataThreadProc called without initialised databuffer -> should throw exception");
                }
                if (null == m_RecordIOElelment)
                {
                    m_Logger.LogMessage("IoHdf5GComponent RecordDataThreadProc called without initialised io_element -> should throw exception");
                }

                if(m_IOConfiguration.SaveRawData)
                {
                    SaveRawData(data, number_of_samples);
                }

                if (m_IOConfiguration.LimitRecording)
                {
                    // Limit in samples is sampling frequency times MaxRecordingTime. For example,
                    // 512 and 60 give 30720. The check runs after each block is written, so the
                    // file may run past the limit by up to one block.
                    ulong max = (ulong)(m_DataBuffer.TaskDescription.SamplingFrequency * m_IOConfiguration.MaxRecordingTime);
                    ulong hsn = m_SamplePositionWrite;
                    if (hsn > max)
                    {
                        m_Logger.LogMessage("IoHdf5GComponent::RecordDataThreadProc max time reached at: (" + hsn + ")");
                        StopRecording();
                        this.raise_OnStopRecording(GIoTrigger.MaxRecTimeReached, "");
                    }
                }

                m_IsSavingData = false;
            }
        }

        public virtual void SetElectrodeMontage(ElectrodeMontageDefinition electrodeMontage)
        {
            m_ElectrodeMontageDefinition = electrodeMontage;
        }
        /**
		* @brief 
		* Set path + file name for recording
		* @param dir_name = full file name of recording file
		* */
        public override void SetRecordFilename(string filename)
        {
            // The extension is stripped because FixateRecordFileName appends a timestamp and
            // ".hdf5". "run.hdf5" becomes "run" plus the timestamp plus ".hdf5". The match is
            // case-sensitive, so ".HDF5" is kept.
            if (filename.EndsWith(".hdf5"))
            {
                filename = filename.Substring(0, filename.Length - 5);
            }

            m_RecordFilenameUserPart = filename;

        }

        /**
        * @brief 
        * Set path + file name for replay
        * @param dir_name = full file name of replay file
        * */
        public override void SetReplayFilename(string filename)
        {
            m_ReplayFilename = filename;
        }

        /**
		* @brief
		* Set default dir, used to set replay/record filename by io component GUI 
		* */
        public override void SetDefaultDirectory(string dir_name)
        {
            m_IOConfiguration.DefaultPath = dir_name;
        }
        /**
		* @brief
		* Open io_element for replaying, read settings from file
		* k_io_element - io_element or read only access of raw data
		* 
		* 
		*/
        public override void InitReplay()
        {
            if (null == m_ReplayFilename)
            {
                throw new Exception("IoHdf5GComponent initreplay no hdf5 file selected");
            }
            if (m_IsRecording)
            {
                throw new Exception("IoHdf5GComponent initreplay while replay ->logical error");
            }

            // Clears any earlier replay state and closes the earlier replay file.
            StopReplay();
            CloseReplay();

            try
            {
                IOElementCLI k_io_element;
                k_io_element = m_IOController.openReadOnly(m_ReplayFilename, IoHdf5GComponent.SECTIONNAME);
                // Stored before the metadata is read, since OpenReplayIOSection and GetFileName
                // only work while this element is set.
                m_ReplayIOElement = k_io_element;

                // Open task description and create temp data_buffer
                DataBuffer replay_data_buffer = CreateDataBufferFromIO(k_io_element);
                this.m_ReplayDataBuffer = replay_data_buffer;
                int nr_channel = replay_data_buffer.TaskDescription.NumberOfAcquiredChannels;

                // calc buffer size
                int buffer_size_samples = (int)(System.Math.Ceiling((double)REPLAYCOPYBUFFERSIZEBYTES / (double)(sizeof(float) * nr_channel)));

                this.m_ReplayCopyBuffer = new float[nr_channel, buffer_size_samples];

                DataFileMetaInfo meta = FileMetaInfoReader.ReadMetaData(this);
                m_MetaInfo = meta;
                // Subject and session descriptions from the file overwrite those in the current
                // configuration.
                SetIoConfiguration(meta);
                // Set before the replay buffer is announced below, so NewDataBufferReadyHandler
                // ignores it and m_DataBuffer keeps pointing at the live acquisition buffer.
                m_IsReplaying = true;
                this.m_SamplePositionRead = 0;
                m_ReplayFileMaxSamples = 0;
                if (m_ReplayIOElement.contains(SAMPLES))
                {
                    // Sample count is the first dimension of the Samples dataset; it stays 0 for a
                    // file without samples.
                    m_ReplayFileMaxSamples = m_ReplayIOElement.size(SAMPLES)[0];
                }

                DataBufferController.SignalNewDataBufferReady(m_ReplayDataBuffer);
                // The file version is passed so the asynchronous signals are read in the layout of
                // that version.
                m_AsynchronReaderWriter.InitReplay(m_ReplayFilename, m_ReplayDataBuffer.TaskDescription.SamplingFrequency, m_MetaInfo.FileVersion);
                m_MetaInfo.AsynchronSignalDescriptions = m_AsynchronReaderWriter.AsynchronSignalDescriptions;
            }
            catch (Exception)
            {
                // The file is closed again and the failure passed on to the caller, which
                // reports a corrupt data file.
                StopReplay();
                CloseReplay();
                throw;
            }
        }

        public override void StartRecordingHandler()
        {
            // open io element for record
            FixateRecordFileName();

            try
            {
                m_RecordIOElelment = m_IOController.openOverWrite(m_RecordFilename, IoHdf5GComponent.SECTIONNAME);
            }
            catch (Exception)
            {
                // When opening fails, the error event is raised and the recording is not started.
                this.raise_OnStopRecording(GIoTrigger.IoError, "Could not open file : " + m_RecordFilename);
                return;
            }
            IDataBuffer data = m_DataBuffer;

            if (null == data)
            {
                throw new Exception("IoHdf5GComponent StartRecording called without initialised databuffer");
            }
            if (null == m_RecordIOElelment)
            {
                throw new Exception("IoHdf5GComponent StartRecording can not create IO_element");
            }
            m_AsynchronReaderWriter.IOController = m_IOController;
            m_AsynchronReaderWriter.InitRecording(m_RecordFilename, data.TaskDescription.SamplingFrequency, IoHdf5GComponent.VERSION);

            m_RecordIOElelment.giveTransferRateHint(data.TaskDescription.SamplingFrequency);

            m_Logger.LogMessage("IoHdf5GComponent start recording, open hdf5 file.");

            DateTime t = DateTime.UtcNow;

            // The UTC start time is set on the task description before the metadata is written, so
            // it is stored in the file.
            data.TaskDescription.RecordingDateBegin = t;
            WriteMetaInfo(m_DataBuffer, m_IOConfiguration, m_RecordIOElelment);

            // Reset before the transfer thread starts, so the first block lands at offset 0.
            m_SamplePositionWrite = 0;
            m_IsRecording = true;

            StartRecordThread();

            // Trigger OnStartRecording event to notify GUI in case of automatic start
            this.raise_OnStartRecording(GIoTrigger.GComponentCommand);
        }
        public override void StopRecordingHandler()
        {
            // Trigger OnStopRecording event to notify GUI in case of automatic stop
            this.raise_OnStopRecording(GIoTrigger.GComponentCommand, "");

            // The stop event is raised before the file is closed.
            StopRecording();
        }

        public override void StartReplayHandler()
        {
            m_IsReplaying = true;
            // m_LastTickerCall is set before the timer starts; the first tick fires immediately,
            // then every UPDATEINTERVALL ms.
            m_IsReadingReplayData = false;
            m_AsynchronReaderWriter.StartReplay();
            DateTime currentTime = DateTime.Now;
            m_LastTickerCall = currentTime;
            m_ReplayTimer.Change(0, UPDATEINTERVALL);
            this.raise_OnStartReplay(GIoTrigger.GComponentCommand);
        }

        public override void PauseReplayHandler()
        {
            m_IsReplaying = false;
            // Change(-1, -1) stops the timer without disposing it, so replay can be resumed.
            m_ReplayTimer.Change(-1, -1);
            m_AsynchronReaderWriter.PauseReplay();
            this.raise_OnPauseReplay(GIoTrigger.GComponentCommand);
        }

        public override void StopReplayHandler()
        {
            StopReplay();

            this.raise_OnStopReplay(GIoTrigger.GComponentCommand,"");
        }

        public override string GetFileName()
        {
            // While recording, the record file takes precedence over an open replay file.
            if (m_IsRecording)
            {
                return m_RecordFilename;
            }
            else if (null != m_ReplayIOElement)
            {
                return m_ReplayFilename;
            }
            else
            {
                return null;
            }
        }

        public override long GetFileSize()
        {
            if (m_IsRecording && (null != m_RecordIOElelment))
            {
                return (long)m_RecordIOElelment.getFileSize();
            }
            else if (null != m_ReplayIOElement)
            {
                return (long)m_ReplayIOElement.getFileSize();
            }
            else
            {
                return 0;
            }
        }

        public override IOElementCLI OpenRecordIOSection(string section)
        {
            IOElementCLI io_element = null;
            // Returns null unless a record file is open.
            if (null != m_RecordIOElelment)
            {
                io_element = m_IOController.openReadWrite(m_RecordFilename, section);
            }

            return io_element;
        }

        public override IOElementCLI OpenReplayIOSection(string section)
        {
            IOElementCLI io_element = null;
            // Returns null unless a replay file is open.
            if (null != m_ReplayIOElement)
            {
                io_element = m_IOController.openReadOnly(m_ReplayFilename, section);
            }

            return io_element;
        }

        public override IDataBuffer GetRandomAccessDataBuffer()
        {
            RandomAccessIoDataBuffer d = new RandomAccessIoDataBuffer(m_ReplayIOElement);
            return d;
        }

        /**
                 * Sets the replay file to the given position. This is used in the seek bar GUI element.
                 * @note: This might lead to data race conditions, that will block the transfer thread.
                 */
        public override void ContinueReplayAt(long position)
        {
            // Position is a sample number. Setting lowest and highest valid sample to the same
            // value leaves the replay buffer empty from that point on.
            this.m_SamplePositionRead = (ulong)position;
            this.m_ReplayDataBuffer.HighestValidSampleNumber = position;
            this.m_ReplayDataBuffer.LowestValidSampleNumber = position;
        }
        /**
                 * Generates a default file name that contains the current time, unless a
                 * record file name has already been fixed.
                 **/
        public virtual string FixateRecordFileName()
        {
            // Once fixed, the name is reused until StopRecording clears it, so each new recording
            // gets a fresh timestamped name.
            if (null != this.m_RecordFilename)
            {
                return this.m_RecordFilename;
            }
            DateTime currentTime = DateTime.Now;
            // The timestamp uses dots and an underscore instead of colons, so it is valid inside a
            // Windows file name.
            string tDate = currentTime.ToLocalTime().ToString("yyyy.MM.dd_HH.mm.ss");

            if (null == m_RecordFilenameUserPart)
            {
                // Set default filename path
                m_RecordFilename = System.IO.Path.Combine(m_IOConfiguration.DefaultPath, m_IOConfiguration.DefaultFileName + tDate + ".hdf5");
            }
            else
            {
                m_RecordFilename = m_RecordFilenameUserPart + tDate + ".hdf5";
            }
            this.raise_OnNewRecordingFile(m_RecordFilename);
            return (this.m_RecordFilename);
        }


        public override List<AsynchronSignalDescription> GetAsynchronSignalDescriptions()
        {
            return m_AsynchronReaderWriter.GetAsynchronSignalDescriptions();
        }

        public override List<AsynchronSignal> GetAsynchronSignals(TimeSpan startTime, TimeSpan endTime)
        {
            return m_AsynchronReaderWriter.GetAsynchronSignals(startTime, endTime);
        }

        public IOControllerHdf5CLI GetIOController()
        {
            return this.m_IOController;
        }

        public override OperationModes OperationMode 
        { 
            set 
            {
                SetOperationMode(value);
            } 
        }

        private void SetOperationMode(OperationModes operationMode)
        {
            OperationModes lastOperationMode = m_OperationMode;
            m_OperationMode = operationMode;
            m_AsynchronReaderWriter.SetOperationMode(operationMode);

            // Switching from a replay mode to a live mode (no device, idle, display or recording)
            // closes the replay file. Other transitions keep it open.
            if (operationMode == OperationModes.NoDevice || operationMode == OperationModes.Idle
                || operationMode == OperationModes.StreamRunning || operationMode == OperationModes.RecordRunning)
            {
                if (OperationModes.PlayRunning == lastOperationMode || OperationModes.PlayPaused == lastOperationMode
                    || OperationModes.PlayPausedEndOfSource == lastOperationMode)
                {
                    CloseReplay();
                }
            }
        }

        /** 
		* @brief 
		* Called when recording should be stopped on replay side, update metainfo, j
		* close record io_element, set record io_element to null
		*/
        private void StopRecording()
        {
			// Cleared before the transfer thread is stopped.
			m_IsRecording = false;

            m_DataTransfer.Stop();
            m_AsynchronReaderWriter.StopRecording();

            // Metadata is written a second time before closing, so descriptions changed during the
            // recording are stored in the file.
            WriteMetaInfo(m_DataBuffer, m_IOConfiguration, m_RecordIOElelment);
            IOElementCLI io_element = m_RecordIOElelment;
            if (null != io_element)
            {
                io_element.close();
            }

            m_Logger.LogMessage("IoHdf5GComponent stop recording, closing hdf5 file.");

            m_RecordIOElelment = null;
            // Cleared so the next FixateRecordFileName generates a new name instead of overwriting
            // this file.
            m_RecordFilename = null;
        }

        /** 
		* @brief
		* Called when replay should be stopped, set flags
		* */
        private void StopReplay()
        {
            m_IsReplaying = false;
            m_IsReadingReplayData = false;
            this.m_SamplePositionRead = 0;
            // Stops the timer and clears the buffer but leaves the replay file open; CloseReplay
            // closes it.
            m_ReplayTimer.Change(-1, -1);
            if (null != m_ReplayDataBuffer)
            {
                m_ReplayDataBuffer.Reset();
            }

            m_AsynchronReaderWriter.StopReplay();
        }

        private void CloseReplay()
        {
            // Safe to call repeatedly; it does nothing once the element is null.
            if (null != m_ReplayIOElement)
            {
                m_ReplayIOElement.close();
                m_ReplayIOElement = null;
            }
        }

        /** 
		* @brief
		* SessionDescription and SubjectDescription Accessors.
		* */
        private void SetIoConfiguration(DataFileMetaInfo metaInfo)
        {
            this.m_IOConfiguration.SubjectDescription = metaInfo.SubjectDescription;
            this.m_IOConfiguration.SessionDescription = metaInfo.SessionDescription;
        }
        /** 
		* @brief
		* Create hdf5 section for io_element and sub sections for task description, device caps, device description meta information
		*  usage of xml data codec
		*/
        private void WriteMetaInfo(IDataBuffer data, IoConfiguration config, IOElementCLI io_element)
        {
            if (null != io_element)
            {
                io_element.write(IoHdf5GComponent.TASKDESCRIPTION, data.TaskDescription); // xml codec
                io_element.write(DEVICEDESCRIPTION, data.DaqDeviceDescription);         // xml codec
                io_element.write(DEVICECAPABILITIES, data.DaqDeviceCapabilities);       // xml codec
                io_element.write(SESSIONDESCRIPTION, config.SessionDescription);        // xml codec
                io_element.write(SUBJECTDESCRIPTION, config.SubjectDescription);        // xml codec
                    // The montage section is written only when a montage has been set.
                    ElectrodeMontageDefinition electrodeMontageDefinition = m_ElectrodeMontageDefinition;
                if (null != electrodeMontageDefinition)
                    {
                    io_element.write(ELECTRODEMONTAGEDEFINITION, electrodeMontageDefinition); // xml codec
                    }

                //Write Version Info. 
                WriteVersionInfo(m_RecordFilename);

                // MetaInfo is replaced by exactly what was just written.
                m_MetaInfo = new Hdf5FileMetaInfo();

                m_MetaInfo.AcquisitionTaskDescription = data.TaskDescription;
                m_MetaInfo.DaqDeviceDescription = data.DaqDeviceDescription;
                m_MetaInfo.DaqDeviceCapabilities = data.DaqDeviceCapabilities;
                m_MetaInfo.SessionDescription = config.SessionDescription;
                m_MetaInfo.SubjectDescription = config.SubjectDescription;
                m_MetaInfo.AsynchronSignalDescriptions = m_AsynchronReaderWriter.AsynchronSignalDescriptions;
                m_MetaInfo.ElectrodeMontageDefinition = m_ElectrodeMontageDefinition;
                m_MetaInfo.FileVersion = VERSION;
            }
        }

        private void WriteVersionInfo(string record_filename)
        {
            IOElementCLI io_element = m_IOController.openReadWrite(record_filename, VERSIONSECTION);

            io_element.write(VERSIONSECTION, VERSION);

            io_element.close();
        }

        /** 
		* @brief
		* create DataBuffer Object - read Task Description and nr of channel from hdf5 io_element. 
		* @return created data buffer    
		*/
        private DataBuffer CreateDataBufferFromIO(IOElementCLI io_element)
        {
            // All three descriptions are required; a missing or mistyped section throws, which
            // InitReplay turns into a stop-replay error event.
            object tasktype = io_element.read(IoHdf5GComponent.TASKDESCRIPTION, typeof(AcquisitionTaskDescription));
            DataBuffer db;
            DAQDeviceDescription daq_dev = (DAQDeviceDescription)io_element.read(IoHdf5GComponent.DEVICEDESCRIPTION, typeof(DAQDeviceDescription));
            DAQDeviceCapabilities daq_cap = (DAQDeviceCapabilities)io_element.read(IoHdf5GComponent.DEVICECAPABILITIES, typeof(DAQDeviceCapabilities));
            db = new DataBuffer((AcquisitionTaskDescription)tasktype, daq_dev, daq_cap);
            db.Source = DataSource.IO;

            return db;
        }

        private void SaveRawData(float[,] data, int number_of_samples)
        {
            DoSaveRawData(data, number_of_samples);
            return;
        }
        private void DoSaveRawData(float[,] data, int number_of_samples)
        {
            long start_sample;
            // start_sample is used only in log messages; the file offset comes from
            // m_SamplePositionWrite.
            start_sample = this.m_DataTransfer.LowestSampleNumber;
            if (start_sample < 0)
            {
                m_Logger.LogMessage("IoHdf5GComponent RecordDataThreadProc start_sample <0  -> should throw exception");
            }
            if (number_of_samples < 0)
            {
                m_Logger.LogMessage("IoHdf5GComponent RecordDataThreadProc nr_sample <0  -> should throw exception");
            }
            if (0 == number_of_samples)
            {
                m_Logger.LogMessage("IoHdf5GComponent.RecordDataThreadProc nr_sample=0->BERTL why should I write 0 byte @!#$%");
            }
            ulong end_sample;

            // Using the m_SampePostionWrite which is as it is incremented w/o any chance of corruption
            // Important to rework this function in this way, because crashes occured by using different numberManagers/DataBuffer systems
            // -> m_DataBuffer.HighestValidSampleNumber differed
            // -> Subbuffer (testdata) still had other number
            // -> Crash because of overload -OUT of memory

            end_sample = m_SamplePositionWrite;

            // keep system and data consistent while writing, no abortion recording
            try
            {
                // The file offset is m_SamplePositionWrite, which counts samples written since
                // this recording began (reset to 0 when recording starts). It does not depend on
                // the buffer's sample numbering.
                m_RecordIOElelment.write(IoHdf5GComponent.SAMPLES, data, end_sample, (ulong)number_of_samples);
            }
            catch (Exception e)
            {
                m_Logger.LogMessage("IoHdf5GComponent::RecordDataThreadProc Execption at:" + start_sample + " (" + m_SamplePositionWrite + ")");
                this.StopRecording();
                this.raise_OnStopRecording(GIoTrigger.IoError, e.ToString());
            }

            // Advances the write offset by the block length, so the next block is appended
            // directly after this one. For example, 0 plus 256 gives 256.
            m_SamplePositionWrite = (ulong)number_of_samples + m_SamplePositionWrite;

        }
        private void StartRecordThread()
        {
            m_IsSavingData = false;
            m_DataTransfer.Start();
        }

                /** 
        * \brief  dispose implementation and destructor call dispose to free unmanaged code
        * could be used to free big managed databuffers, which maybe only needed to be allocated
        * in constructor.
        * @param disposing=true if called by user, = false if called from destructor
        * */
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches release the same resources.
            if (true == disposing)
            {
                this.DisposeResources();
            }
            else
            {
                this.ReleaseResources();
            }

        }
        /** 
         * \brief
         * 
         * destructor call dispose to free unmanaged code
         * */
        ~IoHdf5GComponent()
        {
            // protected call
            Dispose(false);
        }

        /** 
        * \brief
        * 
        * called directly or through garbage coll to free unmanaged code
        * remove object from finalizing queue
       */
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped because the resources have already been released.
            System.GC.SuppressFinalize(this);
        }
    }
}
