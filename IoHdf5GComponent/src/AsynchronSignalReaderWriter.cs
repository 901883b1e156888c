using System;
using System.Collections.Generic;
using FendaRel;

namespace IoHdf5GComponent
{
    /**
     * \brief Asynchronous signals (markers, triggers, digital inputs) of a hdf5 file.
     * While recording, each signal the AsynchronSignalController raises is appended to the
     * AsynchronData section (Time = sample number in the file, counted from 1; TypeID; Value).
     * While replaying, the whole table is read and served by time window.
     * */
    internal class AsynchronSignalReaderWriter
    {
        public const string SECTIONNAME = "AsynchronData";
        public const string SIGNALTYPES = "AsynchronSignalTypes";
        public const string TIME = "Time";
        public const string TYPEID = "TypeID";
        public const string VALUE = "Value";

        private IOControllerHdf5CLI m_IOController;
        private IOElementCLI m_RecordIOElement = null;
        private readonly object m_RecordLock = new object();

        // buffer sample number that is written as the first sample of the record file
        private long m_FirstRecordedSampleNumber;
        private ulong m_SignalNumber;
        private int[,] m_Time = new int[1, 1];
        private int[,] m_TypeID = new int[1, 1];
        private int[,] m_Value = new int[1, 1];

        private List<AsynchronSignalDescription> m_Descriptions = new AsynchronSignalDescriptionList();
        private List<AsynchronSignal> m_ReplaySignals = new List<AsynchronSignal>();
        private bool m_StoredDescriptionsRegistered = false;

        /// <summary>
        /// Must be the controller of the IoGComponent, so the sections of its open files are reached.
        /// </summary>
        public IOControllerHdf5CLI IOController
        {
            set { m_IOController = value; }
        }

        public List<AsynchronSignalDescription> AsynchronSignalDescriptions
        {
            get { return m_Descriptions; }
        }

        public List<AsynchronSignalDescription> GetAsynchronSignalDescriptions()
        {
            return m_Descriptions;
        }

        public void InitRecording(string fileName, int samplingFrequency, string fileVersion)
        {
            lock (m_RecordLock)
            {
                m_RecordIOElement = m_IOController.openReadWrite(fileName, SECTIONNAME);
                m_SignalNumber = 0;
                // The recorder's transfer starts at the buffer's highest sample number (1 for an empty buffer).
                IDataBuffer dataBuffer = DataBufferController.GetDataBuffer();
                long highest = (null != dataBuffer) ? dataBuffer.HighestValidSampleNumber : 0;
                m_FirstRecordedSampleNumber = (0 == highest) ? 1 : highest;
                WriteSignalTypes();
            }
            AsynchronSignalController.GetInstance().NewAsynchronSignal += NewAsynchronSignalHandler;
        }

        public void StopRecording()
        {
            AsynchronSignalController.GetInstance().NewAsynchronSignal -= NewAsynchronSignalHandler;
            lock (m_RecordLock)
            {
                if (null != m_RecordIOElement)
                {
                    // Types registered during the recording are stored too.
                    WriteSignalTypes();
                    m_RecordIOElement.close();
                    m_RecordIOElement = null;
                }
            }
        }

        private void WriteSignalTypes()
        {
            AsynchronSignalDescriptionList descriptions = new AsynchronSignalDescriptionList();
            descriptions.AddRange(AsynchronSignalController.GetInstance().GetAllRegisteredSignalDescriptions());
            m_Descriptions = descriptions;
            m_RecordIOElement.write(SIGNALTYPES, descriptions); // xml codec
        }

        private void NewAsynchronSignalHandler(object source, AsynchronSignal signal)
        {
            lock (m_RecordLock)
            {
                if (null == m_RecordIOElement)
                {
                    return;
                }
                m_Time[0, 0] = (int)((long)signal.SampleNumberOfOccurence - m_FirstRecordedSampleNumber + 1);
                m_TypeID[0, 0] = signal.DescriptionID;
                m_Value[0, 0] = signal.Value;
                // Row n of the three datasets describes one signal.
                m_RecordIOElement.write(TIME, m_Time, m_SignalNumber, 1);
                m_RecordIOElement.write(TYPEID, m_TypeID, m_SignalNumber, 1);
                m_RecordIOElement.write(VALUE, m_Value, m_SignalNumber, 1);
                m_SignalNumber++;
            }
        }

        /// <summary>
        /// Reads all signals of the file; their descriptions replace the registered ones until
        /// the application leaves replay.
        /// </summary>
        public void InitReplay(string fileName, float samplingFrequency, string fileVersion)
        {
            UnregisterStoredDescriptions();
            List<AsynchronSignalDescription> descriptions = new AsynchronSignalDescriptionList();
            List<AsynchronSignal> signals = new List<AsynchronSignal>();

            IOElementCLI io_element = m_IOController.openReadOnly(fileName, SECTIONNAME);
            try
            {
                if (io_element.contains(SIGNALTYPES))
                {
                    descriptions = (List<AsynchronSignalDescription>)io_element.read(SIGNALTYPES, typeof(AsynchronSignalDescriptionList));
                }
                if (io_element.contains(TIME))
                {
                    ulong count = io_element.size(TIME)[0];
                    int[,] time = null, typeID = null, value = null;
                    io_element.readByRef(TIME, ref time, 0, count);
                    io_element.readByRef(TYPEID, ref typeID, 0, count);
                    io_element.readByRef(VALUE, ref value, 0, count);
                    for (int i = 0; i < (int)count; i++)
                    {
                        // Time is a sample number: sample n lies at n / fs seconds.
                        TimeSpan t = TimeSpan.FromTicks((long)(time[0, i] * (double)TimeSpan.TicksPerSecond / samplingFrequency));
                        signals.Add(new AsynchronSignal(typeID[0, i], t, (ulong)time[0, i], value[0, i]));
                    }
                }
            }
            finally
            {
                io_element.close();
            }

            m_Descriptions = descriptions;
            m_ReplaySignals = signals;
            AsynchronSignalController.GetInstance().RegisterStoredSignalDescription(this, descriptions);
            m_StoredDescriptionsRegistered = true;
        }

        // The signals are served by time window (GetAsynchronSignals), so starting, pausing and
        // stopping the replay needs nothing here; the table stays for browsing after the end.
        public void StartReplay()
        {
        }

        public void PauseReplay()
        {
        }

        public void StopReplay()
        {
        }

        /// <summary>
        /// Signals with startTime &lt;= time of occurence &lt; endTime.
        /// </summary>
        public List<AsynchronSignal> GetAsynchronSignals(TimeSpan startTime, TimeSpan endTime)
        {
            List<AsynchronSignal> window = new List<AsynchronSignal>();
            foreach (AsynchronSignal signal in m_ReplaySignals)
            {
                if (signal.TimeOfOccurence >= startTime && signal.TimeOfOccurence < endTime)
                {
                    window.Add(signal);
                }
            }
            return window;
        }

        /// <summary>
        /// Leaving replay gives the registered descriptions back to the live sources.
        /// </summary>
        public void SetOperationMode(OperationModes operationMode)
        {
            if (operationMode != OperationModes.PlayRunning && operationMode != OperationModes.PlayPaused
                && operationMode != OperationModes.PlayPausedEndOfSource)
            {
                UnregisterStoredDescriptions();
                m_ReplaySignals = new List<AsynchronSignal>();
            }
        }

        private void UnregisterStoredDescriptions()
        {
            if (m_StoredDescriptionsRegistered)
            {
                AsynchronSignalController.GetInstance().UnregisterStoredAsynchronSignalDescriptions(this);
                m_StoredDescriptionsRegistered = false;
            }
        }
    }
}
