namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Indicates the focus behavior of a widget.
    /// </summary>
    public enum FocusPolicy
    {
        /// <summary>
        ///     The widget will not accept focus at all.
        /// </summary>
        NoFocus = 0,
        /// <summary>
        ///     The widget accepts focus by pressing the tab key.
        /// </summary>
        TabFocus = 1,
        /// <summary>
        ///     The widget accepts focus by clicking.
        /// </summary>
        ClickFocus = 2,
        /// <summary>
        ///     The widget accepts focus by both clicking and pressing the tab key.
        /// </summary>
        StrongFocus = 11,
        /// <summary>
        ///     The widget accepts focus by clicking, pressing the tab key, and using the mouse wheel.
        /// </summary>
        WheelFocus = 15,
    }

    /// <summary>
    ///     Represents the state of the SDI.
    /// </summary>
    public enum SDIState
    {
        /// <summary>
        ///     Indicates that the state of the SDI is unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        ///     Indicates that the SDI is currently running.
        /// </summary>
        Running = 1,
        /// <summary>
        ///     Indicates that the SDI is currently stopped.
        /// </summary>
        Stopped = 2,
        /// <summary>
        ///     Indicates that the SDI is currently reviewing.
        /// </summary>
        Review = 3,
    }
}
