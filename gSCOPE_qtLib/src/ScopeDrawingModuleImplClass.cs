/*
 * Binds the drawing-module COM class by its GUID, so creating this class creates the native
 * object, and each extern method below is forwarded to it by dispatch number. A caller can hand it
 * a sampled or vector scope as its root item. It also takes an owner window handle, a focus policy
 * and window state, and returns window snapshots as pictures. Its event source interface declares
 * no events.
 */
using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
/// <summary>
/// Global overview implementation class
/// </summary>

[
 ComImport,
 ClassInterface(ClassInterfaceType.None),
 Guid("A70251C0-2E73-11E2-81C1-0800200C9A66"),
 TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl | TypeLibTypeFlags.FAggregatable),
 ComSourceInterfaces(typeof(IScopeDrawingModuleImplEvents))
]
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
public partial class ScopeDrawingModuleImplClass: IScopeDrawingModuleImpl, ScopeDrawingModuleImpl, IScopeDrawingModuleImplEvents_Event
{
/// <summary>
/// No body is written here: the runtime wrapper routes the call through the COM interface.
/// PreserveSig keeps the declared signature, so no HRESULT is turned into an exception.
/// </summary>
[DispId(46)]
[PreserveSig]
extern public virtual void setEnabled(
	[In] bool p0);

[DispId(47)]
[PreserveSig]
extern public virtual void setDisabled(
	[In] bool p0);

[DispId(48)]
[PreserveSig]
extern public virtual void setWindowModified(
	[In] bool p0);

[DispId(49)]
[PreserveSig]
extern public virtual void setWindowTitle(
	[In, MarshalAs(UnmanagedType.BStr)] string p0);

[DispId(50)]
[PreserveSig]
extern public virtual void setStyleSheet(
	[In, MarshalAs(UnmanagedType.BStr)] string p_styleSheet);

[DispId(51)]
[PreserveSig]
extern public virtual void setFocus();

[DispId(52)]
[PreserveSig]
extern public virtual void setVisible(
	[In] bool p_visible);

[DispId(53)]
[PreserveSig]
extern public virtual void show();

[DispId(54)]
[PreserveSig]
extern public virtual void hide();

[DispId(55)]
[PreserveSig]
extern public virtual bool close();

[DispId(56)]
[PreserveSig]
extern public virtual void raise();

[DispId(57)]
[PreserveSig]
extern public virtual void lower();

/// <summary>
/// The optional rectangle is marshaled as a VARIANT, so a caller may omit it. The snapshot comes
/// back as an OLE picture interface.
/// </summary>
[DispId(58)]
[PreserveSig]
[return: MarshalAs(UnmanagedType.Interface)]
[return: ComAliasName("stdole.IPictureDisp")]
extern public virtual stdole.IPictureDisp grab(
	[In,Optional, MarshalAs(UnmanagedType.Struct)] object p_rectangle);

/// <summary>
/// Takes a sampled-scope interface pointer; COMsetRootItemVS is the vector-scope counterpart.
/// </summary>
[DispId(59)]
[PreserveSig]
extern public virtual void COMsetRootItemSS(
	[In, MarshalAs(UnmanagedType.Interface)] gSCOPE_qtLib.SampledScope p_ss);

[DispId(60)]
[PreserveSig]
extern public virtual void COMsetRootItemVS(
	[In, MarshalAs(UnmanagedType.Interface)] gSCOPE_qtLib.VectorScope p_vs);

/// <summary>
/// The owner window handle arrives as a byte array marshaled as a SAFEARRAY, not as an integer
/// handle.
/// </summary>
[DispId(61)]
[PreserveSig]
extern public virtual void COMsetOwnerHWnd(
	[In] System.Byte[] p_ownerHWndBytes);

[DispId(62)]
[PreserveSig]
extern public virtual void COMsetFocusPolicy(
	[In] gSCOPE_qtLib.FocusPolicy p_policy);

}
}
