using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace FendaRel
{
    /// <summary>
    /// Implements a circular buffer to share series of sampled data between data acquirers and data consumers (e.g., analysis functions, data views). Data consumers
    /// read from the buffer and data acquirers write to the buffer.
    /// </summary>
    public class DataBuffer : IDataBuffer, IDisposable
    {
        #region Constructors

        public DataBuffer(AcquisitionTaskDescription taskDescription, DAQDeviceDescription deviceDescription, DAQDeviceCapabilities deviceCapabilities)
        {
            m_TaskDescription = taskDescription;
            m_DeviceDescription = deviceDescription;
            m_DeviceCapabilities = deviceCapabilities;

            Int32 numberOfAcquiredChannels = taskDescription.NumberOfAcquiredChannels;

            // BUFFER_DATA_CHUNKS sets how many multiples of the sampling frequency each channel
            // holds. For example, a sampling frequency of 1000 gives 5000 samples per channel.
            Int32 channelBufferSize = m_TaskDescription.SamplingFrequency * BUFFER_DATA_CHUNKS;
            m_ChannelBufferSize = channelBufferSize;

            m_DataBuffer = new Single[numberOfAcquiredChannels, channelBufferSize];

            // Initialize buffer status info as at the sample before the first sample.

            LowestValidSampleNumber = 0;
            HighestValidSampleNumber = 0;

            m_MaxChannelIndex = numberOfAcquiredChannels - 1;
            // Must run after m_MaxChannelIndex is set, because the map loop uses it as its bound.
            InitAcquireToBufferChannelMap();

            m_TriggerEvents = new List<AutoResetEvent>();
        }

        #endregion Constructors

        #region Properties

        public virtual Int32 ChannelBufferSize
        {
            get
            {
                return m_ChannelBufferSize;
            }
        }

        public virtual DataSource Source
        {
            get
            {
                return m_DataSource;
            }
            set
            {
                m_DataSource = value;
            }
        }

        public virtual Single BufferStatus
        {
            get { return m_BufferStatus; }
            set { m_BufferStatus = value; }
        }

        public virtual Int64 HighestValidSampleNumber
        {
            get { return m_HighestValidSampleNumber; }
            set { m_HighestValidSampleNumber = value; }
        }

        public virtual Int64 LowestValidSampleNumber
        {
            get { return m_LowestValidSampleNumber; }
            set { m_LowestValidSampleNumber = value; }
        }

        public virtual DAQDeviceDescription DaqDeviceDescription
        {
            get
            {
                return m_DeviceDescription;
            }
        }

        public virtual AcquisitionTaskDescription TaskDescription
        {
            get
            {
                return m_TaskDescription;
            }
        }

        public virtual DAQDeviceCapabilities DaqDeviceCapabilities
        {
            get
            {
                return m_DeviceCapabilities;
            }
        }

        #endregion Properties

        #region Methods

        private void ReleaseDataBuffer()
        {
            this.m_DataBuffer = null;
        }

        /// <summary>
        /// Adds filters to be applied to the data when data becomes available.
        /// </summary>
        /// <param name="filter">The filter to append to the list of already added filters.</param>
        public virtual void AddFilter(FilterFunction filter)
        {
            if (m_FilterFunctions == null)
            {
                m_FilterFunctions = filter;
            }
            else
            {
                // Delegate.Combine appends the new filter, so the filters run in the order they
                // were added. They all run synchronously on the thread that calls SignalDataReady.
                m_FilterFunctions = (FilterFunction)Delegate.Combine(m_FilterFunctions, filter);
            }
        }

        /// <summary>
        /// Gets an event object from the buffer and registers it internally. When SignalDataReady is called it sets whatever trigger events obtained from the
        /// buffer.
        /// </summary>
        public virtual AutoResetEvent GetTriggerEvent()
        {
            // Created signaled, so a reader's first wait returns at once, before any data has been
            // signaled. Being auto-reset, each Set then releases one wait on that event.
            AutoResetEvent dataReadyTriggerEvent = new AutoResetEvent(true);

            lock (m_TriggerEvents)
                m_TriggerEvents.Add(dataReadyTriggerEvent);

            return dataReadyTriggerEvent;
        }

        /// <summary>
        /// Reads a block of data of the specified number of samples from the start sample for all channels in the circular buffer.
        /// </summary>
        /// <param name="targetBuffer">Buffer to store the read data in.</param>
        /// <param name="startSampleNumber">Sample number to start reading at. The sample number uniquely identifies a sample independently of whether or not the sample exists in the
        /// circular buffer.</param>
        /// <param name="numberOfSamples">Number of samples to read per channel.</param>
        /// <returns>a value indicating whether the requested block of data is still in the buffer.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual Boolean Read(Single[,] targetBuffer, Int64 startSampleNumber, Int32 numberOfSamples)
        {
            Int32 numberOfAcquiredChannels = m_TaskDescription.NumberOfAcquiredChannels;

            // See whether or not the sample range is inside the buffer.

            if (LowestValidSampleNumber > startSampleNumber || startSampleNumber < 1)
            {
                return false;
            }

            for (Int32 currentSourceChannelNumber = 0; currentSourceChannelNumber < numberOfAcquiredChannels; currentSourceChannelNumber++)
            {
                for (Int32 currentTargetSampleNumber = 0; currentTargetSampleNumber < numberOfSamples; currentTargetSampleNumber++)
                {
                    // Sample numbers start at 1, so sample number 1 lands at buffer index 0.
                    Int32 dataBufferSampleIndex = unchecked((Int32)((startSampleNumber + currentTargetSampleNumber - 1) % m_ChannelBufferSize));

                    targetBuffer[currentSourceChannelNumber, currentTargetSampleNumber] = m_DataBuffer[currentSourceChannelNumber, dataBufferSampleIndex];
                }
            }

            return true;
        }

        /// <summary>
        /// Reads a value from the specified channel, for the specified sample.
        /// </summary>
        /// <param name="channelNumber">The number of the channel to read the value from.</param>
        /// <param name="sampleNumber">The number of the sample to read the value from.</param>
        /// <returns>Value at at the specified channel, for the specified sample.</returns>
        public virtual Single Read(Int32 channelNumber, Int64 sampleNumber)
        {
            // Unlike the block Read and the Write methods, which take a row index, channelNumber
            // here is a logical channel number translated through the acquire-to-buffer map.
            Int32 bufferSampleIndex = (Int32)((sampleNumber - 1) % m_ChannelBufferSize);

            return m_DataBuffer[m_AcquireToBufferChannelMap[channelNumber], bufferSampleIndex];
        }

        /// <summary>
        /// Marks the data as available so that waiting clients will be signaled. Must be called after the data has been written and explicitly
        /// indicates to the buffer where to update its status information.
        /// </summary>
        /// <param name="startSampleNumber">The start sample number of the block of data that has been written into the buffer.</param>
        /// <param name="numberOfSamples">The number of samples per channel that have been written into the buffer.</param>
        public virtual void SignalDataReady(Int64 startSampleNumber, Int32 numberOfSamples)
        {
            // Status is updated before the filters run, so a filter that calls Read for this block
            // passes the lower-bound check. With startSampleNumber 1, numberOfSamples 100 and a
            // channel size of 5000, Highest becomes 101 and Lowest becomes -4899; Lowest stays
            // negative until the buffer has filled once.
            HighestValidSampleNumber = numberOfSamples + startSampleNumber;
            LowestValidSampleNumber = (HighestValidSampleNumber - m_ChannelBufferSize);

            if (m_FilterFunctions != null)
            {
                m_FilterFunctions(startSampleNumber, numberOfSamples);
            }

            // Events are set only after every filter has returned, so woken readers see filtered
            // data. Each reader owns its own event, so one reader's wait does not consume another
            // reader's signal.
            lock (m_TriggerEvents)
            {
                foreach (var triggerEvent in m_TriggerEvents)
                {
                    triggerEvent.Set();
                }
            }
        }

        /// <summary>
        /// Writes an array of double precision floating point data of the specified number of samples starting from the start sample for all channels into the circular buffer.
        /// </summary>
        /// <param name="samples">Sample data to write to the circular buffer.</param>
        /// <param name="startSampleNumber">Sample number to start writing at. The sample number uniquely identifies a sample independently of whether or not the sample exists in the
        /// circular buffer.</param>
        /// <param name="numberOfSamples">Number of samples to write per channel.</param>
        public virtual void Write(Double[,] samples, Int64 startSampleNumber, Int32 numberOfSamples)
        {
            // Rows are taken directly from the source channel index. Callers must follow the write
            // with SignalDataReady, or readers keep seeing the old status and are not woken.
            for (Int32 currentSourceChannelNumber = 0; currentSourceChannelNumber < m_TaskDescription.NumberOfAcquiredChannels; currentSourceChannelNumber++)
            {
                for (Int32 currentTargetSampleNumber = 0; currentTargetSampleNumber < numberOfSamples; currentTargetSampleNumber++)
                {
                    Int32 dataBufferSampleIndex = (Int32)((startSampleNumber + currentTargetSampleNumber - 1) % m_ChannelBufferSize);

                    // Each value is narrowed to Single, so precision beyond single precision is
                    // lost.
                    m_DataBuffer[currentSourceChannelNumber, dataBufferSampleIndex] = (Single)samples[currentSourceChannelNumber, currentTargetSampleNumber];
                }
            }
        }

        /// <summary>
        /// Writes an array of single precision floating point data of the specified number of samples starting from the start sample for all channels into the circular buffer.
        /// </summary>
        /// <param name="samples">Sample data to write to the circular buffer.</param>
        /// <param name="startSampleNumber">Sample number to start writing at. The sample number uniquely identifies a sample independently of whether or not the sample exists in the
        /// circular buffer.</param>
        /// <param name="numberOfSamples">Number of samples to write per channel.</param>
        public virtual void Write(Single[,] samples, Int64 startSampleNumber, Int32 numberOfSamples)
        {
            for (Int32 currentSourceChannelNumber = 0; currentSourceChannelNumber < m_TaskDescription.NumberOfAcquiredChannels; currentSourceChannelNumber++)
            {
                for (Int32 currentTargetSampleNumber = 0; currentTargetSampleNumber < numberOfSamples; currentTargetSampleNumber++)
                {
                    Int32 dataBufferSampleIndex = (Int32)((startSampleNumber + currentTargetSampleNumber - 1) % m_ChannelBufferSize);

                    m_DataBuffer[currentSourceChannelNumber, dataBufferSampleIndex] = samples[currentSourceChannelNumber, currentTargetSampleNumber];
                }
            }
        }

        /// <summary>
        /// Writes a single sample into the circular buffer.
        /// </summary>
        /// <param name="channelNumber">The zero based channel number to write the sample off.</param>
        /// <param name="sampleNumber">Sample number to start writing at. The sample number uniquely identifies a sample independently of whether or not the sample exists in the
        /// circular buffer.</param>
        /// <param name="value">The sample to write to the circular buffer.</param>
        public virtual void Write(Int32 channelNumber, Int64 sampleNumber, Single value)
        {
            m_DataBuffer[channelNumber, unchecked((Int32)((sampleNumber - 1) % m_ChannelBufferSize))] = value;
        }

        /// <summary>
        /// Resets all status information in the buffer.
        /// </summary>
        public virtual void Reset()
        {
            // Only the status is cleared; the sample data and the registered filters and events
            // are kept.
            HighestValidSampleNumber = 0;
            LowestValidSampleNumber = 0;
        }

        /// <summary>
        /// Maps logical channel numbers to buffer rows. The array is sized from the logical number
        /// of the last entry in ChannelProperties, so that entry must carry the highest logical
        /// number or indexing the map throws. Logical numbers that are not acquired keep the
        /// default row 0.
        /// </summary>
        private void InitAcquireToBufferChannelMap()
        {
            Int32 indexOfLastAcquiredChannel = m_TaskDescription.NumberOfAcquiredChannels - 1;

            Int32 lastAcquiredChannelNumber = m_TaskDescription.ChannelProperties[indexOfLastAcquiredChannel].LogicalChannelNumber;

            m_AcquireToBufferChannelMap = new Int32[lastAcquiredChannelNumber + 1];

            for (Int32 index = 0; index <= m_MaxChannelIndex; index++)
            {
                Int32 acquiredChannelNumber = m_TaskDescription.ChannelProperties[index].LogicalChannelNumber;

                m_AcquireToBufferChannelMap[acquiredChannelNumber] = index;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            if (disposing)
            {
                // Drops the reference to the sample array; any later Read or Write through this
                // instance throws.
                this.m_DataBuffer = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Methods

        #region Data members

        private const Int32 BUFFER_DATA_CHUNKS = 5;

        private Single m_BufferStatus;
        private Int64 m_HighestValidSampleNumber;
        private Int64 m_LowestValidSampleNumber;
        private List<AutoResetEvent> m_TriggerEvents;
        private Int32[] m_AcquireToBufferChannelMap;
        private Single[,] m_DataBuffer;
        private FilterFunction m_FilterFunctions;
        private Int32 m_MaxChannelIndex;
        private Int32 m_ChannelBufferSize;
        private AcquisitionTaskDescription m_TaskDescription;
        private DAQDeviceDescription m_DeviceDescription;
        private DAQDeviceCapabilities m_DeviceCapabilities;
        private DataSource m_DataSource;

        #endregion Data members
    }
}
