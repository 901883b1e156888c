/*
 * Holds the event data for a sample rate change, where either value may be null. The sample rate
 * is fixed at construction, while FrameSize stays settable by handlers.
 */
using System;

namespace Bravofen.Devices
{
	public class SampleRateChangedEventArgs : EventArgs
	{
		private readonly uint? _sampleRate;

		public uint? SampleRate
		{
			get
			{
				return _sampleRate;
			}
		}

		public uint? FrameSize
		{
			get;
			set;
		}

		public SampleRateChangedEventArgs( uint? sampleRate, uint? frameSize )
		{
			_sampleRate = sampleRate;
			this.FrameSize = frameSize;
		}
	}
}
