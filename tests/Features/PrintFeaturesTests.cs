using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using Tests.Main;
using Xunit;

namespace Tests.Features
{
    public class PrintFeaturesTests : FeatureViewerSetup
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// What a print controller does with the document, with A4 pages at 100 dpi saved as PNG
        /// files (there is no printer here); returns the files.
        /// </summary>
        private static List<string> PrintToFiles(PrintDocument document, string directory)
        {
            Directory.CreateDirectory(directory);
            typeof(PrintDocument).GetMethod("OnBeginPrint", Any).Invoke(document, new object[] { new PrintEventArgs() });
            var files = new List<string>();
            PrintPageEventArgs page;
            do
            {
                using (var bitmap = new Bitmap(827, 1169))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    page = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), null);
                    typeof(PrintDocument).GetMethod("OnPrintPage", Any).Invoke(document, new object[] { page });
                    files.Add(Path.Combine(directory, "page" + (files.Count + 1) + ".png"));
                    bitmap.Save(files.Last());
                }
            } while (page.HasMorePages && files.Count < 10);
            return files;
        }

        [Fact]
        public void ThePreviewOfTheFeaturesOfARecordedFileRendersItsPagesPrintedToFilesWhereNoPrinterExists()
        {
            List<List<List<pair<float, uint>>>> drawn;
            string file = RecordFeatures(6, out drawn);

            using (var window = new MainWindow())
            {
                window.OpenBehindLicence(file);
                int refused = 0;
                for (int i = 0; i < 2; i++)
                    window.Answer(f => MainWindow.DialogText(f) == "No printers found", f => { refused++; f.DialogResult = DialogResult.OK; });
                window.Click("printPreviewToolStripMenuItem");
                window.Click("PrintToolStripMenuItem");
                Assert.Equal(2, refused);

                // behind the printer check: the features of the file to choose from; the CFM at 260 cm per hour
                string[] offered = null;
                window.Answer("Select Features to Print", f =>
                {
                    List<CheckBox> boxes = MainWindow.Controls(f).OfType<CheckBox>().Where(b => b.Parent.Name == "m_FeaturesPanel").ToList();
                    offered = boxes.Select(b => b.Name + ": " + b.Text).ToArray();
                    boxes[0].Checked = true;
                    MainWindow.Find<NumericUpDown>(f, "m_TimeScaleNumericUpDown").Value = 260;
                    MainWindow.Find<Button>(f, "next_button").PerformClick();
                });
                List<string> pages = window.Get(() =>
                {
                    object print = typeof(MiscPrint).GetField("instance_", Any).GetValue(null);
                    typeof(MiscPrint).GetMethod("initDocument", Any).Invoke(print, null);
                    Assert.True((bool)typeof(MiscPrint).GetMethod("selectFeatures", Any).Invoke(print, null));
                    return PrintToFiles((PrintDocument)typeof(MiscPrint).GetField("document_", Any).GetValue(print), Path.Combine(Dir, "pages"));
                });
                window.AssertAnswered();

                Assert.Equal(new[] { "0CFM1: CFM (Channel 1)", "1CSA1: CSA (Channel 1)" }, offered);
                // six seconds fit on one page; right of the time axis, below the value scale, the
                // two margins are traced in the pane's black
                string page = Assert.Single(pages);
                using (var bitmap = new Bitmap(page))
                {
                    var columns = new SortedSet<int>();
                    for (int y = 192; y < 260; y++)
                        for (int x = 160; x < 760; x++)
                            if (bitmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                                columns.Add(x);
                    Assert.Equal(2, columns.Count);
                }
            }
        }
    }
}
