using System;

namespace FendaRel
{
/// <summary>
/// The message always starts with the fixed prefix, with any detail appended after " - ".
/// Serializable, so it can leave GComponentConfigurator's synchronization context.
/// </summary>
[Serializable]
public class ConfigurationException : Exception
    {
        /// <summary>
        /// Static and mutable; changing it alters the message of every later instance.
        /// </summary>
        private static string message = "Error while GComponent Configuration";
        public ConfigurationException(string auxMessage, Exception inner)
            : base(string.Format("{0} - {1}", message, auxMessage), inner)
        {
        }
        public ConfigurationException(string auxMessage)
            : base(string.Format("{0} - {1}", message, auxMessage))
        {
        }
        public ConfigurationException()
            : base(message)
        {
        }
        protected ConfigurationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
