/*
 * Declares the dispatch-only COM event interface raised by a SampledScope object, plus one
 * delegate type per event. Each interface method is a slot that the COM server calls through
 * IDispatch::Invoke by its DispId, so the number, not the method's position in the list, decides
 * which handler runs. Each delegate copies the parameter list and marshalling of its method, so
 * managed handlers can be typed to match. Most events pass the raising SampledScope as the first
 * argument, five add one value (a double, bool or uint), and the two lowest DispIds carry no scope
 * at all.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib
{
	/// <summary>
	/// The Guid is what ties this managed declaration to the server's event interface, and
	/// InterfaceIsIDispatch means calls arrive through Invoke, so no vtable order is relied on.
	/// </summary>
	[ComImport, Guid("23A1CFA5-2F12-11E2-81C1-0800200C9A66"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISampledScopeEvents
	{
		/// <summary>
		/// DispIds 2 and 3 are the only events here without a SampledScope argument; the object
		/// name below crosses as a BSTR and arrives as a managed string.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void destroyed_1();

		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void objectNameChanged([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);

		/// <summary>
		/// DispIds jump from 3 to 10. Because dispatch matches by number, renumbering or filling
		/// the gap would send the server's calls to the wrong handler.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMchannelSelectionChangeSS([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

		/// <summary>
		/// This event and the next share the same signature and differ only in DispId, 11 versus
		/// 12, so swapping the numbers silently swaps which handler runs.
		/// </summary>
		[DispId(11)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMmovableCursorTimeChange([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] double p1);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMmovableCursorTimeChanging([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] double p1);

		/// <summary>
		/// The bool crosses IDispatch as a VARIANT_BOOL and is converted to a managed bool before
		/// the handler sees it.
		/// </summary>
		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMforwardSignalAbsoluteTimeChangeRequest([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] bool p1);

		/// <summary>
		/// The count is a uint (VT_UI4), so a handler never receives a negative value.
		/// </summary>
		[DispId(14)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMnumberOfVerticalGridLinesChange([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] uint p1);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMverticalGridLinesEnable([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] bool p1);

		/// <summary>
		/// The rest of the events, DispIds 16 to 22, carry only the raising SampledScope, so a
		/// handler must query that object to learn what changed.
		/// </summary>
		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMchannelScalingChanged([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

		[DispId(17)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMchannelTypeChanged([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

		[DispId(18)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMchannelNameChanged([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

		[DispId(19)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMdataColorChanged([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

		[DispId(20)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMpaperColorChanged([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMgridColorChanged([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMThresholdChanged([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);
	}

	/// <summary>
	/// Each delegate below repeats the parameters and marshalling attributes of the interface
	/// method named after the ISampledScopeEvents_ prefix. ComVisible(false) keeps these types out
	/// of any type library exported from this assembly.
	/// </summary>
	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMThresholdChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMchannelNameChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMchannelScalingChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMchannelTypeChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMdataColorChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] bool p1);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMgridColorChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	/// <summary>
	/// The double keeps the same meaning as in the COMmovableCursorTimeChange method above.
	/// </summary>
	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] double p1);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] double p1);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] uint p1);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMpaperColorChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0);

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_COMverticalGridLinesEnableEventHandler([In, MarshalAs(UnmanagedType.Interface)] SampledScope p0, [In] bool p1);

	/// <summary>
	/// Has no parameters, matching destroyed_1 at DispId 2.
	/// </summary>
	[ComVisible(false)]
	public delegate void ISampledScopeEvents_destroyed_1EventHandler();

	[ComVisible(false)]
	public delegate void ISampledScopeEvents_objectNameChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);
}
