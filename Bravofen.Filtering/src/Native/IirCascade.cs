using NWaves.Filters.Base;

namespace Bravofen.Filtering.Native
{
    /// <summary>
    /// Runs a filter as a cascade of second-order sections (transposed direct form II) in double precision,
    /// with one state per channel.
    /// </summary>
    internal sealed class IirCascade
    {
        private readonly double[][] _b;
        private readonly double[][] _a;
        // [channel, section * 2 + 0/1]
        private readonly double[,] _z;
        private volatile float _progress;

        public IirCascade(TransferFunction[] sections, int channelCount)
        {
            _b = new double[sections.Length][];
            _a = new double[sections.Length][];
            for (int s = 0; s < sections.Length; s++)
            {
                // First-order sections come with fewer coefficients; pad them to three.
                _b[s] = new double[3];
                _a[s] = new double[3];
                sections[s].Numerator.CopyTo(_b[s], 0);
                sections[s].Denominator.CopyTo(_a[s], 0);
            }
            _z = new double[channelCount, sections.Length * 2];
        }

        public double Progress { get { return _progress; } }

        public void Reset()
        {
            System.Array.Clear(_z, 0, _z.Length);
            _progress = 0;
        }

        /// <summary>
        /// Sets each channel's state as if its sample had been applied forever (steady state), so a signal
        /// starting at that level causes no transient.
        /// </summary>
        public void Initialize(float[] sample)
        {
            for (int ch = 0; ch < sample.Length; ch++)
            {
                double x = sample[ch];
                for (int s = 0; s < _b.Length; s++)
                {
                    double[] b = _b[s], a = _a[s];
                    double y = x * (b[0] + b[1] + b[2]) / (a[0] + a[1] + a[2]);
                    _z[ch, s * 2 + 1] = b[2] * x - a[2] * y;
                    _z[ch, s * 2] = b[1] * x - a[1] * y + _z[ch, s * 2 + 1];
                    x = y;
                }
            }
        }

        /// <summary>
        /// Filters the samples from sampleOffset on (sampleCount -1: all remaining) into output, sample by
        /// sample across the channels, until done or cancellationPending is set.
        /// </summary>
        public unsafe void Process(float[,] input, float[,] output, long sampleOffset, long sampleCount, bool* cancellationPending)
        {
            long end = sampleCount < 0 ? input.GetLongLength(1) : sampleOffset + sampleCount;
            _progress = 0;
            for (long n = sampleOffset; n < end && !*cancellationPending; n++)
            {
                for (int ch = 0; ch < _z.GetLength(0); ch++)
                {
                    double x = input[ch, n];
                    for (int s = 0; s < _b.Length; s++)
                    {
                        double[] b = _b[s], a = _a[s];
                        double y = b[0] * x + _z[ch, s * 2];
                        _z[ch, s * 2] = b[1] * x - a[1] * y + _z[ch, s * 2 + 1];
                        _z[ch, s * 2 + 1] = b[2] * x - a[2] * y;
                        x = y;
                    }
                    output[ch, n] = (float)x;
                }
                _progress = (float)(100d * (n - sampleOffset + 1) / (end - sampleOffset));
            }
        }
    }
}
