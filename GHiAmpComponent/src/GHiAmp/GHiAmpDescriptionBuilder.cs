/*
 * Turns a device configuration into one ChannelProperties entry per available analog channel and
 * appends them to the inherited AnalogChannelProperties list. Device-wide values are set once on a
 * template, which is cloned for each channel before its filter and bipolar settings are filled in.
 * Callers pass logicalChannelBase by reference across devices so each device's logical numbers
 * fall in their own block.
 */
using FendaRel;
using Bravofen.Devices.GHiAmp;
using System;

namespace GHiAmpComponent.GHiAmp
{
    class GHiAmpDescriptionBuilder : ComponentDescriptionBuilder
    {
        /// <summary>
        /// Overridden BuildChannelProperties method.
        /// </summary>
        /// <param name="deviceConfiguration">Device configuration.</param>
        /// <param name="deviceDescription">Device description.</param>
        /// <param name="deviceNumber">Device number.</param>
        /// <param name="acquiredChannelsOnly">Acquired only channels.</param>
        /// <param name="logicalChannelBase">Logical channel base.</param>
        public override void BuildChannelProperties(ComponentDeviceConfiguration deviceConfiguration, DAQDeviceDescription deviceDescription, int deviceNumber, bool acquiredChannelsOnly, ref int logicalChannelBase)
        {
            // Rejects any basic configuration that is not a GHiAmp one, so the cast below cannot
            // yield null.
            if (!(deviceConfiguration.BasicConfiguration is GHiAmpDeviceConfiguration))
            {
                throw new ArgumentException(string.Format("Parameter is of type '{0}' but was expected to be of type '{1}'.", deviceConfiguration.GetType().ToString(), typeof(GHiAmpDeviceConfiguration).ToString()), "deviceConfiguration");
            }
            GHiAmpDeviceConfiguration castedBasicConfiguration = deviceConfiguration.BasicConfiguration as GHiAmpDeviceConfiguration;
            // The list is created on first use and never cleared here, so calls for several
            // devices accumulate into it.
            if (this.AnalogChannelProperties == null)
            {
                this.AnalogChannelProperties = new System.Collections.Generic.List<ChannelProperties>();
            }

            ChannelProperties properties = new ChannelProperties();
            properties.DeviceName = castedBasicConfiguration.SerialNumber;
            properties.DeviceNumber = deviceNumber;
            properties.SampleRate = (float)castedBasicConfiguration.SampleRate;
            properties.SensitivityLowValue = deviceDescription.MinValue;
            properties.SensitivityHighValue = deviceDescription.MaxValue;

            foreach (var pair in castedBasicConfiguration.AnalogChannelsConfiguration)
            {
                ushort physicalChannelNumber = pair.Key;
                GHiAmpAnalogChannelConfiguration channelConfiguration = pair.Value;

                if (channelConfiguration.Available)
                {
                    // Unavailable channels are always skipped; available but unacquired ones are
                    // skipped only when the caller asks for acquired channels only.
                    if (acquiredChannelsOnly && !channelConfiguration.Acquire)
                    {
                        continue;
                    }

                    ChannelProperties channelProperties = (ChannelProperties)properties.Clone();
                    channelProperties.PhysicalChannelNumber = physicalChannelNumber;
                    // Physical channel 1 maps to the base itself; with a base of 256, physical
                    // channel 3 gets logical number 258.
                    channelProperties.LogicalChannelNumber = logicalChannelBase + physicalChannelNumber - 1;
                    channelProperties.IsTriggerChannel = false;
                    // A filter index of -1 is reported as -1.0; otherwise the band's lower cutoff
                    // becomes the highpass value and its upper cutoff the lowpass value.
                    channelProperties.HighpassFilter = channelConfiguration.BandpassFilter.Index == -1 ? -1.0f : channelConfiguration.BandpassFilter.LowerCutoffFrequency;
                    channelProperties.LowpassFilter = channelConfiguration.BandpassFilter.Index == -1 ? -1.0f : channelConfiguration.BandpassFilter.UpperCutoffFrequency;
                    channelProperties.NotchFilter = channelConfiguration.NotchFilter.Index == -1 ? -1.0f : GHiAmpDeviceWrapper.CalculateNotchFilterFrequency(channelConfiguration.NotchFilter);
                    channelProperties.IsBipolar = channelConfiguration.BipolarChannel > 0;
                    this.AnalogChannelProperties.Add(channelProperties);
                }
            }
            // The base advances by a fixed 256 even when no channel was added, keeping device
            // blocks apart while physical numbers stay within 1 to 256.
            logicalChannelBase += 256;
        }
    }
}
