/*
 * Lists COM port names by asking WMI for every Plug and Play device and keeping those whose
 * caption contains "(COM".
 */
using System.Collections.Generic;
using System.Management;

namespace Alsabex.Utils
{
    public class SerialPortUtils
    {
        public static List<string> Discover()
        {
            List<string> results = new List<string>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_PnPEntity");
            foreach (ManagementObject obj in searcher.Get())
            {
                if (obj["Caption"] != null && obj["Caption"].ToString().Contains("(COM"))
                {
                    string fullname = obj["Caption"].ToString();
                    int index = fullname.LastIndexOf("(COM");
                    // For "USB Serial Port (COM3)" the last "(COM" is at 16, so 4 characters taken
                    // from 17 give "COM3"; the final character is dropped.
                    results.Add(fullname.Substring(index + 1, fullname.Length - index - 2));
                }
            }
            return results;
        }
    }
}
