using NationalInstruments.DAQmx;
using FendaRel;

namespace GBSAmp
{
    public partial class DeviceController
    {
        /// <summary>
        /// The NI cards of the system, each named "product:id" as SetDevices splits it.
        /// </summary>
        public static DeviceInfo GetAttachedDevices()
        {
            DeviceInfo deviceInfo = CreateDeviceInfo(new GBSAmpConfiguration());
            deviceInfo.DeviceNames.Clear();
            foreach (string deviceId in DaqSystem.Local.Devices)
                deviceInfo.DeviceNames.Add(DaqSystem.Local.LoadDevice(deviceId).ProductType + ":" + deviceId);
            return deviceInfo;
        }
    }
}
