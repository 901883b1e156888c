// Stand-in for the COM scope renderer (the Qt "scope server", outside code that cannot be had
// here): the DataFetcher, error-handling and montage coclasses, as managed classes compiled into
// Interop.gSCOPE_qtLib. They keep what they are handed and answer the getters with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace gSCOPE_qtLib
{
	#pragma warning disable 1591

	/// <summary>
	/// The renderer's error state, shared by all its objects: a failing call leaves its message
	/// here until getError reads it.
	/// </summary>
	public class GScopeCOMErrorHandlingStandIn : GScopeCOMErrorHandling
	{
		private static readonly object _lock = new object();
		private static string _error;

		internal static void Report(string error)
		{
			lock (_lock) _error = error;
		}

		public bool hasError()
		{
			lock (_lock) return _error != null;
		}

		public string getError()
		{
			lock (_lock)
			{
				string error = _error;
				_error = null;
				return error;
			}
		}

		public event IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler destroyed_1;
		public event IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler objectNameChanged;
	}

	/// <summary>
	/// Connects the scopes to their scope data interface, named by process, hashed subsystem and
	/// destination, and holds the XML configuration.
	/// </summary>
	public class DataFetcherStandIn : DataFetcher
	{
		public uint ProcessId { get; private set; }
		public string SubsysId { get; private set; }
		public uint DestinationId { get; private set; }
		public IList<object> Scopes { get; } = new List<object>();
		public int UIConfigurationOverride { get; private set; }
		private string _configuration = "<gSCOPEConfiguration />";

		public void COMinitialize(uint p_pID, string p_subsysID, uint p_destID)
		{
			ProcessId = p_pID;
			SubsysId = p_subsysID;
			DestinationId = p_destID;
		}

		public void COMregisterScopeModuleSS(SampledScope p_ss, int p_UIconfigurationOverride)
		{
			Scopes.Add(p_ss);
			UIConfigurationOverride = p_UIconfigurationOverride;
		}

		public void COMregisterScopeModuleVS(VectorScope p_vs, int p_UIconfigurationOverride)
		{
			Scopes.Add(p_vs);
			UIConfigurationOverride = p_UIconfigurationOverride;
		}

		public int COMgetNrOfScopes()
		{
			return Scopes.Count;
		}

		public string COMgetXMLConfigAsString()
		{
			return _configuration;
		}

		public void COMsetXMLConfigAsString(string p_config)
		{
			if (StandInData.Load(p_config) != null)
				_configuration = p_config;
		}

		public event IDataFetcherEvents_destroyed_1EventHandler destroyed_1;
		public event IDataFetcherEvents_objectNameChangedEventHandler objectNameChanged;
	}

	/// <summary>
	/// An electrode montage, kept as the XML it was loaded from.
	/// </summary>
	public class gMONcreatorMontageImplStandIn : gMONcreatorMontageImpl
	{
		private string _montage = "";

		public void COMloadFromFile(string p_filename)
		{
			string text;
			try
			{
				text = File.ReadAllText(p_filename);
			}
			catch (Exception e)
			{
				GScopeCOMErrorHandlingStandIn.Report(e.Message);
				return;
			}
			COMloadFromString(text);
		}

		public void COMloadFromString(string p_string_)
		{
			if (StandInData.Load(p_string_) != null)
				_montage = p_string_;
		}

		public string COMgetSerializedMontageInformation()
		{
			return _montage;
		}

		public event IgMONcreatorMontageImplEvents_destroyed_1EventHandler destroyed_1;
		public event IgMONcreatorMontageImplEvents_objectNameChangedEventHandler objectNameChanged;
	}

	internal static class StandInData
	{
		/// <summary>
		/// Parses XML text; text that is no XML is reported as the renderer's error.
		/// </summary>
		internal static XDocument Load(string text)
		{
			try
			{
				return XDocument.Parse(text);
			}
			catch (Exception e)
			{
				GScopeCOMErrorHandlingStandIn.Report(e.Message);
				return null;
			}
		}

		/// <summary>
		/// Reads n values of T from the front of a byte array.
		/// </summary>
		internal static T[] Values<T>(byte[] bytes, uint n) where T : struct
		{
			T[] values = new T[n];
			Buffer.BlockCopy(bytes, 0, values, 0, Buffer.ByteLength(values));
			return values;
		}

		internal static byte[] Bytes<T>(T[] values) where T : struct
		{
			byte[] bytes = new byte[Buffer.ByteLength(values)];
			Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
			return bytes;
		}
	}

	#pragma warning restore 1591
}
