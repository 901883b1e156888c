/*
 * Holds the settings for a gNautilus device on top of the shared DeviceConfiguration base. These
 * are an input signal choice, a scan count, a sample rate, a set of on/off flags, a network
 * channel and per-channel analog settings keyed by channel number. Most properties store whatever
 * they are given, and only SampleRate checks its value. LoadDefaultConfiguration sets every value
 * in one pass: it builds one template channel configuration and adds a clone of it for each
 * requested channel number.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bravofen.Devices.GNautilus
{
    /// <summary>
    /// Settings relating to a gNautilus device.
    /// </summary>
    [Serializable]
    public class GNautilusDeviceConfiguration : DeviceConfiguration
    {
        #region Nested Types

        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum InputSignals : ushort
        {
            Electrode = 0,
            Shortcut,

            [Description("MVDD (Supply Measurement)")]
            MVDD,

            [Description("Bias Measurement")]
            DRLMeasurement,

            [Description("Temperature Sensor")]
            TemperatureSensor,

            [Description("Test Signal")]
            TestSignal,

            [Description("Shortcut Chip")]
            ShortcutChip,

            [Description("DRL Chip")]
            DRLChip,

            [Description("Test Signal Chip")]
            TestSignalChip
        }

        #endregion Nested Types

        #region Members

        private InputSignals _inputSignal;
        private uint _numberOfScans;
        private uint _sampleRate;
        private bool _noiseReductionEnabled;
        private bool _CAREnabled;
        private bool _accelerationDataEnabled;
        private bool _counterEnabled;
        private bool _linkQualityEnabled;
        private bool _batteryLevelEnabled;
        private bool _digitalIOsEnabled;
        private bool _validationIndicatorEnabled;
        private uint _networkChannel;
        /// <summary>
        /// Keys are analog channel numbers. The field stays null until the setter or
        /// LoadDefaultConfiguration assigns a dictionary, and entries added by
        /// LoadDefaultConfiguration have keys from 1 to 64.
        /// </summary>
        private SerializableDictionary<ushort, GNautilusAnalogChannelConfiguration> _analogChannelsConfiguration;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Settings relating to a gNautilus device.
        /// </summary>
        public GNautilusDeviceConfiguration()
            : base()
        {

        }
        #endregion Constructors

        #region Properties

        public override DeviceTypes DeviceType
        {
            get
            {
                // The type is fixed here rather than stored, so it reads gNautilus whatever the
                // other settings hold.
                return DeviceTypes.gNautilus;
            }
        }


        public InputSignals InputSignal
        {
            get { return _inputSignal; }
            set { _inputSignal = value; }
        }

        public uint NumberOfScans
        {
            get { return _numberOfScans; }
            set
            {
                _numberOfScans = value;
            }
        }

        public override uint SampleRate
        {
            get
            {
                return _sampleRate;
            }
            set
            {
                // Because the value is a uint it cannot be negative, so this check only rejects 0.
                // Setting 0 throws and leaves the old rate in place, while 250 is stored.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("SampleRate", value, "Value is less than or equal zero.");
                }
                _sampleRate = value;
            }
        }

        public bool NoiseReduction
        {
            get { return _noiseReductionEnabled; }
            set
            {
                _noiseReductionEnabled = value;
            }
        }

        public bool CAR
        {
            get { return _CAREnabled; }
            set
            {
                _CAREnabled = value;
            }
        }

        public bool AccelerationData
        {
            get { return _accelerationDataEnabled; }
            set
            {
                _accelerationDataEnabled = value;
            }
        }

        public bool Counter
        {
            get { return _counterEnabled; }
            set
            {
                _counterEnabled = value;
            }
        }

        public bool LinkQuality
        {
            get { return _linkQualityEnabled; }
            set
            {
                _linkQualityEnabled = value;
            }
        }

        public bool BatteryLevel
        {
            get { return _batteryLevelEnabled; }
            set
            {
                _batteryLevelEnabled = value;
            }
        }

        public bool DigitalIOs
        {
            get { return _digitalIOsEnabled; }
            set
            {
                _digitalIOsEnabled = value;
            }
        }

        public bool ValidationIndicator
        {
            get { return _validationIndicatorEnabled; }
            set
            {
                _validationIndicatorEnabled = value;
            }
        }

        public uint NetworkChannel
        {
            get { return _networkChannel; }
            set { _networkChannel = value; }
        }

        public SerializableDictionary<ushort, GNautilusAnalogChannelConfiguration> AnalogChannelsConfiguration
        {
            get { return _analogChannelsConfiguration; }
            set { _analogChannelsConfiguration = value; }
        }

        #endregion Properties

        #region Methods

        public override void LoadDefaultConfiguration(IList<ushort> availableAnalogChannels)
        {
            // Overwrites any existing serial number with a fixed default string.
            SerialNumber = "NA-0000.00.00";

            // This template sets the defaults every channel gets: acquired, available, and no
            // bandpass or notch filter. Each dictionary entry is made with Cloner.Clone from it
            // rather than adding this one object under every key.
            GNautilusAnalogChannelConfiguration c = new GNautilusAnalogChannelConfiguration();
            c.Acquire = true;
            c.Available = true;
            c.BandpassFilter = FilterInfo.CreateNoFilter();
            c.NotchFilter = FilterInfo.CreateNoFilter();

            // A new dictionary replaces any earlier one, so channels from a previous configuration
            // are dropped. A null list leaves the dictionary empty.
            AnalogChannelsConfiguration = new SerializableDictionary<ushort, GNautilusAnalogChannelConfiguration>();
            if (availableAnalogChannels != null)
            {
                foreach (var item in availableAnalogChannels)
                {
                    // Channel numbers must be between 1 and 64. Entries added before a bad number
                    // stay in the new dictionary, so for the list [1, 2, 70], channels 1 and 2 are
                    // added and then 70 throws.
                    if (item < 1 || item > 64)
                    {
                        throw new ArgumentOutOfRangeException("availableAnalogChannels", item, "Analog channel number not supported by the device.");
                    }
                    AnalogChannelsConfiguration.Add(item, Cloner.Clone<GNautilusAnalogChannelConfiguration>(c));
                }
            }


            // The remaining fields are set as well, so the result does not depend on earlier
            // values. The extra data streams are switched on, while noise reduction and CAR are
            // switched off.
            NumberOfScans = 0;
            NoiseReduction = false;
            CAR = false;     
            AccelerationData = true;
            Counter = true;
            LinkQuality = true;
            BatteryLevel = true;
            DigitalIOs = true;
            ValidationIndicator = true;
            // This goes through the SampleRate setter, and 250 passes its non-zero check.
            SampleRate = 250; // Hz
            NetworkChannel = 0;
        }

        #endregion Methods
    }
}
