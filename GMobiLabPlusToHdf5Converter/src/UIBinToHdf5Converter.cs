/*
 * Runs a BinToHdf5Converter on a thread-pool thread while an InProgressForm is shown, then reports
 * the outcome. The public Convert stores both paths in fields, shows the form and queues the
 * private Convert overload. That overload reads those fields, runs the conversion, closes the
 * form, and then either raises ConversionFinished or shows a message box. File format errors and
 * all other exceptions use separate caller-set texts, so ExceptionText and FileFormatExceptionText
 * should be set before Convert is called.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using IoHdf5GComponent;
using FendaRel;
using Alsabex;

#endregion

namespace GMobiLabPlusToHdf5Converter
{
    public class UIBinToHdf5Converter : DataFileConverter
    {
        #region Special types 
        public delegate void ConversionFinishedDelegate(string sourcePath, string targetPath);

        #endregion

        #region Events

        public event ConversionFinishedDelegate ConversionFinished;

        #endregion

        #region Properties 

        /// <summary>
        /// A later call to Convert replaces these, and the queued work reads whatever they hold
        /// when it runs.
        /// </summary>
        string m_SourcePath;
        string m_TargetPath;
        InProgressForm m_InProgressForm;
        BinToHdf5Converter m_Converter;
        IoHdf5GComponent.IoHdf5GComponent m_IoGComponent;

        string m_ExceptionText;
        public string ExceptionText
        {
            get { return m_ExceptionText; }
            set { m_ExceptionText = value; }
        }

        string m_FileFormatExceptionText;
        public string FileFormatExceptionText
        {
            get { return m_FileFormatExceptionText; }
            set { m_FileFormatExceptionText = value; }
        }

        public string SourceFileExtension
        {
            get { return m_Converter.SourceFileExtension ; }
        }

        public string TargetFileExtension
        {
            get { return m_Converter.TargetFileExtension; }
        }

        #endregion

        #region Construction

        public UIBinToHdf5Converter(IoHdf5GComponent.IoHdf5GComponent ioGComponent)
        {
            m_IoGComponent = ioGComponent;
            m_Converter = new BinToHdf5Converter(m_IoGComponent);
        }

        #endregion

        #region Methods

        public void Convert(string sourcePath, string targetPath)
        {
            m_SourcePath = sourcePath;
            m_TargetPath = targetPath;
            
            m_InProgressForm = new InProgressForm();
            m_InProgressForm.HeaderText = "Converting to HDF5 file.";
            m_InProgressForm.Show();
            // Resolves to the private overload taking an object, which matches WaitCallback.
            ThreadPool.QueueUserWorkItem(Convert);
        }
        #endregion

        private void Convert(Object state)
        {
            try
            {
                m_InProgressForm.Start();
                m_Converter.Convert(m_SourcePath, m_TargetPath);
                StopProgressForm();
                // Raised on the pool thread, after the progress form has been closed.
                ConversionFinished(m_SourcePath, m_TargetPath);
            }
            catch (FileFormatException fileFormatException)
            {
                // FileFormatException is caught ahead of the general handler so it gets its own
                // message text.
                StopProgressForm();
                ShowError(m_FileFormatExceptionText, fileFormatException);
            }
            catch (Exception e)
            {
                StopProgressForm();
                ShowError(m_ExceptionText, e);
            }
        }

        private void StopProgressForm()
        {
            // Skips Stop and Close once the form has been disposed.
            if (m_InProgressForm.IsDisposed)
                return;
            m_InProgressForm.Stop();
            m_InProgressForm.Close();
        }

        /// <summary>
        /// The caller passes whichever text matches the exception.
        /// </summary>
        private void ShowError(string text, Exception e)
        {
            MessageBox.Show(text + "\n Exception: " + e,
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
        }
    }
}
