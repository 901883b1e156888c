/*
 * Collects markers by sample number as they arrive and hands them out one sample window at a time
 * for drawing, together with the current on/off state of each toggle marker. Add files a marker
 * index and value under its sample number. GetDrawBuffer takes every entry below the window's end
 * and removes it from the buffer. Entries inside the window become markers whose offset is counted
 * from the window start, and entries before the start are only logged as missed. Each entry it
 * takes also updates the toggle state of its marker, which SetActiveToggleMarkers,
 * GetActiveToggleMarkers and Clear read or reset under a second lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bravofen.GScope.Common;
using SampledScope = Bravofen.GScope.Common.SampledScope;

namespace RawDataScope
{
	class MarkerDrawBuffer
	{
		#region ctors and dtor
		public MarkerDrawBuffer(IEnumerable<UInt32> definedToggleMarkers)
		{
			// A null argument gives an empty state table, and a duplicate index makes ToDictionary
			// throw; every toggle marker starts off.
			_toggleMarkerStates = definedToggleMarkers != null ? definedToggleMarkers.ToDictionary(x => x, y => false) : new Dictionary<UInt32, Boolean>();
			_markerBuffer = new Dictionary<UInt64, LinkedList<KeyValuePair<UInt32, Int32>>>();
			_toggleMarkerStatesLock = new Object();
			_markerBufferLock = new Object();
		}
		#endregion

		#region Clear
		public void Clear()
		{
			lock (_markerBufferLock)
			{
				// Both locks are taken in the same order as in GetDrawBuffer, buffer lock first
				// and toggle lock second.
				lock (_toggleMarkerStatesLock)
				{
					_markerBuffer.Clear();

					// The keys are copied first because writing to the dictionary while
					// enumerating its Keys would throw.
					var markerIds = _toggleMarkerStates.Keys.ToList();
					foreach (UInt32 markerId in markerIds)
					{
						_toggleMarkerStates[markerId] = false;
					}
				}
			}
		}
		#endregion

		#region Toggle markers
		public void SetActiveToggleMarkers(IEnumerable<SampledScope.Marker> activeToggleMarkers)
		{
			lock (_toggleMarkerStatesLock)
			{
				var markerIds = _toggleMarkerStates.Keys.ToList();
				foreach (UInt32 markerId in markerIds)
				{
					_toggleMarkerStates[markerId] = false;
				}

				foreach (SampledScope.Marker activeToggleMarker in activeToggleMarkers)
				{
					// The indexer also adds indices that were not passed to the constructor.
					_toggleMarkerStates[activeToggleMarker.MarkerIndex] = true;
				}
			}
		}

		public IEnumerable<SampledScope.Marker> GetActiveToggleMarkers()
		{
			LinkedList<SampledScope.Marker> markers = new LinkedList<SampledScope.Marker>();

			lock (_toggleMarkerStatesLock)
			{
				foreach (KeyValuePair<UInt32, Boolean> toggleMarkerState in _toggleMarkerStates)
				{
					if (toggleMarkerState.Value)
					{
						// Each active toggle marker is reported at offset 0 with value 1.
						markers.AddLast(new SampledScope.Marker(toggleMarkerState.Key, /*markerOffset*/0, /*markerValue*/1));
					}
				}
			}

			return markers;
		}
		#endregion

		#region Add
		public void Add(UInt32 markerIndex, UInt64 sampleNumber, Int32 value)
		{
			lock (_markerBufferLock)
			{
				if (!_markerBuffer.ContainsKey(sampleNumber))
				{
					_markerBuffer[sampleNumber] = new LinkedList<KeyValuePair<UInt32, Int32>>();
				}
				// Several markers on one sample stay together, kept in the order they arrived.
				_markerBuffer[sampleNumber].AddLast(new KeyValuePair<UInt32, Int32>(markerIndex, value));
			}
		}
		#endregion

		#region Read toggle markers
		public ICollection<SampledScope.Marker> GetDrawBuffer(UInt64 sampleNumber, Int64 sampleCount)
		{
			if (sampleCount <= 0)
			{
				throw new ArgumentOutOfRangeException("sampleCount", sampleCount, "The number of samples to get the marker draw buffer for is less than or equals zero.");
			}

			LinkedList<SampledScope.Marker> result = new LinkedList<SampledScope.Marker>();
			LinkedList<UInt64> missedSampleNumbers = new LinkedList<UInt64>();

			// The markers are read under the lock Add takes, since they arrive on another thread.
			lock (_markerBufferLock)
			{
				// The keys are copied to an array so that entries can be removed inside the loop.
				UInt64[] sampleNumbers = _markerBuffer.Keys.ToArray();
				// The window is [sampleNumber, sampleNumber + sampleCount); with 100 and 50, a
				// marker at sample 120 gets offset 20, one at 90 is missed, and one at 150 waits
				// for a later call.
				UInt64 maxSampleNumberToDraw = sampleNumber + (UInt64)sampleCount;
				foreach (UInt64 currentSampleNumber in sampleNumbers)
				{
					// The sample is a sample we can draw since it count within the range of the current sample range to draw.
					if (currentSampleNumber < maxSampleNumberToDraw)
					{
						// Iterate over all asynchron signal(s) for the current sample number.
						foreach (KeyValuePair<UInt32, Int32> marker in _markerBuffer[currentSampleNumber])
						{
							if (currentSampleNumber >= sampleNumber)
							{
								result.AddLast(new SampledScope.Marker(marker.Key, (UInt32)(currentSampleNumber - sampleNumber), marker.Value));
							}
							else
							{
								// A sample number is added once for every marker it holds, so it
								// can appear more than once in the log.
								missedSampleNumbers.AddLast(currentSampleNumber);
							}

							lock (_toggleMarkerStatesLock)
							{
								if (_toggleMarkerStates.ContainsKey(marker.Key))
								{
									// Missed markers still update the toggle state, so a toggle
									// state reflects the last value taken for that marker.
									_toggleMarkerStates[marker.Key] = marker.Value != 0;
								}
							}
						}
						// Remove the sample number from the list of sample numbers to draw markers for.
						lock (_markerBufferLock)
						{
							// Missed entries are dropped as well, so they are never drawn by a
							// later call.
							_markerBuffer.Remove(currentSampleNumber);
						}
					}
				}
			}

			// Write log entry about missed asynchron signals.
			if (missedSampleNumbers.Count > 0)
			{
				FendaRel.Logger.GetInstance().LogMessage("RawDataScope: Missed asynchron signal(s) to draw at sample(s): " + String.Join(", ", missedSampleNumbers));
			}

			return result;
		}
		#endregion

		#region Members
		Dictionary<UInt64, LinkedList<KeyValuePair<UInt32, Int32>>> _markerBuffer;
		Dictionary<UInt32, Boolean> _toggleMarkerStates;
		Object _markerBufferLock;
		Object _toggleMarkerStatesLock;
		#endregion
	}
}
