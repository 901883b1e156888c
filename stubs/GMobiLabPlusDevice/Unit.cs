// Stand-in for the g.MOBIlab+ unit itself (a device that cannot be had here): it samples its eight
// analog inputs and eight digital lines at the rate it is set to, sends the scans to the host and
// writes them, as the device's .bin file, to its SD card: the folder the environment setting
// GMOBILABPLUS_SDCARD names, else a folder in the temp folder. Nothing is attached to its inputs:
// they read zero, or the unit's test signal, a 50 Hz tone.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace GMobiLabPlusDevice
{
    internal class Unit
    {
        public const string SDCardSetting = "GMOBILABPLUS_SDCARD";
        private const string SerialNumber = "MB000001";
        private const float DefaultSampleRate = 256;
        private const long SDCardCapacity = 1L << 30;
        private const double TestToneFrequency = 50;
        /// <summary>In words: 0.4 of the range.</summary>
        private const double TestToneAmplitude = 13107;

        /// <summary>
        /// For each digital line (In1-In4, then InOut1-InOut4): its place in the line masks of the
        /// file header, and its bit in the digital word.
        /// </summary>
        private static readonly int[] s_HeaderPosition = { 7, 6, 5, 0, 4, 3, 2, 1 };
        private static readonly int[] s_Bit = { 0, 3, 1, 7, 2, 4, 5, 6 };

        private readonly object m_Lock = new object();
        private bool[] m_AnalogChannels = Enumerable.Repeat(true, 8).ToArray();
        private bool[] m_DigitalLines = new bool[8];
        private bool[] m_DigitalOutputs = new bool[4];
        private float m_SampleRate = DefaultSampleRate;
        private bool m_TestSignal;
        private readonly bool[] m_OutputValues = new bool[4];
        private bool m_Acquiring;
        private BinaryWriter m_SDCardFile;
        private Thread m_Sampler;
        private readonly List<short> m_Pending = new List<short>();

        private bool Sampling
        {
            get { return m_Acquiring || m_SDCardFile != null; }
        }

        private int ScanSize
        {
            get { return m_AnalogChannels.Count(c => c) + (m_DigitalLines.Any(l => l) ? 1 : 0); }
        }

        private static string SDCard
        {
            get { return Environment.GetEnvironmentVariable(SDCardSetting) ?? Path.Combine(Path.GetTempPath(), "GMobiLabPlusSDCard"); }
        }

        public DeviceInformation GetInformation()
        {
            lock (m_Lock)
            {
                long used = Directory.Exists(SDCard) ? new DirectoryInfo(SDCard).GetFiles().Sum(f => f.Length) : 0;
                return new DeviceInformation
                {
                    SerialNumber = SerialNumber,
                    Version = 1,
                    Channels = Enumerable.Range(0, 8).Select(c => new ChannelInformation { Type = "EEG", HighPass = 0.5f, LowPass = 100, Sensitivity = 500, SampleRate = DefaultSampleRate, IsBipolar = true }).ToArray(),
                    IsStreaming = m_SDCardFile != null,
                    SpaceLeftOnSDCard = (int)Math.Min(int.MaxValue, SDCardCapacity - used)
                };
            }
        }

        public void InitChannels(bool[] analogChannels, bool[] digitalLines, bool[] digitalOutputs, float sampleRate, bool testSignal)
        {
            lock (m_Lock)
            {
                if (Sampling)
                    throw new InvalidOperationException("The unit is sampling.");
                m_AnalogChannels = (bool[])analogChannels.Clone();
                m_DigitalLines = (bool[])digitalLines.Clone();
                m_DigitalOutputs = (bool[])digitalOutputs.Clone();
                m_SampleRate = sampleRate;
                m_TestSignal = testSignal;
            }
        }

        public void StartAcquisition()
        {
            lock (m_Lock)
            {
                m_Pending.Clear();
                m_Acquiring = true;
                StartSampler();
            }
        }

        public int GetData(short[] scans, int timeout)
        {
            lock (m_Lock)
            {
                int size = ScanSize;
                if (size == 0 || m_Pending.Count < size)
                    Monitor.Wait(m_Lock, timeout);
                int count = size == 0 ? 0 : Math.Min(m_Pending.Count, scans.Length) / size;
                m_Pending.CopyTo(0, scans, 0, count * size);
                m_Pending.RemoveRange(0, count * size);
                return count;
            }
        }

        public void StopAcquisition()
        {
            lock (m_Lock)
            {
                m_Acquiring = false;
                m_Pending.Clear();
            }
        }

        public void StartStreaming(string fileName)
        {
            lock (m_Lock)
            {
                if (m_SDCardFile != null)
                    throw new InvalidOperationException("The unit is streaming already.");
                Directory.CreateDirectory(SDCard);
                m_SDCardFile = new BinaryWriter(File.Create(Path.Combine(SDCard, fileName + ".BIN")));
                m_SDCardFile.Write(Encoding.ASCII.GetBytes(Header()));
                StartSampler();
            }
        }

        public void StopStreaming()
        {
            lock (m_Lock)
            {
                if (m_SDCardFile != null)
                    m_SDCardFile.Dispose();
                m_SDCardFile = null;
            }
        }

        public void SetDigitalOut(int output, bool value)
        {
            if (output < 1 || output > 4)
                throw new ArgumentOutOfRangeException("output");
            lock (m_Lock)
                m_OutputValues[output - 1] = value;
        }

        /// <summary>
        /// Called with the lock held.
        /// </summary>
        private void StartSampler()
        {
            if (m_Sampler != null)
                return;
            m_Sampler = new Thread(Sample) { IsBackground = true, Name = "g.MOBIlab+ stand-in" };
            m_Sampler.Start();
        }

        /// <summary>
        /// Makes the scans that are due by the clock, until neither host nor SD card wants them.
        /// </summary>
        private void Sample()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long made = 0;
            while (true)
            {
                Thread.Sleep(10);
                lock (m_Lock)
                {
                    if (!Sampling)
                    {
                        m_Sampler = null;
                        return;
                    }
                    for (long due = (long)(clock.Elapsed.TotalSeconds * m_SampleRate); made < due; made++)
                    {
                        List<short> scan = Scan(made);
                        if (m_Acquiring)
                            m_Pending.AddRange(scan);
                        if (m_SDCardFile != null)
                            scan.ForEach(m_SDCardFile.Write);
                    }
                    Monitor.PulseAll(m_Lock);
                }
            }
        }

        private List<short> Scan(long number)
        {
            short value = 0;
            if (m_TestSignal)
                value = (short)Math.Round(TestToneAmplitude * Math.Sin(2 * Math.PI * TestToneFrequency * number / m_SampleRate));
            List<short> scan = m_AnalogChannels.Where(c => c).Select(c => value).ToList();
            if (m_DigitalLines.Any(l => l))
            {
                int word = 0;
                for (int output = 0; output < 4; output++)
                    if (m_DigitalLines[4 + output] && m_DigitalOutputs[output] && m_OutputValues[output])
                        word |= 1 << s_Bit[4 + output];
                scan.Add((short)word);
            }
            return scan;
        }

        /// <summary>
        /// The .bin file's header: maker, device, firmware, rate, the line masks (analog inputs,
        /// digital lines, digital lines that are inputs), filter, resolution, check sum, serial,
        /// one line per analog input, check sum, end of header; each line ends in CR LF.
        /// </summary>
        private string Header()
        {
            char[] digital = "00000000".ToCharArray();
            char[] inputs = "00000000".ToCharArray();
            for (int line = 0; line < 8; line++)
            {
                digital[s_HeaderPosition[line]] = m_DigitalLines[line] ? '1' : '0';
                inputs[s_HeaderPosition[line]] = line < 4 || !m_DigitalOutputs[line - 4] ? '1' : '0';
            }
            string analog = new string(m_AnalogChannels.Select(c => c ? '1' : '0').ToArray());
            var lines = new List<string> { "Example Devices Inc.", "g.MOBIlab+", "1.0", ((int)m_SampleRate).ToString(CultureInfo.InvariantCulture),
                analog + new string(digital) + new string(inputs), "0", "16", "0", SerialNumber };
            foreach (ChannelInformation channel in GetInformation().Channels)
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}/{4}", channel.HighPass, channel.LowPass, channel.Sensitivity, m_SampleRate, channel.IsBipolar ? "B" : "U"));
            lines.Add("0");
            lines.Add("EOH");
            return string.Join("\r\n", lines) + "\r\n";
        }
    }
}
