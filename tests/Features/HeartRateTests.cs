using System;
using System.Collections.Generic;
using MELSANIX;
using Xunit;

namespace Tests.Features
{
    /// <summary>
    /// The heart-rate library (MELSANIX) as a caller uses it: ECG samples through the QRS detector,
    /// the R-peak positions through the heart-rate calculator.
    /// </summary>
    public class HeartRateTests
    {
        private const int Rate = 250;

        private static _GHRCONFIG Settings(string method)
        {
            return new _GHRCONFIG { Samplerate = Rate, MaxInc = 20, MaxDec = 20, MinHR = 30, MaxHR = 220, BaseHR = 75, CalculationMethod = method };
        }

        /// <summary>
        /// A synthetic ECG: a narrow R wave and a broad T wave every beatSamples samples.
        /// </summary>
        private static int Ecg(int n, int beatSamples)
        {
            int t = n % beatSamples;
            double r = 1000 * Math.Exp(-Math.Pow((t - 50) / 2.5, 2) / 2);
            double tWave = 150 * Math.Exp(-Math.Pow((t - 110) / 10.0, 2) / 2);
            return (int)(r + tWave);
        }

        [Fact]
        public void TheRateOfASyntheticEcgIsFoundFromItsDetectedBeats()
        {
            // 75 beats per minute: one beat every 200 samples, for 30 s
            var peaks = new List<long>();
            using (var detector = new QRSDetector(Rate))
            {
                for (int n = 0; n < 30 * Rate; n++)
                {
                    int delay = detector.ProcessSample(Ecg(n, 200));
                    if (delay != 0)
                        peaks.Add(n - delay);
                }
                // the excess kurtosis of a square wave
                Assert.Equal(-2, detector.kurtosis(new List<double> { 1, -1, 1, -1 }));
            }

            Assert.InRange(peaks.Count, 18, 30);
            for (int i = 1; i < peaks.Count; i++)
                Assert.Equal(200, peaks[i] - peaks[i - 1]);
            var calculator = new GHRCalculator();
            calculator.Configure(Settings("HR"));
            Assert.Equal(75, calculator.Calculate(peaks), 6);
        }

        [Fact]
        public void AJumpBeyondTheAllowedChangeIsRejectedTooFewBeatsGiveNoRateAndRmssdIsInMilliseconds()
        {
            var calculator = new GHRCalculator();
            calculator.Configure(Settings("HR"));
            // 75, 75, 150 (a doubled beat, rejected), 75, 75 bpm
            Assert.Equal(75, calculator.Calculate(new List<long> { 0, 200, 400, 500, 700, 900 }), 6);

            // 100 bpm is more than 20 % above the last accepted 75: every beat is rejected
            Assert.Equal(0, calculator.Calculate(new List<long> { 0, 150, 300, 450, 600 }));
            // fewer than four peaks give no rate
            Assert.Equal(0, calculator.Calculate(new List<long> { 0, 200, 400 }));

            // RR of 800 and 880 ms in turn: their successive differences are 80 ms
            calculator.Configure(Settings("HRV_RMSSD"));
            Assert.Equal(80, calculator.Calculate(new List<long> { 0, 200, 420, 620, 840 }), 6);
        }
    }
}
