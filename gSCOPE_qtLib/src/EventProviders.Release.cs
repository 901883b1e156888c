using System.Runtime.InteropServices;

namespace gSCOPE_qtLib
{
	/// <summary>
	/// The events of the _Event interface over the add_/remove_ methods of the other half.
	/// </summary>
	internal sealed partial class ISampledScopeEvents_EventProvider
	{
		/// <summary>
		/// These are explicit implementations, so the events are reachable only through
		/// ISampledScopeEvents_Event. Each accessor forwards to the add_ or remove_ method of the
		/// same name.
		/// </summary>
		event ISampledScopeEvents_destroyed_1EventHandler ISampledScopeEvents_Event.destroyed_1 { add { add_destroyed_1(value); } remove { remove_destroyed_1(value); } }
		event ISampledScopeEvents_objectNameChangedEventHandler ISampledScopeEvents_Event.objectNameChanged { add { add_objectNameChanged(value); } remove { remove_objectNameChanged(value); } }
		event ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler ISampledScopeEvents_Event.COMchannelSelectionChangeSS { add { add_COMchannelSelectionChangeSS(value); } remove { remove_COMchannelSelectionChangeSS(value); } }
		event ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler ISampledScopeEvents_Event.COMmovableCursorTimeChange { add { add_COMmovableCursorTimeChange(value); } remove { remove_COMmovableCursorTimeChange(value); } }
		event ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler ISampledScopeEvents_Event.COMmovableCursorTimeChanging { add { add_COMmovableCursorTimeChanging(value); } remove { remove_COMmovableCursorTimeChanging(value); } }
		event ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler ISampledScopeEvents_Event.COMforwardSignalAbsoluteTimeChangeRequest { add { add_COMforwardSignalAbsoluteTimeChangeRequest(value); } remove { remove_COMforwardSignalAbsoluteTimeChangeRequest(value); } }
		event ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler ISampledScopeEvents_Event.COMnumberOfVerticalGridLinesChange { add { add_COMnumberOfVerticalGridLinesChange(value); } remove { remove_COMnumberOfVerticalGridLinesChange(value); } }
		event ISampledScopeEvents_COMverticalGridLinesEnableEventHandler ISampledScopeEvents_Event.COMverticalGridLinesEnable { add { add_COMverticalGridLinesEnable(value); } remove { remove_COMverticalGridLinesEnable(value); } }
		event ISampledScopeEvents_COMchannelScalingChangedEventHandler ISampledScopeEvents_Event.COMchannelScalingChanged { add { add_COMchannelScalingChanged(value); } remove { remove_COMchannelScalingChanged(value); } }
		event ISampledScopeEvents_COMchannelTypeChangedEventHandler ISampledScopeEvents_Event.COMchannelTypeChanged { add { add_COMchannelTypeChanged(value); } remove { remove_COMchannelTypeChanged(value); } }
		event ISampledScopeEvents_COMchannelNameChangedEventHandler ISampledScopeEvents_Event.COMchannelNameChanged { add { add_COMchannelNameChanged(value); } remove { remove_COMchannelNameChanged(value); } }
		event ISampledScopeEvents_COMdataColorChangedEventHandler ISampledScopeEvents_Event.COMdataColorChanged { add { add_COMdataColorChanged(value); } remove { remove_COMdataColorChanged(value); } }
		event ISampledScopeEvents_COMpaperColorChangedEventHandler ISampledScopeEvents_Event.COMpaperColorChanged { add { add_COMpaperColorChanged(value); } remove { remove_COMpaperColorChanged(value); } }
		event ISampledScopeEvents_COMgridColorChangedEventHandler ISampledScopeEvents_Event.COMgridColorChanged { add { add_COMgridColorChanged(value); } remove { remove_COMgridColorChanged(value); } }
		event ISampledScopeEvents_COMThresholdChangedEventHandler ISampledScopeEvents_Event.COMThresholdChanged { add { add_COMThresholdChanged(value); } remove { remove_COMThresholdChanged(value); } }

		/// <summary>
		/// Unadvises every sink still connected and lets go of the connection point; Dispose calls it.
		/// </summary>
		private void Finalize()
		{
			// The lock on the provider makes a concurrent second call wait, and it then finds
			// m_ConnectionPoint null.
			lock (this)
			{
				// Null means the connection point was never taken or is already released, so
				// repeated calls return here.
				if (m_ConnectionPoint == null)
					return;
				// Unadvise goes through the connection point, so every cookie is handed back
				// before that point is released.
				foreach (ISampledScopeEvents_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				// Drops the RCW's reference now rather than leaving it to the garbage collector.
				Marshal.ReleaseComObject(m_ConnectionPoint);
				// Both fields are cleared together because the check above tests only
				// m_ConnectionPoint.
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	/// <summary>
	/// The events of the _Event interface over the add_/remove_ methods of the other half.
	/// </summary>
	internal sealed partial class IVectorScopeEvents_EventProvider
	{
		/// <summary>
		/// Same forwarding as in ISampledScopeEvents_EventProvider, for the eleven vector scope
		/// events.
		/// </summary>
		event IVectorScopeEvents_destroyed_1EventHandler IVectorScopeEvents_Event.destroyed_1 { add { add_destroyed_1(value); } remove { remove_destroyed_1(value); } }
		event IVectorScopeEvents_objectNameChangedEventHandler IVectorScopeEvents_Event.objectNameChanged { add { add_objectNameChanged(value); } remove { remove_objectNameChanged(value); } }
		event IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler IVectorScopeEvents_Event.COMchannelSelectionChangeVS { add { add_COMchannelSelectionChangeVS(value); } remove { remove_COMchannelSelectionChangeVS(value); } }
		event IVectorScopeEvents_COMarrangementChangedEventHandler IVectorScopeEvents_Event.COMarrangementChanged { add { add_COMarrangementChanged(value); } remove { remove_COMarrangementChanged(value); } }
		event IVectorScopeEvents_COMdisplayedTimeChangedEventHandler IVectorScopeEvents_Event.COMdisplayedTimeChanged { add { add_COMdisplayedTimeChanged(value); } remove { remove_COMdisplayedTimeChanged(value); } }
		event IVectorScopeEvents_COMchannelScalingChangedEventHandler IVectorScopeEvents_Event.COMchannelScalingChanged { add { add_COMchannelScalingChanged(value); } remove { remove_COMchannelScalingChanged(value); } }
		event IVectorScopeEvents_COMchannelTypeChangedEventHandler IVectorScopeEvents_Event.COMchannelTypeChanged { add { add_COMchannelTypeChanged(value); } remove { remove_COMchannelTypeChanged(value); } }
		event IVectorScopeEvents_COMchannelNameChangedEventHandler IVectorScopeEvents_Event.COMchannelNameChanged { add { add_COMchannelNameChanged(value); } remove { remove_COMchannelNameChanged(value); } }
		event IVectorScopeEvents_COMdataColorChangedEventHandler IVectorScopeEvents_Event.COMdataColorChanged { add { add_COMdataColorChanged(value); } remove { remove_COMdataColorChanged(value); } }
		event IVectorScopeEvents_COMpaperColorChangedEventHandler IVectorScopeEvents_Event.COMpaperColorChanged { add { add_COMpaperColorChanged(value); } remove { remove_COMpaperColorChanged(value); } }
		event IVectorScopeEvents_COMgridColorChangedEventHandler IVectorScopeEvents_Event.COMgridColorChanged { add { add_COMgridColorChanged(value); } remove { remove_COMgridColorChanged(value); } }

		/// <summary>
		/// Unadvises every sink still connected and lets go of the connection point; Dispose calls it.
		/// </summary>
		private void Finalize()
		{
			// Same teardown as in ISampledScopeEvents_EventProvider: unadvise every cookie, then
			// release the connection point and clear both fields.
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (IVectorScopeEvents_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	/// <summary>
	/// The events of the _Event interface over the add_/remove_ methods of the other half.
	/// </summary>
	internal sealed partial class IGScopeCOMErrorHandlingEvents_EventProvider
	{
		/// <summary>
		/// These are the only two events this provider forwards.
		/// </summary>
		event IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler IGScopeCOMErrorHandlingEvents_Event.destroyed_1 { add { add_destroyed_1(value); } remove { remove_destroyed_1(value); } }
		event IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler IGScopeCOMErrorHandlingEvents_Event.objectNameChanged { add { add_objectNameChanged(value); } remove { remove_objectNameChanged(value); } }

		/// <summary>
		/// Unadvises every sink still connected and lets go of the connection point; Dispose calls it.
		/// </summary>
		private void Finalize()
		{
			// Same teardown and the same order: the cookies go first, then the connection point.
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (IGScopeCOMErrorHandlingEvents_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	/// <summary>
	/// The other half implements the events itself.
	/// </summary>
	internal sealed partial class IScopeDrawingModuleImplEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every sink still connected and lets go of the connection point; Dispose calls it.
		/// </summary>
		private void Finalize()
		{
			// Same teardown; only the event accessors live elsewhere.
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (IScopeDrawingModuleImplEvents_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
