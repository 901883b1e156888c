using System;
using System.Collections.Generic;
using System.Threading;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Copies input channels (rows) into output channels as ChannelRouting maps them (input -> output);
    /// the other output rows keep their values. The output buffer must be set beforehand.
    /// </summary>
    public class ChannelRouter<T> : FilterBase<T[,], T[,]>
    {
        private T[,] _output;

        public IDictionary<int, int> ChannelRouting { get; set; }

        public override void SetPreAllocatedOutputBuffer(T[,] output) { _output = output; }

        public override T[,] Execute(T[,] input, CancellationToken cancellationToken)
        {
            int length = input.GetLength(1);
            foreach (KeyValuePair<int, int> route in ChannelRouting)
                Array.Copy(input, route.Key * length, _output, route.Value * length, length);
            return _output;
        }
    }
}
