/*
 * Converts a stream of 8-bit digital I/O samples into a table of change events in the
 * "AsynchronData" element of an HDF5 target file. The constructor opens the element. Init writes
 * the eight channel descriptions under "AsynchronSignalTypes". Each WriteDigitalIO call then
 * compares the new byte with the one before it and appends one event per changed bit, with the
 * bit's description ID, sample number and new level. Dispose, or the finalizer, closes the
 * element.
 */
using System;
using System.Collections.Generic;
using FendaRel;

namespace GMobiLabPlusToHdf5Converter
{
    class AsynchronSignalWriter : IDisposable
    {
        /// <summary>
        /// Opened read-write by the constructor and used by every write until Dispose closes it.
        /// </summary>
        private IOElementCLI m_IOElement;
        private IOControllerHdf5CLI m_IOController;
        private BinFileMetaData m_MetaData;

        private List<AsynchronSignalDescription> m_AsynchronSignalDescriptionList;

        /// <summary>
        /// The three 1x1 arrays are reused buffers, so each dataset write carries exactly one
        /// event.
        /// </summary>
        private int[,] m_SignalIDArray = new int[1, 1];
        private int[,] m_SignalTimeArray = new int[1, 1];
        private int[,] m_SignalValueArray = new int[1, 1];

        /// <summary>
        /// Starts at 0, so the first WriteDigitalIO call reports every bit that is already high as
        /// a change to 1.
        /// </summary>
        private byte m_PriviousDigitalIOValue;

        /// <summary>
        /// Count of events written so far, used as the row offset of the next event in all three
        /// datasets.
        /// </summary>
        private ulong m_SignalNumber;

        /// <summary>
        /// Indexed by description ID minus 1, so IDs 1 to 8 map to entries 0 to 7.
        /// </summary>
        private System.Drawing.Color[] m_DigitalIOColors = {
            System.Drawing.Color.Red,
            System.Drawing.Color.Yellow,
            System.Drawing.Color.Green,
            System.Drawing.Color.Blue,
            System.Drawing.Color.DarkMagenta,
            System.Drawing.Color.Cyan,
            System.Drawing.Color.DarkOrange,
            System.Drawing.Color.Blue
        };

        public AsynchronSignalWriter(string targetFileName, IOControllerHdf5CLI ioController, BinFileMetaData metaData)
        {
            m_IOController = ioController;
            m_MetaData = metaData;
            m_IOElement = m_IOController.openReadWrite(targetFileName, "AsynchronData");
        }

        ~AsynchronSignalWriter()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Only the explicit Dispose path suppresses finalization, but both paths close the
        /// element.
        /// </summary>
        protected void Dispose(bool dispose)
        {
            if (dispose)
            {
                GC.SuppressFinalize(this);
            }

            if (m_IOElement != null)
            {
                m_IOElement.close();
            }
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion

        /// <summary>
        /// Fills the "AsynchronSignalTypes" table whose ID values are the TypeID numbers later
        /// written by WriteAsynchronSignal.
        /// </summary>
        public void Init()
        {
            m_AsynchronSignalDescriptionList = GetAsynchronSignalDescriptions(m_MetaData);
            m_IOElement.write("AsynchronSignalTypes", m_AsynchronSignalDescriptionList);
        }

        /// <summary>
        /// Builds one description per channel index 0 to 7, reading the enable and direction flags
        /// from the character at that index of the metadata strings.
        /// </summary>
        private List<AsynchronSignalDescription> GetAsynchronSignalDescriptions(BinFileMetaData metaData)
        {
            var asynchronSignalDescriptions = new List<AsynchronSignalDescription>();

            var sourceDesription = new AsynchronSignalSourceDescription();
            sourceDesription.DeviceSerial = metaData.SerialNumber;
            sourceDesription.SourceType = AsynchronSignalSourceType.DigitalIO;

            int numDigitalIos = 8;
            for (int digitalIoNo = 0; digitalIoNo < numDigitalIos; digitalIoNo++)
            {
                var description = new AsynchronSignalDescription();
                // Only the character '1' enables a channel, and only '1' marks it as an input.
                if (metaData.DigitalIOs[digitalIoNo] == '1')
                {
                    description.IsEnabled = true;
                }

                if (metaData.DigitalIODirection[digitalIoNo] == '1')
                {
                    description.Direction = DigitalIODirection.In;
                }
                else
                {
                    description.Direction = DigitalIODirection.Out;
                }

                description.ChannelNumber = digitalIoNo;
                description.Description = "";
                description.Edge = EdgeDetection.None;
                description.IsToggleSignal = false;
                description.IsCombinedSignal = false;
                description.SourceDevice = sourceDesription;

                // Index 0 gets ID 4. Indexes 1 to 4 get IDs 8 down to 5, named "DIO 4" to "DIO 1".
                // Indexes 5 to 7 get IDs 3 down to 1, named "DI 3" to "DI 1".
                if (digitalIoNo == 0)
                {
                    description.Name = "DI 4";
                    description.ID = 4;
                }
                else if (digitalIoNo > 0 && digitalIoNo < 5)
                {
                    description.ID = 8 - (digitalIoNo - 1);
                    description.Name = "DIO " + (description.ID - 4);
                }
                else
                {
                    description.ID = 8 - digitalIoNo;
                    description.Name = "DI " + description.ID;
                }

                description.Color = m_DigitalIOColors[description.ID - 1].ToArgb();

                asynchronSignalDescriptions.Add(description);
            }

            return asynchronSignalDescriptions;
        }

        /// <summary>
        /// XORs nothing; each bit is masked out of both bytes and compared on its own, so several
        /// events can come from one sample. For example, going from 0x00 to 0x05 writes ID 1 and
        /// then ID 5, both with value 1, at two consecutive offsets.
        /// </summary>
        public void WriteDigitalIO(byte digitalIO, ulong sampleNumber)
        {

            byte mask = 0x01;
            for (int digitalIoChannelNo = 0; digitalIoChannelNo < 8; digitalIoChannelNo++)
            {
                byte value = (byte)(digitalIO & mask);
                byte previousValue = (byte)(m_PriviousDigitalIOValue & mask);
                if (value != previousValue)
                {
                    var signal = new FendaRel.AsynchronSignal();
                    // The sample number is stored as the tick count rather than as a real
                    // duration.
                    signal.TimeOfOccurence = TimeSpan.FromTicks((long)sampleNumber);
                    // 1 for a line that went high, 0 for one that went low.
                    signal.Value = (value != 0) ? 1 : 0;
                    // Fixed mapping from bit position to description ID: bits 0 to 7 map to IDs 1,
                    // 3, 5, 2, 6, 7, 8, 4.
                    switch (digitalIoChannelNo)
                    {
                        case 0:
                            {
                                signal.DescriptionID = 1;
                                break;
                            }
                        case 1:
                            {
                                signal.DescriptionID = 3;
                                break;
                            }
                        case 2:
                            {
                                signal.DescriptionID = 5;
                                break;
                            }
                        case 3:
                            {
                                signal.DescriptionID = 2;
                                break;
                            }
                        case 4:
                            {
                                signal.DescriptionID = 6;
                                break;
                            }
                        case 5:
                            {
                                signal.DescriptionID = 7;
                                break;
                            }
                        case 6:
                            {
                                signal.DescriptionID = 8;
                                break;
                            }
                        case 7:
                            {
                                signal.DescriptionID = 4;
                                break;
                            }
                    };

                    WriteAsynchronSignal(signal);
                }

                mask <<= 1;
            }

            // Saved only after all eight bits are checked, so the loop compares every bit against
            // the same earlier byte.
            m_PriviousDigitalIOValue = digitalIO;
        }

        private void WriteAsynchronSignal(AsynchronSignal signal)
        {
            m_SignalIDArray[0, 0] = signal.DescriptionID;
            // Converts the tick count, which holds the sample number, back into an int for the
            // Time dataset.
            m_SignalTimeArray[0, 0] = (int)signal.TimeOfOccurence.Ticks;
            m_SignalValueArray[0, 0] = signal.Value;

            ulong numberOfSamples = 1;

            // The same offset is used for all three datasets, so row n of Time, TypeID and Value
            // describes one event.
            ulong offset = m_SignalNumber;
            m_IOElement.write("Time", m_SignalTimeArray, offset, numberOfSamples);
            m_IOElement.write("TypeID", m_SignalIDArray, offset, numberOfSamples);
            m_IOElement.write("Value", m_SignalValueArray, offset, numberOfSamples);

            m_SignalNumber++;
            return;
        }
    }
}
