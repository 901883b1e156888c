using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
/// <summary>
///
/// gMONcreatorMontageImpl interface declaration.
/// 
/// Version: 1.0.0
/// </summary>

[
 Guid("28298C38-4DA1-49FC-8E0B-8B03B55D88ED"),
 InterfaceType(ComInterfaceType.InterfaceIsDual)
]
public interface IgMONcreatorMontageImpl
{
/// <summary>
/// COMloadFromFile
/// 
/// method
/// 
/// Loads a graphical montage definition from file.
/// 
/// \param p_filename : relative or absolute path to the montage file
/// 
/// \date 2013-04-04 Creation
/// \date 2013-04-12 Last Modification
/// </summary>
[DispId(1)]
[PreserveSig]
void COMloadFromFile(
/// <summary>
/// relative or absolute path to the montage file
/// </summary>
	[In, MarshalAs(UnmanagedType.BStr)] string p_filename);

/// <summary>
/// COMloadFromString
/// 
/// method
/// 
/// Loads a graphical montage definition from a string.
/// 
/// \param p_string_ : the string containing the montage information in cdata
/// 
/// \date 2013-04-03 Creation
/// \date 2013-04-12 Last Modification
/// </summary>
[DispId(2)]
[PreserveSig]
void COMloadFromString(
/// <summary>
/// the string containing the montage information in cdata
/// </summary>
	[In, MarshalAs(UnmanagedType.BStr)] string p_string_);

/// <summary>
/// COMgetSerializedMontageInformation
/// 
/// method
/// 
/// provides the user with the current montage serialized xml-information.
/// 
/// \date 2013-04-04 Creation
/// \date 2013-04-12 Last Modification
/// </summary>
[DispId(3)]
[PreserveSig]
[return: MarshalAs(UnmanagedType.BStr)]
string COMgetSerializedMontageInformation();

}
}
