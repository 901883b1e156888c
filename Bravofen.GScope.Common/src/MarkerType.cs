namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Specifies the type of a marker.
    /// </summary>
    public enum MarkerType
    {
        /// <summary>
        ///     The marker is an type of point without a value.
        /// </summary>
        Point = 0,

        /// <summary>
        ///     The marker is an type of point with a value.
        /// </summary>
        ValuePoint = 1,

        /// <summary>
        ///     The marker is an toggle currently not supported.
        /// </summary>
        Toggle = 2,
    }
}
