/*
 * Holds a list of per-device simulator settings on top of ConfigurationDataBase, finds one
 * device's settings by name, and makes deep copies. Get walks the list in order and returns the
 * first entry whose DeviceName matches, or null when none does. Clone copies the Name and fills a
 * new list with cloned device entries, so edits to the copy's devices never reach the original's.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FendaRel;

namespace DAQSimulator2
{
    /// <summary>
    /// Configuration class to store configuration details to connect to a DAQ device
    /// </summary>
    [System.Serializable]
    public class DAQSimulator2Configuration : ConfigurationDataBase
    {
        #region Private Fields

        // Store the configuration of each device
        private List<DAQSimulator2DeviceConfiguration> _deviceConfiguration;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Configuration of each device
        /// </summary>
        public List<DAQSimulator2DeviceConfiguration> DeviceConfiguration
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

        #endregion Public Properties

        #region Constructor

        public DAQSimulator2Configuration() : base()
        {
            // Starting with an empty list lets Get and Clone iterate without a null check, though
            // the setter can still assign null later.
            _deviceConfiguration = new List<DAQSimulator2DeviceConfiguration>();
        }

        #endregion Constructor

        /// <summary>
        /// Get the device configuration with the specified device name
        /// </summary>
        public DAQSimulator2DeviceConfiguration Get(string deviceName)
        {
            foreach (DAQSimulator2DeviceConfiguration deviceConfiguration in DeviceConfiguration)
            {
                // String.Equals here is ordinal and case-sensitive, so "Dev1" does not match
                // "dev1"; an entry whose DeviceName is null makes this call throw rather than be
                // skipped.
                if (deviceConfiguration.DeviceName.Equals(deviceName))
                {
                    return deviceConfiguration;
                }
            }

            return null;
        }

        public override object Clone()
        {
            DAQSimulator2Configuration configuration = new DAQSimulator2Configuration();
            // Name must be non-null here, because Clone is called on it directly.
            configuration.Name = (string)this.Name.Clone();
            configuration.DeviceConfiguration = new List<DAQSimulator2DeviceConfiguration>();
            foreach (DAQSimulator2DeviceConfiguration deviceConfiguration in this.DeviceConfiguration)
            {
                // Each entry is cloned rather than shared, so the two configurations hold separate
                // device objects.
                configuration.DeviceConfiguration.Add((DAQSimulator2DeviceConfiguration)deviceConfiguration.Clone());
            }

            return configuration;
        }
    }
}
