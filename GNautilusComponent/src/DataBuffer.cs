using System;
using System.Collections.Generic;
using System.Threading;
using FendaRel;

namespace GNautilusComponent
{
    /// <summary>
    /// Implements the IDataBuffer interface. Provides methods for reading
    /// data out of the data buffer and for writing new data to the data buffer.
    /// </summary>
    public class DataBuffer : IDataBuffer
    {
        #region Private fields.

        private float _bufferStatus;
        private long _lowestValidSampleNumber;
        private long _highestValidSampleNumber;
        private DAQDeviceCapabilities _deviceCapabilities;
        private DAQDeviceDescription _deviceDescription;
        private AcquisitionTaskDescription _taskDescription;
        /// <summary>
        /// Null means no device has additional channels.
        /// </summary>
        private SortedDictionary<int, uint> _additionalChannelsPerDevice;
        /// <summary>
        /// for accessing _dataBuffer synchronously
        /// </summary>
        private Object _bufferLock;
        /// <summary>
        /// Keys are the DeviceNumber values from the channel properties, kept ascending. This
        /// ascending order fixes the row order in Read.
        /// </summary>
        private SortedDictionary<int, uint> _channelsPerDevice;
        private int _maxSamplesInBuffer;
        /// <summary>
        /// One array per device. Each slot holds one scan of all that device's channels, followed
        /// by any additional channels, as consecutive 4-byte floats.
        /// </summary>
        private SortedDictionary<int, byte[]> _dataBuffer;
        /// <summary>
        /// Slot index 0 to capacity - 1. It is advanced only by SignalDataReady, so each device's
        /// Write for one packet starts at the same slot.
        /// </summary>
        private int _bufferSampleWritePosition;
        private FilterFunction _filterFunctions;
        /// <summary>
        /// One event per GetTriggerEvent caller; all of them are set after every packet.
        /// </summary>
        private List<AutoResetEvent> _triggers;
        #endregion

        #region Public Properties.

        /// <summary>
        /// Gets-/sets the buffer status.
        /// </summary>
        public float BufferStatus
        {
            get
            {
                return _bufferStatus;
            }
            set
            {
                _bufferStatus = value;
            }
        }

        /// <summary>
        /// The sample number of the lowest valid sample in the buffer.
        /// </summary>
        public long LowestValidSampleNumber
        {
            get
            {
                return _lowestValidSampleNumber;
            }
            set
            {
                _lowestValidSampleNumber = value;
            }
        }

        /// <summary>
        /// The sample number of the highest valid sample in the buffer.
        /// </summary>
        public long HighestValidSampleNumber
        {
            get
            {
                return _highestValidSampleNumber;
            }
            set
            {
                _highestValidSampleNumber = value;
            }
        }

        /// <summary>
        /// Capabilities of Daq device, which is used to acquired data.
        /// </summary>
        public DAQDeviceCapabilities DaqDeviceCapabilities
        {
            get
            {
                return _deviceCapabilities;
            }
        }

        /// <summary>
        /// Description of Daq device, which is used to acquired data.
        /// </summary>
        public DAQDeviceDescription DaqDeviceDescription 
        {
            get
            {
                return _deviceDescription;
            }
        }

        /// <summary>
        /// Task description, which describes the parameters, with which data
        /// of the device have been aquired.
        /// </summary>
        public AcquisitionTaskDescription TaskDescription
        {
            get
            {
                return _taskDescription;
            }
        }

        /// <summary>
        /// Source Device type of datas
        /// </summary>
        public DataSource Source
        {
            get { return DataSource.SynchronousSource; }
            // Ignores the value; Source is always SynchronousSource (a device).
            set { } // property "must be" writeable ...
        }

        /// <summary>
        /// List of additional channels we want to acquire (in addition
        /// to channels implicated by the device capabilities). Note that a
        /// new circular buffer will be allocated for each additonal channel,
        /// therefore setting this value has performance implications in
        /// real-time mode.
        /// The additional channels are used for instance for trigger channels
        /// that are needed for paradigms (e.g. Speller Paradigm).
        /// Setting this value is performed only through the DataBufferController, so
        /// theoretically the value shouldn't be accesses through this property.
        /// </summary>
        public SortedDictionary<int, uint> AdditionalChannelsPerDevice
        {
            get
            {
                return _additionalChannelsPerDevice;
            }
            set
            {
                // Reallocates every device array, discarding buffered samples. Keys not present in
                // _channelsPerDevice are ignored.
                lock (_bufferLock)
                {
                    _additionalChannelsPerDevice = value;
                    foreach (int deviceNumber in _channelsPerDevice.Keys)
                    {
                        uint numChannels = _channelsPerDevice[deviceNumber];
                        if (_additionalChannelsPerDevice != null)
                            numChannels += (_additionalChannelsPerDevice.ContainsKey(deviceNumber)) ? _additionalChannelsPerDevice[deviceNumber] : 0;

                        // For example, 32 channels plus 1 extra over 2500 slots gives 33 * 4 * 2500 =
                        // 330000 bytes.
                        _dataBuffer[deviceNumber] = new byte[numChannels * 4 * _maxSamplesInBuffer];
                    }
                }
            }
        }

        #endregion

        #region Constructors and Destructor.

        /// <summary>
        /// Initializes a new instance of the DataBuffer class.
        /// </summary>
        /// <param name="taskDescription">Task description, to configure acquisition.</param>
        /// <param name="deviceDescription">Description of used Daq device.</param>
        /// <param name="deviceCapabilities">Capabilities of used Daq device.</param>
        /// <param name="capacity">Indicates how mamy seconds data has to be buffered. Should be
        /// at least 10 seconds in order to satisfy also slower paradims like Basic Fast Paradigm.</param>
        public DataBuffer(AcquisitionTaskDescription taskDescription, DAQDeviceDescription deviceDescription, DAQDeviceCapabilities deviceCapabilities, TimeSpan capacity)
        {
            this._taskDescription = taskDescription;
            this._deviceDescription = deviceDescription;
            this._deviceCapabilities = deviceCapabilities;
            this._lowestValidSampleNumber = 0;
            this._highestValidSampleNumber = 0;
            this._bufferLock = new Object();
            this._triggers = new List<AutoResetEvent>();
            this._additionalChannelsPerDevice = null;
            // For example, 250 Hz for 10 s gives 2500 slots; fractional products round up.
            _maxSamplesInBuffer = (int)Math.Ceiling(taskDescription.SamplingFrequency * (capacity.TotalSeconds));
            // calculate channels per device
            _channelsPerDevice = new SortedDictionary<int, uint>();
            // Device numbers need not be contiguous; each one just counts its channels.
            for (int i = 0; i < taskDescription.ChannelProperties.Count; i++)
            {
                if (!_channelsPerDevice.ContainsKey(taskDescription.ChannelProperties[i].DeviceNumber))
                    _channelsPerDevice.Add(taskDescription.ChannelProperties[i].DeviceNumber, 0);
                _channelsPerDevice[taskDescription.ChannelProperties[i].DeviceNumber]++;
            }

            _dataBuffer = new SortedDictionary<int, byte[]>();
            foreach (int deviceNumber in _channelsPerDevice.Keys)
            {
                _dataBuffer[deviceNumber] = new byte[_channelsPerDevice[deviceNumber] * 4 * _maxSamplesInBuffer];
            }
        }

        /// <summary>
        /// Adds a filter function that is called when new data is ready.
        /// </summary>
        /// <param name="filter">Filter function to add.</param>
        public void AddFilter(FilterFunction filter)
        {
            // Combined delegates run in the order they were added.
            if (_filterFunctions == null)
            {
                _filterFunctions = filter;
            }
            else
            {
                _filterFunctions = (FilterFunction)Delegate.Combine(_filterFunctions, filter);
            }
        }

        /// <summary>
        /// For paradigm control
        /// </summary>
        /// <returns>Event</returns>
        public AutoResetEvent GetTriggerEvent()
        {
            // Created signalled, so the first wait returns at once even before any data. Each Set
            // then releases one waiter.
            AutoResetEvent evt = new AutoResetEvent(true);
            lock (_triggers)
            {
                _triggers.Add(evt);
            }
            return evt;
        }

        /// <summary>
        /// Reading a single value is not supported by this buffer.
        /// </summary>
        /// <param name="channelNumber">Channel to read data from.</param>
        /// <param name="sampleNumber">Sample number to read data for.</param>
        /// <returns>Value for requested channel at requested sample number.</returns>
        public float Read(int channelNumber, long sampleNumber)
        {
            throw new NotSupportedException("Reading a single value is not supported.");
        }

        /// <summary>
        /// Reads <code>numberOfSamples</code> data from buffer beginning at
        /// <code>startSampleNumber</code> into <code>targetBuffer</code>.
        /// The size of <code>targetBuffer</code> should at least be
        /// <code>number_of_channels * number_of_samples</code>. Otherwise
        /// reading will fail and false is returned.
        /// </summary>
        /// <param name="targetBuffer">Two-dimensional matrix to place read data in.</param>
        /// <param name="startSampleNumber">Sample number to begin reading with.</param>
        /// <param name="numberOfSamples">Number of samples to read.</param>
        /// <returns>True on sucess, false on failure.</returns>
        public bool Read(float[,] targetBuffer, long startSampleNumber, int numberOfSamples)
        {
            lock (_bufferLock)
            {
                // The valid range is start ≥ 1 and ≥ LowestValidSampleNumber, and start + count ≤
                // HighestValidSampleNumber. The rows must match the acquired channel count
                // exactly.
                if (targetBuffer.GetLength(0) != _taskDescription.NumberOfAcquiredChannels || targetBuffer.GetLength(1) < numberOfSamples || startSampleNumber < 1 || startSampleNumber < LowestValidSampleNumber || startSampleNumber + numberOfSamples > HighestValidSampleNumber)
                {
                    return false;
                }

                uint bytesPerSample = 0;
                uint channelOffset = 0;
                int offset = 0;
                foreach (KeyValuePair<int, uint> entry in _channelsPerDevice)
                {
                    uint numChannels = entry.Value;
                    uint numAdditionalChannels = (_additionalChannelsPerDevice != null && _additionalChannelsPerDevice.ContainsKey(entry.Key))?_additionalChannelsPerDevice[entry.Key] : 0;
                    // The stride includes the additional channels. Only the device's own channels
                    // are copied out; the extras after them are skipped.
                    bytesPerSample = (numChannels + (uint)numAdditionalChannels) * 4; // 4 Bytes (float)
                    for (int sample = 0; sample < numberOfSamples; sample++)
                    {
                        // With 2500 slots, sample 1 is slot 0 and sample 2501 wraps back to slot
                        // 0.
                        offset = (int)(((startSampleNumber - 1 + sample) % _maxSamplesInBuffer) * bytesPerSample);
                        for (int channel = 0; channel < numChannels; channel++)
                        {
                            targetBuffer[channelOffset + channel, sample] = BitConverter.ToSingle(_dataBuffer[entry.Key], offset + (channel * 4));
                        }
                    }
                    // The next device's rows follow this device's own channels; additional
                    // channels get no rows.
                    channelOffset += entry.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears buffer properties so its ready to store new measurement data.
        /// Providing this purpose there's no need of creating a new DataBuffer
        /// instance after a disconnect.
        /// </summary>
        public void Reset()
        {
            // Keeps the allocated arrays. The write slot returns to 0, matching a restart at
            // sample 1.
            HighestValidSampleNumber = 0;
            LowestValidSampleNumber = 0;
            _bufferSampleWritePosition = 0;
        }

        /// <summary>
        /// Notifies the databuffer, that data was completely written and for that
        /// dependent events can be raised.
        /// </summary>
        /// <param name="startSampleNumber">Sample number from which new data are available.</param>
        /// <param name="numberOfSamples">Number of new samples from <code>startSampleNumber</code>.</param>
        public void SignalDataReady(long startSampleNumber, int numberOfSamples)
        {
            // Advanced once per packet, after every device has been written, and wraps at
            // capacity.
            _bufferSampleWritePosition = (_bufferSampleWritePosition + numberOfSamples) % _maxSamplesInBuffer;

            // if buffer is full, move lowest valid sample number
            if (startSampleNumber + numberOfSamples > _maxSamplesInBuffer)
            {
                // For example, with 2500 slots, a packet starting at 2496 with 10 scans moves the
                // lowest number from 0 to 10, and the highest becomes 2506.
                LowestValidSampleNumber += numberOfSamples;
            }
            // One past the last written sample number, which is why Read compares start + count
            // against it.
            HighestValidSampleNumber = startSampleNumber + numberOfSamples;

            // call filters
            if (_filterFunctions != null)
            {
                // Filters and triggers run on the calling acquisition thread, outside the lock.
                _filterFunctions(startSampleNumber, numberOfSamples);
            }

            // release all triggers
            lock (_triggers)
            {
                foreach (AutoResetEvent evt in _triggers)
                {
                    evt.Set();
                }
            }
        }

        /// <summary>
        /// Writes specified <code>rawDataBuffer</code> into internal data buffer
        /// beginning at <code>sourceOffset</code> with size <code>sourceBufferSize</code>.
        /// If it overlaps maximum buffer size it gets copied continously at
        /// position 0.
        /// </summary>
        /// <param name="rawDataBuffer">Buffer to copy data from.</param>
        /// <param name="sourceOffset">Source buffer offset.</param>
        /// <param name="sourceBufferSize">Buffer size to write.</param>
        /// <param name="deviceNumber">device number</param>
        public void Write(Byte[] rawDataBuffer, Int64 sourceOffset, Int64 sourceBufferSize, int deviceNumber)
        {
            uint numAdditionalChannels = (_additionalChannelsPerDevice != null && _additionalChannelsPerDevice.ContainsKey(deviceNumber)) ? _additionalChannelsPerDevice[deviceNumber] : 0;
            uint bytesPerSample = (_channelsPerDevice[deviceNumber] + numAdditionalChannels) * 4; // 4 Bytes (float)
            // Only the bytes that fit before the array end go here; the rest wraps to offset 0.
            // For example, at 132 bytes per slot and slot 2498 of 2500, a 1320-byte packet writes
            // 264 bytes at the end and 1056 at the start.
            Int64 bytesWritten = Math.Min(sourceBufferSize, (_maxSamplesInBuffer - _bufferSampleWritePosition) * bytesPerSample);

            lock (_bufferLock)
            {
                Array.Copy(rawDataBuffer, sourceOffset, _dataBuffer[deviceNumber], _bufferSampleWritePosition * bytesPerSample, bytesWritten);
            }
            if (bytesWritten < sourceBufferSize)
            {
                lock (_bufferLock)
                {
                    // sourceBufferSize must be whole slots and no larger than the array, or this
                    // second copy overruns.
                    Array.Copy(rawDataBuffer, sourceOffset + bytesWritten, _dataBuffer[deviceNumber], 0, sourceBufferSize - bytesWritten);
                }
            }
        }

        #endregion
    }
}
