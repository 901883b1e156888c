/*
 * Event argument object holding the new object name; the constructor stores it unchanged, null
 * included.
 */
namespace AxgSCOPE_qtLib
{
public class IScopeDrawingModuleImplEvents_objectNameChangedEvent
    {
        public string p_objectName;

        public IScopeDrawingModuleImplEvents_objectNameChangedEvent(string p_objectName)
            {
            this.p_objectName = p_objectName;
            }
    }
}
