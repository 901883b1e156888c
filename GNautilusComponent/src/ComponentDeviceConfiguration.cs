/*
 * Holds one G.Nautilus device's settings: the basic DAQ configuration, a list of digital IO signal
 * descriptions, and a separate combined trigger description. CreateDefaultConfiguration builds
 * these from a device wrapper. It loads the default configuration for the device's available
 * analog channels and turns off every optional data feature. It then fills DigitalIoSettings in a
 * fixed order: trigger lines, then digital inputs, then digital outputs, all disabled and all
 * numbered from 1 within their group. Clone hands the whole object to Bravofen.Cloner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bravofen.Devices;
using Bravofen.Devices.GNautilus;

namespace GNautilusComponent
{
    /// <summary>
    /// Configuration corresponding to a G.Nautilus device
    /// </summary>
    [Serializable]
    public class ComponentDeviceConfiguration : ICloneable
    {
        #region Constants

        /// <summary>
        /// Colors are assigned by cycling through this palette. For example, the ninth entry of a
        /// group (i = 8) gets index 8 % 8 = 0, which is Red. Colors are stored as ARGB integers.
        /// </summary>
        private static Color[] DIoColors = new Color[] { Color.Red, Color.Yellow, Color.Green, Color.Blue, Color.DarkMagenta, Color.Cyan, Color.DarkOrange, Color.Brown };

        #endregion

        #region Fields

        /// <summary>
        /// Holds the device-specific configuration; CreateDefaultConfiguration always stores a
        /// GNautilusDeviceConfiguration here.
        /// </summary>
        private DeviceConfiguration _basicConfiguration;
        /// <summary>
        /// Holds entries from all three groups together, so Direction, IsTrigger and Name tell them
        /// apart, since ChannelNumber repeats across groups.
        /// </summary>
        private List<FendaRel.AsynchronSignalDescription> _digitalIoSettings;
        private FendaRel.AsynchronSignalDescription _combinedTriggerSettings;

        #endregion

        #region Public members

        /// <summary>
        /// Basic device configuration (part of the DAQ API)
        /// </summary>
        public DeviceConfiguration BasicConfiguration
        {
            get
            {
                return _basicConfiguration;
            }
            set
            {
                _basicConfiguration = value;
            }
        }

        /// <summary>
        /// All digital IO settings
        /// </summary>
        public List<FendaRel.AsynchronSignalDescription> DigitalIoSettings
        {
            get
            {
                return _digitalIoSettings;
            }
            set
            {
                _digitalIoSettings = value;
            }
        }

        /// <summary>
        /// Combined trigger settings
        /// </summary>
        public FendaRel.AsynchronSignalDescription CombinedTriggerSettings
        {
            get
            {
                return _combinedTriggerSettings;
            }
            set
            {
                _combinedTriggerSettings = value;
            }
        }

        /// <summary>
        /// Create a copy of the current instance.
        /// </summary>
        /// <returns>A copy of the current instance.</returns>
        public object Clone()
        {
            return Bravofen.Cloner.Clone<ComponentDeviceConfiguration>(this);
        }

        /// <summary>
        /// Create a default configuration with the additional device functionality turned off.
        /// </summary>
        /// <param name="device">the G.Nautilus device</param>
        /// <returns>the new device configuration</returns>
        public static ComponentDeviceConfiguration CreateDefaultConfiguration(GNautilusDeviceWrapper device)
        {
            ComponentDeviceConfiguration componentConfiguration = new ComponentDeviceConfiguration();

            List<ushort> availableChannels = device.GetAvailableAnalogChannels();

            // The configuration type is chosen from the device type and its version string. The
            // cast below throws InvalidCastException if the result is not a
            // GNautilusDeviceConfiguration.
            componentConfiguration.BasicConfiguration = DeviceConfiguration.Create(device.DeviceType, new Bravofen.Version(device.DeviceVersion.ToString()));
            componentConfiguration.BasicConfiguration.LoadDefaultConfiguration(availableChannels);
            var basicCfg = (GNautilusDeviceConfiguration)componentConfiguration.BasicConfiguration;
            // turn off functionality to prevent exceptions if something was wrong with xml or aqtivexlib reports wrong properties.
            // (the user has to select the functionality in the component properties first anyway)
            basicCfg.NoiseReduction = false;
            // All extra data channels start off, so a new device adds only its analog channels
            // until features are selected.
            basicCfg.AccelerationData = false;
            basicCfg.LinkQuality = false;
            basicCfg.DigitalIOs = false;
            basicCfg.CAR = false;
            basicCfg.Counter = false;
            basicCfg.BatteryLevel = false;
            basicCfg.ValidationIndicator = false;
            
            componentConfiguration.BasicConfiguration = basicCfg;

            componentConfiguration.DigitalIoSettings = new List<FendaRel.AsynchronSignalDescription>();

            componentConfiguration.CombinedTriggerSettings = new FendaRel.AsynchronSignalDescription();

            // The return value is discarded. The call runs before the loops that read
            // NumberOfTriggerLines, NumberOfDigitalInputs and NumberOfDigitalOutputs.
            device.GetNumberDigitalIOs();
            for (int i = 0; i < device.NumberOfTriggerLines; i++)
            {
                FendaRel.AsynchronSignalDescription dIoSource = new FendaRel.AsynchronSignalDescription();
                // Numbering is 1-based within each group. With two trigger lines and three inputs,
                // the names are Trigger 1, Trigger 2, then In 1, In 2, In 3.
                dIoSource.ChannelNumber = i + 1;
                dIoSource.Color = DIoColors[i % DIoColors.Length].ToArgb();
                dIoSource.Description = string.Empty;
                dIoSource.Direction = FendaRel.DigitalIODirection.In;
                dIoSource.Edge = FendaRel.EdgeDetection.RaisingEdge;
                // Every generated entry gets ID 0 and no source device.
                dIoSource.ID = 0;
                dIoSource.IsEnabled = false;
                dIoSource.IsToggleSignal = false;
                dIoSource.IsTrigger = true;
                dIoSource.IsCombinedSignal = false;
                dIoSource.Name = string.Format("Trigger {0}", dIoSource.ChannelNumber);
                dIoSource.SourceDevice = null;

                componentConfiguration.DigitalIoSettings.Add(dIoSource);
            }
            // The combined trigger is kept outside DigitalIoSettings, marked IsCombinedSignal,
            // colored black and disabled by default.
            componentConfiguration.CombinedTriggerSettings.ChannelNumber = 1;
            componentConfiguration.CombinedTriggerSettings.Color = Color.Black.ToArgb();
            componentConfiguration.CombinedTriggerSettings.Description = string.Empty;
            componentConfiguration.CombinedTriggerSettings.Direction = FendaRel.DigitalIODirection.In;
            componentConfiguration.CombinedTriggerSettings.Edge = FendaRel.EdgeDetection.RaisingEdge;
            componentConfiguration.CombinedTriggerSettings.ID = 0;
            componentConfiguration.CombinedTriggerSettings.IsCombinedSignal = true;
            componentConfiguration.CombinedTriggerSettings.IsEnabled = false;
            componentConfiguration.CombinedTriggerSettings.IsToggleSignal = false;
            componentConfiguration.CombinedTriggerSettings.IsTrigger = true;
            componentConfiguration.CombinedTriggerSettings.Name = "Combined";
            componentConfiguration.CombinedTriggerSettings.SourceDevice = null;

            for (int i = 0; i < device.NumberOfDigitalInputs; i++)
            {
                FendaRel.AsynchronSignalDescription dIoSource = new FendaRel.AsynchronSignalDescription();
                dIoSource.ChannelNumber = i + 1;
                dIoSource.Color = DIoColors[i % DIoColors.Length].ToArgb();
                dIoSource.Description = string.Empty;
                dIoSource.Direction = FendaRel.DigitalIODirection.In;
                dIoSource.Edge = FendaRel.EdgeDetection.RaisingEdge;
                dIoSource.ID = 0;
                dIoSource.IsEnabled = false;
                dIoSource.IsToggleSignal = false;
                dIoSource.IsTrigger = false;
                dIoSource.IsCombinedSignal = false;
                dIoSource.Name = string.Format("In {0}", dIoSource.ChannelNumber);
                dIoSource.SourceDevice = null;

                componentConfiguration.DigitalIoSettings.Add(dIoSource);
            }

            // Outputs differ from inputs only in Direction Out and the name prefix.
            for (int i = 0; i < device.NumberOfDigitalOutputs; i++)
            {
                FendaRel.AsynchronSignalDescription dIoSource = new FendaRel.AsynchronSignalDescription();
                dIoSource.ChannelNumber = i + 1;
                dIoSource.Color = DIoColors[i % DIoColors.Length].ToArgb();
                dIoSource.Description = string.Empty;
                dIoSource.Direction = FendaRel.DigitalIODirection.Out;
                dIoSource.Edge = FendaRel.EdgeDetection.RaisingEdge;
                dIoSource.ID = 0;
                dIoSource.IsEnabled = false;
                dIoSource.IsToggleSignal = false;
                dIoSource.IsTrigger = false;
                dIoSource.IsCombinedSignal = false;
                dIoSource.Name = string.Format("Out {0}", dIoSource.ChannelNumber);
                dIoSource.SourceDevice = null;

                componentConfiguration.DigitalIoSettings.Add(dIoSource);
            }

            return componentConfiguration;
        }

        #endregion
    }
}
