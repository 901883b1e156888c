using Bravofen.Devices;
using GUsbAmp3Component.GUsbAmp2;
using GUsbAmp3Component.GUsbAmp3;

namespace GUsbAmp3Component
{
    /// <summary>
    /// Creates the wrapper, configuration and controls that fit a device's hardware version: 2.x
    /// gets the GUsbAmp2 classes where there are such, 3.x the GUsbAmp3 ones.
    /// </summary>
    public static class GUsbAmpFactory
    {
        public static GUsbAmpDeviceWrapper CreateGUsbAmpDeviceWrapper(DeviceTypes deviceType, int majorVersion, string serialNumber)
        {
            return majorVersion == 2 ? new GUsbAmp2DeviceWrapper(serialNumber) : new GUsbAmp3DeviceWrapper(serialNumber);
        }

        /// <summary>
        /// Its default configuration has the digital IO lines of a device of that version.
        /// </summary>
        public static GUsbAmpXDeviceConfiguration CreateGUsbAmpDeviceConfiguration(DeviceTypes deviceType, float version)
        {
            return new GUsbAmp3DeviceConfiguration(CreateGUsbAmpDeviceWrapper(deviceType, (int)version, string.Empty));
        }

        public static ConfigurationControl CreateConfigurationControl(DeviceTypes deviceType, float version)
        {
            return (int)version == 2 ? new GUsbAmp2ConfigurationControl() : new GUsbAmp3ConfigurationControl();
        }

        public static CalibrationControl CreateCalibrationControl(DeviceTypes deviceType, float version)
        {
            return new GUsbAmp3CalibrationControl();
        }

        public static DigitalIOConfigurationControl CreateDigitalIOConfigurationControl(DeviceTypes deviceType, float version)
        {
            return (int)version == 2 ? new GUsbAmp2DigitalIOConfigurationControl() : new GUsbAmp3DigitalIOConfigurationControl();
        }
    }
}
