using ConfigurationFileConverter;
using FendaRel;
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using Version = FendaRel.Version;

namespace RawDataScope
{
    class ConfigurationFileConverterTargeting1_10_0_0 : IConfigurationFileConverter
    {
        /// <summary>
        /// Returns null instead of a version. The version properties are virtual so that a derived
        /// class can override them.
        /// </summary>
        public virtual Version SourceVersion { get { return null; } }
        public virtual Version TargetVersion { get { return new Version(1, 10, 0, 0); } }
        public string SourceFileExtension { get { return @"xml"; } }
        public string TargetFileExtension { get { return @"xml"; } }

        /// <summary>
        /// Answers by reading the stored application file version. The currentVersion argument does
        /// not enter the decision.
        /// </summary>
        public bool ConversionNecessary(string sourceFilePath, Version currentVersion)
        {
            XmlDocument xmlDocument = new XmlDocument();
            using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
            {
                // Whitespace nodes are dropped on load, so the indented writer lays the output out
                // from scratch.
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // With no resolver, external DTDs and entities are not fetched while the document
                // loads.
                reader.XmlResolver = null;
                xmlDocument.Load(reader);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                // The xsi prefix used in the XPath queries must be registered here. Without it,
                // selecting a node with '@xsi:type' throws because the prefix is undefined.
                namespaceManager.AddNamespace(@"xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

                // Searches the whole document for the FileVersion child of the
                // ConfigurationDataBase element whose xsi:type is ApplicationConfiguration.
                XmlNode fileVersionNode = xmlDocument.SelectSingleNode(@"//ConfigurationDataBase[@xsi:type='ApplicationConfiguration']/FileVersion", namespaceManager);
                if (fileVersionNode == null)
                {
                    // A file with no version node is treated as older than the target, so it is
                    // converted.
                    return true;
                }
                else
                {
                    // If the Major, Minor, Build or Revision child is missing, the indexer returns
                    // null and the InnerText access throws. Non-numeric text makes int.Parse throw
                    // a FormatException.
                    Version version = new Version()
                    {
                        Major = int.Parse(fileVersionNode[@"Major"].InnerText),
                        Minor = int.Parse(fileVersionNode[@"Minor"].InnerText),
                        Build = int.Parse(fileVersionNode[@"Build"].InnerText),
                        Revision = int.Parse(fileVersionNode[@"Revision"].InnerText),
                    };

                    return version < TargetVersion;
                }
            }
        }

        public void Convert(string sourceFilePath, string targetFilePath)
        {
            // The type information file sits next to the configuration file, and its name is the
            // same path with the store's suffix appended.
            string sourceTypeInfoFilePath = sourceFilePath + ConfigurationStore.TypeInfoFileNameSuffix;
            string targetTypeInfoFilePath = targetFilePath + ConfigurationStore.TypeInfoFileNameSuffix;

            Logger.GetInstance().LogMessage(string.Format(@"Convert configuration file '{0}' to '{1}'...", sourceFilePath, targetFilePath));

            // The configuration file is converted before the type information file. If the first
            // conversion throws, the second is never attempted.
            ConvertConfigurationFile(sourceFilePath, targetFilePath);
            ConvertTypeInformationFile(sourceTypeInfoFilePath, targetTypeInfoFilePath);
        }

        private void ConvertConfigurationFile(string sourceFilePath, string targetFilePath)
        {
            // parse document to be converted
            XmlDocument xmlDocument = new XmlDocument();
            // The whole document is loaded into memory here. The reader is disposed at the end of
            // this block, before the target file is opened for writing.
            using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.XmlResolver = null;
                xmlDocument.Load(reader);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                namespaceManager.AddNamespace(@"xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

                // rename data viewer configuration instance from 'RawDataViewer' to 'RawDataScope'.
                XmlNode dataViewerConfigurationNode = xmlDocument.SelectSingleNode(@"//ConfigurationDataBase[@xsi:type='ApplicationConfiguration']/Viewers/DaqViewerConfiguration[Name='RawDataViewer']", namespaceManager);
                if (dataViewerConfigurationNode != null)
                {
                    dataViewerConfigurationNode[@"Name"].InnerText = @"RawDataScope";
                }

                // remove 'RawDataViewerConfiguration' ConfigurationDataBase node as this type is no longer present in RawDataScope.
                XmlNode rawDataViewerConfigurationNode = xmlDocument.SelectSingleNode(@"//ConfigurationDataBase[@xsi:type='RawDataViewerConfiguration']", namespaceManager);
                if (rawDataViewerConfigurationNode != null)
                {
                    rawDataViewerConfigurationNode.ParentNode.RemoveChild(rawDataViewerConfigurationNode);
                }
            }

            // write converted file content 
            using (XmlTextWriter textWriter = new XmlTextWriter(targetFilePath, Encoding.UTF8))
            {
                // The output is written as indented UTF-8, whether or not any node was changed.
                textWriter.Formatting = Formatting.Indented;
                xmlDocument.Save(textWriter);
            }
        }

        /// <summary>
        /// Rewrites only the TypeInfo entries whose AssemblyName is 'RawDataViewer.dll'. Every
        /// other entry is kept as it is.
        /// </summary>
        private void ConvertTypeInformationFile(string sourceFilePath, string targetFilePath)
        {
            // parse document to be converted
            XmlDocument xmlDocument = new XmlDocument();
            using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.XmlResolver = null;
                xmlDocument.Load(reader);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                namespaceManager.AddNamespace(@"xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

                // IMPORTANT: Since there may be more than one 'RawDataViewer.dll' type info entries in a configuration store cookie, 
                //            only the first one is redirected to 'RawDataScope.RawDataScopeConfiguration' and all others are removed.
                XmlNodeList rawDataViewerTypeInfoNodes = xmlDocument.SelectNodes(@"//TypeInfo[AssemblyName='RawDataViewer.dll']", namespaceManager);
                XmlNode typeInfoNode = null;
                // When no entry matches, the document is saved unchanged apart from its
                // formatting.
                if (rawDataViewerTypeInfoNodes != null && rawDataViewerTypeInfoNodes.Count > 0)
                {
                    typeInfoNode = rawDataViewerTypeInfoNodes[0];
                    // The first match keeps its position in the document. Only its assembly and
                    // class names are replaced.
                    typeInfoNode[@"AssemblyName"].InnerText = @"RawDataScope.dll";
                    typeInfoNode[@"ClassName"].InnerText = @"RawDataScope.RawDataScopeConfiguration";
                    // remove overhanging type information nodes
                    foreach (XmlNode rawDataViewerTypeInfoNode in rawDataViewerTypeInfoNodes)
                    {
                        // This reference comparison skips the node that was just retargeted and
                        // removes each remaining match from its parent.
                        if (rawDataViewerTypeInfoNode != typeInfoNode)
                        {
                            rawDataViewerTypeInfoNode.ParentNode.RemoveChild(rawDataViewerTypeInfoNode);
                        }
                    }
                }
            }

            // write converted file content 
            using (XmlTextWriter textWriter = new XmlTextWriter(targetFilePath, Encoding.UTF8))
            {
                textWriter.Formatting = Formatting.Indented;
                xmlDocument.Save(textWriter);
            }
        }
    }

    class ConfigurationFileConverterTargeting1_10_1_0 : IConfigurationFileConverter
    {
        public Version SourceVersion { get { return new Version(1, 10, 0, 0); } }
        public Version TargetVersion { get { return new Version(1, 10, 1, 0); } }
        public string SourceFileExtension { get { return @"xml"; } }
        public string TargetFileExtension { get { return @"xml"; } }

        /// <summary>
        /// Conversion needs both conditions: a stored version below the target and a scope file
        /// format below 1.3.
        /// </summary>
        public bool ConversionNecessary(string sourceFilePath, Version currentVersion)
        {
            XmlDocument xmlDocument = new XmlDocument();
            using (XmlTextReader xmlReader = new XmlTextReader(sourceFilePath))
            {
                xmlReader.WhitespaceHandling = WhitespaceHandling.None;
                xmlReader.XmlResolver = null;
                xmlDocument.Load(xmlReader);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                namespaceManager.AddNamespace(@"xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

                // check application configuration version
                XmlNode fileVersionNode = xmlDocument.SelectSingleNode(@"//ConfigurationDataBase[@xsi:type='ApplicationConfiguration']/FileVersion", namespaceManager);
                if (fileVersionNode == null)
                {
                    // As in the first converter, a missing version node means the file is
                    // converted.
                    return true;
                }
                else
                {
                    Version storedVersion = new Version();
                    storedVersion.Major = int.Parse(fileVersionNode[@"Major"].InnerText);
                    storedVersion.Minor = int.Parse(fileVersionNode[@"Minor"].InnerText);
                    storedVersion.Build = int.Parse(fileVersionNode[@"Build"].InnerText);
                    storedVersion.Revision = int.Parse(fileVersionNode[@"Revision"].InnerText);

                    // check RawDataScope configuration file format
                    XmlNode fileFormatVersionNode = xmlDocument.SelectSingleNode(@"//ConfigurationDataBase[@xsi:type='RawDataScopeConfiguration']/AppearanceSettings/gSCOPEConfiguration/ProgramConfiguration/FileFormatVersion", namespaceManager);
                    if (fileFormatVersionNode == null)
                    {
                        // A file that has a version but no FileFormatVersion node is not
                        // converted, however old its stored version is.
                        return false;
                    }
                    // The invariant culture parses the text '1.2' as 1.2 regardless of the
                    // machine's locale. 1.2 is below 1.3, so with an older stored version the
                    // method returns true. A value of 1.3 or higher returns false.
                    double fileFormatVersion = double.Parse(fileFormatVersionNode.InnerText, CultureInfo.InvariantCulture);

                    // determine if conversion may be necessary
                    return storedVersion < TargetVersion && fileFormatVersion < 1.3;
                }
            }
        }

        public void Convert(string sourceFilePath, string targetFilePath)
        {
            string sourceTypeInfoFilePath = sourceFilePath + ConfigurationStore.TypeInfoFileNameSuffix;
            string targetTypeInfoFilePath = targetFilePath + ConfigurationStore.TypeInfoFileNameSuffix;

            Logger.GetInstance().LogMessage(string.Format(@"Convert configuration file '{0}' to '{1}'...", sourceFilePath, targetFilePath));

            ConvertConfigurationFile(sourceFilePath, targetFilePath);
            ConvertTypeInformationFile(sourceTypeInfoFilePath, targetTypeInfoFilePath);
        }

        private void ConvertConfigurationFile(string sourceFilePath, string targetFilePath)
        {
            // parse document to be converted
            XmlDocument xmlDocument = new XmlDocument();
            using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.XmlResolver = null;
                xmlDocument.Load(reader);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                namespaceManager.AddNamespace(@"xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

                // add new channel configuration fields to the RawDataScope cofiguration
                XmlNode rawDataScopeConfigurationNode = xmlDocument.SelectSingleNode(@"//ConfigurationDataBase[@xsi:type='RawDataScopeConfiguration']", namespaceManager);
                if (rawDataScopeConfigurationNode != null)
                {
                    // add channel configuration fields to the channel configuration XML nodes of each RawDataScope instance
                    XmlNodeList channelConfigurationNodes = rawDataScopeConfigurationNode.SelectNodes(@"AppearanceSettings/gSCOPEConfiguration/Scopes/ScopeConfiguration/ChannelConfigurations/Channel");
                    foreach (XmlNode channelConfigurationNode in channelConfigurationNodes)
                    {
                        // Each channel gets Threshold as its last child, with Active set to
                        // 'false' and Value set to '0'. The element is appended without checking
                        // for an existing Threshold, so the format check in ConversionNecessary is
                        // what keeps a converted file from receiving a second one.
                        XmlNode thresholdEnableNode = xmlDocument.CreateElement(@"Active");
                        thresholdEnableNode.InnerText = @"false";
                        XmlNode thresholdValueNode = xmlDocument.CreateElement(@"Value");
                        thresholdValueNode.InnerText = @"0";

                        XmlNode thresholdNode = xmlDocument.CreateElement(@"Threshold");
                        thresholdNode.AppendChild(thresholdEnableNode);
                        thresholdNode.AppendChild(thresholdValueNode);
                        channelConfigurationNode.AppendChild(thresholdNode);
                    }
                    // The FileFormatVersion node is only updated when it exists. ConversionNecessary only
                    // returns true when it does, but a file without a version node still reaches
                    // this point.
                    XmlNode fileFormatNode = rawDataScopeConfigurationNode.SelectSingleNode(@"AppearanceSettings/gSCOPEConfiguration/ProgramConfiguration/FileFormatVersion");
                    if (fileFormatNode != null)
                    {
                        // Raising the format to 1.3 makes ConversionNecessary return false for
                        // this file from then on.
                        fileFormatNode.InnerText = @"1.3";
                    }
                }
            }

            // write converted file content 
            using (XmlTextWriter textWriter = new XmlTextWriter(targetFilePath, Encoding.UTF8))
            {
                textWriter.Formatting = Formatting.Indented;
                xmlDocument.Save(textWriter);
            }
        }

        /// <summary>
        /// This step needs no change to the type information. The file is loaded and saved again so
        /// that the target path still gets a copy next to the converted configuration file.
        /// </summary>
        private void ConvertTypeInformationFile(string sourceFilePath, string targetFilePath)
        {
            // parse document to be converted
            XmlDocument xmlDocument = new XmlDocument();
            using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.XmlResolver = null;
                xmlDocument.Load(reader);
            }

            // write converted file content 
            using (XmlTextWriter textWriter = new XmlTextWriter(targetFilePath, Encoding.UTF8))
            {
                // The saved copy differs from the source only in its indentation and UTF-8
                // encoding.
                textWriter.Formatting = Formatting.Indented;
                xmlDocument.Save(textWriter);
            }
        }
    }
}
