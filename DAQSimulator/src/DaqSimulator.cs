/*
 * Declares a delegate type that takes no arguments and returns nothing, so any data must be
 * fetched outside the call.
 */
using System.Runtime.CompilerServices;

namespace DAQSimulator
{
	public delegate void DataReadyHandler();
}
