// Stand-in for the COM scope renderer's VectorScope coclass (outside code that cannot be had
// here), compiled into Interop.gSCOPE_qtLib: it keeps the plot (axis) settings it is handed and
// answers the getters with them. It draws nothing.
using System.Collections.Generic;

namespace gSCOPE_qtLib
{
	#pragma warning disable 1591

	public class VectorScopeStandIn : ScopeStandIn, VectorScope
	{
		// keyed by colour slot, then axis
		private readonly Dictionary<uint, Dictionary<uint, string>> _dataColors = new Dictionary<uint, Dictionary<uint, string>>();

		private Dictionary<uint, string> DataColors(uint slot)
		{
			if (!_dataColors.ContainsKey(slot))
				_dataColors[slot] = new Dictionary<uint, string>();
			return _dataColors[slot];
		}

		// The renderer's own Qt dialogs are not part of the stand-in.
		public void COMshowArrangementDialog() { }
		public void COMshowColorDialog() { }

		public void COMsetAxisName(uint p_axisIndex, string[] p_labels) { SetName(p_axisIndex, p_labels); }
		public string[] COMgetAxisName(uint p_nrAxes, byte[] p_axisNumber, ref byte[] p_entriesPerAxis) { return GetNames(p_nrAxes, p_axisNumber, ref p_entriesPerAxis); }
		public void COMsetAxisType(uint p_nrAxes, byte[] p_axisNumber, byte[] p_channelType) { SetTypes(p_nrAxes, p_axisNumber, p_channelType); }
		public byte[] COMgetAxisType(uint p_nrAxes, byte[] p_axisNumber) { return GetTypes(p_nrAxes, p_axisNumber); }

		public void COMsetDataColor(uint p_nrAxes, byte[] p_axisNumber, uint p_axisColorIndex, string[] p_dataColor) { Set(DataColors(p_axisColorIndex), p_nrAxes, p_axisNumber, p_dataColor); }
		public string[] COMgetDataColor(uint p_nrAxes, byte[] p_axisNumber, uint p_axisColorIndex) { return Get(DataColors(p_axisColorIndex), p_nrAxes, p_axisNumber, "#000000"); }

		// Called by the renderer's own widgets only; the stand-in has none.
		public void forwardArrangementChanged() { }
		public void forwardDisplayedTimeChanged() { }

		public event IVectorScopeEvents_destroyed_1EventHandler destroyed_1;
		public event IVectorScopeEvents_objectNameChangedEventHandler objectNameChanged;
		public event IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler COMchannelSelectionChangeVS;
		public event IVectorScopeEvents_COMarrangementChangedEventHandler COMarrangementChanged;
		public event IVectorScopeEvents_COMdisplayedTimeChangedEventHandler COMdisplayedTimeChanged;
		public event IVectorScopeEvents_COMchannelScalingChangedEventHandler COMchannelScalingChanged;
		public event IVectorScopeEvents_COMchannelTypeChangedEventHandler COMchannelTypeChanged;
		public event IVectorScopeEvents_COMchannelNameChangedEventHandler COMchannelNameChanged;
		public event IVectorScopeEvents_COMdataColorChangedEventHandler COMdataColorChanged;
		public event IVectorScopeEvents_COMpaperColorChangedEventHandler COMpaperColorChanged;
		public event IVectorScopeEvents_COMgridColorChangedEventHandler COMgridColorChanged;
	}

	#pragma warning restore 1591
}
