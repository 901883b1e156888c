/*
 * Keeps the list of asynchronous signal description IDs that have marker definitions on a
 * SampledScope, and mirrors every change to that list on the scope. An ID's position in the list
 * is its marker index, so Add, Remove and GetMarkerId all work on the same index scheme. Add
 * replaces any earlier definition for an ID and appends the new one at the end. Remove drops a
 * definition and shifts every later index down by one. A separate list records which IDs are
 * toggle markers, and every list change happens under one shared lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FendaRel;

using Bravofen.GScope.Common;
using Bravofen.GScope.WinForms;

using SampledScope = Bravofen.GScope.WinForms.SampledScope;

namespace RawDataScope
{
	/// <summary>
	/// Maps signal description IDs to scope marker indices and keeps them in step with the scope's
	/// marker definitions.
	/// </summary>
	class MarkerDefinitionController
	{
		#region ctors and dtor
		public MarkerDefinitionController(SampledScope rawDataScope)
		{
			if (rawDataScope == null)
			{
				throw new ArgumentNullException("rawDataScope");
			}

			_asynchronSignalDescriptionIDs = new List<Int32>();
			_toggleMarkerIDs = new List<Int32>();
			_rawDataScope = rawDataScope;
			_syncRoot = new Object();
		} 
		#endregion

		#region Add
		public void Add(IList<AsynchronSignalDescription> signalDescriptions)
		{
			lock (_syncRoot)
			{
				foreach (AsynchronSignalDescription signalDescription in signalDescriptions)
				{
					// A toggle signal takes precedence over a combined one when both flags are
					// set; any other signal stays a point marker.
					MarkerType markerType = MarkerType.Point;
					if (signalDescription.IsToggleSignal)
					{
						markerType = MarkerType.Toggle;
					}
					else if (signalDescription.IsCombinedSignal)
					{
						markerType = MarkerType.ValuePoint;
					}

					// Removing first keeps each ID in the list only once, so re-adding an ID moves
					// it to the end and gives it the highest marker index.
					Remove(signalDescription.ID);
					_asynchronSignalDescriptionIDs.Add(signalDescription.ID);
					// FromArgb unpacks the signal's colour from a single packed ARGB integer.
					_rawDataScope.AddMarkerDefinition(
						signalDescription.Name,
						signalDescription.Description,
						markerType,
						System.Drawing.Color.FromArgb(signalDescription.Color),
						"H",
						"L");

					if (signalDescription.IsToggleSignal)
					{
						// Only toggle signals are recorded here, and GetToggleMarkerIds turns them
						// into marker indices.
						_toggleMarkerIDs.Add(signalDescription.ID);
					}
				}
			}
		}
		#endregion

		#region Remove
		public void Remove(IList<AsynchronSignalDescription> signalDescriptions)
		{
			lock (_syncRoot)
			{
				foreach (AsynchronSignalDescription signalDescription in signalDescriptions)
				{
					this.Remove(signalDescription.ID);
				}
			}
		}
		#endregion

		#region Retrieval functions
		public IList<UInt32> GetToggleMarkerIds()
		{
			List<UInt32> markerIds = new List<uint>(_toggleMarkerIDs.Count);
			foreach (Int32 toggleMarkerID in _toggleMarkerIDs)
			{
				markerIds.Add(GetMarkerId(toggleMarkerID));
			}

			return markerIds;
		}

		public uint GetMarkerId(AsynchronSignal signal)
		{
			return GetMarkerId(signal.DescriptionID);
		}

		/// <summary>
		/// The marker index is the ID's list position; with IDs [7, 3, 9], ID 3 yields 1, and an
		/// unknown ID throws.
		/// </summary>
		protected uint GetMarkerId(Int32 signalDescriptionId)
		{
			lock (_syncRoot)
			{
				int markerId = _asynchronSignalDescriptionIDs.IndexOf(signalDescriptionId);
				if (markerId == -1)
				{
					throw new ArgumentException("No marker defined for specified asynchron signal.");
				}

				return (uint)markerId;
			}
		}
		#endregion

		#region Internals
		protected void Remove(Int32 signalDescriptionId)
		{
			lock (_syncRoot)
			{
				if (_asynchronSignalDescriptionIDs.Contains(signalDescriptionId))
				{
					// The index must be read before the ID is removed, because afterwards IndexOf
					// returns -1 and GetMarkerId throws.
					UInt32 markerIndex = GetMarkerId(signalDescriptionId);
					_asynchronSignalDescriptionIDs.Remove(signalDescriptionId);
					if (_toggleMarkerIDs.Contains(signalDescriptionId))
					{
						_toggleMarkerIDs.Remove(signalDescriptionId);
					}
					// Every later ID now sits one position lower; removing 7 from [7, 3, 9] moves
					// ID 3 from index 1 to index 0.
					_rawDataScope.RemoveMarkerDefinition(markerIndex);
				}
			}
		}
		#endregion

		#region Members
		List<Int32> _asynchronSignalDescriptionIDs;
		List<Int32> _toggleMarkerIDs;
		SampledScope _rawDataScope;
		Object _syncRoot;
		#endregion
	}
}
