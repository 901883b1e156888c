using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FendaRel;

namespace GNautilusComponent
{
    /// <summary>
    /// Root configuration of the component; XmlInclude lets the serializer handle the device
    /// configuration type within the lists.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ComponentDeviceConfiguration))]
    public class ComponentConfiguration : ConfigurationDataBase
    {
        #region Public members

        private List<ComponentDeviceConfiguration> _deviceConfiguration;
        /// <summary>
        /// Device configuration
        /// </summary>
        public List<ComponentDeviceConfiguration> DeviceConfiguration
        {
            get
            {
                return _deviceConfiguration;
            }
            set
            {
                _deviceConfiguration = value;
            }
        }

        /// <summary>
        /// Holds configurations of devices that are no longer selected so their settings come back
        /// when the device is chosen again.
        /// </summary>
        private List<ComponentDeviceConfiguration> _deviceConfigurationBackup;
        /// <summary>
        /// Device configurations which not present in selected target setting.
        /// </summary>
        public List<ComponentDeviceConfiguration> DeviceConfigurationBackup
        {
            get
            {
                return _deviceConfigurationBackup;
            }
            set
            {
                _deviceConfigurationBackup = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ComponentConfiguration()
            : base()
        {
            // The configuration name is the component's type name, tying the stored configuration
            // to this component.
            this.Name = typeof(GNautilusComponent).Name;

            _deviceConfiguration = new List<ComponentDeviceConfiguration>();
            _deviceConfigurationBackup = new List<ComponentDeviceConfiguration>();
        }
        
        /// <summary>
        /// Gets the corresponding device configuration to the given device.
        /// </summary>
        /// <param name="deviceSerialNumber">the serial number of the target device</param>
        /// <returns>the device configuration of the device</returns>
        public ComponentDeviceConfiguration Get(string deviceSerialNumber)
        {
            // Linear search by exact, case-sensitive serial number; returns the first match, or
            // null if none is found.
            foreach (ComponentDeviceConfiguration componentConfiguration in this.DeviceConfiguration)
            {
                if (componentConfiguration.BasicConfiguration.SerialNumber.Equals(deviceSerialNumber))
                {
                    return componentConfiguration;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Gets the corresponding device configuration from the device backup list.
        /// </summary>
        /// <param name="deviceSerialNumber">the serial number of the target device</param>
        /// <returns>the device configuration of the device</returns>
        public ComponentDeviceConfiguration GetBackup(string deviceSerialNumber)
        {
            // Same lookup as Get, but over the backup list.
            foreach (ComponentDeviceConfiguration componentConfiguration in this.DeviceConfigurationBackup)
            {
                if (componentConfiguration.BasicConfiguration.SerialNumber.Equals(deviceSerialNumber))
                {
                    return componentConfiguration;
                }
            }
            return null;
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Create a copy of this device configuration.
        /// </summary>
        /// <returns>The cloned device configuration.</returns>
        public override object Clone()
        {
            // Clones through the library cloner so the copy does not share the device lists with
            // this instance.
            return Bravofen.Cloner.Clone<ComponentConfiguration>(this);
        }

        #endregion
    }
}
