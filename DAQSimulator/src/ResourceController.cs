using System;
using System.Reflection;
using System.Resources;

namespace DAQSimulator
{
    /// <summary>
    /// This class manages the access to resources.
    /// </summary>
    public class ResourceController
    {
        private static ResourceManager m_ResourceManager = null;

        private ResourceController()
        {
        }

        /// <summary>
        /// Built once, before first use. The base name must match this assembly's embedded messages
        /// resource, or GetString throws.
        /// </summary>
        static ResourceController()
        {
            Assembly lAssembly = typeof(ResourceController).Assembly;
            m_ResourceManager = new System.Resources.ResourceManager("DAQSimulator.messages", lAssembly);
        }

        /// <summary>
        /// A key that is not in the resource gives null.
        /// </summary>
        public static string GetStringResource(string key)
        {
            return m_ResourceManager.GetString(key);
        }
    }
}
