using System.Collections.Generic;
using FendaRel;

namespace DAQSimulator
{
    /// <summary>
    /// Configuration of the simulated devices. BackUpDeviceConfiguration keeps the last settings
    /// of every device ever configured, so a device that is deselected and selected again gets
    /// its settings back.
    /// </summary>
    [System.Serializable]
    public class DAQSimulatorConfiguration : ConfigurationDataBase
    {
        private List<DAQSimulatorDeviceConfiguration> m_DeviceConfiguration = new List<DAQSimulatorDeviceConfiguration>();
        private List<DAQSimulatorDeviceConfiguration> m_BackUpDeviceConfiguration = new List<DAQSimulatorDeviceConfiguration>();

        public List<DAQSimulatorDeviceConfiguration> DeviceConfiguration
        {
            get { return m_DeviceConfiguration; }
            set { m_DeviceConfiguration = value; }
        }

        public List<DAQSimulatorDeviceConfiguration> BackUpDeviceConfiguration
        {
            get { return m_BackUpDeviceConfiguration; }
            set { m_BackUpDeviceConfiguration = value; }
        }

        /// <summary>
        /// The device configuration with this name, or null.
        /// </summary>
        public DAQSimulatorDeviceConfiguration Get(string deviceName)
        {
            return m_DeviceConfiguration.Find(x => x.DeviceName == deviceName);
        }

        /// <summary>
        /// The backup of the device with this name, or null.
        /// </summary>
        public DAQSimulatorDeviceConfiguration GetBackUp(string deviceName)
        {
            return m_BackUpDeviceConfiguration.Find(x => x.DeviceName == deviceName);
        }

        public override object Clone()
        {
            DAQSimulatorConfiguration configuration = new DAQSimulatorConfiguration();
            configuration.Name = Name;
            foreach (DAQSimulatorDeviceConfiguration device in m_DeviceConfiguration)
                configuration.m_DeviceConfiguration.Add((DAQSimulatorDeviceConfiguration)device.Clone());
            foreach (DAQSimulatorDeviceConfiguration device in m_BackUpDeviceConfiguration)
                configuration.m_BackUpDeviceConfiguration.Add((DAQSimulatorDeviceConfiguration)device.Clone());
            return configuration;
        }
    }
}
