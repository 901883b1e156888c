using System.Threading;
using Bravofen.Filtering.Generic;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Base of the typed filters. The untyped IFilter members cast and forward to the typed ones, so a filter
    /// can be run from a pipeline or from code that only holds an object.
    /// </summary>
    public abstract class FilterBase<TIn, TOut> : IFilter<TIn, TOut>
    {
        /// <summary>
        /// Resets all internal states of the filter. Filters without state have nothing to reset.
        /// </summary>
        public virtual void Reset() { }

        /// <summary>
        /// Sets a pre allocated output buffer to avoid memory allocation
        /// </summary>
        public abstract void SetPreAllocatedOutputBuffer(TOut output);

        /// <summary>
        /// Gets the filters progress; filters that do not track their progress return 0.
        /// </summary>
        public virtual double GetFilterProgressPercentage() { return 0; }

        /// <summary>
        /// Converts input to output using the filtering object
        /// </summary>
        public virtual TOut Execute(TIn input) { return Execute(input, CancellationToken.None); }

        /// <summary>
        /// Converts input to output using the filtering object
        /// </summary>
        public abstract TOut Execute(TIn input, CancellationToken cancellationToken);

        public object Execute(object input) { return Execute((TIn)input); }

        public object Execute(object input, CancellationToken cancellationToken) { return Execute((TIn)input, cancellationToken); }

        public void SetPreAllocatedOutputBuffer(object output) { SetPreAllocatedOutputBuffer((TOut)output); }
    }
}
