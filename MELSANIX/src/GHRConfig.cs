namespace MELSANIX
{
    /// <summary>
    /// Settings of GHRCalculator: the sample rate of the R-peak positions [Hz], the largest rise
    /// and fall [%] of a beat's rate against the last accepted one, the accepted rate range and
    /// the starting reference rate [bpm], and the result: "HR", "HRV_STD" or "HRV_RMSSD".
    /// </summary>
    internal struct _GHRCONFIG
    {
        public double Samplerate;
        public double MaxInc;
        public double MaxDec;
        public double MaxHR;
        public double MinHR;
        public double BaseHR;
        public string CalculationMethod;
    }
}
