// Stand-in for the ActiveX scope drawing module (AxgSCOPE_qtLib.AxScopeDrawingModuleImpl, an AxHost
// over the Qt renderer, outside code that cannot run here): a plain UserControl with the members
// Bravofen.GScope.WinForms calls. It keeps the root item, owner handle and focus policy it is
// handed and draws nothing of its own.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using gSCOPE_qtLib;

namespace AxgSCOPE_qtLib
{
	public class AxScopeDrawingModuleImpl : UserControl, ISupportInitialize
	{
		/// <summary>The persisted ActiveX state; kept, not used.</summary>
		public AxHost.State OcxState { get; set; }

		/// <summary>The scope module being drawn: a SampledScope, a VectorScope or null.</summary>
		public object RootItem { get; private set; }

		public byte[] OwnerHWnd { get; private set; }

		public FocusPolicy FocusPolicy { get; private set; }

		/// <summary>Raised by the renderer when it needs a parent window; the stand-in never needs one.</summary>
		public event EventHandler COMrequestOwnerHWnd;

		public void BeginInit() { }

		public void EndInit() { }

		public virtual void COMsetRootItemSS(SampledScope p_ss) { RootItem = p_ss; }

		public virtual void COMsetRootItemVS(VectorScope p_vs) { RootItem = p_vs; }

		public virtual void COMsetOwnerHWnd(byte[] p_ownerHWndBytes) { OwnerHWnd = p_ownerHWndBytes; }

		public virtual void COMsetFocusPolicy(FocusPolicy p_policy) { FocusPolicy = p_policy; }
	}
}
