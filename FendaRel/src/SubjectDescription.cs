/*
 * Serializable record of a recorded subject: name, identifier, handedness, birth date, sex,
 * diagnosis, medication and a comment.
 */
using System;

namespace FendaRel
{
	[Serializable]
	public class SubjectDescription
	{
		private string lastName;
		private string firstName;
		private string iD;
		private string hand;
		private DateTime dayOfBirth;
		private string sex;
		private string diagnosis;
		private string medication;
		private string comment;

		/// <summary>
		/// The names and the comment start empty, while ID, Hand, Sex, Diagnosis and Medication
		/// stay null until set.
		/// </summary>
		public SubjectDescription()
		{
			lastName = System.String.Empty;
			firstName = System.String.Empty;
			comment = System.String.Empty;
			// An unset birth date is the local time at construction, so it looks like a real date
			// rather than DateTime.MinValue.
			dayOfBirth = System.DateTime.Now;
		}
		public string LastName { get { return lastName; } set { lastName = value; } }
		public string FirstName { get { return firstName; } set { firstName = value; } }
		public string ID { get { return iD; } set { iD = value; } }
		public string Hand { get { return hand; } set { hand = value; } }
		public DateTime DayOfBirth { get { return dayOfBirth; } set { dayOfBirth = value; } }
		public string Sex { get { return sex; } set { sex = value; } }
		public string Diagnosis { get { return diagnosis; } set { diagnosis = value; } }
		public string Medication { get { return medication; } set { medication = value; } }
		public string Comment { get { return comment; } set { comment = value; } }
	}
}
