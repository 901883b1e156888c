using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace DAQ
{
// This delegate has to be used for an event like 'ChannelsToDisplayChangedDelegate'
	public delegate void ChannelsToDisplayChangedDelegate(int newValue);
}
