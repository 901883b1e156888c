namespace DAQ
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using FendaRel;

    /// <summary>
    /// Handler for the Application.ThreadException event. It logs the
    /// exception and quits the application when the user chooses Abort.
    /// </summary>
    class UnhandledExceptionHandler
    {
        /// <summary>
        /// Logs the thread exception and queries the user
        /// </summary>
        /// <param name="sender">The sender of the event (by default Application).</param>
        /// <param name="t">The thread exception description.</param>
        public void OnThreadException(object sender, ThreadExceptionEventArgs t)
        {
            DialogResult result = DialogResult.Cancel;
            Logger logger = Logger.GetInstance();
            // The exception is logged before any UI is shown, so the record survives even if the
            // dialog itself fails.
            logger.LogMessage("Unhandled Exception: Message" + t.Exception.ToString());

            Console.WriteLine("Unhandled Exception: " + t.Exception.ToString());

            try
            {
                // If showing the dialog throws, the UI is considered unusable and the process is
                // terminated below.
                result = this.ShowThreadExceptionDialog();
            }
            catch (Exception)
            {
                try
                {
                    // If this is too late there is no other workaround.
                    MessageBox.Show(
                        "Fatal Error",
                        "Fatal Error",
                        MessageBoxButtons.AbortRetryIgnore,
                        MessageBoxIcon.Stop);
                }
                finally
                {
                    logger.LogMessage("Unhandled Exception: Message" + t.Exception.ToString());

                    // Environment.Exit ends the process immediately, without the orderly form
                    // shutdown that Application.Exit performs.
                    Environment.Exit(0);
                }
            }

            // Exits the program when the user clicks Abort.
            if (result == DialogResult.Abort)
            {
                // Only Abort quits. Retry and Ignore both return and let the application continue.
                Application.Exit();
            }
        }

        /// <summary>
        /// Creates and displays the error message box.
        /// </summary>
        /// <returns>The result from the dialog.</returns>
        private DialogResult ShowThreadExceptionDialog()
        {
            return MessageBox.Show(
                "An error occurred. Press abort to quit the application.",
                "Application Error",
                MessageBoxButtons.AbortRetryIgnore,
                MessageBoxIcon.Stop);
        }
    }
}
