/*
 * Receives the events of ISampledScopeEvents and passes each one to a matching delegate field.
 * Each interface method checks its own field and, when a delegate is set, calls it with the same
 * arguments; when the field is null, the event is dropped without any effect. The fields are
 * public, so outside code fills them after construction and can replace or clear them at any time
 * to change where later events go. The constructor starts every delegate as null and the cookie as
 * zero, so a new helper ignores all events until a delegate is attached.
 */
namespace gSCOPE_qtLib {
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so callers reach this
    /// object only through the interfaces it implements, such as ISampledScopeEvents. FHidden marks
    /// the type as hidden in the type library.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class ISampledScopeEvents_SinkHelper : ISampledScopeEvents
    {
        /// <summary>
        /// Each of the fifteen delegate fields here pairs with exactly one interface method of the
        /// same base name. Assigning a delegate, including a multicast combination, routes that
        /// event to it; assigning null silences that event.
        /// </summary>
        public ISampledScopeEvents_destroyed_1EventHandler m_destroyed_1Delegate;
        public ISampledScopeEvents_objectNameChangedEventHandler m_objectNameChangedDelegate;
        public ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler m_COMchannelSelectionChangeSSDelegate;
        public ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler m_COMmovableCursorTimeChangeDelegate;
        public ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler m_COMmovableCursorTimeChangingDelegate;
        public ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler m_COMforwardSignalAbsoluteTimeChangeRequestDelegate;
        public ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler m_COMnumberOfVerticalGridLinesChangeDelegate;
        public ISampledScopeEvents_COMverticalGridLinesEnableEventHandler m_COMverticalGridLinesEnableDelegate;
        public ISampledScopeEvents_COMchannelScalingChangedEventHandler m_COMchannelScalingChangedDelegate;
        public ISampledScopeEvents_COMchannelTypeChangedEventHandler m_COMchannelTypeChangedDelegate;
        public ISampledScopeEvents_COMchannelNameChangedEventHandler m_COMchannelNameChangedDelegate;
        public ISampledScopeEvents_COMdataColorChangedEventHandler m_COMdataColorChangedDelegate;
        public ISampledScopeEvents_COMpaperColorChangedEventHandler m_COMpaperColorChangedDelegate;
        public ISampledScopeEvents_COMgridColorChangedEventHandler m_COMgridColorChangedDelegate;
        public ISampledScopeEvents_COMThresholdChangedEventHandler m_COMThresholdChangedDelegate;
        /// <summary>
        /// The constructor sets this integer to zero, and none of the event methods read or change
        /// it, so its value is whatever outside code assigns to this public field.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// With no handler attached, the call returns at once, so raising destroyed_1 on a bare
        /// helper has no effect.
        /// </summary>
        public void destroyed_1()
        {
            if (m_destroyed_1Delegate != null)
            {
                m_destroyed_1Delegate();
                return;
            }
        }
        public void objectNameChanged(string name)
        {
            if (m_objectNameChangedDelegate != null)
            {
                m_objectNameChangedDelegate(name);
                return;
            }
        }
        public void COMchannelSelectionChangeSS(SampledScope scope)
        {
            if (m_COMchannelSelectionChangeSSDelegate != null)
            {
                m_COMchannelSelectionChangeSSDelegate(scope);
                return;
            }
        }
        /// <summary>
        /// The time value is passed through unchanged as a double, with no range check or
        /// conversion here, so handlers receive exactly what the event source sent.
        /// </summary>
        public void COMmovableCursorTimeChange(SampledScope scope, double time)
        {
            if (m_COMmovableCursorTimeChangeDelegate != null)
            {
                m_COMmovableCursorTimeChangeDelegate(scope, time);
                return;
            }
        }
        public void COMmovableCursorTimeChanging(SampledScope scope, double time)
        {
            if (m_COMmovableCursorTimeChangingDelegate != null)
            {
                m_COMmovableCursorTimeChangingDelegate(scope, time);
                return;
            }
        }
        public void COMforwardSignalAbsoluteTimeChangeRequest(SampledScope scope, bool forward)
        {
            if (m_COMforwardSignalAbsoluteTimeChangeRequestDelegate != null)
            {
                m_COMforwardSignalAbsoluteTimeChangeRequestDelegate(scope, forward);
                return;
            }
        }
        /// <summary>
        /// Because count is a uint, a handler never sees a negative value; zero is forwarded like
        /// any other count.
        /// </summary>
        public void COMnumberOfVerticalGridLinesChange(SampledScope scope, uint count)
        {
            if (m_COMnumberOfVerticalGridLinesChangeDelegate != null)
            {
                m_COMnumberOfVerticalGridLinesChangeDelegate(scope, count);
                return;
            }
        }
        public void COMverticalGridLinesEnable(SampledScope scope, bool enable)
        {
            if (m_COMverticalGridLinesEnableDelegate != null)
            {
                m_COMverticalGridLinesEnableDelegate(scope, enable);
                return;
            }
        }
        public void COMchannelScalingChanged(SampledScope scope)
        {
            if (m_COMchannelScalingChangedDelegate != null)
            {
                m_COMchannelScalingChangedDelegate(scope);
                return;
            }
        }
        public void COMchannelTypeChanged(SampledScope scope)
        {
            if (m_COMchannelTypeChangedDelegate != null)
            {
                m_COMchannelTypeChangedDelegate(scope);
                return;
            }
        }
        public void COMchannelNameChanged(SampledScope scope)
        {
            if (m_COMchannelNameChangedDelegate != null)
            {
                m_COMchannelNameChangedDelegate(scope);
                return;
            }
        }
        public void COMdataColorChanged(SampledScope scope)
        {
            if (m_COMdataColorChangedDelegate != null)
            {
                m_COMdataColorChangedDelegate(scope);
                return;
            }
        }
        public void COMpaperColorChanged(SampledScope scope)
        {
            if (m_COMpaperColorChangedDelegate != null)
            {
                m_COMpaperColorChangedDelegate(scope);
                return;
            }
        }
        public void COMgridColorChanged(SampledScope scope)
        {
            if (m_COMgridColorChangedDelegate != null)
            {
                m_COMgridColorChangedDelegate(scope);
                return;
            }
        }
        /// <summary>
        /// As in every forwarding method here, an exception thrown by the handler is not caught and
        /// propagates back to whoever raised the event.
        /// </summary>
        public void COMThresholdChanged(SampledScope scope)
        {
            if (m_COMThresholdChangedDelegate != null)
            {
                m_COMThresholdChangedDelegate(scope);
                return;
            }
        }
        /// <summary>
        /// Being internal, this constructor lets only code in the same assembly create a helper.
        /// </summary>
        internal ISampledScopeEvents_SinkHelper()
        {
            // These assignments repeat the defaults C# already gives fields, and they make
            // explicit that a new helper forwards nothing until its delegates are set.
            m_dwCookie = 0;
            m_destroyed_1Delegate = null;
            m_objectNameChangedDelegate = null;
            m_COMchannelSelectionChangeSSDelegate = null;
            m_COMmovableCursorTimeChangeDelegate = null;
            m_COMmovableCursorTimeChangingDelegate = null;
            m_COMforwardSignalAbsoluteTimeChangeRequestDelegate = null;
            m_COMnumberOfVerticalGridLinesChangeDelegate = null;
            m_COMverticalGridLinesEnableDelegate = null;
            m_COMchannelScalingChangedDelegate = null;
            m_COMchannelTypeChangedDelegate = null;
            m_COMchannelNameChangedDelegate = null;
            m_COMdataColorChangedDelegate = null;
            m_COMpaperColorChangedDelegate = null;
            m_COMgridColorChangedDelegate = null;
            m_COMThresholdChangedDelegate = null;
        }
    }
}
