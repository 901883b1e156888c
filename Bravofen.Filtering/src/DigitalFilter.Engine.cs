namespace Bravofen.Filtering
{
  using System;
  using System.Linq;
  using System.Numerics;
  using System.Threading;
  using NWaves.Filters.Base;
  using NWaves.Filters.Bessel;
  using NWaves.Filters.Butterworth;
  using NWaves.Filters.Fda;

  // The part of DigitalFilter that designs the filter (NWaves) and runs it (Native.IirCascade).
  public partial class DigitalFilter
  {
    /// <summary>
    /// Creates the filter for the given number of channels at the given sampling rate.
    /// </summary>
    public unsafe DigitalFilter(DigitalFilterDescription description, int channelCount, double samplingRate)
    {
      _syncRoot = new object();
      _delimitedInputSampleCount = -1;

      TransferFunction tf = Design(description, samplingRate);
      // The slowest pole decides stability and how long the response takes to decay by SettlingDecay dB.
      double slowestPole = tf.Poles.Max(p => p.Magnitude);
      _isStable = slowestPole < 1;
      if (_isStable)
        _settlingTime = TimeSpan.FromTicks((long)(TimeSpan.TicksPerSecond * SettlingDecay / (20 * Math.Log10(slowestPole)) / samplingRate));

      _instance = Native.NativeMethods.CreateFilter(new Native.IirCascade(DesignFilter.TfToSos(tf), channelCount));
      _cancellationPending = &_instance->CancellationPending;
    }

    ~DigitalFilter() { Dispose(false); }

    private static TransferFunction Design(DigitalFilterDescription description, double samplingRate)
    {
      Complex[] poles = description.Characteristic == FilterCharacteristic.Bessel
        ? PrototypeBessel.Poles(description.Order) : PrototypeButterworth.Poles(description.Order);
      // NWaves takes frequencies relative to the sampling rate.
      double lower = description.LowerCutoffFrequency / samplingRate;
      double upper = description.UpperCutoffFrequency / samplingRate;
      switch (description.Type)
      {
        case FilterType.Lowpass: return DesignFilter.IirLpTf(upper, poles, null);
        case FilterType.Highpass: return DesignFilter.IirHpTf(lower, poles, null);
        case FilterType.Bandpass: return DesignFilter.IirBpTf(lower, upper, poles, null);
        case FilterType.Notch: return DesignFilter.IirBsTf(lower, upper, poles, null);
        default: throw new ArgumentException("The filter description names no filter type.");
      }
    }

    /// <summary>
    /// Filters the delimited input range (see DelimitInputRange) into the output buffer.
    /// </summary>
    public override unsafe float[,] Execute(float[,] input, CancellationToken cancellationToken)
    {
      lock (_syncRoot)
      {
        if (_output == null)
          _output = new float[input.GetLength(0), input.GetLength(1)];
        *_cancellationPending = false;
        using (cancellationToken.Register(CancelProcess))
          Native.NativeMethods.ProcessFilter(_instance, input, _output, _delimitedInputSampleOffset, _delimitedInputSampleCount);
        return _output;
      }
    }

    /// <summary>
    /// Initialize the filter to the steady state of the given sample (one value per channel).
    /// </summary>
    public unsafe void Initialize(float[] initialSample)
    {
      lock (_syncRoot)
        Native.NativeMethods.InitializeFilter(_instance, initialSample);
    }

    private unsafe void DestroyFilter()
    {
      if (_instance == null)
        return;
      _cancellationPending = null;
      Native.NativeMethods.DestroyFilter(_instance);
      _instance = null;
    }
  }
}
