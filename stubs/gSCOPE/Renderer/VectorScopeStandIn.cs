// Stand-in for the COM scope renderer's VectorScope coclass (outside code that cannot be had
// here), compiled into Interop.gSCOPE_qtLib: it keeps the plot (axis) settings it is handed and
// answers the getters with them. It draws nothing.
using System.Collections.Generic;
using System.Linq;

namespace gSCOPE_qtLib
{
	#pragma warning disable 1591

	public class VectorScopeStandIn : VectorScope
	{
		private readonly Dictionary<uint, string[]> _names = new Dictionary<uint, string[]>();
		private readonly Dictionary<uint, int> _types = new Dictionary<uint, int>();
		private readonly Dictionary<uint, double> _vScaling = new Dictionary<uint, double>();
		private readonly Dictionary<uint, double> _offsets = new Dictionary<uint, double>();
		private readonly Dictionary<uint, string> _paperColors = new Dictionary<uint, string>();
		private readonly Dictionary<uint, string> _gridColors = new Dictionary<uint, string>();
		// keyed by colour slot, then axis
		private readonly Dictionary<uint, Dictionary<uint, string>> _dataColors = new Dictionary<uint, Dictionary<uint, string>>();

		public string GeneralAmplitudeScaling { get; private set; }
		public string GeneralAmplitudeOffset { get; private set; }
		/// <summary>The last one-off autoscale asked for: "Global" or "Individual".</summary>
		public string Autoscale { get; private set; }
		public gMONcreatorMontageImpl Montage { get; private set; }

		private static T[] Get<T>(Dictionary<uint, T> values, uint n, byte[] axes, T unset)
		{
			return StandInData.Values<uint>(axes, n).Select(a => values.ContainsKey(a) ? values[a] : unset).ToArray();
		}

		private static void Set<T>(Dictionary<uint, T> values, uint n, byte[] axes, T[] newValues)
		{
			uint[] a = StandInData.Values<uint>(axes, n);
			for (int i = 0; i < n; i++)
				values[a[i]] = newValues[i];
		}

		private Dictionary<uint, string> DataColors(uint slot)
		{
			if (!_dataColors.ContainsKey(slot))
				_dataColors[slot] = new Dictionary<uint, string>();
			return _dataColors[slot];
		}

		public void layout() { }

		// The renderer's own Qt dialogs are not part of the stand-in.
		public void COMshowChannelDialog() { }
		public void COMshowArrangementDialog() { }
		public void COMshowColorDialog() { }

		public void COMautoscaleGlobal() { Autoscale = "Global"; }
		public void COMautoscaleIndividual() { Autoscale = "Individual"; }

		public void COMsetGeneralAmplitudeScaling(string p_newAmplitudeScaling, string p_newAmplitudeOffset)
		{
			GeneralAmplitudeScaling = p_newAmplitudeScaling;
			GeneralAmplitudeOffset = p_newAmplitudeOffset;
		}

		public void COMsetAmplitudeScaling(uint p_nrAxes, byte[] p_axisNumber, byte[] p_vScaling, byte[] p_offset)
		{
			Set(_vScaling, p_nrAxes, p_axisNumber, StandInData.Values<double>(p_vScaling, p_nrAxes));
			Set(_offsets, p_nrAxes, p_axisNumber, StandInData.Values<double>(p_offset, p_nrAxes));
		}

		public byte[] COMgetAmplitudeVScaling(uint p_nrAxes, byte[] p_axisNumber) { return StandInData.Bytes(Get(_vScaling, p_nrAxes, p_axisNumber, 1.0)); }
		public byte[] COMgetAmplitudeOffset(uint p_nrAxes, byte[] p_axisNumber) { return StandInData.Bytes(Get(_offsets, p_nrAxes, p_axisNumber, 0.0)); }

		public void COMsetAxisName(uint p_axisIndex, string[] p_labels) { _names[p_axisIndex] = (string[])p_labels.Clone(); }

		public string[] COMgetAxisName(uint p_nrAxes, byte[] p_axisNumber, ref byte[] p_entriesPerAxis)
		{
			string[][] names = Get(_names, p_nrAxes, p_axisNumber, new string[0]);
			p_entriesPerAxis = StandInData.Bytes(names.Select(x => (uint)x.Length).ToArray());
			return names.SelectMany(x => x).ToArray();
		}

		public void COMsetAxisType(uint p_nrAxes, byte[] p_axisNumber, byte[] p_channelType) { Set(_types, p_nrAxes, p_axisNumber, StandInData.Values<int>(p_channelType, p_nrAxes)); }
		public byte[] COMgetAxisType(uint p_nrAxes, byte[] p_axisNumber) { return StandInData.Bytes(Get(_types, p_nrAxes, p_axisNumber, 0)); }

		public void COMsetDataColor(uint p_nrAxes, byte[] p_axisNumber, uint p_axisColorIndex, string[] p_dataColor) { Set(DataColors(p_axisColorIndex), p_nrAxes, p_axisNumber, p_dataColor); }
		public string[] COMgetDataColor(uint p_nrAxes, byte[] p_axisNumber, uint p_axisColorIndex) { return Get(DataColors(p_axisColorIndex), p_nrAxes, p_axisNumber, "#000000"); }
		public void COMsetPaperColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_paperColor) { Set(_paperColors, p_nrAxes, p_axisNumber, p_paperColor); }
		public string[] COMgetPaperColor(uint p_nrAxes, byte[] p_axisNumber) { return Get(_paperColors, p_nrAxes, p_axisNumber, "#FFFFFF"); }
		public void COMsetGridColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_gridColor) { Set(_gridColors, p_nrAxes, p_axisNumber, p_gridColor); }
		public string[] COMgetGridColor(uint p_nrAxes, byte[] p_axisNumber) { return Get(_gridColors, p_nrAxes, p_axisNumber, "#C0C0C0"); }

		public void COMsetMontage(gMONcreatorMontageImpl p_montage) { Montage = p_montage; }

		// Called by the renderer's own widgets only; the stand-in has none.
		public void forwardArrangementChanged() { }
		public void forwardDisplayedTimeChanged() { }
		public void forwardChannelScalingChanged() { }
		public void forwardChannelTypeChanged() { }
		public void forwardChannelNameChanged() { }
		public void forwardDataColorChanged() { }
		public void forwardPaperColorChanged() { }
		public void forwardGridColorChanged() { }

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
