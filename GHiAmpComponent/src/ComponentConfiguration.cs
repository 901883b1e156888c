using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FendaRel;
using Bravofen;

namespace GHiAmpComponent
{
    /// <summary>
    /// XmlInclude lets the XML serializer handle the ComponentDeviceConfiguration items in both
    /// lists.
    /// XmlType names set both apart from the g.Nautilus's classes of the same names in one setup
    /// file; an XML namespace would not do: the serializer would map the classes they derive from
    /// or hold anew in it, apart from the setup's own.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ComponentDeviceConfiguration))]
    [XmlType("GHiAmpComponentConfiguration")]
    public class ComponentConfiguration : ConfigurationDataBase
    {
        #region members

        private List<ComponentDeviceConfiguration> _deviceConfiguration;
        /// <summary>
        /// Configurations of devices that were deselected or not attached; a device that is
        /// selected again gets its earlier settings back from here.
        /// </summary>
        private List<ComponentDeviceConfiguration> _deviceConfigurationBackup;

        #endregion

        #region properties

        public List<ComponentDeviceConfiguration> DeviceConfiguration
        {
            get { return _deviceConfiguration; }
            set { _deviceConfiguration = value; }
        }

        public List<ComponentDeviceConfiguration> DeviceConfigurationBackup
        {
            get { return _deviceConfigurationBackup; }
            set { _deviceConfigurationBackup = value; }
        }

        #endregion

        #region constructor

        public ComponentConfiguration()
        {
            this.Name = typeof(GHiAmpComponent).Name;
            _deviceConfiguration = new List<ComponentDeviceConfiguration>();
            _deviceConfigurationBackup = new List<ComponentDeviceConfiguration>();
        }

        /// <summary>
        /// Linear search by serial number; returns the first match, or null if none. Every stored
        /// SerialNumber must be non-null, because Equals is called on it.
        /// </summary>
        public ComponentDeviceConfiguration Get(string deviceSerialNumber)
        {
            foreach (ComponentDeviceConfiguration deviceConfiguration in DeviceConfiguration)
                if (deviceConfiguration.BasicConfiguration.SerialNumber.Equals(deviceSerialNumber))
                    return deviceConfiguration;

            return null;
        }

        public ComponentDeviceConfiguration GetBackup(string deviceSerialNumber)
        {
            foreach (ComponentDeviceConfiguration deviceConfiguration in DeviceConfigurationBackup)
                if (deviceConfiguration.BasicConfiguration.SerialNumber.Equals(deviceSerialNumber))
                    return deviceConfiguration;

            return null;
        }

        #endregion
        
        #region ICloneable

        /// <summary>
        /// The configuration dialog uses this copy to restore the previous state when the new one
        /// is rejected.
        /// </summary>
        public override object Clone()
        {
            return Cloner.Clone(this);
        }

        #endregion
        
    }
}
