using System.Resources;
using System.Runtime.InteropServices;

namespace DAQ
{
/* 	More or less commonly used delegates are created here and available for all action function headers.
   	Delegates specific for an application or a view are defined locally in these files */

// This delegate has to be used for an event like  'DaqBooleanEventDelegate'
	public delegate void DaqBooleanEventDelegate([MarshalAs(UnmanagedType.U1)] bool value);

	/// <summary>
	/// Signature for events that carry no data, such as a plain state notification.
	/// </summary>
	public delegate void DaqEventDelegate();

	/// <summary>
	/// Signature for file events; the handler receives the affected file name.
	/// </summary>
	public delegate void DaqFileEventDelegate(string FileName);
}
