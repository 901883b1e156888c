using System;
using Bravofen.Devices;
using Bravofen.Devices.GHiAmp;

namespace GHiAmpComponent.GHiAmp
{
    /// <summary>
    /// Calibration of a g.HIamp: per channel (channel n at index n - 1) a sample is the measured
    /// value times the factor plus the offset.
    /// </summary>
    [Serializable]
    public class GHiAmpCalibrationValues : CalibrationValues
    {
        public float[] Factors { get; set; }

        public float[] Offsets { get; set; }

        public GHiAmpCalibrationValues(GHiAmpLibraryWrapper.Calibration calibration)
        {
            Factors = calibration.Factors;
            Offsets = calibration.Offsets;
        }
    }
}
