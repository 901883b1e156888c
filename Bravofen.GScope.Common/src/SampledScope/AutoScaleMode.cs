namespace Bravofen.GScope.Common.SampledScope
{
    /// <summary>
    ///     Specifies the operational behavior of auto-scale.
    /// </summary>
    public enum AutoScaleMode
    {
        /// <summary>
        ///     Amplitude and offset of all visible channels will be globally adjusted as the median over the visible 
        ///     range of all channels by neglecting channels with very large ranges (threshold given by 
        ///     <see cref="AutoScaleLargeRange"/>).
        /// </summary>
        Global = 0,

        /// <summary>
        ///     Amplitude and offset of each visible channels will be individually adjusted as a linear transformation 
        ///     (thus also offsetting) of the range 
        ///     <code>
        ///         [ channel.getMean() - 3 * channel.getStd(), channel.getMean() + 3 * channel.getStd() ]
        ///     </code>
        ///     to the respective display range (minus the margin applied by <see cref="SetDisplayRange"/>.
        /// </summary>
        Individual = 1,

        /// <summary>
        ///     Similar to <see cref="Individual"/> but only the offset is adjusted (amplitude remains unchanged).
        /// </summary>
        OffsetOnly = 2
    }
}
