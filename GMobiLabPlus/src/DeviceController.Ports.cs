using System;
using System.IO.Ports;

namespace GMobiLabPlus
{
    internal partial class DeviceController
    {
        /// <summary>
        /// The environment setting that names the port the device is attached to.
        /// </summary>
        public const string PortSetting = "GMOBILABPLUS_PORT";

        /// <summary>
        /// The port the setting names, or null.
        /// </summary>
        private static string NamedPort
        {
            get
            {
                string port = Environment.GetEnvironmentVariable(PortSetting);
                return string.IsNullOrEmpty(port) ? null : port;
            }
        }

        /// <summary>
        /// The port the setting names, else the machine's serial ports.
        /// </summary>
        private static string[] GetAvailableComPorts()
        {
            return NamedPort != null ? new[] { NamedPort } : SerialPort.GetPortNames();
        }
    }
}
