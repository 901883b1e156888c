using System;


namespace FendaRel
{
	/// <summary>
	/// This is the base class for configuration settings
	/// <para>May be derived by additional classes or interfaces</para>
	/// <para>Do not provide any public constructors (set them to private),</para>
	/// <para>so only its descendants can initialize it.</para>
	/// <para>Make all descendant classes Serializable</para>
	/// </summary>
	/// <status>int</status>
	[Serializable]
	public abstract class ConfigurationDataBase : ICloneable
	{
		//fields
		private string m_Name;

		//methods
		/// <summary>
		/// Each descendant class must provide its own Clone-Method
		/// <para>It should provide a deep copy of itself</para>
		/// </summary>
		public abstract object Clone();


		/// <summary>
		/// get/set-method for m_Name;
		/// <para>may be overwritten or hided, if necessary</para>
		/// </summary>
		public virtual string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}
	}
}
