/*
 * Serializable record of a run's experimental paradigm: name, run number, condition, an ISI value
 * kept as text, and a comment; the strings start null and the run number zero.
 */
using System;

namespace FendaRel
{
	[Serializable]
	public class ParadigmaDescription
	{
		private string name;
		private int runNumber;
		private string condition;
		private string isi;
		private string comment;

		public string Name { get { return name; } set { name = value; } }
		public int RunNumber { get { return runNumber; } set { runNumber = value; } }
		public string Condition { get { return condition; } set { condition = value; } }
		public string ISI { get { return isi; } set { isi = value; } }
		public string Comment { get { return comment; } set { comment = value; } }
	}
}
