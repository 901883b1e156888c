/*
 * Describes a loadable component and its menu entries: whether to load it, the assembly and class
 * to create, a display name, a classification, and MenuDescription items that give a parent menu,
 * a position and the form class to open. Both classes copy themselves deeply, cloning each string
 * and each menu entry, so a copy can be edited without touching the original.
 * GComponentDescription extends ConfigurationDataBase and overrides its Clone.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
	[Serializable]
	public class MenuDescription : System.ICloneable
	{
		private string name;
		private string superMenuName;
		private int position;

		private string formAssemblyName;
		private string formClassName;

		public string Name { get { return name; } set { name = value; } }
		public string SuperMenuName { get { return superMenuName; } set { superMenuName = value; } }
		public int	Position { get { return position; } set { position = value; } }
		public string FormAssemblyName { get { return formAssemblyName; } set { formAssemblyName = value; } }
		public string FormClassName { get { return formClassName; } set  { formClassName = value; } }

		/// <summary>
		/// Calls Clone on every string field, so a null name, superMenuName, formAssemblyName or
		/// formClassName throws NullReferenceException; each of them must be set before copying.
		/// </summary>
		public virtual object Clone()
		{
			MenuDescription clone;
			string strClone;

			clone = new MenuDescription();

			strClone = name;
			clone.name = (string)strClone.Clone();

			strClone = superMenuName;
			clone.superMenuName = (string)strClone.Clone();

			clone.position = this.position;

			strClone = formAssemblyName;
			clone.formAssemblyName = (string)strClone.Clone();

			strClone = formClassName;
			clone.formClassName = (string)strClone.Clone();

			return clone;
		}
	}

	[Serializable]
	public class GComponentDescription : ConfigurationDataBase
	{
		private bool load;
		private string assemblyName;
		private string className;
		private string niceName;
		private GComponentClassification classification;

		System.Collections.Generic.List<MenuDescription> m_MenuDescriptionList;

		public bool Load { get { return load; } set { load = value; } }
		public string AssemblyName { get { return assemblyName; } set { assemblyName = value; } }
		public string ClassName { get { return className; } set { className = value; } }
		public string NiceName { get { return niceName; } set { niceName = value; } }
		public GComponentClassification Classification { get { return classification; } set { classification = value; } }
		public System.Collections.Generic.List<MenuDescription> MenuDescriptionList { get { return m_MenuDescriptionList; } set { m_MenuDescriptionList = value; } }

		public override object Clone()
		{
			GComponentDescription clone;
			string strClone;

			clone = new GComponentDescription();
			// Name is inherited from ConfigurationDataBase; like assemblyName, className and
			// niceName below it, it must be non-null or this call throws.
			clone.Name = (string)Name.Clone();

			clone.load = this.load;

			strClone = assemblyName;
			clone.assemblyName = (string)strClone.Clone();

			strClone = className;
			clone.className = (string)strClone.Clone();

			strClone = niceName;
			clone.niceName = (string)strClone.Clone();

			clone.classification = (GComponentClassification)classification;

			// A null m_MenuDescriptionList on this object throws.
			clone.m_MenuDescriptionList = new List<MenuDescription>();
			// Each entry is cloned through MenuDescription.Clone, so a null entry, or an entry
			// with a null string, also throws.
			foreach (MenuDescription entry in m_MenuDescriptionList)
				clone.m_MenuDescriptionList.Add((MenuDescription)entry.Clone());

			return clone;
		}
	}
}
