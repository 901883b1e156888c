using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FendaRel;
using GMobiLabPlusToHdf5Converter;
using Xunit;

namespace Tests.Storage
{
    /// <summary>
    /// Every test gets a fresh instance and therefore its own temp folder from Storage.
    /// </summary>
    public class ConverterTests : Storage
    {
        // Analog channels 1 and 3 (sensitivities 500 and 50; channel 2 has 100), digital line 1.
        private string WriteBin(bool endOfHeader, int frames)
        {
            string path = Path.Combine(Dir, "session.bin");
            var header = new StringBuilder();
            // Header lines end in CRLF. The file is written in ASCII so the header bytes come out
            // exactly as they are built here.
            foreach (string line in new[] { "Company", "Device", "1.0", "256", "101000001000000000000000", "0", "16", "CS", "SN1" })
                header.Append(line + "\r\n");
            // One line per analog channel, eight in all. Channel 3's sensitivity of 50 is what the
            // replay later checks.
            foreach (int sensitivity in new[] { 500, 100, 50, 1, 1, 1, 1, 1 })
                header.Append("0.5/100/" + sensitivity + "/256/B\r\n");
            header.Append("CS\r\n");
            // Without the EOH line the converter rejects the file, as the second test shows.
            if (endOfHeader)
                header.Append("EOH\r\n");
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes(header.ToString()));
                // Each frame is three shorts: channel 1's raw value, channel 3's raw value, and
                // the digital word. Frame 39 gives 390 and -390.
                for (short f = 0; f < frames; f++)
                {
                    writer.Write((short)(f * 10));
                    writer.Write((short)(-f * 10));
                    writer.Write((short)(f >= 10 && f < 20 ? 1 : 0));
                }
            }
            return path;
        }

        /// <summary>
        /// The assertions compare floats exactly, so keep this order of operations. Example: raw
        /// 390 at sensitivity 500 gives 390 * 5 / 131072 * 500 ≈ 7.44.
        /// </summary>
        private static float Microvolt(int raw, float sensitivity) { return raw * 5.0f / 131072 * sensitivity; }

        [Fact]
        public void ConvertedFileReplaysWithItsSamplesAndMarkers()
        {
            // The faster replay keeps the wait for the data end well under its three seconds.
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent(replaySpeed: 10);
            var converter = new UIBinToHdf5Converter(io) { FileFormatExceptionText = "format", ExceptionText = "io" };
            var dialog = new GMobiLabPlusFileConvertDialog { SourceFilename = WriteBin(true, 40), TargetFilename = Path.Combine(Dir, "session.hdf5") };
            DialogResult result = DialogResult.None;
            // The timer in WithModal clicks the accept button while ShowDialog runs, so the dialog
            // closes with OK.
            WithModal(form => form == dialog, form => ((Button)form.AcceptButton).PerformClick(), () => result = dialog.ShowDialog());
            Assert.Equal(DialogResult.OK, result);

            string converted = null;
            // Subscribe before Convert so the finish is not missed. The target path arrives
            // through this event.
            converter.ConversionFinished += (source, target) => converted = target;
            converter.Convert(dialog.SourceFilename, dialog.TargetFilename);
            Assert.True(PumpUntil(() => converted != null));

            Replay(io, converted, (replay, end) =>
            {
                io.StartReplayHandler();
                Assert.True(end.Wait(3000));

                // Index 1 is the second recorded channel, which is physical channel 3.
                ChannelProperties third = replay.TaskDescription.ChannelProperties[1];
                Assert.Equal(new[] { 3f, 50f }, new[] { (float)third.PhysicalChannelNumber, third.SensitivityHighValue });
                var samples = new float[2, 40];
                // Replay sample numbers start at 1, so this reads all 40 frames.
                replay.Read(samples, 1, 40);
                Assert.Equal(Microvolt(390, 500), samples[0, 39]);
                Assert.Equal(Microvolt(-390, 50), samples[1, 39]);

                // line 1 goes high at frame 10 (sample 11) and low at frame 20 (sample 21)
                var markers = io.GetAsynchronSignals(TimeSpan.Zero, TimeSpan.FromSeconds(1));
                Assert.Equal(new[] { 11ul, 21ul }, new[] { markers[0].SampleNumberOfOccurence, markers[1].SampleNumberOfOccurence });
                Assert.Equal(new[] { 1, 0 }, new[] { markers[0].Value, markers[1].Value });
            });
        }

        [Fact]
        public void BinFileWithoutEndOfHeaderFailsWithTheFormatMessage()
        {
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent();
            var converter = new UIBinToHdf5Converter(io) { FileFormatExceptionText = "Not a mobile-lab file", ExceptionText = "IO error" };
            bool finished = false;
            converter.ConversionFinished += (source, target) => finished = true;
            string message = null;
            // An empty file without EOH. The message box it raises is read and closed by
            // WithModal.
            WithModal(IsMessageBox, box => message = MessageBoxText(box),
                () => { converter.Convert(WriteBin(false, 0), Path.Combine(Dir, "session.hdf5")); PumpUntil(() => message != null); });
            io.Dispose();
            Assert.StartsWith("Not a mobile-lab file", message);
            // A failed conversion must not raise ConversionFinished.
            Assert.False(finished);
        }
    }
}
