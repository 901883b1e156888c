// Stand-in for the COM scope renderer (the Qt "scope server", outside code that cannot be had
// here): the DataFetcher, error-handling and montage coclasses and the base the two scope
// coclasses share, as managed classes compiled into Interop.gSCOPE_qtLib. They keep what they are
// handed and answer the getters with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

	/// <summary>
	/// What the sampled and the vector scope stand-ins share: the settings they keep per channel
	/// (sampled scope) or per axis (vector scope), by index.
	/// </summary>
	public abstract class ScopeStandIn
	{
		private readonly Dictionary<uint, string[]> _names = new Dictionary<uint, string[]>();
		private readonly Dictionary<uint, int> _types = new Dictionary<uint, int>();
		private readonly Dictionary<uint, double> _vScaling = new Dictionary<uint, double>();
		private readonly Dictionary<uint, double> _offsets = new Dictionary<uint, double>();
		private readonly Dictionary<uint, string> _paperColors = new Dictionary<uint, string>();
		private readonly Dictionary<uint, string> _gridColors = new Dictionary<uint, string>();

		public string GeneralAmplitudeScaling { get; private set; }
		public string GeneralAmplitudeOffset { get; private set; }
		/// <summary>The last one-off autoscale asked for: "Global", "Individual" or (sampled scope) "Offset".</summary>
		public string Autoscale { get; protected set; }
		public gMONcreatorMontageImpl Montage { get; private set; }

		protected static T[] Get<T>(Dictionary<uint, T> values, uint n, byte[] indices, T unset)
		{
			return StandInData.Values<uint>(indices, n).Select(i => values.ContainsKey(i) ? values[i] : unset).ToArray();
		}

		protected static void Set<T>(IDictionary<uint, T> values, uint n, byte[] indices, T[] newValues)
		{
			uint[] index = StandInData.Values<uint>(indices, n);
			for (int i = 0; i < n; i++)
				values[index[i]] = newValues[i];
		}

		public void layout() { }

		// The renderer's own Qt dialogs are not part of the stand-in.
		public void COMshowChannelDialog() { }

		public void COMautoscaleGlobal() { Autoscale = "Global"; }
		public void COMautoscaleIndividual() { Autoscale = "Individual"; }

		public void COMsetGeneralAmplitudeScaling(string p_newAmplitudeScaling, string p_newAmplitudeOffset)
		{
			GeneralAmplitudeScaling = p_newAmplitudeScaling;
			GeneralAmplitudeOffset = p_newAmplitudeOffset;
		}

		public void COMsetAmplitudeScaling(uint p_nr, byte[] p_number, byte[] p_vScaling, byte[] p_offset)
		{
			Set(_vScaling, p_nr, p_number, StandInData.Values<double>(p_vScaling, p_nr));
			Set(_offsets, p_nr, p_number, StandInData.Values<double>(p_offset, p_nr));
		}

		public byte[] COMgetAmplitudeVScaling(uint p_nr, byte[] p_number) { return StandInData.Bytes(Get(_vScaling, p_nr, p_number, 1.0)); }
		public byte[] COMgetAmplitudeOffset(uint p_nr, byte[] p_number) { return StandInData.Bytes(Get(_offsets, p_nr, p_number, 0.0)); }

		protected void SetName(uint index, string[] labels) { _names[index] = (string[])labels.Clone(); }

		protected string[] GetNames(uint n, byte[] indices, ref byte[] entriesPerIndex)
		{
			string[][] names = Get(_names, n, indices, new string[0]);
			entriesPerIndex = StandInData.Bytes(names.Select(x => (uint)x.Length).ToArray());
			return names.SelectMany(x => x).ToArray();
		}

		protected void SetTypes(uint n, byte[] indices, byte[] types) { Set(_types, n, indices, StandInData.Values<int>(types, n)); }
		protected byte[] GetTypes(uint n, byte[] indices) { return StandInData.Bytes(Get(_types, n, indices, 0)); }

		public void COMsetPaperColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_paperColor) { Set(_paperColors, p_nrAxes, p_axisNumber, p_paperColor); }
		public string[] COMgetPaperColor(uint p_nrAxes, byte[] p_axisNumber) { return Get(_paperColors, p_nrAxes, p_axisNumber, "#FFFFFF"); }
		public void COMsetGridColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_gridColor) { Set(_gridColors, p_nrAxes, p_axisNumber, p_gridColor); }
		public string[] COMgetGridColor(uint p_nrAxes, byte[] p_axisNumber) { return Get(_gridColors, p_nrAxes, p_axisNumber, "#C0C0C0"); }

		public void COMsetMontage(gMONcreatorMontageImpl p_montage) { Montage = p_montage; }

		// Called by the renderer's own widgets only; the stand-in has none.
		public void forwardChannelScalingChanged() { }
		public void forwardChannelTypeChanged() { }
		public void forwardChannelNameChanged() { }
		public void forwardDataColorChanged() { }
		public void forwardPaperColorChanged() { }
		public void forwardGridColorChanged() { }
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
