using System;
using System.Threading;

namespace FendaRel
{
	/// <summary>
	/// Circular sample buffer shared by a data producer (device or file replay) and its readers.
	/// Sample numbers start at 1; HighestValidSampleNumber is one past the last sample written.
	/// </summary>
	public interface IDataBuffer
	{
		float BufferStatus { get; set; }
		long LowestValidSampleNumber { get; set; }
		long HighestValidSampleNumber { get; set; }
		DAQDeviceCapabilities DaqDeviceCapabilities { get; }
		DAQDeviceDescription DaqDeviceDescription { get; }
		AcquisitionTaskDescription TaskDescription { get; }
		DataSource Source { get; }

		void AddFilter(FilterFunction filter);
		AutoResetEvent GetTriggerEvent();
		bool Read(float[,] targetBuffer, long startSampleNumber, int numberOfSamples);
		void Reset();
		void SignalDataReady(long startSampleNumber, int numberOfSamples);
	}
}
