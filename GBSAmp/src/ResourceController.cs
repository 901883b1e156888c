using System;
using System.Reflection;
using System.Resources;

namespace GBSAmp
{
    /// <summary>
    /// This class manages the access to resources.
    /// </summary>
    public class ResourceController
    {
        /// <summary>
        /// Resource manager instance.
        /// </summary>
        private static ResourceManager m_ResourceManager = null;

        /// <summary>
        /// This class manages the access to resources. It is not allowed 
        /// instantiate it.
        /// </summary>
        private ResourceController()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        static ResourceController()
        {
            // The type is looked up by its fully qualified name, so renaming the namespace or
            // class makes GetType return null and the static constructor fail.
            Assembly lAssembly = Type.GetType("GBSAmp.ResourceController").Assembly;
            // The base name has to match the embedded resource name exactly, including case, or
            // every lookup throws MissingManifestResourceException.
            m_ResourceManager = new System.Resources.ResourceManager("gBSampComponent.messages", lAssembly);
        }

        public static string GetStringResource(string key)
        {
            // For a key missing from an existing resource set, this returns null rather than
            // throwing.
            return m_ResourceManager.GetString(key);
        }
    }
}
