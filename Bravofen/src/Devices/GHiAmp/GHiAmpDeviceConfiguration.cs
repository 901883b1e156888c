/*
 * Holds the serializable settings for the gHIamp device type, on top of the shared
 * DeviceConfiguration base. The constructor only creates the signal generator settings, so the
 * channel dictionary and the group sizes stay null until they are assigned or
 * LoadDefaultConfiguration runs. LoadDefaultConfiguration overwrites every setting: it sets a
 * placeholder serial number and four groups of 64 channels, builds 256 one-based channel entries
 * from a shared template, and sets a disabled square-wave generator with fixed timing values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Bravofen.Devices.GHiAmp
{
    #region GHiAmp Specific Configuration

    [Serializable]
    public class GHiAmpDeviceConfiguration : DeviceConfiguration
    {
        private uint _sampleRate;
        private uint _bufferSize;
        private bool _isSlave;
        private bool _triggerLineEnabled;
        private bool _holdEnabled;
        private bool _counterEnabled;
        private SignalGeneratorConfiguration _internalSignalGeneratorSettings;
        private SerializableDictionary<ushort, GHiAmpAnalogChannelConfiguration> _analogChannelsConfiguration;
        private ushort[] _channelsPerGroup;

        public override DeviceTypes DeviceType
        {
            get { return DeviceTypes.gHIamp; }
        }

        public override uint SampleRate
        {
            get { return _sampleRate; }
            set
            {
                // Because the value is a uint it can never be negative, so this check rejects only
                // zero; for example, assigning 0 throws while 1 is accepted.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("SampleRate", value, "Value is less than or equal zero.");
                _sampleRate = value;
            }
        }

        public uint BufferSize
        {
            get { return _bufferSize; }
            set { _bufferSize = value; }
        }

        public bool IsSlave
        {
            get { return _isSlave; }
            set { _isSlave = value; }
        }

        public bool TriggerLineEnabled
        {
            get { return _triggerLineEnabled; }
            set { _triggerLineEnabled = value; }
        }

        public bool HoldEnabled
        {
            get { return _holdEnabled; }
            set { _holdEnabled = value; }
        }

        public bool CounterEnabled
        {
            get { return _counterEnabled; }
            set { _counterEnabled = value; }
        }

        public SignalGeneratorConfiguration InternalSignalGeneratorSettings
        {
            get { return _internalSignalGeneratorSettings; }
            set { _internalSignalGeneratorSettings = value; }
        }

        public SerializableDictionary<ushort, GHiAmpAnalogChannelConfiguration> AnalogChannelsConfiguration
        {
            get { return _analogChannelsConfiguration; }
            set { _analogChannelsConfiguration = value; }
        }

        public ushort[] ChannelsPerGroup
        {
            get { return _channelsPerGroup; }
            set { _channelsPerGroup = value; }
        }

        /// <summary>
        /// Creates the signal generator settings here so that InternalSignalGeneratorSettings is
        /// not null on a new instance, even before defaults are loaded.
        /// </summary>
        public GHiAmpDeviceConfiguration()
        {
            _internalSignalGeneratorSettings = new SignalGeneratorConfiguration();
        }

        public override void LoadDefaultConfiguration(IList<ushort> availableAnalogChannels)
        {
            SerialNumber = "HA-0000.00.00";

            // The four groups of 64 add up to 256, which matches the number of channels the loop
            // below creates.
            ChannelsPerGroup = new ushort[4] { 64, 64, 64, 64 };

            GHiAmpAnalogChannelConfiguration defaultChannelConfiguration = new GHiAmpAnalogChannelConfiguration()
            {
                Acquire = false,
                Available = false,
                BandpassFilter = FilterInfo.CreateNoFilter(),
                NotchFilter = FilterInfo.CreateNoFilter(),
                BipolarChannel = 0
            };

            AnalogChannelsConfiguration = new SerializableDictionary<ushort, GHiAmpAnalogChannelConfiguration>();
            for (int i = 0; i < 256; i++)
            {
                // Each channel gets its own clone, because adding the template itself 256 times
                // would make every entry the same object, so editing one channel would change them
                // all.
                GHiAmpAnalogChannelConfiguration conf = Cloner.Clone<GHiAmpAnalogChannelConfiguration>(defaultChannelConfiguration);
                // The keys are one-based, so loop index 0 becomes channel 1. If the list is null,
                // or a channel is not in it, that channel keeps Available and Acquire set to
                // false.
                if (availableAnalogChannels != null && availableAnalogChannels.Contains((ushort)(i + 1)))
                {
                    conf.Available = true;
                    conf.Acquire = true;
                }
                AnalogChannelsConfiguration.Add((ushort)(i + 1), conf);
            }

            InternalSignalGeneratorSettings = new SignalGeneratorConfiguration()
            {
                Enabled = false,
                Amplitude = 7622.83,
                Frequency = 2,
                Offset = -7622.83,
                WaveShape = SignalGeneratorConfiguration.WaveShapes.Square
            };

            CounterEnabled = false;
            IsSlave = false;
            // This goes through the property setter, so it passes the non-zero check.
            SampleRate = 256;
            BufferSize = 8;
            HoldEnabled = false;
            TriggerLineEnabled = false;
        }
    }

    #endregion
}
