/*
 * Stores acquired samples per device in fixed-size ring buffers and hands them out as floats by
 * sample number. The constructor counts channels per device from the task's channel properties and
 * sizes each device's byte array for the requested capacity. Acquisition code calls Write for each
 * device's block at the shared write position, then SignalDataReady, which advances that position,
 * updates the valid range, runs added filters and sets every trigger event. Read copies 1-based
 * sample numbers into a channel-by-sample array, devices in ascending number order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FendaRel;

namespace GHiAmpComponent
{
    public class DataBuffer : IDataBuffer
    {
        #region members

        private float _bufferStatus;
        private long _lowestValidSampleNumber;
        private long _highestValidSampleNumber;

        private DAQDeviceCapabilities _deviceCapabilities;
        private DAQDeviceDescription _deviceDescription;
        private AcquisitionTaskDescription _taskDescription;

        /// <summary>
        /// Extra channels per device, stored after the acquired channels of each sample; null means
        /// none.
        /// </summary>
        private SortedDictionary<int, uint> _additionalChannelsPerDevice;

        private object _bufferLock;
        private SortedDictionary<int, uint> _channelsPerDevice;
        private int _maxSamplesInBuffer;
        /// <summary>
        /// Each device's array holds samples back to back; each sample is all of that device's
        /// channels as 4-byte floats, acquired channels first and extra channels after them.
        /// </summary>
        private SortedDictionary<int, byte[]> _dataBuffer;
        private int _bufferSampleWritePosition;
        private FilterFunction _filterFunctions;
        /// <summary>
        /// Events handed out by GetTriggerEvent; each one is set on every SignalDataReady.
        /// </summary>
        private List<AutoResetEvent> _triggers;

        #endregion

        #region IDataBuffer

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

        public DAQDeviceCapabilities DaqDeviceCapabilities
        {
            get
            {
                return _deviceCapabilities;
            }
        }

        public DAQDeviceDescription DaqDeviceDescription
        {
            get
            {
                return _deviceDescription;
            }
        }

        public AcquisitionTaskDescription TaskDescription
        {
            get
            {
                return _taskDescription;
            }
        }

        public DataSource Source
        {
            get { return DataSource.SynchronousSource; }
            set { } //just ignore
        }
        public SortedDictionary<int, uint> AdditionalChannelsPerDevice
        {
            get { return _additionalChannelsPerDevice; }
            set
            {
                lock (_bufferLock)
                {
                    _additionalChannelsPerDevice = value;

                    // recreate buffer
                    foreach (int deviceNumber in _channelsPerDevice.Keys)
                    {
                        // For example, 8 acquired plus 2 extra channels over 2000 samples gives 10
                        // * 4 * 2000 = 80000 bytes; the new arrays are zeroed, so samples written
                        // earlier are not kept.
                        uint channelCount = _channelsPerDevice[deviceNumber] + ((_additionalChannelsPerDevice != null && _additionalChannelsPerDevice.ContainsKey(deviceNumber)) ? _additionalChannelsPerDevice[deviceNumber] : 0);
                        _dataBuffer[deviceNumber] = new byte[channelCount * sizeof(float) * _maxSamplesInBuffer];
                    }
                }
            }
        }

        #endregion

        #region constructors

        public DataBuffer(AcquisitionTaskDescription taskDescription, DAQDeviceDescription deviceDescription, DAQDeviceCapabilities deviceCapabilities, TimeSpan capacity)
        {
            // initialize members
            _taskDescription = taskDescription;
            _deviceDescription = deviceDescription;
            _deviceCapabilities = deviceCapabilities;
            _lowestValidSampleNumber = 0;
            _highestValidSampleNumber = 0;
            _bufferLock = new object();
            _triggers = new List<AutoResetEvent>();
            _additionalChannelsPerDevice = null;

            // Rounded up so capacity is never short: 256 Hz for 1.5 s gives 384 samples, and 250
            // Hz for 0.01 s gives 2.5, stored as 3.
            _maxSamplesInBuffer = (int)Math.Ceiling(taskDescription.SamplingFrequency * capacity.TotalSeconds);

            // analyze channelProperties
            _channelsPerDevice = new SortedDictionary<int, uint>();
            // Counts channels per DeviceNumber, so properties on devices 0, 0, 1 give {0: 2, 1:
            // 1}; the sorted keys later fix the order of logical channels in Read.
            for (int c = 0; c < taskDescription.ChannelProperties.Count; c++)
            {
                if (!_channelsPerDevice.ContainsKey(taskDescription.ChannelProperties[c].DeviceNumber))
                    _channelsPerDevice.Add(taskDescription.ChannelProperties[c].DeviceNumber, 0);
                _channelsPerDevice[taskDescription.ChannelProperties[c].DeviceNumber]++;
            }

            _dataBuffer = new SortedDictionary<int, byte[]>(); 
            foreach (int deviceNumber in _channelsPerDevice.Keys)
            {
                // For example, 16 channels and 2000 samples need 16 * 4 * 2000 = 128000 bytes.
                _dataBuffer[deviceNumber] = new byte[_channelsPerDevice[deviceNumber] * sizeof(float) * _maxSamplesInBuffer];
            }

        }

        #endregion

        public void AddFilter(FilterFunction filter)
        {
            // Filters combine into one multicast delegate and run in the order they were added.
            if (_filterFunctions == null)
            {
                _filterFunctions = filter;
                return;
            }

            _filterFunctions += filter;
        }

        public AutoResetEvent GetTriggerEvent()
        {
            // Created signaled, so the first wait returns at once; as an AutoResetEvent it then
            // releases one waiter per Set.
            AutoResetEvent trigger = new AutoResetEvent(true);
            lock (_triggers)
                _triggers.Add(trigger);
            return trigger;
        }

        public bool Read(float[,] targetBuffer, long startSampleNumber, int numberOfSamples)
        {
            lock (_bufferLock)
            {
                // Returns false and reads nothing when the first dimension differs from the
                // acquired channel count, the second is too short, or the range leaves the valid
                // window. With Highest at 101, start 1 with 100 samples passes while 101 samples
                // fail.
                if (targetBuffer.GetLength(0) != _taskDescription.NumberOfAcquiredChannels ||
                    targetBuffer.GetLength(1) < numberOfSamples ||
                    startSampleNumber < 1 ||
                    startSampleNumber < LowestValidSampleNumber ||
                    startSampleNumber + numberOfSamples > HighestValidSampleNumber)
                    return false;

                uint bytesPerSample = 0;
                uint logicalChannel = 0;
                int pos = 0;

                foreach (KeyValuePair<int, uint> pair in _channelsPerDevice)
                {
                    uint additionalChannelsPerDevice = (uint)((_additionalChannelsPerDevice != null && _additionalChannelsPerDevice.ContainsKey(pair.Key)) ? _additionalChannelsPerDevice[pair.Key] : 0);
                    bytesPerSample = (pair.Value + additionalChannelsPerDevice) * sizeof(float);
                    for (int s = 0; s < numberOfSamples; s++)
                    {
                        // Sample numbers start at 1, so sample n sits in slot (n - 1) modulo
                        // capacity. With capacity 2000 and 10 channels, sample 2001 maps to byte 0
                        // and sample 2 maps to byte 40.
                        pos = (int)(((startSampleNumber - 1 + s) % _maxSamplesInBuffer) * bytesPerSample);
                        // Only the acquired channels are copied; the extra channels at the end of
                        // each sample are skipped.
                        for (int c = 0; c < pair.Value; c++)
                            targetBuffer[logicalChannel + c, s] = BitConverter.ToSingle(_dataBuffer[pair.Key], pos + (c * sizeof(float)));
                    }

                    // The next device's channels follow in the target array: device 0 with 2
                    // channels fills rows 0 and 1, and device 1 starts at row 2.
                    logicalChannel += pair.Value;
                }
            }

            return true;
        }

        public void Reset()
        {
            // Clears only the valid range and the write position; stored bytes, filters and
            // trigger events remain.
            HighestValidSampleNumber = 0;
            LowestValidSampleNumber = 0;
            _bufferSampleWritePosition = 0;
        }

        public void SignalDataReady(long startSampleNumber, int numberOfSamples)
        {
            // Advances the shared write position once all devices have written this block,
            // wrapping at capacity: 1990 + 20 with capacity 2000 gives 10.
            _bufferSampleWritePosition = (_bufferSampleWritePosition + numberOfSamples) % _maxSamplesInBuffer;
            if (startSampleNumber + numberOfSamples > _maxSamplesInBuffer)
                LowestValidSampleNumber += numberOfSamples;

            // Highest is one past the last stored sample: start 1 with 100 samples gives 101.
            HighestValidSampleNumber = startSampleNumber + numberOfSamples;

            // Filters, then trigger events, run on the calling thread after the range is updated.
            if (_filterFunctions != null)
                _filterFunctions(startSampleNumber, numberOfSamples);

            lock (_triggers)
            {
                foreach (AutoResetEvent trigger in _triggers)
                {
                    trigger.Set();
                }
            }
        }

        public void Write(Byte[] rawDataBuffer, long sourceOffset, long sourceBufferSize, int deviceNumber)
        {
            uint additionalChannelsPerDevice = (uint)((_additionalChannelsPerDevice != null && _additionalChannelsPerDevice.ContainsKey(deviceNumber)) ? _additionalChannelsPerDevice[deviceNumber] : 0);
            // sourceBufferSize is a byte count copied to the current write position; the position
            // advances only in SignalDataReady, so every device's Write for a block comes before
            // that call.
            uint bytesPerSample = (_channelsPerDevice[deviceNumber] + additionalChannelsPerDevice) * sizeof(float);
            lock (_bufferLock)
            {
                Array.Copy(rawDataBuffer, sourceOffset, _dataBuffer[deviceNumber], _bufferSampleWritePosition * bytesPerSample, sourceBufferSize);
            }
        }
    }
}
