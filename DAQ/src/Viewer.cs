using System.ComponentModel;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
	/// <summary>
	/// This delegate has to be used for an event like 'XAxisScalingChanged'
	/// </summary>
	/// <param name="newValue"> Holds the new zoom factor </param>
	public delegate void XAxisScalingChangedDelegate(float newValue);

	/// <summary>
	/// This delegate has to be used for an event like 'XAxisScalingChanging'
	/// </summary>
	/// <param name="newValue"> Holds the new zoom factor </param>
	/// <param name="e"> Specifies the arguments </param>
	public delegate void XAxisScalingChangingDelegate(float newValue, CancelEventArgs e);
}
