using System;
using System.Collections.Generic;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Averages frames (channels x samples) sample by sample and keeps their mean and sample variance.
    /// With framesToAverage 0 all frames since the last reset are averaged, otherwise the last framesToAverage.
    /// </summary>
    public class FrameAverager
    {
        private readonly uint _framesToAverage;
        private readonly Queue<float[,]> _frames = new Queue<float[,]>();
        private readonly double[,] _sum;
        private readonly double[,] _sumOfSquares;
        private readonly float[,] _mean;
        private readonly float[,] _variance;
        private long _averagedFrames;

        public FrameAverager(int channelCount, uint frameLength, uint framesToAverage)
        {
            _framesToAverage = framesToAverage;
            _sum = new double[channelCount, frameLength];
            _sumOfSquares = new double[channelCount, frameLength];
            _mean = new float[channelCount, frameLength];
            _variance = new float[channelCount, frameLength];
        }

        public int ChannelCount { get { return _mean.GetLength(0); } }

        public uint FrameLength { get { return (uint)_mean.GetLength(1); } }

        public long AveragedFrames { get { return _averagedFrames; } }

        public float[,] Mean { get { return _mean; } }

        /// <summary>
        /// Gets the sample variance (divisor n - 1); 0 while fewer than two frames are averaged.
        /// </summary>
        public float[,] Variance { get { return _variance; } }

        /// <summary>
        /// Adds a frame (float[,]) to the average and returns the updated Mean.
        /// </summary>
        public object Execute(object frame)
        {
            var data = (float[,])frame;
            if (_framesToAverage > 0)
            {
                // The oldest frame leaves the window once it is full.
                _frames.Enqueue((float[,])data.Clone());
                if (_frames.Count > _framesToAverage)
                    Accumulate(_frames.Dequeue(), -1);
            }
            Accumulate(data, 1);

            long n = _averagedFrames;
            for (int ch = 0; ch < _mean.GetLength(0); ch++)
                for (int i = 0; i < _mean.GetLength(1); i++)
                {
                    _mean[ch, i] = (float)(_sum[ch, i] / n);
                    // Rounding can leave a tiny negative value where all frames are equal.
                    _variance[ch, i] = n > 1 ? (float)Math.Max(0, (_sumOfSquares[ch, i] - _sum[ch, i] * _sum[ch, i] / n) / (n - 1)) : 0f;
                }
            return _mean;
        }

        public void Reset()
        {
            _frames.Clear();
            Array.Clear(_sum, 0, _sum.Length);
            Array.Clear(_sumOfSquares, 0, _sumOfSquares.Length);
            Array.Clear(_mean, 0, _mean.Length);
            Array.Clear(_variance, 0, _variance.Length);
            _averagedFrames = 0;
        }

        private void Accumulate(float[,] frame, int sign)
        {
            for (int ch = 0; ch < _sum.GetLength(0); ch++)
                for (int i = 0; i < _sum.GetLength(1); i++)
                {
                    double x = frame[ch, i];
                    _sum[ch, i] += sign * x;
                    _sumOfSquares[ch, i] += sign * x * x;
                }
            _averagedFrames += sign;
        }
    }
}
