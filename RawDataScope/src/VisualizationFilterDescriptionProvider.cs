/*
 * Loads digital filter descriptions from a file and sorts them into lowpass, highpass and notch
 * lists. Each list also takes every entry of type None, so those entries appear in all three
 * lists. Until a file is loaded, all three lists are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravofen.Filtering;

namespace RawDataScope
{
	internal class VisualizationFilterDescriptionProvider
	{
		public IList<DigitalFilterDescription> LowpassFilters { get { return _lowpassFilters; } }
		public IList<DigitalFilterDescription> HighpassFilters { get { return _highpassFilters; } }
		public IList<DigitalFilterDescription> NotchFilters { get { return _notchFilters; } }

		private IList<DigitalFilterDescription> _lowpassFilters;
		private IList<DigitalFilterDescription> _highpassFilters;
		private IList<DigitalFilterDescription> _notchFilters;

		public VisualizationFilterDescriptionProvider()
		{
			_lowpassFilters = new List<DigitalFilterDescription>();
			_highpassFilters = new List<DigitalFilterDescription>();
			_notchFilters = new List<DigitalFilterDescription>();
		}

		public void LoadFilterDescriptionsFromFile(string filename)
		{
			var digitalFilterDescriptionList = DigitalFilterDescriptionList.FromFile(filename);

			// Each load replaces the three lists with new ones instead of changing the old ones,
			// so a caller still holding a list from an earlier getter keeps the old contents.
			_lowpassFilters = digitalFilterDescriptionList.FilterDescriptions.Where(x => x.Type == FilterType.None || x.Type == FilterType.Lowpass).ToList();
			_highpassFilters = digitalFilterDescriptionList.FilterDescriptions.Where(x => x.Type == FilterType.None || x.Type == FilterType.Highpass).ToList();
			_notchFilters = digitalFilterDescriptionList.FilterDescriptions.Where(x => x.Type == FilterType.None || x.Type == FilterType.Notch).ToList();
		}
	}
}
