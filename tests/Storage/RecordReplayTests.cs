using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FendaRel;
using IoHdf5GComponent;
using Xunit;

namespace Tests.Storage
{
    public class RecordReplayTests : Storage
    {
        [Fact]
        public void RecordingHoldsSamplesDescriptionsAndMarker()
        {
            int markerId;
            // The file is named from DefaultFileName "Rec_" inside Dir.
            string file = Record(out markerId);

            Assert.StartsWith(Path.Combine(Dir, "Rec_"), file);
            using (var io = new IOControllerHdf5CLI())
            {
                IOElementCLI raw = io.openReadOnly(file, "RawData");
                // The file stores samples by channels (200 x 2), but the array read below is
                // indexed [channel, sample].
                Assert.Equal(new ulong[] { 200, 2 }, raw.size("Samples"));
                float[,] samples = null;
                raw.readByRef("Samples", ref samples, 0, 200);
                // Value(0, 1) = 1 and Value(1, 200) = 1200, so these pin the first and last sample
                // of each channel.
                Assert.Equal(Value(0, 1), samples[0, 0]);
                Assert.Equal(Value(1, 200), samples[1, 199]);
                Assert.Equal(100, ((AcquisitionTaskDescription)raw.read("AcquisitionTaskDescription", typeof(AcquisitionTaskDescription))).SamplingFrequency);
                Assert.Equal("Test device", ((DAQDeviceDescription)raw.read("DAQDeviceDescription", typeof(DAQDeviceDescription))).Name);
                Assert.Equal("Anna", ((SubjectDescription)raw.read("SubjectDescription", typeof(SubjectDescription))).FirstName);
                raw.close();

                IOElementCLI markers = io.openReadOnly(file, "AsynchronData");
                int[,] time = null, type = null, value = null;
                markers.readByRef("Time", ref time, 0, 1);
                markers.readByRef("TypeID", ref type, 0, 1);
                markers.readByRef("Value", ref value, 0, 1);
                var types = (List<AsynchronSignalDescription>)markers.read("AsynchronSignalTypes", typeof(AsynchronSignalDescriptionList));
                markers.close();
                // buffer sample 101 is the 101st sample of the file
                Assert.Equal(new[] { 101, markerId, 1 }, new[] { time[0, 0], type[0, 0], value[0, 0] });
                Assert.Contains(types, d => d.ID == markerId && d.Name == "Stimulus");
            }
        }

        [Fact]
        public void ReplayRunsToDataEndPausesResumesJumpsAndServesMarkers()
        {
            int markerId;
            string file = Record(out markerId);
            // 200 samples at 100 Hz take 2 s, about 0.5 s at speed 4. The pause after 150 ms
            // therefore lands before the data end.
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent(replaySpeed: 4);
            Replay(io, file, (replay, end) =>
            {
                Assert.Equal("Anna", io.MetaInfo.SubjectDescription.FirstName);

                io.StartReplayHandler();
                Thread.Sleep(150);
                io.PauseReplayHandler();
                Thread.Sleep(60);   // a tick under way when pausing still delivers its block
                // Taken after the grace period, so any later change would come from the paused
                // replay.
                long paused = replay.HighestValidSampleNumber;
                Thread.Sleep(150);
                Assert.Equal(paused, replay.HighestValidSampleNumber);
                // A pause is not a stop at the data end.
                Assert.False(end.IsSet);
                // Starting again resumes after the pause.
                io.StartReplayHandler();
                Assert.True(end.Wait(3000));
                var samples = new float[2, 200];
                replay.Read(samples, 1, 200);
                Assert.Equal(Value(0, 1), samples[0, 0]);
                Assert.Equal(Value(1, 200), samples[1, 199]);

                // Reset, so the next wait sees only the second DataEnd.
                end.Reset();
                // From sample 151 the replay covers the last 50 samples, 151 to 200.
                io.ContinueReplayAt(151);
                io.StartReplayHandler();
                Assert.True(end.Wait(3000));
                var tail = new float[2, 50];
                replay.Read(tail, 151, 50);
                Assert.Equal(Value(0, 151), tail[0, 0]);
                Assert.Equal(Value(1, 200), tail[1, 49]);

                // the marker lies at sample 101 / 100 Hz = 1.01 s
                AsynchronSignal marker = Assert.Single(io.GetAsynchronSignals(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1.1)));
                Assert.Equal(markerId, marker.DescriptionID);
                Assert.Equal(101ul, marker.SampleNumberOfOccurence);
                // The window up to 1 s must not report the marker at 1.01 s.
                Assert.Empty(io.GetAsynchronSignals(TimeSpan.Zero, TimeSpan.FromSeconds(1)));
            });
        }

        [Fact]
        public void RecordFileThatCannotBeCreatedStopsWithIoError()
        {
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent();
            // A live buffer is announced, but the folder "missing" does not exist, so the record
            // file cannot be created.
            LiveBuffer(100);
            var triggers = new List<GIoTrigger>();
            io.OnStopRecording += (trigger, reason) => triggers.Add(trigger);
            io.SetRecordFilename(Path.Combine(Dir, "missing", "run"));
            io.StartRecordingHandler();
            // Exactly one stop, with trigger IoError.
            Assert.Equal(GIoTrigger.IoError, Assert.Single(triggers));
            io.Dispose();
        }

        [Fact]
        public void FileThatIsNoHdf5FailsToOpenForReplay()
        {
            string file = Path.Combine(Dir, "broken.hdf5");
            File.WriteAllText(file, "not hdf5");
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent();
            io.SetReplayFilename(file);
            // ThrowsAny is used because the test does not pin the exception type.
            Assert.ThrowsAny<Exception>(() => io.InitReplay());
            // A failed open leaves no file name behind.
            Assert.Null(io.GetFileName());
            io.Dispose();
        }
    }
}
