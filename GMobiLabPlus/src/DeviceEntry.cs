/*
 * Pairs a port name with the device configuration read from the unit or the default file; scan
 * results, display names and default configurations are all built from these two values.
 */
using System;
using FendaRel;
using System.Xml.Serialization;

namespace GMobiLabPlus{
    [Serializable]
    public class DeviceEntry{

        public string Port{ 
                            get{ return port; }
                            set{ port = value; } 
                        }

        public GMobiLabPlusDeviceConfiguration Info{ 
                                                        get{ return deviceInfo; }
                                                        set{ deviceInfo = value; } 
                                                    }

        private string port;
        private GMobiLabPlusDeviceConfiguration deviceInfo;
    }
}
