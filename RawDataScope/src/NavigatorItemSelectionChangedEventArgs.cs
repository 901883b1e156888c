using System;

namespace RawDataScope
{
    /// <summary>
    /// Provides <see cref="EventArgs"/> for all events of <see cref="RawDataScopeNavigatorForm"/> 
    /// that denote a selected or deselected item in a user control derived from <see cref="NavigatorUserControlBase{T}"/>.
    /// </summary>
    /// <typeparam name="T">Denotes the type of selectable item.</typeparam>
    internal class NavigatorItemSelectionChangedEventArgs<T> : EventArgs
    {
        #region Members

        /// <summary>
        /// All fields are readonly and fixed in the constructor, so an instance never changes after
        /// it is raised.
        /// </summary>
        private readonly bool _isSelected;

        private readonly T _item;

        private readonly int _itemIndex;

        #endregion

        #region Properties

        /// <summary>
        /// True denotes that the item is now selected, false otherwise.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
        }

        /// <summary>
        /// Gets the <see cref="NavigatorUserControlBase{T}"/> item corresponding to the event that raised this 
        /// <see cref="System.EventArgs"/> instance.
        /// </summary>
        public T Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Gets the index of the <see cref="NavigatorUserControlBase{T}"/> item corresponding to the event that raised this 
        /// <see cref="System.EventArgs"/> instance.
        /// </summary>
        public int ItemIndex
        {
            get { return _itemIndex; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigatorItemSelectionChangedEventArgs{T}"/> class.
        /// </summary>
        /// <param name="item">Denotes the <see cref="NavigatorUserControlBase{T}"/> instance that raised the corresponding event.</param>
        /// <param name="itemIndex">Denotes the index of the <see cref="NavigatorUserControlBase{T}"/> instance that raised the corresponding event.</param>
        /// <param name="isSelected">Denotes whether the item is now selected (true) or whether it is de-selected (flase).</param>
        public NavigatorItemSelectionChangedEventArgs(T item, int itemIndex, bool isSelected)
        {
            // Neither the item nor the index is checked; a null item or any index is stored as
            // given.
            _item = item;
            _itemIndex = itemIndex;
            _isSelected = isSelected;
        }
        
        #endregion
    }
}
