using System;
using System.Globalization;
using System.Xml;

using ConfigurationFileConverter;
using FendaRel;

namespace EPScope
{
	internal class ConfigurationFileConverterTargeting1_10_1_0 : IConfigurationFileConverter, DataFileConverter
	{
		public FendaRel.Version SourceVersion
		{ 
			get
			{
				// A null source version: the decision to convert rests entirely on
				// ConversionNecessary.
				return null;
			}
		}

		public FendaRel.Version TargetVersion
		{
			get
			{
				return new FendaRel.Version(1, 10, 1, 0);
			}
		}

		public string SourceFileExtension
		{
			get
			{
				return "xml";
			}
		}

		public string TargetFileExtension
		{
			get
			{
				return "xml";
			}
		}

		public bool ConversionNecessary(string sourceFilePath, FendaRel.Version currentVersion)
		{
			XmlDocument doc = new XmlDocument();
			using(XmlTextReader reader = new XmlTextReader(sourceFilePath))
			{
				reader.WhitespaceHandling = WhitespaceHandling.None;
				// With the resolver set to null, no external entities or DTDs are fetched while
				// loading.
				reader.XmlResolver = null;
				doc.Load(reader);

				XmlNamespaceManager xmlNsManager = new XmlNamespaceManager(doc.NameTable);
				xmlNsManager.AddNamespace("xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

				var fileVersion = doc.SelectSingleNode("//ConfigurationDataBase[@xsi:type='ApplicationConfiguration']/FileVersion", xmlNsManager);
				if(fileVersion == null)
				{
					// A file without an application FileVersion is treated as needing conversion.
					return true;
				}
				var version = new FendaRel.Version();
				version.Major = int.Parse(fileVersion["Major"].InnerText);
				version.Minor = int.Parse(fileVersion["Minor"].InnerText);
				version.Build = int.Parse(fileVersion["Build"].InnerText);
				version.Revision = int.Parse(fileVersion["Revision"].InnerText);

				XmlNode formatVersionNode = doc.SelectSingleNode("//ConfigurationDataBase[@xsi:type='EPScopeConfiguration']/AppearanceSettings/gSCOPEConfiguration/ProgramConfiguration/FileFormatVersion", xmlNsManager);
				if(formatVersionNode == null)
				{
					/* Format version was first introduced in this configuration version created by gSCOPE source revision 7845,
					 * so before this revision conversion is never necessary */
					return false;
				}
				// The invariant culture makes "1.3" parse the same way on any system locale.
				var formatVersion = double.Parse(formatVersionNode.InnerText, CultureInfo.InvariantCulture);

				/* Only 1.9.1.0 configuration files with file format version less than 1.3 have to be converted */
				return version < TargetVersion && formatVersion < 1.3; 
			}
		}

		public void Convert(string sourceFilePath, string targetFilePath)
		{
			/* Assume that type information files have the same name as their corresponding
			 * configuration files */
			var sourceTypeInfoFilePath = sourceFilePath + ConfigurationStore.TypeInfoFileNameSuffix;
			// The type information file is converted too, so both files must exist.
			var targetTypeInfoFilePath = targetFilePath + ConfigurationStore.TypeInfoFileNameSuffix;

			Logger.GetInstance().LogMessage(string.Format("Convert configuration file '{0}' to '{1}'...", sourceFilePath, targetFilePath));

			ConvertConfigurationFile(sourceFilePath, targetFilePath);
			ConvertTypeInformationFile(sourceTypeInfoFilePath, targetTypeInfoFilePath);
		}

		private void ConvertConfigurationFile(string sourceFilePath, string targetFilePath)
		{
			XmlDocument doc = new XmlDocument();
			using(XmlTextReader reader = new XmlTextReader(sourceFilePath))
			{
				reader.WhitespaceHandling = WhitespaceHandling.None;
				reader.XmlResolver = null;
				doc.Load(reader);

				XmlNamespaceManager xmlNsManager = new XmlNamespaceManager(doc.NameTable);
				xmlNsManager.AddNamespace("xsi", ConfigurationFileConverter.ConfigurationFileConverter.XsiNamespace);

				var epScopeConfigurationNode = doc.SelectSingleNode("//ConfigurationDataBase[@xsi:type='EPScopeConfiguration']", xmlNsManager);
				if(epScopeConfigurationNode != null)
				{
					var formatVersionNode = epScopeConfigurationNode.SelectSingleNode("AppearanceSettings/gSCOPEConfiguration/ProgramConfiguration/FileFormatVersion");
					// The path is relative to the EPScope configuration node. The FileFormatVersion
					// element is only updated when it exists: a file without an application
					// FileVersion is converted whether or not it has one.
					if(formatVersionNode != null)
						formatVersionNode.InnerText = "1.3";
				}
			}

			/* Save changed XML data to target file */
			using(var writer = new XmlTextWriter(targetFilePath, System.Text.Encoding.UTF8))
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				doc.Save(writer);
			}
		}

		private void ConvertTypeInformationFile(string sourceFilePath, string targetFilePath)
		{
			/* Nothing to be changed here, only simple copy */

			XmlDocument doc = new XmlDocument();
			using(XmlTextReader reader = new XmlTextReader(sourceFilePath))
			{
				reader.WhitespaceHandling = WhitespaceHandling.None;
				reader.XmlResolver = null;
				doc.Load(reader);
			}

			/* Copy XML data to target file */
			using(var writer = new XmlTextWriter(targetFilePath, System.Text.Encoding.UTF8))
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				doc.Save(writer);
			}
		}
	}
}
