using System;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Represents a <see cref="GridLinesCountChangedEventHandler"/> that receives notifications about grid lines count 
    ///     changes.
    /// </summary>
    /// <param name="sender">The <see cref="object"/> that invoked the handler.</param>
    /// <param name="e">The <see cref="GridLinesCountChangedEventArgs"/> associated with the notification.</param>
    public delegate void GridLinesCountChangedEventHandler(object sender, GridLinesCountChangedEventArgs e);

    /// <summary>
    ///     Provides data for a grid lines count change event.
    /// </summary>
    public class GridLinesCountChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets the current grid lines count.
        /// </summary>
        public uint GridLinesCount { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="GridLinesCountChangedEventArgs"/> class using given grid lines count.
        /// </summary>
        /// <param name="gridLinesCount">The current grid lines count.</param>
        public GridLinesCountChangedEventArgs(uint gridLinesCount)
        {
            // The count is a uint, so zero is the smallest value and a negative count cannot be
            // passed.
            GridLinesCount = gridLinesCount;
        }
    }
}
