/*
 * Cuts fixed-length, multi-channel frames around requested trigger positions out of a continuous
 * stream of raw sample blocks. RequestDataFrame records, for each trigger, the absolute sample
 * position where its frame ends. NewRawData appends blocks to a circular buffer and stops at each
 * recorded end, so the frame can be copied out and reported through DataFrameFinished before
 * writing resumes. CurrentSamplePosition counts the samples written so far and is the clock both
 * sides compare against. Two locks guard the buffer and the pending requests; where both are held,
 * the buffer lock is taken first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPScope
{
	internal class DataFramer<T>
	{
		#region Delegates

		public delegate void DataFrameFinishedEventHandler(object sender, T[,] dataFrame, ulong triggerPosition, int dataFrameOffset, uint dataFrameLength);

		#endregion

		#region Events

		public event DataFrameFinishedEventHandler DataFrameFinished;

		protected virtual void OnDataFrameFinished(T[,] dataFrame, ulong triggerPosition, int dataFrameOffset, uint dataFrameLength)
		{
			if (DataFrameFinished != null)
				DataFrameFinished(this, dataFrame, triggerPosition, dataFrameOffset, dataFrameLength);
		}

		#endregion

		#region Public Fields

		public int ChannelCount
		{
			get
			{
				return _rawDataBuffer.ChannelCount;
			}
			// Changing the channel count discards buffered samples and pending requests but keeps
			// CurrentSamplePosition.
			set
			{
				lock (_rawDataBufferLock)
				{
					_rawDataBuffer.ChannelCount = value;
					Clear();
				}
			}
		}
		public int FrameOffset
		{
			get
			{
				return _frameOffset;
			}
			// The capacity is recomputed before the new offset is stored. Buffered samples and
			// pending requests are then discarded, since their frame ends were computed with the
			// old offset.
			set
			{
				lock (_rawDataBufferLock)
				{
					_rawDataBuffer.Capacity = CalculateRawDataBufferCapacity(value, _frameLength);
					_frameOffset = value;
					Clear();
				}
			}
		}
		public uint FrameLength
		{
			get
			{
				return _frameLength;
			}
			set
			{
				lock (_rawDataBufferLock)
				{
					_rawDataBuffer.Capacity = CalculateRawDataBufferCapacity(_frameOffset, value);
					_frameLength = value;
					Clear();
				}
			}
		}
		/// <summary>
		/// Absolute index of the next sample to be written; requests and frame ends are measured on
		/// this scale.
		/// </summary>
		public ulong CurrentSamplePosition
		{
			get
			{
				lock (_rawDataBufferLock)
					return _currentSamplePosition;
			}
			set
			{
				lock (_rawDataBufferLock)
					_currentSamplePosition = value;
			}
		}

		#endregion

		#region Private Fields

		private int _frameOffset;
		private uint _frameLength;
		private ulong _currentSamplePosition;
		private CircularBuffer<T> _rawDataBuffer;
		/// <summary>
		/// Pending requests keyed by trigger position, each holding the frame's end position and an
		/// optional target array; a second request for the same trigger position makes Add throw.
		/// </summary>
		private SortedDictionary<ulong, Tuple<ulong, T[,]>> _triggers;
		private object _rawDataBufferLock;
		private object _triggersLock;

		#endregion

		/// <summary>
		/// frameLength is unsigned, so the second check rejects only zero; frameOffset may be
		/// negative to start the frame before its trigger.
		/// </summary>
		public DataFramer(int channelCount, uint frameLength, int frameOffset)
		{
			if (channelCount < 1)
				throw new ArgumentOutOfRangeException("channelCount", channelCount, "Parameter is less than 1.");
			if (frameLength < 1)
				throw new ArgumentOutOfRangeException("frameLength", frameLength, "Parameter is less than 1.");

			_frameLength = frameLength;
			_frameOffset = frameOffset;
			_rawDataBuffer = new CircularBuffer<T>(channelCount, CalculateRawDataBufferCapacity(frameOffset, frameLength));
			_currentSamplePosition = 0;
			_triggers = new SortedDictionary<ulong, Tuple<ulong, T[,]>>();
			_rawDataBufferLock = new object();
			_triggersLock = new object();
		}

		public void Clear()
		{
			lock (_rawDataBufferLock)
			{
				lock (_triggersLock)
				{
					_rawDataBuffer.Reset();
					_triggers.Clear();
				}
			}
		}

		/// <summary>
		/// Unlike Clear, this also restarts the position count at zero; the locks are reentrant, so
		/// calling Clear while holding them is allowed.
		/// </summary>
		public void Reset()
		{
			lock (_rawDataBufferLock)
			{
				lock (_triggersLock)
				{
					Clear();
					_currentSamplePosition = 0;
				}
			}
		}

		/// <summary>
		/// By default all rows of rawData are used in order; channelsToUse may pick and reorder
		/// source rows, but its count must equal ChannelCount.
		/// </summary>
		public void NewRawData(T[,] rawData, IList<int> channelsToUse = null, long sampleOffset = 0, long sampleCount = -1)
		{
			if (rawData == null)
				throw new ArgumentNullException("rawData");

			if (channelsToUse == null)
			{
				if (rawData.GetLength(0) != ChannelCount)
					throw new ArgumentException("The number of channels in the raw data array does not equal the number of channels in the data framer.", "rawData");

				channelsToUse = Enumerable.Range(0, rawData.GetLength(0)).ToList();
			}
			if (channelsToUse.Count != ChannelCount)
				throw new ArgumentException("The number of channels to use does not equal the number of channels in the data framer.", "channelsToAdd");
			if (channelsToUse.Any(channel => ((channel < 0) || (channel >= rawData.GetLength(0)))))
				throw new ArgumentException("A channel number less than zero or greater than the number of available channels in the raw data array has been specified.", "channelsToAdd");
			if (sampleOffset < 0L)
				throw new ArgumentOutOfRangeException("sampleOffset", sampleOffset, "Parameter was less than zero.");
			if (sampleCount < -1L)
				throw new ArgumentOutOfRangeException("sampleCount", sampleCount, "Parameter was less than -1.");
			// -1 means the rest of the array: 1000 columns with sampleOffset 200 give a
			// sampleCount of 800.
			if (sampleCount == -1L)
				sampleCount = rawData.GetLongLength(1) - sampleOffset;
			if ((sampleCount < 0L) || ((sampleOffset + sampleCount) > rawData.GetLongLength(1)))
				throw new ArgumentOutOfRangeException("The selected range of samples exceeds the given number of samples.");

			lock (_rawDataBufferLock)
			{
				long totalSamplesWritten = 0;
				long samplesToWrite = 0;
				while (true)
				{
					KeyValuePair<ulong, Tuple<ulong, T[,]>> triggerEntry;
					lock (_triggersLock)
					{
						// Looks up the next request whose frame ends within this block each time,
						// so requests added meanwhile are served as well. The samples up to its end,
						// or the rest of the block, are written under the same lock, so a request
						// cannot fall behind the position between its check and this write.
						triggerEntry = _triggers.FirstOrDefault(entry => entry.Value.Item1 <= _currentSamplePosition + (ulong)(sampleCount - totalSamplesWritten));
						if (triggerEntry.Value == null)
							samplesToWrite = sampleCount - totalSamplesWritten;
						else
						{
							if (triggerEntry.Value.Item1 < _currentSamplePosition)
								throw new InvalidOperationException("A request has not been processed (internal error).");
							if ((triggerEntry.Value.Item1 - _currentSamplePosition) > long.MaxValue)
								throw new InvalidOperationException("The number of raw data samples to write exceeds the size of the internal data type (internal error).");

							// With the position at 1000, a 500-sample block and a frame ending at
							// 1250, 250 samples are written here, the frame is emitted, and the
							// next pass writes the remaining 250. A frame ending exactly at the
							// current position gives zero, so it is emitted without writing.
							samplesToWrite = (long)(triggerEntry.Value.Item1 - _currentSamplePosition);
						}
						if (samplesToWrite > 0)
							_rawDataBuffer.Write(rawData, sampleOffset + totalSamplesWritten, samplesToWrite, channelsToUse);
						totalSamplesWritten += samplesToWrite;
						_currentSamplePosition += (ulong)samplesToWrite;
					}
					if (triggerEntry.Value == null)
						break;

					// The handler runs under the raw data lock but not the request lock, so it may
					// add requests; the entry is removed only after the handler returns.
					T[,] dataFrame = triggerEntry.Value.Item2;
					ExtractDataFrame(ref dataFrame);
					OnDataFrameFinished(dataFrame, triggerEntry.Key, FrameOffset, FrameLength);
					lock (_triggersLock)
					{
						_triggers.Remove(triggerEntry.Key);
					}
				}
			}
		}

		public void RequestDataFrame(ulong triggerPosition, T[,] targetBuffer = null)
		{
			if (targetBuffer != null)
			{
				if (targetBuffer.GetLength(0) != ChannelCount)
					throw new ArgumentException("The number of channels in the specified target array does not equal the number of channels in the data framer.", "targetBuffer");
				if (targetBuffer.GetLength(1) != FrameLength)
					throw new ArgumentException("The frame length in the specified target array does not equal the frame length in the data framer.", "targetBuffer");
			}

			// A negative offset larger than the trigger position would start the frame before
			// sample zero.
			if ((FrameOffset < 0) && ((ulong)Math.Abs((long)FrameOffset) > triggerPosition))
				throw new ArgumentOutOfRangeException("triggerPosition", triggerPosition, "The requested frame would start at a position before the first acquired sample.");

			// Trigger 1000 with offset -200 and length 500 gives a frame starting at 800 and
			// ending at 1300; with offset 100 the end is 1600.
			ulong endOfFrame = (ulong)((FrameOffset >= 0) ? ((long)triggerPosition + FrameOffset) : ((long)triggerPosition - Math.Abs((long)FrameOffset))) + FrameLength;
			// The position moves only under this lock, so the check and the adding are one step.
			// The raw data lock is not taken here: a frame's callback runs under it.
			lock (_triggersLock)
			{
				// A frame ending exactly at the current position is still accepted and is emitted
				// by the next NewRawData call.
				if (endOfFrame < _currentSamplePosition)
					throw new ArgumentOutOfRangeException("triggerPosition", triggerPosition, "The requested frame lies entirely in the past.");

				_triggers.Add(triggerPosition, Tuple.Create(endOfFrame, targetBuffer));
			}
		}

		/// <summary>
		/// int plus uint is evaluated as long, so the sum can be negative: offset -100 with length
		/// 40 gives -60 and a capacity of 100, while offset -10 with length 50 gives 40 and a
		/// capacity of 50.
		/// </summary>
		private uint CalculateRawDataBufferCapacity(int frameOffset, uint frameLength)
		{
			if ((frameOffset + frameLength) < 0)
				return (uint)Math.Abs(frameOffset);
			else
				return frameLength;
		}

		/// <summary>
		/// A null target gets a newly allocated array; the copy is taken when the write position
		/// has just reached the frame's end.
		/// </summary>
		private void ExtractDataFrame(ref T[,] dataFrame)
		{
			if (dataFrame == null)
				dataFrame = new T[ChannelCount, FrameLength];
			if (dataFrame.GetLength(0) != ChannelCount)
				throw new ArgumentException("The number of channels in the specified target array does not equal the number of channels in the data framer.", "dataFrame");
			if (dataFrame.GetLength(1) != FrameLength)
				throw new ArgumentException("The frame length in the specified target array does not equal the frame length in the data framer.", "dataFrame");

			_rawDataBuffer.Peek(dataFrame, 0, dataFrame.GetLongLength(1));
		}
	}
}
