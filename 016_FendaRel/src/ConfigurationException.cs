using System;

namespace FendaRel
{
/// <summary>
/// The message always starts with the fixed prefix, with any detail appended after " - ".
/// </summary>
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
    }
}
