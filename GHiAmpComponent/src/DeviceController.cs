using System;
using System.Collections.Generic;
using FendaRel;
using Bravofen.Devices;
using Bravofen.Devices.GHiAmp;
using Alsabex.Utils;
using System.Windows.Forms;

namespace GHiAmpComponent
{
    /// <summary>
    /// 	This class is used to control the scanning of devices, demand and delivery of device
    ///     informations and configuration of devices.
    /// </summary>
    internal class DeviceController
    {
        #region [fields]
        private List<DeviceWrapper>				_attachedDevices;
        private List<DeviceWrapper>				_callSequence;
        private Dictionary<String, DeviceWrapper>	        _configuredDevices;
        private DeviceInfo						_deviceInfo;
        #endregion

        #region [constructors/destructors]
        public DeviceController()
            {
                _attachedDevices		= new List<DeviceWrapper>();
                _callSequence		= new List<DeviceWrapper>();
                _configuredDevices	        = new Dictionary<String, DeviceWrapper>();
            }

        /// <summary>
        /// The finalizer closes every device found by the last scan, not only the configured ones,
        /// so devices are released even if they were never chosen for use.
        /// </summary>
        ~DeviceController()
            {
                foreach (DeviceWrapper device in _attachedDevices)
                {
                    device.Close();
                }
            }
        #endregion

        #region [methods]

        /// <summary>
        /// This method creates a new <see cref="DeviceInfo"/> object.
        /// </summary>
        /// <param name="configuration">Component configuration.</param>
        /// <returns><see cref="DeviceInfo"/> object containing the serial numbers of the configured devices.</returns>
        public DeviceInfo CreateDeviceInfo(ComponentConfiguration configuration)
        {
            DeviceInfo info		    = new DeviceInfo();
            info.CategoryName	    = GHiAmpComponent.CategoryName;
            info.Classification	    = GComponentClassification.DaqBoardBased;
            info.NiceName            = GHiAmpComponent.NiceName;
            // Both device info objects built here report at most one device to the framework.
            info.MaxNumberOfDevices  = 1;

            foreach (ComponentDeviceConfiguration device in configuration.DeviceConfiguration)
            {
                info.DeviceNames.Add(device.BasicConfiguration.SerialNumber);
            }

            return info;
        }

        /// <summary>
        /// This method returns the device info object containing the attached devices configured as supported.
        /// </summary>
        /// <param name="rescan">If set to true, the component searches for new attached devices.</param>
        /// <returns>Returns the device info object containing the attached devices configured as supported.</returns>
        public DeviceInfo GetAttachedDevices(bool rescan)
        {
            // The cached result is returned without touching the hardware unless a rescan is asked
            // for or no scan has run yet.
            if ((rescan == false) && (_deviceInfo != null))
            {
                return _deviceInfo;
            }
            // Wrappers from an earlier scan are dropped before scanning, so SetDevices can only
            // match serials found by this scan.
            _attachedDevices.Clear();
            DeviceInfo devicesInfo	= new DeviceInfo();
            devicesInfo.CategoryName	= GHiAmpComponent.CategoryName;
            devicesInfo.Classification	= GComponentClassification.DaqBoardBased;
            devicesInfo.NiceName	= GHiAmpComponent.NiceName;
            devicesInfo.MaxNumberOfDevices = 1;


            foreach (SupportedDeviceCategory category in GHiAmpComponent.GetSupportedDeviceCategories())
            {
                // Scanning is guarded per category, so a category whose driver fails is logged and
                // skipped while the other categories are still scanned.
                try
                {
                    // scan the devices
                    foreach (string serial in category.ScanDevices(category.SupportedMajorHardwareVersion))
                    {
                        Console.WriteLine("Found {0} {1}.x: {2}", category.NiceName, category.SupportedMajorHardwareVersion, serial);

                        DeviceWrapper dw = DeviceWrapper.Create(category.Type, serial);
                        _attachedDevices.Add(dw);
                        devicesInfo.DeviceNames.Add(serial);
                    }
                }
                catch
                {
                    Logger.GetInstance().LogMessage(
                        string.Format("\tScan Info: Exception: Couldn't scan for '{0}' category devices of type '{1}' and version {2} : Maybe the driver is not installed.", GHiAmpComponent.CategoryName, category.NiceName, category.SupportedMajorHardwareVersion));
                    continue;
                }
            }

            // create device info
            _deviceInfo = devicesInfo;

            // When nothing is found this returns null, but the empty info has already been cached,
            // so a later call without rescan returns that empty object instead of null.
            if (0 < devicesInfo.DeviceNames.Count)
            {
                return devicesInfo;
            }
            return null;
        }

        /// <summary>
        /// Method to acquire enumerator of a device collection describing the sequence in which devices in _configuredDevices should be called at certain events.
        /// </summary>
        /// <returns>Enumerator of a device collection describing the sequence in which devices in _configuredDevices should be called at certain events.</returns>
        public IEnumerator<DeviceWrapper> GetCallSequenceEnumerator()
        {
            return _callSequence.GetEnumerator();
        }

        /// <summary>
        /// Method to acquire a device wrapper object corresponding to a certain device serial number.
        /// </summary>
        /// <param name="deviceSerialNumber">Device serial number.</param>
        /// <returns>Device wrapper corresponding to the device serial number.</returns>
        public DeviceWrapper GetDevice(string deviceSerialNumber)
        {
            // Null for a serial that SetDevices did not configure; the callers test for it.
            DeviceWrapper device;
            _configuredDevices.TryGetValue(deviceSerialNumber, out device);
            return device;
        }

        /// <summary>
        /// Method to acquire number of configured devices.
        /// </summary>
        public int NumberOfConfiguredDevices
        {
            get { return _configuredDevices.Count; }
        }

        /// <summary>
        /// Method to create a list which describes a proper call sequence of method calls to the configured devices.
        /// </summary>
        public void SetCallSequence()
        {
            DeviceWrapper masterDevice = null;

            // clear sequence
            _callSequence.Clear();

            // find master device (only one may exist)
            foreach (DeviceWrapper device in _configuredDevices.Values)
            {
                // Slaves are added in dictionary order. Only the last non-slave seen is kept as
                // master; an earlier non-slave ends up in neither the master slot nor the
                // sequence.
                if (!device.IsSlave)
                {
                    if (masterDevice != null)
                    {
                        MessageBox.Show(@"More than one master device is set. Please change the settings of the devices!", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    masterDevice = device;
                }
                else
                {
                    _callSequence.Add(device);
                }
            }

            // With no master, the sequence holds only the slaves and the warning is the only
            // signal to the user.
            if (masterDevice == null)
            {
                MessageBox.Show(@"No master device is set. Please change the settings of the devices!", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // add master at the end of the sequence since it usually calls start/stop acquisition at its controlled device
                _callSequence.Add(masterDevice);
            }
        }

        /// <summary>
        ///    This method sets the devices based on given device information.
        /// </summary>
        /// <param name="deviceInfo">Device information containing the serial numbers of the devices to configure.</param>
		///  <exception cref="GComponentException">Thrown if one of the devices specified in device info is not attached.</exception>
        public void SetDevices(DeviceInfo deviceInfo)
        {
            _configuredDevices.Clear();
            // Device numbers are 1-based and follow the order of DeviceNames. For example, the
            // third listed serial gets number 3.
            int deviceNumber = 1;

            foreach (String deviceName in deviceInfo.DeviceNames)
            {
                bool deviceFound = false;
                foreach (DeviceWrapper dw in this._attachedDevices)
                {
                    if (dw.SerialNumber.Equals(deviceName))
                    {
                        dw.DeviceNumber = deviceNumber;

                        // Adding the same serial twice throws ArgumentException, because the
                        // dictionary is keyed by serial.
                        _configuredDevices.Add(deviceName, dw);
                        deviceFound = true;
                        break;
                    }
                }

                if (!deviceFound)
                {
                    // Devices matched before the missing one stay in the configured set when this
                    // throws.
                    throw new GComponentException(String.Format("{0} category: Configured Device not attached!", GHiAmpComponent.CategoryName));
                }

                deviceNumber++;
            }
        }
        #endregion
    }
}
