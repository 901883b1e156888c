using System;
using System.Collections.Generic;
using FendaRel;
using Xunit;

namespace Tests.GNautilus
{
    public class DataBufferTests
    {
        /// <summary>
        /// A second of two channels at 10 Hz holds 10 scans; 12 scans written in blocks of 4 wrap
        /// around its end, and the scans kept read back in order.
        /// </summary>
        [Fact]
        public void ScansWrittenPastTheEndOfTheRingReadBackInOrder()
        {
            var channels = new List<ChannelProperties> { new ChannelProperties { DeviceNumber = 1 }, new ChannelProperties { DeviceNumber = 1 } };
            var task = new AcquisitionTaskDescription { SamplingFrequency = 10, NumberOfAcquiredChannels = 2, ChannelProperties = channels };
            // One second at 10 Hz gives room for 10 scans.
            var buffer = new GNautilusComponent.DataBuffer(task, new DAQDeviceDescription(), new DAQDeviceCapabilities(), TimeSpan.FromSeconds(1));
            // Blocks start at scans 1, 5 and 9, for 12 scans in all.
            for (int scan = 1; scan <= 12; scan += 4)
            {
                var block = new List<byte>();
                for (int s = scan; s < scan + 4; s++)
                {
                    // Channel 1 holds the scan number and channel 2 its negative, so each value
                    // shows which scan it came from and in what order.
                    block.AddRange(BitConverter.GetBytes((float)s));
                    block.AddRange(BitConverter.GetBytes((float)-s));
                }
                buffer.Write(block.ToArray(), 0, block.Count, 1);
                buffer.SignalDataReady(scan, 4);
            }

            var data = new float[2, 9];
            // Twelve scans into a room for ten overwrite the first two, so a read starting at scan
            // 1 must fail.
            Assert.False(buffer.Read(data, 1, 9));
            Assert.True(buffer.Read(data, buffer.LowestValidSampleNumber, 9));
            // 13 is one past the last scan written, scan 12.
            Assert.Equal(13, buffer.HighestValidSampleNumber);
            for (int s = 0; s < 9; s++)
            {
                Assert.Equal(buffer.LowestValidSampleNumber + s, data[0, s]);
                Assert.Equal(-data[0, s], data[1, s]);
            }
        }
    }
}
