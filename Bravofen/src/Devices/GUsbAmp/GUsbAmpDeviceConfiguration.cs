using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bravofen.Devices.GUsbAmp
{
    /// <summary>
    /// Configuration of a GUSBamp device.
    /// </summary>
    [Serializable]
    public class GUsbAmpDeviceConfiguration : DeviceConfiguration
    {
        private uint _sampleRate;
        private uint _bufferSize;
        private bool _isSlave;
        private bool _triggerLineEnabled;
        private bool _shortcutEnabled;
        private bool _counterEnabled;
        private SignalGeneratorConfiguration _dacSettings;
        private SerializableDictionary<ushort, GUsbAmpAnalogChannelConfiguration> _analogChannelsConfiguration;
        private ushort[] _channelsPerGroup;
        private bool _commonGroundA;
        private bool _commonGroundB;
        private bool _commonGroundC;
        private bool _commonGroundD;
        private bool _commonReferenceA;
        private bool _commonReferenceB;
        private bool _commonReferenceC;
        private bool _commonReferenceD;

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public override DeviceTypes DeviceType
        {
            // The type is fixed for this class and cannot be set. A serialized configuration
            // therefore always reports gUSBamp.
            get { return DeviceTypes.gUSBamp; }
        }

        /// <summary>
        /// Gets or sets the sample rate that is used to acquire analog data.
        /// </summary>
        /// <value>
        /// The sample rate [Hz].
        /// </value>
        public override uint SampleRate
        {
            get { return _sampleRate; }
            set
            {
                // The value is unsigned, so this check only rejects zero.
                if (value <= 0)
                {
                    // The message reports a failed range check under the property name, not under
                    // a parameter of a method.
                    throw new ArgumentOutOfRangeException("SampleRate", value, "Value is less than or equal zero.");
                }

                _sampleRate = value;
            }
        }

        /// <summary>
        /// Gets or sets the buffer size that is used to receive the data from the device.
        /// </summary>
        /// <value>
        /// The buffer size [MB].
        /// </value>
        public uint BufferSize
        {
            get { return _bufferSize; }
            set { _bufferSize = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is synchronized with another amplifier.
        /// </summary>
        /// <value>
        /// True if this instance is synchronized with another amplifier, otherwise false.
        /// </value>
        public bool IsSlave
        {
            get { return _isSlave; }
            set { _isSlave = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the trigger line shall be enabled.
        /// </summary>
        /// <value>
        /// True if the trigger line shall be enabled, otherwise false.
        /// </value>
        public bool TriggerLineEnabled
        {
            get { return _triggerLineEnabled; }
            set { _triggerLineEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a shortcut input is available.
        /// </summary>
        /// <value>
        /// True if there is a shortcut input; otherwise false.
        /// </value>
        public bool ShortcutEnabled
        {
            get { return _shortcutEnabled; }
            set { _shortcutEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the counter output has been enabled.
        /// </summary>
        /// <value>
        /// True if the counter output has been enabled; otherwise false.
        /// </value>
        public bool CounterEnabled
        {
            get { return _counterEnabled; }
            set { _counterEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the settings of the signal generator.
        /// </summary>
        /// <value>
        /// The settings of the signal generator.
        /// </value>
        public SignalGeneratorConfiguration DacSettings
        {
            get { return _dacSettings; }
            set { _dacSettings = value; }
        }

        /// <summary>
        /// Gets or sets the configuration of the available analog channels.
        /// </summary>
        /// <value>
        /// The configuration of the available analog channels.
        /// </value>
        public SerializableDictionary<ushort, GUsbAmpAnalogChannelConfiguration> AnalogChannelsConfiguration
        {
            // The live dictionary is returned, so adding or removing entries through this property
            // changes this configuration directly.
            get { return _analogChannelsConfiguration; }
            set { _analogChannelsConfiguration = value; }
        }

        /// <summary>
        /// Gets or sets the number of available channels that are available per group.
        /// </summary>
        /// <value>
        /// The channels per group.
        /// </value>
        public ushort[] ChannelsPerGroup
        {
            // The array itself is returned, not a copy, so callers can change the stored group
            // sizes in place.
            get { return _channelsPerGroup; }
            set { _channelsPerGroup = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common ground of channels 1 to 8 is switched on.
        /// </summary>
        /// <value>
        /// True if the common ground (channels 1 to 8) is switched on, otherwise false.
        /// </value>
        public bool CommonGroundA
        {
            get { return _commonGroundA; }
            set { _commonGroundA = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common ground of channels 9 to 16 is switched on.
        /// </summary>
        /// <value>
        /// True if the common ground (channels 9 to 16) is switched on, otherwise false.
        /// </value>
        public bool CommonGroundB
        {
            get { return _commonGroundB; }
            set { _commonGroundB = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common ground of channels 17 to 24 is switched on.
        /// </summary>
        /// <value>
        /// True if the common ground (channels 17 to 24) is switched on, otherwise false.
        /// </value>
        public bool CommonGroundC
        {
            get { return _commonGroundC; }
            set { _commonGroundC = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common ground of channels 25 to 32 is switched on.
        /// </summary>
        /// <value>
        /// True if the common ground (channels 25 to 32) is switched on, otherwise false.
        /// </value>
        public bool CommonGroundD
        {
            get { return _commonGroundD; }
            set { _commonGroundD = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common reference of channels 1 to 8 is switched on.
        /// </summary>
        /// <value>
        /// True if the common reference (channels 1 to 8) is switched on, otherwise false.
        /// </value>
        public bool CommonReferenceA
        {
            get { return _commonReferenceA; }
            set { _commonReferenceA = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common reference of channels 9 to 16 is switched on.
        /// </summary>
        /// <value>
        /// True if the common reference (channels 9 to 16) is switched on, otherwise false.
        /// </value>
        public bool CommonReferenceB
        {
            get { return _commonReferenceB; }
            set { _commonReferenceB = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common reference of channels 17 to 24 is switched on.
        /// </summary>
        /// <value>
        /// True if the common reference (channels 17 to 24) is switched on, otherwise false.
        /// </value>
        public bool CommonReferenceC
        {
            get { return _commonReferenceC; }
            set { _commonReferenceC = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the common reference of channels 25 to 32 is switched on.
        /// </summary>
        /// <value>
        /// True if the common reference (channels 25 to 32) is switched on, otherwise false.
        /// </value>
        public bool CommonReferenceD
        {
            get { return _commonReferenceD; }
            set { _commonReferenceD = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GUsbAmpDeviceConfiguration"/> class.
        /// </summary>
        public GUsbAmpDeviceConfiguration()
        {
            // The constructor creates a generator so DacSettings is not null before
            // LoadDefaultConfiguration runs. The channel dictionary and group sizes stay null
            // until that method or a setter assigns them.
            _dacSettings = new SignalGeneratorConfiguration();
        }

        /// <summary>
        /// Loads the default configurations.
        /// </summary>
        /// <param name="availableAnalogChannels">The list of available analog channels.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Analog channel number not supported by the device.</exception>
        public override void LoadDefaultConfiguration(IList<ushort> availableAnalogChannels)
        {
            // This serial number is a fixed default value. It is set before the channel check, so
            // it is kept even if that check throws.
            SerialNumber = "UB-0000.00.00";

            // Four groups of four channels give 4 + 4 + 4 + 4 = 16, which matches the highest
            // channel number accepted below.
            ChannelsPerGroup = new ushort[] { 4, 4, 4, 4 };

            // This instance is only a template. It is never stored itself; only its clones go into
            // the dictionary.
            var analogChannelConfiguration = new GUsbAmpAnalogChannelConfiguration();
            analogChannelConfiguration.Acquire = true;
            analogChannelConfiguration.Available = true;
            analogChannelConfiguration.BandpassFilter = FilterInfo.CreateNoFilter();
            analogChannelConfiguration.NotchFilter = FilterInfo.CreateNoFilter();
            analogChannelConfiguration.BipolarChannel = 0;

            // The dictionary is always replaced with a new one, so channels from an earlier
            // configuration never survive a reset.
            AnalogChannelsConfiguration = new SerializableDictionary<ushort, GUsbAmpAnalogChannelConfiguration>();
            // A null channel list is not an error. It leaves an empty channel dictionary, and the
            // rest of the defaults are still applied.
            if (availableAnalogChannels != null)
            {
                foreach (var channel in availableAnalogChannels)
                {
                    // Only channel numbers 1 to 16 are accepted. An out-of-range number throws
                    // partway through the loop. By then the serial number, the group sizes and the
                    // channels added so far have already been replaced, and the settings below
                    // keep their previous values.
                    if (channel < 1 || channel > 16) { throw new ArgumentOutOfRangeException("availableAnalogChannels", channel, "Analog channel number not supported by the device."); }

                    // Each channel gets its own clone of the template, so changing one channel's
                    // filters or flags later does not touch any other channel's entry.
                    AnalogChannelsConfiguration.Add(channel, Cloner.Clone<GUsbAmpAnalogChannelConfiguration>(analogChannelConfiguration));
                }
            }

            // A new generator object replaces the one created in the constructor, so no earlier
            // generator settings leak into the defaults.
            DacSettings = new SignalGeneratorConfiguration();
            DacSettings.Enabled = false;
            // The amplitude is given as 10 * 1000. No unit is stated here, unlike the frequency
            // and offset below.
            DacSettings.Amplitude = 10 * 1000;
            DacSettings.Frequency = 10; // Hz
            DacSettings.Offset = 0; // V
            DacSettings.WaveShape = SignalGeneratorConfiguration.WaveShapes.Sine;

            CounterEnabled = false;
            IsSlave = false;
            // The default goes through the property setter, so it must stay non-zero or the reset
            // throws.
            SampleRate = 256;
            BufferSize = 8; // MB
            ShortcutEnabled = false;
            TriggerLineEnabled = false;
            // All common ground and reference switches for groups A to D start switched off.
            CommonGroundA = false;
            CommonGroundB = false;
            CommonGroundC = false;
            CommonGroundD = false;
            CommonReferenceA = false;
            CommonReferenceB = false;
            CommonReferenceC = false;
            CommonReferenceD = false;
        }
    }
}
