using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FendaRel;

namespace GUsbAmp3Component
{
    /// <summary>
    /// The GUSbAmpConfiguration class contains all properties (datafields) and methods needed to
    /// store configuration data. 
    /// If a configuration object is being stored the streaming action will be invoked starting with
    /// the uppermost class ConfigurationDataBase. This class contains a TypeInfo field allowing
    /// .Net to reinstantiate what it has saved into whatever class you choose. So as you see even
    /// though this class (GUsbAmpConfiguration) aggregates all configuration data, it doesn't need
    /// to be the starting point of the streaming process, a class higher in the hierarchy could be
    /// used as starting point as well. In fact just like the class ConfigurationDataBase does this.
    /// Serialization means that a class provides a method to translate a bit mask like policy into
    /// what basically looks like a vector holding the objects data.
    /// Each property or method marked with the [XmlElement("PropertyName"] attribute will be
    /// serialized as XML Element <PropertyName>-Value</PropertyName>.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(GUsbAmpXDeviceConfiguration))]
    [XmlInclude(typeof(GUsbAmp3.GUsbAmp3DeviceConfiguration))]
    public class GUsbAmpXConfiguration : ConfigurationDataBase
    {
        #region Declarations

        /// <summary>
        /// Never null after construction; Clone and Get iterate it without checks.
        /// </summary>
        private List<GUsbAmpXDeviceConfiguration> _deviceConfiguration;
        private List<GUsbAmpXDeviceConfiguration> _backupDeviceConfiguration;

        #endregion Declarations

        #region Properties

        /// <summary>
        /// For supporting multiple GUSBAmp devices in future.
        /// </summary>
        public List<GUsbAmpXDeviceConfiguration> DeviceConfiguration
        {
            get { return _deviceConfiguration; }
            set { _deviceConfiguration = value; }
        }

        public List<GUsbAmpXDeviceConfiguration> BackupDeviceConfiguration
        {
            get { return _backupDeviceConfiguration; }
            set { _backupDeviceConfiguration = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The Name matches the one written by the file converter, so converted and new
        /// configurations are found under the same name.
        /// </summary>
        public GUsbAmpXConfiguration()
            : base()
        {
            Name = "GUsbAmp3Component";

            _deviceConfiguration = new List<GUsbAmpXDeviceConfiguration>();
            _backupDeviceConfiguration = new List<GUsbAmpXDeviceConfiguration>();
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Device entries are cloned one by one so the copy shares no device configuration objects
        /// with this instance.
        /// </summary>
        public override object Clone()
        {
            GUsbAmpXConfiguration deviceConfigurationList = new GUsbAmpXConfiguration();
            // Name must be non-null here or Clone throws.
            deviceConfigurationList.Name = (string)Name.Clone();           
            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in DeviceConfiguration)
            {
                deviceConfigurationList.DeviceConfiguration.Add((GUsbAmpXDeviceConfiguration)deviceConfiguration.Clone());
            }
            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in BackupDeviceConfiguration)
            {
                deviceConfigurationList.BackupDeviceConfiguration.Add((GUsbAmpXDeviceConfiguration)deviceConfiguration.Clone());
            }
            return deviceConfigurationList;
        }

        /// <summary>
        /// Returns the GUsbAmpDeviceConfiguration with specified (DeviceName) property.
        /// </summary>
        /// <param name="deviceName">The name of the desired GUsbAmpDeviceConfiguration.</param>
        /// <returns>The desired GUsbAmpDeviceConfiguration.</returns>
        public GUsbAmpXDeviceConfiguration Get(string deviceName)
        {
            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in DeviceConfiguration)
            {
                // Returns the first entry whose Name matches exactly, case sensitive; duplicates
                // after it are never returned, and null is returned when none match.
                if (deviceConfiguration.Name.Equals(deviceName))
                {
                    return deviceConfiguration;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the backup GUsbAmpDeviceConfiguration with specified (DeviceName) property.
        /// </summary>
        /// <param name="deviceName">The name of the desired GUsbAmpDeviceConfiguration.</param>
        /// <returns>The desired GUsbAmpDeviceConfiguration.</returns>
        public GUsbAmpXDeviceConfiguration GetBackup(string deviceName)
        {
            // Same lookup as Get but over the backup list, which is kept apart from the active
            // device list.
            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in BackupDeviceConfiguration)
            {
                if (deviceConfiguration.Name.Equals(deviceName))
                {
                    return deviceConfiguration;
                }
            }
            return null;
        }

        #endregion Public methods
    }
}
