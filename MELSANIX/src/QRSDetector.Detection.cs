using System;

namespace MELSANIX
{
    /// <summary>
    /// The detection rule and its filters. The ECG runs through a low-pass, a high-pass, a
    /// derivative and a moving-window integration; Peak finds the maxima of the result. A maximum
    /// is held for 200 ms in case a larger one follows. The first eight seconds give the starting
    /// QRS level; afterwards a held maximum above the threshold between the QRS and noise medians
    /// is a QRS, one below it is noise. When no QRS came for 1.5 median RR intervals, the largest
    /// noise peak above half the threshold is taken after all (search back), and eight seconds
    /// without any QRS start the levels anew.
    /// </summary>
    internal unsafe partial class QRSDetector
    {
        /// <summary>
        /// Returns 0, or on a detected QRS the number of samples between its R peak and the
        /// current sample. A non-zero init resets the detector and its filters.
        /// </summary>
        private int QRSDet(int datum, int init)
        {
            int qrsDelay = 0;

            if (init != 0)
            {
                for (int i = 0; i < 8; i++)
                {
                    noise[i] = 0;
                    rrbuf[i] = MS1000;
                }
                for (int i = 0; i < DER_DELAY; i++)
                    DDBuffer[i] = 0;
                qpkcnt = count = sbpeak = 0;
                initBlank = initMax = preBlankCnt = DDPtr = rsetCount = 0;
                sbcount = MS1500;
            }

            int aPeak = Peak(QRSFilter(datum, init), init);

            // Only one QRS fits in 200 ms: a peak is passed on once 200 ms went by without a
            // larger one.
            int newPeak = 0;
            if (aPeak != 0 && preBlankCnt == 0)
            {
                tempPeak = aPeak;
                preBlankCnt = MS200;
            }
            else if (aPeak != 0 && aPeak > tempPeak)
            {
                tempPeak = aPeak;
                preBlankCnt = MS200;
            }
            else if (preBlankCnt != 0 && --preBlankCnt == 0)
            {
                newPeak = tempPeak;
            }

            // The raw signal's derivative, for the baseline shift check.
            DDBuffer[DDPtr] = deriv1(datum, 0);
            if (++DDPtr == DER_DELAY)
                DDPtr = 0;

            if (qpkcnt < 8)
            {
                // Learning: the largest peak of each of the first eight seconds.
                ++count;
                if (newPeak > 0)
                    count = WINDOW_WIDTH;
                if (++initBlank == MS1000)
                {
                    initBlank = 0;
                    qrsbuf[qpkcnt] = initMax;
                    initMax = 0;
                    if (++qpkcnt == 8)
                        SetLevels(qrsbuf);
                }
                if (newPeak > initMax)
                    initMax = newPeak;
            }
            else
            {
                ++count;
                if (newPeak > 0 && BLSCheck(DDBuffer, DDPtr) == 0)
                {
                    if (newPeak > det_thresh)
                    {
                        AcceptQRS(newPeak, count - WINDOW_WIDTH);
                        count = WINDOW_WIDTH;
                        qrsDelay = WINDOW_WIDTH + FILTER_DELAY;
                    }
                    else
                    {
                        Shift(noise, newPeak);
                        nmedian = median(noise);
                        det_thresh = thresh(qmedian, nmedian);
                        // A peak soon after a QRS may be its T wave: it is no candidate for the
                        // search back.
                        if (newPeak > sbpeak && count - WINDOW_WIDTH >= MS360)
                        {
                            sbpeak = newPeak;
                            sbloc = count - WINDOW_WIDTH;
                        }
                    }
                }

                if (count > sbcount && sbpeak > (det_thresh >> 1))
                {
                    AcceptQRS(sbpeak, sbloc);
                    count = count - sbloc;
                    qrsDelay = count + FILTER_DELAY;
                }
            }

            if (qpkcnt == 8)
            {
                // Eight seconds without a QRS: the largest peak of each second sets the levels anew.
                if (++initBlank == MS1000)
                {
                    initBlank = 0;
                    rsetBuff[rsetCount] = initMax;
                    initMax = 0;
                    if (++rsetCount == 8)
                    {
                        for (int i = 0; i < 8; i++)
                            qrsbuf[i] = rsetBuff[i];
                        SetLevels(rsetBuff);
                        rsetCount = 0;
                    }
                }
                if (newPeak > initMax)
                    initMax = newPeak;
            }

            return qrsDelay;
        }

        /// <summary>
        /// Starting levels from eight peaks: no noise, an RR of one second.
        /// </summary>
        private void SetLevels(int* peaks)
        {
            for (int i = 0; i < 8; i++)
                noise[i] = 0;
            qmedian = median(peaks);
            nmedian = 0;
            rrmedian = MS1000;
            sbcount = MS1500 + MS150;
            det_thresh = thresh(qmedian, nmedian);
            initBlank = initMax = sbpeak = 0;
        }

        /// <summary>
        /// Takes peak as a QRS that came rr samples after the last one.
        /// </summary>
        private void AcceptQRS(int peak, int rr)
        {
            Shift(qrsbuf, peak);
            qmedian = median(qrsbuf);
            det_thresh = thresh(qmedian, nmedian);
            Shift(rrbuf, rr);
            rrmedian = median(rrbuf);
            sbcount = rrmedian + (rrmedian >> 1) + WINDOW_WIDTH;
            sbpeak = 0;
            initBlank = initMax = rsetCount = 0;
        }

        /// <summary>
        /// Puts value first in an eight-entry buffer; the oldest entry drops out.
        /// </summary>
        private void Shift(int* buffer, int value)
        {
            Buffer.MemoryCopy(buffer, buffer + 1, MEMMOVELEN, MEMMOVELEN);
            buffer[0] = value;
        }

        private int median(int* buffer)
        {
            int[] sorted = new int[8];
            for (int i = 0; i < 8; i++)
                sorted[i] = buffer[i];
            Array.Sort(sorted);
            return sorted[4];
        }

        #region Filters

        /// <summary>
        /// Low-pass: a moving average of LPBUFFER_LGTH / 2 samples applied twice.
        /// </summary>
        private int lpfilt(int datum, int init)
        {
            if (init != 0)
            {
                for (int i = 0; i < LPBUFFER_LGTH; i++)
                    LP_data[i] = 0;
                y1 = y2 = lpfilt_ptr = 0;
            }
            int half = lpfilt_ptr - LPBUFFER_LGTH / 2;
            if (half < 0)
                half += LPBUFFER_LGTH;
            int y0 = 2 * y1 - y2 + datum - 2 * LP_data[half] + LP_data[lpfilt_ptr];
            y2 = y1;
            y1 = y0;
            LP_data[lpfilt_ptr] = datum;
            if (++lpfilt_ptr == LPBUFFER_LGTH)
                lpfilt_ptr = 0;
            return y0 / (LPBUFFER_LGTH * LPBUFFER_LGTH / 4);
        }

        /// <summary>
        /// High-pass: the sample from the middle of the window less the window's mean.
        /// </summary>
        private int hpfilt(int datum, int init)
        {
            if (init != 0)
            {
                for (int i = 0; i < HPBUFFER_LGTH; i++)
                    HP_data[i] = 0;
                y3 = hpfilt_ptr = 0;
            }
            y3 += datum - HP_data[hpfilt_ptr];
            int half = hpfilt_ptr - HPBUFFER_LGTH / 2;
            if (half < 0)
                half += HPBUFFER_LGTH;
            int z = HP_data[half] - y3 / HPBUFFER_LGTH;
            HP_data[hpfilt_ptr] = datum;
            if (++hpfilt_ptr == HPBUFFER_LGTH)
                hpfilt_ptr = 0;
            return z;
        }

        /// <summary>
        /// Difference to the sample DERIV_LENGTH before (one buffer for the raw signal, one for the
        /// filtered).
        /// </summary>
        private int deriv1(int x, int init)
        {
            return Derivative(x, init, derBuff1, ref derI1);
        }

        private int deriv2(int x, int init)
        {
            return Derivative(x, init, derBuff2, ref derI2);
        }

        private int Derivative(int x, int init, int* buffer, ref int index)
        {
            if (init != 0)
            {
                for (int i = 0; i < DERIV_LENGTH; i++)
                    buffer[i] = 0;
                index = 0;
                return 0;
            }
            int y = x - buffer[index];
            buffer[index] = x;
            if (++index == DERIV_LENGTH)
                index = 0;
            return y;
        }

        /// <summary>
        /// Moving-window integration: the mean of the last WINDOW_WIDTH samples.
        /// </summary>
        private int mvwint(int datum, int init)
        {
            if (init != 0)
            {
                for (int i = 0; i < WINDOW_WIDTH; i++)
                    MVW_data[i] = 0;
                sum = mvwint_ptr = 0;
            }
            sum += datum - MVW_data[mvwint_ptr];
            MVW_data[mvwint_ptr] = datum;
            if (++mvwint_ptr == WINDOW_WIDTH)
                mvwint_ptr = 0;
            return sum / WINDOW_WIDTH;
        }

        #endregion
    }
}
