using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using FendaRel;

namespace GUsbAmp3Component.GUsbAmp3
{
    /// <summary>
    /// The settings of one g.USBamp (2.x or 3.x), named after the device's serial number. The
    /// element names are those ConfigurationFileConverterTargeting1800 writes.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace = "GUsbAmp3Component")]
    public class GUsbAmp3DeviceConfiguration : GUsbAmpXDeviceConfiguration
    {
        /// <summary>
        /// The device type the default configuration takes its digital IO lines from.
        /// </summary>
        private readonly GUsbAmpDeviceWrapper _device;

        public GUsbAmp3DeviceConfiguration()
        {
            AcquireChannels = new List<ushort>();
            BandpassSettings = new Filter[0];
            NotchSettings = new Filter[0];
            DigitalIOSettings = new List<AsynchronSignalDescription>();
        }

        internal GUsbAmp3DeviceConfiguration(GUsbAmpDeviceWrapper device)
            : this()
        {
            _device = device;
        }

        public override uint SampleRate { get; set; }

        public override bool IsSlave { get; set; }

        public override int MaxNumberOfChannels
        {
            get { return 16; }
        }

        public override List<ushort> AcquireChannels { get; set; }

        public override Filter[] BandpassSettings { get; set; }

        public override Filter[] NotchSettings { get; set; }

        public override List<AsynchronSignalDescription> DigitalIOSettings { get; set; }

        public override AsynchronSignalDescription CombinedTriggerSettings { get; set; }

        public GUsbAmp3LibraryWrapper.OperationModes Mode { get; set; }

        public GUsbAmp3LibraryWrapper.Gnd CommonGround { get; set; }

        public GUsbAmp3LibraryWrapper.Ref CommonReference { get; set; }

        /// <summary>
        /// The test signal of Calibrate mode.
        /// </summary>
        public GUsbAmp3LibraryWrapper.DACApplication Dac { get; set; }

        public GUsbAmp3LibraryWrapper.Bipolar BipolarChannels { get; set; }

        /// <summary>
        /// Short cut: the inputs are shorted to ground.
        /// </summary>
        public bool EnableSC { get; set; }

        /// <summary>
        /// True while a trigger line is enabled: each scan then carries the trigger channel.
        /// </summary>
        [XmlIgnore]
        public bool TriggerLineEnabled
        {
            get { return DigitalIOSettings.Exists(d => d.IsEnabled && d.IsTrigger && d.Direction == DigitalIODirection.In); }
        }

        /// <summary>
        /// 256 Hz, all channels, no filters, measuring, all groups on common ground and reference, as
        /// master; a 10 Hz sine of 1 mV as test signal; the digital IO lines (trigger lines, digital
        /// inputs, digital outputs) disabled.
        /// </summary>
        public override GUsbAmpXDeviceConfiguration GetDefaultConfiguration()
        {
            var noFilter = new Filter { FilterIndex = -1 };
            var configuration = new GUsbAmp3DeviceConfiguration
            {
                SampleRate = 256,
                AcquireChannels = Enumerable.Range(1, MaxNumberOfChannels).Select(c => (ushort)c).ToList(),
                BandpassSettings = Enumerable.Repeat(noFilter, MaxNumberOfChannels).ToArray(),
                NotchSettings = Enumerable.Repeat(noFilter, MaxNumberOfChannels).ToArray(),
                Mode = GUsbAmp3LibraryWrapper.OperationModes.Normal,
                CommonGround = new GUsbAmp3LibraryWrapper.Gnd { Gnd1 = true, Gnd2 = true, Gnd3 = true, Gnd4 = true },
                CommonReference = new GUsbAmp3LibraryWrapper.Ref { Ref1 = true, Ref2 = true, Ref3 = true, Ref4 = true },
                Dac = new GUsbAmp3LibraryWrapper.DACApplication { WaveShape = GUsbAmp3LibraryWrapper.WaveShapes.Sine, Amplitude = 1, Frequency = 10 }
            };
            AddLines(configuration.DigitalIOSettings, "Trigger", _device.NumberOfTriggerLines, DigitalIODirection.In, true);
            AddLines(configuration.DigitalIOSettings, "Digital In", _device.NumberOfDigitalInputs, DigitalIODirection.In, false);
            AddLines(configuration.DigitalIOSettings, "Digital Out", _device.NumberOfDigitalOutputs, DigitalIODirection.Out, false);
            return configuration;
        }

        private static void AddLines(List<AsynchronSignalDescription> lines, string name, int count, DigitalIODirection direction, bool isTrigger)
        {
            for (int channel = 1; channel <= count; channel++)
            {
                lines.Add(new AsynchronSignalDescription
                {
                    Name = name + " " + channel,
                    ChannelNumber = channel,
                    Direction = direction,
                    IsTrigger = isTrigger,
                    Edge = EdgeDetection.RaisingEdge,
                    Color = Color.Red.ToArgb()
                });
            }
        }

        public override object Clone()
        {
            var clone = (GUsbAmp3DeviceConfiguration)MemberwiseClone();
            clone.AcquireChannels = new List<ushort>(AcquireChannels);
            clone.BandpassSettings = (Filter[])BandpassSettings.Clone();
            clone.NotchSettings = (Filter[])NotchSettings.Clone();
            clone.DigitalIOSettings = DigitalIOSettings.Select(d => (AsynchronSignalDescription)d.Clone()).ToList();
            clone.CombinedTriggerSettings = (AsynchronSignalDescription)CombinedTriggerSettings?.Clone();
            return clone;
        }
    }
}
