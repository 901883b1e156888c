using System;

namespace Bravofen.Devices
{
    /// <summary>
    /// Settings of one analog channel common to all models; the per-model classes add the rest.
    /// </summary>
    [Serializable]
    public abstract class AnalogChannelConfiguration
    {
        public bool Acquire { get; set; }

        /// <summary>
        /// True if the device provides this channel.
        /// </summary>
        public bool Available { get; set; }

        public FilterInfo BandpassFilter { get; set; }

        public FilterInfo NotchFilter { get; set; }
    }
}
