/*
 * Holds the header values parsed from one recording's binary file: the device identity, the sample
 * rate, the three 8-character IO flag strings and eight per-channel filter, sensitivity and
 * polarity descriptions, which the converter turns into HDF5 metadata.
 */
#region Using Directives

using System;

#endregion

namespace GMobiLabPlusToHdf5Converter
{
    struct BinFileChannelDescription
    {
        public float Highpass;
        public float Lowpass;
        public float Sensitivity;
        public float SampleRate;
        public char Polarity;
    }

    class BinFileMetaData
    {
        #region Properties         
        public string Company;
        public string DeviceName;
        public int SampleRate;
        /// <summary>
        /// Eight '0'/'1' characters, one per analog channel, where '1' marks an acquired channel.
        /// </summary>
        public string AnalogChannels;
        public string DigitalIOs;
        public string DigitalIODirection;
        public string SerialNumber;
        public DateTime RecordingTimeBegin;
        public BinFileChannelDescription[] ChannelDescriptions;

        #endregion
    }
}
