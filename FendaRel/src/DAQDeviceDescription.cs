/*
 * Describes a data acquisition device by name, vendor, value range and unit, and separately lists
 * a device's capabilities as an analog input count plus a ChannelProperties entry per channel.
 * Unlike the description, the capabilities class carries no Serializable attribute.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
	[Serializable]
	public class DAQDeviceDescription
	{
		private string name;
		private string vendor;
		private float maxValue;
		private float minValue;
		private string unit;

		public string Name { get { return name; } set { name = value; } }
		public string Vendor { get { return vendor; } set { vendor = value; } }
		public float MaxValue { get { return maxValue; } set { maxValue = value; } }
		public float MinValue { get { return minValue; } set { minValue = value; } }
		public string Unit { get { return unit; } set { unit = value; } }
	}

	public class DAQDeviceCapabilities
	{
		private int numberOfAnalogInputChannels;
		List<ChannelProperties> analogChannelProperties;
		
		/// <summary>
		/// The list starts empty rather than null so callers can add to it at once;
		/// NumberOfAnalogInputChannels is a separate value that list changes do not update.
		/// </summary>
		public DAQDeviceCapabilities()
		{
			analogChannelProperties = new List<ChannelProperties>();
		}
		
		public int NumberOfAnalogInputChannels { get { return numberOfAnalogInputChannels; } set { numberOfAnalogInputChannels = value; } }
		public List<ChannelProperties> AnalogChannelProperties { get { return analogChannelProperties; } set { analogChannelProperties = value; } }
	}
}
