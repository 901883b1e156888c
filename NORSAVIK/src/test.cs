/*
 * Defines a pattern record of lower and upper level ranges, each bound paired with an operator
 * string, plus a colormap index and a visibility flag. It also defines a disposable calculator
 * that keeps a list of such patterns, returns a symmetric pair of percentile values from a list,
 * and builds a band-pass gain curve in gFilter. initFilter fills gFilter with 2*fs entries laid
 * out as a mirrored spectrum. Both Dispose paths route cleanup through FreeVariables.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NORSAVIK
{
    /// <summary>
    /// A new instance starts with all levels at 0.0, colormap index 0 and Visible false, while the
    /// name and operator strings start as null.
    /// </summary>
    public class _CFM_PATTERN
    {
        private String _PatternName;
        private double _LowerLevelFrom = 0.0;
        private String _LowerLevelFromOperator;
        private double _LowerLevelTo = 0.0;
        private String _LowerLevelToOperator;
        private double _UpperLevelFrom = 0.0;
        private String _UpperLevelFromOperator;
        private double _UpperLevelTo = 0.0;
        private String _UpperLevelToOperator;

        private int _ColormapIndex = 0;
        private bool _Visible = false;

        public String PatternName
        {
            get { return _PatternName; }
            set { _PatternName = value; }
        }

        public double LowerLevelFrom
        {
            get { return _LowerLevelFrom; }
            set { _LowerLevelFrom = value; }
        }

        public String LowerLevelFromOperator
        {
            get { return _LowerLevelFromOperator; }
            set { _LowerLevelFromOperator = value; }
        }

        public double LowerLevelTo
        {
            get { return _LowerLevelTo; }
            set { _LowerLevelTo = value; }
        }

        public String LowerLevelToOperator
        {
            get { return _LowerLevelToOperator; }
            set { _LowerLevelToOperator = value; }
        }


        public double UpperLevelFrom
        {
            get { return _UpperLevelFrom; }
            set { _UpperLevelFrom = value; }
        }

        public String UpperLevelFromOperator
        {
            get { return _UpperLevelFromOperator; }
            set { _UpperLevelFromOperator = value; }
        }

        public double UpperLevelTo
        {
            get { return _UpperLevelTo; }
            set { _UpperLevelTo = value; }
        }

        public String UpperLevelToOperator
        {
            get { return _UpperLevelToOperator; }
            set { _UpperLevelToOperator = value; }
        }

        public int ColormapIndex
        {
            get { return _ColormapIndex; }
            set { _ColormapIndex = value; }
        }


        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

    };


    internal unsafe partial class CFMcalculator : System.IDisposable
    {
        /// <summary>
        /// This is a percent. calculate_percentile turns it into an index, so values below 50 give
        /// a low value first and a high value second.
        /// </summary>
        public short percentile;

        System.Numerics.Complex[] fftInOut = null;
        int NFFT = 0;
        int i = 0, i01 = 0, i09 = 0, i_half = 0, i_qua = 0;
        double dLastValue = 0;

        int m_fs;

        readonly List<double> lResult = new List<double>();
        readonly List<double> y = new List<double>();

        /// <summary>
        /// initFilter fills this list with 2*fs gains. The first half holds h[0..fs-1] and the
        /// second half mirrors h[fs..1].
        /// </summary>
        readonly List<double> gFilter = new List<double>();

        List<_CFM_PATTERN> classifier = null;


        /// <summary>
        /// Cleanup passes to FreeVariables, the same call both Dispose branches make.
        /// </summary>
        private void Dispose_Variables()
        {
            FreeVariables();
        }


        public bool calculate_percentile(List<double> values, List<double> result)
        {
            // The sort happens in place, so the caller's list comes back reordered.
            values.Sort();
            // For example, percentile 10 and 50 values give index 5, so the result is values[5]
            // and values[44]. The list must be non-empty and the index must stay below Count.
            int index = (int)Math.Floor(percentile * (double)values.Count / 100.0);

            result.Clear();
            result.Add(values[index]);
            result.Add(values[values.Count - index - 1]);
            return true;
        }


        /// <summary>
        /// Appends to the shared classifier list with no duplicate check and always returns true.
        /// </summary>
        public bool AddPatternToClassifier(_CFM_PATTERN pattern)
        {
            classifier.Add(pattern);
            return true;
        }

        public bool ClearClassifier()
        {
            classifier.Clear();
            return true;
        }


        /// <summary>
        /// h is a product of two roll-offs: a low-pass term with corner 30 and power 16, and a
        /// high-pass term with corner 4 (t*0.25 = 1) and power -14. The band near the top of h is
        /// then replaced with log-scaled values before gFilter is mirrored.
        /// </summary>
        bool initFilter(int fs, double fu, double fo)
        {
            List<double> h = new List<double>();
            List<double> lowPassIdx = new List<double>();
            List<int> highPassIdx = new List<int>();
            List<double> g = new List<double>();

            int i = 0;
            double dMax = 0.0;
            double dCount = 0.0;
            double dStep = 0.0;

            int v2 = (fs * 2);

            double dLowPassIdx = 0.0;
            int idx_filter = 0;

            //for low pass filter equation
            h.Clear();
            for (i = 0; i < (fs + 1); i++)
            {
                double a = 0.0, b = 0.0, t = 0.0;

                t = i;

                dLowPassIdx = t / 30.0;

                a = Math.Pow((dLowPassIdx), 16.0);

                b = Math.Sqrt(1.0 / (a + 1.0));

                dLowPassIdx = t * 0.25;
                // At i = 0, Math.Pow(0, -14) is infinity, so h[0] becomes 0.
                a = Math.Pow((dLowPassIdx), -14.0);
                h.Add(Math.Sqrt(1.0 / (a + 1.0)) * b);
            }

            lowPassIdx.Clear();
            dMax = h[0];
            for (i = 1; i < h.Count; i++)
            {
                if (h[i] > dMax)
                    dMax = h[i];
            }
            // highPassIdx collects every index within 0.5 of the peak, so it always has at least
            // the peak index. For fs of at least 33, this range is 4 to 32, which is 29 entries.
            dMax -= 0.5;

            highPassIdx.Clear();
            for (i = 0; i < h.Count; i++)
            {
                if (h[i] > dMax)
                    highPassIdx.Add(i);
            }

            // In that fs case, this loop adds log10(2.5) through log10(15), which is 26 values.
            for (i = highPassIdx[0]; i < 30; i++)
            {
                lowPassIdx.Add(Math.Log10((i + 1) * 0.5));
            }

            g.Clear();
            // With 29 and 26 entries, dCount is 3 and the step is 7, so g holds log10(15),
            // log10(8) and log10(1).
            dCount = highPassIdx.Count - lowPassIdx.Count;
            if (dCount > 0)
            {
                dStep = 14.0 / (dCount - 1.0);
                for (i = 0; i < dCount; i++)
                {
                    g.Add(Math.Log10(15.0 - dStep * i));
                }
            }

            // Only log10 values of at least 1 are kept, that is, sources of 10 or more. In that fs
            // case only log10(15) survives, giving 27 entries.
            for (i = 0; i < g.Count; i++)
            {
                if (g[i] >= 1.0)
                    lowPassIdx.Add(g[i]);
            }

            // The bound check stops the overwrite from running past h when fs is small.
            for (i = 0; i < lowPassIdx.Count; i++)
            {
                if (highPassIdx[0] + i < h.Count)
                    h[highPassIdx[0] + i] = lowPassIdx[i];
            }

            gFilter.Clear();
            for (i = 0; i < v2; i++)
            {
                gFilter.Add(0.0);
            }

            // h has fs+1 entries, so i runs to fs-1. Slot 2fs-1-i receives h[i+1], which puts
            // h[fs] at index fs and h[1] at the last index.
            for (i = 0; i < h.Count - 1; i++)
            {
                gFilter[i] = h[i];

                idx_filter = i + 1;
                gFilter[(gFilter.Count - i - 1)] = h[idx_filter];
            }

            return true;

        }


        #region "System.IDisposable Pattern Impremented"
        /// <summary>
        /// On .NET Framework this attribute lets the method handle corrupted-state exceptions. Both
        /// branches call FreeVariables, so the disposing flag does not change behaviour.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {

            if (disposing)
            {
                FreeVariables();
            }
            else
            {
                FreeVariables();
            }

        }

        public void Dispose()
        {
            Dispose(true);
            // Once resources are released here, the finalizer does not need to run again.
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
