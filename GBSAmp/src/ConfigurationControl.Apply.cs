using System.Collections.Generic;

namespace GBSAmp
{
    public partial class ConfigurationControl
    {
        /// <summary>
        /// Offers each channel the values of its entry in the configuration; the entries chosen
        /// and the notch's on/off state stay.
        /// </summary>
        private void ApplyDeviceConfiguration(DeviceConfiguration configuration)
        {
            foreach (ChannelConfiguration channelConfiguration in configuration.ChannelConfigurationList)
            {
                // ChannelNumber is 1-based; a number outside 1..count of controls throws.
                ChannelPropertiesControl propertiesControl = m_ChannelPropertiesControls[channelConfiguration.ChannelNumber - 1];
                propertiesControl.LowpassValues = new List<float> { channelConfiguration.LowpassLowValue, channelConfiguration.LowpassHighValue };
                propertiesControl.HighpassValues = new List<float> { channelConfiguration.HighpassLowValue, channelConfiguration.HighpassHighValue };
                propertiesControl.SensitivityValues = new List<float> { channelConfiguration.SensitivityLowValue, channelConfiguration.SensitivityHighValue };
                // The state is read before NotchFrequency is set and written back afterwards, so a
                // new frequency leaves the notch's on/off state as it was.
                bool notchOn = propertiesControl.NotchOn;
                propertiesControl.NotchFrequency = channelConfiguration.NotchFrequency;
                propertiesControl.NotchOn = notchOn;
            }
        }
    }
}
