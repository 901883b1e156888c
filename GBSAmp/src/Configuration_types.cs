using System;
using System.Collections.Generic;
using FendaRel;

namespace GBSAmp
{
    /// <summary>
    /// This class represents the device configuration values.
    /// It's used for loading and saving the configuration.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType("GBSAmpDeviceConfiguration")]
    public class DeviceConfiguration
    {
        #region properties

        private List<ChannelConfiguration> channelConfigurationList;
        public List<ChannelConfiguration> ChannelConfigurationList
        {
            set { channelConfigurationList = value; }
            get { return channelConfigurationList; }
        }

        #endregion properties

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceConfiguration()
        {
            // The list starts empty rather than null, so callers can add channels without a null
            // check.
            channelConfigurationList = new List<ChannelConfiguration>();
        }
    }

    /// <summary>
    /// The values one channel of an amplifier offers: two lowpass, two highpass and two
    /// sensitivity settings (low and high entry) and the notch frequency.
    /// </summary>
    [Serializable]
    public class ChannelConfiguration
    {
        public int ChannelNumber { get; set; }
        public float LowpassLowValue { get; set; }
        public float LowpassHighValue { get; set; }
        public float HighpassLowValue { get; set; }
        public float HighpassHighValue { get; set; }
        public float SensitivityLowValue { get; set; }
        public float SensitivityHighValue { get; set; }
        public float NotchFrequency { get; set; }
    }

    /// <summary>
    /// This class represents a virtual GBSAmp Signal device.
    /// It contains additional user selectable settings.
    /// </summary>
    [Serializable]
    public class UserConfiguration : ICloneable
    {
        #region properties

        private bool gBSAmpConnected;
        /// <summary>
        /// Gets or sets the state of the GBSAmp - active - inactive
        /// </summary>
        /// <value><see langword="true"/> GBSAmp is active</value>
        public bool GBSAmpConnected
        {
            set
            {
                gBSAmpConnected = value;
            }

            get
            {
                return gBSAmpConnected;
            }
        }
        
        private List<int> acquireChannelNumbers;
        /// <summary>
        /// Gets and sets a collection of acquired channel numbers.
        /// </summary>
        public List<int> AcquireChannelNumbers
        {
            set
            {
                acquireChannelNumbers = value;
            }

            get
            {
                return acquireChannelNumbers;
            }
        }

        private List<ChannelProperties> channelPropertiesList;
        /// <summary>
        /// Gets and sets the property associated to the given index.
        /// </summary> 
        public List<ChannelProperties> ChannelPropertiesList
        {
            set
            {
                channelPropertiesList = value;
            }

            get
            {
                return channelPropertiesList;
            }
        }
        #endregion properties

        /// <summary>
        /// Creates a new copy of an already existing instance.
        /// </summary>
        /// <returns>A new copy of an instance.</returns>
        public virtual object Clone()
        {
            UserConfiguration copy = new UserConfiguration();
            // This works because the new instance's constructor has already created an empty list.
            // The channel numbers are ints, so copying the list copies the values.
            copy.acquireChannelNumbers.AddRange(this.acquireChannelNumbers);

            // Each ChannelProperties is cloned so that edits to the copy do not reach the
            // original.
            copy.gBSAmpConnected = this.gBSAmpConnected;
            copy.channelPropertiesList = new List<ChannelProperties>();
            foreach (ChannelProperties item in this.channelPropertiesList)
            {
                copy.channelPropertiesList.Add((ChannelProperties)item.Clone());
            }
            return copy;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UserConfiguration()
        {
            // Both lists must be non-null before Clone runs, because Clone calls AddRange on the
            // new instance's list.
            acquireChannelNumbers = new List<int>();
            channelPropertiesList = new List<ChannelProperties>();
            
        }
    }

    /// <summary>
    /// This class represents the whole configuration of the GBSAmp.
    /// </summary>
    [Serializable]
    public class GBSAmpConfiguration : ConfigurationDataBase
    {
        #region properties
        private string niCardName;
        public string NiCardName
        {
            set
            {
                niCardName = value;
            }
            get
            {
                return niCardName;
            }
        }
        
        private string deviceId;
        public string DeviceId
        {
            set
            {
                deviceId = value;
            }
            get
            {
                return deviceId;
            }
        }

        private int inputRangeHighValue;
        public int InputRangeHighValue
        {
            set
            {
                inputRangeHighValue = value;
            }
            get
            {
                return inputRangeHighValue;
            }
        }

        private int inputRangeLowValue;
        public int InputRangeLowValue
        {
            set
            {
                inputRangeLowValue = value;
            }
            get
            {
                return inputRangeLowValue;
            }
        }

        private float samplingFrequency;
        public float SamplingFrequency
        {
            set
            {
                samplingFrequency = value;
            }

            get
            {
                return samplingFrequency;
            }
        }

        public List<DeviceConfiguration> DeviceConfigurationList;

        public List<UserConfiguration> UserConfigurationList;

        private List<AsynchronSignalDescription> digitalIOSettings;
        public List<AsynchronSignalDescription> DigitalIOSettings
        {
            set { digitalIOSettings = value; }
            get { return digitalIOSettings; }
        }
        #endregion properties

        /// <summary>
        /// Constructor
        /// </summary>
        public GBSAmpConfiguration()
        {
            Name = "GBSAmpComponent";
            DeviceConfigurationList = new List<DeviceConfiguration>();
            UserConfigurationList = new List<UserConfiguration>();
            digitalIOSettings = new List<AsynchronSignalDescription>();
        }

        /// <summary>
        /// Creates a new copy of an already existing instance.
        /// </summary>
        /// <returns>A new copy of an instance.</returns>
        public override object Clone()
        {
            GBSAmpConfiguration copy = new GBSAmpConfiguration();
            // Name must be non-null here, or Clone throws NullReferenceException; DeviceId and
            // NiCardName stay null until a card is selected.
            copy.Name = (string)this.Name.Clone();
            copy.DeviceId = (string)this.DeviceId?.Clone();
            copy.NiCardName = (string)this.NiCardName?.Clone();
            copy.InputRangeHighValue = this.InputRangeHighValue;
            copy.InputRangeLowValue = this.InputRangeLowValue;
            copy.SamplingFrequency = this.SamplingFrequency;
            // Only the list is new; the DeviceConfiguration objects are shared with the source, so
            // changing one through the copy also changes the original.
            copy.DeviceConfigurationList.AddRange(this.DeviceConfigurationList);

            // User configurations are deep-copied one by one, unlike the device configurations
            // above.
            copy.UserConfigurationList = new List<UserConfiguration>();
            foreach (UserConfiguration item in this.UserConfigurationList)
            {
                copy.UserConfigurationList.Add((UserConfiguration)item.Clone());
            }

            // The digital IO entries are shared by reference, just like the device configurations.
            copy.digitalIOSettings.AddRange(this.DigitalIOSettings);
            return copy;
        }
    }
}
