using System;
using System.Collections.Generic;

namespace FendaRel
{
	/// <summary>
	/// What an IoGComponent knows about the data file it records or replays.
	/// </summary>
	public class DataFileMetaInfo
	{
		public string FileVersion { get; set; }
		public AcquisitionTaskDescription AcquisitionTaskDescription { get; set; }
		public DAQDeviceDescription DaqDeviceDescription { get; set; }
		public DAQDeviceCapabilities DaqDeviceCapabilities { get; set; }
		public SessionDescription SessionDescription { get; set; }
		public SubjectDescription SubjectDescription { get; set; }
		public List<AsynchronSignalDescription> AsynchronSignalDescriptions { get; set; }
		public ElectrodeMontageDefinition ElectrodeMontageDefinition { get; set; }
	}
}
