/*
 * Takes the two callbacks of the events interface it implements and hands each one on to a
 * delegate kept in a public field. When that field is null the callback does nothing. The cookie
 * field starts at zero when the object is built.
 */
using System.Runtime.InteropServices;
namespace gSCOPE_qtLib
{
    /// <summary>
    /// COM sees only the implemented events interface, because no class interface is generated, and
    /// type-library browsers hide the type.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
    public sealed class IGScopeCOMErrorHandlingEvents_SinkHelper : IGScopeCOMErrorHandlingEvents
    {
        public IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler m_destroyed_1Delegate = null;

        public IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler m_objectNameChangedDelegate = null;

        public int m_dwCookie;

        internal IGScopeCOMErrorHandlingEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }

        public void destroyed_1()
        {
            // The field is copied to a local first, so the null check and the call use the same
            // delegate even if the field is changed in between.
            IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler destroyed_1Delegate = this.m_destroyed_1Delegate;
            if (destroyed_1Delegate != null)
            {
                destroyed_1Delegate();
            }
        }

        public void objectNameChanged(string name)
        {
            // The name is passed on unchanged, including a null name.
            IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler objectNameChangedDelegate = this.m_objectNameChangedDelegate;
            if (objectNameChangedDelegate != null)
            {
                objectNameChangedDelegate(name);
            }
        }
    }
}
