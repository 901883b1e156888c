using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FendaRel
{
	/// <summary>
	/// Lifecycle and configuration events pass the component concerned, so one handler can serve
	/// several components.
	/// </summary>
	public delegate void GComponentStateChangedHandler(GComponent gComponent);
	public delegate void GComponentLoadErrorHandler(string categoryName, Exception exception);
	public delegate void ConfigurationChangedEventHandler(GComponent gComponent);
	public delegate void DeviceSelectionChangedDelegate(DeviceGComponent device, DeviceInfo deviceInfo);
	public delegate void AbnormalAcquisitionStopEventHandler(string reason);

	/// <summary>
	/// A block of data is given by its first sample number (long) and its length in samples (int).
	/// </summary>
	public delegate void NewDataBufferReady(IDataBuffer dataBuffer);
	public delegate void FilterFunction(long startSampleNumber, int numberOfSamples);
	public delegate void DataMissedDelegate(long sampleNumber);

	public delegate void GIoStopRecording(GIoTrigger ioTrigger, string fileName);
	public delegate void GIoStartRecording(GIoTrigger ioTrigger);
	public delegate void GIoStartReplay(GIoTrigger ioTrigger);
	public delegate void GIoPauseReplay(GIoTrigger ioTrigger);
	public delegate void GIoStopReplay(GIoTrigger ioTrigger, string fileName);
	public delegate void NewRecordingFileDelegate(string fileName);

	/// <summary>
	/// The source is passed so a listener can tell producers apart; GBSAmpComponent passes itself.
	/// </summary>
	public delegate void AsynchronSignalDelegate(object source, AsynchronSignal signal);
	public delegate void AsynchronSignalDescriptionChangedDelegate(object source, List<AsynchronSignalDescription> descriptions);

	public delegate void ToolStripChangedDelegate(IToolStripProvider sender, ToolStrip toolStrip);

	public delegate void NewPositionDelegate(GComponent sender, TimeSpan time);
	public delegate void SetPositionDelegate(TimeSpan time);
}
