using System.ComponentModel;
using Bravofen.Devices;
using Bravofen.Gds.Client.API.Wrapper;

namespace GNautilusComponent
{
    /// <summary>
    /// Calibration values of a g.Nautilus: the scaling (factor and offset per channel) that the
    /// calibration dialog reads from, and sets on, the device.
    /// </summary>
    public class GNautilusCalibrationValues : CalibrationValues
    {
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public GNautilusLibraryWrapper.GtNautilusCalibration Scaling { get; }

        public GNautilusCalibrationValues(GNautilusLibraryWrapper.GtNautilusCalibration scaling)
        {
            Scaling = scaling;
        }
    }
}
