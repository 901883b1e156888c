using FendaRel;
using System.Collections.Generic;

namespace GUsbAmp3Component
{
    /// <summary>
    /// Class to control the configuration process.
    /// </summary>
    class ConfigurationController
    {
        private GUsbAmpXConfiguration _configuration;
        private DeviceController _deviceController;


        /// <summary>
        /// Initializes a new instance of the ConfigurationController class.
        /// </summary>
        /// <param name="deviceController">The controller for the devices.</param>
        public ConfigurationController(DeviceController deviceController)
        {
            _deviceController = deviceController;
            _configuration = new GUsbAmpXConfiguration();
        }

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public GUsbAmpXConfiguration Configuration
        {
            get { return _configuration; }
            set { NewConfiguration(value); }
        }

        /// <summary>
        /// Sets a new configuration without comparing the deviceNames. Only for configuration with the GConfigurationControl.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public void NewConfigurationInternal(GUsbAmpXConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// The user selects new devices. 
        /// The new configuration needs to be filled with default or exact copies of new devices.
        /// Only Get and GetBackup are not nulls are copied.
        /// </summary>
        /// <param name="selectedDevices">The devices user selects.</param>
        public void NewDeviceSelection(DeviceInfo selectedDevices)
        {
            GUsbAmpXConfiguration newConfig = new GUsbAmpXConfiguration();

            // Starts with every currently configured name; names still selected are removed below,
            // leaving only the dropped ones.
            var removedDevicec = new List<string>();
            foreach (GUsbAmpXDeviceConfiguration deviceConfig in _configuration.DeviceConfiguration)
            {
                removedDevicec.Add(deviceConfig.Name);
            }

            foreach (string name in selectedDevices.DeviceNames)
            {
                // in current configuration
                GUsbAmpXDeviceConfiguration gUsbAmpConfig = _configuration.Get(name);
                if (gUsbAmpConfig == null)
                {
                    // in backup configuration
                    gUsbAmpConfig = _configuration.GetBackup(name);
                    if (gUsbAmpConfig == null)
                    {
                        // append default configuration
                        GUsbAmpDeviceWrapper device = _deviceController.GetDevice(name);
                        // Reached only for a device with no current or backup settings; GetDevice
                        // throws KeyNotFoundException if the name is not among the configured
                        // devices.
                        gUsbAmpConfig = GUsbAmpFactory.CreateGUsbAmpDeviceConfiguration(device.DeviceType, device.DeviceVersion).GetDefaultConfiguration();
                    }
                }

                // The name is set even on reused settings so the entry always matches the selected
                // serial number.
                gUsbAmpConfig.Name = name;
                removedDevicec.Remove(name);
                newConfig.DeviceConfiguration.Add(gUsbAmpConfig);
            }
            // fill not mentioned but configured configuration to backup configuration
            foreach (string name in removedDevicec)
            {
                // Get searches the current device list, where every name in removedDevicec came
                // from, so configured but deselected devices keep their settings as backup.
                newConfig.BackupDeviceConfiguration.Add(_configuration.Get(name));
            }
            
            _configuration = newConfig;
        }

        /// <summary>
        /// A null configuration leaves the current configuration untouched.
        /// </summary>
        private void NewConfiguration(GUsbAmpXConfiguration configuration)
        {
            // add all configs into current configuration for automatic backup configuration
            GUsbAmpXConfiguration newConfiguration = new GUsbAmpXConfiguration();

            if (configuration != null)
            {
                // Every stored device setting becomes backup first, so settings for unattached
                // devices survive and can be restored if that device is selected later.
                newConfiguration.BackupDeviceConfiguration = configuration.DeviceConfiguration;
                int configCount = configuration.DeviceConfiguration.Count;

                // get all attached devices
                DeviceInfo attachedDeviceInfo = _deviceController.GetAttachedDevices(false);
                // With no devices attached, the stored configuration is kept unchanged and device
                // setup is skipped.
                if (attachedDeviceInfo == null)
                {
                    _configuration = configuration;
                    return;
                }

                // put all configured and attached devices into the new configuration
                for (int i = 0; i < configCount; i++)
                {
                    GUsbAmpXDeviceConfiguration deviceConfiguration = configuration.DeviceConfiguration[i];
                    string deviceName = deviceConfiguration.Name;

                    if (attachedDeviceInfo != null && attachedDeviceInfo.Exists(deviceName))
                    {
                        // Only settings whose device is attached now become active; order follows
                        // the stored configuration, which decides device numbering in SetDevices.
                        newConfiguration.DeviceConfiguration.Add(deviceConfiguration);
                    }
                }

                DeviceInfo newDeviceInfo = _deviceController.CreateDeviceInfo(newConfiguration);
                // Device wrappers are bound before the configuration is replaced, so a
                // GComponentException thrown there leaves the previous configuration in place.
                _deviceController.SetDevices(newDeviceInfo);
                _configuration = newConfiguration;
            }
        }
    }

}
