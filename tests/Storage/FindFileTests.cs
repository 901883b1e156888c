using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FendaRel;
using Hdf5Database;
using Xunit;

namespace Tests.Storage
{
    public class FindFileTests : Storage
    {
        /// <summary>
        /// A minimal recording: one channel of 50 zero samples at 10 Hz, plus the subject that the
        /// search matches on.
        /// </summary>
        private void WriteRecording(string name, string firstName, string lastName, DateTime birthday)
        {
            using (var io = new IOControllerHdf5CLI())
            {
                IOElementCLI raw = io.openOverWrite(Path.Combine(Dir, name), "RawData");
                raw.write("AcquisitionTaskDescription", new AcquisitionTaskDescription { SamplingFrequency = 10, RecordingDateBegin = new DateTime(2024, 1, 2) });
                raw.write("SubjectDescription", new SubjectDescription { FirstName = firstName, LastName = lastName, DayOfBirth = birthday });
                raw.write("Samples", new float[1, 50], 0, 50);
                // The element is closed before the controller is disposed.
                raw.close();
            }
        }

        [Fact]
        public void SearchBySubjectNameAndBirthdayFindsTheMatchingRecording()
        {
            WriteRecording("a.hdf5", "Anna", "Berg", new DateTime(1980, 5, 4));
            WriteRecording("b.hdf5", "Anton", "Brandt", new DateTime(1975, 1, 1));
            using (var dialog = new FindFileDialog { DatabaseDirectory = new DirectoryInfo(Dir) })
            {
                dialog.Show();
                var control = Field<FindFileControl>(dialog, "m_FindFileControl");
                var grid = Field<DataGridView>(control, "m_MatchingDataSetsGridView");
                // Both recordings must be listed before filtering starts, otherwise the single-row
                // check could pass on an unfinished scan.
                Assert.True(PumpUntil(() => grid.Rows.Count == 2));

                // On its own, the first-name filter is not shown to narrow the list to one row.
                // The birthday is what rules out Brandt, born 1975.
                Field<TextBox>(control, "m_FirstNameTextBox").Text = "an";
                Field<DateTimePicker>(control, "m_DayOfBirthDateTimePicker").Value = new DateTime(1980, 5, 4);
                // Checking the box is what switches the birthday filter on.
                Field<CheckBox>(control, "m_DayOfBirthCheckBox").Checked = true;

                // The grid is checked straight after the fields change, with no pumping.
                DataGridViewRow row = Assert.Single(grid.Rows.Cast<DataGridViewRow>());
                Assert.Equal("Berg", row.Cells[0].Value);
                // Cells[4] holds the recording's length of 50 samples at 10 Hz.
                Assert.Equal("00:00:04", row.Cells[4].Value);
                row.Selected = true;
                Field<Button>(dialog, "m_OKButton").PerformClick();
                Assert.Equal(Path.Combine(Dir, "a.hdf5"), dialog.SelectedFile.FullName);
            }
        }

        [Fact]
        public void FolderThatDoesNotExistIsReported()
        {
            string missing = Path.Combine(Dir, "missing");
            string[] messages = null;
            using (var dialog = new FindFileDialog { DatabaseDirectory = new DirectoryInfo(missing) })
            {
                // Match only once the list box has an entry, so the dialog is not closed before
                // the message is in it.
                WithModal(form => form.Name == "SearchFilesDialog" && form.Controls.OfType<ListBox>().Single().Items.Count > 0,
                    form => messages = form.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray(),
                    () => { dialog.Show(); PumpUntil(() => messages != null); });
            }
            Assert.Equal(new[] { "Could not open the directory: " + missing }, messages);
        }
    }
}
