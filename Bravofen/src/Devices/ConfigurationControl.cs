using System;
using System.Windows.Forms;
using Bravofen.Devices.GHiAmp;
using Bravofen.Devices.GNautilus;
using Bravofen.Devices.GUsbAmp;

namespace Bravofen.Devices
{
    /// <summary>
    /// Base for the per-model configuration views; Create picks the matching subclass from the
    /// configuration's device type.
    /// </summary>
    public abstract class ConfigurationControl : UserControl
    {
        protected DeviceConfiguration _deviceConfiguration;

        public DeviceConfiguration DeviceConfiguration
        {
            get
            {
                return _deviceConfiguration;
            }

            set
            {
                // Initialize runs first because the subclasses rebuild their channel rows only
                // for a configuration other than the stored one.
                Initialize(value);
                _deviceConfiguration = value;
            }
        }

        public abstract bool ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Checks the settings and tells the user what is wrong; false if they cannot be applied.
        /// </summary>
        public abstract bool ValidateSettings();

        protected abstract void Initialize(DeviceConfiguration deviceConfiguration);

        public static ConfigurationControl Create(DeviceConfiguration deviceConfiguration)
        {
            if (deviceConfiguration == null)
            {
                throw new ArgumentNullException("deviceConfiguration");
            }

            switch (deviceConfiguration.DeviceType)
            {
                case DeviceTypes.gHIamp:
                    return new GHiAmpConfigurationControl((GHiAmpDeviceConfiguration)deviceConfiguration);
                case DeviceTypes.gUSBamp:
                    return new GUsbAmpConfigurationControl((GUsbAmpDeviceConfiguration)deviceConfiguration);
                case DeviceTypes.gNautilus:
                    return new GNautilusConfigurationControl((GNautilusDeviceConfiguration)deviceConfiguration);
                default:
                    throw new ArgumentException($"Device type ({deviceConfiguration.DeviceType}) not supported.", "deviceConfiguration");
            }
        }
    }
}
