/*
 * Keeps the component's configuration in step with the devices a DeviceController reports.
 * Assigning Configuration filters the given configuration down to attached devices, tells the
 * device controller which devices to use, and lets each device verify its own entry.
 * NewDeviceSelection rebuilds the configuration from chosen serial numbers, reusing current
 * settings first, then backup settings, then defaults. NewConfigurationInternal stores a
 * configuration unchanged. ValidateConfiguration rejects a g.HIamp together with any other device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FendaRel;
using Bravofen.Devices.GHiAmp;
using Bravofen.Devices;

namespace GHiAmpComponent
{
    internal class ConfigurationController
    {
        #region members

        private ComponentConfiguration _configuration;
        private DeviceController _deviceController;

        #endregion

        #region properties

        public ComponentConfiguration Configuration
        {
            get { return _configuration; }
            // The setter does not store the value directly; NewConfiguration may filter it, keep
            // it as it is, or ignore a null.
            set { NewConfiguration(value); }
        }
        #endregion

        #region constructors

        public ConfigurationController(DeviceController deviceController)
        {
            _deviceController = deviceController;
            _configuration = new ComponentConfiguration();
        }

        #endregion

        #region validate configuration

        // validates the current configuration
        public void ValidateConfiguration()
        {
            foreach (ComponentDeviceConfiguration configuration in _configuration.DeviceConfiguration)
            {
                // An entry counts as g.HIamp by its type tag or by its runtime class; one such
                // entry plus any second entry, so a count of 2, throws.
                if ((configuration.BasicConfiguration.DeviceType == DeviceTypes.gHIamp) || (configuration.BasicConfiguration is GHiAmpDeviceConfiguration))
                {
                    if (_configuration.DeviceConfiguration.Count > 1)
                    {
                        throw new ValidationException("A g.HIamp device is selected among other devices. It is not possible to use other devices in addition to a g.HIamp device.");
                    }

                }
            }
        }

        #endregion

        #region new configuration

        /// <summary>
        /// Stores the reference as given, with no filtering, backup or verification.
        /// </summary>
        public void NewConfigurationInternal(ComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void NewDeviceSelection(DeviceInfo selectedDevices)
        {
            ComponentConfiguration newConfiguration = new ComponentConfiguration();

            // Starts with every current serial; selected ones are removed below, so what remains
            // are the devices dropped from the selection. For example, current A, B and selection
            // B, C leave A, which moves to the backup list.
            List<string> union = new List<string>();
            foreach (ComponentDeviceConfiguration currentConfiguration in _configuration.DeviceConfiguration)
                union.Add(currentConfiguration.BasicConfiguration.SerialNumber);
            foreach (string serialNumber in selectedDevices.DeviceNames)
            {
                // Settings come from the current configuration first, then from the backup list,
                // and only then from device defaults.
                ComponentDeviceConfiguration deviceConfiguration = _configuration.Get(serialNumber);
                DeviceWrapper device = _deviceController.GetDevice(serialNumber);

                if (deviceConfiguration == null)
                {
                    deviceConfiguration = _configuration.GetBackup(serialNumber);
                    if (deviceConfiguration == null)
                        deviceConfiguration = ComponentDeviceConfiguration.CreateDefaultConfiguration(device);
                }

                // set serial number (only relevant for the new device configurations)
                deviceConfiguration.BasicConfiguration.SerialNumber = serialNumber;

                // validate device configuration
                try
                {
                    // The device may replace the object through ref; an InvalidCastException is
                    // swallowed and the entry is kept unverified.
                    device.VerifyDeviceConfiguration(ref deviceConfiguration);
                }
                catch (InvalidCastException) { }

                union.Remove(serialNumber);
                newConfiguration.DeviceConfiguration.Add(deviceConfiguration);
            }

            // Only devices dropped now are backed up; older backup entries that were not
            // reselected are not carried into the new configuration.
            foreach (string removedDeviceSerialNumber in union)
                newConfiguration.DeviceConfigurationBackup.Add(_configuration.Get(removedDeviceSerialNumber));

            // set new configuration
            _configuration = newConfiguration;
        }

        private void NewConfiguration(ComponentConfiguration configuration)
        {
            ComponentConfiguration verifiedConfiguration = new ComponentConfiguration();
            // The whole incoming list becomes the backup, including entries for devices that are
            // later filtered out as not attached.
            verifiedConfiguration.DeviceConfigurationBackup = configuration != null ? configuration.DeviceConfiguration : null;

            if (configuration != null)
            {
                int numberOfConfigurations = configuration.DeviceConfiguration.Count;

                // check data

                DeviceInfo attachedDevices = _deviceController.GetAttachedDevices(false);

                // With no device list available, the configuration is taken unfiltered and
                // unverified, and the backup prepared above is discarded.
                if (attachedDevices == null)
                {
                    _configuration = configuration;
                    return;
                }

                // remove devices from the configuration that are not available
                for (int con = 0; con < numberOfConfigurations; con++)
                {
                    ComponentDeviceConfiguration deviceConfiguration = configuration.DeviceConfiguration[con];
                    string serialNumber = deviceConfiguration.BasicConfiguration.SerialNumber;
                    // For example, configuration A, B with only B attached leaves B in the working
                    // list while the backup still holds A and B.
                    if (attachedDevices != null && attachedDevices.Exists(serialNumber))
                        verifiedConfiguration.DeviceConfiguration.Add(deviceConfiguration);
                }

                // update device controller
                DeviceInfo selectedDevices = _deviceController.CreateDeviceInfo(verifiedConfiguration);
                // The device controller is switched to the kept devices before each one is looked
                // up for verification.
                _deviceController.SetDevices(selectedDevices);

                // validate device configuration
                for (int i = 0; i < verifiedConfiguration.DeviceConfiguration.Count; i++)
                {
                    try
                    {
                        ComponentDeviceConfiguration deviceConfiguration = verifiedConfiguration.DeviceConfiguration[i];
                        DeviceWrapper device = _deviceController.GetDevice(deviceConfiguration.BasicConfiguration.SerialNumber);

                        device.VerifyDeviceConfiguration(ref deviceConfiguration);
                        // Written back because VerifyDeviceConfiguration may hand back a different
                        // object through ref.
                        verifiedConfiguration.DeviceConfiguration[i] = deviceConfiguration;
                    }
                    catch (InvalidCastException) { }
                }

                _configuration = verifiedConfiguration;
            }
        }

        #endregion

    }
}
