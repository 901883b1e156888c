namespace Bravofen.GScope.Common.SampledScope
{
    /// <summary>
    ///     Serves as an entity representation of several of a channels markers.
    /// </summary>
    public struct Marker
    {
        /// <summary>
        ///     The marker index.
        /// </summary>
        public uint MarkerIndex;

        /// <summary>
        ///     The relative sample index inside the containing frame.
        /// </summary>
        public uint RelativeSampleIndexInFrame;

        /// <summary>
        ///     The marker value.
        /// </summary>
        public int Value;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Marker"/> structure using the specified 
        ///     <paramref name="markerIndex"/>, <paramref name="relativeSampleIndexInFrame"/> and 
        ///     <paramref name="value"/>.
        /// </summary>
        /// <param name="markerIndex">The index of the marker.</param>
        /// <param name="relativeSampleIndexInFrame">The relative sample index in frame of the marker sample.</param>
        /// <param name="value">The value of the marker.</param>
        public Marker(uint markerIndex, uint relativeSampleIndexInFrame, int value)
        {
            // The fields are public and mutable, and this struct is copied by value, so changing a
            // copy does not change the original.
            this.MarkerIndex = markerIndex;
            this.RelativeSampleIndexInFrame = relativeSampleIndexInFrame;
            this.Value = value;
        }
    }
}
