using System;

namespace FendaRel
{
	[Serializable]
	public class CompanyDescription
	{
		private string name;
		private string institute;
		private string departement;
		private string investigator;
		/// <summary>
		/// The @ prefix lets the C# keyword operator serve as a field name.
		/// </summary>
		private string @operator;
		private string copyRightText;
		private string logoFileName;

		public string Name { get { return name; } set { name = value; } }
		public string Institute { get { return institute; } set { institute = value; } }
		public string Departement { get { return departement; } set { departement = value; } }
		public string Investigator { get { return investigator; } set { investigator = value; } }
		public string Operator { get { return @operator; } set { @operator = value; } }
		public string CopyRightText { get { return copyRightText; } set { copyRightText = value; } }
		public string LogoFileName { get { return logoFileName; } set { logoFileName = value; } }
	}
}
