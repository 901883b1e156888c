using System;
using Bravofen.Filtering;
using Xunit;

namespace Tests.Filtering
{
  public class FrameFilterTest
  {
    [Fact]
    public void PipelineRunsFiltersInOrderOfRegistration()
    {
      var frame = new float[,] { { 1, 2, 3 } };
      var suppressor = new SampleSuppressor<float>(0, 1) { SuppressSamplesValue = 100 };
      // Both filters write into the input frame itself.
      suppressor.SetPreAllocatedOutputBuffer(frame);
      var baseline = new BaselineCorrection(0, 1);
      baseline.SetPreAllocatedOutputBuffer(frame);
      IPipeline pipeline = new Pipeline().Register(suppressor).Register(baseline);

      var result = (float[,])pipeline.Execute(frame);

      // The suppressor sets sample 0 to 100, giving {100, 2, 3}. The baseline is then sample 0, so
      // 100 is subtracted, giving {0, -98, -97}.
      Assert.Equal(new float[,] { { 0, -98, -97 } }, result);
      Assert.Equal(2, pipeline.RegisteredFiltersCount);
      Assert.Equal(0, pipeline.GetFilterProgressPercentage());
    }

    [Fact]
    public void AveragerKeepsMeanAndVarianceOfAllFrames()
    {
      // A window of 0 averages every frame. The means are (1+3+5)/3 = 3 and (2+4+6)/3 = 4.
      var averager = new FrameAverager(1, 2, 0);
      averager.Execute(new float[,] { { 1, 2 } });
      averager.Execute(new float[,] { { 3, 4 } });
      var mean = (float[,])averager.Execute(new float[,] { { 5, 6 } });
      Assert.Equal(new float[,] { { 3, 4 } }, mean);
      // Divided by n-1: ((1-3)² + 0 + (5-3)²)/2 = 4.
      Assert.Equal(new float[,] { { 4, 4 } }, averager.Variance);
      Assert.Equal(3, averager.AveragedFrames);
      averager.Reset();
      Assert.Equal(0, averager.AveragedFrames);
    }

    [Fact]
    public void AveragerWithAWindowForgetsTheOldestFrame()
    {
      // A window of two frames drops the 1. The mean of 3 and 7 is 5, and the variance is (4+4)/1
      // = 8.
      var averager = new FrameAverager(1, 1, 2);
      averager.Execute(new float[,] { { 1 } });
      averager.Execute(new float[,] { { 3 } });
      averager.Execute(new float[,] { { 7 } });
      Assert.Equal(5, averager.Mean[0, 0]);
      Assert.Equal(8, averager.Variance[0, 0]);
      Assert.Equal(2, averager.AveragedFrames);
    }

    [Fact]
    public void BaselineCorrectionSubtractsTheBaselineMeanPerChannel()
    {
      var frame = new float[,] { { 1, 3, 10 }, { -2, -2, 0 } };
      var output = new float[2, 3];
      // The baseline is samples 0 and 1. Row 0 has a mean of 2, giving {-1, 1, 8}. Row 1 has a
      // mean of -2, giving {0, 0, 2}.
      var baseline = new BaselineCorrection(0, 2);
      baseline.SetPreAllocatedOutputBuffer(output);
      baseline.Execute(frame);
      Assert.Equal(new float[,] { { -1, 1, 8 }, { 0, 0, 2 } }, output);
      // An empty baseline (no pre-trigger samples) leaves the frame as it is.
      Assert.Equal(frame, new BaselineCorrection(0, 0).Execute(frame));
    }

    [Fact]
    public void SuppressorBlanksTheStretchUpToTheFrameEnd()
    {
      var frame = new float[,] { { 1, 2, 3, 4, 5 } };
      // Blanks indices 3 and 4, since the end index is exclusive. Using a separate output buffer
      // leaves the input frame unchanged.
      var suppressor = new SampleSuppressor<float>(3, 5) { SuppressSamplesValue = float.NaN };
      suppressor.SetPreAllocatedOutputBuffer((object)new float[1, 5]);
      var result = (float[,])suppressor.Execute((object)frame);
      // float.Equals treats NaN as equal to NaN, so the blanked samples can be compared.
      Assert.Equal(new float[,] { { 1, 2, 3, float.NaN, float.NaN } }, result);
      Assert.Equal(4, frame[0, 3]);
    }

    [Fact]
    public void RouterCopiesChannelsToTheirMappedRows()
    {
      var result = new float[3, 2];
      result[1, 0] = 9;
      var router = new ChannelRouter<float>();
      router.SetPreAllocatedOutputBuffer(result);
      // Maps source row to target row: 0 goes to 2 and 1 goes to 0. Target row 1 is unmapped and
      // keeps its 9 and 0.
      router.ChannelRouting = new System.Collections.Generic.Dictionary<int, int> { { 0, 2 }, { 1, 0 } };
      router.Execute((object)new float[,] { { 1, 2 }, { 3, 4 } });
      Assert.Equal(new float[,] { { 3, 4 }, { 9, 0 }, { 1, 2 } }, result);
    }
  }
}
