using System;
using System.Runtime.InteropServices;

namespace GMobiLabPlus
{
  /// <summary>
  /// A designed filter: one second-order section, coefficients normalized so that a0 is 1.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct FidFilter
  {
    public double B0;
    public double B1;
    public double B2;
    public double A1;
    public double A2;
  }

  /// <summary>
  /// The running state of one filter: the run it belongs to and the last two inputs and outputs.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal unsafe struct FidRunBuffer
  {
    public FidFilter* Run;
    public double X1;
    public double X2;
    public double Y1;
    public double Y2;
  }

  /// <summary>
  /// The filter functions NotchFilter uses, in managed code: a filter is designed into unmanaged
  /// memory, compiled into a run (its own copy of the coefficients), and stepped through a buffer
  /// that holds the running state. Each piece is freed by its own function.
  /// </summary>
  internal static unsafe class FidLib
  {
    /// <summary>
    /// Quality of the notch: its width between the -3 dB points is the notch frequency over Q.
    /// </summary>
    private const double NotchQuality = 10.0;

    /// <summary>
    /// The run fid_run_new made last; NotchFilter clears it once it has freed its own.
    /// </summary>
    internal static void* cp;

    /// <summary>
    /// A notch (band stop resonator) at frequency for samples taken at rate, both in Hz: a zero
    /// pair on the unit circle at the notch frequency, poles just inside it.
    /// </summary>
    internal static FidFilter* fid_design_notch(double rate, double frequency)
    {
      double w0 = 2.0 * Math.PI * frequency / rate;
      double alpha = Math.Sin(w0) / (2.0 * NotchQuality);
      double a0 = 1.0 + alpha;
      FidFilter* filter = (FidFilter*)Marshal.AllocHGlobal(sizeof(FidFilter));
      filter->B0 = 1.0 / a0;
      filter->B1 = -2.0 * Math.Cos(w0) / a0;
      filter->B2 = 1.0 / a0;
      filter->A1 = -2.0 * Math.Cos(w0) / a0;
      filter->A2 = (1.0 - alpha) / a0;
      return filter;
    }

    internal static void* fid_run_new(FidFilter* filter)
    {
      FidFilter* run = (FidFilter*)Marshal.AllocHGlobal(sizeof(FidFilter));
      *run = *filter;
      cp = run;
      return run;
    }

    /// <summary>
    /// A buffer for the run, at rest (all past values zero).
    /// </summary>
    internal static void* fid_run_newbuf(void* run)
    {
      FidRunBuffer* buffer = (FidRunBuffer*)Marshal.AllocHGlobal(sizeof(FidRunBuffer));
      *buffer = new FidRunBuffer { Run = (FidFilter*)run };
      return buffer;
    }

    /// <summary>
    /// Filters one value and moves the buffer's state on by one sample.
    /// </summary>
    internal static double fid_run_step(void* buffer, double value)
    {
      FidRunBuffer* state = (FidRunBuffer*)buffer;
      FidFilter* run = state->Run;
      double result = run->B0 * value + run->B1 * state->X1 + run->B2 * state->X2 - run->A1 * state->Y1 - run->A2 * state->Y2;
      state->X2 = state->X1;
      state->X1 = value;
      state->Y2 = state->Y1;
      state->Y1 = result;
      return result;
    }

    internal static void fid_run_freebuf(void* buffer)
    {
      Marshal.FreeHGlobal((IntPtr)buffer);
    }

    internal static void fid_run_free(void* run)
    {
      Marshal.FreeHGlobal((IntPtr)run);
    }

    internal static void free(FidFilter* filter)
    {
      Marshal.FreeHGlobal((IntPtr)filter);
    }
  }
}
