namespace FendaRel
{
	using System.Collections.Generic;

	public partial class AsynchronSignalController
	{
		///<summary>
		///All descriptions of all registered sources in one list.
		///</summary>
		public List<AsynchronSignalDescription> GetAllRegisteredSignalDescriptions()
		{
			List<AsynchronSignalDescription> descriptions = new List<AsynchronSignalDescription>();
			foreach (List<AsynchronSignalDescription> sourceDescriptions in m_AsynchronSignalDictionary.Values)
			{
				descriptions.AddRange(sourceDescriptions);
			}
			return descriptions;
		}
	}
}
