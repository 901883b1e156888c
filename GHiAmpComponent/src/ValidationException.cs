/*
 * Reports a configuration that failed validation, with the usual empty, message and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace GHiAmpComponent
{
    [Serializable]
    class ValidationException : ApplicationException
    {
        public ValidationException()
        { }

        public ValidationException(string message)
            : base(message)
        { }

        #region Serializing Constructors

        protected ValidationException(SerializationInfo info,
                                      StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
