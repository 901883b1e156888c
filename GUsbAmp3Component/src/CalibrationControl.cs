using System;
using System.Windows.Forms;

namespace GUsbAmp3Component
{
    /// <summary>
    /// CalibrationControl to calibrate g.USBamp devices
    /// </summary>
    public abstract class CalibrationControl : UserControl
    {
        /// <summary>
        /// Delegate to handle various states of calibration.
        /// </summary>
        public delegate void CalibrationInProgressEventHandler();

        /// <summary>
        /// CalibrationStart delegate to handle the start of the calibration.
        /// </summary>
        public event CalibrationInProgressEventHandler CalibrationStart;

        /// <summary>
        /// CalibrationStop delegate to handle the calibration stops.
        /// </summary>
        public event CalibrationInProgressEventHandler CalibrationStopped;

        /// <summary>
        /// Raises the CalibrationStart event.
        /// </summary>
        protected void OnCalibrationStart()
        {
            // No subscriber leaves the event null, so the check avoids a NullReferenceException; a
            // handler removed on another thread between check and call is not guarded against.
            if (CalibrationStart != null)
            {
                // Handlers run synchronously on the calling thread, so a long handler delays the
                // calibration step that raised it.
                CalibrationStart();
            }
        }

        /// <summary>
        /// Raises the CalibrationStopped event.
        /// </summary>
        protected void OnCalibrationStopped()
        {
            // Same null check as for CalibrationStart; raising with no subscribers does nothing.
            if (CalibrationStopped != null)
            {
                CalibrationStopped();
            }
        }

        /// <summary>
        /// Initializes calibration.
        /// </summary>
        /// <param name="deviceConfiguration"></param>
        /// <param name="component"></param>
        public abstract void Init(GUsbAmpXDeviceConfiguration deviceConfiguration, GUsbAmp3Component component);

        /// <summary>
        /// Reads the calibration values.
        /// </summary>
        public abstract void ReadCalibrationValues();

        /// <summary>
        /// Restores the calibration values.
        /// </summary>
        public abstract void RestoreCalibrationValues();

        /// <summary>
        /// Sets the values for the control's controls.
        /// </summary>
        public abstract void SetControlValues();

        /// <summary>
        /// Sets the configuration values to the control's configuration.
        /// </summary>
        public abstract void SetConfigurationValues();

        /// <summary>
        /// Sets the calibration values on device.
        /// </summary>
        public abstract void SetCalibrationValuesOnDevice();
    }
}
