using System.Collections.Generic;
using System.Reflection;
using FendaRel;

namespace Tests.Framework
{
    /// <summary>
    /// Starts behind the licence check: the FeatureTest stand-in refuses every
    /// component, so GComponentConfigurator.LoadGComponents loads nothing. This helper does for a
    /// description file what LoadGComponents does after the FeatureTest line, through the real
    /// configurator: create, name, describe, state, SetGComponentConfigurator, add to the
    /// repository, raise OnGComponentLoaded.
    /// </summary>
    public static class BehindLicence
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A fresh configurator (the singleton is dropped) with the descriptions of the file
        /// loaded, and the components not yet.
        /// </summary>
        public static GComponentConfigurator Open(string descriptionFile)
        {
            typeof(GComponentConfigurator).GetField("m_Instance", Any).SetValue(null, null);
            return GComponentConfigurator.GetInstance(descriptionFile);
        }

        /// <summary>
        /// Open, then LoadGComponents.
        /// </summary>
        public static GComponentConfigurator Load(string descriptionFile)
        {
            GComponentConfigurator configurator = Open(descriptionFile);
            LoadGComponents(configurator);
            return configurator;
        }

        /// <summary>
        /// Load for a description file of its own that holds the descriptions.
        /// </summary>
        public static GComponentConfigurator Load(params GComponentDescription[] descriptions)
        {
            string file = TestFiles.NewPath("GComponentDescription.xml");
            var collection = new ConfigurationCollection();
            foreach (GComponentDescription description in descriptions)
                collection.Add(description);
            ConfigurationStore.SaveConfiguration(file, collection);
            return Load(file);
        }

        /// <summary>
        /// What configurator.LoadGComponents() does for a component the licence allows.
        /// </summary>
        public static void LoadGComponents(GComponentConfigurator configurator)
        {
            var descriptions = (ConfigurationCollection)Get(configurator, "m_GComponentDescriptions");
            var repository = (GComponentRepository)Get(configurator, "m_GComponentRepository");
            foreach (GComponentDescription description in descriptions)
            {
                GComponent gComponent = GComponentFactory.GetInstance().CreateByName(description.AssemblyName, description.ClassName);
                typeof(GComponent).GetProperty("Name").SetValue(gComponent, description.Name);
                typeof(GComponent).GetProperty("Description").SetValue(gComponent, description);
                typeof(GComponent).GetProperty("State").SetValue(gComponent, GComponentState.LOADED);
                typeof(GComponent).GetMethod("SetGComponentConfigurator", Any).Invoke(gComponent, new object[] { configurator });
                repository.Add(description.Name, gComponent);
                var loaded = (GComponentStateChangedHandler)Get(configurator, "OnGComponentLoaded");
                if (loaded != null)
                    loaded(gComponent);
            }
        }

        /// <summary>
        /// The description of a component without menu entries, named as it is nicely.
        /// </summary>
        public static GComponentDescription Description(string name, string assembly, string className, GComponentClassification classification)
        {
            return new GComponentDescription { Name = name, AssemblyName = assembly, ClassName = className, NiceName = name, Classification = classification, MenuDescriptionList = new List<MenuDescription>() };
        }

        /// <summary>
        /// Viewers of earlier tests stay subscribed to the framework's static buffer event and the
        /// signal controller; both are dropped.
        /// </summary>
        public static void ForgetEarlierViewers()
        {
            typeof(DataBufferController).GetField("OnNewDataBufferReady", Any).SetValue(null, null);
            typeof(AsynchronSignalController).GetField("m_Instance", Any).SetValue(null, null);
        }

        private static object Get(GComponentConfigurator configurator, string field)
        {
            return typeof(GComponentConfigurator).GetField(field, Any).GetValue(configurator);
        }
    }
}
