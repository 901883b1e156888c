using System;

namespace Bravofen.Devices
{
    /// <summary>
    /// The devices which can be connected to the computer.
    /// </summary>
    [Serializable]
    public enum DeviceTypes
    {
        /// <summary>
        /// g.USBamp.
        /// </summary>
        gUSBamp = 0,

        /// <summary>
        /// g.HIamp.
        /// </summary>
        gHIamp,

        /// <summary>
        /// g.Nautilus.
        /// </summary>
        gNautilus,
    }
}
