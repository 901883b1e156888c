using System;
using System.Windows.Forms;

namespace FendaRel
{
    /// <summary>
    /// Base class of all data acquisition device components.
    /// </summary>
    public abstract class DAQDeviceGComponent : DeviceGComponent
    {
        #region public methods

        /// <summary>
        /// Starts the acquisition.
        /// </summary>
        public abstract void StartSynchronDataAcquisition();

        /// <summary>
        /// Stops the acquisition.
        /// </summary>
        public abstract void StopSynchronDataAcquisition();
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the current acquisition task information.
        /// </summary>
        public abstract AcquisitionTaskDescription AcquisitionTaskInfo
        {   get;    }

        /// <summary>
        /// Returns the current device information.
        /// </summary>
        public abstract DAQDeviceDescription DeviceDescription
        {  get;  }
        /// <summary>
        /// Returns the current device capabilities.
        /// </summary>
        public abstract DAQDeviceCapabilities DeviceCapabilities
        {   get;  }
        /// <summary>
        /// Gets a value indicating whether the device records data on its own.
        /// 
        /// This is false by default; derived devices may override it.
        /// </summary>
        public virtual bool StandaloneRecording
        {
            // The base always reports false, and its setter ignores the value, so derived classes
            // must override both accessors to change it.
            get { return false; }
            protected set
            {
            }
        }

        /// <summary>
        /// Indicates whether recording is allowed by the current method.
        /// This is true by default; setting the value raises RecordingAllowedPropertyChanged.
        /// </summary>
        public virtual bool RecordingAllowed
        {
            // The getter always returns true here; the setter stores nothing and only raises
            // RecordingAllowedPropertyChanged, whatever value is given.
            get { return true; }
            protected set
            {
                raise_RecordingAllowedPropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the current sample number.
        /// </summary>
        public virtual ulong CurrentSampleNumber
        {
            get { return m_CurrentSampleNr; }
            set { m_CurrentSampleNr = value; }
        }
        /// <summary>
        /// Unsigned, unlike the long sample numbers used by DataTransfer.
        /// </summary>
        ulong m_CurrentSampleNr = 0;

        #endregion

        #region Events
        public virtual event AbnormalAcquisitionStopEventHandler AbnormalAcquisitionStop;
        public virtual event EventHandler StandaloneRecordingPropertyChanged;
        public virtual event EventHandler RecordingAllowedPropertyChanged;
        #endregion

        #region Event Handler Methods
        protected virtual void raise_AbnormalAcquisitionStop(string reason)
        {
            AbnormalAcquisitionStopEventHandler evt = AbnormalAcquisitionStop;
            if (evt != null)
                evt(reason);
        }
        protected virtual void raise_StandaloneRecordingPropertyChanged(object sender, EventArgs e)
        {
            EventHandler evt = StandaloneRecordingPropertyChanged;
            if (evt != null)
                evt(sender, e);
        }
        protected virtual void raise_RecordingAllowedPropertyChanged(object sender, EventArgs e)
        {
            EventHandler evt = RecordingAllowedPropertyChanged;
            if (evt != null)
                evt(sender, e);
        }
        #endregion

        /// <summary>
        /// This method is called from the device driver, hence all nessesary informations abount the current device condition is available.
        /// The information must not necesserily obtained from the device driver, but may be given from other informations, e.g. device condition
        /// </summary>
        /// <param name="reason">The reason of the failure.</param>
        public virtual void OnAbnormalAcquisitionStop(string reason)
        {
            // Drivers report a failure through this method; overrides that do not call the base
            // keep AbnormalAcquisitionStop from being raised.
            raise_AbnormalAcquisitionStop(reason);
        }

        /// <summary>
        /// Prepares the dialog that is shown when the device is started, if nessesary
        /// </summary>
        public virtual System.Windows.Forms.Form  GetStartAcquisitionDialog()
        {
            // Null means no dialog is shown; derived devices return a form when they need one.
            return null;
        }

        /// <summary>
        /// Prepares the dialog that is shown when the device is stopped, if nessesary
        /// </summary>
        public virtual System.Windows.Forms.Form GetStopAcquisitionDialog()
        {
            return null;
        }

        /// <summary>
        /// Reads digital input value from specified channel.
        /// </summary>
        /// <param name="channel">The channel to read value from.</param>
        /// <returns>True if high, False if low.</returns>
        public virtual bool ReadDigitalIO(DigitalInputChannel channel)
        {
            // Devices without digital input keep this default and throw DeviceException, so
            // callers should expect that exception.
            throw new DeviceException("Digital Input not supported");
        }

        /// <summary>
        /// Writes a digital value to a specified output channel.
        /// </summary>
        /// <param name="channel">Channel to write to.</param>
        /// <param name="value">
        /// Value to write. True is high, False is low.
        /// </param>
        public virtual void WriteDigitalIO(DigitalOutputChannel channel, bool value)
        {
            // Devices without digital output keep this default and throw DeviceException.
            throw new DeviceException("Digital Output not supported");
        }
    }
}
