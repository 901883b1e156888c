using System.Linq;
using System.Threading;

namespace Bravofen.Filtering.Generic
{
    /// <summary>
    /// Definition of a generic object which filters streaming data from an input and converts it to an output
    /// </summary>
    public interface IFilter<TIn, TOut> : IFilter
    {
        /// <summary>
        /// Converts input to output using the filtering object
        /// </summary>
        new TOut Execute(TIn input);

        /// <summary>
        /// Converts input to output using the filtering object 
        /// </summary>
        new TOut Execute(TIn input, CancellationToken cancellationToken);

        /// <summary>
        /// Sets a pre allocated output buffer to avoid memory allocation
        /// </summary>
        /// <param name="output">The pre allocated memory</param>
        void SetPreAllocatedOutputBuffer(TOut output);
    }
}
