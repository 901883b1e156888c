/*
 * Declares the dispatch-only COM interface used to drive a scope drawing window, and its event
 * interface with one delegate per event. Calls on IScopeDrawingModuleImpl go through IDispatch
 * with the listed DispIds. They cover enabling, visibility, focus, title and style sheet, screen
 * capture, and attaching a SampledScope or VectorScope as the root item. Events flow the other
 * way: title, icon-text and object-name changes, context-menu requests at a QPoint, and an
 * argument-less COMrequestOwnerHWnd.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using stdole;

namespace gSCOPE_qtLib
{
	[ComImport, Guid("A29819D0-2E73-11E2-81C1-0800200C9A66"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public partial interface IScopeDrawingModuleImpl
	{
		/// <summary>
		/// DispIds on this interface start at 46. The number identifies the method on the server,
		/// so these values must stay exactly as declared.
		/// </summary>
		[DispId(46)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void setEnabled([In] bool p0);

		[DispId(47)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void setDisabled([In] bool p0);

		[DispId(48)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void setWindowModified([In] bool p0);

		[DispId(49)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void setWindowTitle([In, MarshalAs(UnmanagedType.BStr)] string p0);

		[DispId(50)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void setStyleSheet([In, MarshalAs(UnmanagedType.BStr)] string p_styleSheet);

		[DispId(51)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void setFocus();

		[DispId(52)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void setVisible([In] bool p_visible);

		[DispId(53)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void show();

		[DispId(54)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void hide();

		/// <summary>
		/// Besides grab, close is the only method here that returns a value; its bool comes back as
		/// the dispatch call's result.
		/// </summary>
		[DispId(55)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool close();

		[DispId(56)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void raise();

		[DispId(57)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void lower();

		/// <summary>
		/// The result is a stdole IPictureDisp interface. The rectangle is an optional VARIANT
		/// (MarshalAs Struct), so a C# caller may omit it and Type.Missing is passed in its place.
		/// </summary>
		[return: ComAliasName("stdole.IPictureDisp"), MarshalAs(UnmanagedType.Interface)]
		[DispId(58)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		IPictureDisp grab([Optional, In, MarshalAs(UnmanagedType.Struct)] object p_rectangle);

		/// <summary>
		/// This method and the next take the scope objects as COM interfaces, so the argument must
		/// be a SampledScope or VectorScope COM object rather than an arbitrary managed one.
		/// </summary>
		[DispId(59)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMsetRootItemSS([In, MarshalAs(UnmanagedType.Interface)] SampledScope p_ss);

		[DispId(60)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMsetRootItemVS([In, MarshalAs(UnmanagedType.Interface)] VectorScope p_vs);

		/// <summary>
		/// The owner handle travels as a byte array rather than an integer, so the caller has to
		/// turn its handle into bytes before calling.
		/// </summary>
		[DispId(61)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMsetOwnerHWnd([In] byte[] p_ownerHWndBytes);

		/// <summary>
		/// FocusPolicy is an enum and crosses the call as its integer value.
		/// </summary>
		[DispId(62)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMsetFocusPolicy([In] FocusPolicy p_policy);
	}

	/// <summary>
	/// The event interface has its own Guid. Its DispIds are 2, 3, 4, 6, 7 and 8, with 5 skipped,
	/// and a sink must keep these exact numbers.
	/// </summary>
	[ComImport, Guid("9D8063D0-2E73-11E2-81C1-0800200C9A66"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IScopeDrawingModuleImplEvents
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void destroyed_1();

		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void objectNameChanged([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void windowTitleChanged([In, MarshalAs(UnmanagedType.BStr)] string p_title);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void windowIconTextChanged([In, MarshalAs(UnmanagedType.BStr)] string p_iconText);

		/// <summary>
		/// QPoint is passed by value, so the handler gets a copy of the position.
		/// </summary>
		[DispId(7)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void customContextMenuRequested([In] QPoint p_pos);

		/// <summary>
		/// Carries no arguments and handlers return void, so any response has to be made through a
		/// separate call on IScopeDrawingModuleImpl.
		/// </summary>
		[DispId(8)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void COMrequestOwnerHWnd();
	}

	/// <summary>
	/// Each delegate below mirrors the parameters of the IScopeDrawingModuleImplEvents method named
	/// after its prefix, and ComVisible(false) keeps it out of exported type libraries.
	/// </summary>
	[ComVisible(false)]
	public delegate void IScopeDrawingModuleImplEvents_COMrequestOwnerHWndEventHandler();

	/// <summary>
	/// Takes the QPoint by value, the same as the customContextMenuRequested event method.
	/// </summary>
	[ComVisible(false)]
	public delegate void IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler([In] QPoint p_pos);

	[ComVisible(false)]
	public delegate void IScopeDrawingModuleImplEvents_destroyed_1EventHandler();

	[ComVisible(false)]
	public delegate void IScopeDrawingModuleImplEvents_objectNameChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);

	[ComVisible(false)]
	public delegate void IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_iconText);

	[ComVisible(false)]
	public delegate void IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_title);
}
