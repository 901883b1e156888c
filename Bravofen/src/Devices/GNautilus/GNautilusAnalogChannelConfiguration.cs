using System;

namespace Bravofen.Devices.GNautilus
{
    [Serializable]
    public class GNautilusAnalogChannelConfiguration : AnalogChannelConfiguration
    {
        /// <summary>
        /// The choices the CAR and noise reduction combos offer.
        /// </summary>
        public enum CARDRLOptions
        {
            No,
            Yes
        }

        /// <summary>
        /// One-based partner channel of a bipolar derivation; 0 means none.
        /// </summary>
        public uint BipolarFilter { get; set; }

        /// <summary>
        /// Input range [µV].
        /// </summary>
        public double Sensitivity { get; set; }

        public bool Used4CAR { get; set; }

        public bool UsedForNoiseReduction { get; set; }
    }
}
