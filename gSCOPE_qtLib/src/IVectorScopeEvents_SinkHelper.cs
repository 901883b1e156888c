/*
 * Implements IVectorScopeEvents by giving each of its eleven callbacks a matching public delegate
 * field. Each callback checks its own field and, when it is set, calls it with the same arguments.
 * Callbacks whose field is null return without doing anything, so subscribers can pick just the
 * events they need. The constructor is internal, so only code in this assembly can create the
 * object, and it starts with a zero cookie and no delegates. Nothing in the class reads
 * m_dwCookie; it is only stored for other code.
 */
#pragma warning disable 1591

namespace gSCOPE_qtLib
{
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so COM sees this object only
    /// through the interfaces it implements. FHidden marks the type as hidden in type library
    /// browsers.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class IVectorScopeEvents_SinkHelper : IVectorScopeEvents
    {
        
        public IVectorScopeEvents_destroyed_1EventHandler m_destroyed_1Delegate;
        
        public IVectorScopeEvents_objectNameChangedEventHandler m_objectNameChangedDelegate;
        
        /// <summary>
        /// The nine COM-prefixed delegates all take one VectorScope argument. The two delegates
        /// above take none or a single string.
        /// </summary>
        public IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler m_COMchannelSelectionChangeVSDelegate;
        
        public IVectorScopeEvents_COMarrangementChangedEventHandler m_COMarrangementChangedDelegate;
        
        public IVectorScopeEvents_COMdisplayedTimeChangedEventHandler m_COMdisplayedTimeChangedDelegate;
        
        public IVectorScopeEvents_COMchannelScalingChangedEventHandler m_COMchannelScalingChangedDelegate;
        
        public IVectorScopeEvents_COMchannelTypeChangedEventHandler m_COMchannelTypeChangedDelegate;
        
        public IVectorScopeEvents_COMchannelNameChangedEventHandler m_COMchannelNameChangedDelegate;
        
        public IVectorScopeEvents_COMdataColorChangedEventHandler m_COMdataColorChangedDelegate;
        
        public IVectorScopeEvents_COMpaperColorChangedEventHandler m_COMpaperColorChangedDelegate;
        
        public IVectorScopeEvents_COMgridColorChangedEventHandler m_COMgridColorChangedDelegate;
        
        /// <summary>
        /// The cookie is a plain int that starts at 0. No method here changes it or checks it.
        /// </summary>
        public int m_dwCookie;
        
        public void destroyed_1()
        {
            // Calling a null delegate throws, so an event with no handler is skipped without any
            // error reaching the sender.
            if ((m_destroyed_1Delegate != null))
            {
                m_destroyed_1Delegate();
            }
        }
        
        public void objectNameChanged(string a)
        {
            if ((m_objectNameChangedDelegate != null))
            {
                m_objectNameChangedDelegate(a);
            }
        }
        
        /// <summary>
        /// The VectorScope argument goes to the handler exactly as it was received. No check is
        /// made, so a null argument is passed along too.
        /// </summary>
        public void COMchannelSelectionChangeVS(VectorScope a)
        {
            // The field is read twice, once in the check and once in the call. Another thread that
            // clears the field between the two reads could make the call fail.
            if ((m_COMchannelSelectionChangeVSDelegate != null))
            {
                m_COMchannelSelectionChangeVSDelegate(a);
            }
        }
        
        public void COMarrangementChanged(VectorScope a)
        {
            if ((m_COMarrangementChangedDelegate != null))
            {
                m_COMarrangementChangedDelegate(a);
            }
        }
        
        public void COMdisplayedTimeChanged(VectorScope a)
        {
            if ((m_COMdisplayedTimeChangedDelegate != null))
            {
                m_COMdisplayedTimeChangedDelegate(a);
            }
        }
        
        public void COMchannelScalingChanged(VectorScope a)
        {
            if ((m_COMchannelScalingChangedDelegate != null))
            {
                m_COMchannelScalingChangedDelegate(a);
            }
        }
        
        public void COMchannelTypeChanged(VectorScope a)
        {
            if ((m_COMchannelTypeChangedDelegate != null))
            {
                m_COMchannelTypeChangedDelegate(a);
            }
        }
        
        public void COMchannelNameChanged(VectorScope a)
        {
            if ((m_COMchannelNameChangedDelegate != null))
            {
                m_COMchannelNameChangedDelegate(a);
            }
        }
        
        public void COMdataColorChanged(VectorScope a)
        {
            if ((m_COMdataColorChangedDelegate != null))
            {
                m_COMdataColorChangedDelegate(a);
            }
        }
        
        public void COMpaperColorChanged(VectorScope a)
        {
            if ((m_COMpaperColorChangedDelegate != null))
            {
                m_COMpaperColorChangedDelegate(a);
            }
        }
        
        /// <summary>
        /// This follows the same pattern as every other callback, so adding an event means adding a
        /// field, a forwarding method and a null assignment in the constructor.
        /// </summary>
        public void COMgridColorChanged(VectorScope a)
        {
            if ((m_COMgridColorChangedDelegate != null))
            {
                m_COMgridColorChangedDelegate(a);
            }
        }

        internal IVectorScopeEvents_SinkHelper()
        {
            // These assignments only repeat the defaults the runtime already gives the fields.
            // Leaving one out changes nothing, because unassigned fields start as 0 or null
            // anyway.
            m_dwCookie = 0;
            m_destroyed_1Delegate = null;
            m_objectNameChangedDelegate = null;
            m_COMchannelSelectionChangeVSDelegate = null;
            m_COMarrangementChangedDelegate = null;
            m_COMdisplayedTimeChangedDelegate = null;
            m_COMchannelScalingChangedDelegate = null;
            m_COMchannelTypeChangedDelegate = null;
            m_COMchannelNameChangedDelegate = null;
            m_COMdataColorChangedDelegate = null;
            m_COMpaperColorChangedDelegate = null;
            m_COMgridColorChangedDelegate = null;
        }
    }
}
