/*
 * Exception whose message is "Device Error: " with any detail text appended directly after it.
 */
using System;

namespace FendaRel
{
public class DeviceException : Exception
{
    private static string message = "Device Error: ";

    public DeviceException(string auxMessage, Exception inner)
        : base(message + auxMessage, inner)
    {
    }

    public DeviceException(string auxMessage)
        : base(message + auxMessage)
    {
    }

    public DeviceException()
        : base(message)
    {
    }
}
}
