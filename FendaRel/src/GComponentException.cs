/*
 * Exception whose message is "GComponentError", followed by " - " and the detail text when one is
 * given.
 */
using System;

namespace FendaRel
{
public class GComponentException : Exception
{
	private static string message = "GComponentError";

	public GComponentException(string auxMessage, Exception inner)
		: base(String.Format("{0} - {1}", message, auxMessage), inner)
	{
	}

	public GComponentException(string auxMessage)
		: base(String.Format("{0} - {1}", message, auxMessage))
	{
	}

	public GComponentException()
	: base(message)
	{
	}
}
}
