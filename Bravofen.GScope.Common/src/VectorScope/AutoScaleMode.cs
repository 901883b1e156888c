namespace Bravofen.GScope.Common.VectorScope
{
    /// <summary>
    ///     Specifies the operational behavior of the vectorscope's auto-scale.
    /// </summary>
    public enum AutoScaleMode
    {
        /// <summary>
        ///     All visible channels are adjusted globally.
        /// </summary>
        Global = 0,

        /// <summary>
        ///     Each visible channel is adjusted individually.
        /// </summary>
        Individual = 1
    }
}
