/*
 * Wraps a notch filter that FidLib builds in native memory. The constructor designs the filter,
 * creates a run object for it, and creates a buffer that holds the filter's history. Process
 * pushes one channel's samples through that buffer, so state carries from block to block until
 * Reset swaps in a fresh buffer. Dispose frees the buffer, the run and the filter, and it checks
 * the buffer pointer so that a second call frees nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace GMobiLabPlus
{
  public class NotchFilter : IDisposable
  {
    private unsafe void* m_FilterRun;
    private unsafe void* m_FilterBuffer;
    private unsafe FidFilter* m_Filter;
    private int m_Frequency;
    private double[] m_OutValues;

    /// <summary>
    /// A notch at frequency (Hz) for samples taken at sampleRate (Hz), starting at rest.
    /// </summary>
    public unsafe NotchFilter(int frequency, double sampleRate)
    {
      this.m_Frequency = frequency;
      // The order matters: the run is made from the designed filter and the buffer from the run,
      // and DoDispose frees them in reverse order.
      this.m_Filter = FidLib.fid_design_notch(sampleRate, frequency);
      this.m_FilterRun = FidLib.fid_run_new(this.m_Filter);
      this.m_FilterBuffer = FidLib.fid_run_newbuf(this.m_FilterRun);
    }

    /// <summary>
    /// Filters the first count samples of one channel in place, going on from the last block.
    /// </summary>
    public unsafe void Process(float[,] samples, int channel, int count)
    {
      // Each sample is widened to double for the step and narrowed back to float. The count must
      // not exceed the array's second dimension, and a count of zero leaves the samples untouched.
      for (int i = 0; i < count; i++)
        samples[channel, i] = (float)FidLib.fid_run_step(this.m_FilterBuffer, samples[channel, i]);
    }

    public unsafe void Reset()
    {
      // Freeing the old buffer and making a new one from the same run drops the history but keeps
      // the designed filter.
      FidLib.fid_run_freebuf(this.m_FilterBuffer);
      this.m_FilterBuffer = FidLib.fid_run_newbuf(this.m_FilterRun);
    }

    private void DisposeManaged()
    {
      this.DoDispose(true);
    }

    private void DisposeUnmanaged()
    {
      this.DoDispose(false);
    }

    protected virtual unsafe void DoDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        GC.SuppressFinalize((object) this);
      void* filterBuffer = this.m_FilterBuffer;
      if (filterBuffer != null)
      {
        FidLib.fid_run_freebuf(filterBuffer);
        void* filterRun = this.m_FilterRun;
        if (filterRun != null)
          FidLib.fid_run_free(filterRun);
        FidFilter* filter = this.m_Filter;
        if (filter != null)
          FidLib.free(filter);
        // Only the buffer pointer is cleared. The run and the filter are freed only inside this
        // block, so a repeated call skips them too.
        this.m_FilterBuffer = null;
      }
      // FidLib.cp is set to null on every call, whether or not anything was freed.
      FidLib.cp = null;
    }

    [HandleProcessCorruptedStateExceptions]
    protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // True comes from Dispose() and goes through DoDispose(true). False goes through
      // DoDispose(false), which frees the same native memory but skips SuppressFinalize.
      if (disposing)
      {
        this.DisposeManaged();
      }
      else
      {
        this.DisposeUnmanaged();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
