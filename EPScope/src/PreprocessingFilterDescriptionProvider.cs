using System.Collections.Generic;
using System.Linq;
using Bravofen.Filtering;

namespace EPScope
{
    /// <summary>
    /// Provides the filters for the signal preprocessing.
    /// </summary>
    internal class PreprocessingFilterDescriptionProvider
    {
        #region Public Fields
        private IList<DigitalFilterDescription> _bandpassFilters;
        /// <summary>
        /// Holds all Band Pass filters
        /// </summary>
        public IList<DigitalFilterDescription> BandpassFilters
        {
            get
            {
                return _bandpassFilters;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes a new object of the <see cref="PreprocessingFilterDescriptionProvider"/> class.
        /// </summary>
        public PreprocessingFilterDescriptionProvider()
        {
            _bandpassFilters = new List<DigitalFilterDescription>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the filter descriptions contained in the specified file.
        /// </summary>
        /// <param name="filename">The filename of the file containing the filter descriptions.</param>
        public void LoadFilterDescriptionsFromFile(string filename)
        {
            // Replaces the previous list as a whole, so filters from an earlier file never carry
            // over.
            DigitalFilterDescriptionList digitalFilterDescriptionList = DigitalFilterDescriptionList.FromFile(filename);

            // Keeps every description whose type is not Notch, so the provider exposes all
            // non-notch filters from the file. The BandPass test adds nothing beyond that.
            _bandpassFilters = digitalFilterDescriptionList.FilterDescriptions.Where(x => (x.Type != FilterType.Notch) || (x.Type == FilterType.Bandpass)).ToList();
        }
        #endregion
    }
}
