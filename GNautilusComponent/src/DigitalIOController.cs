/*
 * Registers a device as an asynchronous signal source with the AsynchronSignalController returned
 * by GetInstance, together with the enabled subset of SignalDescriptions. UnregisterSignals
 * removes that source again. SignalDescriptions has to be assigned before RegisterSignals; a null
 * or empty list registers nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using FendaRel;

namespace GNautilusComponent
{
    /// <summary>
    /// Interface class for digital I/O control
    /// </summary>
    class DigitalIOController
    {
        #region members

        // List of signal descriptions
        private List<AsynchronSignalDescription> _signalDescriptions;

        // Asynchronous signal source
        private IAsynchronSignalSource _sourceDevice;

        #endregion members

        #region public properties

        /// <summary>
        /// Get/set signal descriptions
        /// </summary>
        public List<AsynchronSignalDescription> SignalDescriptions
        {
            get
            {
                return _signalDescriptions;
            }

            set
            {
                _signalDescriptions = value;
            }
        }

        #endregion public properties

        /// <summary>
        /// Constructor
        /// </summary>
        public DigitalIOController(IAsynchronSignalSource sourceDevice)
        {
            // This source object is passed to the controller for registering the source,
            // registering its descriptions and unregistering, so all three refer to the same
            // source.
            _sourceDevice = sourceDevice;
        }

        #region public methods

        /// <summary>
        /// Register signals at the asynchronous signal manager
        /// </summary>
        public void RegisterSignals()
        {
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();

            // When there are no descriptions even the source itself is not registered.
            if (SignalDescriptions != null && SignalDescriptions.Count > 0)
            {
                // Only enabled descriptions are passed on. If all are disabled, the source is
                // still registered, but with an empty list.
                List<AsynchronSignalDescription> enabledSignalDescriptions = new List<AsynchronSignalDescription>();
                foreach (var sd in SignalDescriptions)
                {
                    if (sd.IsEnabled)
                    {
                        enabledSignalDescriptions.Add(sd);
                    }
                }
                // The source is registered before the descriptions that are keyed by it.
                controller.RegisterSignalSource(_sourceDevice);
                controller.RegisterSignalDescription(_sourceDevice, enabledSignalDescriptions);
            }
        }

        /// <summary>
        /// Unregister signals at the asynchronous signal manager
        /// </summary>
        public void UnregisterSignals()
        {
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();
            // Called without checking whether RegisterSignals registered anything.
            controller.UnregisterSignalSource(_sourceDevice);
        }

        #endregion public methods
    }
}
