namespace FendaRel
{
	/// <summary>
	/// Base class of all device components.
	/// </summary>
	public abstract class DeviceGComponent : GComponent
	{
        #region public methods
		/// <summary>
        /// Opens the device or all available devices
        /// </summary>
        public abstract void OpenDevice();
        
        /// <summary>
        /// Closes the device or all opened devices
        /// </summary>
        public abstract void CloseDevice();
        
        /// <summary>
        /// Scans the available devices and fills the device info.
        /// </summary>
        /// <returns></returns>
        public abstract DeviceInfo ScanDevices();
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Sets the selected device
        /// </summary>
        /// <param name="selectedDevices">DeviceInfo with selected devices</param>
        public abstract void SelectedDevices(DeviceInfo selectedDevices);
        #endregion
        #region Public Properties
        /// <summary>
        /// Indicates wether this device is autodetectable or has to be added manually
        /// </summary>
        public virtual bool Autodetectable
        {
            // Defaults to false, so a device is treated as added by hand unless it sets this.
            get { return m_Autodetectable; }
            set { m_Autodetectable = value; }
        }
        bool m_Autodetectable;
        #endregion
        #region Events
        public event DeviceSelectionChangedDelegate OnDeviceSelectionChanged;
        #endregion
        #region Event Handler Methods
        /// <summary>
        /// Copies the event to a local, so a handler removed on another thread cannot leave a null
        /// delegate between the check and the call.
        /// </summary>
        protected void raise_OnDeviceSelectionChanged(DeviceGComponent device, DeviceInfo deviceInfo)
        {
            DeviceSelectionChangedDelegate evt = OnDeviceSelectionChanged;
            if (evt != null)
                evt(device, deviceInfo);
        }
        #endregion
    }
}
