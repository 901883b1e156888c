/*
 * Callback type for display on/off changes, with the flag marshaled as one byte.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace DAQ
{
	internal delegate void DisplayOnOffChangedDelegate([MarshalAs(UnmanagedType.U1)] bool isOn);
}
