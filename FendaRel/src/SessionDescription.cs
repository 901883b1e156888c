/*
 * Holds a session's comment and run label, both starting as empty strings rather than null.
 */
using System;

namespace FendaRel
{
	[Serializable]
	public class SessionDescription
	{
		private string comment;
		private string run;

		public SessionDescription()
		{
			comment = String.Empty;
			run = String.Empty;
		}

		public string Comment { get { return comment; } set { comment = value; } }
		public string Run { get { return run; } set { run = value; } }
	}
}
