using System.Windows.Forms;

namespace GUsbAmp3Component
{
    /// <summary>
    /// DigitalIOConfigurationControl to configure the devices I/O settings. 
    /// </summary>
    public abstract class DigitalIOConfigurationControl : UserControl
    {
        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration.</param>
        /// <param name="device">The device.</param>
        public abstract void Init(GUsbAmpXDeviceConfiguration deviceConfiguration, GUsbAmpDeviceWrapper device);

        /// <summary>
        /// Sets the values for the controls of this control.
        /// </summary>
        public abstract void SetControlValues();

        /// <summary>
        /// Sets the configuration values to the configuration of this control.
        /// </summary>
        public abstract void SetConfigurationValues();

        /// <summary>
        /// Enables all listed items in the device.
        /// </summary>
        public abstract void EnableAllItems();

        /// <summary>
        /// Disables all listed items in the device.
        /// </summary>
        public abstract void DisableAllItems();
    }
}
