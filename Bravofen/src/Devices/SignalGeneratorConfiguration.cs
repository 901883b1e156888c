using System;

namespace Bravofen.Devices
{
    /// <summary>
    /// Settings of a device's internal test signal generator.
    /// </summary>
    [Serializable]
    public class SignalGeneratorConfiguration
    {
        /// <summary>
        /// Wave shapes, named as the configuration controls list them.
        /// </summary>
        public enum WaveShapes
        {
            Sine,
            Square,
            Sawtooth,
            Noise
        }

        public bool Enabled { get; set; }

        public double Amplitude { get; set; }

        /// <summary>
        /// Frequency [Hz].
        /// </summary>
        public double Frequency { get; set; }

        public double Offset { get; set; }

        public WaveShapes WaveShape { get; set; }
    }
}
