namespace Bravofen.Devices
{
    /// <summary>
    /// Types of electrodes.
    /// </summary>
    public enum ElectrodeTypes
    {
        /// <summary>
        /// Passive electrode.
        /// </summary>
        Passive = 0,

        /// <summary>
        /// Active electrode.
        /// </summary>
        Active,

        /// <summary>
        /// Ground or reference electrode.
        /// </summary>
        Ground
    }
}
