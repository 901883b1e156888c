// Stand-in for the amplifier's device library (outside code; no amplifier is attached to this host),
// written from its callers in GUsbAmp3Component (GUsbAmp3LibraryWrapper, GUsbAmp3DeviceWrapper).
// Two amplifiers are attached: GUA2-0001 (hardware version 2.x) and GUA3-0001 (3.x). An open device
// keeps the settings it is given and, once started, delivers its scans in real time at its sample
// rate. Its inputs carry the test signal in test signal mode and 0 otherwise, each times the
// channel's calibration factor plus its offset; its trigger lines read high while the test signal is
// above its offset, and its digital inputs read its digital outputs back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace GUsbAmp3Library
{
    /// <summary>
    /// What a device is set to. Per-channel arrays hold one entry per channel; channels count from 1.
    /// </summary>
    public class DeviceSettings
    {
        public uint SampleRate;
        public ushort[] Channels;
        /// <summary>Index into the filter tables (1 = first entry), -1 = no filter.</summary>
        public int[] BandpassFilters;
        public int[] NotchFilters;
        public byte[] BipolarChannels;
        public bool[] Ground;
        public bool[] Reference;
        public bool Slave;
        public bool ShortCut;
        public bool Counter;
        public bool TestSignal;
        /// <summary>1 sine, 2 square, 3 sawtooth, 4 noise.</summary>
        public byte WaveShape;
        /// <summary>In mV, like the offset; the frequency in Hz.</summary>
        public ushort Amplitude;
        public short Offset;
        public ushort Frequency;
        /// <summary>Each scan ends with one float holding the trigger lines (bit n-1 = line n).</summary>
        public bool TriggerChannel;
    }

    public class FilterSpec
    {
        public float SampleRate;
        /// <summary>0 = open on that side (lowpass or highpass).</summary>
        public float Lower;
        public float Upper;
        public float Order;
        public bool Chebychev;
    }

    public static class Library
    {
        public const int Channels = 16;
        /// <summary>Every transfer starts with a header of this size (left zero here).</summary>
        public const int HeaderSize = 38;
        public static readonly uint[] SampleRates = { 32, 64, 128, 256, 512, 600, 1200, 2400, 4800, 9600, 19200, 38400 };

        private class Device
        {
            public string Serial;
            public int Major;
            public int TriggerLines;
            public IntPtr Handle;
            public DeviceSettings Settings;
            public bool[] Outputs;
            public float[] Factors = Enumerable.Repeat(1f, Channels).ToArray();
            public float[] Offsets = new float[Channels];
            public Stopwatch Clock;
            public long Delivered;
            public Random Noise = new Random();
        }

        private static readonly List<Device> s_Devices = new List<Device>
        {
            new Device { Serial = "GUA2-0001", Major = 2, TriggerLines = 1, Outputs = new bool[2] },
            new Device { Serial = "GUA3-0001", Major = 3, TriggerLines = 4, Outputs = new bool[4] },
        };
        private static int s_LastHandle;

        public static List<string> Scan(int majorVersion)
        {
            return s_Devices.Where(d => d.Major == majorVersion).Select(d => d.Serial).ToList();
        }

        public static IntPtr Open(string serial)
        {
            lock (s_Devices)
            {
                Device device = s_Devices.SingleOrDefault(d => d.Serial == serial);
                if (device == null)
                    throw new ArgumentException("No device attached with serial number " + serial);
                if (device.Handle != IntPtr.Zero)
                    throw new InvalidOperationException("Device " + serial + " is already open");
                device.Handle = new IntPtr(++s_LastHandle);
                return device.Handle;
            }
        }

        public static void Close(IntPtr handle)
        {
            lock (s_Devices)
                Get(handle).Handle = IntPtr.Zero;
        }

        private static Device Get(IntPtr handle)
        {
            return s_Devices.SingleOrDefault(d => d.Handle == handle && handle != IntPtr.Zero) ?? throw new ArgumentException("Invalid device handle");
        }

        /// <summary>
        /// Takes the settings when the device supports them: a sample rate of its list, channels
        /// 1..16 and filters of its tables for that rate.
        /// </summary>
        public static void SetSettings(IntPtr handle, DeviceSettings settings)
        {
            Device device = Get(handle);
            if (!SampleRates.Contains(settings.SampleRate))
                throw new ArgumentException("Sample rate not supported: " + settings.SampleRate);
            if (settings.Channels.Any(c => c < 1 || c > Channels))
                throw new ArgumentException("No such channel");
            CheckFilters(settings.BandpassFilters, GetBandpassFilters(), settings.SampleRate);
            CheckFilters(settings.NotchFilters, GetNotchFilters(), settings.SampleRate);
            device.Settings = settings;
        }

        private static void CheckFilters(int[] indices, List<FilterSpec> table, uint sampleRate)
        {
            foreach (int index in indices.Where(i => i != -1))
                if (index < 1 || index > table.Count || table[index - 1].SampleRate != sampleRate)
                    throw new ArgumentException("Filter " + index + " does not exist for " + sampleRate + " Hz");
        }

        public static void Start(IntPtr handle)
        {
            Device device = Get(handle);
            if (device.Settings == null)
                throw new InvalidOperationException("Device not configured");
            device.Delivered = 0;
            device.Clock = Stopwatch.StartNew();
        }

        public static void Stop(IntPtr handle)
        {
            Get(handle).Clock = null;
        }

        /// <summary>
        /// Waits until the next scans are due and writes them after the header: one float per
        /// channel (in µV), then the trigger float if it is on. Returns the number of scans.
        /// </summary>
        public static int GetData(IntPtr handle, byte[] buffer, int scans)
        {
            Device device = Get(handle);
            if (device.Clock == null)
                throw new InvalidOperationException("Acquisition not started");
            DeviceSettings settings = device.Settings;
            long due = (device.Delivered + scans) * 1000 / settings.SampleRate;
            while (device.Clock.ElapsedMilliseconds < due)
                Thread.Sleep(1);

            int offset = HeaderSize;
            for (int s = 0; s < scans; s++)
            {
                double wave = Wave(device, (device.Delivered + s) / (double)settings.SampleRate);
                double input = settings.TestSignal ? (settings.Offset + wave) * 1000 : 0;
                foreach (ushort channel in settings.Channels)
                    offset = Put(buffer, offset, (float)(input * device.Factors[channel - 1] + device.Offsets[channel - 1]));
                if (settings.TriggerChannel)
                    offset = Put(buffer, offset, wave > 0 ? (1 << device.TriggerLines) - 1 : 0);
            }
            device.Delivered += scans;
            return scans;
        }

        private static int Put(byte[] buffer, int offset, float value)
        {
            BitConverter.GetBytes(value).CopyTo(buffer, offset);
            return offset + sizeof(float);
        }

        /// <summary>
        /// The test signal less its offset, in mV, at the given time.
        /// </summary>
        private static double Wave(Device device, double time)
        {
            DeviceSettings settings = device.Settings;
            double phase = settings.Frequency * time - Math.Floor(settings.Frequency * time);
            switch (settings.WaveShape)
            {
                case 1: return settings.Amplitude * Math.Sin(2 * Math.PI * phase);
                case 2: return phase < 0.5 ? settings.Amplitude : -settings.Amplitude;
                case 3: return settings.Amplitude * (2 * phase - 1);
                case 4: return settings.Amplitude * (2 * device.Noise.NextDouble() - 1);
                default: return 0;
            }
        }

        public static bool[] GetDigitalOutputs(IntPtr handle)
        {
            return (bool[])Get(handle).Outputs.Clone();
        }

        public static bool[] GetDigitalInputs(IntPtr handle)
        {
            return GetDigitalOutputs(handle);
        }

        /// <summary>
        /// Lines count from 1.
        /// </summary>
        public static void SetDigitalOut(IntPtr handle, byte line, bool value)
        {
            Get(handle).Outputs[line - 1] = value;
        }

        public static void GetScaling(IntPtr handle, float[] factors, float[] offsets)
        {
            Device device = Get(handle);
            device.Factors.CopyTo(factors, 0);
            device.Offsets.CopyTo(offsets, 0);
        }

        public static void SetScaling(IntPtr handle, float[] factors, float[] offsets)
        {
            Device device = Get(handle);
            factors.CopyTo(device.Factors, 0);
            offsets.CopyTo(device.Offsets, 0);
        }

        /// <summary>
        /// The inputs of the stand-in are exact, so calibrating sets each channel to factor 1 and
        /// offset 0.
        /// </summary>
        public static void Calibrate(IntPtr handle)
        {
            SetScaling(handle, Enumerable.Repeat(1f, Channels).ToArray(), new float[Channels]);
        }

        /// <summary>
        /// Per sample rate: highpass, lowpass and bandpass filters below a quarter of the rate.
        /// </summary>
        public static List<FilterSpec> GetBandpassFilters()
        {
            float[] lower = { 0.1f, 1, 2, 5 }, upper = { 30, 60, 100, 200, 500, 1000, 2000 };
            var filters = new List<FilterSpec>();
            foreach (uint rate in SampleRates)
            {
                filters.AddRange(lower.Where(l => l < rate / 4f).Select(l => new FilterSpec { SampleRate = rate, Lower = l, Order = 8 }));
                filters.AddRange(upper.Where(u => u < rate / 4f).Select(u => new FilterSpec { SampleRate = rate, Upper = u, Order = 8 }));
                filters.AddRange(from l in lower.Take(2) from u in upper where u < rate / 4f
                                 select new FilterSpec { SampleRate = rate, Lower = l, Upper = u, Order = 8 });
            }
            return filters;
        }

        /// <summary>
        /// 50 Hz and 60 Hz notches (4 Hz wide) at the rates that take them.
        /// </summary>
        public static List<FilterSpec> GetNotchFilters()
        {
            return (from rate in SampleRates from f in new[] { 50, 60 } where f + 2 < rate / 2f
                    select new FilterSpec { SampleRate = rate, Lower = f - 2, Upper = f + 2, Order = 4, Chebychev = true }).ToList();
        }
    }
}
