using System.Collections.Generic;
using System.Threading;

namespace Bravofen.Filtering
{
    /// <summary>
    /// Runs the registered filters in the order of registration; each filter gets the output of the one before.
    /// </summary>
    public class Pipeline : IPipeline
    {
        private readonly List<IFilter> _filters = new List<IFilter>();
        // Index of the filter being executed, -1 while no processing runs.
        private volatile int _currentFilter = -1;

        public int RegisteredFiltersCount { get { return _filters.Count; } }

        public object Execute(object input) { return Execute(input, CancellationToken.None); }

        public object Execute(object input, CancellationToken cancellationToken)
        {
            try
            {
                for (_currentFilter = 0; _currentFilter < _filters.Count && !cancellationToken.IsCancellationRequested; _currentFilter++)
                    input = _filters[_currentFilter].Execute(input, cancellationToken);
            }
            finally { _currentFilter = -1; }
            return input;
        }

        public IPipeline Register(IFilter filter)
        {
            _filters.Add(filter);
            return this;
        }

        public IList<IFilter> GetRegisteredFilters() { return new List<IFilter>(_filters); }

        public void Reset()
        {
            foreach (IFilter filter in _filters)
                filter.Reset();
        }

        public void Clear() { _filters.Clear(); }

        public double GetFilterProgressPercentage()
        {
            int current = _currentFilter;
            // The index passes the last filter for a moment when the loop ends.
            if (current < 0 || current >= _filters.Count)
                return 0;
            // The filters done so far count 100% each.
            return (current * 100d + _filters[current].GetFilterProgressPercentage()) / _filters.Count;
        }
    }
}
