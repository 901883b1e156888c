/*
 * Event argument object carrying the new window title in a public field the constructor sets.
 */
namespace AxgSCOPE_qtLib
{
   public class IScopeDrawingModuleImplEvents_windowTitleChangedEvent
    {
       public string p_title;

       public IScopeDrawingModuleImplEvents_windowTitleChangedEvent(string p_title)
           {
           this.p_title = p_title;
           }
    }
}
