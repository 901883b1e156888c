using System;
using System.Threading;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
    /// <summary>
    /// The start: licence check, splash screen, main window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Without a licence (dongle) the program says so once and ends.
            if (FeatureTest.Failed)
            {
                MessageBoxes.DisplayErrorMessageBox(ApplicationConfigurator.GetMessageResourceController().GetStringResource("NoLicence"));
                return;
            }

            SplashScreen.ShowSplashScreen();
            // The splash form is created on its own thread; wait a moment for it.
            for (int i = 0; i < 40 && SplashScreen.SplashScreenForm == null; i++)
                Thread.Sleep(50);
            MainForm mainForm = new MainForm(SplashScreen.SplashScreenForm, args);
            SplashScreen.CloseSplashScreen();
            Application.Run(mainForm);
        }
    }
}
