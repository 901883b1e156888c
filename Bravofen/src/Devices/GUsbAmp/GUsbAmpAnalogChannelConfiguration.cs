using System;

namespace Bravofen.Devices.GUsbAmp
{
    [Serializable]
    public class GUsbAmpAnalogChannelConfiguration : AnalogChannelConfiguration
    {
        /// <summary>
        /// One-based partner channel of a bipolar derivation; 0 means none.
        /// </summary>
        public ushort BipolarChannel { get; set; }
    }
}
