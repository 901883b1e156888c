/*
 * Turns a list of R-peak sample positions into one heart-rate figure. Configure stores the
 * settings and seeds the last accepted rate from BaseHR. Each Calculate call then converts the
 * gaps between peaks into beats per minute and keeps only values that lie inside the configured
 * absolute limits and within MaxInc/MaxDec percent of the previously kept value. The kept values
 * go to the mean, spread or RMSSD routine named by CalculationMethod. The last kept rate carries
 * into the next Calculate call, so results depend on call order, and 0 signals too few peaks, too
 * few accepted rates or an unrecognised method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MELSANIX
{
    // Description: Branoro calculation
    internal class GHRCalculator : IDisposable
    {
        
        /// <summary>
        /// Read on every Calculate call for Samplerate, the limits and CalculationMethod; set
        /// through Configure.
        /// </summary>
        public _GHRCONFIG m_Configuration; 
        
        // Last valid RR
        public double m_PreviousValidRR; 

        


        public GHRCalculator() : base()
        {
        }
        
        /// <summary>
        /// Needs at least 4 peaks, giving 3 intervals, otherwise returns 0 without touching
        /// m_PreviousValidRR.
        /// </summary>
        public double Calculate(List<long> Rpeaks)
        {
            List<double> rr = new List<double>();
            List<double> rrValid = new List<double>();
            double tmpRR;
            int i;

            if (Rpeaks.Count < 4)
            {
                return 0;
            }
            i = 1;

            if (i < Rpeaks.Count)
            {
                do
                {
                    // Differences in samples between neighbouring peaks; n peaks give n - 1
                    // intervals.
                    rr.Add((double)(Rpeaks[i] - Rpeaks[i - 1]));
                    i = i + 1;
                }
                while (i < Rpeaks.Count);
            }
            i = 0;
            if (i < rr.Count)
            {
                do
                {
                    // A zero gap, from two equal peak positions, is left at 0 rather than divided
                    // by.
                    if (rr[i] != 0)
                    {
                        double samplesPerMinute = m_Configuration.Samplerate * 60d;
                        // Converts samples per beat to beats per minute: at 250 Hz a 200-sample
                        // gap gives 15000 / 200 = 75; from here rr holds rates, not intervals.
                        rr[i] = samplesPerMinute / rr[i];
                    }
                    i = i + 1;
                }
                while (i < rr.Count);
            }
            // Remove the physiologically imposible deviations from the previous valid one
            double previousValue = m_PreviousValidRR;
            // With MaxInc 20 and MaxDec 20 the factors are 1.2 and 0.8, so after an accepted 75
            // the next value must lie strictly between 60 and 90, and also strictly between MinHR
            // and MaxHR.
            var maxIncMulFactor = (m_Configuration.MaxInc + 100d) / 100d;
            var maxDecMulFactor = (100d - m_Configuration.MaxDec) / 100d;
            foreach (var currentValue in rr)
            {
                // Each value is compared with the last accepted one, not the last seen, so a
                // rejected outlier does not move the window; if the baseline is 0, no positive
                // rate can pass the increase bound.
                if (currentValue < maxIncMulFactor * previousValue && currentValue > maxDecMulFactor * previousValue && currentValue < m_Configuration.MaxHR && currentValue > m_Configuration.MinHR)
                {
                    rrValid.Add(currentValue);
                    previousValue = currentValue;
                }

            }
            // If we dont have at least 3 valid samples, discard
            if (rrValid.Count < 3)
            {
                return 0;
            }
            // Stored only when the batch is accepted, so after a rejected batch the next call
            // still compares against the older value.
            m_PreviousValidRR = previousValue;
            // HR
            if (m_Configuration.CalculationMethod == "HR")
            {
                return CalculateMeanHR(rrValid);
            }
            // HRV_STD
            else if (m_Configuration.CalculationMethod == "HRV_STD")
            {
                return CalculateHRV_STD(rrValid);
            }
            // HRV_RMSSD
            else if (m_Configuration.CalculationMethod == "HRV_RMSSD")
            {
                return CalculateHRV_RMSSD(rrValid);
            }

            // CalculationMethod is compared case-sensitively against the three names; any other
            // string yields 0.
            return 0;
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Configure(_GHRCONFIG Configuration)
        {
            m_Configuration = Configuration;
            // Seeds the comparison baseline; left at its default 0, every positive rate would fail
            // the increase bound in Calculate.
            m_PreviousValidRR = m_Configuration.BaseHR;
            return true;
        }
        
        private double CalculateMeanHR(List<double> RR)
        {
            double sum = 0;

            if (RR.Count > 0 && RR != null)
            {
                foreach (var rr in RR)
                {
                    sum = rr + sum;
                }

                // Plain mean of the accepted rates, in beats per minute.
                return sum / RR.Count;
            }
            return 0;
        }
        
        /// <summary>
        /// Population deviation (divided by N, not N - 1), returned as a percentage of the mean:
        /// rates 60 and 80 give mean 70, deviation 10 and a result of 14.29.
        /// </summary>
        private double CalculateHRV_STD(List<double> RR)
        {
            double sum = 0;
            double std = 0;

            if (RR.Count > 0 && RR != null)
            {
                foreach (var rr in RR)
                {
                    sum = rr + sum;
                }
                // Mean RR
                sum = sum / RR.Count;

                foreach (var rr in RR)
                {
                    std = Math.Pow((rr - sum), 2) + std;
                }
                // Standard deviation
                std = Math.Sqrt(std / RR.Count);
                // HRV
                return (std / sum) * 100;
            }
            return 0;
        }
        
        private double CalculateHRV_RMSSD(List<double> RR) // ms
        {
            double sum = 0;

            if (RR.Count != 0 && RR != null)
            {
                int i = 0;
                if (i < RR.Count)
                {
                    do
                    {
                        // Turns each rate back into an interval in milliseconds, so 75 bpm becomes
                        // 800 ms; this rewrites the list passed in.
                        RR[i] = 60000 / RR[i];
                        i = i + 1;
                    }
                    while (i < RR.Count);
                }


                // For 75, 80, 75 bpm the intervals are 800, 750, 800 ms, the squared differences
                // 2500 and 2500, their mean 2500, and the result 50 ms; Calculate passes at least
                // 3 values, so the divisor is at least 2.
                for (int i1 = 1, loopTo = RR.Count - 1; i1 <= loopTo; i1++)
                {
                    sum = Math.Pow(RR[i1] - RR[i1 - 1], 2) + sum;

                }
                // Average
                sum = sum / (RR.Count - 1);
                // Root Mean Square of Successive Differences
                sum = Math.Sqrt(sum);
                return sum;
            }

            return 0;
        }
        
        #region IDisposable Support
        [MethodImpl(MethodImplOptions.NoOptimization)]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // ReleaseResources has an empty body, so disposing only suppresses finalization.
                ReleaseResources();
            }
        }

        [MethodImpl(MethodImplOptions.NoOptimization)]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [MethodImpl(MethodImplOptions.NoOptimization)]
        private void ReleaseResources()
        {
        }
        #endregion
    }
}
