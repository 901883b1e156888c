/*
 * Holds GComponents by name in a HybridDictionary. Add throws on a duplicate or null key, Get
 * returns null for a missing name, and GetAll copies the values into a new list on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FendaRel
{
	/// <summary>
	/// Summary description for GComponentRepository.
	/// </summary>
	public class GComponentRepository
	{
		private HybridDictionary		m_GComponentDictionary;

		public GComponentRepository()
		{
			this.m_GComponentDictionary				= new HybridDictionary();
		}


		public void Add(String key, GComponent component)
		{
            this.m_GComponentDictionary.Add(key, component);
		}

		public GComponent Get(String key)
		{
            if (this.m_GComponentDictionary.Contains(key))
                return this.m_GComponentDictionary[key] as GComponent;
            else
                return null;
		}

		/// <summary>
		/// The list's order follows dictionary enumeration, not insertion order.
		/// </summary>
		public List<GComponent> GetAll()
		{
            List<GComponent>	components					= new List<GComponent>();

            foreach (Object value in this.m_GComponentDictionary.Values)
            {
                GComponent gc                               = value as GComponent;
                components.Add(gc);
            }

            return components;
		}
	}
}
