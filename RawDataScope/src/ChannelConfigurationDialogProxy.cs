/*
 * Connects the scope's channel configuration dialog to the form-proxy visibility mechanism. Init
 * must run first to bind the target component. After that, each visibility request reaches
 * OnSetVisible, which opens the form's channel configuration dialog for a modal show and does
 * nothing for a hide.
 */
using FendaRel;

namespace RawDataScope
{
    /// <summary>
    /// Programmatically initializes the raw data scope's channel configuration dialog.
    /// </summary>
    public class ChannelConfigurationDialogProxy : GComponentFormProxy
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
            // A target that is not a RawDataScopeComponent, including a null target, fails here.
            // This lets OnSetVisible use the field without a null check.
            if (_rawDataScopeComponent == null)
            {
                throw new ConfigurationException("Error initializing RawDataScope: ChannelConfigurationDialogProxy");
            }
        }

        /// <inheritdoc cref="GComponentFormProxy.OnSetVisible"/>
        protected override void OnSetVisible(bool show, bool modal)
        {
            // The modal check comes before the show test, so a modeless request throws even when
            // it asks to hide the dialog.
            if (modal == false)
            {
                throw new System.NotSupportedException("The raw data scope's channel configuration dialog does not support modeless display.");
            }

            if (show)
            {
                // The form's own dialog is what the user sees. The base class has already hidden
                // this proxy before calling here.
                _rawDataScopeComponent.RawDataScopeForm.ShowChannelConfigurationDialog();
            }
        }

        #endregion
    }
}
