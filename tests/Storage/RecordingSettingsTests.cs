using System.IO;
using System.Threading;
using System.Windows.Forms;
using FendaRel;
using IoHdf5GComponent;
using Xunit;

namespace Tests.Storage
{
    public class RecordingSettingsTests : Storage
    {
        /// <summary>
        /// Init comes before Show. The dialog is returned only after its Shown event, with up to 5
        /// s of pumping.
        /// </summary>
        private static IoConfigurationDialog ShowDialog(IoGComponent io)
        {
            var dialog = new IoConfigurationDialog { TargetGComponent = io };
            bool shown = false;
            dialog.Shown += (sender, e) => shown = true;
            dialog.Init();
            dialog.Show();
            Assert.True(PumpUntil(() => shown));
            return dialog;
        }

        [Fact]
        public void DialogSettingsNameTheFileAndTheTimeLimitStopsTheRecording()
        {
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent();
            IoConfigurationDialog dialog = ShowDialog(io);
            // The fields are reached by their private names, so renaming a control breaks these
            // tests.
            Field<TextBox>(dialog, "m_DefaultPath").Text = Dir;
            Field<TextBox>(dialog, "m_Filename").Text = "Subject_";
            Field<CheckBox>(dialog, "m_EnableMaxTime").Checked = true;
            Field<NumericUpDown>(dialog, "m_Hours").Value = 0;
            Field<NumericUpDown>(dialog, "m_Minutes").Value = 1;
            Field<TextBox>(dialog, "m_FirstName").Text = "Carla";
            Field<TextBox>(dialog, "m_LastName").Text = "Dorn";
            Field<TextBox>(dialog, "m_Session").Text = "Session 1";
            // OK applies the settings to io, the dialog's TargetGComponent.
            Field<Button>(dialog, "m_OkButton").PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);

            // one minute at 10 Hz is 600 samples
            DataBuffer buffer = LiveBuffer(10);
            string file = null;
            io.OnNewRecordingFile += name => file = name;
            var stopped = new ManualResetEventSlim();
            GIoTrigger trigger = GIoTrigger.GComponentCommand;
            io.OnStopRecording += (reason, detail) => { trigger = reason; stopped.Set(); };
            io.StartRecordingHandler();
            // 25 samples every 30 ms. The 600-sample limit is reached after 24 blocks, and the
            // 2000 cap bounds the loop if the stop never comes.
            for (long sample = 1; !stopped.IsSet && sample < 2000; sample += 25)
            {
                Feed(buffer, sample, 25);
                Thread.Sleep(30);
            }
            io.Dispose();

            Assert.Equal(GIoTrigger.MaxRecTimeReached, trigger);
            Assert.StartsWith(Path.Combine(Dir, "Subject_"), file);
            using (var hdf5 = new IOControllerHdf5CLI())
            {
                IOElementCLI raw = hdf5.openReadOnly(file, "RawData");
                // Past 600 samples, with up to 60 more allowed for blocks fed before the stop took
                // effect.
                Assert.InRange(raw.size("Samples")[0], 601ul, 660ul);
                var subject = (SubjectDescription)raw.read("SubjectDescription", typeof(SubjectDescription));
                var session = (SessionDescription)raw.read("SessionDescription", typeof(SessionDescription));
                raw.close();
                Assert.Equal(new[] { "Carla", "Dorn", "Session 1" }, new[] { subject.FirstName, subject.LastName, session.Comment });
            }
        }

        [Fact]
        public void UserMustFillTheFieldsTheAdministratorMadeMandatory()
        {
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent();
            var config = (IoConfiguration)io.GetConfiguration();
            // The mandatory last name is set through the configuration, then the role is lowered
            // to User, for whom it must apply.
            config.MandatoryFieldsConfiguration.LastNameMandatory = true;
            io.Configure(config);
            io.UserRole = UserRoles.User;
            IoConfigurationDialog dialog = ShowDialog(io);
            Assert.True(Field<Label>(dialog, "m_LastNameMandatoryLabel").Visible);
            Field<TextBox>(dialog, "m_LastName").Text = "";

            string message = null;
            // The OK click raises the message box. WithModal reads it and closes it.
            WithModal(IsMessageBox, box => message = MessageBoxText(box), () => Field<Button>(dialog, "m_OkButton").PerformClick());

            Assert.Contains("\"Last Name\"", message);
            // A refused OK leaves the dialog open without the OK result.
            Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            dialog.Dispose();
            io.Dispose();
        }
    }
}
