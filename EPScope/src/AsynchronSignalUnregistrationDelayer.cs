using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FendaRel;

namespace EPScope
{
    /// <summary>
    /// Delays the unregistration of signals on all registered applications.
    /// </summary>
    /// <remarks>
    /// This is a workaround for the shortcoming that GDS does not provide OnChanged or similar events:
    /// For some signal processor controls, we need to adapt available UI options whenever the signal resources
    /// (i.e. the signal descriptions) are modified. As GDS does not provide any OnChanged, or similar events,
    /// asynchronous signals need to be unregistered combined with a short delay to get to know whether 
    /// 
    /// a) a specific signal was removed and does not exist anymore, or
    /// b) a specific signal was unregistered but needs to be registered again.
    /// </remarks>
    internal class AsynchronSignalUnregistrationDelayer
    {
        #region Fields
        /// <summary>
        /// Signals waiting out the delay, grouped by the source that unregistered them. A signal
        /// registered again before the timer fires is removed from its list here.
        /// </summary>
        private Dictionary<object, List<AsynchronSignalDescription>> _unregisteredSignals;
        /// <summary>
        /// This is a Windows Forms timer, so Tick runs on the UI thread. Event handlers can
        /// therefore touch controls directly.
        /// </summary>
        private Timer _unregisteredSignalsTimer;
        private const int DefaultUnregistrationDelayMilliseconds = 100;
        /// <summary>
        /// Guards the dictionary, since register and unregister calls may arrive from threads other
        /// than the UI thread.
        /// </summary>
        private object _syncRoot;
        #endregion

        #region Events
        /// <summary>
        /// Occurs when asynchronous signal descriptions have not been registered again within a specific time span.
        /// </summary>
        public event EventHandler SignalDescriptionsUnregistered;
        #endregion

        #region Event Invokation
        /// <summary>
        /// Raises the <see cref="E:SignalDescriptionsUnregistered" /> event
        /// </summary>
        protected void OnSignalDescriptionsUnregistered()
        {
            EventHandler handler = SignalDescriptionsUnregistered;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
       
        /// <summary>
        /// Initializes a new instance of the <see cref="AsynchronSignalUnregistrationDelayer" /> class.
        /// </summary>
        public AsynchronSignalUnregistrationDelayer()
        {
            _unregisteredSignals = new Dictionary<object, List<AsynchronSignalDescription>>();
            _syncRoot = new object();
            _unregisteredSignalsTimer = new Timer();
            _unregisteredSignalsTimer.Enabled = false;
            _unregisteredSignalsTimer.Interval = DefaultUnregistrationDelayMilliseconds;
            _unregisteredSignalsTimer.Tick += UnregisteredSignalsTimer_Tick;
        }

        /// <summary>
        /// Registers the previously unregistered signal descriptions.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="asynchronSignalDescriptionList">The asynchron signal description list.</param>
        public void RegisterSignalDescriptions(object source, List<AsynchronSignalDescription> asynchronSignalDescriptionList)
        {
            lock (_syncRoot)
            {
                // A register call for a source with nothing pending changes nothing. It never
                // creates an entry.
                if (_unregisteredSignals.ContainsKey(source))
                {
                    foreach (AsynchronSignalDescription asynchronSignalDescription in asynchronSignalDescriptionList)
                    {
                        _unregisteredSignals[source].Remove(asynchronSignalDescription);
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters signal descriptions it which are to be unregistered after a specific (delay) time.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="asynchronSignalDescriptionList">The asynchron signal description list.</param>
        public void UnregisterSignalDescriptions(object source, List<AsynchronSignalDescription> asynchronSignalDescriptionList)
        {
            lock (_syncRoot)
            {
                if (!_unregisteredSignals.ContainsKey(source))
                {
                    _unregisteredSignals[source] = new List<AsynchronSignalDescription>();
                }

                // Duplicates are kept. Remove in RegisterSignalDescriptions takes out only one
                // occurrence per call.
                _unregisteredSignals[source].AddRange(asynchronSignalDescriptionList);
            }
            // Stopping before starting restarts the full delay. Each new unregistration postpones
            // the event, so a burst of calls raises it only once, 100 ms after the last call.
            _unregisteredSignalsTimer.Stop();
            _unregisteredSignalsTimer.Start();
        }

        /// <summary>
        /// Fired when an interval of time has elapsed and causes "unregisterd" (i.e. deleted) asynchron signal descriptions
        /// (i.e. string names) to be invalidated.
        /// </summary>
        private void UnregisteredSignalsTimer_Tick(object sender, EventArgs e)
        {
            // Stops first so the event fires once per burst rather than every interval.
            _unregisteredSignalsTimer.Stop();
            lock (_syncRoot)
            {
                // Everything still pending after the delay is treated as gone. The list only has
                // to last until the event is raised, so it is cleared before subscribers run.
                _unregisteredSignals.Clear();
            }
            OnSignalDescriptionsUnregistered();
        }
    }
}
