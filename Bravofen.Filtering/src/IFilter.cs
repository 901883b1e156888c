using System;
using System.Linq;
using System.Threading;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Definition of a generic object which filters streaming data from an input and converts it to an output
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// Converts input to output using the filtering object
        /// </summary>
        object Execute(object input, CancellationToken cancellationToken);

        /// <summary>
        /// Converts input to output using the filtering object
        /// </summary>        
        object Execute(object input);

        /// <summary>
        /// Resets all internal states of the filter 
        /// </summary>
        void Reset();

        /// <summary>
        /// Sets a pre allocated output buffer to avoid memory allocation
        /// </summary>
        /// <param name="output">The pre allocated memory</param>
        void SetPreAllocatedOutputBuffer(object output);

        /// <summary>
        /// Gets the filters progress in case the filter supports progress percentage. Progress is not necessarily connected to time but to the execution flow inside the filter
        /// </summary>
        double GetFilterProgressPercentage();
    }
}
