using System.Threading;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Subtracts from each channel of a frame its mean over the baseline samples [start, start + length),
    /// e.g. the samples before the trigger.
    /// </summary>
    public class BaselineCorrection : FilterBase<float[,], float[,]>
    {
        private readonly uint _start;
        private readonly uint _length;
        private float[,] _output;

        public BaselineCorrection(uint start, uint length)
        {
            _start = start;
            _length = length;
        }

        public override void SetPreAllocatedOutputBuffer(float[,] output) { _output = output; }

        public override float[,] Execute(float[,] input, CancellationToken cancellationToken)
        {
            if (_output == null)
                _output = new float[input.GetLength(0), input.GetLength(1)];
            for (int ch = 0; ch < input.GetLength(0); ch++)
            {
                double sum = 0;
                for (long i = _start; i < _start + _length; i++)
                    sum += input[ch, i];
                // An empty baseline leaves the frame as it is.
                float baseline = _length > 0 ? (float)(sum / _length) : 0f;
                for (int i = 0; i < input.GetLength(1); i++)
                    _output[ch, i] = input[ch, i] - baseline;
            }
            return _output;
        }
    }
}
