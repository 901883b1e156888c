using System;

namespace Bravofen.GScope.Common.VectorScope
{
    /// <summary>
    ///     Serves as an abstract entity representation of a channel region within a given vectorscope.
    /// </summary>
    [Serializable]
    public class ChannelConfiguration
    {
        /// <summary>
        ///     Gets or sets the channel number.
        /// </summary>
        public uint ChannelNumber { get; set; }

        /// <summary>
        ///     Gets or sets a <see cref="DataDisplayType"/>.
        /// </summary>
        public DataDisplayType DisplayType { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ChannelConfiguration"/> class.
        /// </summary>
        public ChannelConfiguration()
        {
            // The defaults are channel 0 with DataMinMax, not Undefined, so a parameterless
            // instance already shows the primary signal.
            this.ChannelNumber = default(uint);
            this.DisplayType = DataDisplayType.DataMinMax;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ChannelConfiguration"/> class with the specified channel 
        ///     number and display type.
        /// </summary>
        /// <param name="channelNumber">The <see cref="ChannelConfiguration.ChannelNumber"/> to set.</param>
        /// <param name="displayType">The <see cref="ChannelConfiguration.DisplayType"/> to use.</param>
        public ChannelConfiguration(uint channelNumber, DataDisplayType displayType)
        {
            // The values are not validated. Any channel number and any value of the enum,
            // including Undefined or one that is not defined, are stored.
            this.ChannelNumber = channelNumber;
            this.DisplayType = displayType;
        }
    }
}
