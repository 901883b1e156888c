// Stand-in for the COM scope renderer's SampledScope coclass (outside code that cannot be had
// here), compiled into Interop.gSCOPE_qtLib: it keeps the display settings it is handed, per
// channel where they are per channel, and answers the getters with them. It draws nothing.
using System.Collections.Generic;

namespace gSCOPE_qtLib
{
	#pragma warning disable 1591

	public class SampledScopeStandIn : ScopeStandIn, SampledScope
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

		private readonly Dictionary<uint, string> _dataColors = new Dictionary<uint, string>();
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
		public bool ContinuousAutoscale { get; private set; }
		public IList<Definition> MarkerDefinitions { get; } = new List<Definition>();
		public IList<Definition> ChannelStateDefinitions { get; } = new List<Definition>();
		public bool ChannelStatesCompact { get; private set; }
		public bool ChannelStatesShowMessage { get; private set; }
		/// <summary>How often the data were asked to be read again from the beginning.</summary>
		public int DataReadsFromBeginning { get; private set; }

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

		public void COMsetChannelName(uint p_channelIndex, string[] p_labels) { SetName(p_channelIndex, p_labels); }
		public string[] COMgetChannelName(uint p_nrChannels, byte[] p_channelNumber, ref byte[] p_entriesPerChannel) { return GetNames(p_nrChannels, p_channelNumber, ref p_entriesPerChannel); }
		public void COMsetChannelType(uint p_nrChannels, byte[] p_channelNumber, byte[] p_channelType) { SetTypes(p_nrChannels, p_channelNumber, p_channelType); }
		public byte[] COMgetChannelType(uint p_nrChannels, byte[] p_channelNumber) { return GetTypes(p_nrChannels, p_channelNumber); }

		public void COMsetDataColor(uint p_nrChannels, byte[] p_channelNumber, string[] p_dataColor) { Set(_dataColors, p_nrChannels, p_channelNumber, p_dataColor); }
		public string[] COMgetDataColor(uint p_nrChannels, byte[] p_channelNumber) { return Get(_dataColors, p_nrChannels, p_channelNumber, "#000000"); }

		public void COMsetMinChannelHeight(uint p_minChannelHeight) { _minChannelHeight = p_minChannelHeight; }
		public uint COMgetMinChannelHeight() { return _minChannelHeight; }

		// The renderer's own Qt dialogs are not part of the stand-in.
		public void COMshowDataViewerDialog() { }

		public void COMsetZoomFactors(uint p_nrChannels, byte[] p_channelNumbers, byte[] p_zoomFactors) { Set(ZoomFactors, p_nrChannels, p_channelNumbers, StandInData.Values<double>(p_zoomFactors, p_nrChannels)); }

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
		public void COMforceDataReadFromBeginning() { DataReadsFromBeginning++; }

		// Called by the renderer's own widgets only; the stand-in has none.
		public void forwardChannelSelectionChange() { }
		public void forwardMovableCursorTimeChange(double p0) { }
		public void forwardMovableCursorTimeChanging(double p0) { }
		public void forwardSignalAbsoluteTimeChangeRequest(bool p0) { }
		public void forwardNumberOfVerticalGridLinesChange(uint p0) { }
		public void forwardVerticalGridLinesEnable(bool p0) { }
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
