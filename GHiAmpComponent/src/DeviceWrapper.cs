using System;
using System.Collections.Generic;
using Bravofen.Devices;
using FendaRel;

namespace GHiAmpComponent
{
    /// <summary>
    /// Base class of the wrappers around one attached amplifier: what the component asks of a
    /// device, whatever its type. Errors of the device come out as <see cref="DeviceException"/>.
    /// </summary>
    public abstract class DeviceWrapper
    {
        private readonly string _serialNumber;

        /// <summary>
        /// Raised from the acquisition thread for each edge found on a digital input.
        /// </summary>
        public event AsynchronSignalDelegate NewAsynchronSignal;

        protected DeviceWrapper(string serialNumber)
        {
            _serialNumber = serialNumber;
        }

        /// <summary>
        /// Creates the wrapper for a device type; the device itself is not touched.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the device type is not supported.</exception>
        public static DeviceWrapper Create(DeviceTypes deviceType, string serialNumber)
        {
            if (deviceType == DeviceTypes.gHIamp)
            {
                return new GHiAmp.GHiAmpDeviceWrapper(serialNumber);
            }
            throw new ArgumentException(string.Format("Device type '{0}' not supported.", deviceType), "deviceType");
        }

        protected void OnNewAsynchronSignal(AsynchronSignal signal)
        {
            AsynchronSignalDelegate handler = NewAsynchronSignal;
            if (handler != null)
            {
                handler(this, signal);
            }
        }

        #region Identity

        public string SerialNumber
        {
            get { return _serialNumber; }
        }

        /// <summary>
        /// One-based position of the device in the selection; its samples go to this device number
        /// of the data buffer.
        /// </summary>
        public int DeviceNumber { get; set; }

        /// <summary>
        /// Number of the first sample of the next block.
        /// </summary>
        public ulong CurrentSampleNumber { get; set; }

        /// <summary>
        /// Period of the acquisition loop; each read delivers the samples of one time frame.
        /// </summary>
        public TimeSpan TimeFrame { get; set; }

        public abstract DeviceTypes DeviceType { get; }

        public abstract float DeviceVersion { get; }

        /// <summary>
        /// True if the device runs on the sample clock of a master.
        /// </summary>
        public abstract bool IsSlave { get; }

        public abstract int NumberOfTriggerLines { get; }

        public abstract int NumberOfDigitalInputs { get; }

        public abstract int NumberOfDigitalOutputs { get; }

        public abstract bool IsDeviceLibraryLoadable();

        /// <summary>
        /// One-based numbers of the analog channels the device provides.
        /// </summary>
        public abstract List<ushort> GetAvailableAnalogChannels();

        public abstract void Close();

        #endregion

        #region Configuration

        /// <summary>
        /// Brings a stored or default configuration in line with the device.
        /// </summary>
        /// <exception cref="InvalidCastException">Thrown if the configuration is not one of this device type.</exception>
        public abstract void VerifyDeviceConfiguration(ref ComponentDeviceConfiguration deviceConfiguration);

        public abstract void SetConfiguration(ComponentDeviceConfiguration deviceConfiguration);

        /// <summary>
        /// Takes the digital I/O settings of the configuration and returns their descriptions with
        /// this device as their source.
        /// </summary>
        public abstract List<AsynchronSignalDescription> SetDigitalIoSettings(ComponentDeviceConfiguration deviceConfiguration);

        #endregion

        #region Acquisition

        public abstract void InitAcquisition();

        public abstract void StartAcquisition();

        public abstract void StopAcquisition();

        /// <summary>
        /// Stops the device whatever its state and releases it.
        /// </summary>
        public abstract void ResetDevice();

        /// <summary>
        /// Waits for the next block of the device, lays it into the data buffer at the current
        /// write position and returns the number of samples.
        /// </summary>
        public abstract int WriteData(DataBuffer dataBuffer);

        #endregion

        #region Digital I/O

        public abstract DigitalIoDescription[] GetDigitalInputs();

        public abstract DigitalIoDescription[] GetDigitalOutputs();

        /// <summary>
        /// Sets the outputs whose description is marked Set; the others keep their level.
        /// </summary>
        public abstract void SetDigitalOut(DigitalIoDescription[] digitalOut);

        #endregion

        #region Calibration and impedance

        public abstract CalibrationValues ReadCalibrationValues();

        public abstract void SetCalibrationValues(CalibrationValues calibrationValues);

        public abstract CalibrationValues CalibrateDevice();

        public abstract CalibrationValues ReadFactoryCalibrationSettings();

        /// <summary>
        /// Measures the channels selected in the control and shows their impedances there.
        /// </summary>
        public abstract void MeasureImpedances(ImpedanceControl impedanceControl);

        #endregion
    }
}
