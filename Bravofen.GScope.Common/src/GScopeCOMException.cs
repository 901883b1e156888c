/*
 * Defines an exception type adding no members, only forwarding to Exception's three standard
 * constructors.
 */
using System;

namespace Bravofen.GScope.Common
{
    public class GScopeCOMException : Exception
    {
        public GScopeCOMException() : base()
        {
        }

        public GScopeCOMException(string message) : base(message)
        {
        }

        /// <summary>
        /// Preserves the causing exception as InnerException when wrapping.
        /// </summary>
        public GScopeCOMException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
