using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FendaRel;
using Version = FendaRel.Version;

namespace FendaRel
{
	/// <summary>
	/// Converts a file of one format into another.
	/// </summary>
	public interface DataFileConverter
	{
		string SourceFileExtension { get; }
		string TargetFileExtension { get; }
		void Convert(string sourceFilePath, string targetFilePath);
	}
}

namespace ConfigurationFileConverter
{
	/// <summary>
	/// Converts a configuration file (and its .typeinfo file) written by an older version.
	/// </summary>
	public interface IConfigurationFileConverter : DataFileConverter
	{
		Version SourceVersion { get; }
		Version TargetVersion { get; }
		bool ConversionNecessary(string sourceFilePath, Version currentVersion);
	}

	/// <summary>
	/// Registry of the configuration file converters that components add on Init. Before a
	/// configuration is loaded, ConvertIfNecessary runs, in the order of their target versions,
	/// every converter that finds the file in need of it.
	/// </summary>
	public class ConfigurationFileConverter
	{
		public const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

		private static ConfigurationFileConverter m_Instance = null;

		private List<IConfigurationFileConverter> m_Converters = new List<IConfigurationFileConverter>();

		/// <summary>
		/// Filter of the dialog that asks where to save a converted file.
		/// </summary>
		public string ConfigurationFilenameFilter { private get; set; }

		private ConfigurationFileConverter()
		{
		}

		public static ConfigurationFileConverter GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new ConfigurationFileConverter();
			}
			return m_Instance;
		}

		public void AddConverter(IConfigurationFileConverter converter)
		{
			m_Converters.Add(converter);
		}

		/// <summary>
		/// Returns the file to load: fileName itself when no conversion was needed or
		/// silentlyReplace is set (the original is then overwritten), else the file the user chose
		/// for the converted configuration, or null when the user cancelled.
		/// </summary>
		public string ConvertIfNecessary(string fileName, Version currentVersion, bool silentlyReplace)
		{
			string current = fileName;
			foreach (IConfigurationFileConverter converter in m_Converters.OrderBy(c => c.TargetVersion, Comparer<Version>.Create((a, b) => a < b ? -1 : (b < a ? 1 : 0))))
			{
				if (!converter.ConversionNecessary(current, currentVersion))
					continue;
				string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + converter.TargetFileExtension);
				Logger.GetInstance().LogMessage("ConfigurationFileConverter: converting " + current + " to version " + converter.TargetVersion);
				converter.Convert(current, target);
				current = target;
			}
			if (current == fileName)
				return fileName;

			string result = fileName;
			if (!silentlyReplace)
			{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					dialog.Title = "Save converted configuration";
					dialog.Filter = ConfigurationFilenameFilter;
					dialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(fileName));
					dialog.FileName = Path.GetFileName(fileName);
					if (dialog.ShowDialog() != DialogResult.OK)
						return null;
					result = dialog.FileName;
				}
			}
			File.Copy(current, result, true);
			File.Copy(current + ConfigurationStore.TypeInfoFileNameSuffix, result + ConfigurationStore.TypeInfoFileNameSuffix, true);
			return result;
		}
	}
}
