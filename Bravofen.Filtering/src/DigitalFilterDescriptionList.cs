using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Bravofen.Filtering
{
    /// <summary>
    /// A list of filter descriptions read from a text file. Each line holds one description as
    /// "type; characteristic; order; lower cutoff [Hz]; upper cutoff [Hz]", e.g. "Lowpass; Butterworth; 4; 0; 30".
    /// Empty lines and lines starting with '#' are skipped.
    /// </summary>
    public class DigitalFilterDescriptionList
    {
        private readonly List<DigitalFilterDescription> _filterDescriptions = new List<DigitalFilterDescription>();

        public IEnumerable<DigitalFilterDescription> FilterDescriptions { get { return _filterDescriptions; } }

        public static DigitalFilterDescriptionList FromFile(string fileName)
        {
            var list = new DigitalFilterDescriptionList();
            string[] lines = File.ReadAllLines(fileName);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] fields = line.Split(';').Select(x => x.Trim()).ToArray();
                if (fields.Length != 5)
                    throw new FormatException(string.Format("Line {0}: expected 5 fields separated by ';', found {1}.", i + 1, fields.Length));
                list._filterDescriptions.Add(new DigitalFilterDescription
                {
                    Type = (FilterType)Enum.Parse(typeof(FilterType), fields[0], true),
                    Characteristic = (FilterCharacteristic)Enum.Parse(typeof(FilterCharacteristic), fields[1], true),
                    Order = int.Parse(fields[2], CultureInfo.InvariantCulture),
                    LowerCutoffFrequency = double.Parse(fields[3], CultureInfo.InvariantCulture),
                    UpperCutoffFrequency = double.Parse(fields[4], CultureInfo.InvariantCulture)
                });
            }
            return list;
        }

        /// <summary>
        /// Gets the entry that selects no filter, or null if the list has none.
        /// </summary>
        public static DigitalFilterDescription GetNoneFilter(IList<DigitalFilterDescription> filterDescriptions)
        {
            return filterDescriptions.FirstOrDefault(x => x.Type == FilterType.None);
        }
    }
}
