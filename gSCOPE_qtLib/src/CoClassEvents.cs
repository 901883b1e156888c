namespace gSCOPE_qtLib
{
	#pragma warning disable 1591

	/// <summary>
	/// The events the extern coclasses declare through their *_Event interfaces; like their
	/// methods, they are bound to the registered component.
	/// </summary>
	public partial class SampledScopeClass
	{
		/// <summary>
		/// These match ISampledScopeEvents_Event event for event, names and handler types alike, so
		/// a change to one list belongs in the other.
		/// </summary>
		public virtual extern event ISampledScopeEvents_destroyed_1EventHandler destroyed_1;
		public virtual extern event ISampledScopeEvents_objectNameChangedEventHandler objectNameChanged;
		public virtual extern event ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler COMchannelSelectionChangeSS;
		public virtual extern event ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler COMmovableCursorTimeChange;
		public virtual extern event ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler COMmovableCursorTimeChanging;
		public virtual extern event ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler COMforwardSignalAbsoluteTimeChangeRequest;
		public virtual extern event ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler COMnumberOfVerticalGridLinesChange;
		public virtual extern event ISampledScopeEvents_COMverticalGridLinesEnableEventHandler COMverticalGridLinesEnable;
		public virtual extern event ISampledScopeEvents_COMchannelScalingChangedEventHandler COMchannelScalingChanged;
		public virtual extern event ISampledScopeEvents_COMchannelTypeChangedEventHandler COMchannelTypeChanged;
		public virtual extern event ISampledScopeEvents_COMchannelNameChangedEventHandler COMchannelNameChanged;
		public virtual extern event ISampledScopeEvents_COMdataColorChangedEventHandler COMdataColorChanged;
		public virtual extern event ISampledScopeEvents_COMpaperColorChangedEventHandler COMpaperColorChanged;
		public virtual extern event ISampledScopeEvents_COMgridColorChangedEventHandler COMgridColorChanged;
		public virtual extern event ISampledScopeEvents_COMThresholdChangedEventHandler COMThresholdChanged;
	}

	public partial class VectorScopeClass
	{
		/// <summary>
		/// These are eleven events, the same as IVectorScopeEvents_Event. The vector scope has no
		/// cursor, grid-line or threshold events.
		/// </summary>
		public virtual extern event IVectorScopeEvents_destroyed_1EventHandler destroyed_1;
		public virtual extern event IVectorScopeEvents_objectNameChangedEventHandler objectNameChanged;
		public virtual extern event IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler COMchannelSelectionChangeVS;
		public virtual extern event IVectorScopeEvents_COMarrangementChangedEventHandler COMarrangementChanged;
		public virtual extern event IVectorScopeEvents_COMdisplayedTimeChangedEventHandler COMdisplayedTimeChanged;
		public virtual extern event IVectorScopeEvents_COMchannelScalingChangedEventHandler COMchannelScalingChanged;
		public virtual extern event IVectorScopeEvents_COMchannelTypeChangedEventHandler COMchannelTypeChanged;
		public virtual extern event IVectorScopeEvents_COMchannelNameChangedEventHandler COMchannelNameChanged;
		public virtual extern event IVectorScopeEvents_COMdataColorChangedEventHandler COMdataColorChanged;
		public virtual extern event IVectorScopeEvents_COMpaperColorChangedEventHandler COMpaperColorChanged;
		public virtual extern event IVectorScopeEvents_COMgridColorChangedEventHandler COMgridColorChanged;
	}

	public partial class DataFetcherClass
	{
		/// <summary>
		/// IDataFetcherEvents_Event names no event provider, so nothing backs these on an RCW.
		/// </summary>
		public virtual extern event IDataFetcherEvents_destroyed_1EventHandler destroyed_1;
		public virtual extern event IDataFetcherEvents_objectNameChangedEventHandler objectNameChanged;
	}

	public partial class GScopeCOMErrorHandlingClass
	{
		/// <summary>
		/// These are backed by IGScopeCOMErrorHandlingEvents_EventProvider.
		/// </summary>
		public virtual extern event IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler destroyed_1;
		public virtual extern event IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler objectNameChanged;
	}

	public partial class gMONcreatorMontageImplClass
	{
		/// <summary>
		/// IgMONcreatorMontageImplEvents_Event names no event provider either.
		/// </summary>
		public virtual extern event IgMONcreatorMontageImplEvents_destroyed_1EventHandler destroyed_1;
		public virtual extern event IgMONcreatorMontageImplEvents_objectNameChangedEventHandler objectNameChanged;
	}

	#pragma warning restore 1591
}
