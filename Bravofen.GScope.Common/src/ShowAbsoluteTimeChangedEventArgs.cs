using System;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Represents a <see cref="ShowAbsoluteTimeChangedEventHandler"/> that receives notifications about absolute time 
    ///     displaying changes.
    /// </summary>
    /// <param name="sender">The <see cref="object"/> that invoked the handler.</param>
    /// <param name="e">The <see cref="ShowAbsoluteTimeChangedEventArgs"/> associated with the notification.</param>
    public delegate void ShowAbsoluteTimeChangedEventHandler(object sender, ShowAbsoluteTimeChangedEventArgs e);

    /// <summary>
    ///     Provides data about a <see cref="ShowAbsoluteTimeChangedEventHandler"/> notification.
    /// </summary>
    public class ShowAbsoluteTimeChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets a value that specifies whether the absolute time is beeing displayed or not.
        /// </summary>
        public bool ShowAbsoluteTime { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ShowAbsoluteTimeChangedEventArgs"/> class using a given 
        ///     display state.
        /// </summary>
        /// <param name="showAbsoluteTime">
        ///     <c>true</c> if the absolute time is beeing displayed; otherwise <c>false</c>.
        /// </param>
        public ShowAbsoluteTimeChangedEventArgs(bool showAbsoluteTime)
        {
            // The value is the new display state, and it is stored as given.
            ShowAbsoluteTime = showAbsoluteTime;
        }
    }
}
