using System;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Represents a <see cref="MovableCursorEventHandler"/> that receives notifications about movable trial cursor 
    ///     position changes.
    /// </summary>
    /// <param name="sender">The <see cref="object"/> that invoked the handler.</param>
    /// <param name="e">The <see cref="MovableCursorEventArgs"/> associated with the notification.</param>
    public delegate void MovableCursorEventHandler(object sender, MovableCursorEventArgs e);

    /// <summary>
    ///     Provides data for a position change notification.
    /// </summary>
    public class MovableCursorEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets the current position of the movable trial cursor.
        /// </summary>
        public Double Position { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MovableCursorEventArgs"/> class using a given cursor position.
        /// </summary>
        /// <param name="position">The position of the movable trial cursor.</param>
        public MovableCursorEventArgs(Double position)
        {
            // NaN and infinite values are stored as given, so handlers have to handle them.
            Position = position;
        }
    }
}
