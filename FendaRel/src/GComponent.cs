/*
 * Abstract base for a pluggable component that holds an operation mode, user role, state,
 * description and name, and notifies listeners through ConfigurationChanged. Subclasses supply
 * Init, Configure and GetConfiguration. Description, Name, State and the configurator can only be
 * set from inside this assembly, and subclasses then reach the configurator through
 * m_GComponentConfigurator. Deriving from MarshalByRefObject lets instances be used by reference
 * across application domain boundaries.
 */
using System;

namespace FendaRel
{
	public abstract class GComponent : System.MarshalByRefObject
	{
		private OperationModes operationMode;

		protected GComponentConfigurator m_GComponentConfigurator;
		
		protected UserRoles m_UserRole;

		private GComponentState m_State;

		private GComponentDescription m_Description;

		public GComponentDescription Description { get { return m_Description; } internal set { m_Description = value; } } 
		private string m_Name;
		public string Name { get { return m_Name; } internal set { m_Name = value; } }

		public abstract void Init();
		public abstract void Configure(ConfigurationDataBase configuration);
		public abstract ConfigurationDataBase GetConfiguration();

		public virtual OperationModes OperationMode { get { return operationMode; } set { operationMode = value; } }
		public virtual UserRoles UserRole { get { return m_UserRole; } set { m_UserRole = value; } }
		public virtual GComponentState State { get { return m_State; } internal set { m_State = value; } }

		public event ConfigurationChangedEventHandler ConfigurationChanged; 
		
		/// <summary>
		/// Passes the given component to handlers, not this, so a caller can forward the change of
		/// another component.
		/// </summary>
		public virtual void OnConfigurationChanged(GComponent component)
		{
			if (ConfigurationChanged != null)
				ConfigurationChanged(component);
		}
		
		public virtual void SetConfigDirectory(string directory) {}
		public virtual void SetDataDirectory(string directory) {}
		
		internal void SetGComponentConfigurator(GComponentConfigurator configurator)
		{
			m_GComponentConfigurator = configurator;
		}
		
		protected virtual void StateChanged(GComponentState newState)
		{
		}
	}
}
