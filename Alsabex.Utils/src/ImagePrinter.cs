/*
 * Prints one image on one portrait page after the user confirms a print dialog. PrintImage keeps
 * the image in a field, attaches PrintPageHandler to a new print document and prints only when the
 * dialog returns OK. The handler then reads that field, turns wide images upright and stretches
 * them over the printable area.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Alsabex.Utils
{

    public class ImagePrinter
    {
        private Image m_ImageToPrint;

        public ImagePrinter()
        {
        }

        //read more about printing: https://msdn.microsoft.com/en-us/library/taske5as(v=vs.100).aspx

        public void PrintImage(Image image)
        {
            m_ImageToPrint = image;
            PrintDialog dialog = new PrintDialog();
            PrintDocument document = new PrintDocument();
            document.DocumentName = "Print Image";
            dialog.Document = document;
            document.PrintPage += new PrintPageEventHandler(PrintPageHandler);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                document.Print();
            }
        }

        private void PrintPageHandler(Object sender, PrintPageEventArgs e)
        {
            if (m_ImageToPrint != null)
            {
                Graphics g = e.Graphics;
                e.PageSettings.Landscape = false;
                // A wider-than-tall image is turned a quarter turn so its long side runs down the
                // portrait page, e.g. 800x600 becomes 600x800; RotateFlip changes the stored Image
                // object itself.
                if (m_ImageToPrint.Width > m_ImageToPrint.Height)
                {
                    m_ImageToPrint.RotateFlip(RotateFlipType.Rotate270FlipNone);
                }
                // DrawImage stretches the image to fill this whole area. Mono's printer graphics
                // have empty visible bounds; there the page is the area.
                var dim = g.VisibleClipBounds.IsEmpty ? e.PageBounds : g.VisibleClipBounds;
                g.DrawImage(m_ImageToPrint, dim);
            }
        }
    }//class
}
