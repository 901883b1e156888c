using System;
using System.Collections;

namespace FendaRel
{
	//! this is the collection class for GComponents and their related data
	//
	/// Use this class to obtain all known setups.
	/// <seealso>ConfigurationDataBase</seealso>
	/// <hint>an instance contains only pointers</hint>
	/// <hint>so do not expect collections of data like</hint>
	/// <hint>VIComponent, FilterSetting or whatever</hint>
	[Serializable]
	public class ConfigurationCollection : ICollection
	{
		//fields
		private ArrayList m_ConfigurationData;


		//methods
		/// <summary>
		/// Do NOT remove the public constructor
		/// <para/>
		/// Since this class is serializable, the de-serializer needs
		/// a public constructor to instantiate the class instance
		/// </summary>
		public ConfigurationCollection()
		{
			m_ConfigurationData = new ArrayList();
		}



		public void Add(ConfigurationDataBase data)
		{
			// Duplicate names are accepted; Get and Remove then act only on the first one.
			m_ConfigurationData.Add(data);
		}

		/// <summary>
		/// The copied collection contains pointers to the same instances of objects
		/// <para>it was copied from (only one instance of a GComponent and/or</para>
		/// <para>other objects exists at the same time)</para>
		/// </summary>
		public virtual void CopyTo(Array target, int index)
		{
			// Shallow copy: the target array receives the same instances as this collection.
			m_ConfigurationData.CopyTo(target, index);
		}


		/// <summary>
		/// Counts all ConfigurationDataBase-instances in this collection
		/// </summary>
		/// <value>Cannot be negative</value>
		public virtual int Count
		{
			get
			{
				return m_ConfigurationData.Count;
			}
		}


		/// <summary>
		/// If not overwritten returns false
		/// </summary>
		public virtual bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Provides the synchronization root of the underlying list
		/// </summary>
		public virtual object SyncRoot
		{
			get
			{
				// IsSynchronized is false, so callers must lock on this root themselves when
				// several threads use the collection.
				return (m_ConfigurationData.SyncRoot);
			}
		}

		/// <summary>
		/// Removes the first ConfigurationDataBase with the given name from this object
		/// </summary>
		/// <exception>ConfigurationException</exception>
		public void Remove(string name)
		{
			// The lookup and the removal are separate steps and are not atomic with respect to
			// other threads.
			ConfigurationDataBase data = Get(name);
			if (data == null)
			{
				throw new ConfigurationException("ConfigurationCollectionClass: Configuration named " + name + " does not exist");
			}
			m_ConfigurationData.Remove(data);
		}

		/// <summary>
		/// Get a ConfigurationDataBase from this collection by its name
		/// </summary>
		public ConfigurationDataBase Get(string name)
		{
			IEnumerator enumerator = m_ConfigurationData.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ConfigurationDataBase data = (ConfigurationDataBase)enumerator.Current;
				// Ordinal, case-sensitive comparison; an entry with a null Name throws
				// NullReferenceException.
				if (data.Name.Equals(name))
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// Obtains an enumerator for all ConfigurationDataBase in this collection
		/// </summary>
		public virtual IEnumerator GetEnumerator()
		{
			return m_ConfigurationData.GetEnumerator();
		}

		public ConfigurationDataBase this[int index]
		{
			set
			{
				m_ConfigurationData[index] = value;
			}
			get
			{
				// Returns null instead of throwing when the slot holds something that is not a
				// ConfigurationDataBase, which the setter or ConfigurationData could put there.
				return m_ConfigurationData[index] as ConfigurationDataBase;
			}

		}

		/// <summary>
		/// get/set for the contained m_ConfigurationData
		/// <para>Do not use this methods, unless you know explicitely, what</para>
		/// <para>you are doing</para>
		/// </summary>
		public ArrayList ConfigurationData
		{
			get
			{
				return m_ConfigurationData;
			}
			set
			{
				// Replaces the whole backing list; a null value makes every other member throw.
				m_ConfigurationData = value;
			}
		}
	}
}
