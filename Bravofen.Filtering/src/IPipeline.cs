using System;
using System.Collections.Generic;
using System.Threading;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Definition of a container which connects multiple filters serially to easily create bigger processing units
    /// </summary>
    public interface IPipeline
    {
        /// <summary>
        /// Gets the number of registered filters
        /// </summary>
        int RegisteredFiltersCount { get; }

        /// <summary>
        /// Converts input to output using the filtering objects of the pipeline
        /// </summary>
        object Execute(object input, CancellationToken cancellationToken);

        /// <summary>
        /// Converts input to output using the filtering objects of the pipeline
        /// </summary>
        object Execute(object input);

        /// <summary>
        /// Registers a new filter to the pipeline
        /// </summary>
        /// <param name="filter">The filter to be added</param>
        /// <returns>A reference to the container</returns>
        IPipeline Register(IFilter filter);

        /// <summary>
        /// Gets the registered filters
        /// </summary>
        IList<IFilter> GetRegisteredFilters();

        /// <summary>
        /// Resets all filter states
        /// </summary>
        void Reset();

        /// <summary>
        /// Clears the filter container
        /// </summary>
        void Clear();

        /// <summary>
        /// Gets the filters progress in case the filter supports progress percentage. Progress is not necessarily connected to time but to the execution flow inside the filter
        ///
        /// The progress percentage is given in reference to the amount of registered filters. E.g. 3RegisteredFiltersCount with the first filter being processed at 50% a value of 16,67% is returned
        /// Once all filters have returned 100% this method returns 0% until a new processing is started
        /// </summary>
        double GetFilterProgressPercentage();
    }
}
