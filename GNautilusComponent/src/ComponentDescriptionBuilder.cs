using System;
using System.Collections.Generic;
using System.Linq;
using FendaRel;
using Bravofen.Devices;
using Bravofen.Devices.GNautilus;

namespace GNautilusComponent
{
    /// <summary>
    /// Description builder.
    /// </summary>
    internal class ComponentDescriptionBuilder
    {
        #region Fields
        /// <summary>
        /// Each BuildChannelProperties call appends the channels of its device.
        /// </summary>
        private List<ChannelProperties> _analogChannelProperties;
        
        private GNautilusDeviceWrapper _deviceWrapper;
        
        /// <summary>
        /// Byte offset of the digital input value within one acquired scan; it stays 0 unless only
        /// acquired channels are built and digital IOs are on.
        /// </summary>
        private int _digIOOffset;
        #endregion
        
        #region Properties
        
        /// <summary>
        /// Analog channel properties.
        /// </summary>
        public List<ChannelProperties> AnalogChannelProperties
        {
            get 
            {
                return _analogChannelProperties;
            }
            set
            {
                _analogChannelProperties = value;
            }
        }
        
        /// <summary>
        /// Offset for digital inputs.
        /// </summary>
        public int DigIOOffset
        {
            get
            {
                return _digIOOffset;
            }
        }
        
        #endregion
        
        #region Constructors
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceWrapper">The device wrapper</param>
        public ComponentDescriptionBuilder(GNautilusDeviceWrapper deviceWrapper)
        {
            _deviceWrapper = deviceWrapper;
        }
        #endregion
        
        #region Methods
        
        /// <summary>
        /// Builds the channel properties of the device.
        /// </summary>
        /// <param name="deviceConfiguration">Device configuration</param>
        /// <param name="acquiredChannelsOnly">If set to <c>true</c> acquired channels only.</param>
        public void BuildChannelProperties(ComponentDeviceConfiguration deviceConfiguration, DAQDeviceDescription deviceDescription, int deviceNumber, bool acquiredChannelsOnly, ref int logicalChannelBase)
        {
            // BasicConfiguration must be a G.Nautilus configuration; the message reports the outer
            // parameter's type.
            if (!(deviceConfiguration.BasicConfiguration is GNautilusDeviceConfiguration))
            {
                throw new ArgumentException(String.Format("Parameter is of type '{0}' but was expected to be of type '{1}'.", deviceConfiguration.GetType().ToString(), typeof(GNautilusDeviceConfiguration).ToString()), "deviceConfiguration");
            }
            GNautilusDeviceConfiguration gnautilusDeviceConfiguration = deviceConfiguration.BasicConfiguration as GNautilusDeviceConfiguration;
            
            if (AnalogChannelProperties == null)
            {
                AnalogChannelProperties = new List<ChannelProperties>();
            }
            
            // Template cloned for every channel so device name, number, rate and sensitivity range
            // are shared.
            ChannelProperties commonChannelProperties = new ChannelProperties();
            commonChannelProperties.DeviceName = gnautilusDeviceConfiguration.SerialNumber;
            commonChannelProperties.DeviceNumber = deviceNumber;
            commonChannelProperties.SampleRate = (float) gnautilusDeviceConfiguration.SampleRate;
            commonChannelProperties.SensitivityLowValue = deviceDescription.MinValue;
            commonChannelProperties.SensitivityHighValue = deviceDescription.MaxValue;
            
            _digIOOffset = 0;
            
            foreach (KeyValuePair<ushort, GNautilusAnalogChannelConfiguration> kvPair in gnautilusDeviceConfiguration.AnalogChannelsConfiguration)
            {
                ushort physicalChannel = kvPair.Key;
                GNautilusAnalogChannelConfiguration channelConfiguration = kvPair.Value;
                
                if (!channelConfiguration.Available)
                {
                    continue;
                }
                
                if (acquiredChannelsOnly && !channelConfiguration.Acquire)
                {
                    continue;
                }
                
                ChannelProperties chanProperties = (ChannelProperties) commonChannelProperties.Clone();
                chanProperties.PhysicalChannelNumber = physicalChannel;
                // Logical numbers are 0-based and offset by the channels of earlier devices; e.g.
                // base 32 and physical channel 1 give 32.
                chanProperties.LogicalChannelNumber = logicalChannelBase + physicalChannel - 1;
                chanProperties.IsTriggerChannel = false;
                
                // Filter index -1 means no filter; -1 is then stored instead of cutoff
                // frequencies.
                chanProperties.HighpassFilter = channelConfiguration.BandpassFilter.Index == FilterInfo.NoFilterIndex ? -1 : channelConfiguration.BandpassFilter.LowerCutoffFrequency;
                chanProperties.LowpassFilter = channelConfiguration.BandpassFilter.Index == FilterInfo.NoFilterIndex ? -1 : channelConfiguration.BandpassFilter.UpperCutoffFrequency;
                chanProperties.NotchFilter = channelConfiguration.NotchFilter.Index == FilterInfo.NoFilterIndex ? -1 : GNautilusDeviceWrapper.CalculateNotchFilterFrequency(channelConfiguration.NotchFilter);
                chanProperties.IsBipolar = channelConfiguration.BipolarFilter != 0;
                
                // description string is generated if the client needs a complete configuration
                if (!acquiredChannelsOnly)
                {
                    // Assumes channel names are ordered by physical channel, so position
                    // physicalChannel-1 holds that channel's name.
                    chanProperties.ChannelName = _deviceWrapper.GetIdx2ChannelNames().ElementAt(physicalChannel - 1).Value;
                }
                
                this.AnalogChannelProperties.Add(chanProperties);
            }
            
            // Extra channels follow all available analog channels even if some are skipped; e.g.
            // 32 available channels give 33, so acceleration uses 33 to 35, counter 36, link
            // quality 37, battery 38, digital inputs 39 and validation 40.
            int currentAnalogChannelNumber = this._deviceWrapper.NumberOfAvailableAnalogChannels() + 1;
            
            // In a full description every extra channel is listed whether or not it is enabled.
            if (gnautilusDeviceConfiguration.AccelerationData || !acquiredChannelsOnly)
            {
                for (int i = 0; i < 3; i++)
                {
                    ChannelProperties accChannelProperties = (ChannelProperties)commonChannelProperties.Clone();
                    accChannelProperties.PhysicalChannelNumber = currentAnalogChannelNumber + i;
                    accChannelProperties.LogicalChannelNumber = logicalChannelBase + accChannelProperties.PhysicalChannelNumber - 1;
                    accChannelProperties.IsTriggerChannel = false;
                    accChannelProperties.SensitivityHighValue = 6.0F;
                    accChannelProperties.SensitivityLowValue = -6.0F;
                    accChannelProperties.HighpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                    accChannelProperties.LowpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                    accChannelProperties.NotchFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                    accChannelProperties.IsBipolar = false;
                    
                    if (!acquiredChannelsOnly)
                    {
                        string[] names = new string[] { "ACCX", "ACCY", "ACCZ" };
                        accChannelProperties.ChannelName = names[i];
                        accChannelProperties.ChannelType = "Acceleration";
                    }
                    
                    this.AnalogChannelProperties.Add(accChannelProperties);
                }
            }
            
            if (gnautilusDeviceConfiguration.Counter || !acquiredChannelsOnly)
            {
                ChannelProperties counterChannelProperties = (ChannelProperties)commonChannelProperties.Clone();
                counterChannelProperties.PhysicalChannelNumber = currentAnalogChannelNumber + 3;
                counterChannelProperties.LogicalChannelNumber = logicalChannelBase + counterChannelProperties.PhysicalChannelNumber - 1;
                counterChannelProperties.IsTriggerChannel = false;
                counterChannelProperties.SensitivityHighValue = 1000000.0F;
                counterChannelProperties.SensitivityLowValue = 0;
                counterChannelProperties.HighpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                counterChannelProperties.LowpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                counterChannelProperties.NotchFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                counterChannelProperties.IsBipolar = false;
                
                if (!acquiredChannelsOnly)
                {
                    counterChannelProperties.ChannelName = "CNT.";
                    counterChannelProperties.ChannelType = "OTHER";
                }
                this.AnalogChannelProperties.Add(counterChannelProperties);
            }
            
            if (gnautilusDeviceConfiguration.LinkQuality || !acquiredChannelsOnly)
            {
                ChannelProperties qualityChannelProperties = (ChannelProperties)commonChannelProperties.Clone();
                qualityChannelProperties.PhysicalChannelNumber = currentAnalogChannelNumber + 4;
                qualityChannelProperties.LogicalChannelNumber = logicalChannelBase + qualityChannelProperties.PhysicalChannelNumber - 1;
                qualityChannelProperties.IsTriggerChannel = false;
                qualityChannelProperties.SensitivityHighValue = 100.0F;
                qualityChannelProperties.SensitivityLowValue = 0;
                qualityChannelProperties.HighpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                qualityChannelProperties.LowpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                qualityChannelProperties.NotchFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                qualityChannelProperties.IsBipolar = false;
                
                if (!acquiredChannelsOnly)
                {
                    qualityChannelProperties.ChannelName = "QLTY.";
                    qualityChannelProperties.ChannelType = "Saturation";
                }
                
                this.AnalogChannelProperties.Add(qualityChannelProperties);
            }
            
            if (gnautilusDeviceConfiguration.BatteryLevel || !acquiredChannelsOnly)
            {
                ChannelProperties batteryChannelProperties = (ChannelProperties)commonChannelProperties.Clone();
                batteryChannelProperties.PhysicalChannelNumber = currentAnalogChannelNumber + 5;
                batteryChannelProperties.LogicalChannelNumber = logicalChannelBase + batteryChannelProperties.PhysicalChannelNumber - 1;
                batteryChannelProperties.IsTriggerChannel = false;
                batteryChannelProperties.SensitivityHighValue = 100.0F;
                batteryChannelProperties.SensitivityLowValue = 0;
                batteryChannelProperties.HighpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                batteryChannelProperties.LowpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                batteryChannelProperties.NotchFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                batteryChannelProperties.IsBipolar = false;
                
                if (!acquiredChannelsOnly)
                {
                    batteryChannelProperties.ChannelName = "BAT.";
                    batteryChannelProperties.ChannelType = "Saturation";
                }
                
                this.AnalogChannelProperties.Add(batteryChannelProperties);
            }

            if (gnautilusDeviceConfiguration.DigitalIOs || !acquiredChannelsOnly)
            {
                if (acquiredChannelsOnly)
                {
                    // Every channel added so far is a 4-byte float, so the digital inputs start
                    // after them; e.g. 8 channels, 3 acceleration and counter give 12 × 4 = 48.
                    _digIOOffset = this.AnalogChannelProperties.Count * sizeof(Single);
                }
                ChannelProperties triggerChannelProperties = (ChannelProperties)commonChannelProperties.Clone();
                triggerChannelProperties.PhysicalChannelNumber = currentAnalogChannelNumber + 6;
                triggerChannelProperties.LogicalChannelNumber = logicalChannelBase + triggerChannelProperties.PhysicalChannelNumber - 1;
                triggerChannelProperties.IsTriggerChannel = true;
                triggerChannelProperties.SensitivityHighValue = 1.0F;
                triggerChannelProperties.SensitivityLowValue = 0;
                triggerChannelProperties.HighpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                triggerChannelProperties.LowpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                triggerChannelProperties.NotchFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                triggerChannelProperties.IsBipolar = false;
                
                if (!acquiredChannelsOnly)
                {
                    triggerChannelProperties.ChannelName = "DIGIN.";
                    triggerChannelProperties.ChannelType = "Trigger";
                }
                
                this.AnalogChannelProperties.Add(triggerChannelProperties);
            }

            if (gnautilusDeviceConfiguration.ValidationIndicator || !acquiredChannelsOnly)
            {
                ChannelProperties validationChannelProperties = (ChannelProperties)commonChannelProperties.Clone();
                validationChannelProperties.PhysicalChannelNumber = currentAnalogChannelNumber + 7;
                validationChannelProperties.LogicalChannelNumber = logicalChannelBase + validationChannelProperties.PhysicalChannelNumber - 1;
                validationChannelProperties.IsTriggerChannel = false;
                validationChannelProperties.SensitivityHighValue = 1.0F;
                validationChannelProperties.SensitivityLowValue = 0;
                validationChannelProperties.HighpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                validationChannelProperties.LowpassFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                validationChannelProperties.NotchFilter = -1; // This field is recomended for channel with filter otherwise set to -1
                validationChannelProperties.IsBipolar = false;
                
                if (!acquiredChannelsOnly)
                {
                    validationChannelProperties.ChannelName = "VALID.";
                    validationChannelProperties.ChannelType = "Trigger";
                }
                
                this.AnalogChannelProperties.Add(validationChannelProperties);
            }
            
            // The next device's logical numbers start after this device's validation channel.
            logicalChannelBase += currentAnalogChannelNumber + 7;
        }

        #endregion
    }
}
