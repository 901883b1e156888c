/*
 * Contract for random access to recorded data: a data buffer, resuming replay at a position, and
 * asynchronous signals within a time range.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
	public interface IRandomAccess
	{
		IDataBuffer GetRandomAccessDataBuffer();
		void ContinueReplayAt(long position);
		List<AsynchronSignalDescription> GetAsynchronSignalDescriptions();
		List<AsynchronSignal> GetAsynchronSignals(TimeSpan startTime, TimeSpan endTime);
	}
}
