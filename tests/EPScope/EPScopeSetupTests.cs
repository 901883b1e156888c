using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using Tests.Main;
using Xunit;
using Configuration = global::EPScope.EPScopeConfiguration;

namespace Tests.EPScope
{
    /// <summary>
    /// All tests in this collection share one MainWindow. ByName runs them in name order, so test A
    /// runs before test B on the same window.
    /// </summary>
    [CollectionDefinition("EP setup")]
    public class EPSetupCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>
    /// The EP settings in the program's setup, from the main window: made in the settings menu,
    /// saved and loaded with the setup, converted from an older setup.
    /// </summary>
    [Collection("EP setup")]
    [TestCaseOrderer("Tests.Main.ByName", "Tests")]
    public class EPScopeSetupTests
    {
        /// <summary>
        /// A single directory, unique to each run, is shared by both tests. The constructor runs
        /// for every test, and CreateDirectory does nothing when the directory already exists.
        /// </summary>
        private static readonly string s_Directory = Path.Combine(Path.GetTempPath(), "ep-setup-" + Guid.NewGuid().ToString("N"));
        private readonly MainWindow m_Window;

        public EPScopeSetupTests(MainWindow window)
        {
            m_Window = window;
            Directory.CreateDirectory(s_Directory);
        }

        private Configuration EPConfiguration
        {
            get { return m_Window.Get(() => (Configuration)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("EPScope").GetConfiguration()); }
        }

        private void Settings(decimal preTriggerMilliseconds)
        {
            // The answer is registered before the click that opens the dialog, so that it is ready
            // when the dialog appears.
            m_Window.Answer("Evoked Potentials Configuration", f =>
            {
                MainWindow.Find<NumericUpDown>(f, "Pre-trigger [ms]").Value = preTriggerMilliseconds;
                MainWindow.Find<NumericUpDown>(f, "Frames to average").Value = 30;
                ComboBox level = MainWindow.Find<ComboBox>(f, "Significance level");
                // The items are compared with Equals, so the value must be a decimal like the
                // setting itself. A double 0.05 would match no item.
                level.SelectedItem = 0.05m;
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            m_Window.Click("Evoked Potentials...");
        }

        [Fact]
        public void A_TheEPSettingsAreSavedWithTheSetupAndLoadedAgain()
        {
            string file = Path.Combine(s_Directory, "setup.xml");
            Settings(200);
            // Answers the file dialog that the following menu click opens.
            m_Window.ChooseFile(file);
            m_Window.Click("SaveSetupAsToolStripMenuItem");

            // Changing the setting to 50 after saving proves that loading restores 200, rather
            // than keeping the current value.
            Settings(50);
            Assert.Equal(50u, EPConfiguration.PreTriggerWindowMilliseconds);
            m_Window.ChooseFile(file);
            m_Window.Click("LoadSetupToolStripMenuItem");

            // Checks that every queued answer was used.
            m_Window.AssertAnswered();
            Configuration loaded = EPConfiguration;
            Assert.Equal(200u, loaded.PreTriggerWindowMilliseconds);
            Assert.Equal(30u, loaded.FramesToAverage);
            Assert.Equal(0.05m, loaded.SignificanceLevel);
        }

        [Fact]
        public void B_AnOlderSetupIsConvertedToTheScopesNewFormatOnLoad()
        {
            // version 1.9.1, whose EP scope appearance has file format 1.2
            string old = Path.Combine(s_Directory, "old.xml");
            File.WriteAllText(old,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<ArrayOfConfigurationDataBase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\n" +
                "  <ConfigurationDataBase xsi:type=\"ApplicationConfiguration\"><Name>gRecorder</Name>\n" +
                "    <FileVersion><Major>1</Major><Minor>9</Minor><Build>1</Build><Revision>0</Revision></FileVersion></ConfigurationDataBase>\n" +
                "  <ConfigurationDataBase xsi:type=\"EPScopeConfiguration\"><Name>EPScope</Name><PreTriggerWindowMilliseconds>300</PreTriggerWindowMilliseconds>\n" +
                "    <AppearanceSettings><gSCOPEConfiguration><ProgramConfiguration><FileFormatVersion>1.2</FileFormatVersion></ProgramConfiguration></gSCOPEConfiguration></AppearanceSettings></ConfigurationDataBase>\n" +
                "</ArrayOfConfigurationDataBase>\n");
            // The companion .typeinfo file gives the assembly and class of each entry, in the same
            // order as the setup file.
            File.WriteAllText(old + ".typeinfo",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ArrayOfTypeInfo>" +
                "<TypeInfo><AssemblyName>gRecorder.exe</AssemblyName><ClassName>DAQ.ApplicationConfiguration</ClassName></TypeInfo>" +
                "<TypeInfo><AssemblyName>EPScope.dll</AssemblyName><ClassName>EPScope.EPScopeConfiguration</ClassName></TypeInfo></ArrayOfTypeInfo>\n");
            string converted = Path.Combine(s_Directory, "converted.xml");

            m_Window.ChooseFile(old);
            // Loading an older setup also asks where to save the converted file, and this answers
            // that dialog.
            m_Window.ChooseFile(converted, "Save converted configuration");
            m_Window.Click("LoadSetupToolStripMenuItem");

            m_Window.AssertAnswered();
            Configuration loaded = EPConfiguration;
            Assert.Equal(300u, loaded.PreTriggerWindowMilliseconds);
            // The pre-trigger value is kept, and the appearance file format goes from 1.2 to 1.3.
            Assert.Contains("<FileFormatVersion>1.3</FileFormatVersion>", (string)loaded.AppearanceSettings);
        }
    }
}
