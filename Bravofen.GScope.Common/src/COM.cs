using System.Runtime.InteropServices;

using gSCOPE_qtLib;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Serves as a provider for COM error handling classes instance functionality.
    /// </summary>
    public static class COM
    {
        #region fields
        /// <summary>
        /// One shared error handler serves every call. Errors are read from it after each
        /// invocation, so it has to see the errors raised by the COM objects used in the delegates.
        /// </summary>
        private static GScopeCOMErrorHandling _comErrorHandling = new GScopeCOMErrorHandling();
        #endregion

        #region delegates
        /// <summary>
        ///     Represents the method that will handle an invocation of a COM object.
        /// </summary>
        public delegate void COMInvoker();
        /// <summary>
        ///     Represents the method that will handle an invocation of a COM object.
        /// </summary>
        /// <typeparam name="T">The return type of the invoked function.</typeparam>
        public delegate T COMInvoker<T>();
        #endregion

        #region public members
        /// <summary>
        ///     Invokes a COM object using a given method.
        /// </summary>
        /// <param name="operation">The method of a COM object to be invoked.</param>
        /// <exception cref="GScopeCOMException">The underlying native code reported a COM error.</exception>
        public static void InvokeCOM(COMInvoker operation)
        {
            // Errors are checked only after the delegate returns. A managed exception thrown by
            // the delegate passes through without the error check.
            operation();
            CheckForErrors();
        }

        /// <summary>
        ///     Invokes a reference of a COM object using a given method.
        /// </summary>
        /// <param name="operation">The method of a COM object to be invoked.</param>
        /// <typeparam name="T">The return type of the invoked function.</typeparam>
        /// <returns>
        ///     The result of the invoked function.
        /// </returns>
        /// <exception cref="GScopeCOMException">The underlying native code reported a COM error.</exception>
        public static T InvokeCOM<T>(COMInvoker<T> operation)
        {
            // The result is read before the error check, but it is never returned when an error is
            // pending; the exception replaces it.
            var result = operation();
            CheckForErrors();
            return result;
        }

        /// <summary>
        ///     Releases a runtime callable wrapper (RCW) that aggregates the specified COM object.
        /// </summary>
        /// <param name="o">The COM object.</param>
        public static void ReleaseCOMObject(object o)
        {
            // This drops every reference the wrapper holds, not just one. Any other managed
            // reference to the same object fails on its next use. A managed object has no wrapper.
            if (Marshal.IsComObject(o))
                Marshal.FinalReleaseComObject(o);
        }
        #endregion

        #region private members
        /// <summary>
        ///     Checks for errors in the underlying native code.
        /// </summary>
        /// <exception cref="GScopeCOMException">The underlying native code reported a COM error.</exception>
        private static void CheckForErrors()
        {
            // Only the error state reported by the handler is checked. A pending error from an
            // earlier call would also be raised here.
            if (_comErrorHandling.hasError())
                throw new GScopeCOMException(_comErrorHandling.getError());
        }
        #endregion
    }
}
