using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using Xunit;

namespace Tests.Main
{
    /// <summary>
    /// The start as a user makes it: without a licence, and with the command line options.
    /// </summary>
    [Collection("Start")]
    public class StartTests
    {
        [Fact]
        public void WithoutLicenceTheProgramSaysSoOnceAndEnds()
        {
            var messages = new System.Collections.Generic.List<string>();
            Exception failure = null;
            // WinForms needs a single-threaded apartment thread, set below before Start.
            var thread = new Thread(() =>
            {
                // The timer runs on the program's own thread, so it ticks inside the modal box's
                // message loop. It closes each box with OK and records its text.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                    // Only boxes not yet closing are recorded, so no box is counted twice.
                    if (box != null && box.DialogResult == DialogResult.None)
                    {
                        messages.Add(box.Text + ": " + MainWindow.DialogText(box));
                        box.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                try
                {
                    // Runs the program's entry point with no arguments. The call returns only when
                    // the program ends.
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                catch (Exception e)
                {
                    failure = e;
                }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // A thread still alive after 60 s means the program hung.
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the program did not end");
            Assert.Null(failure);
            Assert.Equal(new[] { "Error: No valid licence was found (the dongle is missing or does not allow this program). The program ends." }, messages);
            Assert.Null(SplashScreen.SplashScreenForm);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is MainForm);
        }

        [Fact]
        public void BackslashDStartsWithTheConfigurationOfTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "main-tests-" + Guid.NewGuid().ToString("N") + ".xml");
            var configuration = new ConfigurationCollection();
            // The current FileVersion means loading the file asks for no conversion.
            configuration.Add(new ApplicationConfiguration { Name = "gRecorder", XAxisScaling = 4, ZoomValue = 100, FileVersion = ApplicationConfigurator.ConfigurationFileVersion });
            ConfigurationStore.SaveConfiguration(file, configuration);

            using (MainWindow window = MainWindow.Start("\\d", file))
            {
                Assert.Empty(window.StartMessages);
                Assert.Equal(4f, window.Get(() => ApplicationConfigurator.Configuration.XAxisScaling));
            }
        }

        [Fact]
        public void BackslashDWithAnOlderFileWhoseConversionIsCancelledStartsWithTheLastConfiguration()
        {
            string file = Path.Combine(Path.GetTempPath(), "main-tests-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<ArrayOfConfigurationDataBase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><ConfigurationDataBase xsi:type=\"ApplicationConfiguration\">" +
                "<Name>gRecorder</Name><XAxisScaling>6</XAxisScaling><FileVersion><Major>1</Major><Minor>9</Minor><Build>0</Build><Revision>0</Revision></FileVersion>" +
                "</ConfigurationDataBase></ArrayOfConfigurationDataBase>");
            File.WriteAllText(file + ConfigurationStore.TypeInfoFileNameSuffix,
                "<ArrayOfTypeInfo><TypeInfo><AssemblyName>gRecorder.exe</AssemblyName><ClassName>DAQ.ApplicationConfiguration</ClassName></TypeInfo></ArrayOfTypeInfo>");
            // a new process has no configuration yet
            typeof(ApplicationConfigurator).GetField("m_Configuration", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);

            // Answering the save dialog with null cancels the conversion.
            using (MainWindow window = MainWindow.Start(w => w.ChooseFile(null, "Save converted configuration"), "\\d", file))
            {
                window.AssertAnswered();
                // no user settings yet: the factory settings
                Assert.Equal(10f, window.Get(() => ApplicationConfigurator.Configuration.XAxisScaling));
            }
        }

        [Fact]
        public void BackslashQuestionMarkShowsTheUsageAndStartsWithTheLastConfiguration()
        {
            using (MainWindow window = MainWindow.Start("\\?"))
            {
                string usage = window.StartMessages.Single();
                Assert.StartsWith("Info: Usage: gRecorder [\\d <configuration file>] [\\?]", usage);
                // no user settings yet: the factory settings
                Assert.Equal(10f, window.Get(() => ApplicationConfigurator.Configuration.XAxisScaling));
            }
        }
    }
}
