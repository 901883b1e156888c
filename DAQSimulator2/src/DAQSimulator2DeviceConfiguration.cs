/*
 * Stores the settings for one simulated device: its name, which channels to acquire, a channel
 * limit, sample rate, timer interval, and the simulated wave's amplitude, DC offset and frequency.
 * The class is serializable and implements ICloneable. Clone copies every value field and gives
 * the copy its own channel list.
 */
using System;
using System.Collections.Generic;

namespace DAQSimulator2
{
    [System.Serializable]
    public class DAQSimulator2DeviceConfiguration : ICloneable
    {
        private string _deviceName;

        /// <summary>
        /// Stays null until a list is assigned, because the constructor creates none. Clone keeps
        /// a null list null.
        /// </summary>
        private List<int> _acquireChannels;

        private int _maxChannels;

        private int _sampleRate;

        private int _timerInterval;

        // Amplitude of simulation
        private float _amplitude;

        // DC Offset Simulation
        private float _dcOffset;

        // Main frequency of the simulated wave
        private uint _signalFrequency;

        /// <summary>
        /// Name of the device to connect to
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _deviceName;
            }

            set
            {
                _deviceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the acquired channels.
        /// </summary>
        /// <value>
        /// The acquired channels.
        /// </value>
        public List<int> AcquireChannels
        {
            get
            {
                // Returns the stored list itself, so a caller that adds or removes channels
                // through this getter changes this configuration.
                return _acquireChannels;
            }

            set
            {
                _acquireChannels = value;
            }
        }

        public int MaxChannels
        {
            get
            {
                return _maxChannels;
            }

            set
            {
                _maxChannels = value;
            }
        }

        public int SampleRate
        {
            get
            {
                return _sampleRate;
            }

            set
            {
                _sampleRate = value;
            }
        }

        public int TimerInterval
        {
            get
            {
                return _timerInterval;
            }

            set
            {
                _timerInterval = value;
            }
        }

        public float Amplitude
        {
            get
            {
                return _amplitude;
            }

            set
            {
                _amplitude = value;
            }
        }

        public float DCOffset
        {
            get
            {
                return _dcOffset;
            }

            set
            {
                _dcOffset = value;
            }
        }

        /// <summary>
        /// Being uint, the frequency cannot hold a negative value.
        /// </summary>
        public uint SignalFrequency
        {
            get
            {
                return _signalFrequency;
            }

            set
            {
                _signalFrequency = value;
            }
        }

        /// <summary>
        /// Every value is copied before the channel list is handled; strings are immutable, so
        /// sharing DeviceName between the two objects is harmless.
        /// </summary>
        public object Clone()
        {
            DAQSimulator2DeviceConfiguration configuration = new DAQSimulator2DeviceConfiguration()
            {
                DeviceName = this.DeviceName,
                MaxChannels = this.MaxChannels,
                SampleRate = this.SampleRate,
                Amplitude = this.Amplitude,
                DCOffset = this.DCOffset,
                SignalFrequency = this.SignalFrequency,
                TimerInterval = this.TimerInterval,
                AcquireChannels = this.AcquireChannels == null ? null : new List<int>()
            };

            // This repeats the null check from the initializer, so AddRange is never called with a
            // null source. For example, with channels [0, 2] the copy gets its own [0, 2], and
            // adding 3 to the copy leaves the original at [0, 2].
            if (this.AcquireChannels != null)
                configuration.AcquireChannels.AddRange(this.AcquireChannels);
            return configuration;
        }
    }
}
