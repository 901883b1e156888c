using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Bravofen.Filtering;
using Xunit;

namespace Tests.Filtering
{
  public class DigitalFilterTest
  {
    /// <summary>
    /// At 1000 Hz a 5 Hz sine has a period of 200 samples.
    /// </summary>
    const double Fs = 1000;

    static DigitalFilterDescription Describe(FilterType type, double lower, double upper) =>
      new DigitalFilterDescription { Type = type, Characteristic = FilterCharacteristic.Butterworth, Order = 4, LowerCutoffFrequency = lower, UpperCutoffFrequency = upper };

    /// <summary>
    /// One unit-amplitude sine per channel, channel ch at frequencies[ch].
    /// </summary>
    static float[,] Sines(int samples, params double[] frequencies)
    {
      var data = new float[frequencies.Length, samples];
      for (int ch = 0; ch < frequencies.Length; ch++)
        for (int i = 0; i < samples; i++)
          data[ch, i] = (float)Math.Sin(2 * Math.PI * frequencies[ch] * i / Fs);
      return data;
    }

    /// <summary>
    /// Highest magnitude from index from to the end, so the start-up transient is skipped.
    /// </summary>
    static double Peak(float[,] data, int ch, int from) =>
      Enumerable.Range(from, data.GetLength(1) - from).Max(i => Math.Abs(data[ch, i]));

    [Theory]
    [InlineData(FilterType.Lowpass, 0, 30, 5, 200)]
    [InlineData(FilterType.Highpass, 30, 0, 200, 5)]
    [InlineData(FilterType.Bandpass, 20, 60, 40, 200)]
    [InlineData(FilterType.Notch, 48, 52, 10, 50)]
    public void FilterPassesItsBandAndStopsTheOther(FilterType type, double lower, double upper, double pass, double stop)
    {
      // Two channels: channel 0 carries the pass frequency and channel 1 the stop frequency.
      var filter = new DigitalFilter(Describe(type, lower, upper), 2, Fs);
      Assert.True(filter.IsStable);
      var data = Sines(4000, pass, stop);
      // The input array is also the output buffer, so filtering happens in place.
      filter.SetPreAllocatedOutputBuffer(data);
      filter.Execute(data);
      // After 2000 samples (2 s), the passed sine keeps unit amplitude within 10 % and the stopped
      // one falls below 0.05.
      Assert.InRange(Peak(data, 0, 2000), 0.9, 1.1);
      Assert.True(Peak(data, 1, 2000) < 0.05);
    }

    [Fact]
    public void InitializeStartsAtTheSteadyStateOfTheFirstSample()
    {
      var filter = new DigitalFilter(Describe(FilterType.Lowpass, 0, 30), 1, Fs);
      var data = new float[1, 200];
      for (int i = 0; i < 200; i++) data[0, i] = 100;
      // Starting from the steady state of 100 keeps the constant input at 100 from the first
      // sample, with no rise from zero.
      filter.Initialize(data, 0);
      filter.SetPreAllocatedOutputBuffer(data);
      filter.Execute(data);
      Assert.All(Enumerable.Range(0, 200), i => Assert.Equal(100, data[0, i], 3));
    }

    [Fact]
    public void OnlyTheDelimitedRangeIsFiltered()
    {
      var filter = new DigitalFilter(Describe(FilterType.Highpass, 30, 0), 1, Fs);
      var data = new float[1, 10];
      for (int i = 0; i < 10; i++) data[0, i] = 1;
      // Filters only indices 4 to 6. The highpass pulls the step at index 6 below 1, and every
      // other sample keeps its 1.
      filter.DelimitInputRange(4, 3);
      filter.SetPreAllocatedOutputBuffer(data);
      filter.Execute(data);
      Assert.Equal(new float[] { 1, 1, 1, 1 }, Enumerable.Range(0, 4).Select(i => data[0, i]));
      Assert.True(data[0, 6] < 1);
      Assert.Equal(new float[] { 1, 1, 1 }, Enumerable.Range(7, 3).Select(i => data[0, i]));
      Assert.Equal(100, filter.GetFilterProgressPercentage());
    }

    [Fact]
    public void CancelledExecutionLeavesTheSamples()
    {
      var filter = new DigitalFilter(Describe(FilterType.Highpass, 30, 0), 1, Fs);
      var data = new float[1, 10];
      for (int i = 0; i < 10; i++) data[0, i] = 1;
      filter.SetPreAllocatedOutputBuffer(data);
      // The token is already cancelled, so nothing is filtered.
      filter.Execute(data, new CancellationToken(true));
      Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(1, data[0, i]));
    }

    [Fact]
    public void ImpulseResponseHasDecayedAfterTheSettlingTime()
    {
      var filter = new DigitalFilter(Describe(FilterType.Highpass, 1, 0), 1, Fs);
      // The settling time in samples, rounded up. For example, 0.9 s gives 900. The extra 100
      // samples leave room to check the decay.
      int settled = (int)Math.Ceiling(filter.SettlingTime.TotalSeconds * Fs);
      var data = new float[1, settled + 100];
      data[0, 0] = 1;
      filter.SetPreAllocatedOutputBuffer(data);
      filter.Execute(data);
      Assert.True(Peak(data, 0, settled) < 1e-5);
      // The response must still be visible at half the settling time, so a settling time far too
      // long fails.
      Assert.True(Peak(data, 0, settled / 2) > 1e-5);
    }

    [Fact]
    public void ShippedDescriptionListsAreRead()
    {
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      // The shipped description files are read from the test output directory.
      var visualization = DigitalFilterDescriptionList.FromFile(Path.Combine(dir, "RawDataScopeVisualizationFilterDescriptions.txt")).FilterDescriptions.ToList();
      var preprocessing = DigitalFilterDescriptionList.FromFile(Path.Combine(dir, "EPScopePreprocessingFilterDescriptions.txt")).FilterDescriptions.ToList();
      Assert.NotNull(DigitalFilterDescriptionList.GetNoneFilter(visualization));
      // Distinct keeps the order of first appearance, so this also checks the order of the types
      // in the file.
      Assert.Equal(new[] { FilterType.None, FilterType.Highpass, FilterType.Lowpass, FilterType.Notch }, visualization.Select(x => x.Type).Distinct().ToArray());
      Assert.Equal(new[] { FilterType.None, FilterType.Bandpass }, preprocessing.Select(x => x.Type).Distinct().ToArray());
      var notch = visualization.First(x => x.Type == FilterType.Notch);
      Assert.Equal("48 - 52 Hz", DigitalFilterDescription.ToShortString(notch));
      // The shipped notch must also be stable at a 256 Hz sampling rate.
      Assert.True(new DigitalFilter(notch, 1, 256).IsStable);
    }

    [Fact]
    public void MalformedDescriptionLineIsRejected()
    {
      string file = Path.GetTempFileName();
      File.WriteAllText(file, "# comment\nLowpass; Butterworth; 4; 30\n");
      Assert.Throws<FormatException>(() => DigitalFilterDescriptionList.FromFile(file));
      File.Delete(file);
    }

    [Fact]
    public void DescriptionSurvivesXmlSerialization()
    {
      var serializer = new XmlSerializer(typeof(DigitalFilterDescription));
      var writer = new StringWriter();
      // A bandpass of 0.5 to 30 Hz with order 4 must keep both cutoffs and the order.
      serializer.Serialize(writer, Describe(FilterType.Bandpass, 0.5, 30));
      var read = (DigitalFilterDescription)serializer.Deserialize(new StringReader(writer.ToString()));
      Assert.Equal("0.5 - 30 Hz", DigitalFilterDescription.ToShortString(read));
      Assert.Equal(4, read.Order);
    }
  }
}
