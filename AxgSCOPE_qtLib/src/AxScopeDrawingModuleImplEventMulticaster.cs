/*
 * Receives events from the COM control through the IScopeDrawingModuleImplEvents sink interface
 * and relays each one to the owning AxScopeDrawingModuleImpl host. Each event's argument is
 * wrapped in an event-args object, and the parent is passed as the sender. The parent reference is
 * its only state.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using AxHost = System.Windows.Forms.AxHost;
using gSCOPE_qtLib;

namespace AxgSCOPE_qtLib
{
	/// <summary>
	/// ClassInterfaceType.None means COM sees this class only through the interfaces it implements,
	/// here the event sink interface.
	/// </summary>
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	public class AxScopeDrawingModuleImplEventMulticaster : IScopeDrawingModuleImplEvents
	{
		/// <summary>
		/// Set once by the constructor; every handler dereferences it, so a null parent would throw
		/// on the first event.
		/// </summary>
		AxScopeDrawingModuleImpl parent;

		public AxScopeDrawingModuleImplEventMulticaster(AxScopeDrawingModuleImpl parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Events without a payload are raised with a plain, empty EventArgs.
		/// </summary>
		public virtual void destroyed_1()
		{
			EventArgs e = new EventArgs();
			
			parent.RaiseOndestroyed_1(parent, e);
		}

		public virtual void objectNameChanged (string p_objectName)
		{
			IScopeDrawingModuleImplEvents_objectNameChangedEvent e = new IScopeDrawingModuleImplEvents_objectNameChangedEvent(p_objectName);
			parent.RaiseOnobjectNameChanged(parent, e);
		}

		public virtual void windowTitleChanged (string p_title)
		{
			IScopeDrawingModuleImplEvents_windowTitleChangedEvent e = new IScopeDrawingModuleImplEvents_windowTitleChangedEvent(p_title);
			parent.RaiseOnwindowTitleChanged(parent, e);
		}

		public virtual void windowIconTextChanged (string p_iconText)
		{
			IScopeDrawingModuleImplEvents_windowIconTextChangedEvent e = new IScopeDrawingModuleImplEvents_windowIconTextChangedEvent(p_iconText);
			parent.RaiseOnwindowIconTextChanged(parent, e);
		}

		public virtual void customContextMenuRequested (gSCOPE_qtLib.QPoint p_pos)
		{
			IScopeDrawingModuleImplEvents_customContextMenuRequestedEvent e = new IScopeDrawingModuleImplEvents_customContextMenuRequestedEvent(p_pos);
			parent.RaiseOncustomContextMenuRequested(parent, e);
		}

		public virtual void COMrequestOwnerHWnd()
		{
			EventArgs e = new EventArgs();
			
			parent.RaiseOnCOMrequestOwnerHWnd(parent, e);
		}

	}

}
