using System;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Represents a <see cref="GridLinesEnabledChangedEventHandler"/> that receives notifications about grid lines 
    ///     enabled changes.
    /// </summary>
    /// <param name="sender">The <see cref="object"/> that invoked the handler.</param>
    /// <param name="e">The <see cref="GridLinesEnabledChangedEventArgs"/> associated with the notification.</param>
    public delegate void GridLinesEnabledChangedEventHandler(object sender, GridLinesEnabledChangedEventArgs e);

    /// <summary>
    ///     Provides data for a grid lines enabled change event.
    /// </summary>
    public class GridLinesEnabledChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets the current grid lines enabled property's value.
        /// </summary>
        public bool GridLinesEnabled { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="GridLinesEnabledChangedEventArgs"/> class using the current grid 
        ///     lines enabled property's value.
        /// </summary>
        /// <param name="gridLinesEnabled">The current grid lines enabled property's value.</param>
        public GridLinesEnabledChangedEventArgs(bool gridLinesEnabled)
        {
            // The value is the state after the change. A handler that needs the earlier state has
            // to keep it itself.
            GridLinesEnabled = gridLinesEnabled;
        }
    }
}
