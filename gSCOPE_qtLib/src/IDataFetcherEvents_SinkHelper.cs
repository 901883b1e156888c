#pragma warning disable 1591

namespace gSCOPE_qtLib
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class IDataFetcherEvents_SinkHelper : IDataFetcherEvents
    {
        
        public IDataFetcherEvents_destroyed_1EventHandler m_destroyed_1Delegate;
        
        public IDataFetcherEvents_objectNameChangedEventHandler m_objectNameChangedDelegate;
        
        public int m_dwCookie;
        
        public void destroyed_1()
        {
            // A null check is needed because a delegate that was never assigned would throw
            // NullReferenceException when invoked.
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

        internal IDataFetcherEvents_SinkHelper()
        {
            // These assignments restate the default values fields get anyway.
            m_dwCookie = 0;
            m_destroyed_1Delegate = null;
            m_objectNameChangedDelegate = null;
        }
    }
}
