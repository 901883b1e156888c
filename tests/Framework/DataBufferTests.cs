using System.Collections.Generic;
using FendaRel;
using Xunit;

namespace Tests.Framework
{
    public class DataBufferTests
    {
        // 10 Hz gives a ring of 5 * 10 = 50 samples per channel.
        private static DataBuffer NewBuffer()
        {
            var task = new AcquisitionTaskDescription
            {
                SamplingFrequency = 10,
                NumberOfAcquiredChannels = 2,
                ChannelProperties = new List<ChannelProperties> { new ChannelProperties { LogicalChannelNumber = 1 }, new ChannelProperties { LogicalChannelNumber = 3 } },
            };
            return new DataBuffer(task, new DAQDeviceDescription(), new DAQDeviceCapabilities());
        }

        // Channel c of sample s holds 1000 * c + s.
        private static void WriteBlock(DataBuffer buffer, long start, int count)
        {
            var samples = new float[2, count];
            for (int i = 0; i < count; i++)
            {
                samples[0, i] = start + i;
                samples[1, i] = 1000 + start + i;
            }
            buffer.Write(samples, start, count);
            buffer.SignalDataReady(start, count);
        }

        [Fact]
        public void AfterWrapAroundTheWholeValidRangeReadsBack()
        {
            // The ring holds 5 s at 10 Hz, which is 50 samples per channel.
            DataBuffer buffer = NewBuffer();
            WriteBlock(buffer, 1, 30);
            // Samples 1 to 70 are written into the 50-sample ring, so the first 20 are
            // overwritten.
            WriteBlock(buffer, 31, 40);

            // The highest valid sample number is one past the last sample written: 70 + 1 = 71.
            // The lowest is 71 - 50 = 21.
            Assert.Equal(71, buffer.HighestValidSampleNumber);
            Assert.Equal(21, buffer.LowestValidSampleNumber);
            var target = new float[2, 50];
            Assert.True(buffer.Read(target, 21, 50));
            for (int i = 0; i < 50; i++)
            {
                Assert.Equal(21 + i, target[0, i]);
                Assert.Equal(1021 + i, target[1, i]);
            }
            // The channel is picked by its logical number, 3, which is the second row. Its sample
            // 70 holds 1000 + 70.
            Assert.Equal(1070, buffer.Read(3, 70));
        }

        [Fact]
        public void SamplesBelowTheLowestValidOneAreRefused()
        {
            DataBuffer buffer = NewBuffer();
            WriteBlock(buffer, 1, 70);

            // After 70 samples the lowest valid one is 21, so sample 20 has been overwritten.
            Assert.False(buffer.Read(new float[2, 1], 20, 1));
        }

        [Fact]
        public void SignalDataReadyRunsTheFiltersThenWakesTheReaders()
        {
            DataBuffer buffer = NewBuffer();
            var trigger = buffer.GetTriggerEvent();
            // Takes any earlier signal off the event, so that the check below sees only the one
            // from this write.
            trigger.WaitOne(0);
            var blocks = new List<string>();
            // Records whether the trigger is already set while the filter runs. The expected "1+5"
            // without " set" shows the filters ran before the readers were woken.
            buffer.AddFilter((start, n) => blocks.Add(start + "+" + n + (trigger.WaitOne(0) ? " set" : "")));

            WriteBlock(buffer, 1, 5);

            Assert.Equal(new[] { "1+5" }, blocks);
            Assert.True(trigger.WaitOne(0));
        }
    }
}
