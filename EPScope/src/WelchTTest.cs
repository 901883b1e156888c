/*
 * Marks where two groups differ significantly, using Welch's t test on grids of precomputed means
 * and variances, one grid per group. The columns of each row are averaged in windows. Each window
 * yields a t value and Welch–Satterthwaite degrees of freedom, which select a two-sided critical
 * value from a static Student t lookup table. The resulting 1 or 0 flag is written across the
 * whole window. The class holds no state. IsSignificanceLevelSupported lets callers check a level
 * up front, since GetSignificantDifferences throws for an unsupported one.
 */
using System;
using System.Linq;

namespace EPScope
{
    /// <summary>
    /// Contains utility functions to calculate Welch's t test' statistical values.
    /// </summary>
    internal class WelchTTest
    {
        #region Student T Distribution Lookup Table

        /// <summary>
        /// Holds the degrees of freedom of the lookup table rows
        /// </summary>
        private static readonly double[] StudentTDistributionLUTDegreesOfFreedom = new double[] { 1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,40,50,60,70,80,90,100,200,300,400,500, double.PositiveInfinity };
        
        /// <summary>
        /// Contains the probabilities of the lookup table columns
        /// </summary>
        public static readonly decimal[] StudentTDistributionLUTProbabilities = new decimal[] { 0.75m, 0.875m, 0.90m, 0.95m, 0.975m, 0.99m, 0.995m, 0.999m };

        /// <summary>
        /// Rows line up with StudentTDistributionLUTDegreesOfFreedom and columns with
        /// StudentTDistributionLUTProbabilities, so entry [u, k] is the critical t for row u's
        /// degrees of freedom at column k's probability. Adding a row or column requires the
        /// matching array to grow in step.
        /// </summary>
        private static readonly double[,] StudentTDistributionLUT =
              { { 1.000, 2.414, 3.078, 6.314, 12.706, 31.821, 63.657, 318.309 }
              , { 0.816, 1.604, 1.886, 2.920, 4.303, 6.965, 9.925, 22.327 }
              , { 0.765, 1.423, 1.638, 2.353, 3.182, 4.541, 5.841, 10.215 }
              , { 0.741, 1.344, 1.533, 2.132, 2.776, 3.747, 4.604, 7.173 }
              , { 0.727, 1.301, 1.476, 2.015, 2.571, 3.365, 4.032, 5.893 }
              , { 0.718, 1.273, 1.440, 1.943, 2.447, 3.143, 3.707, 5.208 }
              , { 0.711, 1.254, 1.415, 1.895, 2.365, 2.998, 3.499, 4.785 }
              , { 0.706, 1.240, 1.397, 1.860, 2.306, 2.896, 3.355, 4.501 }
              , { 0.703, 1.230, 1.383, 1.833, 2.262, 2.821, 3.250, 4.297 }
              , { 0.700, 1.221, 1.372, 1.812, 2.228, 2.764, 3.169, 4.144 }
              , { 0.697, 1.214, 1.363, 1.796, 2.201, 2.718, 3.106, 4.025 }
              , { 0.695, 1.209, 1.356, 1.782, 2.179, 2.681, 3.055, 3.930 }
              , { 0.694, 1.204, 1.350, 1.771, 2.160, 2.650, 3.012, 3.852 }
              , { 0.692, 1.200, 1.345, 1.761, 2.145, 2.624, 2.977, 3.787 }
              , { 0.691, 1.197, 1.341, 1.753, 2.131, 2.602, 2.947, 3.733 }
              , { 0.690, 1.194, 1.337, 1.746, 2.120, 2.583, 2.921, 3.686 }
              , { 0.689, 1.191, 1.333, 1.740, 2.110, 2.567, 2.898, 3.646 }
              , { 0.688, 1.189, 1.330, 1.734, 2.101, 2.552, 2.878, 3.610 }
              , { 0.688, 1.187, 1.328, 1.729, 2.093, 2.539, 2.861, 3.579 }
              , { 0.687, 1.185, 1.325, 1.725, 2.086, 2.528, 2.845, 3.552 }
              , { 0.686, 1.183, 1.323, 1.721, 2.080, 2.518, 2.831, 3.527 }
              , { 0.686, 1.182, 1.321, 1.717, 2.074, 2.508, 2.819, 3.505 }
              , { 0.685, 1.180, 1.319, 1.714, 2.069, 2.500, 2.807, 3.485 }
              , { 0.685, 1.179, 1.318, 1.711, 2.064, 2.492, 2.797, 3.467 }
              , { 0.684, 1.178, 1.316, 1.708, 2.060, 2.485, 2.787, 3.450 }
              , { 0.684, 1.177, 1.315, 1.706, 2.056, 2.479, 2.779, 3.435 }
              , { 0.684, 1.176, 1.314, 1.703, 2.052, 2.473, 2.771, 3.421 }
              , { 0.683, 1.175, 1.313, 1.701, 2.048, 2.467, 2.763, 3.408 }
              , { 0.683, 1.174, 1.311, 1.699, 2.045, 2.462, 2.756, 3.396 }
              , { 0.683, 1.173, 1.310, 1.697, 2.042, 2.457, 2.750, 3.385 }
              , { 0.681, 1.167, 1.303, 1.684, 2.021, 2.423, 2.704, 3.307 }
              , { 0.679, 1.164, 1.299, 1.676, 2.009, 2.403, 2.678, 3.261 }
              , { 0.679, 1.162, 1.296, 1.671, 2.000, 2.390, 2.660, 3.232 }
              , { 0.678, 1.160, 1.294, 1.667, 1.994, 2.381, 2.648, 3.211 }
              , { 0.678, 1.159, 1.292, 1.664, 1.990, 2.374, 2.639, 3.195 }
              , { 0.677, 1.158, 1.291, 1.662, 1.987, 2.368, 2.632, 3.183 }
              , { 0.677, 1.157, 1.290, 1.660, 1.984, 2.364, 2.626, 3.174 }
              , { 0.676, 1.154, 1.286, 1.653, 1.972, 2.345, 2.601, 3.131 }
              , { 0.675, 1.153, 1.284, 1.650, 1.968, 2.339, 2.592, 3.118 }
              , { 0.675, 1.152, 1.284, 1.649, 1.966, 2.336, 2.588, 3.111 }
              , { 0.675, 1.152, 1.283, 1.648, 1.965, 2.334, 2.586, 3.107 }
              , { 0.674, 1.150, 1.282, 1.645, 1.960, 2.326, 2.576, 3.090 }
              };

        #endregion

        #region Methods
        /// <summary>
        /// Checks whether the specified significance level is supporte.
        /// </summary>
        /// <param name="significanceLevel">The significance level.</param>
        /// <returns><c>true</c> if significance level is supported, <c>false</c> otherwise.</returns>
        public static bool IsSignificanceLevelSupported(decimal significanceLevel)
        {
            // A level is supported when its complement is a column of the table: 0.05 gives 0.95,
            // which is present, while 0.02 gives 0.98, which is not. Decimal keeps this
            // exact-match comparison free of binary rounding.
            return StudentTDistributionLUTProbabilities.Contains(1.0m - significanceLevel);
        }

        /// <summary>
        /// Calculates significant differences between the specified means and variances.
        /// </summary>
        /// <param name="means1">An array containing means.</param>
        /// <param name="variances1">An array containing variances.</param>
        /// <param name="observations1">The number of observations from which the means and variances were derived.</param>
        /// <param name="means2">An array containing means.</param>
        /// <param name="variances2">An array containing variances.</param>
        /// <param name="observations2">The number of observations from which the means and variances were derived.</param>
        /// <param name="significanceLevel">The significance level for which to calculate significant differences.</param>
        /// <param name="significantDifferences">The return value holding significant differences between 
        /// <paramref name="means1"/> and <paramref name="means2"/>.</param>
        /// <param name="windowSizeSamples">The window size in samples (of which averages are computed in order to 
        /// derive significant differences. </param>
        public static void GetSignificantDifferences(  float[,] means1, float[,] variances1, long observations1
                                                     , float[,] means2, float[,] variances2, long observations2
                                                     , decimal significanceLevel
                                                     , ref float[,] significantDifferences
                                                     , long windowSizeSamples)
        {
            // m is the number of rows and n the number of columns; every input and the output
            // array must share this shape.
            long m = means1.GetLongLength(0);
            long n = means1.GetLongLength(1);
            double tValue = 0.0f;
            double criticalValue = 0.0f;
            int degreesOfFreedom = 0;

            if (   means1.GetLongLength(0) != m || means1.GetLongLength(1) != n 
                || variances1.GetLongLength(0) != m || variances1.GetLongLength(1) != n
                || means2.GetLongLength(0) != m || means2.GetLongLength(1) != n
                || variances2.GetLongLength(0) != m || variances2.GetLongLength(1) != n)
            {
                throw new ArgumentException("The input arrays holding means and variances must be of equal size.");
            }
            // The output is filled in place through ref, so it must already be allocated with the
            // same m by n shape.
            if (significantDifferences.GetLongLength(0) != m || significantDifferences.GetLongLength(1) != n)
            {
                throw new ArgumentException("The output array receiving significant differences doesn't match the size of the and the arrays holding means and variances.");
            }
            if (windowSizeSamples < 1)
            {
                throw new ArgumentException("Window size is less than 1.");
            }
            // Fewer than two observations would make the observations minus one divisor in the
            // degrees-of-freedom formula zero, so the output is cleared to all zeros instead of
            // being tested.
            if (observations1 < 2L || observations2 < 2L)
            {
                Array.Clear(significantDifferences, 0, significantDifferences.Length);
                return;
            }

            // The lookup probability is the complement of the significance level, for example 0.05
            // becomes 0.95 and selects column k = 3.
            decimal probability = 1.0m - significanceLevel;

            int k = Array.FindIndex(StudentTDistributionLUTProbabilities, x => x == probability);
            if (k == -1)
            {
                throw new ArgumentOutOfRangeException("p", probability, "The lookup table of the distribution does not contain an entry for the specified probability.");
            }

            for (long i = 0L; i < m; ++i)
            {
                // Columns advance in steps of one window and each window is tested as a single
                // unit. For n = 10 and a window of 4, windows start at columns 0, 4 and 8, with
                // sizes 4, 4 and 2.
                for (long j = 0L; j < n; j += windowSizeSamples)
                {
                    float mean1 = 0.0f;
                    float mean2 = 0.0f;
                    float variance1 = 0.0f;
                    float variance2 = 0.0f;

                    // The last window is shortened to the columns that remain, so neither the sums
                    // nor the averages below read past column n - 1.
                    float windowSize = Math.Min(windowSizeSamples, n - j);

                    for (long l = j; l < j + windowSize; ++l)
                    {
                        mean1 = mean1 + means1[i, l];
                        mean2 = mean2 + means2[i, l];
                        variance1 = variance1 + variances1[i, l];
                        variance2 = variance2 + variances2[i, l];
                    }
                    // Dividing by windowSize turns the sums into plain averages of the window's
                    // means and variances.
                    mean1 /= windowSize;
                    mean2 /= windowSize;
                    variance1 /= windowSize;
                    variance2 /= windowSize;

                    // Each term is a squared standard error, the variance divided by that group's
                    // observation count.
                    double wsTest1 = (double)variance1 / observations1;
                    double wsTest2 = (double)variance2 / observations2;
                    tValue = (mean1 - mean2) / Math.Sqrt(wsTest1 + wsTest2);
                    // Welch–Satterthwaite: (s1+s2)² / (s1²/(n1-1) + s2²/(n2-1)), truncated toward
                    // zero by the int cast. Example: variance 4 with 5 observations gives s1 =
                    // 0.8, and variance 9 with 10 observations gives s2 = 0.9. The numerator is
                    // 1.7² = 2.89 and the denominator is 0.16 + 0.09 = 0.25, so the result is
                    // 11.56, which becomes 11.
                    degreesOfFreedom = (int)(((wsTest1 + wsTest2) * (wsTest1 + wsTest2)) / ((wsTest1 * wsTest1) / (observations1 - 1) + (wsTest2 * wsTest2) / (observations2 - 1)));
                    // A result below one degree of freedom has no table row, so that window is
                    // marked as not significant.
                    if (degreesOfFreedom > 0)
                    {
                        // This picks the first row whose degrees of freedom are at least the
                        // computed value. For example, 35 uses the 40 row, and anything above 500
                        // reaches the infinity row.
                        int u = Array.FindIndex(StudentTDistributionLUTDegreesOfFreedom, x => degreesOfFreedom <= x);
                        if (u == -1)
                        {
                            throw new ArgumentOutOfRangeException("degreesOfFreedom", degreesOfFreedom, "The lookup table of the distribution does not contain an entry for the specified degrees of freedom.");
                        }

                        criticalValue = StudentTDistributionLUT[u, k];
                        // Two-sided test: the window is flagged 1.0f when |t| exceeds the critical
                        // value. Continuing the example with means 3 and 1, t = 2 / √1.7 ≈ 1.53.
                        // With 11 degrees of freedom at 0.95 the critical value is 1.796, so the
                        // window gets 0.
                        significantDifferences[i, j] = Convert.ToSingle(tValue < -criticalValue || tValue > criticalValue);
                    }
                    else
                    {
                        significantDifferences[i, j] = 0.0f;
                    }
                    // The flag stored at the window's first column is copied to every column of
                    // that window, so the output has the same per-column resolution as the input.
                    for (long w = j; w < j + windowSize; ++w)
                    {
                        significantDifferences[i, w] = significantDifferences[i, j];
                    }
                }
            } 
        }
        #endregion
    }
}
