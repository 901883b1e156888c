using System;
using System.IO;
using FendaRel;

namespace Tests.Framework
{
    /// <summary>
    /// A small component created by the configurator from a description file.
    /// </summary>
    public class TestComponent : GComponent
    {
        public int InitCount;
        /// <summary>
        /// Exposes the protected field so the test can check that the configurator set it.
        /// </summary>
        public GComponentConfigurator Configurator => m_GComponentConfigurator;

        public override void Init() { InitCount++; }
        public override void Configure(ConfigurationDataBase configuration) { }
        public override ConfigurationDataBase GetConfiguration() { return null; }
    }

    [Serializable]
    public class TestConfiguration : ConfigurationDataBase
    {
        public int Value { get; set; }
        /// <summary>
        /// Copies every property by hand. A property added to this class must be added here too, or
        /// clones lose it.
        /// </summary>
        public override object Clone() { return new TestConfiguration { Name = Name, Value = Value }; }
    }

    internal static class TestFiles
    {
        /// <summary>
        /// A fresh file path in a folder of its own.
        /// </summary>
        public static string NewPath(string fileName)
        {
            // Every call gets its own folder, so neither the file nor its .typeinfo companion can
            // clash with another test's.
            string directory = Path.Combine(Path.GetTempPath(), "fw-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return Path.Combine(directory, fileName);
        }

        /// <summary>
        /// A GComponentDescription.xml (with .typeinfo) naming TestComponent.
        /// </summary>
        public static string DescriptionFile(string componentName)
        {
            string file = NewPath("GComponentDescription.xml");
            ConfigurationCollection descriptions = new ConfigurationCollection();
            descriptions.Add(new GComponentDescription
            {
                Name = componentName,
                AssemblyName = "Tests.dll",
                ClassName = typeof(TestComponent).FullName,
                NiceName = "Test component",
                Classification = GComponentClassification.DataConnector,
            });
            ConfigurationStore.SaveConfiguration(file, descriptions);
            return file;
        }
    }
}
