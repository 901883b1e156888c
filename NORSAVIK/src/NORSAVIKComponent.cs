/*
 * Acts as the factory for the CFM feature. Each ProduceFeature call builds a new NORSAVIK feature,
 * passes this component to its constructor and also sets it as the feature's FeatureComponent.
 * CreateDefaultConfiguration returns a new config named NORSAVIKComponent, with display name CFM
 * and an empty, non-null feature config list.
 */
using System.Collections.Generic;

using FendaRel;

namespace NORSAVIK
{
    public class NORSAVIKComponent : GFeatureComponent
    {
        #region Constructor and destructor

   public NORSAVIKComponent ()
            {
        }
        #endregion
        
        #region Implementation - virtual methods - Overridable
        public override GFeature ProduceFeature()
        {
            NORSAVIK feature = new NORSAVIK(this);
            feature.FeatureComponent = this;
            return feature;
        }

        public override GFeatureComponentConfig CreateDefaultConfiguration()
        {
            GFeatureComponentConfig componentConfig = new GFeatureComponentConfig();
            componentConfig.FeatureConfigs = new List<GFeatureConfig>();
            componentConfig.Name = "NORSAVIKComponent";
            componentConfig.description = "CFM - Cerebral Function Monitor";
            componentConfig.name = "CFM";
        
            return componentConfig;
        }
        #endregion
    }
}
