/*
 * Holds a scope's saved settings: a name, appearance settings kept as an XmlString, and a channel
 * count. Clone builds a new instance and copies every value into it through From. Just before the
 * appearance settings are serialized, a handler calls From on them with the appearance settings of
 * the live component registered under this configuration's Name.
 */
using System;
using ConfigurationFileConverter;
using FendaRel;

namespace RawDataScope {
    [Serializable]
    public class RawDataScopeConfiguration : ConfigurationDataBase {
        #region [ Fields ]

        private XmlString _appearanceSettings;

        #endregion

        #region [ Properties ]

		public XmlString AppearanceSettings {
			get {
				return _appearanceSettings;
			}

			// Detaching from the old instance before attaching to the new one keeps exactly one
			// subscription, even when the same XmlString is assigned again.
			set {
				if (_appearanceSettings != null) {
					_appearanceSettings.Serializing -= AppearanceSettings_Serializing;
				}

				_appearanceSettings = value;

				if (value != null) {
					value.Serializing += AppearanceSettings_Serializing;
				}
			}
        }

        #region [ Properties - Not Serialized ]

        public uint ChannelCount { get; set; }

        #endregion

        #endregion

        #region [ Methods ]

        public override object Clone() {
            RawDataScopeConfiguration configuration = new RawDataScopeConfiguration();
            configuration.From(this);
            return configuration;
        }

        public void From(RawDataScopeConfiguration configuration) {
            if (configuration == null) {
                throw new ArgumentNullException(nameof(configuration));
            }

			// Copies Name and AppearanceSettings as clones rather than shared references, and a
			// null source value stays null. Assigning through the property hooks the Serializing
			// handler onto the copy's own XmlString.
			Name = configuration.Name != null ? (string)configuration.Name.Clone() : null;
			AppearanceSettings = configuration.AppearanceSettings != null ? (XmlString)configuration.AppearanceSettings.Clone() :	null;
			ChannelCount = configuration.ChannelCount;
        }

        #region [ Methods - Internal ]

        private void AppearanceSettings_Serializing(object sender, EventArgs e) {
            // Skips events from an XmlString that is no longer the current AppearanceSettings.
            if(sender != AppearanceSettings) {
                return;
            }

            try {
                // If no component under Name is a RawDataScopeComponent, the settings stay as they
                // are.
                RawDataScopeComponent rawDataScopeComponent = GComponentConfigurator.GetInstance(string.Empty).GetGComponent(Name) as RawDataScopeComponent;
                if(rawDataScopeComponent != null) {
                    ((XmlString)sender).From(((RawDataScopeConfiguration)rawDataScopeComponent.GetConfiguration()).AppearanceSettings);
                }
            } catch {
                // Any failure during the lookup or copy is logged and swallowed, so serialization
                // proceeds with the existing settings.
                Logger.GetInstance().LogMessage($"{Name}: Could not update configuration (an error occurred while fetching designated component from component configurator).");
            }
        }

        #endregion

        #endregion
    }
}
