using System;

namespace Bravofen.Devices
{
    /// <summary>
    /// Types of filter.
    /// </summary>
    [Serializable]
    public enum FilterTypes : byte
    {
        /// <summary>
        /// Chebychev filter.
        /// </summary>
        Chebychev = 0,

        /// <summary>
        /// Butterworth filter.
        /// </summary>
        Butterworth,

        /// <summary>
        /// Bessel filter.
        /// </summary>
        Bessel
    }
}
