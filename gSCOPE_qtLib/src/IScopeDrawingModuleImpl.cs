using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
/// <summary>
///
/// OverviewImpl interface declaration.
/// 
/// Version: 2.0.0
/// </summary>

[
 Guid("A70251BF-2E73-11E2-81C1-0800200C9A66"),
 InterfaceType(ComInterfaceType.InterfaceIsDual)
]
public interface IScopeDrawingModuleImpl
{
/// <summary>
/// setEnabled
/// 
/// method
/// 
/// provides the application with the possibility to disable Qts-Widgets
/// 
/// \param true to enable the widgets, false to disable them
/// 
/// \date 12/04/2010
/// </summary>
[PreserveSig]
void setEnabled(
/// <summary>
/// true to enable the widgets, false to disable them
/// </summary>
	[In] bool p0);

/// <summary>
/// setDisabled
/// 
/// method
/// 
/// provides the application with the possibility to disable Qts-Widgets
/// 
/// \param true to disable the widgets, false to enable them
/// 
/// \date 12/04/2010
/// </summary>
[PreserveSig]
void setDisabled(
/// <summary>
/// true to disable the widgets, false to enable them
/// </summary>
	[In] bool p0);

/// <summary>
/// setWindowModified
/// 
/// method
/// 
/// provides the application with the possibility to modify the windows modification status
/// 
/// p0 Modified = true;
/// 
/// \date 12/04/2010
/// </summary>
[PreserveSig]
void setWindowModified(
	[In] bool p0);

/// <summary>
/// setWindowTitle
/// 
/// method
/// 
/// provides the application with the possibility to modify the windows title
/// 
/// \param p0 window title to be set
/// 
/// \date 12/04/2010
/// </summary>
[PreserveSig]
void setWindowTitle(
	[In] string p0);

/// <summary>
/// setStyleSheet
/// 
/// method
/// 
/// Allows the setting of the designated style sheet
/// 
/// \param p_styleSheet : the style sheet name to be used
/// 
/// \date 2013-03-05
/// </summary>
[PreserveSig]
void setStyleSheet(
/// <summary>
/// the style sheet name to be used
/// </summary>
	[In] string p_styleSheet);

/// <summary>
/// setFocus
/// 
/// method
/// 
/// sets focus to the primary control if it can have focus
/// 
/// \date 12/04/2010
/// </summary>
[PreserveSig]
void setFocus();

/// <summary>
/// setVisible
/// 
/// method
/// 
/// provides the application with the possibility to show or hide all
/// possible shown dialogs
/// 
/// \param p_visible true when shown, false when not
/// 
/// \date 2013-01-28
/// </summary>
[PreserveSig]
void setVisible(
/// <summary>
/// true when shown, false when not
/// </summary>
	[In] bool p_visible);

/// <summary>
/// show
/// 
/// method
/// 
/// provides the application with the possibility to show all possible dialogs
/// 
/// \date 21/04/2010
/// </summary>
[PreserveSig]
void show();

/// <summary>
/// hide
/// 
/// method
/// 
/// provides the application with the possibility to hide all possible dialogs
/// 
/// \date 12/04/2010
/// </summary>
[PreserveSig]
void hide();

/// <summary>
/// close
/// 
/// method
/// 
/// provides the application with the possibility to close all possible dialogs
/// 
/// \date 12/04/2010
/// </summary>
[PreserveSig]
bool close();

/// <summary>
/// raise
/// 
/// method
/// 
/// provides the application with the possibility to raise all possible widgets to the top
/// 
/// \date 13/04/2010
/// </summary>
[PreserveSig]
void raise();

/// <summary>
/// lower
/// 
/// method
/// 
/// moves all overviews to the back.
/// 
/// \date 26.04.2010
/// </summary>
[PreserveSig]
void lower();

/// <summary>
/// grab
/// 
/// measure
/// 
/// Grabs montage window
/// 
/// \return m_grabImage
/// 
/// \date 29/01/2010
/// </summary>
[PreserveSig]
stdole.IPictureDisp grab(
/// <summary>
/// the rectangle to be grabbed, empty when it will be ignored
/// </summary>
	[In, Optional, MarshalAs(UnmanagedType.Struct)] object p_rectangle);

/// <summary>
/// COMsetRootItemSS
/// 
/// method
/// 
/// Sets the SampledScope as the root item and populates the root item with it.
/// 
/// \param p_ss : SampledScope pointer
/// 
/// \version 1.0.0
/// \date    2013-04-09 Creation
/// \date    2013-04-09 Last Modification
/// </summary>
[PreserveSig]
void COMsetRootItemSS(
	[In, MarshalAs(UnmanagedType.Interface)] gSCOPE_qtLib.SampledScope p_ss);

/// <summary>
/// COMsetRootItemVS
/// 
/// method
/// 
/// Sets the VectorScope as the root item and populates the root item with it.
/// 
/// \param p_vs : VectorScope pointer
/// 
/// \version 1.0.0
/// \date    2013-04-09 Creation
/// \date    2013-04-12 Last Modification
/// </summary>
[PreserveSig]
void COMsetRootItemVS(
	[In, MarshalAs(UnmanagedType.Interface)] gSCOPE_qtLib.VectorScope p_vs);

/// <summary>
/// COMsetOwnerHWnd
/// 
/// method
/// 
/// Sets the owner HWnd.
/// 
/// \param p_ownerHWndBytes : handle to the owner window
/// 
/// \version 1.0.0
/// \date    2014-02-19 Creation
/// \date    2014-02-19 Last Modification
/// </summary>
[PreserveSig]
void COMsetOwnerHWnd(
/// <summary>
/// the owners winID in bytes
/// </summary>
	[In] System.Byte[] p_ownerHWndBytes);

/// <summary>
/// COMsetFocusPolicy
/// 
/// method
/// 
/// Sets the focus policy explicitly of the qt-topLevelWidget from among the option FocusPolicy
///
/// \param p_policy : option to be set as new focus policy
/// 
/// \version 1.0.0
/// \date    2014-12-02 Creation
/// \date    2014-12-02 Last Modification
/// </summary>
[PreserveSig]
void COMsetFocusPolicy(
/// <summary>
/// option to be set as new focus policy
/// </summary>
	[In] gSCOPE_qtLib.FocusPolicy p_policy);

}
}
