/*
 * Holds a named, described set of feature configurations for one feature component.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace FendaRel
{
	public class GFeatureComponentConfig : ConfigurationDataBase, IDisposable
	{
		public override object Clone()
		{
			// Copies only name and description, so the clone's FeatureConfigs stays null, as in
			// any new instance until the list is assigned; components that look up or add entries
			// need it set.
			GFeatureComponentConfig aresult = new GFeatureComponentConfig();
			aresult.name = this.name;
			aresult.description = this.description;
			return aresult;
		}
		public string name
		{
			get{ return this.m_name;}
			set{ this.m_name = value;}
		}
		public string description
		{
			get{ return this.m_description;}
			set{ this.m_description = value;}
		}
		public virtual List<GFeatureConfig> FeatureConfigs
		{
			get{ return this.m_featureconfigs;}
			set{ this.m_featureconfigs = value;}
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		private string m_name;
		private string m_description;
		private List<GFeatureConfig> m_featureconfigs;
	}
}
