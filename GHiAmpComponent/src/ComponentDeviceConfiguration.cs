/*
 * Holds one device's settings for the component: the basic device configuration, a list of digital
 * line descriptions and one combined trigger description, and it can copy itself through Cloner.
 * CreateDefaultConfiguration builds these settings from a connected device. It loads the default
 * basic configuration over the device's available analog channels. It then appends descriptions
 * for every trigger line, digital input and digital output, all disabled, and all incoming except
 * the outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravofen.Devices;
using FendaRel;
using System.Drawing;

namespace GHiAmpComponent
{
    [Serializable]
    [System.Xml.Serialization.XmlType("GHiAmpComponentDeviceConfiguration")]
    public class ComponentDeviceConfiguration : ICloneable
    {
        #region members

        private DeviceConfiguration _basicConfiguration;
        private List<AsynchronSignalDescription> _digitalIoSettings;
        private AsynchronSignalDescription _combinedTriggerSettings;

        /// <summary>
        /// Display colors are handed out by line index modulo 8; line index 9, for example, gets 9
        /// % 8 = 1, which is Yellow.
        /// </summary>
        private static Color[] DIoColors = { Color.Red, Color.Yellow, Color.Green, Color.Blue, Color.DarkMagenta, Color.Cyan, Color.DarkOrange, Color.Brown };

        #endregion

        #region properties

        public DeviceConfiguration BasicConfiguration
        {
            get { return _basicConfiguration; }
            set { _basicConfiguration = value; }
        }

        public List<AsynchronSignalDescription> DigitalIoSettings
        {
            get { return _digitalIoSettings; }
            set { _digitalIoSettings = value; }
        }

        public AsynchronSignalDescription CombinedTriggerSettings
        {
            get { return _combinedTriggerSettings; }
            set { _combinedTriggerSettings = value; }
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            return Bravofen.Cloner.Clone(this);
        }

        #endregion

        #region create default configuration

        public static ComponentDeviceConfiguration CreateDefaultConfiguration(DeviceWrapper device)
        {
            ComponentDeviceConfiguration deviceConfiguration = new ComponentDeviceConfiguration();

            // The channel numbers the device reports are the ones the default basic configuration
            // is built over.
            List<ushort> availableChannels = device.GetAvailableAnalogChannels();

            // create basic device configuration
            deviceConfiguration.BasicConfiguration = DeviceConfiguration.Create(device.DeviceType, new Bravofen.Version(device.DeviceVersion.ToString()));
            deviceConfiguration.BasicConfiguration.LoadDefaultConfiguration(availableChannels);

            //-- create digital trigger line descriptions
            deviceConfiguration.DigitalIoSettings = new List<AsynchronSignalDescription>();
            // Created here but only filled in after the trigger loop.
            deviceConfiguration.CombinedTriggerSettings = new AsynchronSignalDescription();
            // Trigger lines, then inputs, then outputs are appended to the same list. Channel
            // numbers restart at 1 in each group, so Direction, IsTrigger and Name tell entries
            // apart: 2 trigger lines and 2 inputs give Trigger 1, Trigger 2, In 1, In 2.
            for (int i = 0; i < device.NumberOfTriggerLines; i++)
            {
                AsynchronSignalDescription info = new AsynchronSignalDescription();
                info.ChannelNumber = i + 1;
                info.Color = DIoColors[i % DIoColors.Length].ToArgb();
                info.Description = string.Empty;
                info.Direction = DigitalIODirection.In;
                info.Edge = EdgeDetection.RaisingEdge;
                info.ID = 0;
                info.IsEnabled = false;
                info.IsToggleSignal = false;
                // IsTrigger marks this group as trigger lines; the input and output loops set it
                // false.
                info.IsTrigger = true;
                info.IsCombinedSignal = false;
                info.Name = string.Format("Trigger {0}", info.ChannelNumber);
                info.SourceDevice = null;
                deviceConfiguration.DigitalIoSettings.Add(info);
            }

            // The combined trigger is a single description with IsCombinedSignal set, drawn in
            // black, with channel number 1 however many trigger lines exist.
            deviceConfiguration.CombinedTriggerSettings.ChannelNumber = 1;
            deviceConfiguration.CombinedTriggerSettings.Color = Color.Black.ToArgb();
            deviceConfiguration.CombinedTriggerSettings.Description = string.Empty;
            deviceConfiguration.CombinedTriggerSettings.Direction = DigitalIODirection.In;
            deviceConfiguration.CombinedTriggerSettings.Edge = EdgeDetection.RaisingEdge;
            deviceConfiguration.CombinedTriggerSettings.ID = 0;
            deviceConfiguration.CombinedTriggerSettings.IsCombinedSignal = true;
            deviceConfiguration.CombinedTriggerSettings.IsEnabled = false;
            deviceConfiguration.CombinedTriggerSettings.IsToggleSignal = false;
            deviceConfiguration.CombinedTriggerSettings.IsTrigger = true;
            deviceConfiguration.CombinedTriggerSettings.Name = "Combined";
            deviceConfiguration.CombinedTriggerSettings.SourceDevice = null;

            // create digital input and output descriptions using information from device object.
            for (int i = 0; i < device.NumberOfDigitalInputs; i++)
            {
                AsynchronSignalDescription info = new AsynchronSignalDescription();
                info.ChannelNumber = i + 1;
                info.Color = DIoColors[i % DIoColors.Length].ToArgb();
                info.Description = string.Empty;
                info.Direction = DigitalIODirection.In;
                info.Edge = EdgeDetection.RaisingEdge;
                info.ID = 0;
                info.IsEnabled = false;
                info.IsToggleSignal = false;
                info.IsTrigger = false;
                info.IsCombinedSignal = false;
                info.Name = string.Format("In {0}", info.ChannelNumber);
                info.SourceDevice = null;
                deviceConfiguration.DigitalIoSettings.Add(info);
            }
            for (int i = 0; i < device.NumberOfDigitalOutputs; i++)
            {
                AsynchronSignalDescription info = new AsynchronSignalDescription();
                info.ChannelNumber = i + 1;
                info.Color = DIoColors[i % DIoColors.Length].ToArgb();
                info.Description = string.Empty;
                // Only this group is outgoing; every other default line is an input.
                info.Direction = DigitalIODirection.Out;
                info.Edge = EdgeDetection.RaisingEdge;
                info.ID = 0;
                info.IsEnabled = false;
                info.IsToggleSignal = false;
                info.IsTrigger = false;
                info.IsCombinedSignal = false;
                info.Name = string.Format("Out {0}", info.ChannelNumber);
                info.SourceDevice = null;
                deviceConfiguration.DigitalIoSettings.Add(info);
            }

            // SerialNumber is left unset here; NewDeviceSelection sets it after calling this
            // method.
            return deviceConfiguration;
        }

        #endregion
    }
}
