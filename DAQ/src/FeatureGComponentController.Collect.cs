using FendaRel;

namespace DAQ
{
    public partial class FeatureGComponentController
    {
        /// <summary>
        /// Takes every loaded feature component, initializes and activates it.
        /// </summary>
        private static void CollectLoadedFeatureGComponents()
        {
            foreach (GComponent gComponent in m_GComponentConfigurator.GetLoadedComponents())
            {
                GFeatureComponent featureGComponent = gComponent as GFeatureComponent;
                if (featureGComponent != null)
                {
                    m_GComponentConfigurator.InitializeGComponent(featureGComponent.Name);
                    m_GComponentConfigurator.ActivateGComponent(featureGComponent.Name);
                    m_FeatureGComponents.Add(featureGComponent);
                }
            }
        }

        /// <summary>
        /// Each feature component gets its configuration from the loaded settings; one without an
        /// entry keeps its own.
        /// </summary>
        private static void ConfigurationLoadedHandler(ConfigurationCollection configuration)
        {
            foreach (GFeatureComponent featureGComponent in m_FeatureGComponents)
            {
                ConfigurationDataBase featureConfiguration = configuration.Get(featureGComponent.Name);
                if (featureConfiguration != null)
                {
                    featureGComponent.Configure(featureConfiguration);
                }
            }
        }
    }
}
