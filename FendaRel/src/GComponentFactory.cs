using System;
using System.Runtime.Remoting;
using System.Diagnostics;

namespace FendaRel
{
	/// <summary>
	/// Summary description for GComponentFactory.
	/// </summary>
	public class GComponentFactory
	{
		/// <summary>
		/// Lazy creation without locking, so concurrent first calls may build more than one
		/// instance.
		/// </summary>
		static GComponentFactory m_Instance			= null;
	
		/// <summary>
		/// Singleton Factory for creating GComponents.
		/// </summary>
		/// <returns>The one-and-only instance off the GComponentFactory.</returns>
		public static GComponentFactory GetInstance()
		{
            if (m_Instance == null)
            {
                m_Instance = new GComponentFactory();
            }
			return m_Instance;
		}
    
		/// <summary>
		/// Factory Method for creating a GComponent.
		/// </summary>
		/// <param name="assemblyName">.Net Assembly File Name Where the GComponent's executable resides</param>
		/// <param name="className">The class name of the GComponent to create.</param>
		/// <returns>An Instance of the specified GComponent, or null if it is not a GComponent.</returns>
		public GComponent CreateByName(String assemblyName, String className)
		{
			// check parameters
			Debug.Assert( assemblyName != null );
			Debug.Assert( className != null );
	    
            // reference the gcomponent class    
            return ObjectFactory.LoadObject(assemblyName, className) as GComponent;
		}
	}
}
