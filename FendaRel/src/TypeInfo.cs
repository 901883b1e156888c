namespace FendaRel
{
	/// <summary>
	/// One entry of a configuration's .typeinfo file: the assembly file and full class name of a
	/// stored configuration type (see ConfigurationStore).
	/// </summary>
	public class TypeInfo
	{
		public string AssemblyName;
		public string ClassName;
	}
}
