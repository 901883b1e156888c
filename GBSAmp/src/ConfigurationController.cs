/*
 * Reads a device configuration from an XML file by deserializing it into DeviceConfiguration, with
 * DTD processing prohibited and no external resolver. The static ConfigDir holds a directory path
 * shared by all instances; LoadConfiguration does not use it.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GBSAmp
{
    /// <summary>
    /// This class manages the GBSAmpComponent configuration (saving and
    /// loading of configuration files).
    /// </summary>
    class ConfigurationController
    {
        #region properties
        /// <summary>
        /// Static, so every ConfigurationController sees the same value; it stays null until set.
        /// </summary>
        private static string configDir;
        public static string ConfigDir
        {
            get
            {
                return configDir;
            }
            set
            {
                configDir = value;
            }
        }
        #endregion properties

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationController()
        {
        }

        #region public
        /// <summary>
        /// Loads device configuration from file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public DeviceConfiguration LoadConfiguration(string fileName)
        {
            FileStream fs;
            DeviceConfiguration lconfig = null;
            XmlSerializer xmlser = new XmlSerializer(typeof(DeviceConfiguration));

            fs = null;
            try
            {
                // FileMode.Open throws if the file is missing; the exception reaches the caller
                // after the finally block runs.
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                XmlReaderSettings settings = new XmlReaderSettings();
                // With Prohibit, any DOCTYPE makes the reader throw, and the null XmlResolver
                // stops external resources from being fetched.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                // CloseInput defaults to false, so disposing the reader leaves fs open and the
                // finally block must close it.
                using (XmlReader reader = XmlReader.Create(fs, settings))
                {
                    lconfig = xmlser.Deserialize(reader) as DeviceConfiguration;
                }
            }
            finally
            {
                // fs is still null if the FileStream constructor threw.
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
            return lconfig;
        }
        #endregion public
    }
}
