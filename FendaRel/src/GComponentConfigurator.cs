/*
 * Reads GComponent descriptions from a configuration file, creates each described component by
 * assembly and class name, and keeps it in a name-keyed repository as it moves through the LOADED,
 * INITIALIZED and ACTIVATED states. GetInstance builds one process-wide instance and reads the
 * file at once. Callers then run LoadGComponents, then InitializeGComponent for each name, because
 * activation accepts only INITIALIZED or ACTIVATED components. Events report loads, load errors,
 * activation and deactivation, and the query methods filter snapshots of the repository by state
 * or classification.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.Remoting.Contexts;

namespace FendaRel
{
	/// <summary>
	/// GComponent Configurator. The main class for 
	/// configuration driven GComponent based applications.
	/// It reads the configuration file for the GComponents that need to 
	/// be initialized for the application.
	/// </summary>
[Synchronization]
	public class GComponentConfigurator : ContextBoundObject
	{
		/// <summary>
		/// Set by the first GetInstance call and never cleared.
		/// </summary>
		static GComponentConfigurator		m_Instance							= null;
		
		// configuration file containing all GComponent descriptions
		public String ConfigurationFileName
		{
			get
			{
				return(this.m_ConfigurationFileName);
			}
			// Changing the name reloads nothing, because the file is read only once, from Init.
			set
			{
				this.m_ConfigurationFileName	= value;
			}
		}
		
		/// <summary>
		/// Invoked when a GComponent is loaded.
		/// </summary>
		public event GComponentStateChangedHandler		OnGComponentLoaded				= null;
		
		/// <summary>
		/// Invoked when a GComponent is activated.
		/// </summary>
		public event GComponentStateChangedHandler		OnGComponentActivated			= null;
		
		/// <summary>
		/// Invoked when a GComponent is deactivated.
		/// </summary>
		public event GComponentStateChangedHandler		OnGComponentDeactivated			= null;
		
		/// <summary>
		/// Invoked when some error occurs while loading a GComponent.
		/// </summary>
		public event GComponentLoadErrorHandler			OnGComponentLoadError			= null;

		private ConfigurationCollection		m_GComponentDescriptions;
		
		/// <summary>
		/// Components keyed by description name. The repository's Add rejects duplicate names.
		/// </summary>
		private GComponentRepository		m_GComponentRepository;

		private String						m_ConfigurationFileName;

		private GComponentConfigurator()
		{
		}
			
		private void Init(String ConfigurationFileName)
		{
			// A fresh empty collection is set first, and LoadConfiguration then replaces it with
			// the one loaded from the file.
			m_Instance.m_GComponentDescriptions			= new ConfigurationCollection();
			m_Instance.m_GComponentRepository			= new GComponentRepository(); 
			m_Instance.ConfigurationFileName			= ConfigurationFileName;
			LoadConfiguration();
		}
		
		private void LoadConfiguration()
		{
			try
			{
				this.m_GComponentDescriptions			= ConfigurationStore.LoadConfiguration(this.ConfigurationFileName);
			}
			catch(System.Exception ex)
			{
				Logger.GetInstance().LogMessage("Error while Loading the Configuration: " + ex.Message);
				// Any load failure is logged and rethrown as ConfigurationException, with the
				// original exception as the inner exception.
				throw new ConfigurationException("Error while Loading the Configuration",ex);
			}
		}
		
		/// <summary>
		/// Activate the GComponent with the name
		/// </summary>
		/// <param name="name">name of the GComponent to be activated.</param>
		public void ActivateGComponent(String name)
		{
			GComponent				gComponent						= this.m_GComponentRepository.Get(name);

			if(gComponent == null)
			{
				throw new ConfigurationException("GComponent : " + name + 
					" not loaded. Check the application configuration file.");
			}
			
			// LOADED components must pass through InitializeGComponent first. Activating a
			// component that is already active succeeds again and raises the event again.
			if(gComponent.State != GComponentState.INITIALIZED && 
				gComponent.State != GComponentState.ACTIVATED)
			{
				throw new ConfigurationException("GComponent : " + name + 
					". Invalid state transition. Current State: " + gComponent.State);
			}

			// The state is set before the event, so handlers see ACTIVATED.
			gComponent.State					= GComponentState.ACTIVATED;
			if(this.OnGComponentActivated != null)
			{
				this.OnGComponentActivated(gComponent);
			}
		}
		
		/// <summary>
		/// Deactivate the GComponent with the name
		/// </summary>
		/// <param name="name">name of the GComponent to be deactivated.</param>
		public void DeActivateGComponent(String name)
		{
			GComponent				gComponent						= this.m_GComponentRepository.Get(name);

			if(gComponent == null)
			{
				throw new ConfigurationException("GComponent : " + name + 
					" not loaded. Check the application configuration file.");
			}
			
			// Only ACTIVATED components can be deactivated, and they return to INITIALIZED. Any
			// other state, including INITIALIZED, throws.
			if(gComponent.State == GComponentState.ACTIVATED)
			{
				gComponent.State				= GComponentState.INITIALIZED;
				if(this.OnGComponentDeactivated != null)
				{
					this.OnGComponentDeactivated(gComponent);
				}
			}
			else
			{
				throw new ConfigurationException("GComponent : " + name + 
					". Invalid state transition. Current State: " + gComponent.State);
			}
		}

		public List<GComponent> GetActivatedGComponents()
		{
			List<GComponent>		activatedComponents				= new List<GComponent>();
			// Each query builds a new list from a fresh snapshot. Its order follows
			// HybridDictionary enumeration, which need not match load order.
			foreach(GComponent gComponent in this.m_GComponentRepository.GetAll())
			{
				if(gComponent.State == GComponentState.ACTIVATED)
				{
					activatedComponents.Add(gComponent);
				}
			}
			return(activatedComponents);
		}

		public List<GComponent> GetGComponentsByClassification(GComponentClassification classification)
		{
			List<GComponent>		gComponents						= new List<GComponent>();
			foreach(GComponent gComponent in this.m_GComponentRepository.GetAll())
			{
				if(gComponent.Description.Classification == classification)
				{
					gComponents.Add(gComponent);
				}
			}
			return(gComponents);
		}

		public List<GComponent> GetInitializedGComponents()
		{
			List<GComponent>		initializedComponents			= new List<GComponent>();
			foreach(GComponent gComponent in this.m_GComponentRepository.GetAll())
			{
				if(gComponent.State == GComponentState.INITIALIZED)
				{
					initializedComponents.Add(gComponent);
				}
			}
			return(initializedComponents);
		}

		public List<GComponent> GetLoadedComponents()
		{
			return(this.m_GComponentRepository.GetAll());
		}

		public GComponent GetGComponent(String name)
		{
            GComponent gComponent;
            try
            {
                // Get returns null for an unknown name instead of throwing, so the catch runs only
                // when the lookup itself fails, as it does for a null name.
                gComponent = this.m_GComponentRepository.Get(name); 
            }
            catch (Exception ex)
            {
                Logger.GetInstance().LogMessage("GComponentConfigurator: GComponent not found : " + name);
                throw ex;
            }
			return(gComponent);
		}

		/// <summary>
		/// Singleton Factory method.
		/// Gets the instance of GComponentConfigurator based on this configuration file.
		/// </summary>
		public static GComponentConfigurator GetInstance(String configurationFileName)
		{
            // Only the first call creates and loads. Later calls return the same instance and
            // ignore their file name: GetInstance("b") after GetInstance("a") still holds the
            // descriptions from "a".
            if (m_Instance == null)
            {
                m_Instance = new GComponentConfigurator();
                m_Instance.Init(configurationFileName);
            }
            return (m_Instance);
		}
		
		public GComponentState GetGComponentState(String name)
		{
			return(this.GetGComponent(name).State);
		}
		
		/// <summary>
		/// Initialize a GComponent
		/// </summary>
		/// <param name="name">name of the GComponent to be initialized.</param>
		public void InitializeGComponent(String name)
		{
			GComponent				gComponent						= this.m_GComponentRepository.Get(name);
			if(gComponent == null)
			{
				throw new ConfigurationException("Component \"" + name + "\" is not loaded");
			}

			// The current state is not checked, so any loaded component can be initialized again.
			// If Init throws, the state stays as it was and the failure is wrapped in
			// ConfigurationException.
			try
			{
				gComponent.Init();
			}
			catch(Exception ex) 
			{
				String	errorMessage										= "Component \"" + name + "\"" +
					" has thrown an exception on invoking the init() method";
				Logger.GetInstance().LogMessage(errorMessage);
				throw new ConfigurationException(errorMessage, ex);
			}

			gComponent.State					= GComponentState.INITIALIZED;
		}
		
		/// <summary>
		/// Load all the GComponents specified in the Class Configuration File.
		/// </summary>
		public void LoadGComponents()
		{
			GComponentFactory		gComponentFactory				= GComponentFactory.GetInstance();
			String					gComponentName					= null;
			// Each description gets its own try block, so a failing component is logged and
			// reported through OnGComponentLoadError while the rest still load.
			foreach(GComponentDescription gComponentDescription in this.m_GComponentDescriptions)
			{
				try
				{
					gComponentName				= gComponentDescription.Name;
					// Names that fail the feature check are skipped with a log line and no event.
					if(FeatureTest.IsFeatureAvailable(gComponentName))
					{
						// CreateByName yields null when the class is not a GComponent. The next
						// line then throws, and the catch below reports the failure.
						GComponent gComponent	= gComponentFactory.CreateByName(gComponentDescription.AssemblyName, gComponentDescription.ClassName);
						gComponent.Name			= gComponentDescription.Name;
						gComponent.Description	= gComponentDescription;
						gComponent.State		= GComponentState.LOADED;
						
						gComponent.SetGComponentConfigurator(this);
						// If LoadGComponents is called a second time, each Add fails on the
						// existing name, so every component that passes the feature check is
						// reported as a load error.
						this.m_GComponentRepository.Add(gComponentDescription.Name, gComponent );
						
						Logger.GetInstance().LogMessage("Loaded GComponent: " + gComponent.Name );
                    
		                // send an notification that a GComponent loaded
		                if(this != null && this.OnGComponentLoaded != null)
		                {
			                this.OnGComponentLoaded( gComponent );
		                }
		            }
		            else
		            {
			            Logger.GetInstance().LogMessage( "Did not load GComponent named : " + gComponentName + " because Dongle does not support this Feature" );
		            }
		        }
		        catch( Exception y )
		        {
			        Logger.GetInstance().LogMessage("Error loading Component: " + gComponentName + "  Exception Message: " + y.Message + " CallStack: " + y.StackTrace);
			        if(this != null && this.OnGComponentLoadError != null) 
			        {
				        this.OnGComponentLoadError( gComponentDescription.Name, y );
			        }
		        }
            }
		}

		/// <summary>
		/// Static and independent of any instance: writes the given collection to the given file
		/// without touching the loaded descriptions.
		/// </summary>
		public static void SaveConfiguration(String configurationFileName, ConfigurationCollection configuration)
		{
			try
			{
				ConfigurationStore.SaveConfiguration(configurationFileName, configuration);
			}
			catch(System.Exception ex)
			{
				Logger.GetInstance().LogMessage("Error while Saving the Configuration: Exception Message: " + ex.Message + " CallStack: " + ex.StackTrace );
				throw new ConfigurationException("Error while Saving the Configuration",ex);
			}
		}


	}
}
