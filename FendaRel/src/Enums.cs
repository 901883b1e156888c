namespace FendaRel
{
	/// <summary>
	/// Operating mode of the application, as OperationModeController (DAQ) sets it. Undefined is
	/// the mode before the first change.
	/// </summary>
	public enum OperationModes
	{
		Undefined,
		NoDevice,
		Idle,
		StreamRunning,
		RecordStarting,
		RecordRunning,
		RecordPaused,
		PlayPausedEndOfSource,
		PlayRunning,
		PlayPaused
	}

	public enum UserRoles
	{
		User,
		Administrator,
		Developer
	}

	/// <summary>
	/// Life cycle of a GComponent as GComponentConfigurator drives it.
	/// </summary>
	public enum GComponentState
	{
		LOADED,
		INITIALIZED,
		ACTIVATED
	}

	/// <summary>
	/// Kind of a component (GComponentDescription) or of a device (DeviceInfo). Written to the
	/// description and settings files by name.
	/// </summary>
	public enum GComponentClassification
	{
		Undefined,
		DataConnector,
		IoGComponent,
		DaqBoardBased,
		SimulatorDaqBoardBased,
		BeDriven,
		ReplayDaqBoardBased
	}

	/// <summary>
	/// Why an IoGComponent started or stopped recording or replay; GComponentCommand = on the
	/// application's command.
	/// </summary>
	public enum GIoTrigger
	{
		GComponentCommand,
		IoError,
		LowDiskSpace,
		MaxRecTimeReached,
		DataEnd
	}

	public enum EdgeDetection
	{
		None,
		RaisingEdge,
		FallingEdge,
		RaisingFallingEdge
	}

	public enum DigitalIODirection
	{
		In,
		Out,
		InOut
	}

	/// <summary>
	/// Where the samples of a data buffer come from: a device, a replayed file, or a file mapped
	/// for random access.
	/// </summary>
	public enum DataSource
	{
		SynchronousSource,
		IO,
		MappedBuffer
	}

	public enum AsynchronSignalSourceType
	{
		Device,
		DigitalIO,
		AsynchronSignalSourceKeyboard
	}
}
