using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace EPScope
{
	/// <summary>
	/// Ring buffer of per-channel sample rows; each channel is one row of _buffer, and all channels
	/// share a single read index and a single write index.
	/// </summary>
	internal class CircularBuffer<T>
	{
		private int _channelCount;
		private long _capacity;
		private bool _empty;

		private T[,] _buffer;

		/// <summary>
		/// When the indices are equal, the buffer is either empty or full, and _empty tells which.
		/// For example, after writing exactly Capacity elements the write index wraps back onto the
		/// read index and the buffer is full.
		/// </summary>
		private long _readIndex, _writeIndex;

		private object _readLock, _writeLock, _indexModificationLock;

		public int ChannelCount
		{
			get 
			{ 
				return _channelCount; 
			}
			set
			{
				if(value < 1)
				{
					throw new ArgumentOutOfRangeException("ChannelCount", value, "Value is less than 1.");
				}

				// Locks are always taken in the order read, then write, then index, here and in
				// Reset and Write. Keeping that order avoids deadlock against a concurrent Write,
				// which takes the read lock before the write lock.
				lock(_readLock)
				{
					lock(_writeLock)
					{
						lock(_indexModificationLock)
						{
							/* Buffer needs to be recreated if the number of channels changes */
							if(value != _channelCount)
							{
								// Any stored data is dropped along with the old array, so changing
								// this value always empties the buffer, even when the value is
								// unchanged.
								_buffer = new T[value, Capacity];
							}

							_channelCount = value;

							Reset();
						}
					}
				}
			}
		}

		public long Capacity
		{
			get 
			{ 
				return _capacity; 
			}
			set
			{
				if(value < 1)
				{
					throw new ArgumentOutOfRangeException("Capacity", value, "Value is less than 1.");
				}

				lock(_readLock)
				{
					lock(_writeLock)
					{
						lock(_indexModificationLock)
						{
							/* Buffer needs to be recreated if the capacity changes */
							if(value != _capacity)
							{
								_buffer = new T[ChannelCount, value];
							}

							_capacity = value;

							Reset();
						}
					}
				}
			}
		}

		public long Size
		{
			get
			{
				lock(_indexModificationLock)
				{
					if(_empty)
					{
						return 0;
					}

					// Equal indices with _empty false means the buffer is full, and that case
					// falls through to the else branch. For example, with capacity 8 and both
					// indices at 3, the result is (8-3)+3 = 8.
					if(_readIndex < _writeIndex) /* Old and new data are in one chunk */
					{
						return _writeIndex - _readIndex;
					}
					else /* Old and new data overlap at boundary of circular buffer */
					{
						return (Capacity - _readIndex) + _writeIndex;
					}
				}
			}
		}

		public long FreeSpace
		{
			get
			{
				// Size takes the index lock, so this value can already be stale by the time a
				// caller acts on it.
				return Capacity - Size;
			}
		}

		public CircularBuffer(int channelCount, long capacity)
		{
			if(channelCount < 1)
			{
				throw new ArgumentOutOfRangeException("channelCount", channelCount, "Parameter is less than 1.");
			}
			if(capacity < 1)
			{
				throw new ArgumentOutOfRangeException("capacity", capacity, "Parameter is less than 1.");
			}

			_buffer = new T[channelCount, capacity];
			_capacity = capacity;
			_channelCount = channelCount;
			_readIndex = 0;
			_writeIndex = 0;
			_empty = true;

			_readLock = new object();
			_writeLock = new object();
			_indexModificationLock = new object();
		}

		public void Reset()
		{
			lock(_readLock)
			{
				lock(_writeLock)
				{
					lock(_indexModificationLock)
					{
						_readIndex = 0;
						_writeIndex = 0;
						_empty = true;
					}
				}
			}
		}

		/// <summary>
		/// Appends data to the end of the circular buffer. If the circular buffer does not hold enough
		/// space for all new data, the new data will be shortened so that it fits into the circular buffer.
		/// Then old data will be discarded to make space for the new data.
		/// </summary>
		/// <param name="length">The number of elements to write for each channel.</param>
		/// <param name="channelsToWrite">The indices of the channels to write to the circular buffer.</param>
		public void Write(T[,] source, long sourceOffset, long length, IList<int> channelsToWrite = null)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			if(sourceOffset < 0)
			{
				throw new ArgumentOutOfRangeException("sourceOffset", sourceOffset, "Parameter is less than zero.");
			}
			if(length < 0)
			{
				throw new ArgumentOutOfRangeException("length", length, "Parameter is less than zero.");
			}
			// A non-empty source row is required even when length is 0, so an array with zero
			// columns always throws here.
			if(sourceOffset >= source.GetLongLength(1))
			{
				throw new ArgumentOutOfRangeException("sourceOffset", sourceOffset, "Not enough elements for write operation available in source array.");
			}
			if(length > source.GetLongLength(1))
			{
				throw new ArgumentOutOfRangeException("length", length, "Not enough elements for write operation available in source array.");
			}
			if(sourceOffset + length > source.GetLongLength(1))
			{
				throw new ArgumentOutOfRangeException("sourceOffset + length", sourceOffset + length, "Not enough elements for write operation available in source array.");
			}
			if(channelsToWrite == null)
			{
				if(source.GetLength(0) != ChannelCount)
				{
					throw new ArgumentException("The number of channels in the source array does not equal the number of channels in the circular buffer.", "source");
				}

				// With no channel list given, source row i goes to buffer channel i.
				channelsToWrite = Enumerable.Range(0, source.GetLength(0)).ToList();
			}
			// The list maps buffer channel i to source row channelsToWrite[i], so it must name
			// exactly ChannelCount rows; duplicates are allowed.
			if(channelsToWrite.Count != ChannelCount)
			{
				throw new ArgumentException("The number of channels to write does not equal the number of channels in the circular buffer.", "channelsToWrite");
			}
			if(channelsToWrite.Any(channel => channel < 0 || channel >= source.GetLength(0)))
			{
				throw new ArgumentException("A channel number less than zero or greater than the number of available channels in the source array has been specified.", "channelsToWrite");
			}

			/* No data to write */
			if(length == 0)
			{
				return;
			}

			lock(_readLock)
			lock(_writeLock)
			{
				// Overflow is decided before copying. The read lock is held for the whole write, so
				// no reader copies while old data is being overwritten.
				bool overflow = FreeSpace < length;

				{
					/* Don't write more data than the circular buffer can accommodate */
					long numElementsToWrite = Math.Min(length, _capacity);

					/* Begin copy operations at the first element actually written to the circular buffer */
					long sourceOffsetOfOldestWrittenElement = sourceOffset + (length - numElementsToWrite);

					/* Number of elements to copy for each channel before encountering the end of the array */
					long firstNumElementsToCopy = Math.Min(numElementsToWrite, _capacity - _writeIndex);
					// Flat offsets index the two-dimensional arrays in row-major order: row times
					// row length plus column. Array.Copy accepts this for arrays of equal rank.
					long secondNumElementsToCopy = Math.Max(numElementsToWrite - firstNumElementsToCopy, 0); /* Rest of the new data is copied to the beginning of the buffer */

					/* Copy operation for each channel */
					for(int ichannel = 0; ichannel < channelsToWrite.Count; ++ichannel)
					{
						Array.Copy(
							source,
							channelsToWrite[ichannel] * source.GetLongLength(1) + sourceOffsetOfOldestWrittenElement,
							_buffer,
							ichannel * _buffer.GetLongLength(1) + _writeIndex,
							firstNumElementsToCopy);
						if(secondNumElementsToCopy > 0)
						{
							Array.Copy(
								source,
								channelsToWrite[ichannel] * source.GetLongLength(1) + sourceOffsetOfOldestWrittenElement + firstNumElementsToCopy,
								_buffer,
								ichannel * _buffer.GetLongLength(1),
								secondNumElementsToCopy);
						}
					}

					/* Write done, update indices */
					lock(_indexModificationLock)
					{
						/* Update write index, wrap if necessary */
						_writeIndex = (_writeIndex + numElementsToWrite) % _capacity;

						/* If there was not enough free space in the circular buffer for the new data, discard old data */
						if(overflow)
						{
							// On overflow, the oldest remaining element sits right after the
							// newest one written, so the buffer is full and the read index follows
							// the write index.
							_readIndex = _writeIndex;
						}

						_empty = false;
					}
				}
			}
		}

		/// <summary>
		/// Removes the specified number of elements per channel from the beginning of the circular buffer.
		/// After a successful read, the <see cref="destination"/> array will contain <see cref="length"/> elements and 
		/// <see cref="Size"/> property of the buffer will be reduced by <see cref="length"/> * <see cref="ChannelCount"/> elements.
		/// </summary>
		/// <param name="destination">The destination array.</param>
		/// <param name="destinationOffset">The offset in destination array to start writing elements.</param>
		/// <param name="length">The number of elements per channel to read from the buffer.</param>
		/// <param name="channelsToRead">The indices of the channels to read from the circular buffer.</param>
		public void Read(T[,] destination, long destinationOffset, long length, IList<int> channelsToRead = null)
		{
			Read(destination, destinationOffset, length, true, channelsToRead);
		}

		/// <summary>
		/// Copies the specified number of elements per channel from the beginning of the circular buffer to the destination array without removing them.
		/// </summary>
		/// <param name="destination">The destination array.</param>
		/// <param name="destinationOffset">The offset in destination array to start writing elements.</param>
		/// <param name="length">The number of elements per channel to read from the buffer.</param>
		/// <param name="channelsToRead">The indices of the channels to read from the circular buffer.</param>
		public void Peek(T[,] destination, long destinationOffset, long length, IList<int> channelsToRead = null)
		{
			Read(destination, destinationOffset, length, false, channelsToRead);
		}

		private void Read(T[,] destination, long destinationOffset, long length, bool removeFromBuffer = true, IList<int> channelsToRead = null)
		{
			if(destination == null)
			{
				throw new ArgumentNullException("destination");
			}
			if(destinationOffset < 0)
			{
				throw new ArgumentOutOfRangeException("destinationOffset", destinationOffset, "Parameter is less than zero.");
			}
			if(length < 0)
			{
				throw new ArgumentOutOfRangeException("length", length, "Parameter is less than zero.");
			}
			if(destinationOffset >= destination.GetLongLength(1))
			{
				throw new ArgumentOutOfRangeException("destinationOffset", destinationOffset, "Destination array is too small for the requested number of elements.");
			}
			if(length > destination.GetLongLength(1))
			{
				throw new ArgumentOutOfRangeException("length", length, "Destination array is too small for the requested number of elements.");
			}
			if(destinationOffset + length > destination.GetLongLength(1))
			{
				throw new ArgumentOutOfRangeException("destinationOffset + length", destinationOffset + length, "Destination array is too small for the requested number of elements.");
			}
			if(channelsToRead != null)
			{
				// In this path each destination row i receives buffer channel channelsToRead[i],
				// so any subset of channels, in any order, can be read.
				if(channelsToRead.Count != destination.GetLongLength(0))
				{
					throw new ArgumentException("The number of channels to read does not equal the number of channels available in the destination array.", "channelsToRead");
				}
				if(channelsToRead.Any(channel => channel < 0 || channel >= ChannelCount))
				{
					throw new ArgumentException("A channel number less than zero or greater than the number of available channels in the source array has been specified.", "channelsToRead");
				}
			}
			else
			{
				if(destination.GetLength(0) != ChannelCount)
				{
					throw new ArgumentException("The number of channels in the destination array does not equal the number of channels in the circular buffer.", "destination");
				}

				channelsToRead = Enumerable.Range(0, ChannelCount).ToList();
			}

			/* No data to read */
			if(length == 0)
			{
				return;
			}

			lock(_readLock)
			{
				// This check runs under the read lock, which Write holds for its whole duration,
				// so no Write can be in progress while this runs.
				if(length > Size)
				{
					throw new ArgumentOutOfRangeException("length", "The circular buffer does not contain the requested number of elements.");
				}

				/* Number of elements to copy for each channel before encountering the end of the array */
				long firstNumElementsToCopy =
					_writeIndex <= _readIndex
					? Math.Min(length, _capacity - _readIndex)                 /* Write index is behind read index, only one copy necessary */
					: length;                                                  /* Write index is ahead of read index, copy block behind read position */
				long secondNumElementsToCopy = Math.Max(length - firstNumElementsToCopy, 0); /* Rest of the data is copied to the beginning of the buffer */

				/* Copy operation for each channel */
				for(int ichannel = 0; ichannel < channelsToRead.Count; ++ichannel)
				{
					Array.Copy(
						_buffer,
						channelsToRead[ichannel] * _buffer.GetLongLength(1) + _readIndex,
						destination,
						ichannel * destination.GetLongLength(1) + destinationOffset,
						firstNumElementsToCopy);
					if(secondNumElementsToCopy > 0)
					{
						Array.Copy(
							_buffer,
							channelsToRead[ichannel] * _buffer.GetLongLength(1),
							destination,
							ichannel * destination.GetLongLength(1) + destinationOffset + firstNumElementsToCopy,
							secondNumElementsToCopy);
					}
				}

				if(removeFromBuffer)
				{
					lock(_indexModificationLock)
					{
						/* Read done, update index, wrap if necessary */
						_readIndex = (_readIndex + length) % _capacity;

						// Reading everything makes the indices meet, which would otherwise look
						// like a full buffer.
						if(_readIndex == _writeIndex)
						{
							_empty = true;
						}
					}
				}
			}
		}
	}
}
