/*
 * Binds the vector-scope COM class by GUID, and each extern method below is forwarded to the
 * native object under dispatch numbers 1 to 29. Through it a caller lays out the view, opens
 * dialogs and autoscales. It also reads or writes per-axis scaling, names, types and colors, and
 * attaches a montage object of the kind gMONcreatorMontageImplClass creates. Per-axis calls pass
 * an axis count next to a byte array of axis numbers.
 */
using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
/// <summary>
/// 
/// VectorScope.
/// This is the main class for representing data from VectorScopes.
/// 
/// Version: 1.0.0
/// </summary>

[
 ComImport,
 ClassInterface(ClassInterfaceType.None),
 Guid("28296529-4DA1-49FC-8E0B-8B03B55D88ED"),
 TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FAggregatable),
 ComSourceInterfaces(typeof(IVectorScopeEvents))
]
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
public partial class VectorScopeClass: IVectorScope, VectorScope, IVectorScopeEvents_Event
{
/// <summary>
/// Dispatch numbers run consecutively from here to 29 and must match the COM server's numbering,
/// since late-bound callers invoke methods by these numbers.
/// </summary>
[DispId(1)]
[PreserveSig]
extern public virtual void layout();

[DispId(2)]
[PreserveSig]
extern public virtual void COMshowChannelDialog();

[DispId(3)]
[PreserveSig]
extern public virtual void COMshowArrangementDialog();

[DispId(4)]
[PreserveSig]
extern public virtual void COMshowColorDialog();

[DispId(5)]
[PreserveSig]
extern public virtual void COMautoscaleGlobal();

[DispId(6)]
[PreserveSig]
extern public virtual void COMautoscaleIndividual();

/// <summary>
/// Takes no axis list, and scaling and offset are passed as strings. COMsetAmplitudeScaling instead
/// takes per-axis values as byte arrays.
/// </summary>
[DispId(7)]
[PreserveSig]
extern public virtual void COMsetGeneralAmplitudeScaling(
	[In, MarshalAs(UnmanagedType.BStr)] string p_newAmplitudeScaling,
	[In, MarshalAs(UnmanagedType.BStr)] string p_newAmplitudeOffset);

/// <summary>
/// p_nrAxes is a separate count. The axis-number, scaling and offset arrays are marshaled as byte
/// SAFEARRAYs, so scaling and offset values cross the boundary as raw bytes.
/// </summary>
[DispId(8)]
[PreserveSig]
extern public virtual void COMsetAmplitudeScaling(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber,
	[In] System.Byte[] p_vScaling,
	[In] System.Byte[] p_offset);

[DispId(9)]
[PreserveSig]
extern public virtual System.Byte[] COMgetAmplitudeVScaling(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber);

[DispId(10)]
[PreserveSig]
extern public virtual System.Byte[] COMgetAmplitudeOffset(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber);

[DispId(11)]
[PreserveSig]
extern public virtual void COMsetAxisName(
	[In] System.UInt32 p_axisIndex,
	[In] System.String[] p_labels);

/// <summary>
/// p_entriesPerAxis is passed by reference in both directions, so the callee may replace the array
/// the caller supplied. The names themselves come back as a single string array.
/// </summary>
[DispId(12)]
[PreserveSig]
extern public virtual System.String[] COMgetAxisName(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber,
	[In,Out] ref System.Byte[] p_entriesPerAxis);

[DispId(13)]
[PreserveSig]
extern public virtual void COMsetAxisType(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber,
	[In] System.Byte[] p_channelType);

[DispId(14)]
[PreserveSig]
extern public virtual System.Byte[] COMgetAxisType(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber);

/// <summary>
/// Unlike the paper and grid color setters, this one also takes p_axisColorIndex, which
/// COMgetDataColor takes as well.
/// </summary>
[DispId(15)]
[PreserveSig]
extern public virtual void COMsetDataColor(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber,
	[In] System.UInt32 p_axisColorIndex,
	[In] System.String[] p_dataColor);

[DispId(16)]
[PreserveSig]
extern public virtual System.String[] COMgetDataColor(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber,
	[In] System.UInt32 p_axisColorIndex);

[DispId(17)]
[PreserveSig]
extern public virtual void COMsetPaperColor(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber,
	[In] System.String[] p_paperColor);

[DispId(18)]
[PreserveSig]
extern public virtual System.String[] COMgetPaperColor(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber);

[DispId(19)]
[PreserveSig]
extern public virtual void COMsetGridColor(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber,
	[In] System.String[] p_gridColor);

[DispId(20)]
[PreserveSig]
extern public virtual System.String[] COMgetGridColor(
	[In] System.UInt32 p_nrAxes,
	[In] System.Byte[] p_axisNumber);

/// <summary>
/// Takes the montage interface implemented by gMONcreatorMontageImplClass, so a montage loaded
/// there can be handed to this scope.
/// </summary>
[DispId(21)]
[PreserveSig]
extern public virtual void COMsetMontage(
	[In, MarshalAs(UnmanagedType.Interface)] gSCOPE_qtLib.gMONcreatorMontageImpl p_montage);

/// <summary>
/// These forward methods, numbered 22 to 29, take no arguments and return nothing.
/// </summary>
[DispId(22)]
[PreserveSig]
extern public virtual void forwardArrangementChanged();

[DispId(23)]
[PreserveSig]
extern public virtual void forwardDisplayedTimeChanged();

[DispId(24)]
[PreserveSig]
extern public virtual void forwardChannelScalingChanged();

[DispId(25)]
[PreserveSig]
extern public virtual void forwardChannelTypeChanged();

[DispId(26)]
[PreserveSig]
extern public virtual void forwardChannelNameChanged();

[DispId(27)]
[PreserveSig]
extern public virtual void forwardDataColorChanged();

[DispId(28)]
[PreserveSig]
extern public virtual void forwardPaperColorChanged();

[DispId(29)]
[PreserveSig]
extern public virtual void forwardGridColorChanged();


	}
}
