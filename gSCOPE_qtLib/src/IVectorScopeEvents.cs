using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
/// <summary>
/// 
/// VectorScopeEvents.
/// Events interface of the VectorScope.
/// 
/// Version: 1.0.0
/// </summary>

[
 Guid("28296527-4DA1-49FC-8E0B-8B03B55D88ED"),
 InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
 TypeLibType(TypeLibTypeFlags.FHidden)
]
public interface IVectorScopeEvents
{
}
}
