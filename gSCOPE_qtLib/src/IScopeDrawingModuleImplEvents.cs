using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib {
/// <summary>
/// ScopeDrawingModuleImpl events interface declaration.
/// </summary>
[
 Guid("A70251C2-2E73-11E2-81C1-0800200C9A66"),
 InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
 TypeLibType(TypeLibTypeFlags.FHidden)
]
public interface IScopeDrawingModuleImplEvents
{
}
}
