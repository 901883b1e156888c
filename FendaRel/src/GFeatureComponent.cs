/*
 * Builds features for channels and keeps the feature configurations they share in a
 * GFeatureComponentConfig. CreateFeature falls back to a default configuration and finds a stored
 * feature config by numbered name or by channel. It then either applies that config to the new
 * feature or records the feature's own config as a new entry. RemoveConfiguration drops entries by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace FendaRel
{
	public abstract class GFeatureComponent : GComponent, IDisposable
	{
		public GFeatureComponent()
		{
		}
		private void  add_Disposed()
		{
		}
		public override void Init()
		{
		}
		public override void Configure(ConfigurationDataBase configuration)
		{
			// The as cast yields null for any other configuration type, and CreateFeature then
			// replaces it with the default configuration.
			this.m_Config = (configuration as GFeatureComponentConfig);
			this.OnConfigurationChanged(this);
		}
		public virtual object CreateFeature(int channelNumber, Nullable<int> featureNumber)
		{
			if (this.m_Config == null)
			{
				this.Configure((ConfigurationDataBase)(CreateDefaultConfiguration()));
			}
			GFeature aResult = this.ProduceFeature();
			GFeatureConfig aconfig;
			if ((featureNumber.HasValue))
			{
				aconfig = (this.GetConfigurationByFeatureNumber(featureNumber.Value));
			}
			else
			{
				aconfig = (this.GetConfigurationByChannel(channelNumber));
			}
			if( aconfig != null)
			{
				aResult.Configure(aconfig);
			}
			// Runs after Configure, so when a stored config was found its channel is overwritten
			// with channelNumber; a config found by feature number is thereby moved to the new
			// channel.
			aResult.ChannelToObserve(channelNumber);
			if (aconfig == null)
			{	// new aconfig
				GFeatureConfig newc = aResult.GetConfiguration();
				if ((featureNumber.HasValue))
				{
					newc.name = GFeatureConfig.MakeConfigurationName(featureNumber.Value,this.Name);
				}
				// Adds the feature's own config object, so later lookups for the same name or
				// channel return this entry.
				this.SetConfiguration(aResult.GetConfiguration());
			}
			m_Features.Add(aResult);
			return aResult;
		}
        public virtual void RemoveConfiguration(string configName)
        {
            // Removes only the first entry whose name matches; with no match or an empty list
            // nothing changes.
            int apos = 0;
            if(apos < m_Config.FeatureConfigs.Count)
            {
                do{
                    if(m_Config.FeatureConfigs[apos].name == configName)
                    {
                        break;
                    }
                    apos++;
                }while(apos < m_Config.FeatureConfigs.Count);
                if(apos < m_Config.FeatureConfigs.Count)
                {
                    m_Config.FeatureConfigs.RemoveAt(apos);
                }
            }
        }
		public override ConfigurationDataBase GetConfiguration()
		{
			return this.m_Config;
		}
		private GFeatureConfig GetConfigurationByChannel(int channelNumber)
		{
			GFeatureConfig result = null;
			// The loop does not stop at a match, so when several entries watch the same channel
			// the last one wins.
			foreach(GFeatureConfig afc in this.m_Config.FeatureConfigs)
			{
				if(afc.ChannelToObserve == channelNumber)
				{
					result = afc;
				}
			}
			return result;
		}
		private GFeatureConfig GetConfigurationByFeatureNumber(int featureNumber)
		{
			GFeatureConfig result = null;
			//feature-name = Number + " " + name;
			String comparename = GFeatureConfig.MakeConfigurationName(featureNumber, this.Name);
			foreach(GFeatureConfig afc in this.m_Config.FeatureConfigs)
			{
				if(afc.name == comparename)
				{
					result = afc;
				}
			}
			return result;
		}
		private void SetConfiguration(GFeatureConfig config)
		{
			this.m_Config.FeatureConfigs.Add(config);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.add_Disposed();
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		public abstract GFeatureComponentConfig CreateDefaultConfiguration();
		public abstract GFeature ProduceFeature();
		protected readonly List<object> m_Features = new List<object>();
		protected GFeatureComponentConfig m_Config;
	}
}
