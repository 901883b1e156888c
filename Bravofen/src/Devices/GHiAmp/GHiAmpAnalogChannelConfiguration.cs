using System;

namespace Bravofen.Devices.GHiAmp
{
    [Serializable]
    public class GHiAmpAnalogChannelConfiguration : AnalogChannelConfiguration
    {
        /// <summary>
        /// One-based partner channel of a bipolar derivation; 0 means none.
        /// </summary>
        public ushort BipolarChannel { get; set; }
    }
}
