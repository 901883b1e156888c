using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace DAQ
{
	/// <summary>
	/// This delegate has to be used for an event like 'UserSetNewPosition'
	/// </summary>
	/// <param name="timeSpan"> Holds the position </param>
	public delegate void UserSetNewPositionDelegate(TimeSpan timeSpan);
}
