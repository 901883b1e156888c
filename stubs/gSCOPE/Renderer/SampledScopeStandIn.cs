// Stand-in for the COM scope renderer's SampledScope coclass (outside code that cannot be had
// here), compiled into Interop.gSCOPE_qtLib: it keeps the display settings it is handed, per
// channel where they are per channel, and answers the getters with them. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace gSCOPE_qtLib
{
	#pragma warning disable 1591

	public class SampledScopeStandIn : SampledScope
	{
		/// <summary>
		/// A marker or channel state definition as handed to COMaddMarkerDefinition or
		/// COMaddChannelStateDefinition.
		/// </summary>
		public class Definition
		{
			public string Name, Description, ToggleOnText, ToggleOffText;
			public int Type;
			public uint Color;
		}

		private readonly Dictionary<uint, string[]> _names = new Dictionary<uint, string[]>();
		private readonly Dictionary<uint, int> _types = new Dictionary<uint, int>();
		private readonly Dictionary<uint, double> _vScaling = new Dictionary<uint, double>();
		private readonly Dictionary<uint, double> _offsets = new Dictionary<uint, double>();
		private readonly Dictionary<uint, string> _dataColors = new Dictionary<uint, string>();
		private readonly Dictionary<uint, string> _paperColors = new Dictionary<uint, string>();
		private readonly Dictionary<uint, string> _gridColors = new Dictionary<uint, string>();
		private uint[] _selected = new uint[0];
		private uint[] _active = new uint[0];
		private string _timeScaling = "";
		private double _displayedTime = 10;
		private uint _firstDisplayedChannel, _numberDisplayedChannels, _minChannelHeight;
		private uint _verticalGridLines = 10;
		private bool _verticalGridLineDisplay = true, _drawMarkers = true, _cropSignals;
		private double _movableCursorPosition;
		private bool _showAbsoluteTime; // switched in the renderer's own widgets only

		public IDictionary<uint, double> ZoomFactors { get; } = new Dictionary<uint, double>();
		public string GeneralAmplitudeScaling { get; private set; }
		public string GeneralAmplitudeOffset { get; private set; }
		public bool ContinuousAutoscale { get; private set; }
		/// <summary>The last one-off autoscale asked for: "Global", "Individual" or "Offset".</summary>
		public string Autoscale { get; private set; }
		public IList<Definition> MarkerDefinitions { get; } = new List<Definition>();
		public IList<Definition> ChannelStateDefinitions { get; } = new List<Definition>();
		public bool ChannelStatesCompact { get; private set; }
		public bool ChannelStatesShowMessage { get; private set; }
		public gMONcreatorMontageImpl Montage { get; private set; }
		/// <summary>How often the data were asked to be read again from the beginning.</summary>
		public int DataReadsFromBeginning { get; private set; }

		private static T[] Get<T>(Dictionary<uint, T> values, uint n, byte[] channels, T unset)
		{
			return StandInData.Values<uint>(channels, n).Select(c => values.ContainsKey(c) ? values[c] : unset).ToArray();
		}

		private static void Set<T>(Dictionary<uint, T> values, uint n, byte[] channels, T[] newValues)
		{
			uint[] c = StandInData.Values<uint>(channels, n);
			for (int i = 0; i < n; i++)
				values[c[i]] = newValues[i];
		}

		public void layout() { }

		public int COMgetNrSelectedChannels() { return _selected.Length; }
		public byte[] COMgetSelectedChannels(bool p_ignoreInvisibleChannels) { return StandInData.Bytes(_selected); }
		public void COMsetSelectedChannels(byte[] p_selection, bool p_ignoreInvisibleChannels) { _selected = StandInData.Values<uint>(p_selection, (uint)p_selection.Length / 4); }
		public byte[] COMgetActiveChannels(bool p_ignoreInvisibleChannels) { return StandInData.Bytes(_active); }
		public void COMsetActiveChannels(byte[] p_selection, bool p_ignoreInvisibleChannels) { _active = StandInData.Values<uint>(p_selection, (uint)p_selection.Length / 4); }

		public string COMsetTimeScaling(string p_newTimeScale) { return _timeScaling = p_newTimeScale; }
		public string COMgetTimeScaling() { return _timeScaling; }
		public double COMvalidateDisplayedTime(double p_displayedTimeSeconds) { return p_displayedTimeSeconds; }
		public double COMsetDisplayedTime(double p_displayedTimeSeconds) { return _displayedTime = p_displayedTimeSeconds; }
		public double COMgetDisplayedTime() { return _displayedTime; }
		public void COMsetFirstDisplayedChannel(uint p_firstDisplayedChannel) { _firstDisplayedChannel = p_firstDisplayedChannel; }
		public uint COMgetFirstDisplayedChannel() { return _firstDisplayedChannel; }
		public uint COMsetNumberDisplayedChannels(uint p_nrDisplayedChannels) { return _numberDisplayedChannels = p_nrDisplayedChannels; }
		public uint COMgetNumberDisplayedChannels() { return _numberDisplayedChannels; }

		public void COMsetGeneralAmplitudeScaling(string p_newAmplitudeScaling, string p_newAmplitudeOffset)
		{
			GeneralAmplitudeScaling = p_newAmplitudeScaling;
			GeneralAmplitudeOffset = p_newAmplitudeOffset;
		}

		public void COMsetAmplitudeScaling(uint p_nrChannels, byte[] p_channelNumber, byte[] p_vScaling, byte[] p_offset)
		{
			Set(_vScaling, p_nrChannels, p_channelNumber, StandInData.Values<double>(p_vScaling, p_nrChannels));
			Set(_offsets, p_nrChannels, p_channelNumber, StandInData.Values<double>(p_offset, p_nrChannels));
		}

		public byte[] COMgetAmplitudeVScaling(uint p_nrChannels, byte[] p_channelNumber) { return StandInData.Bytes(Get(_vScaling, p_nrChannels, p_channelNumber, 1.0)); }
		public byte[] COMgetAmplitudeOffset(uint p_nrChannels, byte[] p_channelNumber) { return StandInData.Bytes(Get(_offsets, p_nrChannels, p_channelNumber, 0.0)); }

		public void COMsetChannelName(uint p_channelIndex, string[] p_labels) { _names[p_channelIndex] = (string[])p_labels.Clone(); }

		public string[] COMgetChannelName(uint p_nrChannels, byte[] p_channelNumber, ref byte[] p_entriesPerChannel)
		{
			string[][] names = Get(_names, p_nrChannels, p_channelNumber, new string[0]);
			p_entriesPerChannel = StandInData.Bytes(names.Select(x => (uint)x.Length).ToArray());
			return names.SelectMany(x => x).ToArray();
		}

		public void COMsetChannelType(uint p_nrChannels, byte[] p_channelNumber, byte[] p_channelType) { Set(_types, p_nrChannels, p_channelNumber, StandInData.Values<int>(p_channelType, p_nrChannels)); }
		public byte[] COMgetChannelType(uint p_nrChannels, byte[] p_channelNumber) { return StandInData.Bytes(Get(_types, p_nrChannels, p_channelNumber, 0)); }

		public void COMsetDataColor(uint p_nrChannels, byte[] p_channelNumber, string[] p_dataColor) { Set(_dataColors, p_nrChannels, p_channelNumber, p_dataColor); }
		public string[] COMgetDataColor(uint p_nrChannels, byte[] p_channelNumber) { return Get(_dataColors, p_nrChannels, p_channelNumber, "#000000"); }
		public void COMsetPaperColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_paperColor) { Set(_paperColors, p_nrAxes, p_axisNumber, p_paperColor); }
		public string[] COMgetPaperColor(uint p_nrAxes, byte[] p_axisNumber) { return Get(_paperColors, p_nrAxes, p_axisNumber, "#FFFFFF"); }
		public void COMsetGridColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_gridColor) { Set(_gridColors, p_nrAxes, p_axisNumber, p_gridColor); }
		public string[] COMgetGridColor(uint p_nrAxes, byte[] p_axisNumber) { return Get(_gridColors, p_nrAxes, p_axisNumber, "#C0C0C0"); }

		public void COMsetMinChannelHeight(uint p_minChannelHeight) { _minChannelHeight = p_minChannelHeight; }
		public uint COMgetMinChannelHeight() { return _minChannelHeight; }

		// The renderer's own Qt dialogs are not part of the stand-in.
		public void COMshowDataViewerDialog() { }
		public void COMshowChannelDialog() { }

		public void COMsetZoomFactors(uint p_nrChannels, byte[] p_channelNumbers, byte[] p_zoomFactors)
		{
			uint[] channels = StandInData.Values<uint>(p_channelNumbers, p_nrChannels);
			double[] factors = StandInData.Values<double>(p_zoomFactors, p_nrChannels);
			for (int i = 0; i < p_nrChannels; i++)
				ZoomFactors[channels[i]] = factors[i];
		}

		public void COMautoscaleGlobal() { Autoscale = "Global"; }
		public void COMautoscaleIndividual() { Autoscale = "Individual"; }
		public void COMautoOffset() { Autoscale = "Offset"; }
		public void COMsetContinuousAutoscale(bool p_continuousAutoscale) { ContinuousAutoscale = p_continuousAutoscale; }

		public void COMsetDrawMarkers(bool p_drawMarkers) { _drawMarkers = p_drawMarkers; }
		public bool COMgetDrawMarkers() { return _drawMarkers; }

		public void COMaddMarkerDefinition(string p_name, string p_description, int p_type, uint p_color, string p_toggleOnString, string p_toggleOffString)
		{
			MarkerDefinitions.Add(new Definition { Name = p_name, Description = p_description, Type = p_type, Color = p_color, ToggleOnText = p_toggleOnString, ToggleOffText = p_toggleOffString });
		}

		public void COMremoveMarkerDefinition(uint p_index) { MarkerDefinitions.RemoveAt((int)p_index); }
		public void COMclearAllMarkers() { MarkerDefinitions.Clear(); }

		// Not called: the toggle markers in force come with the data through the scope data interface.
		public void COMresetAllActiveToggleMarkers() { }
		public void COMsetActiveToggleMarker(uint p_index) { }

		public void COMsetMovableCursorPosition(double p_movableCursorPosition) { _movableCursorPosition = p_movableCursorPosition; }
		public double COMgetMovableCursorPosition() { return _movableCursorPosition; }
		public bool COMgetShowAbsoluteTime() { return _showAbsoluteTime; }

		public void COMaddChannelStateDefinition(string p_message, uint p_color) { ChannelStateDefinitions.Add(new Definition { Name = p_message, Color = p_color }); }
		public void COMremoveChannelStateDefinition(uint p_index) { ChannelStateDefinitions.RemoveAt((int)p_index); }
		public void COMclearAllChannelStates() { ChannelStateDefinitions.Clear(); }

		public void COMsetChannelStateDisplayMode(bool p_compact, bool p_showMessage)
		{
			ChannelStatesCompact = p_compact;
			ChannelStatesShowMessage = p_showMessage;
		}

		public void COMsetNumberOfVerticalGridLines(uint p_nrVerticalGridLines) { _verticalGridLines = p_nrVerticalGridLines; }
		public uint COMgetNumberOfVerticalGridLines() { return _verticalGridLines; }
		public void COMsetVerticalGridLineDisplay(bool p_verticalGridLineDisplay) { _verticalGridLineDisplay = p_verticalGridLineDisplay; }
		public bool COMgetVerticalGridLineDisplay() { return _verticalGridLineDisplay; }
		public void COMsetCropSignals(bool p_cropSignals) { _cropSignals = p_cropSignals; }
		public bool COMgetCropSignals() { return _cropSignals; }
		public void COMsetMontage(gMONcreatorMontageImpl p_montage) { Montage = p_montage; }
		public void COMforceDataReadFromBeginning() { DataReadsFromBeginning++; }

		// Called by the renderer's own widgets only; the stand-in has none.
		public void forwardChannelSelectionChange() { }
		public void forwardMovableCursorTimeChange(double p0) { }
		public void forwardMovableCursorTimeChanging(double p0) { }
		public void forwardSignalAbsoluteTimeChangeRequest(bool p0) { }
		public void forwardNumberOfVerticalGridLinesChange(uint p0) { }
		public void forwardVerticalGridLinesEnable(bool p0) { }
		public void forwardChannelScalingChanged() { }
		public void forwardChannelTypeChanged() { }
		public void forwardChannelNameChanged() { }
		public void forwardDataColorChanged() { }
		public void forwardPaperColorChanged() { }
		public void forwardGridColorChanged() { }
		public void forwardThresholdChanged() { }

		public event ISampledScopeEvents_destroyed_1EventHandler destroyed_1;
		public event ISampledScopeEvents_objectNameChangedEventHandler objectNameChanged;
		public event ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler COMchannelSelectionChangeSS;
		public event ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler COMmovableCursorTimeChange;
		public event ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler COMmovableCursorTimeChanging;
		public event ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler COMforwardSignalAbsoluteTimeChangeRequest;
		public event ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler COMnumberOfVerticalGridLinesChange;
		public event ISampledScopeEvents_COMverticalGridLinesEnableEventHandler COMverticalGridLinesEnable;
		public event ISampledScopeEvents_COMchannelScalingChangedEventHandler COMchannelScalingChanged;
		public event ISampledScopeEvents_COMchannelTypeChangedEventHandler COMchannelTypeChanged;
		public event ISampledScopeEvents_COMchannelNameChangedEventHandler COMchannelNameChanged;
		public event ISampledScopeEvents_COMdataColorChangedEventHandler COMdataColorChanged;
		public event ISampledScopeEvents_COMpaperColorChangedEventHandler COMpaperColorChanged;
		public event ISampledScopeEvents_COMgridColorChangedEventHandler COMgridColorChanged;
		public event ISampledScopeEvents_COMThresholdChangedEventHandler COMThresholdChanged;
	}

	#pragma warning restore 1591
}
