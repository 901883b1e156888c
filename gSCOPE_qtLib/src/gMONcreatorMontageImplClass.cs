/*
 * Binds the montage COM class by GUID. Its extern methods load a montage definition from a file
 * path or from a string, and return the current montage in serialized form. All strings cross the
 * boundary as BSTRs.
 */
using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
/// <summary>
/// 
/// gMONcreatorMontageImpl.
/// This is the main class for representing montages from VectorScopes.
/// 
/// Version: 1.0.0
/// </summary>

[
 ComImport,
 ClassInterface(ClassInterfaceType.None),
 Guid("4E629CC8-B80D-4C5D-9F8B-15D4D386ACB8"),
 TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FAggregatable),
 ComSourceInterfaces(typeof(IgMONcreatorMontageImplEvents))
]
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible")]
public partial class gMONcreatorMontageImplClass: IgMONcreatorMontageImpl, gMONcreatorMontageImpl, IgMONcreatorMontageImplEvents_Event
{
/// <summary>
/// Dispatch numbers 1 to 3 here match those declared on IgMONcreatorMontageImpl.
/// </summary>
[DispId(1)]
[PreserveSig]
extern public virtual void COMloadFromFile(
	[In, MarshalAs(UnmanagedType.BStr)] string p_filename);

[DispId(2)]
[PreserveSig]
extern public virtual void COMloadFromString(
	[In, MarshalAs(UnmanagedType.BStr)] string p_string_);

/// <summary>
/// The serialized montage is returned as a BSTR that the runtime converts to a managed string.
/// </summary>
[DispId(3)]
[PreserveSig]
[return: MarshalAs(UnmanagedType.BStr)]
extern public virtual string COMgetSerializedMontageInformation();


	}
}
