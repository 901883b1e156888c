using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FendaRel
{
	/// <summary>
    /// Describes a device category and the names of the connected devices.
    /// </summary>
    [Serializable]
    public class DeviceInfo : ICloneable
    {
        /// <summary>
        /// Name of the category the device belongs to.
        /// </summary>
        public string CategoryName { get { return m_CategoryName; } set { m_CategoryName = value; } }
        string m_CategoryName;

        /// <summary>
        /// Human readable name of the device.
        /// </summary>
        public string NiceName { get { return m_NiceName; } set { m_NiceName = value; } }
        string m_NiceName;

        /// <summary>
        /// Maximum number of connected devices of one category the system allows.
        /// </summary>
        public int MaxNumberOfDevices { get { return m_MaxNumberOfDevices; } set { m_MaxNumberOfDevices = value; } }
        int m_MaxNumberOfDevices;

        /// <summary>
        /// Device classification.
        /// </summary>
        public GComponentClassification Classification { get { return m_Classification; } set { m_Classification = value; } }
        GComponentClassification m_Classification;
    
        /// <summary>
        /// List of device names.
        /// </summary>
        public List<string> DeviceNames
        {
            get { return m_DeviceNames; }
            set { m_DeviceNames = value; }
        }
        List<string> m_DeviceNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfo"/> class.
        /// </summary>
        public DeviceInfo()
        {
            m_DeviceNames = new List<string>();
        }

        /// <summary>
        /// Indicates if a device with the specified name exists.
        /// Devices in this list are devices that are physically connected
        /// to the system.
        /// </summary>
        /// <param name="deviceName">Name of the device</param>
        /// <returns>True if device with specified name exists.</returns>
        public bool Exists(string deviceName)
        {
            // Exact, case-sensitive match on the name; no name gives false.
            foreach (string currentDeviceName in m_DeviceNames)
            {
                if (currentDeviceName == deviceName)
                    return true;
            }
            return false;
        }

        #region ICloneable Members

        /// <summary>
        /// Deep copy: the device name list is a new list, so changing the copy's names leaves the
        /// original unchanged. Null names stay null.
        /// </summary>
        public virtual object Clone()
        {
            DeviceInfo copy = new DeviceInfo();
            
            copy.m_MaxNumberOfDevices = this.m_MaxNumberOfDevices;
            
            if (this.m_CategoryName != null)
            {
                copy.m_CategoryName = (string)this.m_CategoryName.Clone();
            }
            copy.m_Classification = this.m_Classification;

            if (this.m_NiceName != null)
            {
                copy.m_NiceName = (string)this.m_NiceName.Clone();
            }

            foreach (string currentDeviceName in m_DeviceNames)
            {
                // A null entry in DeviceNames throws here.
                copy.m_DeviceNames.Add((string)(currentDeviceName.Clone()));
            }
            
            return copy;
        }

        #endregion

        /// <summary>
        /// Equal when all fields and device names match, so a clone equals its original.
        /// </summary>
        public override bool Equals(object obj)
        {
            DeviceInfo other = obj as DeviceInfo;
            return other != null && m_CategoryName == other.m_CategoryName && m_NiceName == other.m_NiceName
                && m_MaxNumberOfDevices == other.m_MaxNumberOfDevices && m_Classification == other.m_Classification
                && System.Linq.Enumerable.SequenceEqual(m_DeviceNames, other.m_DeviceNames);
        }
    }
}
