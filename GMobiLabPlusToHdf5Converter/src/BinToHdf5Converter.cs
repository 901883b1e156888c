/*
 * Converts a recorder's binary file into an HDF5 file through the IoHdf5GComponent I/O layer.
 * Convert first parses the text header into a BinFileMetaData and then opens the target's raw-data
 * section for overwrite. It then writes the task, device, subject and session descriptions, a
 * version entry, a feature count of zero and finally the samples. The source stream is shared by
 * every step and repositioned between them, because each StreamReader built on it reads ahead.
 * Analog samples go to the SAMPLES dataset block by block, while digital IO bytes go to an
 * AsynchronSignalWriter that is held in a field and disposed when Convert ends.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

using IoHdf5GComponent;
using FendaRel;

using System.Globalization;
using System.Drawing;

#endregion

namespace GMobiLabPlusToHdf5Converter
{
    public class BinToHdf5Converter : DataFileConverter
    {
        #region Properties 

        /// <summary>
        /// Created anew in each Convert call and disposed in its finally block; SaveRawData writes
        /// digital IO through it, so it must be constructed and initialised before the raw data is
        /// saved.
        /// </summary>
        AsynchronSignalWriter m_AsynchronSignalWriter;
        IoHdf5GComponent.IoHdf5GComponent m_IoGComponent;
        string m_SourceFormatExtension = "bin";
        string m_TargetFormatExtension = "hdf5";
        public string SourceFileExtension
        {
            get { return m_SourceFormatExtension; }
        }
        public string TargetFileExtension
        {
            get { return m_TargetFormatExtension; }
        }
        #endregion


        #region Construction

        public BinToHdf5Converter(IoHdf5GComponent.IoHdf5GComponent ioGComponent)
        {
            m_IoGComponent = ioGComponent;
        }

        #endregion


        #region Methods

        public void Convert(string sourceFilePath, string targetFilePath)
        {
            // Declared outside the try so the finally block can close only what was actually
            // opened.
            FileStream sourceStream = null;
            IOControllerHdf5CLI ioController = null;
            IOElementCLI rawDataIOElement = null;
            try
            {
                sourceStream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Parsing the header first means a malformed source throws before the target file
                // is opened and overwritten.
                BinFileMetaData metaData = ReadMetaData(sourceStream);

                ioController = m_IoGComponent.GetIOController();
                rawDataIOElement = ioController.openOverWrite(targetFilePath, IoHdf5GComponent.IoHdf5GComponent.SECTIONNAME);
                m_AsynchronSignalWriter = new AsynchronSignalWriter(targetFilePath, ioController, metaData);
                m_AsynchronSignalWriter.Init();
                SaveRawDataMetaData(rawDataIOElement, metaData);
                SaveFileVersionInfo(ioController, targetFilePath);
                SaveFeatureSection(ioController, targetFilePath);
                // Samples are written last, after every metadata section is in place.
                SaveRawData(rawDataIOElement, metaData, sourceStream);
            } 
            finally
            {
                if (sourceStream != null)
                {
                    sourceStream.Close();
                }
                if (rawDataIOElement != null)
                {
                    rawDataIOElement.close();
                    rawDataIOElement = null;
                }
                // The signal writer is disposed even when a step above throws.
                if (m_AsynchronSignalWriter != null)
                {
                    m_AsynchronSignalWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens a second element on the same target file and records that it holds zero features.
        /// </summary>
        private void SaveFeatureSection(IOControllerHdf5CLI ioController, string fileName)
        {
            IOElementCLI ioElementCLI = ioController.openReadWrite(fileName, IoHdf5GComponent.IoHdf5GComponent.SAVEDFEATURESKEY);
            ioElementCLI.write(IoHdf5GComponent.IoHdf5GComponent.NRFEATURESKEY, 0);
            ioElementCLI.close();
        }

        private void SaveFileVersionInfo(IOControllerHdf5CLI ioController, string fileName)
        {
            IOElementCLI ioElementCLI = ioController.openReadWrite(fileName, IoHdf5GComponent.IoHdf5GComponent.VERSIONSECTION);
            ioElementCLI.write(IoHdf5GComponent.IoHdf5GComponent.VERSIONSECTION, IoHdf5GComponent.IoHdf5GComponent.VERSION);
            ioElementCLI.close();
        }

        private void SaveRawData(IOElementCLI rawDataIOElement, BinFileMetaData metaData, FileStream sourceStream)
        {
            int numberOfChannels = GetNumberOfAcquiredChannels(metaData);
            // Each sample frame carries one extra 2-byte slot for digital IO unless all eight
            // digital flags are '0'.
            int digitalInputFlag = metaData.DigitalIOs.Equals("00000000") ? 0 : 1;
            int bufferSize = 131072;
            // Example: 3 analog channels plus the digital slot give (3 + 1) * 131072 = 524288
            // bytes, so one full read holds 65536 frames.
            byte[] buffer = new byte[(numberOfChannels + digitalInputFlag) * bufferSize];
            // Rows are acquired channels in compact order; columns are the frames of the current
            // read, which never exceed buffer.Length / 2.
            float[,] dataBlock = new float[numberOfChannels, buffer.Length / 2];
            // ReadMetaData's StreamReader has already read past the header, so the stream is
            // rewound and the header end is found again.
            sourceStream.Position = 0;
            BinaryReader binaryReader = new BinaryReader(sourceStream);
            SearchRawDataBegin(sourceStream);
            // Starts at 1 so the loop runs at least once; it stops when Read returns 0 at end of
            // stream.
            int readBytes = 1;
            // y is a 1-based frame count running across all reads, given to the digital writer; z
            // is the 0-based offset of the current block in the SAMPLES dataset.
            ulong y = 0;
            ulong z = 0;
            while (readBytes > 0)
            {
                readBytes = binaryReader.Read(buffer, 0, buffer.Length);
                Console.WriteLine("bytes read " + readBytes);
                if (readBytes > 0)
                { 
                    // Only whole frames are counted. Example: 10 bytes with 4 slots per frame
                    // gives 10 / 2 / 4 = 1 frame.
                    int numberOfSamples = readBytes/2/(numberOfChannels + digitalInputFlag);
                    for (int i = 0; i < numberOfSamples; i++)
                    {
                        y++;
                        int subscript = 0;
                        // Byte offset of frame i, since every frame is 2 bytes per slot.
                        int advancePerSample =  2 * i * (numberOfChannels + digitalInputFlag);
                        for (int channelIndex = 0; channelIndex < numberOfChannels; channelIndex++)
                        {
                            subscript = 2 * channelIndex + advancePerSample;
                            // Low byte first, then high byte. Example: bytes 0x34, 0x12 give
                            // 0x1234 = 4660, and bytes 0xFF, 0xFF give 65535, which the short cast
                            // wraps to -1.
                            int first = (int)(buffer[subscript]);
                            short second = (short)(buffer[subscript + 1]);
                            short out1 = (short)((second << 8) + first);
                            float sensitivity = GetSensitivity(channelIndex, metaData);
                            // Example: a raw value of 256 gives 256 * 5 / 131072 = 0.009765625,
                            // which is then multiplied by the channel's sensitivity.
                            float tmp = ((short)out1) * 5.0f / 131072 * sensitivity;
                            dataBlock[channelIndex, i] = tmp;
                        }
                        if (digitalInputFlag != 0)
                        {
                            // Only the first byte of the digital slot that follows the analog
                            // values is passed on.
                            m_AsynchronSignalWriter.WriteDigitalIO(buffer[advancePerSample + numberOfChannels*2], y);
                        }
                    }
                    // Writes numberOfSamples frames of this block starting at dataset offset z.
                    rawDataIOElement.write(IoHdf5GComponent.IoHdf5GComponent.SAMPLES, dataBlock, z, (ulong)numberOfSamples);
                    z += (ulong)numberOfSamples;
                }
            }
        }

        /// <summary>
        /// Sums each header line's length plus 2 up to and including the line ending in "EOH", then
        /// seeks there. The stream position is not used after ReadLine because the reader fetches
        /// whole chunks ahead. The sum equals a byte offset only while every header character is
        /// one byte.
        /// </summary>
        private void SearchRawDataBegin(FileStream fileStream)
        {
            int beginOfRawData = 0;
            bool searchingForHeaderEnd = true;
            fileStream.Position = 0;
            TextReader textReader = new StreamReader(fileStream);
            while (searchingForHeaderEnd)
            {
                string header = textReader.ReadLine();
                if (header == null)
                {
                    // Reaching end of stream without an "EOH" line surfaces in the UI as a file
                    // format error.
                    throw new FileFormatException("Wrong file format: end of header (EOH) not found");
                }
                beginOfRawData += header.Length + 2;   // 2 for "CR" & "NL"  
                if (header.EndsWith("EOH"))
                {
                    searchingForHeaderEnd = false;
                }
            }
            fileStream.Position = beginOfRawData;
        }

        /// <summary>
        /// Maps a compact channel index to its header description by finding the (channelIndex +
        /// 1)-th '1'. Example: "01010000" with channelIndex 1 matches at position 3 and returns
        /// ChannelDescriptions[3].Sensitivity.
        /// </summary>
        private float GetSensitivity(int channelIndex, BinFileMetaData metaData)
        {
            string activeChannels = metaData.AnalogChannels;
            int numberOfActiveChannelsCount = 0;
            for (int i = 1; i <= activeChannels.Length; i++)
            {
                if (activeChannels[i - 1].Equals('1'))
                {
                    numberOfActiveChannelsCount++;
                }
                
                if (channelIndex + 1 == numberOfActiveChannelsCount)
                {
                    return metaData.ChannelDescriptions[i - 1].Sensitivity;
                }
            }
            // Reached when channelIndex is not less than the number of '1' characters.
            throw new FileFormatException("Could not retrieve Sensitivity");
        }

        private void SaveRawDataMetaData(IOElementCLI rawDataIOElement, BinFileMetaData metaData)
        {
            // Every description is written to the raw-data element opened in Convert.
            rawDataIOElement.write(IoHdf5GComponent.IoHdf5GComponent.TASKDESCRIPTION,
                GetAcquistionTaskDescription(metaData));
            rawDataIOElement.write(IoHdf5GComponent.IoHdf5GComponent.DEVICEDESCRIPTION, GetDeviceDescription(metaData));
            rawDataIOElement.write(IoHdf5GComponent.IoHdf5GComponent.DEVICECAPABILITIES, GetDeviceCapabilities(metaData));
            rawDataIOElement.write(IoHdf5GComponent.IoHdf5GComponent.SUBJECTDESCRIPTION, GetSubjectDescription());
            rawDataIOElement.write(IoHdf5GComponent.IoHdf5GComponent.SESSIONDESCRIPTION, GetSessionDescription());
        }

        private AcquisitionTaskDescription GetAcquistionTaskDescription(BinFileMetaData metaData)
        { 
            AcquisitionTaskDescription taskDescription = new AcquisitionTaskDescription();
            taskDescription.RecordingDateBegin = metaData.RecordingTimeBegin;
            taskDescription.SamplingFrequency = (int)metaData.SampleRate;
            taskDescription.NumberOfAcquiredChannels = GetNumberOfAcquiredChannels(metaData);
            taskDescription.ChannelProperties = new List<ChannelProperties>();
            // Channel i is position i of the string, read left to right as GetSensitivity does,
            // and its description is header line i.
            for (int i = 0; i < 8; i++)
            {
                if (metaData.AnalogChannels[i].Equals('1'))
                { 
                    ChannelProperties channelProperties = MakeChannelProperties(metaData, i);
                    taskDescription.ChannelProperties.Add(channelProperties);
                }
            }
            return taskDescription;
        }

        private DAQDeviceDescription GetDeviceDescription(BinFileMetaData metaData)
        {
            DAQDeviceDescription daqDeviceDescription = new DAQDeviceDescription();
            // Fixed range, independent of the header, in the unit set below.
            daqDeviceDescription.MinValue = -500000;
            daqDeviceDescription.MaxValue = 500000;
            daqDeviceDescription.Name = metaData.DeviceName;
            daqDeviceDescription.Vendor = metaData.Company;
            daqDeviceDescription.Unit = "uV";
            return daqDeviceDescription;
        }

        private DAQDeviceCapabilities GetDeviceCapabilities(BinFileMetaData metaData)
        {
            DAQDeviceCapabilities daqDeviceCapabilities = new DAQDeviceCapabilities();
            // Lists all eight channels regardless of which were acquired, unlike the task
            // description.
            daqDeviceCapabilities.NumberOfAnalogInputChannels = 8;
            daqDeviceCapabilities.AnalogChannelProperties = new List<ChannelProperties>();
            for (int i = 0; i < 8; i++)
            {
                    ChannelProperties channelProperties = MakeChannelProperties(metaData, i);
                    daqDeviceCapabilities.AnalogChannelProperties.Add(channelProperties);
            }
            return daqDeviceCapabilities;
        }

        private SessionDescription GetSessionDescription()
        {
            SessionDescription sessionDescription = new SessionDescription();
            sessionDescription.Comment = "";
            sessionDescription.Run = "";
            return sessionDescription;
        }

        private SubjectDescription GetSubjectDescription()
        {
            SubjectDescription subjectDescription = new SubjectDescription();
            subjectDescription.Comment = "";
            // Tick 0, which is 1 January 0001.
            subjectDescription.DayOfBirth = new DateTime(0);
            subjectDescription.Diagnosis = "";
            subjectDescription.FirstName = "";
            subjectDescription.Hand = "";
            subjectDescription.ID = "";
            subjectDescription.LastName = "";
            subjectDescription.Medication = "";
            subjectDescription.Sex = "";
            return subjectDescription;
        }

        /// <summary>
        /// Reads header lines in a fixed order: company, device, firmware (skipped), sample rate, a
        /// 24-character IO flag line, filter, resolution, checksum, serial number, eight channel
        /// descriptions and a final checksum. int.Parse throws FormatException on a non-numeric
        /// line.
        /// </summary>
        private BinFileMetaData ReadMetaData(FileStream fileStream)
        {
            BinFileMetaData metaData = new BinFileMetaData();
            TextReader textReader = new StreamReader(fileStream);
            metaData.Company = textReader.ReadLine();
            metaData.DeviceName = textReader.ReadLine();
            textReader.ReadLine(); // firmware version
            // The recording start comes from the file system creation time of the source file, not
            // from the header.
            metaData.RecordingTimeBegin = File.GetCreationTimeUtc(
                                                fileStream.Name);
            metaData.SampleRate = int.Parse(textReader.ReadLine());

            string activeIOs = textReader.ReadLine();
            // Splits the flag line into analog, digital and direction flags of 8 characters each;
            // a line shorter than 24 characters makes Substring throw.
            metaData.AnalogChannels = activeIOs.Substring(0, 8);
            metaData.DigitalIOs = activeIOs.Substring(8, 8);
            metaData.DigitalIODirection = activeIOs.Substring(16, 8);

            int loHiCutFilter = int.Parse(textReader.ReadLine());
            int resolution = int.Parse(textReader.ReadLine());
            string checkSum = textReader.ReadLine(); // CheckSum
            metaData.SerialNumber = textReader.ReadLine();

            metaData.ChannelDescriptions = new BinFileChannelDescription[8];

            // A fresh CultureInfo instance yields a writable NumberFormat, so '.' can be forced as
            // the decimal separator and values such as "0.5" parse under any current culture.
            NumberFormatInfo culture = new CultureInfo(CultureInfo.CurrentCulture.Name).NumberFormat;
            culture.NumberDecimalSeparator = ".";
            for (int i = 0; i < 8; i++)
            {
                string description = textReader.ReadLine();
                string[] tokens = description.Split('/');
                // A description line must have exactly five '/'-separated fields: highpass,
                // lowpass, sensitivity, sample rate, polarity.
                if (tokens.Length != 5)
                {
                    throw new FileFormatException("Wrong file format: Analog channel description not valid");
                }
                BinFileChannelDescription channelDescription;
                channelDescription.Highpass = float.Parse(tokens[0], culture);
                channelDescription.Lowpass = float.Parse(tokens[1], culture);
                channelDescription.Sensitivity = float.Parse(tokens[2], culture);
                channelDescription.SampleRate = float.Parse(tokens[3], culture);
                // Only the first character of the polarity field is kept; an empty field throws
                // here.
                channelDescription.Polarity = tokens[4][0];
                metaData.ChannelDescriptions[i] = channelDescription;
            }
            textReader.ReadLine();  // CheckSum
            return metaData;
        }

        #endregion 
        /// <summary>
        /// Builds the HDF5 channel record for header position channelIndex; physical and logical
        /// numbers are that position plus one, and the sensitivity range is symmetric around zero.
        /// </summary>
        private ChannelProperties MakeChannelProperties(BinFileMetaData metaData, int channelIndex)
        {
            ChannelProperties channelProperties = new ChannelProperties();
            BinFileChannelDescription channelDescription = metaData.ChannelDescriptions[channelIndex];
            channelProperties.ChannelName = "";
            channelProperties.ChannelType = "";
            ChannelColoring channelColoring = default(ChannelColoring);
            channelColoring.PaperColor = Color.White.ToArgb();
            channelColoring.PenColor = Color.Black.ToArgb();
            channelProperties.ChannelColoring = channelColoring;
            channelProperties.DeviceName = metaData.DeviceName;
            channelProperties.DeviceNumber = 1;
            channelProperties.HighpassFilter = channelDescription.Highpass;
            channelProperties.LowpassFilter = channelDescription.Lowpass;
            channelProperties.NotchFilter = -1;
            channelProperties.Offset = 0;
            channelProperties.SensitivityHighValue = channelDescription.Sensitivity;
            channelProperties.SensitivityLowValue = -1 * channelDescription.Sensitivity;
            channelProperties.PhysicalChannelNumber = channelIndex + 1;
            channelProperties.LogicalChannelNumber = channelIndex + 1;
            // 'U' marks a unipolar channel; any other character is treated as bipolar.
            channelProperties.IsBipolar = channelDescription.Polarity.Equals('U') ? false : true;
            channelProperties.IsTriggerChannel = false;
            channelProperties.SampleRate = (float)metaData.SampleRate;
            return channelProperties;
        }

        /// <summary>
        /// Counts the '1' characters in the analog flags. Example: "11000001" gives 3.
        /// </summary>
        private int GetNumberOfAcquiredChannels(BinFileMetaData metaData)
        {
            int numberOfAcquiredChannels = 0;
            for (int i = 0; i < metaData.AnalogChannels.Length; i++)
            {
                if (metaData.AnalogChannels[i].Equals('1'))
                {
                    numberOfAcquiredChannels++;
                }
            }

            return numberOfAcquiredChannels;
        }
    }
}
