using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DAQ
{
    /// <summary>
    /// This delegate has to be used for an event like 'AutoScaleModeChanged'
    /// </summary>
    /// <param name="on"> Specifies the mode </param>
    public delegate void AutoScaleModeChangedDelegate([MarshalAs(UnmanagedType.U1)] bool on);
}
