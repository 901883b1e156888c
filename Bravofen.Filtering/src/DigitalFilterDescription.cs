namespace Bravofen.Filtering
{
    /// <summary>
    /// Describes a digital filter: its kind, response shape, order and cutoff frequencies in Hz. A lowpass uses
    /// the upper cutoff, a highpass the lower one, a bandpass passes and a notch stops the band between both.
    /// </summary>
    public class DigitalFilterDescription
    {
        public FilterType Type { get; set; }
        public FilterCharacteristic Characteristic { get; set; }
        public int Order { get; set; }
        public double LowerCutoffFrequency { get; set; }
        public double UpperCutoffFrequency { get; set; }

        /// <summary>
        /// Gets a new description that selects no filter.
        /// </summary>
        public static DigitalFilterDescription NoFilter { get { return new DigitalFilterDescription(); } }

        /// <summary>
        /// Gets the cutoff frequencies as shown in filter selections, e.g. "30 Hz" or "0.5 - 30 Hz".
        /// </summary>
        public static string ToShortString(DigitalFilterDescription description)
        {
            if (description == null || description.Type == FilterType.None)
                return "none";
            if (description.Type == FilterType.Lowpass)
                return string.Format("{0:0.###} Hz", description.UpperCutoffFrequency);
            if (description.Type == FilterType.Highpass)
                return string.Format("{0:0.###} Hz", description.LowerCutoffFrequency);
            return string.Format("{0:0.###} - {1:0.###} Hz", description.LowerCutoffFrequency, description.UpperCutoffFrequency);
        }
    }
}
