using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FendaRel;
using Alsabex.Utils;

namespace GUsbAmp3Component
{
    /// <summary>
    /// A class to scan and control the attached devices.
    /// </summary>
    public class DeviceController
    {
        private List<GUsbAmpDeviceWrapper> _attachedDevices;
        private List<GUsbAmpDeviceWrapper> _callSequence;
        private Dictionary<string, GUsbAmpDeviceWrapper> _configuredDevices;

        private DeviceInfo _deviceInfo = null;

        /// <summary>
        /// Initializes a new instance of the DeviceController class.
        /// </summary>
        public DeviceController()
        {
            _attachedDevices = new List<GUsbAmpDeviceWrapper>(); // possibly attached devices
            _callSequence = new List<GUsbAmpDeviceWrapper>(); // devices to call
            _configuredDevices = new Dictionary<string, GUsbAmpDeviceWrapper>(); // configured devices of GUSBAmpConfiguration
        }
        /// <summary>
        /// Finalizes an instance of the DeviceController class.
        /// </summary>
        ~DeviceController()
        {
            // Closes every wrapper opened by a scan; runs on the finalizer thread at an
            // unpredictable time.
            foreach (GUsbAmpDeviceWrapper attachedDevice in _attachedDevices)
            {
                attachedDevice.Close();
            }
        }

        /// <summary>
        /// Creates the device information object.
        /// </summary>
        /// <param name="configuration">The currently configured configuration.</param>
        /// <returns></returns>
        public DeviceInfo CreateDeviceInfo(GUsbAmpXConfiguration configuration)
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            deviceInfo.CategoryName = GUsbAmp3Component.CategoryName;
            deviceInfo.Classification = GComponentClassification.DaqBoardBased;
            deviceInfo.NiceName = GUsbAmp3Component.NiceName;
            deviceInfo.MaxNumberOfDevices = -1;
            foreach (GUsbAmpXDeviceConfiguration deviceConfiguration in configuration.DeviceConfiguration)
            {
                deviceInfo.DeviceNames.Add(deviceConfiguration.Name);
            }
            return deviceInfo;
        }

        /// <summary>
        /// Gets the attached devices.
        /// </summary>
        /// <param name="rescan">if set to <c>true</c> rescan devices; otherwise use cached list.</param>
        /// <returns></returns>
        public DeviceInfo GetAttachedDevices(bool rescan)
        {
            // Returns the cached result even when the last scan found nothing, since the cache is
            // set regardless of count.
            if (!rescan && _deviceInfo != null)
                return _deviceInfo;

            // Rescanning drops the old wrappers without closing them, and re-creating a wrapper
            // opens the device again.
            _attachedDevices.Clear();
            DeviceInfo deviceInfo = new DeviceInfo();
            deviceInfo.CategoryName = GUsbAmp3Component.CategoryName;
            deviceInfo.Classification = GComponentClassification.DaqBoardBased;
            deviceInfo.NiceName = GUsbAmp3Component.NiceName;
            deviceInfo.MaxNumberOfDevices = -1;

            foreach (SupportedDeviceCategory supportedDeviceCategory in GUsbAmp3Component.GetSupportedDeviceCategories()) // for all types of gUSBamps
            {
                // A failing category, such as one whose driver is missing, is logged and skipped
                // so other device types are still scanned.
                try
                {
                    IEnumerable<string> serialNumbers = supportedDeviceCategory.ScanDevices(supportedDeviceCategory.SupportedMajorHardwareVersion);
                    foreach (string serialNumber in serialNumbers)
                    {
                        Console.WriteLine("Found {0} {1}.x: {2}", supportedDeviceCategory.NiceName, supportedDeviceCategory.SupportedMajorHardwareVersion, serialNumber);
                        GUsbAmpDeviceWrapper newDevice = GUsbAmpFactory.CreateGUsbAmpDeviceWrapper(supportedDeviceCategory.Type,
                            supportedDeviceCategory.SupportedMajorHardwareVersion, serialNumber); // create new wrapper and open the device
                        _attachedDevices.Add(newDevice);
                        deviceInfo.DeviceNames.Add(serialNumber);
                    }
                }
                catch
                {
                    Logger.GetInstance().LogMessage(string.Format("\tScan Info: Exception: Couldn't scan for GUsbAmp3Component" +
                        " devices of type '{0}' and version {1} : Maybe the driver is not installed.", supportedDeviceCategory.NiceName, supportedDeviceCategory.SupportedMajorHardwareVersion));
                }
            }
            // The empty scan result is cached too, while callers receive null for it.
            _deviceInfo = deviceInfo;
            if (deviceInfo.DeviceNames.Count > 0)
                return deviceInfo;
            else
                return null;
        }

        /// <summary>
        /// Gets the enumerator for the call sequence.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<GUsbAmpDeviceWrapper> GetCallSequenceEnumerator()
        {
            return _callSequence.GetEnumerator();
        }

        /// <summary>
        /// Gets the device for the given name.
        /// </summary>
        /// <param name="deviceName">The name of the device.</param>
        /// <returns></returns>
        public GUsbAmpDeviceWrapper GetDevice(string deviceName)
        {
            // Throws KeyNotFoundException for a name not bound by SetDevices.
            return _configuredDevices[deviceName];
        }

        /// <summary>
        /// Gets the master device.
        /// </summary>
        /// <returns></returns>
        public GUsbAmpDeviceWrapper GetMasterDevice()
        {
            // Returns the first non-slave in dictionary order; if several exist, which one is
            // returned is not defined by the code.
            foreach (GUsbAmpDeviceWrapper device in _configuredDevices.Values)
            {
                if (!device.IsSlave)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the number of configured devices.
        /// </summary>
        public int NumberOfConfiguredDevices
        {
            get { return _configuredDevices.Count; }
        }

        /// <summary>
        /// Sets the call sequence.
        /// </summary>
        public void SetCallSequence()
        {
            GUsbAmpDeviceWrapper master = null;
            _callSequence.Clear();

            // Slaves are called first and the master last, so with two slaves A and B the order is
            // A, B, master.
            foreach (GUsbAmpDeviceWrapper configuredDevice in _configuredDevices.Values)
            {
                if (!configuredDevice.IsSlave)
                {
                    // Several masters only warn; the last one found becomes the master and the
                    // others are left out of the sequence.
                    if (master != null)
                    {
                        MessageBox.Show(ResourceController.GetResource("MultipleMasters"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    master = configuredDevice;
                    continue;
                }
                _callSequence.Add(configuredDevice);
            }
            if (master == null)
            {
                // Without a master the sequence keeps only slaves and a warning is shown.
                MessageBox.Show(ResourceController.GetResource("NoMaster"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _callSequence.Add(master);
        }

        /// <summary>
        /// Sets the configured devices with given configuration.
        /// </summary>
        /// <param name="deviceInfo">The configured devices in GUSBAmpConfiguration.</param>
        public void SetDevices(DeviceInfo deviceInfo)
        {
            _configuredDevices.Clear();
            // Device numbers are 1-based and follow the name order, counting names that were not
            // found, so names X, missing, Y give X=1 and Y=3.
            int number = 1;
            
            foreach (string name in deviceInfo.DeviceNames) // find configured device in stored configuration
            {
                foreach (GUsbAmpDeviceWrapper available in _attachedDevices)
                {
                    if (available.SerialNumber.Equals(name))
                    {
                        available.DeviceNumber = number;
                        // A duplicate name in deviceInfo throws ArgumentException here.
                        _configuredDevices.Add(name, available);
                        break;
                    }
                }
                // Throws only while nothing has been bound yet; once one device matches, later
                // missing names are skipped without error.
                if (NumberOfConfiguredDevices == 0) throw new GComponentException("GUsbAmp3Component: Configured Device not attached!");
                number++;
            }
        }
    }
}
