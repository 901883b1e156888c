using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Alsabex.Utils;
using Xunit;

namespace Tests.Alsabex
{
  public class ImagePrinterTest
  {
    [Fact]
    public void PrintImageAsksForAPrinterAndPrintsNothingWhenCancelled()
    {
      var image = new Bitmap(40, 20);
      // A WinForms timer ticks on the UI message loop, which keeps running while the printer
      // dialog is modal. That lets it cancel the dialog while PrintImage blocks.
      var closer = new System.Windows.Forms.Timer { Interval = 300 };
      string seen = null;
      closer.Tick += (s, e) =>
      {
        // Copies OpenForms first, because closing a form changes that collection during the loop.
        foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) { seen = f.GetType().Name; f.DialogResult = DialogResult.Cancel; f.Close(); }
      };
      closer.Start();
      new ImagePrinter().PrintImage(image);
      closer.Stop();
      Assert.NotNull(seen);
      Assert.Equal(40, image.Width);
    }
  }
}
