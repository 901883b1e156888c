using System;

namespace Bravofen.Devices
{
    /// <summary>
    /// Calibration values read from or written to a device; each model's device part derives its
    /// own values from this.
    /// </summary>
    [Serializable]
    public abstract class CalibrationValues
    {
    }
}
