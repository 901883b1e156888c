using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace FendaRel
{
	/// <summary>
    /// Collection of <see cref="DeviceInfo"/> objects.
    /// </summary>
    [Serializable]
    public class DeviceList : ICollection
    {
        /// <summary>
        /// Not thread-safe; IsSynchronized is always false, and callers lock SyncRoot themselves.
        /// </summary>
        List<DeviceInfo> m_DeviceList;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceList"/> class.
        /// </summary>
        public DeviceList()
        {
            m_DeviceList = new List<DeviceInfo>();    
        }

        /// <summary>
        /// Adds the specified DeviceInfo.
        /// </summary>
        /// <param name="data">The DeviceInfo to add.</param>
        public void Add(DeviceInfo data)
        {
            m_DeviceList.Add(data);
        }

        /// <summary>
        /// Clears this instance of all DeviceInfos.
        /// </summary>
        public void Clear()
        {
            m_DeviceList.Clear();
        }

        /// <summary>
        /// Gets the number of DeviceInfos contained in the DeviceList.
        /// </summary>
        public virtual int Count
        {
            get { return m_DeviceList.Count; }
        }

        /// <summary>
        /// Copies the <see cref="DeviceList"/> into an array.
        /// </summary>
        /// <param name="target">The one-dimensional Array that is the
        /// destination of the values copied from the DeviceList.</param>
        /// <param name="index">The index in array at which copying begins.</param>
        public virtual void CopyTo(Array target, int index)
        {
            ((ICollection)m_DeviceList).CopyTo(target, index);
        }

        /// <summary>
        /// Gets a value indicating whether access to the DeviceList is synchronized (thread safe).
        /// </summary>
        public virtual bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the DeviceInfo at the specified index.
        /// </summary>
        public DeviceInfo this[int index]
        {
            get { return m_DeviceList[index]; }
            set { m_DeviceList[index] = value; }
        }

        /// <summary>
        /// Removes the DeviceInfo with the specified CategoryName.
        /// </summary>
        /// <param name="categoryName">The CategoryName of the device to remove.</param>
        /// <returns>True if DeviceInfo was removed, otherwise False.</returns>
        public bool Remove(string categoryName)
        {
            // Only the first entry with a matching category is removed; if none matches,
            // Remove(null) finds nothing and false is returned.
            DeviceInfo deviceInfo = Get(categoryName);
            return m_DeviceList.Remove (deviceInfo);
        }

        /// <summary>
        /// Gets the DeviceInfo with the specified CategoryName.
        /// </summary>
        /// <param name="categoryName">CategoryName.</param>
        /// <returns>
        /// The DeviceInfo or Null if there is no DeviceInfo with the specified CategoryName.
        /// </returns>
        public DeviceInfo Get(string categoryName)
        {
            foreach (DeviceInfo deviceInfo in m_DeviceList)
            {
                // Compares with Equals on the stored name, so an entry whose CategoryName is null
                // throws a NullReferenceException. Matching is case-sensitive.
                if(deviceInfo.CategoryName.Equals(categoryName)) 
                {
                    return deviceInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the DeviceList.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"/>
        /// for the entire DeviceList.</returns>
        public virtual System.Collections.IEnumerator GetEnumerator()
        {
            // Changing the list while enumerating makes the enumerator throw.
            return m_DeviceList.GetEnumerator();
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the DeviceList.
        /// </summary>
        /// <remarks>It is sufficient to lock the "this" object!</remarks>
        public virtual object SyncRoot
        {
            // The list itself is the lock object, so code that locks the DeviceList for its own
            // use shares a lock with every user of SyncRoot.
            get { return this; }
        }
    }
}
