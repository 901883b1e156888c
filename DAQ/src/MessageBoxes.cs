/*
 * Static helpers that show modal error, info, warning and retry/cancel message boxes. When
 * BackForm is set, each method checks InvokeRequired and, from another thread, re-invokes itself
 * on the form's UI thread through Control.Invoke with a matching private delegate; on the UI
 * thread it shows the box owned by that form. When BackForm is null, the box is shown unowned on
 * the calling thread. Invoke is synchronous, so a worker thread waits until the user dismisses the
 * box.
 */
using System;
using System.Windows.Forms;

namespace DAQ
{
    /// <summary>
    /// Summary description for MessageBoxes.
    /// </summary>
    internal class MessageBoxes
    {
        #region Member Variables

        /// <summary>
        /// Each delegate matches one method signature. The delegate type passed to Invoke selects
        /// the overload that runs again on the UI thread.
        /// </summary>
        private delegate void StringParameterDelegate(String message);
        private delegate void StringExceptionParameterDelegate(String message, Exception exception);
        private delegate DialogResult StringStringParameterWithDialogResultDelegate(String message, String title);
        /// <summary>
        /// A single owner form shared by all threads and all methods; it stays null until a caller
        /// sets BackForm.
        /// </summary>
        private static Form backForm = null;
        #endregion

        public static Form BackForm
        {
            get { return MessageBoxes.backForm; }
            set { MessageBoxes.backForm = value; }
        }

        /// <summary>
        /// The private constructor prevents instances, so the class is used only through its static
        /// members.
        /// </summary>
        private MessageBoxes()
        {
        }

        public static void DisplayErrorMessageBox(String message)
        {
            if (backForm != null)
            {
                // this case is necessary because dialog must be created in main UI thread
                if (backForm.InvokeRequired)
                    backForm.Invoke(new StringParameterDelegate(DisplayErrorMessageBox), new object[] { message });
                else
                    MessageBox.Show(backForm, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// String concatenation appends the exception's ToString text, so a message "Save failed"
        /// appears as "Save failed", a line break, then " Exception:" followed by the exception
        /// details.
        /// </summary>
        public static void DisplayErrorMessageBox(String message, Exception exception)
        {
            if (backForm != null)
            {
                // this case is necessary because dialog must be created in main UI thread
                if (backForm.InvokeRequired)
                    backForm.Invoke(new StringExceptionParameterDelegate(DisplayErrorMessageBox), new object[] { message, exception });
                else
                    MessageBox.Show(backForm, message + "\n Exception:" + exception, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                MessageBox.Show(message + "\n Exception:" + exception, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static void DisplayInfoMessageBox(String info)
        {
            if (backForm != null)
            {
                // this case is necessary because dialog must be created in main UI thread
                if (backForm.InvokeRequired)
                    backForm.Invoke(new StringParameterDelegate(DisplayInfoMessageBox), new object[] { info });
                else
                    MessageBox.Show(backForm, info, "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
                MessageBox.Show(info, "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// The exception is passed along when the call is re-invoked on the UI thread, keeping the
        /// overload's two-argument signature.
        /// </summary>
        public static void DisplayWarningMessageBox(String message, Exception exception)
        {
            if (backForm != null)
            {
                // this case is necessary because dialog must be created in main UI thread
                if (backForm.InvokeRequired)
                    backForm.Invoke(new StringExceptionParameterDelegate(DisplayWarningMessageBox), new object[] { message, exception });
                else
                    MessageBox.Show(backForm, message + "\n Exception:", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                MessageBox.Show(message + "\n Exception:", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static void DisplayWarningMessageBox(String message)
        {
            if (backForm != null)
            {
                // this case is necessary because dialog must be created in main UI thread
                if (backForm.InvokeRequired)
                    backForm.Invoke(new StringParameterDelegate(DisplayWarningMessageBox), new object[] { message });
                else
                    MessageBox.Show(backForm, message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// The box offers Retry and Cancel, so the result is DialogResult.Retry or
        /// DialogResult.Cancel. A caller can loop while Retry is returned.
        /// </summary>
        public static DialogResult DisplayExclamationWithDialogResult(String message, String title)
        {
            DialogResult dialogResult;

            if (backForm != null)
            {
                // this case is necessary because dialog must be created in main UI thread
                if (backForm.InvokeRequired)
                    dialogResult = (DialogResult)backForm.Invoke(new StringStringParameterWithDialogResultDelegate(DisplayExclamationWithDialogResult), new object[] { message, title });
                else
                    dialogResult = MessageBox.Show(backForm, message, title, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
            }
            else
                dialogResult = MessageBox.Show(message, title, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);

            return dialogResult;
        }

    }
}
