using System;
using System.IO;
using Xunit;

namespace Tests.Hdf5
{
    public class Settings { public string Name; public int Rate; }

    public class IOHdf5Test : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "iohdf5-" + Guid.NewGuid().ToString("N") + ".hdf5");
        readonly IOControllerHdf5CLI io = new IOControllerHdf5CLI();

        public void Dispose() { io.Dispose(); File.Delete(file); }

        static float[,] Block(int channels, int n, int first, int spare = 3)
        {
            // Each value encodes its sample and channel as (first + s) * 10 + c. For example,
            // sample 4 of channel 1 is 41.
            var b = new float[channels, n + spare];  // wider than the samples written, as record buffers are
            for (int c = 0; c < channels; c++)
                for (int s = 0; s < n; s++)
                    b[c, s] = (first + s) * 10 + c;
            return b;
        }

        [Fact]
        public void SamplesWrittenInBlocksReadBackAtOffset()
        {
            IOElementCLI raw = io.openOverWrite(file, "RawData");
            raw.giveTransferRateHint(4);
            for (int i = 0; i < 3; i++)
                raw.write("Samples", Block(2, 5, i * 5), (ulong)(i * 5), 5);
            raw.close();

            IOElementCLI read = io.openReadOnly(file, "RawData");
            // The size is 3 blocks of 5 samples each, over 2 channels.
            Assert.Equal(new ulong[] { 15, 2 }, read.size("Samples"));
            var dst = new float[2, 6];
            // Samples 4 to 9 span the first and second blocks.
            read.read("Samples", dst, 4, 6);
            for (int c = 0; c < 2; c++)
                for (int s = 0; s < 6; s++)
                    Assert.Equal((4 + s) * 10 + c, dst[c, s]);
            read.close();
        }

        [Fact]
        public void ObjectIsStoredAsXmlAndOverwritten()
        {
            IOElementCLI e = io.openOverWrite(file, "RawData");
            e.write("Config", new Settings { Name = "first", Rate = 1 });
            // The second write replaces the first under the same name. A non-ASCII name must
            // round-trip unchanged.
            e.write("Config", new Settings { Name = "Zwölf", Rate = 512 });
            var back = (Settings)e.read("Config", typeof(Settings));
            string xml = null;
            e.read("Config", ref xml);
            e.close();
            Assert.Equal("Zwölf", back.Name);
            Assert.Equal(512, back.Rate);
            Assert.Contains("<Settings", xml);
        }

        [Fact]
        public void SecondSectionOfOpenFileIsWrittenAndRead()
        {
            IOElementCLI raw = io.openOverWrite(file, "RawData");
            raw.write("Samples", Block(1, 3, 0), 0, 3);
            // A second section is opened on the same file while RawData is still open.
            IOElementCLI version = io.openReadWrite(file, "Version");
            version.write("Version", "0.3");
            version.write("Count", 7);
            version.close();
            raw.write("Samples", Block(1, 3, 3), 3, 3);   // the file stays open for RawData
            raw.close();

            IOElementCLI v = io.openReadOnly(file, "Version");
            string text = null;
            int count;
            v.read("Version", ref text);
            v.read("Count", out count);
            Assert.Equal("0.3", text);
            Assert.Equal(7, count);
            // Each section has its own names, so Version has no Samples.
            Assert.False(v.contains("Samples"));
            v.close();
            IOElementCLI r = io.openReadOnly(file, "RawData");
            // Both writes land in the same dataset: 3 + 3 = 6 samples.
            Assert.Equal(6ul, r.size("Samples")[0]);
            r.close();
        }

        [Fact]
        public void MissingFileOrSectionThrows()
        {
            Assert.ThrowsAny<Exception>(() => io.openReadOnly(file + ".missing", "RawData"));

            io.openOverWrite(file, "RawData").close();
            Assert.ThrowsAny<Exception>(() => io.openReadOnly(file, "AsynchronData"));
            // An empty RawData section has no Samples to size.
            Assert.ThrowsAny<Exception>(() => io.openReadOnly(file, "RawData").size("Samples"));
        }

        [Fact]
        public void FileIsClosedWithItsLastElementSoItCanBeRecreated()
        {
            IOElementCLI a = io.openOverWrite(file, "RawData");
            IOElementCLI b = io.openReadWrite(file, "Version");
            a.close();
            ((IDisposable)b).Dispose();
            b.close();   // a second close does nothing
            using (var other = new IOControllerHdf5CLI())
                other.openOverWrite(file, "RawData").close();  // fails while the file is still open
        }

        [Fact]
        public void FramesAndTheirTimesReadBackByRef()
        {
            IOElementCLI ep = io.openOverWrite(file, "EP");
            for (ulong f = 0; f < 3; f++)
            {
                // Each frame has 2 channels and 4 samples, with no spare columns. The frame index
                // f places it.
                ep.write("Frames", new[] { Block(2, 4, (int)f * 100, 0) }, 0, f);
                ep.write("FramesTime", new ulong[,] { { 1000 + f } }, f, 1);
            }
            // The size is 4 samples, 2 channels and 3 frames.
            Assert.Equal(new ulong[] { 4, 2, 3 }, ep.size("Frames"));
            float[][,] frames = null;
            ulong[,] times = null;
            // Reads samples 0 to 3 of frames 1 and 2. So frames[1] is frame 2, whose values start
            // at 200 * 10.
            ep.readByRef("Frames", ref frames, 0, 4, 1, 2);
            ep.readByRef("FramesTime", ref times, 1, 2);
            ep.close();
            Assert.Equal(2, frames.Length);
            Assert.Equal(200 * 10 + 1f, frames[1][1, 0]);
            Assert.Equal(103 * 10 + 0f, frames[0][0, 3]);
            // Times 1001 and 1002 belong to frames 1 and 2.
            Assert.Equal(new ulong[,] { { 1001, 1002 } }, times);
        }
    }
}
