using System.Diagnostics.CodeAnalysis;

namespace DAQ
{
// This delegate has to be used for an event like 'ConfigurationUpdateDelegate'
	public delegate void DaqBoardConfigurationChanged(FendaRel.DAQDeviceGComponent daqDeviceGComponent);

// This delegate has to be used for an event like 'BoardSelectionChange'
	public delegate void DaqBoardSelectionChanged(FendaRel.DeviceInfo newBoard, FendaRel.DeviceInfo oldBoard);
}
