using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
	/// <summary>
	/// Raised with the new mode after the video mode switches between Off, Display and Record.
	/// </summary>
	public delegate void VideoModeChangedDelegate(VideoModes videoMode);

/// This Enum holds all possible video modi
	public enum VideoModes
	{
		/// <summary> Specifies the video mode Off </summary>
		Off,	 
		/// <summary> Specifies the video mode Display </summary>
		Display, 
		/// <summary> Specifies the video mode Record </summary>
		Record   
	}
} 
