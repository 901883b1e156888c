/*
 * Describes acquisition channels: a value-type pair of paper and pen colors, a cloneable record of
 * one analog channel's identity, filters, offset, rate and sensitivity range, and two small
 * records that name a device and a channel number for digital input and output.
 * ChannelProperties.Clone copies each field into a new instance. ChannelColoring is a struct and
 * strings are immutable, so the copy shares no mutable state with the source.
 * AcquisitionTaskDescription and DAQDeviceCapabilities keep lists of ChannelProperties.
 */
using System;

namespace FendaRel
{
	/// <summary>
	/// As a struct it is copied on every assignment and property read, so C# will not let you set
	/// PenColor on the value returned by ChannelProperties.ChannelColoring; assign a whole new
	/// ChannelColoring instead.
	/// </summary>
	[Serializable]
	public struct ChannelColoring
	{
		private int paperColor;
		private int penColor;

		public int PaperColor
		{
			get { return paperColor; }
			set { paperColor = value; }
		}

		public int PenColor
		{
			get { return penColor; }
			set { penColor = value; }
		}
	}

	[Serializable]
	public class ChannelProperties : System.ICloneable
	{
		private ChannelColoring channelColoring;
		private string channelName;
		private string channelType;
		private int physicalChannelNumber;
		private int logicalChannelNumber;
		private string deviceName;
		private int deviceNumber;
		private bool isTriggerChannel;
		private bool isBipolar;
		private float lowpassFilter;
		private float highpassFilter;
		private float notchFilter;
		private float offset;
		private float sampleRate;
		private float highPolaritySensitivityValue;
		private float lowPolaritySensitivityValue;

		/// <summary>
		/// The strings start empty rather than null, so readers can call string methods on them
		/// without a null check; numbers, flags and both colors keep their zero or false defaults.
		/// </summary>
		public ChannelProperties()
		{
			channelName = System.String.Empty;
			channelType = System.String.Empty;
			deviceName = System.String.Empty;
		}
		
		public ChannelColoring ChannelColoring
		{
			get { return channelColoring; }
			set { channelColoring = value; }
		}
		public string ChannelName
		{
			set { channelName = value; }
			get { return channelName; }
		}
		public string ChannelType
		{
			get { return channelType; }
			set { channelType = value; }
		}
		public int PhysicalChannelNumber
		{
			get { return physicalChannelNumber; }
			set { physicalChannelNumber = value; }
		}
		public int LogicalChannelNumber
		{
			get { return logicalChannelNumber; }
			set { logicalChannelNumber = value; }
		}
		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}
		public int DeviceNumber
		{
			get { return deviceNumber; }
			set { deviceNumber = value; }
		}
		public bool IsTriggerChannel
		{
			get { return isTriggerChannel; }
			set { isTriggerChannel = value; }
		}
		public bool IsBipolar
		{
			get { return isBipolar; }
			set { isBipolar = value; }
		}
		public float LowpassFilter
		{
			get { return lowpassFilter; }
			set { lowpassFilter = value; }
		}
		public float HighpassFilter
		{
			get { return highpassFilter; }
			set { highpassFilter = value; }
		}
		public float NotchFilter
		{
			get { return notchFilter; }
			set { notchFilter = value; }
		}
		public float Offset
		{
			get { return offset; }
			set { offset = value; }
		}
		public float SampleRate
		{
			get { return sampleRate; }
			set { sampleRate = value; }
		}
		/// <summary>
		/// Backed by highPolaritySensitivityValue, and SensitivityLowValue by
		/// lowPolaritySensitivityValue; property and field names differ, so search for both when
		/// renaming.
		/// </summary>
		public float SensitivityHighValue
		{
			get { return highPolaritySensitivityValue; }
			set { highPolaritySensitivityValue = value; }
		}
		public float SensitivityLowValue
		{
			get { return lowPolaritySensitivityValue; }
			set { lowPolaritySensitivityValue = value; }
		}

		/// <summary>
		/// Builds the copy field by field, so a field added to this class must also be copied here
		/// or clones will carry its default value.
		/// </summary>
		public virtual object Clone()
		{
			ChannelProperties clone;

			clone = new ChannelProperties();

			ChannelColoring strChanColor = channelColoring;
			clone.channelColoring = strChanColor;

			clone.channelName = channelName;
			clone.channelType = channelType;
			clone.deviceName = deviceName;
			clone.deviceNumber = deviceNumber;
			clone.highpassFilter = highpassFilter;
			clone.isBipolar = isBipolar;
			clone.isTriggerChannel = isTriggerChannel;
			clone.logicalChannelNumber = logicalChannelNumber;
			clone.lowpassFilter = lowpassFilter;
			clone.notchFilter = notchFilter;
			clone.offset = offset;
			clone.physicalChannelNumber = physicalChannelNumber;
			clone.sampleRate = sampleRate;
			clone.highPolaritySensitivityValue = highPolaritySensitivityValue;
			clone.lowPolaritySensitivityValue = lowPolaritySensitivityValue;

			return clone;
		}
	}

	/// <summary>
	/// Names a digital line only by device and channel number; deviceName stays null until set,
	/// unlike in ChannelProperties. DigitalOutputChannel has the same shape but is a separate type.
	/// </summary>
	[Serializable]
	public class DigitalInputChannel
	{
		private string deviceName;
		private int channelNumber;

		public string DeviceName { get { return deviceName; } set { deviceName = value; } }
		public int ChannelNumber { get { return channelNumber; } set { channelNumber = value; } }
	}

	[Serializable]
	public class DigitalOutputChannel
	{
		private string deviceName;
		private int channelNumber;

		public string DeviceName { get { return deviceName; } set { deviceName = value; } }
		public int ChannelNumber { get { return channelNumber; } set { channelNumber = value; } }
	}
}
