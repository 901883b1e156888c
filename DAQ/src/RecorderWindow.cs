using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DAQ
{
	/// <summary>
	/// This delegate has to be used for an event like 'RecordingOnOffChanged'
	/// </summary>
	/// <param name="isOn"> Specifies the new state </param>
	internal delegate void RecordingOnOffChangedDelegate([MarshalAs(UnmanagedType.U1)] bool isOn);
}
