using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FendaRel;
using Xunit;

namespace Tests.Framework
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. These tests share the framework
    /// singletons and the log file.
    /// </summary>
    [Collection("Framework singletons")]
    public class GComponentConfiguratorTests
    {
        [Fact]
        public void WithoutLicenceNothingIsLoadedAndTheLogSaysWhy()
        {
            // The name is unique so that the log line found below comes from this run and not from
            // an earlier one in the same log.
            string name = "Refused" + Guid.NewGuid().ToString("N");
            GComponentConfigurator configurator = BehindLicence.Open(TestFiles.DescriptionFile(name));
            int loaded = 0;
            configurator.OnGComponentLoaded += c => loaded++;

            configurator.LoadGComponents();

            Assert.Empty(configurator.GetLoadedComponents());
            Assert.Equal(0, loaded);
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Logger.LogFilename);
            // The logger may still have the file open for writing. Opening it with
            // FileShare.ReadWrite avoids a sharing violation.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains("Did not load GComponent named : " + name + " because Dongle does not support this Feature", reader.ReadToEnd());
        }

        [Fact]
        public void BehindLicenceComponentsAreCreatedInitializedAndActivated()
        {
            GComponentConfigurator configurator = BehindLicence.Open(TestFiles.DescriptionFile("Test"));
            var loaded = new List<GComponent>();
            configurator.OnGComponentLoaded += c => loaded.Add(c);
            BehindLicence.LoadGComponents(configurator);

            configurator.InitializeGComponent("Test");
            configurator.ActivateGComponent("Test");

            TestComponent component = Assert.IsType<TestComponent>(configurator.GetGComponent("Test"));
            // The event fired exactly once, and for the component that the configurator holds.
            Assert.Equal(new GComponent[] { component }, loaded);
            Assert.Equal(1, component.InitCount);
            Assert.Equal(GComponentState.ACTIVATED, component.State);
            Assert.Same(component, configurator.GetGComponentsByClassification(GComponentClassification.DataConnector).Single());
            Assert.Same(configurator, component.Configurator);
        }

        [Fact]
        public void ActivatingAComponentThatIsOnlyLoadedIsRefused()
        {
            // The component is only loaded here, never initialized.
            GComponentConfigurator configurator = BehindLicence.Load(TestFiles.DescriptionFile("Test"));

            Assert.Throws<ConfigurationException>(() => configurator.ActivateGComponent("Test"));
            // The refused activation leaves the state unchanged.
            Assert.Equal(GComponentState.LOADED, configurator.GetGComponentState("Test"));
        }

        [Fact]
        public void ACollectionIsSavedAndLoadedBackWithItsTypeInfo()
        {
            string file = TestFiles.NewPath("settings.xml");
            var description = new GComponentDescription
            {
                Name = "Io", AssemblyName = "a.dll", ClassName = "A.B", NiceName = "IO",
                Classification = GComponentClassification.IoGComponent,
                MenuDescriptionList = new List<MenuDescription> { new MenuDescription { Name = "Recording...", SuperMenuName = "FileMenu", Position = 1, FormAssemblyName = "a.dll", FormClassName = "A.F" } },
            };
            var collection = new ConfigurationCollection();
            collection.Add(description);
            collection.Add(new TestConfiguration { Name = "Test", Value = 42 });

            ConfigurationStore.SaveConfiguration(file, collection);
            ConfigurationCollection loaded = ConfigurationStore.LoadConfiguration(file);

            // The type info file names the assembly of TestConfiguration, from which the custom
            // type is loaded back.
            Assert.Contains("<AssemblyName>Tests.dll</AssemblyName>", File.ReadAllText(file + ConfigurationStore.TypeInfoFileNameSuffix));
            Assert.Equal(42, Assert.IsType<TestConfiguration>(loaded.Get("Test")).Value);
            var io = Assert.IsType<GComponentDescription>(loaded.Get("Io"));
            Assert.Equal(GComponentClassification.IoGComponent, io.Classification);
            // The clone carries the menu list along.
            var clone = (GComponentDescription)io.Clone();
            Assert.Equal("Recording...", clone.MenuDescriptionList.Single().Name);
        }
    }
}
