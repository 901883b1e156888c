using System.Diagnostics.CodeAnalysis;
using FendaRel;
using System.Collections.Generic;

namespace DAQ
{
	/// <summary>
	/// This delegate has to be used for an event like 'RecentlyUsedFileListChanged'
	/// </summary>
	internal delegate void RecentlyUsedFileListChangedDelegate(LinkedList<string> fileList);
}
