using System.Collections.Generic;
using System.IO;
using ConfigurationFileConverter;
using FendaRel;
using Xunit;
using Version = FendaRel.Version;

namespace Tests.Framework
{
    /// <summary>
    /// Shares a collection with the other tests of the converter and controller singletons so they
    /// never run in parallel.
    /// </summary>
    [Collection("Framework singletons")]
    public class ConfigurationFileConverterTests
    {
        /// <summary>
        /// Converts a file marked "old" that it has not converted yet: appends "stepN" (N = its
        /// target's minor) to the marker and to the log.
        /// </summary>
        private class StepConverter : IConfigurationFileConverter
        {
            public readonly int Target;
            public readonly List<string> Log;
            public StepConverter(int target, List<string> log) { Target = target; Log = log; }

            public Version SourceVersion => null;
            public Version TargetVersion => new Version(1, Target, 0, 0);
            public string SourceFileExtension => "xml";
            public string TargetFileExtension => "xml";

            public bool ConversionNecessary(string sourceFilePath, Version currentVersion)
            {
                string text = File.ReadAllText(sourceFilePath);
                // A file converts only while marked old and not yet stamped by this step, so each
                // step runs at most once.
                return text.Contains("<Marker>old") && !text.Contains("step" + Target);
            }

            public void Convert(string sourceFilePath, string targetFilePath)
            {
                Log.Add("step" + Target);
                File.WriteAllText(targetFilePath, File.ReadAllText(sourceFilePath).Replace("</Marker>", "step" + Target + "</Marker>"));
                // The type-info companion is copied so the converted file keeps it next to itself.
                File.Copy(sourceFilePath + ConfigurationStore.TypeInfoFileNameSuffix, targetFilePath + ConfigurationStore.TypeInfoFileNameSuffix);
            }
        }

        // A settings file of the current version (1.10.1.0), so that the converters of other
        // parts leave it alone.
        private static string WriteFile(string marker)
        {
            string file = TestFiles.NewPath("settings.xml");
            File.WriteAllText(file, "<ArrayOfConfigurationDataBase xmlns:xsi=\"" + ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace + "\">"
                + "<ConfigurationDataBase xsi:type=\"ApplicationConfiguration\"><FileVersion><Major>1</Major><Minor>10</Minor><Build>1</Build><Revision>0</Revision></FileVersion></ConfigurationDataBase>"
                + "<Marker>" + marker + "</Marker></ArrayOfConfigurationDataBase>");
            // Every settings file needs its type-info companion with the same name plus the
            // suffix.
            File.WriteAllText(file + ConfigurationStore.TypeInfoFileNameSuffix, "<ArrayOfTypeInfo />");
            return file;
        }

        [Fact]
        public void AnOlderFileIsConvertedByTheRegisteredConvertersInTargetOrder()
        {
            var log = new List<string>();
            var converter = ConfigurationFileConverter.ConfigurationFileConverter.GetInstance();
            // Registered with 52 first, yet the log below must show 51 first, because steps run in
            // target order.
            converter.AddConverter(new StepConverter(52, log));
            converter.AddConverter(new StepConverter(51, log));
            string file = WriteFile("old");

            string result = converter.ConvertIfNecessary(file, new Version(1, 52, 0, 0), true);

            // Converting in place returns the path that was passed in.
            Assert.Equal(file, result);
            Assert.Equal(new[] { "step51", "step52" }, log);
            Assert.Contains("<Marker>oldstep51step52</Marker>", File.ReadAllText(file));
        }

        [Fact]
        public void ACurrentFileIsLoadedAsItIs()
        {
            var log = new List<string>();
            var converter = ConfigurationFileConverter.ConfigurationFileConverter.GetInstance();
            // Converters added by other tests stay on the singleton but leave a "current" marker
            // alone. Only this test's log is checked.
            converter.AddConverter(new StepConverter(53, log));
            string file = WriteFile("current");

            string result = converter.ConvertIfNecessary(file, new Version(1, 53, 0, 0), false);

            Assert.Equal(file, result);
            Assert.Empty(log);
        }
    }
}
