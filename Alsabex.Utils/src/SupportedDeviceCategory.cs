/*
 * Describes one kind of supported device: its type, a display name, the major hardware version it
 * supports, and a delegate that scans for devices of a given major hardware version and returns a
 * list of strings.
 */
using System;
using Bravofen.Devices;

namespace Alsabex.Utils
{
    public delegate System.Collections.Generic.List<string> ScanDevicesDelegate(int majorHardwareVersion);

    public struct SupportedDeviceCategory
    {
        private DeviceTypes _type;
        private string _niceName;
        private int _supportedMajorHardwareVersion;
        public ScanDevicesDelegate ScanDevices;

        public DeviceTypes Type
        {
            get
            {
                return this._type;
            }
        }

        public string NiceName
        {
            get
            {
                return this._niceName;
            }
        }

        public int SupportedMajorHardwareVersion
        {
            get
            {
                return this._supportedMajorHardwareVersion;
            }
        }

        public SupportedDeviceCategory(DeviceTypes type, string niceName, int supportedMajorHardwareVersion, ScanDevicesDelegate scanDevices)
        {
            // Only this constructor checks the delegate; default(SupportedDeviceCategory) and
            // later writes to the public field can still leave ScanDevices null.
            if (scanDevices == null)
            {
                throw new ArgumentNullException("scanDevices", "No delegate for the device scan method specified.");
            }

            this._type = type;
            this._niceName = niceName;
            this._supportedMajorHardwareVersion = supportedMajorHardwareVersion;
            ScanDevices = scanDevices;
        }
    }
}
