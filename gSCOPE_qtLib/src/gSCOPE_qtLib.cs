/*
 * Declares managed bindings for a COM type library: a focus-policy enum, IDispatch-only interfaces
 * for a data fetcher and an error reporter, their event interfaces and delegate types, an event
 * sink, and two creatable co-classes. Calls on the co-classes have no managed body; the runtime
 * sends each one to the COM object by its DispId, so these ids must agree with the server's type
 * library. Events flow the other way: the COM object calls the sink's methods, and the sink
 * forwards each call to the delegate stored in its matching field.
 */
namespace gSCOPE_qtLib
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	#region Enumerations

	#pragma warning disable 1591

	/// <summary>
	/// The values combine as bits: StrongFocus 0xB is 0x8 | ClickFocus 0x2 | TabFocus 0x1, and
	/// WheelFocus 0xF adds 0x4, so (policy &amp; ClickFocus) != 0 holds for ClickFocus, StrongFocus
	/// and WheelFocus alike.
	/// </summary>
	public enum FocusPolicy
	{
		NoFocus = 0,
		TabFocus = 0x1,
		ClickFocus = 0x2,
		StrongFocus = 0xB,
		WheelFocus = 0xF
	}

	#pragma warning restore 1591

	#endregion

	#region Interfaces

	#pragma warning disable 1591

	/// <summary>
	/// The Guid identifies the interface to COM, and the dispatch attributes make every call go
	/// through IDispatch, so members are found by DispId rather than by vtable slot.
	/// </summary>
	[ComImport, Guid("131A3E60-2F12-11E2-81C1-0800200C9A66")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDataFetcher
	{
		/// <summary>
		/// DispIds 1 and 2 differ only in the scope type they accept; both take the same int
		/// override.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void COMregisterScopeModuleSS(
			[In, MarshalAs(UnmanagedType.Interface)] SampledScope p_ss,
			[In] int p_UIconfigurationOverride);
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void COMregisterScopeModuleVS(
			[In, MarshalAs(UnmanagedType.Interface)] VectorScope p_vs,
			[In] int p_UIconfigurationOverride);
		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int COMgetNrOfScopes();
		/// <summary>
		/// The string crosses as a BSTR that the marshaller allocates for the call and frees
		/// afterwards.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void COMinitialize([In] uint p_pID, [In, MarshalAs(UnmanagedType.BStr)] string p_subsysID, [In] uint p_destID);
		/// <summary>
		/// The returned BSTR is converted to a managed string and released by the marshaller, so
		/// callers never free it themselves.
		/// </summary>
		[DispId(5)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string COMgetXMLConfigAsString();
		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void COMsetXMLConfigAsString([In, MarshalAs(UnmanagedType.BStr)] string p_config);
	}

	/// <summary>
	/// This is an outgoing interface that the COM object calls to raise events.
	/// </summary>
	[ComImport, Guid("23A1CFA0-2F12-11E2-81C1-0800200C9A66")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDataFetcherEvents
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void destroyed_1();
		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void objectNameChanged([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);
	}

	/// <summary>
	/// These delegate types are hidden from COM and serve only managed subscribers.
	/// </summary>
	[ComVisible(false)]
	public delegate void IDataFetcherEvents_destroyed_1EventHandler();
	[ComVisible(false)]
	public delegate void IDataFetcherEvents_objectNameChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);

	/// <summary>
	/// Error state is read through two dispatch calls: hasError returns a flag, and getError
	/// returns the text as a BSTR converted to a managed string.
	/// </summary>
	[ComImport, Guid("AF38C806-95E9-4ACE-9130-0D9860E50381")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IGScopeCOMErrorHandling
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getError();
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		bool hasError();
	}

	[ComImport, Guid("322254ED-3040-4A34-B029-AAF1F9B8383B")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IGScopeCOMErrorHandlingEvents
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void destroyed_1();
		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void objectNameChanged([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);
	}

	[ComVisible(false)]
	public delegate void IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler();
	[ComVisible(false)]
	public delegate void IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string p_objectName);

	/// <summary>
	/// With ClassInterfaceType.None, COM sees only the implemented event interface. Each method
	/// forwards to the delegate in its field when one is set.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class IScopeDrawingModuleImplEvents_SinkHelper : IScopeDrawingModuleImplEvents
	{
		public int m_dwCookie;
		/// <summary>
		/// Each field holds one subscriber delegate. While a field is null, its event method
		/// returns without doing anything.
		/// </summary>
		public IScopeDrawingModuleImplEvents_destroyed_1EventHandler m_destroyed_1Delegate;
		public IScopeDrawingModuleImplEvents_objectNameChangedEventHandler m_objectNameChangedDelegate;
		public IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler m_windowTitleChangedDelegate;
		public IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler m_windowIconTextChangedDelegate;
		public IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler m_customContextMenuRequestedDelegate;
		public IScopeDrawingModuleImplEvents_COMrequestOwnerHWndEventHandler m_COMrequestOwnerHWndDelegate;

		/// <summary>
		/// Because a delegate may be multicast, every subscriber runs in turn, and an exception
		/// from one skips the rest and propagates back into the COM caller.
		/// </summary>
		public void destroyed_1()
		{
			if (m_destroyed_1Delegate != null)
			{
				m_destroyed_1Delegate();
				return;
			}
		}

		public void objectNameChanged(string p_objectName)
		{
			if (m_objectNameChangedDelegate != null)
			{
				m_objectNameChangedDelegate(p_objectName);
				return;
			}
		}

		public void windowTitleChanged(string p_title)
		{
			if (m_windowTitleChangedDelegate != null)
			{
				m_windowTitleChangedDelegate(p_title);
				return;
			}
		}

		public void windowIconTextChanged(string p_iconText)
		{
			if (m_windowIconTextChangedDelegate != null)
			{
				m_windowIconTextChangedDelegate(p_iconText);
				return;
			}
		}

		public void customContextMenuRequested(QPoint p_pos)
		{
			if (m_customContextMenuRequestedDelegate != null)
			{
				m_customContextMenuRequestedDelegate(p_pos);
				return;
			}
		}

		public void COMrequestOwnerHWnd()
		{
			if (m_COMrequestOwnerHWndDelegate != null)
			{
				m_COMrequestOwnerHWndDelegate();
				return;
			}
		}

		/// <summary>
		/// The constructor is internal, so only this assembly can create a sink. Every delegate
		/// starts null, so each event does nothing until a handler is assigned.
		/// </summary>
		internal IScopeDrawingModuleImplEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_destroyed_1Delegate = null;
			m_objectNameChangedDelegate = null;
			m_windowTitleChangedDelegate = null;
			m_windowIconTextChangedDelegate = null;
			m_customContextMenuRequestedDelegate = null;
			m_COMrequestOwnerHWndDelegate = null;
		}
	}

	#pragma warning restore 1591

	#endregion

	#region Co-classes

	#pragma warning disable 1591

	[ClassInterface(ClassInterfaceType.None), ComImport, Guid("FC84FE60-2F11-11E2-81C1-0800200C9A66"), ComSourceInterfaces("gSCOPE_qtLib.IDataFetcherEvents\0\0"), TypeLibType(TypeLibTypeFlags.FAggregatable | TypeLibTypeFlags.FCanCreate)]
	public partial class DataFetcherClass : IDataFetcher, DataFetcher, IDataFetcherEvents_Event
	{
		/// <summary>
		/// The method is extern with InternalCall and has no managed body; the runtime dispatches
		/// the call to the wrapped COM object.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void COMregisterScopeModuleSS([In, MarshalAs(UnmanagedType.Interface)] SampledScope p_ss, [In] int p_UIconfigurationOverride);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void COMregisterScopeModuleVS([In, MarshalAs(UnmanagedType.Interface)] VectorScope p_vs, [In] int p_UIconfigurationOverride);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int COMgetNrOfScopes();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void COMinitialize([In] uint p_pID, [In, MarshalAs(UnmanagedType.BStr)] string p_subsysID, [In] uint p_destID);

		[DispId(5)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern string COMgetXMLConfigAsString();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void COMsetXMLConfigAsString([In, MarshalAs(UnmanagedType.BStr)] string p_config);
	}

	[ClassInterface(ClassInterfaceType.None), ComImport, ComSourceInterfaces("gSCOPE_qtLib.IGScopeCOMErrorHandlingEvents\0\0"), Guid("5C84B748-D66E-43E3-AACD-E2F1858B6627"), TypeLibType(TypeLibTypeFlags.FAggregatable | TypeLibTypeFlags.FCanCreate)]
	public partial class GScopeCOMErrorHandlingClass : IGScopeCOMErrorHandling, GScopeCOMErrorHandling, IGScopeCOMErrorHandlingEvents_Event
	{
		/// <summary>
		/// Like the fetcher's members, this goes to the COM object by its DispId.
		/// </summary>
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern string getError();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern bool hasError();
	}

	#pragma warning restore 1591

	#endregion
}
