/*
 * Defines the argument object for the custom-context-menu-requested event, which carries one
 * point, and four handler delegate types, each taking a sender and one of the event argument
 * classes.
 */
namespace AxgSCOPE_qtLib
{
   public class IScopeDrawingModuleImplEvents_customContextMenuRequestedEvent
    {
       /// <summary>
       /// Public and writable, so any handler can read or replace the point the constructor
       /// received.
       /// </summary>
       public gSCOPE_qtLib.QPoint p_pos;

       public IScopeDrawingModuleImplEvents_customContextMenuRequestedEvent(gSCOPE_qtLib.QPoint p_pos)
           {
           this.p_pos = p_pos;
           }
    }
 
   /// <summary>
   /// Sender is typed as plain object, so handlers must cast it themselves.
   /// </summary>
   public delegate void IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler(object sender, IScopeDrawingModuleImplEvents_customContextMenuRequestedEvent e);
   public delegate void IScopeDrawingModuleImplEvents_objectNameChangedEventHandler(object sender, IScopeDrawingModuleImplEvents_objectNameChangedEvent e);
   public delegate void IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler(object sender, IScopeDrawingModuleImplEvents_windowIconTextChangedEvent e);
   public delegate void IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler(object sender, IScopeDrawingModuleImplEvents_windowTitleChangedEvent e);
}
