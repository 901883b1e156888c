/*
 * Holds the settings of one acquisition run: sampling frequency, a channel count, per-channel
 * properties and a start time. Clone copies the value fields directly and builds a new list filled
 * with clones of each ChannelProperties, so editing the copy's channels leaves the source's
 * entries untouched.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
	[Serializable]
	public class AcquisitionTaskDescription : System.ICloneable
	{
		private int samplingFrequency;
		/// <summary>
		/// A separate value from channelProperties; nothing here keeps it equal to the list's
		/// length.
		/// </summary>
		private int numberOfAcquiredChannels;

		private List<ChannelProperties> channelProperties;

		private DateTime recordingDateBegin;

		#region Public properties
		public int  SamplingFrequency { get { return samplingFrequency; } set { samplingFrequency = value; } }
		public int NumberOfAcquiredChannels { get { return numberOfAcquiredChannels; } set { numberOfAcquiredChannels = value; } }
		public List<ChannelProperties> ChannelProperties { get { return channelProperties; } set { channelProperties = value; } }
		public DateTime RecordingDateBegin { get { return recordingDateBegin; } set { recordingDateBegin = value; } }

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Makes a deep copy.
		/// </summary>
		/// <returns>A deep copy of the object.</returns>
		public virtual object Clone()
		{
			DateTime strDateTime;
			AcquisitionTaskDescription clone;

			clone = new AcquisitionTaskDescription();

			clone.samplingFrequency = samplingFrequency;
			clone.numberOfAcquiredChannels = numberOfAcquiredChannels;
			clone.channelProperties = new List<ChannelProperties>();
			// channelProperties has no initial value and starts null, so Clone throws
			// NullReferenceException unless the list was assigned first; a null entry in the list
			// throws the same way.
			foreach (ChannelProperties entry in channelProperties)
				clone.channelProperties.Add((ChannelProperties) entry.Clone());

			strDateTime = recordingDateBegin;
			clone.recordingDateBegin = strDateTime;

			return clone;
		}

		#endregion
	}
}
