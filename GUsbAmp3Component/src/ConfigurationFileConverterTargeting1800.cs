using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using FendaRel;
using ConfigurationFileConverter;
using GUsbAmp3Component.GUsbAmp2;
using GUsbAmp3Component.GUsbAmp3;
using Version = FendaRel.Version;

namespace GUsbAmp3Component
{
	public class ConfigurationFileConverterTargeting1800 : IConfigurationFileConverter, DataFileConverter
	{

		#region IConfigurationFileConverter Members

		public Version SourceVersion
		{
			get { return null;  }
		}

		public Version TargetVersion
		{
			// ConversionNecessary compares the file's FileVersion against this value.
			get { return new Version(1, 8, 0, 0); }
		}

		public string SourceFileExtension
		{
			get { return "xml"; }
		}

		public string TargetFileExtension
		{
			get { return "xml"; }
		}

		public bool ConversionNecessary(string sourceFilePath, Version currentVersion)
		{
			XmlDocument xmlDoc = new XmlDocument();
			
			using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
			{
				// Dropping whitespace nodes keeps indentation text out of the loaded tree, so
				// child counts and InnerText reflect only real content.
				reader.WhitespaceHandling = WhitespaceHandling.None;
				// With no resolver, external DTDs or entities are not fetched while loading.
				reader.XmlResolver = null;
				xmlDoc.Load(reader);
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
				// The xsi prefix must be registered before the XPath queries below can match
				// xsi:type attributes.
				nsmgr.AddNamespace("xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);
				XmlNode versionNode = xmlDoc.SelectSingleNode("//ConfigurationDataBase[@xsi:type='ApplicationConfiguration']/FileVersion", nsmgr);
				if (versionNode == null) return true; // versionNode not found => old configuration
				// Major, Minor, Build and Revision must all be present and integer, otherwise the
				// indexer yields null or int.Parse throws, and the exception leaves this method.
				Version version = new Version
				{                                              
					Major = int.Parse(versionNode["Major"].InnerText),
					Minor = int.Parse(versionNode["Minor"].InnerText),
					Build = int.Parse(versionNode["Build"].InnerText),
					Revision = int.Parse(versionNode["Revision"].InnerText)
				};
				return version < this.TargetVersion;
			}
		}

		public void Convert(string sourceFilePath, string targetFilePath)
		{
			// The type-information file sits next to each configuration file, named by appending
			// the store's suffix to the same path.
			string sourceTIFile = sourceFilePath + ConfigurationStore.TypeInfoFileNameSuffix;
			string targetTIFile = targetFilePath + ConfigurationStore.TypeInfoFileNameSuffix;

			Logger.GetInstance().LogMessage(string.Format("Convert configuration file '{0}' to '{1}'...", sourceFilePath, targetFilePath));

            // The configuration file is converted before the type-information file, so if the
            // first step throws, the second is never run.
            this.ConvertConfigurationFile(sourceFilePath, targetFilePath);
            this.ConvertTypeInformationFile(sourceTIFile, targetTIFile);

		}

        #endregion

        #region private methods =====================

        private void ConvertConfigurationFile(string sourceFilePath, string targetFilePath)
        {
            XmlDocument xmlDoc = new XmlDocument();

            using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.XmlResolver = null;
                xmlDoc.Load(reader);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

                // hanlde ConfigurationDataBase[@xsi:type='ApplicationConfiguration']/ConfiguredBoard/CategoryName
                XmlNode configuredBoardCategoryNameNode = xmlDoc.SelectSingleNode("//ConfigurationDataBase[@xsi:type='ApplicationConfiguration']/ConfiguredBoard", nsmgr);
                if (configuredBoardCategoryNameNode != null)
                {
                    // Only the two old category names are rewritten, and the node must contain
                    // CategoryName and NiceName elements.
                    if (configuredBoardCategoryNameNode["CategoryName"].InnerText.Equals("GUsbAmpComponent") 
                        || configuredBoardCategoryNameNode["CategoryName"].InnerText.Equals("GUsbAmpComponent30"))
                    {
                        configuredBoardCategoryNameNode["CategoryName"].InnerText = "GUsbAmp3Component";
                        configuredBoardCategoryNameNode["NiceName"].InnerText = "g.USBamp";
                    }
                }

                // how many GUsbAmpConfigurations do we have?
                XmlNodeList gUsbAmpXConfigurationNodes = xmlDoc.SelectNodes("//ConfigurationDataBase[@xsi:type='GUsbAmpConfiguration' or @xsi:type='GUsbAmpConfiguration30']", nsmgr);
                if (gUsbAmpXConfigurationNodes.Count > 0)
                {
                    // we take the first one and use it for a new GUsbAmpXConfiguration. All other are removed
                    XmlNode xConfigurationNode = gUsbAmpXConfigurationNodes[0];         // the node that is used for the new GUsbAmpXConfiguration
                    // Every matched configuration, including the first, gets the new xsi:type and
                    // Name; the first one survives and collects the device nodes of all others.
                    foreach (XmlNode gUsbAmpConfigurationNode in gUsbAmpXConfigurationNodes)
                    {
                        // modify type
                        gUsbAmpConfigurationNode.Attributes["type", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace].Value = "GUsbAmpXConfiguration";

                        // modify Name node
                        gUsbAmpConfigurationNode["Name"].InnerText = "GUsbAmp3Component";

                        // Both old device element names are collected from anywhere below the
                        // configuration node.
                        XmlNodeList gUsbAmpDeviceConfigurationNodes =
                            gUsbAmpConfigurationNode.SelectNodes(".//GUsbAmpDeviceConfiguration | .//GUsbAmpDeviceConfiguration30", nsmgr);
                        // The matches are copied into an array so that replacing and moving nodes
                        // in the loop below does not disturb the enumeration.
                        XmlNode[] gUsbAmpDeviceConfigurationNodeArray = new XmlNode[gUsbAmpDeviceConfigurationNodes.Count];
                        for (int i = 0; i < gUsbAmpDeviceConfigurationNodeArray.Length; i++)
                        {
                            gUsbAmpDeviceConfigurationNodeArray[i] = gUsbAmpDeviceConfigurationNodes[i];
                        }
                        foreach (XmlNode gUsbAmpDeviceConfigurationNode in gUsbAmpDeviceConfigurationNodeArray)
                        {
                            // 1. Create a GUsbAmpXDeviceConfiguration node in order to be compatible with the new 
                            //    GUsbAmpXConfiguration
                            XmlNode gUsbAmpXDeviceConfigurationNode = xmlDoc.CreateElement("GUsbAmpXDeviceConfiguration");
                            // The q1 prefix is bound to the GUsbAmp3Component namespace, the
                            // namespace declared on GUsbAmpXDeviceConfiguration, so the xsi:type
                            // value below resolves to that namespace.
                            XmlAttribute namespaceAttribute = xmlDoc.CreateAttribute("xmlns:q1");
                            namespaceAttribute.Value = "GUsbAmp3Component";
                            gUsbAmpXDeviceConfigurationNode.Attributes.Append(namespaceAttribute);

                            XmlAttribute typeAttribute = xmlDoc.CreateAttribute("xsi:type", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);
                            typeAttribute.Value = "q1:GUsbAmp3DeviceConfiguration";
                            gUsbAmpXDeviceConfigurationNode.Attributes.Append(typeAttribute);

                            // 2. Convert the gUsbAmpDeviceConfigurationNode in order to be compatible with the new GUsbAmpXDeviceConfiguration
                            this.ConvertDeviceConfigurationNode(xmlDoc, gUsbAmpDeviceConfigurationNode, ref gUsbAmpXDeviceConfigurationNode);

                            // 3. Add converted gUsbAmpXDeviceConfiguration node to the serialized array
                            if (gUsbAmpConfigurationNode == xConfigurationNode)
                            {
                                // In the surviving configuration the old device node is replaced
                                // in place, keeping its position in the list.
                                gUsbAmpDeviceConfigurationNode.ParentNode.ReplaceChild(gUsbAmpXDeviceConfigurationNode, gUsbAmpDeviceConfigurationNode);
                            }
                            else
                            {
                                // Device nodes of other configurations are appended to the child
                                // of the surviving configuration named like their old parent, so
                                // that child must exist there.
                                xConfigurationNode[gUsbAmpDeviceConfigurationNode.ParentNode.Name].AppendChild(gUsbAmpXDeviceConfigurationNode);
                            }
                        }

                        // 4. Remove unused gUsbAmpConfigurationNodes if we have more than one
                        if (gUsbAmpConfigurationNode != xConfigurationNode)
                        {
                            // After its devices have been moved, a merged-away configuration is
                            // deleted from the document.
                            gUsbAmpConfigurationNode.ParentNode.RemoveChild(gUsbAmpConfigurationNode);
                        }
                    }
                }
            }
            // The reader has been disposed by this point, so the target path may be the same file
            // as the source.
            using (XmlTextWriter writer = new XmlTextWriter(targetFilePath, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                xmlDoc.Save(writer);
            }
        }

        private void ConvertTypeInformationFile(string sourceFilePath, string targetFilePath)
        {
            XmlDocument xmlDoc = new XmlDocument();

            using (XmlTextReader reader = new XmlTextReader(sourceFilePath))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.XmlResolver = null;
                xmlDoc.Load(reader);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

                // update dll name
                XmlNodeList typeInfoNodes = xmlDoc.SelectNodes("//TypeInfo[AssemblyName='gUsbAmpComponent.dll'] | //TypeInfo[AssemblyName='gUsbAmpComponent30.dll']", nsmgr);
                foreach (XmlNode typeInfoNode in typeInfoNodes)
                {
                    // The assembly name becomes the file name, without directory, of the assembly
                    // that defines GUsbAmp3Component.
                    typeInfoNode["AssemblyName"].InnerText = Path.GetFileName(System.Reflection.Assembly.GetAssembly(typeof(GUsbAmp3Component)).Location);
                    // Only the two configuration classes are renamed; other types listed for those
                    // assemblies keep their ClassName.
                    if (typeInfoNode["ClassName"].InnerText.Equals("GUsbAmp.GUsbAmpConfiguration")
                        || typeInfoNode["ClassName"].InnerText.Equals("GUsbAmp30.GUsbAmpConfiguration30"))
                    {
                        typeInfoNode["ClassName"].InnerText = "GUsbAmp3Component.GUsbAmpXConfiguration";
                    }
                }

            }
            using (XmlTextWriter writer = new XmlTextWriter(targetFilePath, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                xmlDoc.Save(writer);
            }
        }

        /// <summary>
        /// Copies each child of oldNode into newParentNode as a freshly created node, renaming
        /// elements to the new names and recursing into children, so the old subtree is rebuilt
        /// under the new parent.
        /// </summary>
        private void ConvertDeviceConfigurationNode(XmlDocument xmlDoc, XmlNode oldNode, ref XmlNode newParentNode)
        {
            // convert recursively
            foreach (XmlNode oldChildNode in oldNode.ChildNodes)
            {
                // translate old nodes into new naming
                string localName = oldChildNode.Name;
                // The exact names Reference and Ground become CommonReference and CommonGround.
                if (oldChildNode.LocalName.Equals("Reference"))
                {
                    localName = "CommonReference";
                }
                else if (oldChildNode.LocalName.Equals("Ground"))
                {
                    localName = "CommonGround";
                }
                else if (oldChildNode.LocalName.StartsWith("Reference") && Char.IsDigit(oldChildNode.LocalName[oldChildNode.LocalName.Length - 1]))
                {
                    // Only the last character is kept as the suffix, for example Reference3
                    // becomes Ref3.
                    localName = String.Format("Ref{0}", oldChildNode.LocalName[oldChildNode.LocalName.Length - 1]);
                }
                else if (oldChildNode.LocalName.StartsWith("Ground") && Char.IsDigit(oldChildNode.LocalName[oldChildNode.LocalName.Length - 1]))
                {
                    localName = String.Format("Gnd{0}", oldChildNode.LocalName[oldChildNode.LocalName.Length - 1]);
                }
                else if (newParentNode.LocalName.Equals("Filter") && oldChildNode.LocalName.Equals("SamplingRate"))
                {
                    localName = "SampleRate";
                }
                else if (oldChildNode.LocalName.Equals("EnableTriggerLine"))
                {
                    // skip old node
                    continue;
                }
                else if (oldChildNode.LocalName.Equals("EnableSc"))
                {
                    localName = "EnableSC";
                }

                // The new node has the same node type as the old one; elements get the q1 prefix
                // and the GUsbAmp3Component namespace.
                XmlNode newChildNode = xmlDoc.CreateNode(oldChildNode.NodeType, "q1", localName, "GUsbAmp3Component");

                // move old trigger node -> add new boolean node IsTrigger into digital io signal description, add new source device node
                if (newChildNode.LocalName.Equals("AsynchronSignalDescription") && newParentNode.LocalName.Equals("DigitalIOSettings"))
                {
                    // The wrappers are created only to read their line counts.
                    GUsbAmp3DeviceWrapper wrapper = new GUsbAmp3DeviceWrapper("");

                    // determine what belongs to the not converted legacy combined trigger line we need to determine the number of trigger lines for the actual device
                    int totalNumberOfDigitalIOLines = wrapper.NumberOfTriggerLines + wrapper.NumberOfDigitalInputs + wrapper.NumberOfDigitalOutputs;
                    int legacyTriggerLine = wrapper.NumberOfTriggerLines;

                    // if we have a g.USBAmpAmp we just need to add the trigger node if it actually is such a node
                    int legacyTriggerLineOrg = (new GUsbAmp2DeviceWrapper(string.Empty)).NumberOfTriggerLines;

                    // nodeCount is the length of the old signal list; connectorCount is how many
                    // descriptions were already converted, which is this description's index in
                    // the new list.
                    int nodeCount = oldChildNode.ParentNode.ChildNodes.Count;
                    int connectorCount = newParentNode.ChildNodes.Count;

                    XmlElement isTriggerNode = xmlDoc.CreateElement("q1", "IsTrigger", "GUsbAmp3Component");
                    // An old list exactly as long as all 3.x digital lines is read with the 3.x
                    // trigger count, any other length with the 2.x one; for example, with one
                    // trigger line only the description at index 0 gets true.
                    if( nodeCount == totalNumberOfDigitalIOLines)
                    {
                        // for g.USBamp (3.x)
                        isTriggerNode.InnerText = (connectorCount < legacyTriggerLine).ToString().ToLower();
                    }
                    else
                    {
                        // for g.USBAmp (2.x)
                        isTriggerNode.InnerText = (connectorCount < legacyTriggerLineOrg).ToString().ToLower();
                    }
                    // IsTrigger is appended before the recursion below, so it comes before the
                    // copied children.
                    newChildNode.AppendChild(isTriggerNode);
                }

                // An element with children is converted recursively, with the new node as the
                // parent of its converted children.
                if (oldChildNode.HasChildNodes)
                {
                    // recursive part
                    this.ConvertDeviceConfigurationNode(xmlDoc, oldChildNode, ref newChildNode);
                }
                else if (oldChildNode.NodeType == XmlNodeType.Text)
                {
                    // translate values if necessary
                    string value = oldChildNode.Value;
                    // The check uses the old text node's parent and grandparent, so it matches
                    // only text directly inside Filter/Type.
                    if ((oldChildNode.ParentNode.ParentNode.LocalName).Equals("Filter")
                     && (oldChildNode.ParentNode.LocalName).Equals("Type"))
                    {
                        // NA and Chebychef are mapped to the FilterTypes names NotSet and
                        // Chebychev; other values pass through unchanged.
                        if (oldChildNode.Value.Equals("NA"))
                        {
                            value = "NotSet";
                        }
                        else if (oldChildNode.Value.Equals("Chebychef"))
                        {
                            value = "Chebychev";
                        }
                    }
                    newChildNode.Value = value;
                }

                // Each child is attached only after its own subtree has been built.
                newParentNode.AppendChild(newChildNode);
            }
        }

        #endregion private methods ==============

    }
}
