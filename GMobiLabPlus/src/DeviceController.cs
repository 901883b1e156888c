/*
 * Finds g.MOBIlab+ units on serial ports and describes them to the host. ScanCOMPorts probes each
 * available port, builds a DeviceEntry for each responding unit through GetDeviceEntry, and
 * reports progress through the three events. MakeDeviceInfo turns the entries into display names,
 * and SelectedDevice later parses the port back out of the chosen name into ActualSelectedPort.
 * Device details come from the unit itself or, if querying it throws, from the default XML file in
 * the data directory.
 */
using System;
using System.Collections.Generic;
using FendaRel;
using System.IO.Ports;
using System.IO;
using System.Xml.Serialization;

namespace GMobiLabPlus
{ 
	internal partial class DeviceController
	{
        public event ComPortScanDelegate OnComPortScan;
        public event MobiLabFoundDelegate OnMobiLabFound;
        public event PortScanCompleteDelegate OnPortScanComplete;

        public DeviceController(string dataDirectory, string defaultConfigurationFileName)
        {
            m_DataDirectory = dataDirectory;
            m_DefaultConfigurationFileName = defaultConfigurationFileName;
            // Starts empty rather than null until SelectedDevice sets it.
            ActualSelectedPort = "";
        }

        public DeviceInfo GetAttachedDevices()
        {
            List<DeviceEntry> deviceEntries = null;
            deviceEntries = ScanCOMPorts();
            return MakeDeviceInfo(deviceEntries);
        }

        public DeviceEntry GetDeviceEntry(string port)
        {
            GMobiLabPlusDeviceConfiguration configuration = null;
            DeviceEntry entry;
            DeviceWrapper deviceWrapper = new DeviceWrapper(port);

            entry = new DeviceEntry();
            configuration = null;

            // If the unit cannot be queried, the entry still gets its port but carries the default
            // configuration from the XML file, so the port is listed even when its details are
            // unknown; if that file also fails to load, the exception leaves this method.
            try
            {
                configuration = deviceWrapper.GetDeviceInfo();
            }
            catch (Exception)
            {
                configuration = LoadDefaultDeviceConfiguration();
            }

            entry.Port = port;
            entry.Info = configuration;

            return entry;
        }

        public GMobiLabPlusDeviceConfiguration LoadDefaultDeviceConfiguration()
        {
            GMobiLabPlusDeviceConfiguration configuration = null;
            XmlSerializer serializer = new XmlSerializer(typeof(GMobiLabPlusDeviceConfiguration));
            FileStream deviceSettingsFile = null;
            try
            {
                // Open or deserialize errors are not caught here; finally only releases the file,
                // and during a scan the exception is caught per port, so that port is skipped.
                deviceSettingsFile = new FileStream(Path.Combine(m_DataDirectory, m_DefaultConfigurationFileName), FileMode.Open, FileAccess.Read);
                configuration = serializer.Deserialize(deviceSettingsFile) as GMobiLabPlusDeviceConfiguration;
            }
            finally
            {
                if (deviceSettingsFile != null)
                    deviceSettingsFile.Dispose();
            }
            return configuration;
        }

        public DeviceEntry MakeDeviceEntry(GMobiLabPlusConfiguration configuration)
        {
            DeviceEntry deviceEntry = new DeviceEntry();
            deviceEntry.Port = configuration.Port;
            deviceEntry.Info = configuration.DeviceConfiguration;
            return deviceEntry;
        }

        public DeviceInfo MakeDeviceInfo(List<DeviceEntry> deviceEntries)
        {
            DeviceInfo deviceInfo = new DeviceInfo();

            deviceInfo.CategoryName = "GMobiLabPlusComponent";
            deviceInfo.Classification = GComponentClassification.DaqBoardBased;
            deviceInfo.NiceName = "g.MOBIlab+";
            deviceInfo.MaxNumberOfDevices = 1;
            // Each entry becomes one name of the form serial, space, "COM Port : ", port, which
            // ExtractPort later reverses; with no entries the name list stays empty.
            foreach (DeviceEntry deviceEntry in deviceEntries)
            {
                deviceInfo.DeviceNames.Add(GMobiLabDeviceName.ComposeDeviceName(deviceEntry));
            }
            return deviceInfo;
        }

        public List<DeviceEntry> ScanCOMPorts()
        {
            List<DeviceEntry> deviceEntries = new List<DeviceEntry>();
            foreach (string portName in GetAvailableComPorts())
            {
                // Each port is announced before probing, so listeners also see ports that turn out
                // busy or empty.
                if (OnComPortScan != null)
                    OnComPortScan(portName);

                try
                {
                    // Opening with SerialPort first checks the port is free; it is closed again
                    // before the device library opens it. A port the setting names need not be
                    // one SerialPort can open, so the device library alone tries it.
                    SerialPort serialPort = new SerialPort(portName);
                    serialPort.Close();
                    bool namedPort = portName == NamedPort;
                    if (!namedPort)
                        serialPort.Open();

                    Console.WriteLine("   ScanInfo: Open Port with SerialPort: " + portName);

                    IntPtr hDevice = IntPtr.Zero;
                    // A busy port makes Open throw, so the outer catch logs it and moves on; only
                    // a port that opened, or NamedPort, reaches the device library.
                    if (serialPort.IsOpen || namedPort)
                    {
                        serialPort.Close();
                        Console.WriteLine("   ScanInfo: Open Port with DeviceWrapper: " + portName);
                        IntPtr hDeviceTest;
                        hDeviceTest = DeviceWrapper.Open(portName);
                        hDevice = hDeviceTest;
                        // A zero handle or an unconnected unit yields no entry, but the handle is
                        // still passed to Close below.
                        if (hDeviceTest != IntPtr.Zero && DeviceWrapper.IsConnected(hDeviceTest))
                        {
                            try
                            {
                                // A failure while reading the unit is caught here, not by the
                                // outer catch, so Close below still runs before the next port.
                                DeviceEntry deviceEntry = GetDeviceEntry(portName);
                                if (OnMobiLabFound != null)
                                    OnMobiLabFound(deviceEntry);
                                deviceEntries.Add(deviceEntry);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("   ScanInfo: Exception: " + ex.Message);
                                //Ignore exception here and check next ComPort
                            }
                        }
                        DeviceWrapper.Close(hDevice);
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine("Error opening port {0} : Exception:{1}", portName, exception.Message);
                }
            }
            // Raised once after all ports, also when none were found or every port failed.
            if (OnPortScanComplete != null)
                OnPortScanComplete();

            return deviceEntries;
        }

        public void SelectedDevice(DeviceInfo selectedDevice)
        {
            // Reads only the first name, so DeviceNames must hold at least one; for example "X COM
            // Port : COM4" gives the text after the last colon and its space, "COM4".
            this.ActualSelectedPort = GMobiLabDeviceName.ExtractPort(selectedDevice.DeviceNames[0]);
        }
        public string ActualSelectedPort
        { get; set; }
        private string m_DataDirectory;
        private string m_DefaultConfigurationFileName;
    }
}
