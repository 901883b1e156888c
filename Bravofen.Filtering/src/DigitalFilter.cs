namespace Bravofen.Filtering
{
  using Bravofen.Filtering.Generic;
  using System;
  using System.Runtime.ExceptionServices;
  using System.Runtime.InteropServices;
  using System.Threading;

  /// <summary>
  /// Represents a filter applied to time series data. Filtering may be performed in real-time, or off-line.
  /// </summary>
  public partial class DigitalFilter : FilterBase<float[,], float[,]>, IDisposable
  {
    private unsafe Native.NativeBlock128* _instance;
    private bool _isStable;
    private TimeSpan _settlingTime;
    private float[,] _output;
    private long _delimitedInputSampleOffset;
    private long _delimitedInputSampleCount;
    private unsafe bool* _cancellationPending;
    private object _syncRoot;

    /// <summary>
    /// Indicates whether the filter has converged.
    /// </summary>
    public bool IsStable
    {
      // Marshals the bool as a single byte.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return _isStable; }
    }

    /// <summary>
    /// Represents a settling decay.
    /// </summary>
    public static int SettlingDecay = -100;

    /// <summary>
    /// Gets the period of time required for convergence.
    /// </summary>
    public TimeSpan SettlingTime
    {
      get
      {
        // The settling time is only meaningful once the filter has converged.
        if (!_isStable)
          throw new InvalidOperationException("The filter is not stable.");
        return _settlingTime;
      }
    }

    #region Process

    /// <summary>
    /// Resets the filter.
    /// </summary>
    public override unsafe void Reset()
    {
      Monitor.Enter(_syncRoot);
      // The finally releases the lock even if the native reset throws.
      try { Native.NativeMethods.ResetFilter(_instance); }
      finally { Monitor.Exit(_syncRoot); }
    }
    /// <summary>
    /// Sets a pre-allocated buffer to which the filtered signal is written.
    /// </summary>
    /// <param name="output">The output buffer.</param>
    public override void SetPreAllocatedOutputBuffer(float[,] output)
    {
      Monitor.Enter(_syncRoot);
      _output = output;
      Monitor.Exit(_syncRoot);
    }
    /// <summary>
    /// Gets the progress percentage of the filter operation
    /// </summary>
    /// <returns>Returns a double value representing the filter progress in percent</returns>
    public override unsafe double GetFilterProgressPercentage()
    {
      return Native.NativeMethods.GetFilterProgressPercentage(_instance);
    }

    /// <summary>
    /// Initialize the filter.
    /// </summary>
    public void Initialize(float[,] initialSample, long sampleOffset)
    {
      // Copy the initial sample into a single dimensional array.
      float[] initialSampleData = new float[initialSample.GetLength(0)];
      for (int i = 0; i < initialSampleData.Length; i++)
        initialSampleData[i] = initialSample[i, (int)sampleOffset];
      Initialize(initialSampleData);
    }

    /// <summary>
    /// Delimits the range of samples from the input data to filter.
    /// </summary>
    /// <param name="sampleOffset">The first sample of the input data to filter.</param>
    /// <param name="sampleCount">The total number of samples to process.</param>
    /// <remarks>
    /// If the <paramref name="sampleCount"/> argument is set to -1, than all available samples after (and including)
    /// <paramref name="sampleOffset"/> are processed.
    /// </remarks>
    public void DelimitInputRange(long sampleOffset, long sampleCount)
    {
      if (sampleOffset < 0)
        throw new ArgumentOutOfRangeException("sampleOffset", sampleOffset, "Parameter was less than zero.");
      // -1 is the only negative count accepted and means "all remaining samples"; zero is allowed.
      if (sampleCount < -1)
        throw new ArgumentOutOfRangeException("sampleCount", sampleCount, "Parameter was less than -1.");
      // Offset and count are written under the same lock so code holding _syncRoot sees them as a
      // pair.
      Monitor.Enter(_syncRoot);
      _delimitedInputSampleOffset = sampleOffset;
      _delimitedInputSampleCount = sampleCount;
      Monitor.Exit(_syncRoot);
    }

    /// <summary>
    /// Cancels the filtering operation.
    /// </summary>
    protected unsafe void CancelProcess()
    {
      // Copy the field to a local so the null check and the write use the same pointer, even if
      // the field changes on another thread meanwhile.
      bool* pendingPtr = _cancellationPending;
      if (pendingPtr != null)
        *pendingPtr = true;
    }

    #endregion

    #region Dispose

    private void Dispose_Managed() { DestroyFilter(); }

    /// <summary>
    /// Releases the unmanaged resources used by the object and, optionally, releases the managed resources.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      Dispose_Managed();
    }

    /// <summary>
    /// Releases all the unmanaged resources used by this instance.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
  }
}
