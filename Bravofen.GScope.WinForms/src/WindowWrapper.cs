using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bravofen.GScope.WinForms
{
    /// <summary>
    /// This wrapper can be used to pass a window handle to control objects implementing the 
    /// IWin32Window interface.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        #region Private Fields

        /// <summary>
        /// Only stores the handle; the wrapper neither owns nor frees the window.
        /// </summary>
        private System.IntPtr _windowHandle;

        /// <summary>
        /// Gets the parent/owner window of a child window.
        /// </summary>
        /// <param name="hWnd">The window handle of the window to start from.</param>
        /// <param name="flags">Defines if the direct parent or the window's root is to be returned.</param>
        [DllImport("user32.dll", EntryPoint = "GetAncestor", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern IntPtr GetAncestor(IntPtr hWnd, GetAncestorFlags flags);

        /// <summary>
        /// Defines which ancestor the GetAncestor Win32 function retrieves. Required for P/Invoke.
        /// </summary>
        private enum GetAncestorFlags
        {
            /// <summary>
            /// Retrieves the parent window. This does not include the owner, as it does with the GetParent function.
            /// </summary>
            GetParent = 1,
            /// <summary>
            /// Retrieves the root window by walking the chain of parent windows.
            /// </summary>
            GetRoot = 2,
            /// <summary>
            /// Retrieves the owned root window by walking the chain of parent and owner windows returned by GetParent.
            /// </summary>
            GetRootOwner = 3
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the wrapped window handle.
        /// </summary>
        public System.IntPtr Handle
        {
            get { return this._windowHandle; }
        }

        #endregion // Public Properties


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowWrapper"/> class.
        /// </summary>
        /// <param name="windowHandle">The window handle to wrap.</param>
        public WindowWrapper(System.IntPtr windowHandle)
        {
            this._windowHandle = windowHandle;
        }

        #endregion // Constructor


        #region Public Methods

        /// <summary>
        /// Gets the parent form handle of a control object.
        /// </summary>
        /// <param name="control">
        ///  A control object whose parent it'll look up.
        /// </param>
        /// <returns>
        /// The window handle of <paramref name="control"/>'s root window.
        /// </returns>
        public static IntPtr GetParentForm(Control control)
        {
            // Return
            return GetAncestor(control.Handle, GetAncestorFlags.GetRoot);
        }

        #endregion // Public Methods
    }
}
