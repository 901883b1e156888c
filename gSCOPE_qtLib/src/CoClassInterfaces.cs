namespace gSCOPE_qtLib
{
	using System.Runtime.InteropServices;

	#pragma warning disable 1591

	#region Co-class interfaces

	/// <summary>
	/// The coclass interfaces name the default interface of each coclass and the coclass that
	/// `new` creates. On this host the components are not registered, so `new` creates the
	/// stand-in coclasses from stubs/gSCOPE/Renderer; ScopeDrawingModuleImpl is hosted by the
	/// AxScopeDrawingModuleImpl control and keeps its extern coclass.
	/// </summary>
	[ComImport, Guid("131A3E65-2F12-11E2-81C1-0800200C9A66"), CoClass(typeof(SampledScopeStandIn))]
	public interface SampledScope : ISampledScope, ISampledScopeEvents_Event
	{
	}

	/// <summary>
	/// ComImport makes this Guid the interface id used to query the COM object, so it has to match
	/// the component's interface.
	/// </summary>
	[ComImport, Guid("245E98F4-02F4-459E-9A63-440667C553D6"), CoClass(typeof(VectorScopeStandIn))]
	public interface VectorScope : IVectorScope, IVectorScopeEvents_Event
	{
	}

	[ComImport, Guid("131A3E60-2F12-11E2-81C1-0800200C9A66"), CoClass(typeof(DataFetcherStandIn))]
	public interface DataFetcher : IDataFetcher, IDataFetcherEvents_Event
	{
	}

	[ComImport, Guid("AF38C806-95E9-4ACE-9130-0D9860E50381"), CoClass(typeof(GScopeCOMErrorHandlingStandIn))]
	public interface GScopeCOMErrorHandling : IGScopeCOMErrorHandling, IGScopeCOMErrorHandlingEvents_Event
	{
	}

	[ComImport, Guid("2BB89A9C-37D1-4012-83F0-D7862CFF6A4A"), CoClass(typeof(gMONcreatorMontageImplStandIn))]
	public interface gMONcreatorMontageImpl : IgMONcreatorMontageImpl, IgMONcreatorMontageImplEvents_Event
	{
	}

	/// <summary>
	/// Unlike the ones above, new here activates the extern coclass through COM.
	/// </summary>
	[ComImport, Guid("A29819D0-2E73-11E2-81C1-0800200C9A66"), CoClass(typeof(ScopeDrawingModuleImplClass))]
	public interface ScopeDrawingModuleImpl : IScopeDrawingModuleImpl, IScopeDrawingModuleImplEvents_Event
	{
	}

	#endregion

	#region Event interfaces

	/// <summary>
	/// .NET events over the COM source interfaces; on an RCW the event provider named in
	/// ComEventInterface advises a sink helper for each handler.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(ISampledScopeEvents), typeof(ISampledScopeEvents_EventProvider))]
	public interface ISampledScopeEvents_Event
	{
		/// <summary>
		/// The provider named above implements each of these explicitly. A new event here needs its
		/// own add_/remove_ pair and an explicit event in the provider.
		/// </summary>
		event ISampledScopeEvents_destroyed_1EventHandler destroyed_1;
		event ISampledScopeEvents_objectNameChangedEventHandler objectNameChanged;
		event ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler COMchannelSelectionChangeSS;
		event ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler COMmovableCursorTimeChange;
		event ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler COMmovableCursorTimeChanging;
		event ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler COMforwardSignalAbsoluteTimeChangeRequest;
		event ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler COMnumberOfVerticalGridLinesChange;
		event ISampledScopeEvents_COMverticalGridLinesEnableEventHandler COMverticalGridLinesEnable;
		event ISampledScopeEvents_COMchannelScalingChangedEventHandler COMchannelScalingChanged;
		event ISampledScopeEvents_COMchannelTypeChangedEventHandler COMchannelTypeChanged;
		event ISampledScopeEvents_COMchannelNameChangedEventHandler COMchannelNameChanged;
		event ISampledScopeEvents_COMdataColorChangedEventHandler COMdataColorChanged;
		event ISampledScopeEvents_COMpaperColorChangedEventHandler COMpaperColorChanged;
		event ISampledScopeEvents_COMgridColorChangedEventHandler COMgridColorChanged;
		event ISampledScopeEvents_COMThresholdChangedEventHandler COMThresholdChanged;
	}

	/// <summary>
	/// Same pattern as ISampledScopeEvents_Event, with IVectorScopeEvents_EventProvider as the
	/// provider.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(IVectorScopeEvents), typeof(IVectorScopeEvents_EventProvider))]
	public interface IVectorScopeEvents_Event
	{
		event IVectorScopeEvents_destroyed_1EventHandler destroyed_1;
		event IVectorScopeEvents_objectNameChangedEventHandler objectNameChanged;
		event IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler COMchannelSelectionChangeVS;
		event IVectorScopeEvents_COMarrangementChangedEventHandler COMarrangementChanged;
		event IVectorScopeEvents_COMdisplayedTimeChangedEventHandler COMdisplayedTimeChanged;
		event IVectorScopeEvents_COMchannelScalingChangedEventHandler COMchannelScalingChanged;
		event IVectorScopeEvents_COMchannelTypeChangedEventHandler COMchannelTypeChanged;
		event IVectorScopeEvents_COMchannelNameChangedEventHandler COMchannelNameChanged;
		event IVectorScopeEvents_COMdataColorChangedEventHandler COMdataColorChanged;
		event IVectorScopeEvents_COMpaperColorChangedEventHandler COMpaperColorChanged;
		event IVectorScopeEvents_COMgridColorChangedEventHandler COMgridColorChanged;
	}

	/// <summary>
	/// No event provider for this source is in the set, so events on an RCW are not reached.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface IDataFetcherEvents_Event
	{
		event IDataFetcherEvents_destroyed_1EventHandler destroyed_1;
		event IDataFetcherEvents_objectNameChangedEventHandler objectNameChanged;
	}

	/// <summary>
	/// Only these two events go through IGScopeCOMErrorHandlingEvents_EventProvider.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(IGScopeCOMErrorHandlingEvents), typeof(IGScopeCOMErrorHandlingEvents_EventProvider))]
	public interface IGScopeCOMErrorHandlingEvents_Event
	{
		event IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler destroyed_1;
		event IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler objectNameChanged;
	}

	/// <summary>
	/// No event provider for this source is in the set either.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface IgMONcreatorMontageImplEvents_Event
	{
		event IgMONcreatorMontageImplEvents_destroyed_1EventHandler destroyed_1;
		event IgMONcreatorMontageImplEvents_objectNameChangedEventHandler objectNameChanged;
	}

	/// <summary>
	/// This provider's events are implemented in its other half, not beside its Finalize as for the
	/// other three.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(IScopeDrawingModuleImplEvents), typeof(IScopeDrawingModuleImplEvents_EventProvider))]
	public interface IScopeDrawingModuleImplEvents_Event
	{
		event IScopeDrawingModuleImplEvents_destroyed_1EventHandler destroyed_1;
		event IScopeDrawingModuleImplEvents_objectNameChangedEventHandler objectNameChanged;
		event IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler windowTitleChanged;
		event IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler windowIconTextChanged;
		event IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler customContextMenuRequested;
		event IScopeDrawingModuleImplEvents_COMrequestOwnerHWndEventHandler COMrequestOwnerHWnd;
	}

	#endregion

	#pragma warning restore 1591
}
