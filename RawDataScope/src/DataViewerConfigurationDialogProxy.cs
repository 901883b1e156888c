/*
 * Connects the scope's data viewer configuration dialog to the form-proxy visibility mechanism.
 * Init binds the RawDataScopeComponent target and must run first. After that, each visibility
 * request reaches OnSetVisible, which opens the form's data viewer configuration dialog for a
 * modal show, does nothing for a hide and rejects any modeless request.
 */
using FendaRel;

namespace RawDataScope
{
    /// <summary>
    /// Programmatically initializes the raw data scope's data viewer configuration dialog.
    /// </summary>
    public class DataViewerConfigurationDialogProxy : GComponentFormProxy
    {
        #region Members

        private RawDataScopeComponent _rawDataScopeComponent = null;

        #endregion
        #region GComponentFormProxy
       
        /// <inheritdoc cref="GComponentFormProxy.Init"/>
        public override void Init()
        {
            // get the raw data scope that shall be controlled
            _rawDataScopeComponent = TargetGComponent as RawDataScopeComponent;
            // A target of another type, or a null target, stops initialization here. Because of
            // this, OnSetVisible never meets a null field.
            if (_rawDataScopeComponent == null)
            {
                throw new ConfigurationException("Error initializing RawDataScope: DataViewerConfigurationDialogProxy");
            }
        }

        /// <inheritdoc cref="GComponentFormProxy.OnSetVisible"/>
        protected override void OnSetVisible(bool show, bool modal)
        {
            // The modal check runs before the show test, so a modeless hide request throws as
            // well.
            if (modal == false)
            {
                throw new System.NotSupportedException("The raw data scope's channel configuration dialog does not support modeless display.");
            }

            if (show)
            {
                // The form opens the real dialog. This proxy has already been hidden by the base
                // class before this call.
                _rawDataScopeComponent.RawDataScopeForm.ShowDataViewerConfigurationDialog();
            }
        }

        #endregion
    }
}
