using System;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Represents a <see cref="ChannelSelectionChangedEventHandler"/> that receives notifications about selection 
    ///     changes.
    /// </summary>
    /// <param name="sender">The <see cref="object"/> that invoked the handler.</param>
    /// <param name="e">The <see cref="ChannelSelectionChangedEventArgs"/> associated with the notification.</param>
    public delegate void ChannelSelectionChangedEventHandler(object sender, ChannelSelectionChangedEventArgs e);

    /// <summary>
    ///     Indicates how a waveform should be displayed.
    /// </summary>
    public enum DataDisplayType
    {
        /// <summary>
        ///     The display type has not been defined yet.
        /// </summary>
        Undefined = 0,
        /// <summary>
        ///     The primary signal of a waveform should be displayed.
        /// </summary>
        DataMinMax = 1,
        /// <summary>
        ///     The waveform is used to display significance information.
        /// </summary>
        SignificanceMinMax = 2,
        /// <summary>
        ///     The waveform is used to display background measure information.
        /// </summary>
        BackgroundMeasureMinMax = 3,
    }

    /// <summary>
    ///     Provides data for a selection change event.
    /// </summary>
    public class ChannelSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets the selected channels.
        /// </summary>
        public uint[] SelectedChannels { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ChannelSelectionChangedEventArgs"/> class using given selected channels.
        /// </summary>
        /// <param name="selectedChannels">The selected channels.</param>
        public ChannelSelectionChangedEventArgs(uint[] selectedChannels)
        {
            // The array is stored by reference, not copied, so a caller that keeps and later
            // changes it changes what every handler sees. Null and empty arrays are accepted
            // unchanged.
            SelectedChannels = selectedChannels;
        }
    }
}
