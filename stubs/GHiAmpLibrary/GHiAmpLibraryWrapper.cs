// Stand-in for the g.HIamp device library (the amplifiers' driver, outside code that cannot be had
// here), at the edge that GHiAmpComponent's device wrapper calls, written from that caller. Two
// amplifiers are attached, HA-2016.01.01 and HA-2016.01.02, each with one module of 64 channels,
// 8 trigger inputs, 4 digital inputs and 4 digital outputs; a test cable wires digital output n
// back to digital input n and to trigger input n. An amplifier keeps the settings it is given and,
// once started, delivers blocks of samples at the configured rate, computed from those settings:
// the internal signal generator's wave on every channel when it is on, otherwise a 100 uV sine of
// n Hz on channel n; a bipolar channel is the difference to its partner; the counter replaces the
// first acquired channel; each channel's own gain and offset are corrected by its calibration
// factor and offset. The gains have drifted by 0.1 % since the factory calibration, which the
// amplifiers still hold; calibrating measures them anew. Filters and hold are checked and kept, not
// applied. The impedance of channel n's electrode is ((n - 1) mod 20 + 1) kOhm.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Bravofen.Devices.GHiAmp
{
    public static class GHiAmpLibraryWrapper
    {
        public const int MaxNumberOfChannels = 256;

        public enum WaveShapes
        {
            Sine,
            Square,
            Sawtooth,
            Noise
        }

        /// <summary>
        /// The device's answer about itself.
        /// </summary>
        public struct DeviceInformation
        {
            public float HardwareVersion;
            public ushort[] AvailableChannels;
            public int NumberOfTriggerLines, NumberOfDigitalInputs, NumberOfDigitalOutputs;
        }

        /// <summary>
        /// One entry of the device's filter table; Type 0 is Chebyshev, 1 Butterworth. A notch
        /// stops the band between its cutoffs.
        /// </summary>
        public struct Filter
        {
            public int Index;
            public float SampleRate, LowerCutoffFrequency, UpperCutoffFrequency;
            public int Order, Type;
        }

        public struct ChannelSettings
        {
            public bool Acquire;
            /// <summary>-1 = no filter.</summary>
            public int BandpassFilterIndex, NotchFilterIndex;
            /// <summary>0 = unipolar.</summary>
            public ushort BipolarChannel;
        }

        public class Configuration
        {
            public uint SampleRate;
            /// <summary>Scans per block that GetData delivers.</summary>
            public int NumberOfScans;
            public bool IsSlave, TriggerLineEnabled, HoldEnabled, CounterEnabled;
            public bool SignalGeneratorEnabled;
            public WaveShapes WaveShape;
            public double Amplitude, Frequency, Offset;
            /// <summary>Channel n at index n - 1.</summary>
            public ChannelSettings[] Channels = new ChannelSettings[MaxNumberOfChannels];
        }

        /// <summary>
        /// Per channel (channel n at index n - 1): sample = measured * factor + offset.
        /// </summary>
        [Serializable]
        public class Calibration
        {
            public float[] Factors, Offsets;
        }

        private static readonly uint[] s_SampleRates = { 256, 512, 1200, 2400, 4800 };
        private static readonly Filter[] s_BandpassFilters = CreateFilters(new[] { 0f, 0.1f, 1f }, rate => rate / 4);
        private static readonly Filter[] s_NotchFilters = CreateFilters(new[] { 48f, 58f }, rate => 0);

        private sealed class Amplifier
        {
            public readonly object Lock = new object();
            public Configuration Configuration;
            public Calibration Calibration = Measure(1);
            public bool IsOpen, IsRunning;
            public ushort Outputs;
            public Stopwatch Clock;
            public long ScansDelivered;
            public Random Noise;
        }

        private static readonly Dictionary<string, Amplifier> s_Attached = new Dictionary<string, Amplifier>
        {
            { "HA-2016.01.01", new Amplifier() },
            { "HA-2016.01.02", new Amplifier() }
        };
        private static readonly Dictionary<IntPtr, Amplifier> s_Handles = new Dictionary<IntPtr, Amplifier>();
        private static int s_LastHandle;

        /// <summary>
        /// Builds per supported rate one filter from each lower cutoff to the given upper cutoff;
        /// a notch's band is 4 Hz wide.
        /// </summary>
        private static Filter[] CreateFilters(float[] lowerCutoffs, Func<uint, float> upperCutoff)
        {
            var filters = new List<Filter>();
            foreach (uint rate in s_SampleRates)
                foreach (float lower in lowerCutoffs)
                    filters.Add(new Filter
                    {
                        Index = filters.Count,
                        SampleRate = rate,
                        LowerCutoffFrequency = lower,
                        UpperCutoffFrequency = upperCutoff(rate) == 0 ? lower + 4 : upperCutoff(rate),
                        Order = 4,
                        Type = 1
                    });
            return filters.ToArray();
        }

        /// <summary>
        /// The gain each channel's input stage has of itself (now: drifted from the factory's),
        /// and its offset.
        /// </summary>
        private static float Gain(int channel) { return (1 + 0.002f * (channel % 5 - 2)) * Drift; }

        private const float Drift = 1.001f;

        private static float OffsetError(int channel) { return 0.5f * (channel % 3 - 1); }

        /// <summary>
        /// The correction measured against the internal reference, which undoes each channel's
        /// gain and offset; at the factory the gains were smaller by the drift.
        /// </summary>
        private static Calibration Measure(float drift)
        {
            var calibration = new Calibration { Factors = new float[MaxNumberOfChannels], Offsets = new float[MaxNumberOfChannels] };
            for (int channel = 1; channel <= MaxNumberOfChannels; channel++)
            {
                float gain = Gain(channel) / Drift * drift;
                calibration.Factors[channel - 1] = 1 / gain;
                calibration.Offsets[channel - 1] = -OffsetError(channel) / gain;
            }
            return calibration;
        }

        private static Calibration Copy(Calibration calibration)
        {
            return new Calibration { Factors = (float[])calibration.Factors.Clone(), Offsets = (float[])calibration.Offsets.Clone() };
        }

        public static List<string> ScanDevices(int majorVersion)
        {
            return majorVersion == 1 ? s_Attached.Keys.ToList() : new List<string>();
        }

        public static IntPtr OpenDevice(string serialNumber)
        {
            Amplifier amplifier;
            if (!s_Attached.TryGetValue(serialNumber, out amplifier))
                throw new InvalidOperationException(string.Format("Device {0} is not attached.", serialNumber));
            lock (s_Handles)
            {
                if (amplifier.IsOpen)
                    throw new InvalidOperationException(string.Format("Device {0} is in use.", serialNumber));
                amplifier.IsOpen = true;
                IntPtr handle = new IntPtr(++s_LastHandle);
                s_Handles.Add(handle, amplifier);
                return handle;
            }
        }

        public static void CloseDevice(IntPtr handle)
        {
            lock (s_Handles)
            {
                Amplifier amplifier = Get(handle);
                amplifier.IsRunning = false;
                amplifier.IsOpen = false;
                s_Handles.Remove(handle);
            }
        }

        private static Amplifier Get(IntPtr handle)
        {
            lock (s_Handles)
            {
                Amplifier amplifier;
                if (!s_Handles.TryGetValue(handle, out amplifier))
                    throw new ArgumentException("Invalid device handle.", "handle");
                return amplifier;
            }
        }

        private static Amplifier GetIdle(IntPtr handle)
        {
            Amplifier amplifier = Get(handle);
            if (amplifier.IsRunning)
                throw new InvalidOperationException("Not possible while the device acquires data.");
            return amplifier;
        }

        public static DeviceInformation GetDeviceInformation(IntPtr handle)
        {
            Get(handle);
            return new DeviceInformation
            {
                HardwareVersion = 1.0f,
                AvailableChannels = Enumerable.Range(1, 64).Select(channel => (ushort)channel).ToArray(),
                NumberOfTriggerLines = 8,
                NumberOfDigitalInputs = 4,
                NumberOfDigitalOutputs = 4
            };
        }

        public static uint[] GetSupportedSampleRates(IntPtr handle)
        {
            Get(handle);
            return (uint[])s_SampleRates.Clone();
        }

        public static Filter[] GetBandpassFilters(IntPtr handle)
        {
            Get(handle);
            return (Filter[])s_BandpassFilters.Clone();
        }

        public static Filter[] GetNotchFilters(IntPtr handle)
        {
            Get(handle);
            return (Filter[])s_NotchFilters.Clone();
        }

        /// <summary>
        /// Takes the settings if the device supports them all.
        /// </summary>
        public static void SetConfiguration(IntPtr handle, Configuration configuration)
        {
            Amplifier amplifier = GetIdle(handle);
            ushort[] available = GetDeviceInformation(handle).AvailableChannels;
            if (!s_SampleRates.Contains(configuration.SampleRate))
                throw new ArgumentException(string.Format("Sample rate {0} Hz is not supported.", configuration.SampleRate));
            if (configuration.NumberOfScans < 1)
                throw new ArgumentException("At least one scan per block is needed.");
            for (int channel = 1; channel <= MaxNumberOfChannels; channel++)
            {
                ChannelSettings settings = configuration.Channels[channel - 1];
                if (!settings.Acquire)
                    continue;
                if (!available.Contains((ushort)channel))
                    throw new ArgumentException(string.Format("Channel {0} is not available.", channel));
                if (!IsFilterFor(s_BandpassFilters, settings.BandpassFilterIndex, configuration.SampleRate)
                    || !IsFilterFor(s_NotchFilters, settings.NotchFilterIndex, configuration.SampleRate))
                    throw new ArgumentException(string.Format("The filter of channel {0} does not fit the sample rate.", channel));
                if (settings.BipolarChannel != 0 && (settings.BipolarChannel == channel || !available.Contains(settings.BipolarChannel)))
                    throw new ArgumentException(string.Format("Channel {0} cannot be the bipolar partner of channel {1}.", settings.BipolarChannel, channel));
            }
            if (configuration.SignalGeneratorEnabled && (configuration.Frequency <= 0 || configuration.Frequency >= configuration.SampleRate / 2.0))
                throw new ArgumentException(string.Format("Signal generator frequency {0} Hz is out of range.", configuration.Frequency));

            Configuration copy = Copy(configuration);
            lock (amplifier.Lock)
                amplifier.Configuration = copy;
        }

        private static Configuration Copy(Configuration configuration)
        {
            return new Configuration
            {
                SampleRate = configuration.SampleRate,
                NumberOfScans = configuration.NumberOfScans,
                IsSlave = configuration.IsSlave,
                TriggerLineEnabled = configuration.TriggerLineEnabled,
                HoldEnabled = configuration.HoldEnabled,
                CounterEnabled = configuration.CounterEnabled,
                SignalGeneratorEnabled = configuration.SignalGeneratorEnabled,
                WaveShape = configuration.WaveShape,
                Amplitude = configuration.Amplitude,
                Frequency = configuration.Frequency,
                Offset = configuration.Offset,
                Channels = (ChannelSettings[])configuration.Channels.Clone()
            };
        }

        private static bool IsFilterFor(Filter[] filters, int index, uint sampleRate)
        {
            return index == -1 || (index >= 0 && index < filters.Length && filters[index].SampleRate == sampleRate);
        }

        public static void StartAcquisition(IntPtr handle)
        {
            Amplifier amplifier = GetIdle(handle);
            lock (amplifier.Lock)
            {
                if (amplifier.Configuration == null)
                    throw new InvalidOperationException("The device is not configured.");
                amplifier.ScansDelivered = 0;
                amplifier.Noise = new Random(1);
                amplifier.Clock = Stopwatch.StartNew();
                amplifier.IsRunning = true;
            }
        }

        public static void StopAcquisition(IntPtr handle)
        {
            Get(handle).IsRunning = false;
        }

        /// <summary>
        /// Stops the acquisition and sets all digital outputs low.
        /// </summary>
        public static void ResetDevice(IntPtr handle)
        {
            Amplifier amplifier = Get(handle);
            lock (amplifier.Lock)
            {
                amplifier.IsRunning = false;
                amplifier.Outputs = 0;
            }
        }

        /// <summary>
        /// Waits until the next block is due and writes its scans into the buffer: per scan the
        /// acquired channels in ascending order, then the trigger inputs as one value (input n =
        /// bit n - 1) if the trigger line is on. Returns the number of scans.
        /// </summary>
        public static int GetData(IntPtr handle, float[] buffer)
        {
            Amplifier amplifier = Get(handle);
            Configuration configuration = amplifier.Configuration;
            int[] channels = Enumerable.Range(1, MaxNumberOfChannels).Where(c => configuration.Channels[c - 1].Acquire).ToArray();
            int scanSize = channels.Length + (configuration.TriggerLineEnabled ? 1 : 0);
            int scans = configuration.NumberOfScans;
            if (buffer.Length < scanSize * scans)
                throw new ArgumentException("The buffer is too small for a block.", "buffer");

            double due = (amplifier.ScansDelivered + scans) * 1000.0 / configuration.SampleRate;
            double wait = due - amplifier.Clock.Elapsed.TotalMilliseconds;
            if (wait > 0)
                Thread.Sleep(TimeSpan.FromMilliseconds(wait));

            lock (amplifier.Lock)
            {
                if (!amplifier.IsRunning)
                    throw new InvalidOperationException("The device does not acquire data.");
                Calibration calibration = amplifier.Calibration;
                for (int scan = 0; scan < scans; scan++)
                {
                    long scanNumber = amplifier.ScansDelivered + scan;
                    double time = (double)scanNumber / configuration.SampleRate;
                    double noise = amplifier.Noise.NextDouble() * 2 - 1;
                    for (int i = 0; i < channels.Length; i++)
                    {
                        int channel = channels[i];
                        ushort partner = configuration.Channels[channel - 1].BipolarChannel;
                        double value = Input(configuration, channel, time, noise) - (partner == 0 ? 0 : Input(configuration, partner, time, noise));
                        if (configuration.CounterEnabled && i == 0)
                            value = scanNumber + 1;
                        else
                            value = (value * Gain(channel) + OffsetError(channel)) * calibration.Factors[channel - 1] + calibration.Offsets[channel - 1];
                        buffer[scan * scanSize + i] = (float)value;
                    }
                    if (configuration.TriggerLineEnabled)
                        buffer[scan * scanSize + channels.Length] = amplifier.Outputs;
                }
                amplifier.ScansDelivered += scans;
            }
            return scans;
        }

        /// <summary>
        /// What reaches a channel's input, in uV.
        /// </summary>
        private static double Input(Configuration configuration, int channel, double time, double noise)
        {
            if (!configuration.SignalGeneratorEnabled)
                return 100 * Math.Sin(2 * Math.PI * channel * time);
            double phase = configuration.Frequency * time;
            double wave;
            switch (configuration.WaveShape)
            {
                case WaveShapes.Square:
                    wave = phase - Math.Floor(phase) < 0.5 ? 1 : -1;
                    break;
                case WaveShapes.Sawtooth:
                    wave = 2 * (phase - Math.Floor(phase)) - 1;
                    break;
                case WaveShapes.Noise:
                    wave = noise;
                    break;
                default:
                    wave = Math.Sin(2 * Math.PI * phase);
                    break;
            }
            return configuration.Offset + configuration.Amplitude * wave;
        }

        /// <summary>
        /// The levels of the digital inputs, input n as bit n - 1.
        /// </summary>
        public static ushort GetDigitalInputs(IntPtr handle)
        {
            return Get(handle).Outputs;
        }

        public static ushort GetDigitalOutputs(IntPtr handle)
        {
            return Get(handle).Outputs;
        }

        /// <summary>
        /// Sets the digital outputs, output n as bit n - 1.
        /// </summary>
        public static void SetDigitalOutputs(IntPtr handle, ushort outputs)
        {
            Amplifier amplifier = Get(handle);
            if (outputs > 0xF)
                throw new ArgumentOutOfRangeException("outputs", outputs, "The device has 4 digital outputs.");
            lock (amplifier.Lock)
                amplifier.Outputs = outputs;
        }

        /// <summary>
        /// Measures the impedance of each given channel's electrode, in Ohm.
        /// </summary>
        public static double[] MeasureImpedances(IntPtr handle, ushort[] channels)
        {
            GetIdle(handle);
            ushort[] available = GetDeviceInformation(handle).AvailableChannels;
            Thread.Sleep(100);
            return channels.Select(channel =>
            {
                if (!available.Contains(channel))
                    throw new ArgumentException(string.Format("Channel {0} is not available.", channel));
                return 1000.0 * ((channel - 1) % 20 + 1);
            }).ToArray();
        }

        public static Calibration GetCalibration(IntPtr handle)
        {
            return Copy(Get(handle).Calibration);
        }

        public static void SetCalibration(IntPtr handle, Calibration calibration)
        {
            Amplifier amplifier = GetIdle(handle);
            if (calibration.Factors.Length != MaxNumberOfChannels || calibration.Offsets.Length != MaxNumberOfChannels)
                throw new ArgumentException(string.Format("Calibration values for {0} channels expected.", MaxNumberOfChannels));
            amplifier.Calibration = Copy(calibration);
        }

        /// <summary>
        /// Measures every channel against the internal reference and keeps the result.
        /// </summary>
        public static Calibration Calibrate(IntPtr handle)
        {
            Amplifier amplifier = GetIdle(handle);
            Thread.Sleep(100);
            amplifier.Calibration = Measure(Drift);
            return Copy(amplifier.Calibration);
        }

        public static Calibration GetFactoryCalibration(IntPtr handle)
        {
            Get(handle);
            return Measure(1);
        }
    }
}
