using System;
using System.Collections.Generic;

namespace DAQSimulator
{
    /// <summary>
    /// Settings of one simulated device: a sine of SignalFrequency [Hz] with Amplitude and
    /// DcOffset [uV] on every acquired (one-based) channel, generated every TimerInterval [ms].
    /// </summary>
    [Serializable]
    public class DAQSimulatorDeviceConfiguration : ICloneable
    {
        public string DeviceName { get; set; }
        public List<UInt32> AcquireChannels { get; set; } = new List<UInt32>();
        public UInt32 SampleRate { get; set; }
        public UInt32 MaxChannels { get; set; }
        public UInt32 SignalFrequency { get; set; }
        public UInt32 TimerInterval { get; set; }
        public float Amplitude { get; set; }
        public float DcOffset { get; set; }

        public object Clone()
        {
            DAQSimulatorDeviceConfiguration configuration = (DAQSimulatorDeviceConfiguration)MemberwiseClone();
            // The copy gets its own channel list.
            configuration.AcquireChannels = new List<UInt32>(AcquireChannels);
            return configuration;
        }
    }
}
