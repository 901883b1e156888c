/*
 * Runs a sample-by-sample QRS detector on integer ECG values, keeping state across calls in fields
 * and in natively allocated buffers. The constructor turns millisecond spans into sample counts
 * from the sample rate and allocates zeroed buffers sized from them. It then calls QRSDet once
 * with init set to reset the detector, and ProcessSample passes each later sample to QRSDet.
 * QRSFilter chains low-pass, high-pass, derivative, absolute value and moving-window integration,
 * Peak picks local maxima from a stream, and thresh places a level between the noise and QRS
 * medians. Dispose frees the native buffers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MELSANIX
{
    // Description: QRS decision rule.
    internal partial class QRSDetector : IDisposable
    {
        #region Variables
        // Sample rate [Hz]
        private int SAMPLE_RATE;
        /// <summary>
        /// Duration of one sample in ms; each MSxx field below is that many milliseconds converted
        /// to whole samples.
        /// </summary>
        private double MS_PER_SAMPLE;
        private int MS10;
        private int MS25;
        private int MS80;
        private int MS95;
        private int MS100;
        private int MS125;
        private int MS150;
        private int MS200;
        private int MS220;
        private int MS360;
        private int MS1000;
        private int MS1500;
        /// <summary>
        /// DERIV_LENGTH through DER_DELAY are buffer lengths and delays in samples, all set in
        /// InitConstants.
        /// </summary>
        private int DERIV_LENGTH;
        private int LPBUFFER_LGTH;
        private int HPBUFFER_LGTH;
        private int WINDOW_WIDTH;
        private int FILTER_DELAY;
        private int DER_DELAY;
        /// <summary>
        /// Fraction of the gap between the noise median and the QRS median used by thresh; 0.475
        /// puts the level just below halfway.
        /// </summary>
        private double TH;
        // External Control Data
        private unsafe int* DDBuffer;

        // Filter Data
        private int DDPtr;

        /// <summary>
        /// Zeroed native buffers of LPBUFFER_LGTH, HPBUFFER_LGTH, WINDOW_WIDTH, DERIV_LENGTH and
        /// DERIV_LENGTH ints, owned by this object and released in FreeBuffers.
        /// </summary>
        private unsafe int* LP_data;
        private unsafe int* HP_data;
        private unsafe int* MVW_data;
        private unsafe int* derBuff1;
        private unsafe int* derBuff2;
        private int y1;

        private int y2;
        private int lpfilt_ptr;
        private int y3;
        private int hpfilt_ptr;
        private int derI1;
        private int derI2;
        private int sum;

        private int mvwint_ptr;
        // Detection Rule Data
        private int det_thresh;

        private int qpkcnt;
        // External Control Data
        private unsafe int* qrsbuf;

        // Detection data
        private unsafe int* noise;

        /// <summary>
        /// Like qrsbuf and noise, these two hold 8 ints each.
        /// </summary>
        private unsafe int* rrbuf;
        private unsafe int* rsetBuff;
        private int rsetCount;
        private int nmedian;

        private int qmedian;
        private int rrmedian;
        private int count;
        private int sbpeak;

        private int sbloc;
        private int sbcount;
        private int initBlank;
        private int initMax;

        // Filter & Detection Data
        private int preBlankCnt;
        private int tempPeak;
        private int max;

        private int timeSinceMax;
        private int lastDatum;
        private int MEMMOVELEN = 28;
        #endregion

        #region Constructor
        /// <summary>
        /// A negative SampleRate gives negative lengths, which the checked conversion in
        /// AllocBuffers rejects with OverflowException.
        /// </summary>
        public QRSDetector(int SampleRate) : base()
        {
            TH = 0.475;
            y1 = 0;
            y2 = 0;
            y3 = 0;
            lpfilt_ptr = 0;
            hpfilt_ptr = 0;
            mvwint_ptr = 0;
            derI1 = 0;
            derI2 = 0;
            sum = 0;
            rsetCount = 0;


            // Initialize variables
            InitConstants(SampleRate);

            // Allocate Buffers
            AllocBuffers();

            // Initialize QRSDet & Filter Variables
            QRSDet(0, 1);
        }
        #endregion

        #region Methods


        /// <summary>
        /// Feeds one sample with init 0, so state from earlier calls carries over; samples must
        /// arrive in time order at the rate given to the constructor.
        /// </summary>
        public int ProcessSample(int datum)
        {
            return QRSDet(datum, 0);
        }

        /// <summary>
        /// Excess kurtosis from population moments, m4 / m2² - 3, and the caller's list is left
        /// mean-centred. For example, 1, -1, 1, -1 gives m2 = m4 = 1 and a result of -2, while
        /// all-equal data gives 0/0 and so NaN.
        /// </summary>
        public double kurtosis(List<double> data)
        {
            double avg = 0;
            double t = 0;
            double f = 0;
            if (data.Count == 0)
            {
                return 0;
            }
            foreach (var val in data)
            {
                avg = val + avg;
            }
            avg = avg / data.Count;
            for (int i = 0, loopTo = data.Count - 1; i <= loopTo; i++)
                data[i] = data[i] - avg;
            foreach (var val in data)
            {
                t = Math.Pow(val, 2) + t;
                f = Math.Pow(val, 4) + f;
            }
            t = t / data.Count;
            f = f / data.Count;
            return (double)(f / Math.Pow(t, 2) - 3);
        }
        #endregion


        private void InitConstants(int SampleRate)
        {
            SAMPLE_RATE = SampleRate;
            MS_PER_SAMPLE = 1000d / SampleRate;
            // Adding 0.5 before the int cast rounds to nearest; at 200 Hz (5 ms per sample) MS10
            // is 2, MS25 5, MS80 16, MS95 19, MS100 20, MS125 25 and MS200 40.
            MS10 = (int)(10d / MS_PER_SAMPLE + 0.5);
            MS25 = (int)(25d / MS_PER_SAMPLE + 0.5);
            MS80 = (int)(80d / MS_PER_SAMPLE + 0.5);
            MS95 = (int)(95d / MS_PER_SAMPLE + 0.5);
            MS100 = (int)(100d / MS_PER_SAMPLE + 0.5);
            MS125 = (int)(125d / MS_PER_SAMPLE + 0.5);
            MS150 = (int)(150d / MS_PER_SAMPLE + 0.5);
            MS200 = (int)(200d / MS_PER_SAMPLE + 0.5);
            MS220 = (int)(220d / MS_PER_SAMPLE + 0.5);
            MS360 = (int)(360d / MS_PER_SAMPLE + 0.5);
            // MS1000 is the rate itself, and MS1500 truncates instead of rounding, giving 300 at
            // 200 Hz.
            MS1000 = SampleRate;
            MS1500 = (int)(1500d / MS_PER_SAMPLE);
            DERIV_LENGTH = MS10;   // Max expected slope in sample periods
            LPBUFFER_LGTH = MS25 * 2;   // Larger than filter cutoff to minimize 
            HPBUFFER_LGTH = MS125; // Larger than the filter's cutoff to
            WINDOW_WIDTH = MS80;   // Moving Window Integration Window Length
            // At 200 Hz this is 10/2 - 1 + 2/2 + 24/2 + 40 = 57, and DER_DELAY is 57 + 20 + 16 =
            // 93, the DDBuffer length.
            FILTER_DELAY = (int)(LPBUFFER_LGTH / 2d - 1 + DERIV_LENGTH / 2d + (HPBUFFER_LGTH - 1) / 2d + MS200);
            DER_DELAY = FILTER_DELAY + MS100 + WINDOW_WIDTH;
        }

        private int QRSFilter(int datum, int init)
        {

            // With init set every stage is reset first and the datum still flows through the
            // chain; deriv1 is reset here although the chain uses deriv2.
            if (init != 0)
            {
                hpfilt(0, 1);
                lpfilt(0, 1);
                mvwint(0, 1);
                deriv1(0, 1);
                deriv2(0, 1);
            }
            int fdatum = lpfilt(datum, 0);
            fdatum = hpfilt(fdatum, 0);
            // Taking the absolute value makes falling and rising slopes count alike in the
            // integrator.
            fdatum = Math.Abs(deriv2(fdatum, 0));
            return mvwint(fdatum, 0);
        }
        #region Moving Window Integration

        /// <summary>
        /// Returns the held maximum once the input drops below half of it, or once more than MS95
        /// samples have passed since it was set, and 0 otherwise.
        /// </summary>
        private int Peak(int datum, int init)
        {
            int pk;

            int detectedPeak = 0; // The peak found, 0 for none

            if (init != 0)
            {
                timeSinceMax = 0;
                max = 0;
            }

            // The timer advances only once started, so a max of 2 or less never times out and is
            // reported only through the half-drop rule.
            int t = timeSinceMax;
            if (t > 0)
            {
                timeSinceMax = t + 1;
            }


            if (datum > lastDatum && datum > max)
            {
                max = datum;
                if (max > 2)
                {
                    timeSinceMax = 1;
                }
            }
            else
            {
                pk = max;
                // pk >> 1 halves the max: with max 100, an input of 49 reports 100 and clears max
                // and timer, while an input of 50 keeps waiting.
                if (datum < pk >> 1)
                {
                    detectedPeak = pk;
                    max = 0;
                    timeSinceMax = 0;
                }
                else if (timeSinceMax > MS95)
                {
                    detectedPeak = pk;
                    max = 0;
                    timeSinceMax = 0;
                }
            }

            // A new max needs the input to rise above this stored value as well as exceed max.
            lastDatum = datum;
            return detectedPeak;
        }
        #endregion

        #region QRS Detection Functions


        private int thresh(int qmedian, int nmedian)
        {
            // The level is nmedian + TH × (qmedian - nmedian), truncated toward zero: qmedian 1000
            // and nmedian 200 give 380 + 200 = 580.
            return (int)(TH * (qmedian - nmedian)) + nmedian;
        }

        private unsafe int BLSCheck(int* dBuf, int dbPtr)
        {
            // Returns 0 regardless of its arguments.
            return 0;
        }


        #region Helpers
        private unsafe void AllocBuffers()
        {
            checked
            {
                // AllocateZeroed takes bytes, hence count × 4 per int; the outer checked makes a
                // negative count throw when cast to ulong, while the inner multiplications stay
                // unchecked.
                DDBuffer = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked(DER_DELAY * 4)));
                LP_data = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked((long)LPBUFFER_LGTH * 4L)));
                HP_data = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked((long)HPBUFFER_LGTH * 4L)));
                MVW_data = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked((long)WINDOW_WIDTH * 4L)));
                derBuff1 = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked((long)DERIV_LENGTH * 4L)));
                derBuff2 = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked((long)DERIV_LENGTH * 4L)));
                // These four buffers have a fixed 8 entries whatever the sample rate.
                qrsbuf = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked(8L * 4L)));
                noise = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked(8L * 4L)));
                rrbuf = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked(8L * 4L)));
                rsetBuff = (int*)NativeMemory.AllocateZeroed((ulong)(unchecked(8L * 4L)));
            }
        }

        private unsafe void FreeBuffers()
        {
            // Releases the ten buffers AllocBuffers created; after this the pointer fields must
            // not be dereferenced.
            NativeMemory.Free(DDBuffer);
            NativeMemory.Free(LP_data);
            NativeMemory.Free(HP_data);
            NativeMemory.Free(MVW_data);
            NativeMemory.Free(derBuff1);
            NativeMemory.Free(derBuff2);
            NativeMemory.Free(qrsbuf);
            NativeMemory.Free(noise);
            NativeMemory.Free(rrbuf);
            NativeMemory.Free(rsetBuff);
        }
        #endregion
        #endregion


        #region IDisposable Support
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // The native buffers are freed only when disposing is true, which Dispose() passes.
            if (disposing)
            {
                ReleaseBuffers();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        private void ReleaseBuffers()
        {
            FreeBuffers();
        }
        #endregion
    }
}
