/*
 * Holds process-wide state for the one NI DAQ board in use, all in static fields. SetDevices
 * parses a "name:id" entry from a DeviceInfo, loads that board through DAQmx and caches its
 * channel and port counts, and GetSelectedDevice rebuilds a DeviceInfo from the cached name and
 * id. CreateDeviceInfo builds the same shape of DeviceInfo from a saved GBSAmpConfiguration, so
 * both produce entries that SetDevices can parse.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.DAQmx;
using FendaRel;

namespace GBSAmp
{
    public partial class DeviceController
    {
        public static Device SelectedDevice
        {
            get { return m_SelectedDevice; }
        }
        private static Device m_SelectedDevice = null;

        private static string m_DeviceName;

        private static string m_DeviceId;

        private static int m_NumberOfAIChannels;

        private static int m_NumberOfAOChannels;

        private static int m_NumberOfDIChannels;

        private static int m_NumberOfDOChannels;


        public static string DeviceName
        {
            get { return m_DeviceName; }
            set { m_DeviceName = value; }
        }

        public static string DeviceId
        {
            get { return m_DeviceId; }
            set { m_DeviceId = value; }
        }

        public static int NumberOfAIChannels
        {
            get { return m_NumberOfAIChannels; }
        }

        public static int NumberOfAOChannels
        {
            get { return m_NumberOfAOChannels; }
        }

        public static int NumberOfDIChannels
        {
            get { return m_NumberOfDIChannels; }
        }

        public static int NumberOfDOChannels
        {
            get { return m_NumberOfDOChannels; }
        }

        public static DeviceInfo CreateDeviceInfo(GBSAmpConfiguration configuration)
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            deviceInfo.CategoryName = "GBSAmpComponent";
            deviceInfo.Classification = GComponentClassification.DaqBoardBased;
            deviceInfo.NiceName = "NI-Cards";
            deviceInfo.MaxNumberOfDevices = 1;
            deviceInfo.DeviceNames = new List<string>();
            deviceInfo.DeviceNames.Add(configuration.NiCardName + ":" + configuration.DeviceId);
            return deviceInfo;
        }

        /// <summary>
        /// Returns null until a device name has been set, either by SetDevices or by the DeviceName
        /// setter.
        /// </summary>
        public static DeviceInfo GetSelectedDevice()
        {
            if (m_DeviceName == null)
                return null;
            return new DeviceInfo()
            {
                CategoryName = "GBSAmpComponent",
                Classification = GComponentClassification.DaqBoardBased,
                NiceName = "NI-Cards",
                MaxNumberOfDevices = 1,
                DeviceNames = new List<string> {
          m_DeviceName + ":" + m_DeviceId
        }
            };
        }

        /// <summary>
        /// Only the first DeviceNames entry is used. Example: "Dev:Dev1" splits into name "Dev" and
        /// id "Dev1". An entry without ':' makes strArray[1] throw IndexOutOfRangeException, and
        /// any text after a second ':' is dropped.
        /// </summary>
        public static void SetDevices(DeviceInfo selectedDevice)
        {
            string[] strArray = selectedDevice.DeviceNames[0].Split(':');
            m_DeviceName = strArray[0];
            m_DeviceId = strArray[1];
            Device device = DaqSystem.Local.LoadDevice(m_DeviceId);
            m_NumberOfAIChannels = device.AIPhysicalChannels.Length;
            m_NumberOfAOChannels = device.AOPhysicalChannels.Length;
            // In DAQmx, DIPorts and DOPorts list ports rather than lines, so the DI and DO counts
            // are numbers of ports.
            m_NumberOfDIChannels = device.DIPorts.Length;
            m_NumberOfDOChannels = device.DOPorts.Length;
            // The device is stored last, so if LoadDevice throws, the name and id are already
            // updated while the device and counts keep their earlier values.
            m_SelectedDevice = device;
        }

        public static bool IsDeviceAttached(string deviceName)
        {
            foreach (string attachedDeviceName in DeviceController.GetAttachedDevices().DeviceNames)
            {
                if (deviceName == attachedDeviceName)
                    return true;
            }
            return false;
        }
    }
}
