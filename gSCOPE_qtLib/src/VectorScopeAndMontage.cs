/*
 * Declares the managed side of a COM automation contract and exposes no logic of its own. It holds
 * three value structs with a fixed, packed field layout, and dispatch-only interfaces whose
 * methods have no managed body, so the runtime routes each call through IDispatch by its DispId.
 * It also holds event-source interfaces, each with one delegate type per event method, and a plain
 * cursor enum. A caller sets or reads per-axis settings on IVectorScope, attaches a montage object
 * through COMsetMontage, and learns of changes through the calls that arrive on
 * IVectorScopeEvents.
 */
namespace gSCOPE_qtLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout with Pack=4 keeps x and then y as two consecutive 4-byte ints, 8 bytes in
    /// all, so native code reading the struct sees the same bytes; reordering or retyping the
    /// fields changes that layout.
    /// </summary>
    [Guid("3BE838A3-3FAC-BFC4-4C6C-37C44D030252")]
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct QPoint
    {
        public int x;

        public int y;
    }

    /// <summary>
    /// Holds the four edge coordinates rather than a size, stored in the order left, top, right,
    /// bottom, which gives 16 bytes; that field order is the memory order, so it must stay as
    /// written.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4), Guid("34030F30-E359-4FE6-AB82-39766F5D91EE")]
    public struct QRect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Two 4-byte ints, width then height, 8 bytes in the same packed sequential layout as QPoint.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4), Guid("CB5F84B3-29E5-491D-BA18-5472488EEFBA")]
    public struct QSize
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// ComImport plus InterfaceIsIDispatch means the runtime builds the implementation and each
    /// call is resolved by its DispId, not by the method name or its place in the list; changing a
    /// DispId sends the call to a different member of the COM object.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("245E98F4-02F4-459E-9A63-440667C553D6")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVectorScope
    {
        /// <summary>
        /// These commands take no arguments and return nothing, so their only effect is whatever
        /// the COM object does when it is invoked.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void layout();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void COMshowChannelDialog();
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMshowArrangementDialog();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void COMshowColorDialog();
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMautoscaleGlobal();
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMautoscaleIndividual();
        /// <summary>
        /// The amplitude scaling and offset are passed as BSTR text rather than as numbers, so the
        /// string form is what the COM side receives.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMsetGeneralAmplitudeScaling([In, MarshalAs(UnmanagedType.BStr)] string p_newAmplitudeScaling, [In, MarshalAs(UnmanagedType.BStr)] string p_newAmplitudeOffset);
        /// <summary>
        /// Nothing in this declaration ties p_nrAxes to the lengths of the three byte arrays; the
        /// caller keeps the count and every array consistent, with one entry per axis in the same
        /// order as p_axisNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void COMsetAmplitudeScaling([In] uint p_nrAxes, [In] byte[] p_axisNumber, [In] byte[] p_vScaling, [In] byte[] p_offset);
        /// <summary>
        /// Reads back per-axis values for the axes listed in p_axisNumber and returns them as a
        /// byte array, mirroring the shape of COMsetAmplitudeScaling's inputs.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        byte[] COMgetAmplitudeVScaling([In] uint p_nrAxes, [In] byte[] p_axisNumber);
        [DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        byte[] COMgetAmplitudeOffset([In] uint p_nrAxes, [In] byte[] p_axisNumber);
        /// <summary>
        /// Unlike its neighbours, this method takes a single axis index and a label array instead
        /// of a count and an array of axis numbers.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMsetAxisName([In] uint p_axisIndex, [In] string[] p_labels);
        /// <summary>
        /// p_entriesPerAxis is marshalled in both directions, so the callee may replace it; a
        /// caller reads it after the call to see what the callee wrote.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        string[] COMgetAxisName([In] uint p_nrAxes, [In] byte[] p_axisNumber, [Out, In] ref byte[] p_entriesPerAxis);
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMsetAxisType([In] uint p_nrAxes, [In] byte[] p_axisNumber, [In] byte[] p_channelType);
        [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        byte[] COMgetAxisType([In] uint p_nrAxes, [In] byte[] p_axisNumber);
        /// <summary>
        /// p_axisColorIndex selects which colour slot is set on every listed axis, and colours
        /// travel as strings; the matching getter takes the same index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        void COMsetDataColor([In] uint p_nrAxes, [In] byte[] p_axisNumber, [In] uint p_axisColorIndex, [In] string[] p_dataColor);
        /// <summary>
        /// The DispIds switch between decimal and hex: 0x10 is 16, and DispId(20) below is 0x14, so
        /// the sequence runs without a gap from 1 to 0x1d, which is 29.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        string[] COMgetDataColor([In] uint p_nrAxes, [In] byte[] p_axisNumber, [In] uint p_axisColorIndex);
        /// <summary>
        /// Paper and grid colours use the same count, axis-number and string-array shape as the
        /// data colours, but without a colour-slot index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x11)]
        void COMsetPaperColor([In] uint p_nrAxes, [In] byte[] p_axisNumber, [In] string[] p_paperColor);
        [DispId(0x12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string[] COMgetPaperColor([In] uint p_nrAxes, [In] byte[] p_axisNumber);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        void COMsetGridColor([In] uint p_nrAxes, [In] byte[] p_axisNumber, [In] string[] p_gridColor);
        [DispId(20), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string[] COMgetGridColor([In] uint p_nrAxes, [In] byte[] p_axisNumber);
        /// <summary>
        /// The montage is passed as an interface pointer (UnmanagedType.Interface), not as a copy
        /// of its data.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMsetMontage([In, MarshalAs(UnmanagedType.Interface)] gMONcreatorMontageImpl p_montage);
        /// <summary>
        /// The forward* calls take no arguments and continue the DispId run from 0x16 (22) to 0x1d
        /// (29).
        /// </summary>
        [DispId(0x16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void forwardArrangementChanged();
        [DispId(0x17), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void forwardDisplayedTimeChanged();
        [DispId(0x18), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void forwardChannelScalingChanged();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x19)]
        void forwardChannelTypeChanged();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        void forwardChannelNameChanged();
        [DispId(0x1b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void forwardDataColorChanged();
        [DispId(0x1c), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void forwardPaperColorChanged();
        [DispId(0x1d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void forwardGridColorChanged();
    }

    /// <summary>
    /// A sink receives these calls by DispId; the numbers jump from 3 to 10, so a sink has to use
    /// these exact values rather than counting positions.
    /// </summary>
    [ComImport, Guid("57AE9600-4DE1-4EB4-AA12-4EBAD7B89F32"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface IVectorScopeEvents
    {
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void destroyed_1();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void objectNameChanged([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);
        /// <summary>
        /// Every change event from here down carries a single interface-pointer argument of type
        /// VectorScope.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        void COMchannelSelectionChangeVS([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMarrangementChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMdisplayedTimeChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMchannelScalingChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMchannelTypeChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMchannelNameChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        void COMdataColorChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [DispId(0x11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMpaperColorChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12)]
        void COMgridColorChanged([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);
    }

    /// <summary>
    /// ComVisible(false) keeps these delegate types out of what COM sees; each one has the same
    /// parameters as the event method of the same suffix, so a handler of that type fits the event.
    /// </summary>
    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMarrangementChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMchannelNameChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMchannelScalingChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMchannelTypeChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMdataColorChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMdisplayedTimeChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMgridColorChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    [ComVisible(false)]
    public delegate void IVectorScopeEvents_COMpaperColorChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] VectorScope p0);

    /// <summary>
    /// Matches destroyed_1, which passes no arguments.
    /// </summary>
    [ComVisible(false)]
    public delegate void IVectorScopeEvents_destroyed_1EventHandler();

    /// <summary>
    /// Matches objectNameChanged, which passes the new name as a BSTR.
    /// </summary>
    [ComVisible(false)]
    public delegate void IVectorScopeEvents_objectNameChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);

    /// <summary>
    /// A montage can be loaded from a file name or from a string, and
    /// COMgetSerializedMontageInformation returns it as a single string.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("2BB89A9C-37D1-4012-83F0-D7862CFF6A4A")]
    public interface IgMONcreatorMontageImpl
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void COMloadFromFile([In, MarshalAs(UnmanagedType.BStr)] string p_filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void COMloadFromString([In, MarshalAs(UnmanagedType.BStr)] string p_string_);
        /// <summary>
        /// The return value is marshalled as a BSTR, so callers receive a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string COMgetSerializedMontageInformation();
    }

    /// <summary>
    /// Uses the same DispIds, 2 and 3, and the same signatures as the first two methods of
    /// IVectorScopeEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("E626CC51-93A7-46E8-AD40-65298ABE28AC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
    public interface IgMONcreatorMontageImplEvents
    {
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void destroyed_1();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void objectNameChanged([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);
    }

    /// <summary>
    /// Delegate types for the two montage events, hidden from COM like the scope's delegates.
    /// </summary>
    [ComVisible(false)]
    public delegate void IgMONcreatorMontageImplEvents_destroyed_1EventHandler();

    [ComVisible(false)]
    public delegate void IgMONcreatorMontageImplEvents_objectNameChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);

    /// <summary>
    /// Values run from 0 to 16 without gaps; if a value crosses a boundary as a plain int,
    /// renumbering or inserting a member shifts the meaning of every later value.
    /// </summary>
    public enum MousePointer
    {
        ArrowCursor = 0,
        UpArrowCursor = 1,
        CrossCursor = 2,
        WaitCursor = 3,
        IBeamCursor = 4,
        SizeVerCursor = 5,
        SizeHorCursor = 6,
        SizeBDiagCursor = 7,
        SizeFDiagCursor = 8,
        SizeAllCursor = 9,
        BlankCursor = 10,
        SplitVCursor = 11,
        SplitHCursor = 12,
        PointingHandCursor = 13,
        ForbiddenCursor = 14,
        WhatsThisCursor = 15,
        BusyCursor = 16
    }
}
