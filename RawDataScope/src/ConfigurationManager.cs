using FendaRel;
using System;

namespace RawDataScope
{
    /// <summary>
    /// Encapsulates the raw data scope configuration. This class is used by the configuration store to 
    /// store and and retrieve the raw data scope configuration from the configuration file.
    /// </summary>
    internal class ConfigurationManager
    {
        #region Members

        /// <summary>
        /// Owned copy: the setter and the copy constructor clone the configuration, so outside
        /// changes never alias it. The getter hands out the stored instance itself.
        /// </summary>
        RawDataScopeConfiguration _configuration = null;

        #endregion
        #region Properties

        /// <summary>
        /// Gets/Sets the stored configuration of the <see cref="TargetComponent"/>.
        /// </summary>
        public RawDataScopeConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                // Storing a clone means later edits to the caller's object do not reach the stored
                // configuration.
                _configuration = value != null ? (RawDataScopeConfiguration)value.Clone() : null;
            }
        }

        /// <summary>
        /// Gets/Sets the raw data scope to be managed by this instance.
        /// </summary>
        public RawDataScopeComponent TargetComponent { get; set; }

        /// <summary>
        /// Gets the raw data viewer form corresponding to the specified <see cref="TargetComponent"/>.
        /// </summary>
        public RawDataScopeForm TargetForm
        {
            get
            {
                if (TargetComponent == null)
                {
                    return null;
                }
                return TargetComponent.RawDataScopeForm;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationManager"/> class.
        /// </summary>
        public ConfigurationManager()
        {
            _configuration = null;
            TargetComponent = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationManager"/> class.
        /// </summary>
        /// <param name="configurationManager">Instance to be copied.</param>
        public ConfigurationManager(ConfigurationManager configurationManager)
        {
            _configuration = configurationManager._configuration != null ? (RawDataScopeConfiguration)configurationManager._configuration.Clone() : null;
            // The configuration is cloned but the target component is shared by reference between
            // both managers.
            TargetComponent = configurationManager.TargetComponent;
        }

        /// <summary>
        /// Creates a default configuration.
        /// </summary>
        public void CreateDefaultConfiguration()
        {
            if (TargetComponent == null)
            {
                throw new InvalidOperationException(@"No target component set.");
            }    

            // The default has empty appearance settings and zero channels, and is named after the
            // target component.
            _configuration = new RawDataScopeConfiguration();
            _configuration.Name = TargetComponent.Name;
            _configuration.AppearanceSettings = string.Empty;
            _configuration.ChannelCount = 0;
        }

        /// <summary>
        /// Retrieves the current configuration from the raw data scope instance to be managed by this instance.
        /// </summary>
        public void RetrieveConfiguration()
        {
            // Without a stored configuration a default one is made first, which throws when no
            // target component is set.
            if (_configuration == null)
            {
                CreateDefaultConfiguration();
            }

            uint channelCount;
            // TargetForm is null when no component is set, but the default creation above has
            // already thrown in that case.
            _configuration.AppearanceSettings = TargetForm.GetAppearanceConfiguration(out channelCount);
            _configuration.ChannelCount = channelCount;
        }

        /// <summary>
        /// Applies the currently stored configuration to the raw data scope instance to be managed by this instance.
        /// </summary>
        public void ApplyConfiguration()
        {
            if (TargetComponent == null)
            {
                throw new InvalidOperationException(@"Target component not set.");
            }

            if (_configuration == null)
            {
                throw new InvalidOperationException(@"Configuration not initialized.");
            }

            TimeSpan displayedTimeRange;
            uint channels;

            // backup current view settings
            displayedTimeRange = TargetForm.DisplayedTimeRange;
            // The displayed range and channel count are saved before the stored appearance is
            // applied, so applying a configuration never changes what the user is currently
            // viewing.
            channels = TargetForm.DisplayedChannels;

            // Any failure while applying appearance settings is ignored, and the view settings
            // below are still restored.
            try
            {
                // configure the target form
                TargetForm.SetAppearanceConfiguration(_configuration.AppearanceSettings, _configuration.ChannelCount);
            }
            catch
            {
            }
            finally
            {
                // restore view settings
                TargetForm.DisplayedTimeRange = displayedTimeRange;
                // Restoring happens in finally, so the view is put back even if applying the
                // appearance failed.
                TargetForm.DisplayedChannels = channels;

                // synchronize the component's time scale with the form's absolute time setting
                TargetComponent.SetTimeScaleAbsolute(TargetForm.ShowAbsoluteTime);

                // IMPORTANT: The states of data cropping is defined by the DaqViewerConfiguration, but controlled via RawDataScopeToolStripProvider, 
                //            therefore that states has to be synchronized.
                RawDataScopeToolStripProvider rawDataScoperToolStripProvider = TargetComponent.GetToolStripProvider();
                // Without a tool strip provider the crop state is not synchronized.
                if (rawDataScoperToolStripProvider != null)
                {
                    rawDataScoperToolStripProvider.CropSignals = TargetForm.CropSignals;
                }
            }
        }
    }
}
