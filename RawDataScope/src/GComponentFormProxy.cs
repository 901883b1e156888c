using FendaRel;

namespace RawDataScope
{
    /// <summary>
    /// Overrides the behavior of <see cref="GComponentForm"/> to allow derived classes 
    /// to initiate actions each time the form's visibility should be toggled.
    /// </summary>
    public abstract class GComponentFormProxy : FendaRel.GComponentForm
	{
        #region Methods

        /// <summary>
        /// Called whenever the form's <see cref="System.Windows.Forms.Control.Visible"/> property is set.
        /// Calls <see cref="OnSetVisible"/> with the specified visibility and modal state.
        /// </summary>
        /// <param name="value">Whether the form should become visible or invisible.</param>
        protected override void SetVisibleCore(bool value)
        {
            // The non-short-circuit & evaluates both sides, which gives the same result for two
            // bools.
            if (this.IsHandleCreated == false & value == true)
            {
                // without this line the handle of the form will not be created and the dialog will not be displayed.
                CreateHandle();
            }

            // re-route the visibility toggle calls
            base.SetVisibleCore(false);
            // The base form is always kept hidden, and showing is handed to OnSetVisible, so
            // derived classes open their own dialogs instead.
            OnSetVisible(value, Modal);
            // The dialog shown in its place has closed, and so has this one: that gives back the
            // forms ShowDialog disabled (under Mono only FormClosed does, and a hidden modal form
            // never raises it).
            if (value && Modal)
                OnFormClosed(new System.Windows.Forms.FormClosedEventArgs(System.Windows.Forms.CloseReason.None));
        }

        /// <summary>
        /// Called after SetVisibleCore(value) is called.
        /// </summary>
        /// <param name="show">True to show the dialog, false to hide it.</param>
        /// <param name="modal">Whether the dialog should be displayed modally.</param>
        protected abstract void OnSetVisible(bool show, bool modal);

        #endregion
    }
}
