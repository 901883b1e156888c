/*
 * Empty, hidden dispatch events interface, set as the montage class's event source.
 */
using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
[
 Guid("28298C3A-4DA1-49FC-8E0B-8B03B55D88ED"),
 InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
 TypeLibType(TypeLibTypeFlags.FHidden)
]
public interface IgMONcreatorMontageImplEvents
{
}
}
