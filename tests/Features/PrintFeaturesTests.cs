using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Tests.Main;
using Xunit;

namespace Tests.Features
{
    public class PrintFeaturesTests : FeatureViewerSetup
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The pages a print preview dialog has rendered (Mono keeps them in its control), or null.
        /// </summary>
        private static PreviewPageInfo[] RenderedPages(Form form)
        {
            var preview = (form as PrintPreviewDialog)?.PrintPreviewControl;
            return preview == null ? null : (PreviewPageInfo[])typeof(PrintPreviewControl).GetField("page_infos", Any).GetValue(preview);
        }

        /// <summary>
        /// Print and Print preview of the File menu with a recorded file open. The printer is the
        /// PDF printer (CUPS with cups-pdf) that .ci/run sets up: it writes each job as a file into
        /// PDF in the home that /etc/passwd gives the user (the tests run with another HOME).
        /// Print comes first: Mono's preview leaves its own print controller on the document.
        /// </summary>
        [Fact]
        public void PrintWritesTheFeaturesOfARecordedFileToTheFilePrinterAndThePreviewRendersTheirPage()
        {
            Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "no printer: .ci/run sets up the PDF printer");
            string output = Path.Combine(File.ReadLines("/etc/passwd").Select(l => l.Split(':')).First(u => u[0] == Environment.UserName)[5], "PDF");
            string[] earlier = Directory.Exists(output) ? Directory.GetFiles(output) : new string[0];
            string file = RecordFeatures(6, out _);

            using (var window = new MainWindow())
            {
                window.OpenBehindLicence(file);
                // the features of the file to choose from; the CFM at 260 cm per hour
                string[] offered = null;
                window.Answer("Select Features to Print", f =>
                {
                    List<CheckBox> boxes = MainWindow.Controls(f).OfType<CheckBox>().Where(b => b.Parent.Name == "m_FeaturesPanel").ToList();
                    offered = boxes.Select(b => b.Name + ": " + b.Text).ToArray();
                    boxes[0].Checked = true;
                    MainWindow.Find<NumericUpDown>(f, "m_TimeScaleNumericUpDown").Value = 260;
                    MainWindow.Find<Button>(f, "next_button").PerformClick();
                });
                Bitmap[] pages = null;
                window.Answer(f => RenderedPages(f) != null, f =>
                {
                    pages = RenderedPages(f).Select(p => new Bitmap(p.Image)).ToArray();
                    f.DialogResult = DialogResult.Cancel;
                });
                window.Click("printPreviewToolStripMenuItem");
                // after the preview, printing keeps the choice and reaches the printer
                window.Answer("Select Features to Print", f => MainWindow.Find<Button>(f, "next_button").PerformClick());
                window.Press("Print");
                window.Click("PrintToolStripMenuItem");

                window.AssertAnswered();

                Assert.Equal(new[] { "0CFM1: CFM (Channel 1)", "1CSA1: CSA (Channel 1)" }, offered);
                // six seconds fit on one page; right of the time axis, below the value scale, the
                // two margins are traced in the pane's black
                Bitmap page = Assert.Single(pages);
                var columns = new SortedSet<int>();
                for (int y = 192; y < 260; y++)
                    for (int x = 160; x < 760; x++)
                        if (page.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                            columns.Add(x);
                Assert.Equal(2, columns.Count);
            }
            // the printer writes the job of one page (a whole PDF file ends with %%EOF)
            string printed = null, pdf = "";
            for (int i = 0; i < 300 && !pdf.TrimEnd().EndsWith("%%EOF"); i++, Thread.Sleep(100))
                if ((printed = Directory.Exists(output) ? Directory.GetFiles(output).Except(earlier).FirstOrDefault() : null) != null)
                    pdf = File.ReadAllText(printed);
            Assert.StartsWith("%PDF", pdf);
            Assert.Single(Regex.Matches(pdf, @"/Type\s*/Page\b(?!s)").Cast<Match>());
            File.Delete(printed);
        }
    }
}
