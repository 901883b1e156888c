/*
 * Keeps one registry of signal descriptions for each source object, assigns their IDs, and passes
 * signals from registered sources on to its own subscribers. Sources connect through
 * RegisterSignalSource, whose handler re-raises each signal with this controller as the sender.
 * The register and unregister methods change the registry and raise SignalDescriptionsRegistered
 * or SignalDescriptionsUnregistered, so listeners can rebuild their caches. A backup dictionary
 * lets one stored set take over for a while: RegisterStoredSignalDescription saves and unregisters
 * the other sources, and unregistering the stored source restores them.
 */
namespace FendaRel
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	public partial class AsynchronSignalController : MarshalByRefObject, IAsynchronSignalSource
	{

		/// <summary>
		/// Handlers are kept in m_AsynchronSignalDelegate, which RaiseAsynchronSignalEvent walks;
		/// Combine and Remove return new delegates, and a null value leaves the list unchanged.
		/// </summary>
		public virtual event AsynchronSignalDelegate NewAsynchronSignal
		{
			add
			{
				m_AsynchronSignalDelegate = (AsynchronSignalDelegate)System.Delegate.Combine(m_AsynchronSignalDelegate, value);
			}
			remove
			{
				m_AsynchronSignalDelegate = (AsynchronSignalDelegate)System.Delegate.Remove(m_AsynchronSignalDelegate, value);
			}
		}



		public virtual event AsynchronSignalDescriptionChangedDelegate SignalDescriptionsRegistered;

		protected virtual void raise_SignalDescriptionsRegistered(object source, List<AsynchronSignalDescription> descriptions)
		{
			// Copying the event to a local first means that a handler removed between the null
			// check and the call cannot leave a null delegate to invoke.
			AsynchronSignalDescriptionChangedDelegate tmpDelegate = SignalDescriptionsRegistered;
			if (tmpDelegate != null)
			{
				tmpDelegate(source, descriptions);
			}
		}

		public virtual event AsynchronSignalDescriptionChangedDelegate SignalDescriptionsUnregistered;

		protected virtual void raise_SignalDescriptionsUnregistered(object source, List<AsynchronSignalDescription> descriptions)
		{
			// Uses the same local-copy pattern as raise_SignalDescriptionsRegistered.
			AsynchronSignalDescriptionChangedDelegate tmpDelegate = SignalDescriptionsUnregistered;
			if (tmpDelegate != null)
			{
				tmpDelegate(source, descriptions);
			}
		}
		//statics...
		private static AsynchronSignalController m_Instance = null;
		//fields
		private AsynchronSignalDelegate m_AsynchronSignalDelegate;
		/// <summary>
		/// Maps each source object to the description list it registered.
		/// </summary>
		private Dictionary<object, List<AsynchronSignalDescription>> m_AsynchronSignalDictionary;
		/// <summary>
		/// Holds the sources set aside by RegisterStoredSignalDescription; while it is non-empty,
		/// UnregisterSignalSource takes the restore path.
		/// </summary>
		private Dictionary<object, List<AsynchronSignalDescription>> m_AsynchronSignalDictionaryBackup;
		/// <summary>
		/// Next ID to hand out; it only increments, so IDs are not reused during the controller's
		/// lifetime.
		/// </summary>
		private uint m_SignalCounter;



		//methods
		private AsynchronSignalController()
		{
			m_AsynchronSignalDictionary = new Dictionary<object, List<AsynchronSignalDescription>>();
			m_AsynchronSignalDictionaryBackup = new Dictionary<object, List<AsynchronSignalDescription>>();
			m_SignalCounter = 0;
    }


		///<summary>
		///Provides the singleton AsynchronSignalController instance.
		///</summary>
		public static AsynchronSignalController GetInstance()
		{
			// The instance is created on the first call; the constructor is private, so this
			// method is the only way to obtain an instance.
			if (m_Instance == null)
			{
				m_Instance = new AsynchronSignalController();
			}
			return m_Instance;
		}

		///<summary>
		///Provides the AsynchronSignalDescription for the specified signal ID.
		///<para>The return value will be null in case nothing is found.</para>
		///</summary>
		public AsynchronSignalDescription GetAsynchronSignalDescription(int signalID)
		{
			// Linear search by ID; the first match wins, and null is returned when the list is
			// empty or no ID matches.
			List<AsynchronSignalDescription> descriptions = GetAllRegisteredSignalDescriptions();

			if (descriptions.Count == 0)
			{
				return null;
			}
			else
			{
				foreach (AsynchronSignalDescription description in descriptions)
				{
					if (description.ID == signalID)
					{
						return description;
					}
				}
			}

			return null;
		}

		public void RegisterSignalDescription(object source, List<AsynchronSignalDescription> signalDescriptionList)
		{
			// A source that registers again has its old list replaced, and no Unregistered event
			// is raised for the list it replaces.
			if (m_AsynchronSignalDictionary.ContainsKey(source))
			{
				m_AsynchronSignalDictionary.Remove(source);
			}
			foreach (AsynchronSignalDescription description in signalDescriptionList)
			{
				// IDs are written onto the caller's description objects. Example: with the counter
				// at 5, a list of three gets IDs 5, 6 and 7 and the counter ends at 8; registering
				// the same objects again gives them new IDs.
				uint id = m_SignalCounter;
				m_SignalCounter++;
				description.ID = (int)id;
			}
			m_AsynchronSignalDictionary.Add(source, signalDescriptionList);

			raise_SignalDescriptionsRegistered(this, signalDescriptionList);
		}

		///<summary>
		///Stores all references of registered AsynchronSignalSources and removes all registrations.
		///</summary>
		public void RegisterStoredSignalDescription(object source, List<AsynchronSignalDescription> signalDescriptionList)
		{
			// Looping over this copy lets UnregisterAsynchronSignalDescriptions remove entries
			// from the live dictionary without disturbing the loop; each removal raises
			// Unregistered.
			m_AsynchronSignalDictionaryBackup = new Dictionary<object, List<AsynchronSignalDescription>>(m_AsynchronSignalDictionary);

			foreach (object key in m_AsynchronSignalDictionaryBackup.Keys)
			{
				UnregisterAsynchronSignalDescriptions(key);
			}
			m_AsynchronSignalDictionary.Clear();
			// From here on, the given source is the only registered one until
			// UnregisterStoredAsynchronSignalDescriptions restores the backup.
			m_AsynchronSignalDictionary.Add(source, signalDescriptionList);

			raise_SignalDescriptionsRegistered(this, signalDescriptionList);
		}

		public void RegisterSignalSource(IAsynchronSignalSource signalSource)
		{
			// The handler is attached only when this object is not already a key in the
			// description dictionary.
			if (!m_AsynchronSignalDictionary.ContainsKey(signalSource))
			{
				signalSource.NewAsynchronSignal += new AsynchronSignalDelegate(AsynchronSignalHandler);
			}
		}

		public void UnregisterAsynchronSignalDescriptions(object source)
		{
			if (m_AsynchronSignalDictionary.ContainsKey(source))
			{
				List<AsynchronSignalDescription> descriptions = m_AsynchronSignalDictionary[source];
				m_AsynchronSignalDictionary.Remove(source);
				raise_SignalDescriptionsUnregistered(source, descriptions);
			}
		}
    

		public void UnregisterStoredAsynchronSignalDescriptions(object source)
		{
			// The stored source is removed and announced first; then every remaining registration
			// is announced as unregistered too. Looping over the snapshot list keeps the loop
			// independent of the Clear that follows.
			if (m_AsynchronSignalDictionary.ContainsKey(source))
			{
				List<AsynchronSignalDescription> descriptions = m_AsynchronSignalDictionary[source];
				m_AsynchronSignalDictionary.Remove(source);
				raise_SignalDescriptionsUnregistered(source, descriptions);
			}
			foreach (KeyValuePair<object, List<AsynchronSignalDescription>> pair in new List<KeyValuePair<object, List<AsynchronSignalDescription>>>(m_AsynchronSignalDictionary))
			{
				raise_SignalDescriptionsUnregistered(pair.Key, pair.Value);
			}
			m_AsynchronSignalDictionary.Clear();
			// The stored source is dropped from the backup so that it is not restored with the
			// others.
			m_AsynchronSignalDictionaryBackup.Remove(source);

      // Restores every other source saved in the backup and raises Registered for each list, so painters
      // rebuild their bitmaps.
      foreach (KeyValuePair<object, List<AsynchronSignalDescription>> pair in m_AsynchronSignalDictionaryBackup)
			{
				m_AsynchronSignalDictionary.Add(pair.Key, pair.Value);
				raise_SignalDescriptionsRegistered(this, pair.Value);
			}
			// Clearing the backup returns the controller to the normal state that
			// UnregisterSignalSource checks for.
			m_AsynchronSignalDictionaryBackup.Clear();
		}

		public void UnregisterSignalSource(IAsynchronSignalSource signalSource)
		{
			signalSource.NewAsynchronSignal -= new AsynchronSignalDelegate(AsynchronSignalHandler);

			// An empty backup means no stored set is active, so a plain removal is enough;
			// otherwise the removal also restores the saved sources.
			if (m_AsynchronSignalDictionaryBackup.Count == 0)
			{
				UnregisterAsynchronSignalDescriptions(signalSource);
			}
			else
			{
				UnregisterStoredAsynchronSignalDescriptions(signalSource);
			}
		}

		private void AsynchronSignalHandler(object source, AsynchronSignal signal)
		{
			// Re-raises the signal with this controller as the source, so subscribers see one
			// sender wherever the signal came from.
			RaiseAsynchronSignalEvent(this, signal);
		}

		private void RaiseAsynchronSignalEvent(object source, AsynchronSignal signal)
		{
			if (m_AsynchronSignalDelegate != null)
			{
				// Each handler is called in turn on the raising thread; an exception in one
				// handler stops the later ones.
				Delegate[] invkL = m_AsynchronSignalDelegate.GetInvocationList();
				for (int del = 0; del < invkL.Length; del++)
				{
					((AsynchronSignalDelegate)invkL[del])(source, signal);
				}
			}
		}

	}

}
