/*
 * Holds the most recent 10 seconds of samples for each device in a byte ring that the acquisition
 * thread fills one block at a time. Write copies a block into the current slot, SignalDataReady
 * advances the slot and the valid sample range, and then runs the filters and wakes the trigger
 * events. Readers fetch samples by one-based sample number. SetTriggerLineConfiguration must run
 * before acquisition because it reallocates the storage with room for one optional trigger column
 * per device.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FendaRel;


namespace GUsbAmp3Component
{
    public class GUsbAmpDataBuffer : IDataBuffer
    {
        #region Implementation of  Interface

        private float _bufferStatus;
        public float BufferStatus
        {
            get { return _bufferStatus; }
            set { _bufferStatus = value; }
        }

        /// <summary>
        /// One-based sample numbers; Read refuses start numbers below the lowest one.
        /// </summary>
        private long  _lowestValidSampleNumber;
        public long   LowestValidSampleNumber
        {
            get { return _lowestValidSampleNumber; }
            set { _lowestValidSampleNumber = value; }
        }

        private long _highestValidSampleNumber;
        public long  HighestValidSampleNumber
        {
            get { return _highestValidSampleNumber; }
            set { _highestValidSampleNumber = value; }
        }

        private DAQDeviceCapabilities _deviceCapabilities;

        public DAQDeviceCapabilities DaqDeviceCapabilities
        {
            get { return _deviceCapabilities; }
        }

        private DAQDeviceDescription _deviceDescription;

        public DAQDeviceDescription DaqDeviceDescription
        {
            get { return _deviceDescription; }
        }

        private AcquisitionTaskDescription _taskDescription;

        public AcquisitionTaskDescription TaskDescription
        {
            get { return _taskDescription; }
        }

        /// <summary>
        /// Always reports a synchronous source; assigned values are ignored.
        /// </summary>
        public DataSource Source
        {
            get
            {
                return FendaRel.DataSource.SynchronousSource;
            }
            set
            {
            }
        }

        #endregion

        /// <summary>
        /// Acquire channels per device, excluding any trigger column.
        /// </summary>
        private int[] _channelsPerDevice;

        private int    _numberOfDevices;
        private int    _channelBufferSize;
        /// <summary>
        /// One array per device in configuration order, holding interleaved 4-byte floats: each
        /// sample's channel values, followed by its trigger value when that device has one.
        /// </summary>
        private byte[][] _dataBuffer;
        /// <summary>
        /// Slot index in units of one device block; Write copies into this slot and SignalDataReady
        /// advances it.
        /// </summary>
        private int    _bufferPosition;
        private int    _maxBufferPosition;
        /// <summary>
        /// Samples per channel that the ring holds, for example 20000 bytes / 4 = 5000.
        /// </summary>
        private int    _maxSampleIndex;
        
        private List<AutoResetEvent> _triggerEvents;
        private FilterFunction _filterFunctions;

        /// <summary>
        /// 0 or 1 per device; each 1 adds a 4-byte column to every sample of that device.
        /// </summary>
        private int[] _triggerChannelEnabledPerDevice;
        
        /// <summary>
        /// Shared by Read and Write so a reader never sees a block half copied.
        /// </summary>
        private object _bufferLock;

        /// <summary>
        /// Allocates arrays only for devices with acquire channels. SetTriggerLineConfiguration
        /// later replaces them all, including those of devices with no channels.
        /// </summary>
        public GUsbAmpDataBuffer(AcquisitionTaskDescription taskDescription, DAQDeviceDescription deviceDescription, DAQDeviceCapabilities deviceCapabilities, int timeFrame, int sourceBufferSizePerChannel, int[] acquireChannelsPerDevice) 
        {
            _taskDescription = taskDescription;
            _deviceDescription = deviceDescription;
            _deviceCapabilities = deviceCapabilities;

            _channelsPerDevice = acquireChannelsPerDevice;
            _numberOfDevices = acquireChannelsPerDevice.Length;

            int referenceTimeLen = 10;
            // Bytes per channel for 10 s. For example, with 20 ms blocks of 40 bytes per channel
            // (10 samples), this is 40*(10*1000/20) = 20000 bytes.
            _channelBufferSize = sourceBufferSizePerChannel * (referenceTimeLen * 1000 / timeFrame);

            _dataBuffer = new byte[_numberOfDevices][];
            for (int i = 0; i < _numberOfDevices; i++ )
            {
                if(_channelsPerDevice[i] != 0)
                {
                    _dataBuffer[i] = new byte[_channelBufferSize * _channelsPerDevice[i]];
                }
            }

            _bufferPosition = 0;
            // Last slot index, 499 for 20 ms blocks, after which the slot wraps to 0.
            _maxBufferPosition = referenceTimeLen * 1000 / timeFrame - 1;
            _maxSampleIndex = _channelBufferSize / 4;

            LowestValidSampleNumber = 0;
            HighestValidSampleNumber = 0;

            _triggerChannelEnabledPerDevice = new int[_numberOfDevices];

            _triggerEvents = new List<AutoResetEvent>();

            _bufferLock = new object();
        }

        #region IDataBuffer Interface Implementation

        /// <summary>
        /// Combines filters into one multicast delegate, so each SignalDataReady calls all of them
        /// in the order they were added.
        /// </summary>
        public void AddFilter(FilterFunction filter)
        {
            if (_filterFunctions == null)
            {
                _filterFunctions = filter;
            }
            else
            {
                _filterFunctions += filter;
            }
        }

        #endregion

        public AutoResetEvent GetTriggerEvent()
        {
            // Created signaled, so the first wait returns at once. Every caller gets its own
            // event, and each is set once per signalled block.
            AutoResetEvent triggerEvent = new AutoResetEvent(true);
            lock (_triggerEvents)
            {
                _triggerEvents.Add(triggerEvent);
            }

            return triggerEvent;
        }

        public float Read(int channelNumber, long sampleNumber)
        {
            return 0f;
        }

        /// <summary>
        /// Fills rows with channels across devices in device order, and columns with samples.
        /// Trigger columns are skipped, and sample positions wrap modulo the ring length.
        /// </summary>
        public bool Read(float[,] targetBuffer, long startSampleNumber, int numberOfSamples)
        {
            lock (_bufferLock)
            {
                if(LowestValidSampleNumber > startSampleNumber || startSampleNumber < 1)
                {
                    return false;
                }

                int currentBufferIndex = 0;
                int bytesPerSample     = 0;
                int sampleOffset       = 0;
                int triggerChannels    = 0;

                for (int i = 0; i < _numberOfDevices; i++)
                {
                    triggerChannels = _triggerChannelEnabledPerDevice == null ? 0 : _triggerChannelEnabledPerDevice[i];
                    bytesPerSample = (_channelsPerDevice[i] + triggerChannels) * 4;

                    for (int s = 0; s < numberOfSamples; s++)
                    {
                        // With 16 channels plus a trigger, bytesPerSample is 68. Sample 1 starts
                        // at byte 0, sample 2 at byte 68, and with 5000 samples in the ring,
                        // sample 5001 wraps back to byte 0.
                        sampleOffset = (int)((startSampleNumber - 1 + s) % _maxSampleIndex) * bytesPerSample;

                        for(int ch = 0; ch < _channelsPerDevice[i]; ch++)
                        {
                            targetBuffer[currentBufferIndex+ch,s] = BitConverter.ToSingle(_dataBuffer[i], sampleOffset + ch * 4);
                        }
                    }

                    currentBufferIndex += _channelsPerDevice[i];
                }
            }

            return true;
        }

        /// <summary>
        /// Only resets counters and the slot; the stored bytes stay until overwritten.
        /// </summary>
        public void Reset()
        {
            HighestValidSampleNumber = 0;
            LowestValidSampleNumber = 0;
            _bufferPosition = 0;
        }

        public void SignalDataReady(long startSampleNumber, int numberOfSamples)
        {
            _bufferPosition++;

            if(_bufferPosition > _maxBufferPosition)
            {
                _bufferPosition = 0;
            }

            // Once the ring has been filled, the lower bound moves up by each block. With 5000
            // samples and blocks of 10, the block starting at 4991 ends past 5000 and raises the
            // lowest valid sample by 10.
            if(startSampleNumber + numberOfSamples > _maxSampleIndex)
            {
                LowestValidSampleNumber += numberOfSamples;
            }
            HighestValidSampleNumber = startSampleNumber + numberOfSamples;

            if (_filterFunctions != null)
            {
                _filterFunctions(startSampleNumber, numberOfSamples);
            }

            lock (_triggerEvents)
            {
                foreach (AutoResetEvent triggerEvent in _triggerEvents)
                {
                    triggerEvent.Set();
                }
            }
        }

        /// <summary>
        /// deviceNumber is one-based. The destination offset is the slot times the block size, so a
        /// 400-byte block in slot 3 lands at byte 1200. Read's indexing matches only if each block
        /// holds whole samples of all columns.
        /// </summary>
        public void Write(byte[] rawDataBuffer, Int64 sourceOffset, Int64 sourceBufferSize, int deviceNumber)
        {
            lock (_bufferLock)
            {
                Array.Copy(rawDataBuffer, sourceOffset, _dataBuffer[deviceNumber-1], _bufferPosition * sourceBufferSize, sourceBufferSize);
            }
        }
        
        /// <summary>
        /// Stores the per-device trigger flags and replaces every device array, sized as channels
        /// plus trigger columns times the per-channel bytes. Any data in the old arrays is lost.
        /// </summary>
        public void SetTriggerLineConfiguration(int[] triggerChannelEnabledPerDevice)
        {
            _triggerChannelEnabledPerDevice = triggerChannelEnabledPerDevice;

            _dataBuffer = new byte[_numberOfDevices][];
            for (int i = 0; i < _numberOfDevices; i++ )
            {
                _dataBuffer[i] = new byte[_channelBufferSize * (_channelsPerDevice[i] + _triggerChannelEnabledPerDevice[i])];
            }
        }
    }
}
