/*
 * Gives static, read-only access to localized strings stored in the resources of the Capture type;
 * the class cannot be instantiated.
 */
using System.Text;
using System.ComponentModel;

namespace VideoCapture
{
    public class ResourceController
    {
        #region member fiels
        
        private static readonly ComponentResourceManager resource_manager_;

        #endregion

        private ResourceController() { }


        static ResourceController()
        {
            resource_manager_ = new ComponentResourceManager(typeof(Capture));
        }

        public static string getStringResource(string key)
        {
            // Returns null if the key is not in the resources.
            return resource_manager_.GetString(key);
        }
    }
}
