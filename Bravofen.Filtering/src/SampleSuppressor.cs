using System;
using System.Threading;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Overwrites the samples [startIndex, startIndex + count) of every channel with SuppressSamplesValue,
    /// e.g. the stretch right after the trigger that is not to be shown.
    /// </summary>
    public class SampleSuppressor<T> : FilterBase<T[,], T[,]>
    {
        private readonly uint _startIndex;
        private readonly uint _count;
        private T[,] _output;

        public SampleSuppressor(uint startIndex, uint count)
        {
            _startIndex = startIndex;
            _count = count;
        }

        public T SuppressSamplesValue { get; set; }

        public override void SetPreAllocatedOutputBuffer(T[,] output) { _output = output; }

        public override T[,] Execute(T[,] input, CancellationToken cancellationToken)
        {
            if (_output == null)
                _output = new T[input.GetLength(0), input.GetLength(1)];
            if (!ReferenceEquals(_output, input))
                Array.Copy(input, _output, input.Length);
            // The stretch may reach past the end of the frame when its length was rounded up.
            long end = Math.Min((long)_startIndex + _count, _output.GetLongLength(1));
            for (int ch = 0; ch < _output.GetLength(0); ch++)
                for (long i = _startIndex; i < end; i++)
                    _output[ch, i] = SuppressSamplesValue;
            return _output;
        }
    }
}
