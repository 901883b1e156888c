/*
 * Callback type taking one string; the @ prefix lets the keyword serve as its name.
 */
using System.Runtime.CompilerServices;
using System.Runtime;

namespace DAQ
{
	internal delegate void StringParameterDelegate(string @string);
}
