// Stand-in for the National Instruments DAQmx .NET library (a device driver that cannot be had here).
// The system holds one simulated card, Dev1: 32 analog inputs (two amplifiers of 16 channels),
// 2 analog outputs and 3 digital ports; a port keeps the level last written to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DAQmx
{
    public sealed class DaqSystem
    {
        private readonly Dictionary<string, Device> m_Devices = new Dictionary<string, Device>();

        private DaqSystem()
        {
            Device card = new Device("Dev1", "Stand-in Card", 32, 2, 3);
            m_Devices.Add(card.DeviceID, card);
        }

        public static DaqSystem Local { get; } = new DaqSystem();

        /// <summary>
        /// The ids of the cards in the system.
        /// </summary>
        public string[] Devices
        {
            get { return m_Devices.Keys.ToArray(); }
        }

        public Device LoadDevice(string deviceId)
        {
            Device device;
            if (deviceId == null || !m_Devices.TryGetValue(deviceId, out device))
                throw new DaqException("Device identifier is invalid: " + deviceId);
            return device;
        }

        /// <summary>
        /// The card that holds the physical channel or port named "card/channel".
        /// </summary>
        internal Device FindDevice(string physicalName)
        {
            return LoadDevice(physicalName.Split('/')[0]);
        }
    }

    public sealed class Device
    {
        /// <summary>
        /// Samples per second the card converts over all its channels together.
        /// </summary>
        internal const double AggregateMaximumRate = 1000000;

        /// <summary>
        /// The level of each digital port, by port name.
        /// </summary>
        internal readonly Dictionary<string, int> PortLevels = new Dictionary<string, int>();

        internal Device(string deviceId, string productType, int analogInputs, int analogOutputs, int ports)
        {
            DeviceID = deviceId;
            ProductType = productType;
            AIPhysicalChannels = Enumerable.Range(0, analogInputs).Select(i => deviceId + "/ai" + i).ToArray();
            AOPhysicalChannels = Enumerable.Range(0, analogOutputs).Select(i => deviceId + "/ao" + i).ToArray();
            DIPorts = Enumerable.Range(0, ports).Select(i => deviceId + "/port" + i).ToArray();
            DOPorts = DIPorts;
            foreach (string port in DIPorts)
                PortLevels.Add(port, 0);
        }

        public string DeviceID { get; }
        public string ProductType { get; }
        public string[] AIPhysicalChannels { get; }
        public string[] AOPhysicalChannels { get; }
        public string[] DIPorts { get; }
        public string[] DOPorts { get; }
    }

    public class DaqException : Exception
    {
        public DaqException(string message) : base(message)
        {
        }
    }
}
