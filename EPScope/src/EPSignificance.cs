/*
 * Compares two frame averagers, target and non-target, sample by sample with a Welch t-test and
 * keeps the per-channel, per-sample result in one reused array. The constructor requires both
 * averagers to have the same channel count and frame length. CalculateSignificance recomputes only
 * while enabled and once both averagers hold enough frames; Reset zeroes the stored result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Bravofen.Filtering;

namespace EPScope
{
	internal class EPSignificance
	{
		const uint SignificanceValuesPerFrame = 500;

		private uint _requiredFrames;
		private uint _windowSizeSamples;
		private decimal _significanceLevel;
		private static decimal[] _supportedSignificanceLevels;
		private bool _enabled;

		private FrameAverager _targetEPs;
		private FrameAverager _nonTargetEPs;

		private float[,] _significance;

		public uint RequiredFrames
		{
			set { _requiredFrames = value; }
		}

		public decimal SignificanceLevel
		{
			set 
			{
				if(!WelchTTest.IsSignificanceLevelSupported(value))
				{
					throw new ArgumentException("The specified significance level is not supported.", "SignificanceLevel");
				}
				_significanceLevel = value; 
			}
		}

		public static ReadOnlyCollection<decimal> SupportedSignificanceLevels
		{
			get
			{
				return Array.AsReadOnly<decimal>(_supportedSignificanceLevels);
			}
		}

		public bool Enabled
		{
			set { _enabled = value; }
		}

		static EPSignificance()
		{
			decimal[] chosenSignificanceLevels = { 0.1m, 0.05m, 0.01m, 0.001m };
			// A level is supported only if its complement appears among the t-distribution table
			// probabilities, e.g. a table entry of 0.95 makes 0.05 available.
			_supportedSignificanceLevels =
				WelchTTest.StudentTDistributionLUTProbabilities
					.Select(x => decimal.One - x)
					.Intersect(chosenSignificanceLevels)
					.ToArray();
		}

		public EPSignificance(FrameAverager targetEPs, FrameAverager nonTargetEPs)
		{
			if(targetEPs.ChannelCount != nonTargetEPs.ChannelCount || targetEPs.FrameLength != nonTargetEPs.FrameLength)
			{
				throw new ArgumentException("The dimensions of target and non-target evoked potential frames do not match.");
			}

			_targetEPs = targetEPs;
			_nonTargetEPs = nonTargetEPs;
			_significance = new float[targetEPs.ChannelCount, targetEPs.FrameLength];
			// Integer division gives the window size, e.g. 2000 samples / 500 = 4, while 300
			// samples gives 0 and is raised to 1.
			_windowSizeSamples = (uint)Math.Max(1, _significance.GetLength(1) / SignificanceValuesPerFrame);
			_significanceLevel = 0.01m;
			_requiredFrames = 0;
			_enabled = true;
		}

		public void Reset()
		{
			Array.Clear(_significance, 0, _significance.Length);
		}

		public float[,] CalculateSignificance()
		{
			// If this condition fails, the previous result, or zeros after Reset, is returned
			// unchanged.
			if(_enabled &&
				Math.Min(_targetEPs.AveragedFrames, _nonTargetEPs.AveragedFrames) >= _requiredFrames)
			{
				WelchTTest.GetSignificantDifferences(
					_targetEPs.Mean, _targetEPs.Variance, _targetEPs.AveragedFrames,
					_nonTargetEPs.Mean, _nonTargetEPs.Variance, _nonTargetEPs.AveragedFrames,
					_significanceLevel, ref _significance, _windowSizeSamples);
			}

			// The same internal array is returned on every call, so later calculations overwrite
			// what callers hold.
			return _significance;
		}
	}
}
