/*
 * Event argument object carrying the new window icon text; the constructor stores it unchanged,
 * null included.
 */
namespace AxgSCOPE_qtLib
{
   public class IScopeDrawingModuleImplEvents_windowIconTextChangedEvent
    {
        public string p_iconText;

        public IScopeDrawingModuleImplEvents_windowIconTextChangedEvent(string p_iconText)
            {
            this.p_iconText = p_iconText;
            }
    }
}
