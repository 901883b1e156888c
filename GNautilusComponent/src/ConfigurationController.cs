using System.Collections.Generic;
using FendaRel;

namespace GNautilusComponent
{
    /// <summary>
    /// Keeps the component configuration in step with the selected devices and the device
    /// connection.
    /// </summary>
    internal class ConfigurationController
    {
        private ComponentConfiguration _configuration;

        public ComponentConfiguration Configuration
        {
            get 
            { 
                return this._configuration; 
            }
            set
            {
                // Assigning goes through NewConfiguration, which checks the count and may connect;
                // NewConfigurationInternal assigns with no checks.
                NewConfiguration(value);
            }
        }

        private GNautilusDeviceWrapper _deviceWrapper;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceWrapper">the G.Nautilus device</param>
        public ConfigurationController(GNautilusDeviceWrapper deviceWrapper)
        {
            _deviceWrapper = deviceWrapper;
            _configuration = new ComponentConfiguration();
        }

        /// <summary>
        /// A new device configuration inside the current target setting has to be set.
        /// </summary>
        public void NewConfigurationInternal(ComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// A new device selection in the target selection dialog has been performed.
        /// </summary>
        /// <param name="selectedDevices">the device selection</param>
        /// <exception cref="Exception">if the device couldn't be connected</exception>
        public void NewDeviceSelection(DeviceInfo selectedDevices)
        {
            ComponentConfiguration tmpConfiguration = new ComponentConfiguration();

            // device removed?
            List<string> devicesToRemove = new List<string>();
            // Every current device starts as a removal candidate; those still selected are taken
            // off the list below.
            foreach (var item in _configuration.DeviceConfiguration)
            {
                devicesToRemove.Add(item.BasicConfiguration.SerialNumber);
            }

            // new or missing device in selection?
            foreach (var item in selectedDevices.DeviceNames)
            {
                ComponentDeviceConfiguration deviceConfiguration = _configuration.Get(item);
                
                // connect
                if (!_deviceWrapper.Connect(item))
                {
                    throw new System.Exception(string.Format("Could not connect to device '{0}'. Check if headset and base station are paired.", item));
                }
                
                if (deviceConfiguration == null)
                {
                    // take from backup or create new
                    deviceConfiguration = _configuration.GetBackup(item);

                    if (deviceConfiguration == null)
                    {
                        deviceConfiguration = ComponentDeviceConfiguration.CreateDefaultConfiguration(_deviceWrapper);
                    }
                }

                deviceConfiguration.BasicConfiguration.SerialNumber = item;
                devicesToRemove.Remove(item);

                tmpConfiguration.DeviceConfiguration.Add(deviceConfiguration);
            }

            // add device configurations which are not present anymore to the backup (the user can reselect them)
            foreach (var item in devicesToRemove)
            {
                // Only devices from the current list are kept; the old backup list is not carried
                // over, so earlier backups are lost here.
                tmpConfiguration.DeviceConfigurationBackup.Add(_configuration.Get(item));
            }

            // assign the local configuration
            _configuration = tmpConfiguration;
        }

        /// <summary>
        /// A new configuration gets set.
        /// </summary>
        /// <param name="configuration">the new configuration</param>
        /// <exception cref="Exception">if the configuration is invalid</exception>
        private void NewConfiguration(ComponentConfiguration configuration)
        {
            ComponentConfiguration tmpConfiguration = new ComponentConfiguration();

            // find the correct device
            if (configuration != null)
            {
                // The G.Nautilus allows only one device channel set so complete configurations are kept in the backup list
                tmpConfiguration.DeviceConfigurationBackup = configuration.DeviceConfiguration;

                // The old list is already kept in the backup, but an exception here leaves the
                // current configuration unchanged.
                if (configuration.DeviceConfiguration.Count != 1)
                {
                    throw new System.Exception("Invalid number of devices to configure specified.");
                }
                ComponentDeviceConfiguration deviceConfiguration = configuration.DeviceConfiguration[0];
                tmpConfiguration.DeviceConfiguration.Add(deviceConfiguration);

                // connect
                string serialNumber = deviceConfiguration.BasicConfiguration.SerialNumber;
                // Reconnects only if there is no connection or a different device is connected.
                if (_deviceWrapper.ConnectionHandle == 0 || _deviceWrapper.DeviceName != serialNumber)
                {
                    if (!_deviceWrapper.Connect(serialNumber))
                    {
                        throw new System.Exception(string.Format("Could not connect to device '{0}'. Check if headset and base station are paired.", serialNumber));
                    }
                }

                // A null configuration is ignored and the current one kept.
                _configuration = tmpConfiguration;
            }
        }
    }
}
