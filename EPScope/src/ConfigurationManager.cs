/*
 * Holds the settings for one acquisition component: the task description, device capabilities and
 * device description passed together to Configure, plus an EPScopeConfiguration. The three
 * descriptions are shared by reference with callers and with copies of the manager. The
 * EPScopeConfiguration is cloned on every set, get and copy, so each caller works on its own
 * instance.
 */
using FendaRel;

namespace EPScope
{
	internal class ConfigurationManager
	{
		#region Public Fields

		public AcquisitionTaskDescription AcquisitionTaskDescription { get { return _acquisitionTaskDescription; } }
		/// <summary>
		/// Returns a clone, so a caller's edits take effect only once they are passed back through
		/// Configure.
		/// </summary>
		public EPScopeConfiguration EPScopeConfiguration { get { return (EPScopeConfiguration)_epScopeConfiguration.Clone(); } }

		#endregion

		#region Private Fields

		private AcquisitionTaskDescription _acquisitionTaskDescription;
		private DAQDeviceCapabilities _deviceCapabilities;
		private DAQDeviceDescription _deviceDescription;
		private EPScopeConfiguration _epScopeConfiguration;

		#endregion

		public ConfigurationManager()
		{
			_acquisitionTaskDescription = null;
			_deviceCapabilities = null;
			_deviceDescription = null;
			_epScopeConfiguration = null;
		}

		public ConfigurationManager(ConfigurationManager configurationManager)
		{
			_acquisitionTaskDescription = configurationManager._acquisitionTaskDescription;
			_deviceCapabilities = configurationManager._deviceCapabilities;
			_deviceDescription = configurationManager._deviceDescription;
			// The descriptions are shared with the source manager; the configuration is cloned so
			// the two managers can change it independently.
			_epScopeConfiguration = (configurationManager._epScopeConfiguration != null) ? (EPScopeConfiguration)configurationManager._epScopeConfiguration.Clone() : null;
		}			

		public void CreateDefaultEPScopeConfiguration(string componentName)
		{
			_epScopeConfiguration = new EPScopeConfiguration();
			_epScopeConfiguration.Name = componentName;
			_epScopeConfiguration.AppearanceSettings = string.Empty;
		}			

		public void Configure(AcquisitionTaskDescription acquisitionTaskDescription, DAQDeviceCapabilities deviceCapabilities, DAQDeviceDescription deviceDescription)
		{
			_acquisitionTaskDescription = acquisitionTaskDescription;
			_deviceCapabilities = deviceCapabilities;
			_deviceDescription = deviceDescription;
		}

		public void Configure(EPScopeConfiguration epScopeConfiguration)
		{
			_epScopeConfiguration = (EPScopeConfiguration)epScopeConfiguration.Clone();
		}
	}
}
