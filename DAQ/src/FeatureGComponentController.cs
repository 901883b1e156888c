/*
 * Static setup for feature G components. Init creates an empty component list, stores the G
 * component configurator and the message resource controller taken from ApplicationConfigurator,
 * subscribes ConfigurationLoadedHandler to configuration reloads, and then collects the components
 * that are already loaded.
 */
using System.Collections.Generic;
using FendaRel;
using System.Windows.Forms;

namespace DAQ
{
    public partial class FeatureGComponentController
    {
        private static GComponentConfigurator m_GComponentConfigurator = null;
        private static List<GFeatureComponent> m_FeatureGComponents = null;
        private static ResourceController m_ResourceController = null;

        public FeatureGComponentController()
        {
        }

        public static void Init()
        {	
            // The list is created here, before CollectLoadedFeatureGComponents runs at the end of
            // Init, so it already exists when that call starts.
            m_FeatureGComponents = new List<GFeatureComponent>();
            m_GComponentConfigurator = ApplicationConfigurator.GetGComponentConfigurator();
            m_ResourceController = ApplicationConfigurator.GetMessageResourceController();

            // Subscribe to the notification for a reconfiguration.
            ApplicationConfigurator.OnConfigurationLoaded += new ConfigurationLoaded(ConfigurationLoadedHandler);

            CollectLoadedFeatureGComponents();
        }
    }
}
