using System;
using System.Collections.Generic;
using System.Linq;
using FendaRel;
using GMobiLabPlusDevice;

namespace GMobiLabPlus
{
    /// <summary>
    /// The unit on one serial port, reached through the device library: its information as this
    /// component's device configuration, its scans in microvolts, its SD card and digital outputs.
    /// </summary>
    internal class DeviceWrapper
    {
        /// <summary>
        /// Reads the unit's data words as microvolts: a word of 32768 is 1.25 times the channel's
        /// sensitivity, as in the unit's .bin files.
        /// </summary>
        private const float MicrovoltsPerWordAndSensitivity = 5.0f / 131072;
        private const int ReadTimeout = 200;

        private readonly string m_Port;
        private IntPtr m_Device = IntPtr.Zero;
        private float[] m_Sensitivities = new float[0];
        private int m_ScanSize;
        private short[] m_Scans = new short[0];

        public DeviceWrapper(string port)
        {
            m_Port = port;
        }

        public static IntPtr Open(string port)
        {
            return DeviceLibrary.OpenDevice(port);
        }

        public static bool IsConnected(IntPtr device)
        {
            return DeviceLibrary.IsConnected(device);
        }

        public static void Close(IntPtr device)
        {
            DeviceLibrary.CloseDevice(device);
        }

        /// <summary>
        /// Opens the unit unless it is open; throws DeviceException when no unit answers.
        /// </summary>
        public void Connect()
        {
            if (m_Device != IntPtr.Zero)
                return;
            m_Device = Open(m_Port);
            if (m_Device == IntPtr.Zero)
                throw new DeviceException("No g.MOBIlab+ answers on " + m_Port);
        }

        public void Disconnect()
        {
            Close(m_Device);
            m_Device = IntPtr.Zero;
        }

        /// <summary>
        /// What the unit reports about itself; a unit that was not open is closed again.
        /// </summary>
        public GMobiLabPlusDeviceConfiguration GetDeviceInfo()
        {
            bool wasOpen = m_Device != IntPtr.Zero;
            Connect();
            try
            {
                DeviceInformation information = DeviceLibrary.GetDeviceInformation(m_Device);
                var channels = new List<ChannelProperties>();
                foreach (ChannelInformation channel in information.Channels)
                {
                    channels.Add(new ChannelProperties
                    {
                        ChannelType = channel.Type,
                        PhysicalChannelNumber = channels.Count + 1,
                        LogicalChannelNumber = channels.Count + 1,
                        DeviceName = information.SerialNumber,
                        DeviceNumber = 1,
                        HighpassFilter = channel.HighPass,
                        LowpassFilter = channel.LowPass,
                        NotchFilter = -1,
                        SampleRate = channel.SampleRate,
                        IsBipolar = channel.IsBipolar,
                        SensitivityHighValue = channel.Sensitivity,
                        SensitivityLowValue = -channel.Sensitivity
                    });
                }
                return new GMobiLabPlusDeviceConfiguration
                {
                    SerialNumber = information.SerialNumber,
                    Version = information.Version,
                    ChannelProperties = channels.ToArray(),
                    IsStreaming = information.IsStreaming,
                    SpaceLeftOnSDCard = information.SpaceLeftOnSDCard
                };
            }
            finally
            {
                if (!wasOpen)
                    Disconnect();
            }
        }

        /// <summary>
        /// Sets the unit to the configuration's channels, digital lines, rate and test signal. The
        /// digital settings are those of DigitalIOIndexDescription's order: In1-In4, InOut1-InOut4.
        /// </summary>
        public void InitChannels(GMobiLabPlusConfiguration configuration)
        {
            bool[] analog = new bool[configuration.DeviceConfiguration.ChannelProperties.Length];
            foreach (ChannelProperties channel in configuration.SelectedChannels)
                analog[channel.PhysicalChannelNumber - 1] = true;
            bool[] digital = configuration.DigitalIOSettings.Select(d => d.IsEnabled).ToArray();
            bool[] outputs = configuration.DigitalIOSettings.Skip((int)DigitalIOIndexDescription.InOut1).Select(d => d.Direction == DigitalIODirection.Out).ToArray();
            DeviceLibrary.InitChannels(m_Device, analog, digital, outputs, configuration.SampleFrequency, configuration.GenerateTestSignal);
        }

        /// <summary>
        /// Starts sending scans of the configuration's channels (the unit may be set to them
        /// already, when it streams to its SD card).
        /// </summary>
        public void StartAcquisition(GMobiLabPlusConfiguration configuration)
        {
            m_Sensitivities = configuration.SelectedChannels.Select(c => c.SensitivityHighValue).ToArray();
            m_ScanSize = m_Sensitivities.Length + (configuration.DigitalIOSettings.Any(d => d.IsEnabled) ? 1 : 0);
            DeviceLibrary.StartAcquisition(m_Device);
        }

        /// <summary>
        /// Reads the scans that came (waiting a little for some) into samples, one row per channel,
        /// and returns their number; the digital word of each scan is not passed on.
        /// </summary>
        public int GetData(float[,] samples)
        {
            int capacity = samples.GetLength(1) * m_ScanSize;
            if (m_Scans.Length != capacity)
                m_Scans = new short[capacity];
            int count = DeviceLibrary.GetData(m_Device, m_Scans, ReadTimeout);
            for (int scan = 0; scan < count; scan++)
                for (int channel = 0; channel < m_Sensitivities.Length; channel++)
                    samples[channel, scan] = m_Scans[scan * m_ScanSize + channel] * MicrovoltsPerWordAndSensitivity * m_Sensitivities[channel];
            return count;
        }

        public void StopAcquisition()
        {
            DeviceLibrary.StopAcquisition(m_Device);
        }

        public void StartStreaming(string fileName)
        {
            DeviceLibrary.StartStreaming(m_Device, fileName);
        }

        public void StopStreaming()
        {
            DeviceLibrary.StopStreaming(m_Device);
        }

        /// <summary>
        /// Sets output 1-4 (lines InOut1-InOut4) high or low.
        /// </summary>
        public void SetDigitalOut(int output, bool value)
        {
            DeviceLibrary.SetDigitalOut(m_Device, output, value);
        }
    }
}
