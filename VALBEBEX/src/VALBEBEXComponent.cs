using System.Collections.Generic;
using FendaRel;

namespace VALBEBEX
{
    /// <summary>
    /// Creates the compressed spectral array features.
    /// </summary>
    public class VALBEBEXComponent : GFeatureComponent
    {
        public override GFeature ProduceFeature()
        {
            VALBEBEX feature = new VALBEBEX(this);
            feature.FeatureComponent = this;
            return feature;
        }

        public override GFeatureComponentConfig CreateDefaultConfiguration()
        {
            GFeatureComponentConfig componentConfig = new GFeatureComponentConfig();
            // An empty list rather than null.
            componentConfig.FeatureConfigs = new List<GFeatureConfig>();
            // Name and name are separate members and take different values.
            componentConfig.Name = "VALBEBEXComponent";
            componentConfig.description = "CSA - Compressed Spectral Array";
            componentConfig.name = "CSA";
            return componentConfig;
        }
    }
}
