/*
 * Declares operation-mode change actions and callback types for modes, periodic updates and
 * configuration saving.
 */
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace DAQ
{
 	internal enum OperationModeChangeAction
	{
		Play		= 0,
		Pause		= 1,
		Record		= 2,
		Stop		= 3,
		ReplayError	= 4,
		NoDaqDevice	= 5,
		DeviceError	= 6,	
		NewDeviceSelected = 7,
		FileIOError	= 8,
		/// <summary>
		/// Implicit values continue after 8: FileOpened is 9, AcquisitionError 12.
		/// </summary>
		FileOpened,
		FileClosed,
		EndOfFile,
		AcquisitionError
	}

	internal delegate void OperationModeDelegate(FendaRel.OperationModes mode);

	internal delegate void PeriodicUpdateDelegate();

	public delegate void PreConfigurationSave(FendaRel.ConfigurationCollection configuration);
}
