/*
 * Wraps one XmlString holding an electrode montage and copies it on Clone, carrying an unset
 * montage over as null.
 */
using System;

namespace FendaRel
{
	[Serializable]
	public class ElectrodeMontageDefinition : System.ICloneable
	{
		private XmlString electrodeMontage = null;
		public XmlString ElectrodeMontage { get { return electrodeMontage; } set { electrodeMontage = value; } }

		public virtual object Clone()
		{
			ElectrodeMontageDefinition clone = new ElectrodeMontageDefinition();
			clone.electrodeMontage = electrodeMontage != null ? (XmlString) electrodeMontage.Clone() : null;

			return clone;
		}
	}
}
