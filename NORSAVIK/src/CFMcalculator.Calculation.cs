using System;
using System.Collections.Generic;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace NORSAVIK
{
    /// <summary>
    /// The CFM calculation: the signal is filtered in blocks of NFFT = 2 x sampling rate samples
    /// (0.5 Hz per bin) with the gain of initFilter, limited to the band from the lowest to the
    /// highest frequency, and rectified. Each epoch of rectified values gives its lower and upper
    /// margin, the value the percentile lies from either end.
    /// </summary>
    internal unsafe partial class CFMcalculator
    {
        // samples not filtered yet, fewer than NFFT
        private readonly List<double> m_Input = new List<double>();

        public CFMcalculator()
        {
            classifier = new List<_CFM_PATTERN>();
        }

        /// <summary>
        /// Starts anew for sampling rate fs [Hz] and the band from fu to fo [Hz].
        /// </summary>
        public bool init(int fs, double fu, double fo)
        {
            FreeVariables();
            m_fs = fs;
            NFFT = 2 * fs;
            fftInOut = new Complex[NFFT];
            initFilter(fs, fu, fo);
            for (int bin = 0; bin <= fs; bin++)
            {
                double frequency = bin * (double)fs / NFFT;
                if (frequency < fu || frequency > fo)
                {
                    gFilter[bin] = 0;
                    gFilter[(NFFT - bin) % NFFT] = 0;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds samples; for each epoch of epochSamples rectified values that is complete, its
        /// lower and upper margin are appended to result. Returns the number of epochs completed.
        /// </summary>
        public int calculate(List<double> samples, int epochSamples, List<double> result)
        {
            m_Input.AddRange(samples);
            while (m_Input.Count >= NFFT)
            {
                for (int n = 0; n < NFFT; n++)
                    fftInOut[n] = new Complex(m_Input[n], 0);
                m_Input.RemoveRange(0, NFFT);
                Fourier.Forward(fftInOut, FourierOptions.Matlab);
                for (int n = 0; n < NFFT; n++)
                    fftInOut[n] *= gFilter[n];
                Fourier.Inverse(fftInOut, FourierOptions.Matlab);
                for (int n = 0; n < NFFT; n++)
                    y.Add(Math.Abs(fftInOut[n].Real));
            }

            int epochs = 0;
            while (y.Count >= epochSamples)
            {
                calculate_percentile(y.GetRange(0, epochSamples), lResult);
                y.RemoveRange(0, epochSamples);
                result.AddRange(lResult);
                dLastValue = lResult[1];
                epochs++;
            }
            return epochs;
        }

        /// <summary>
        /// The colour map index of the first visible pattern whose four levels the margins
        /// meet, or -1.
        /// </summary>
        public int classify(double lower, double upper)
        {
            foreach (_CFM_PATTERN pattern in classifier)
            {
                if (pattern.Visible
                    && Meets(lower, pattern.LowerLevelFromOperator, pattern.LowerLevelFrom)
                    && Meets(lower, pattern.LowerLevelToOperator, pattern.LowerLevelTo)
                    && Meets(upper, pattern.UpperLevelFromOperator, pattern.UpperLevelFrom)
                    && Meets(upper, pattern.UpperLevelToOperator, pattern.UpperLevelTo))
                {
                    return pattern.ColormapIndex;
                }
            }
            return -1;
        }

        private static bool Meets(double value, string levelOperator, double level)
        {
            switch (levelOperator)
            {
                case "<": return value < level;
                case "<=": return value <= level;
                case ">": return value > level;
                case ">=": return value >= level;
                case "=": return value == level;
                default: return false;
            }
        }

        private void FreeVariables()
        {
            fftInOut = null;
            m_Input.Clear();
            y.Clear();
            lResult.Clear();
            gFilter.Clear();
        }
    }
}
