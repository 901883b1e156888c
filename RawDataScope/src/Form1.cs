/*
 * Declares a generic navigator selection-changed delegate, a page redraw callback taking the page
 * start time and a reason, and the reasons a redraw can be requested.
 */
using System;
using System.Windows.Forms;
using Bravofen.GScope.Common;




using Microsoft.Win32;
using Bravofen.GScope.WinForms;
using ConfigurationFileConverter;


using Bravofen.Filtering;

namespace RawDataScope
{
	internal delegate void NavigatorItemSelectionChangedEventHandler<T>(object sender, NavigatorItemSelectionChangedEventArgs<T> e);
	public delegate void PageRedrawRequestedDelegate(TimeSpan pageStart, RedrawReason reason);
	public enum RedrawReason
	{
		InitialDraw,
		Scroll,
		Resize,
		CursorPositionChanged,
		DisplayedTimeRangeChanged
	}
}
