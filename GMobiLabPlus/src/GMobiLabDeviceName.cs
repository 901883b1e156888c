using System;
using FendaRel;

namespace GMobiLabPlus{
    /// <summary>
    /// This class is taking care of device name operations
    /// </summary>
    class GMobiLabDeviceName{
        #region Fields
        private static string m_Prefix = "COM Port : ";
        #endregion

        #region Constructors
        private GMobiLabDeviceName(){
        }
        #endregion

        #region Methods

        /// <summary>
        /// Composes the full device name with the serial number and the com port.
        /// </summary>
        /// <param name="deviceEntry">Contains the information about the device.</param>
        /// <returns>The device name consisting of the serial number and the com port.</returns>
        public static string ComposeDeviceName(DeviceEntry deviceEntry)
        {

            // Gives "<serial> COM Port : <port>", e.g. serial 123 on COM3 becomes "123 COM Port :
            // COM3"; Info must not be null.
            return deviceEntry.Info.SerialNumber + " " + m_Prefix + deviceEntry.Port;
        }

        /// <summary>
        /// Cuts out the com port from a full device name.
        /// </summary>
        /// <param name="deviceName">The full device name containing both serial numer and com port</param>
        /// <returns>The com port string</returns>
        public static string ExtractPort(string deviceName)
        {
            // For "123 COM Port : COM3" the last colon is at 12, so the port starts at 14 and
            // "COM3" is returned.
            int index = deviceName.LastIndexOf(":") + 2;
            return deviceName.Substring(index);
        }

        #endregion
    }
}
