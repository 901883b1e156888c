using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace GMobiLabPlus{
    /// <summary>
    /// Class for acces to resource data
    /// </summary>
    public class ResourceController{

        #region Constructors
        private ResourceController(){

        }

        /// <summary>
        /// Resources are looked up under the base name "gMobilLabPlusComponent.messages" in this
        /// class's assembly.
        /// </summary>
        static ResourceController(){
            Assembly assembly = Type.GetType("GMobiLabPlus.ResourceController").Assembly;
            m_ResourceManager = new ResourceManager("gMobilLabPlusComponent.messages", assembly);
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Retrieves localized string value from resource file.
        /// </summary>
        /// <param name="key">
        /// Key into the resource.
        /// </param>
        /// <returns>
        /// The requested string.
        /// </returns>
        public static string GetStringResource( string key ){
            return m_ResourceManager.GetString( key );
        }

        #endregion

        #region Fields

        private static System.Resources.ResourceManager m_ResourceManager = null;

        #endregion
    }
}
