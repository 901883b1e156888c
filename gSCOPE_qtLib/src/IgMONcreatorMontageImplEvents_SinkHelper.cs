/*
 * Works the same way as the other events sink: each callback of the implemented interface is
 * handed on to the delegate in its matching public field. A null field makes that callback a
 * no-op. The constructor sets the cookie to zero.
 */
using System.Runtime.InteropServices;
namespace gSCOPE_qtLib
{
    /// <summary>
    /// Because no class interface is generated, COM callers reach the object only through the
    /// events interface, and the type is hidden in type libraries.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
    public sealed class IgMONcreatorMontageImplEvents_SinkHelper : IgMONcreatorMontageImplEvents
    {
        public IgMONcreatorMontageImplEvents_destroyed_1EventHandler m_destroyed_1Delegate = null;

        public IgMONcreatorMontageImplEvents_objectNameChangedEventHandler m_objectNameChangedDelegate = null;

        public int m_dwCookie;

        internal IgMONcreatorMontageImplEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }

        public void destroyed_1()
        {
            // Reading the field once into a local keeps the check and the call on one delegate
            // even if another thread clears the field.
            IgMONcreatorMontageImplEvents_destroyed_1EventHandler destroyed_1Delegate = this.m_destroyed_1Delegate;
            if (destroyed_1Delegate != null)
            {
                destroyed_1Delegate();
            }
        }

        public void objectNameChanged(string name)
        {
            // Same pattern: one read, a null check, then the call.
            IgMONcreatorMontageImplEvents_objectNameChangedEventHandler objectNameChangedDelegate = this.m_objectNameChangedDelegate;
            if (objectNameChangedDelegate != null)
            {
                objectNameChangedDelegate(name);
            }
        }
    }
}
