using System;
using System.Collections.Generic;
using GUsbAmp3Library;

namespace GUsbAmp3Component.GUsbAmp3
{
    /// <summary>
    /// The amplifier library's calls and data types as the component uses them: the device scan,
    /// the digital IO of the 2.x devices and the filter tables.
    /// </summary>
    public static class GUsbAmp3LibraryWrapper
    {
        public struct DigitalIO
        {
            public bool DIn1;
            public bool DIn2;
            public bool DOut1;
            public bool DOut2;
        }

        /// <summary>
        /// Common ground of the four channel groups A to D.
        /// </summary>
        public struct Gnd
        {
            public bool Gnd1;
            public bool Gnd2;
            public bool Gnd3;
            public bool Gnd4;
        }

        /// <summary>
        /// Common reference of the four channel groups A to D.
        /// </summary>
        public struct Ref
        {
            public bool Ref1;
            public bool Ref2;
            public bool Ref3;
            public bool Ref4;
        }

        /// <summary>
        /// Calibrate applies the test signal of the analog output to the inputs.
        /// </summary>
        public enum OperationModes
        {
            Normal,
            Counter,
            Calibrate
        }

        public enum WaveShapes : byte
        {
            NotSet = 0,
            Sine,
            Square,
            Sawtooth,
            Noise
        }

        /// <summary>
        /// The test signal: amplitude and offset in mV, frequency in Hz.
        /// </summary>
        public struct DACApplication
        {
            public WaveShapes WaveShape;
            public ushort Amplitude;
            public short Offset;
            public ushort Frequency;
        }

        /// <summary>
        /// Per channel, in channel order, the channel it is referenced to (0 = none).
        /// </summary>
        public struct Bipolar
        {
            public byte Channel1;
            public byte Channel2;
            public byte Channel3;
            public byte Channel4;
            public byte Channel5;
            public byte Channel6;
            public byte Channel7;
            public byte Channel8;
            public byte Channel9;
            public byte Channel10;
            public byte Channel11;
            public byte Channel12;
            public byte Channel13;
            public byte Channel14;
            public byte Channel15;
            public byte Channel16;
        }

        public static List<string> ScanDevices(int majorVersion)
        {
            return Library.Scan(majorVersion);
        }

        public static DigitalIO GetDigitalIO(IntPtr handle)
        {
            bool[] inputs = Library.GetDigitalInputs(handle);
            bool[] outputs = Library.GetDigitalOutputs(handle);
            return new DigitalIO { DIn1 = inputs[0], DIn2 = inputs[1], DOut1 = outputs[0], DOut2 = outputs[1] };
        }

        /// <summary>
        /// Lines count from 1.
        /// </summary>
        public static void SetDigitalOut(IntPtr handle, byte line, bool value)
        {
            Library.SetDigitalOut(handle, line, value);
        }

        public static GUsbAmpXDeviceConfiguration.Filter[] GetNotchSpec()
        {
            return GetSpec(Library.GetNotchFilters());
        }

        public static GUsbAmpXDeviceConfiguration.Filter[] GetFilterSpec()
        {
            return GetSpec(Library.GetBandpassFilters());
        }

        private static GUsbAmpXDeviceConfiguration.Filter[] GetSpec(List<FilterSpec> table)
        {
            var filters = new GUsbAmpXDeviceConfiguration.Filter[table.Count];
            for (int i = 0; i < filters.Length; i++)
            {
                filters[i].SampleRate = table[i].SampleRate;
                filters[i].LowerCutoffFrequency = table[i].Lower;
                filters[i].UpperCutoffFrequency = table[i].Upper;
                filters[i].Order = table[i].Order;
                filters[i].Type = table[i].Chebychev ? GUsbAmpXDeviceConfiguration.FilterTypes.Chebychev : GUsbAmpXDeviceConfiguration.FilterTypes.Butterworth;
                filters[i].FilterIndex = i + 1;
            }
            return filters;
        }
    }
}
