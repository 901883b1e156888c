using System;
using System.Collections.Generic;

namespace FendaRel
{
	/// <summary>
	/// One occurrence of an asynchronous signal (marker, trigger, digital I/O change); the
	/// description it belongs to is found by DescriptionID in AsynchronSignalController.
	/// </summary>
	[Serializable]
	public class AsynchronSignal
	{
		public AsynchronSignal()
		{
		}

		public AsynchronSignal(int descriptionID, TimeSpan timeOfOccurence, ulong sampleNumberOfOccurence, int value)
		{
			DescriptionID = descriptionID;
			TimeOfOccurence = timeOfOccurence;
			SampleNumberOfOccurence = sampleNumberOfOccurence;
			Value = value;
		}

		public int DescriptionID { get; set; }
		public TimeSpan TimeOfOccurence { get; set; }
		public ulong SampleNumberOfOccurence { get; set; }
		public int Value { get; set; }
	}

	/// <summary>
	/// Where a signal comes from; written with the description into settings and data files.
	/// </summary>
	[Serializable]
	public class AsynchronSignalSourceDescription
	{
		public string DeviceSerial { get; set; }
		public AsynchronSignalSourceType SourceType { get; set; }
	}

	/// <summary>
	/// Describes a kind of asynchronous signal. The ID is handed out by
	/// AsynchronSignalController.RegisterSignalDescription; Color is an ARGB value.
	/// </summary>
	[Serializable]
	public class AsynchronSignalDescription : ICloneable
	{
		public int ID { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int Color { get; set; }
		public bool IsEnabled { get; set; }
		public bool IsToggleSignal { get; set; }
		public bool IsTrigger { get; set; }
		public bool IsCombinedSignal { get; set; }
		public int ChannelNumber { get; set; }
		public DigitalIODirection Direction { get; set; }
		public EdgeDetection Edge { get; set; }
		public AsynchronSignalSourceDescription SourceDevice { get; set; }

		public object Clone()
		{
			AsynchronSignalDescription clone = (AsynchronSignalDescription)MemberwiseClone();
			if (SourceDevice != null)
				clone.SourceDevice = new AsynchronSignalSourceDescription { DeviceSerial = SourceDevice.DeviceSerial, SourceType = SourceDevice.SourceType };
			return clone;
		}
	}

	/// <summary>
	/// The descriptions as one XML-serializable list, as data files store them.
	/// </summary>
	[Serializable]
	public class AsynchronSignalDescriptionList : List<AsynchronSignalDescription>
	{
	}

	public interface IAsynchronSignalSource
	{
		event AsynchronSignalDelegate NewAsynchronSignal;
	}
}
