using AxgSCOPE_qtLib;

namespace Bravofen.GScope.WinForms
{
    public abstract partial class GScopeControl
    {
        /// <summary>
        /// The child control the g.SCOPE module draws into; RecreateDrawingModule replaces it.
        /// </summary>
        private AxScopeDrawingModuleImpl _drawingModule;

        /// <summary>
        /// Sets the specific g.SCOPE module as the item the drawing module renders.
        /// </summary>
        /// <param name="drawingModule">The drawing module.</param>
        /// <param name="scopeModule">Specific g.SCOPE module's COM object reference, or <c>null</c> to detach it.</param>
        protected abstract void SetDrawingModuleRootItem(AxScopeDrawingModuleImpl drawingModule, object scopeModule);
    }
}
