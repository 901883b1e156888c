using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FendaRel
{
    /// <summary>
    /// Manages the storage and retrieval of configuration objects.
    /// </summary>
    public class ConfigurationStore
    {
        /// <summary>
        /// Suffix to be added to file name when saving/loading the type info file.
        /// </summary>
        public static string TypeInfoFileNameSuffix  = ".typeinfo";

        /// <summary>
        /// Writes one entry per configuration item, in collection order, to fileName plus the
        /// suffix. LoadTypeInformation reads this file back to tell the XML serializer which
        /// derived types to expect.
        /// </summary>
        private static void SaveTypeInformation  (string fileName, ConfigurationCollection configurationCollection)
        {
            /// create list of TypeInfo objects
            List<TypeInfo> typeInfoList = new List<TypeInfo>();
            // Each item is cast to ConfigurationDataBase; an item of another type gives null, and
            // GetType on it throws.
            IEnumerator enumerator = configurationCollection.ConfigurationData.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Type configurationType = (enumerator.Current as ConfigurationDataBase).GetType ();
                TypeInfo info = new TypeInfo ();
                // Module.Name is the file name of the module that defines the type, not the
                // assembly display name, so ObjectFactory.LoadObject receives that file name.
                info.AssemblyName = configurationType.Module.Name;
                info.ClassName = configurationType.FullName;
                typeInfoList.Add(info);
            }
            /// serialize array
            XmlSerializer serializer = new XmlSerializer(typeof(List<TypeInfo>));
            TextWriter writer = null;
            try {
                // StreamWriter overwrites an existing type info file, so entries from an earlier
                // save do not remain.
                writer = new StreamWriter(fileName + TypeInfoFileNameSuffix);
                serializer.Serialize(writer, typeInfoList);
            }
            finally {
                if (writer != null) 
                    writer.Dispose ();
            }
        }

        /// <summary>
        /// Returns the types recorded by SaveTypeInformation, in file order. Throws if the type
        /// info file is missing or any listed type cannot be loaded.
        /// </summary>
        private static Type [] LoadTypeInformation (string fileName)
        {
            List<TypeInfo> typeInfoList = null;
            XmlSerializer serializer = new XmlSerializer(typeof(List<TypeInfo>));

            /// load all object type information
            FileStream stream = null;
            try
            {
                stream = new FileStream (fileName + TypeInfoFileNameSuffix, FileMode.Open, FileAccess.Read);
                typeInfoList = serializer.Deserialize (stream) as List<TypeInfo>;
            } finally
            {
                if (stream != null)
                    stream.Dispose();
            }
            
            /// now dynamically load all types within the configuration collection
            Type [] loadedTypes = new Type [typeInfoList.Count];
            Exception exceptionOccured = null;
            object loadedObject = null;
            int index = 0;
            System.Collections.Generic.IEnumerator<TypeInfo> enumerator = typeInfoList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                TypeInfo info = enumerator.Current;
                try 
                {
                    /// load the object type by its name
                    loadedObject = ObjectFactory.LoadObject (info.AssemblyName, info.ClassName);
                    /// store the type
                    loadedTypes [index] = loadedObject.GetType ();
                    /// remember to increment the index after
                    index++;
                }
                catch (Exception e)
                {
                    exceptionOccured = e;
                    Logger.GetInstance ().LogMessage (string.Format ("Configuration Store: Could not load type. Assembly: {0}, Type: {1} ", info.AssemblyName, info.ClassName));
                    // The first type that fails is logged and its exception rethrown, so the load
                    // stops there.
                    throw exceptionOccured;
                }
            }
            return loadedTypes;
        }
        
        /// <summary>
        /// Load a configuration collection from file.
        /// </summary>
        /// <param name="fileName">File name without extenion</param>
        /// <returns>Configuration object that was loaded.</returns>
        public static ConfigurationCollection LoadConfiguration (string fileName)
        {
            // The extra types let the serializer read derived ConfigurationDataBase objects.
            // Without them, deserializing the collection would fail on those elements.
            XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationCollection), LoadTypeInformation (fileName));
            ConfigurationCollection configurationCollection = null;
            /// now reload the whole configuration
            FileStream stream = null;
            try 
            {
                // The configuration itself is read from fileName as given; only the type info file
                // gets the suffix.
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                configurationCollection = serializer.Deserialize(stream) as ConfigurationCollection; 
            }
            finally 
            { 
                if (stream != null) 
                    stream.Dispose();
            }
            return configurationCollection;
        }

        /// <summary>
        /// Save a configuration collection to file.
        /// </summary>
        /// <param name="fileName">File name without extension.</param>
        /// <param name="configurationCollection">Configuration collection.</param>
        public static void SaveConfiguration (string fileName, ConfigurationCollection configurationCollection)
        { 
            /// save the type information first
            SaveTypeInformation (fileName, configurationCollection);
            /// now save the whole configuration
            XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationCollection), LoadTypeInformation (fileName));
            TextWriter writer = null;

            try {
                writer = new StreamWriter(fileName);
                serializer.Serialize(writer, configurationCollection);
            } 
            finally {
                if (writer != null)
                    writer.Dispose();
            }          
        }
    }
}
