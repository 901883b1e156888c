// Stand-in for the serial device library of the g.MOBIlab+ (outside code that cannot be had here),
// with the calls GMobiLabPlus.DeviceWrapper makes. One simulated unit (Unit) answers on the port the
// environment setting GMOBILABPLUS_PORT names; on every other port nothing answers.
using System;
using System.Collections.Generic;

namespace GMobiLabPlusDevice
{
    /// <summary>
    /// What a unit reports about itself.
    /// </summary>
    public class DeviceInformation
    {
        public string SerialNumber;
        public int Version;
        public ChannelInformation[] Channels;
        public bool IsStreaming;
        /// <summary>Bytes left on the unit's SD card.</summary>
        public int SpaceLeftOnSDCard;
    }

    /// <summary>
    /// One analog input of a unit: its filters (Hz), its range (µV either side of zero), its
    /// sampling rate (Hz) and whether it measures bipolar.
    /// </summary>
    public class ChannelInformation
    {
        public string Type;
        public float HighPass;
        public float LowPass;
        public float Sensitivity;
        public float SampleRate;
        public bool IsBipolar;
    }

    /// <summary>
    /// The library's calls; a unit is reached through the handle OpenDevice gives.
    /// </summary>
    public static class DeviceLibrary
    {
        /// <summary>
        /// The environment setting naming the port the unit is attached to.
        /// </summary>
        public const string PortSetting = "GMOBILABPLUS_PORT";

        private static readonly Dictionary<string, Unit> s_Units = new Dictionary<string, Unit>();
        private static readonly Dictionary<IntPtr, Unit> s_Handles = new Dictionary<IntPtr, Unit>();
        private static int s_LastHandle;

        /// <summary>
        /// A handle to the unit on the port, or IntPtr.Zero when no unit answers there.
        /// </summary>
        public static IntPtr OpenDevice(string port)
        {
            lock (s_Handles)
            {
                if (string.IsNullOrEmpty(port) || port != Environment.GetEnvironmentVariable(PortSetting))
                    return IntPtr.Zero;
                Unit unit;
                if (!s_Units.TryGetValue(port, out unit))
                    s_Units.Add(port, unit = new Unit());
                IntPtr handle = new IntPtr(++s_LastHandle);
                s_Handles.Add(handle, unit);
                return handle;
            }
        }

        public static bool IsConnected(IntPtr device)
        {
            lock (s_Handles)
                return s_Handles.ContainsKey(device);
        }

        /// <summary>
        /// Lets the handle go; with the last handle the unit stops sending samples (it goes on
        /// streaming to its SD card). An unknown handle is ignored.
        /// </summary>
        public static void CloseDevice(IntPtr device)
        {
            Unit unit;
            lock (s_Handles)
            {
                if (!s_Handles.TryGetValue(device, out unit))
                    return;
                s_Handles.Remove(device);
                if (s_Handles.ContainsValue(unit))
                    return;
            }
            unit.StopAcquisition();
        }

        public static DeviceInformation GetDeviceInformation(IntPtr device)
        {
            return Get(device).GetInformation();
        }

        /// <summary>
        /// Sets what the unit samples: the analog inputs (8), the digital lines (4 inputs, then 4
        /// lines that are inputs or outputs), which of the last 4 are outputs, the rate and whether
        /// the inputs carry the unit's test signal. Refused while the unit is sampling.
        /// </summary>
        public static void InitChannels(IntPtr device, bool[] analogChannels, bool[] digitalLines, bool[] digitalOutputs, float sampleRate, bool testSignal)
        {
            Get(device).InitChannels(analogChannels, digitalLines, digitalOutputs, sampleRate, testSignal);
        }

        public static void StartAcquisition(IntPtr device)
        {
            Get(device).StartAcquisition();
        }

        /// <summary>
        /// Waits up to timeout milliseconds for samples and copies as many whole scans as are there
        /// and fit into scans; returns their number. A scan is one word per analog input set, then
        /// one word of the digital lines when any is set.
        /// </summary>
        public static int GetData(IntPtr device, short[] scans, int timeout)
        {
            return Get(device).GetData(scans, timeout);
        }

        public static void StopAcquisition(IntPtr device)
        {
            Get(device).StopAcquisition();
        }

        /// <summary>
        /// Starts writing the scans to the file of that name (up to 8 characters, ".BIN" added) on
        /// the unit's SD card; the unit samples for it until StopStreaming.
        /// </summary>
        public static void StartStreaming(IntPtr device, string fileName)
        {
            Get(device).StartStreaming(fileName);
        }

        public static void StopStreaming(IntPtr device)
        {
            Get(device).StopStreaming();
        }

        /// <summary>
        /// Sets output 1-4 (the lines that can be outputs) high or low.
        /// </summary>
        public static void SetDigitalOut(IntPtr device, int output, bool value)
        {
            Get(device).SetDigitalOut(output, value);
        }

        private static Unit Get(IntPtr device)
        {
            lock (s_Handles)
            {
                Unit unit;
                if (!s_Handles.TryGetValue(device, out unit))
                    throw new InvalidOperationException("The device is not open.");
                return unit;
            }
        }
    }
}
