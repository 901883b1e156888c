using System.Windows.Forms;

namespace GUsbAmp3Component
{
    /// <summary>
    /// ConfigurationControl to configure the g.USBamp devices.
    /// </summary>
    public abstract class ConfigurationControl : UserControl
    {
        /// <summary>
        /// Initializes the configuration.
        /// </summary>
        /// <param name="deviceNumber">The device number.</param>
        /// <param name="deviceConfiguration">The device configuration.</param>
        /// <param name="gUsbAmp3Component">The gUsbAmp3Component instance.</param>
        public abstract void Init(int deviceNumber, GUsbAmpXDeviceConfiguration deviceConfiguration, GUsbAmp3Component gUsbAmp3Component);

        /// <summary>
        /// Gets the current configuration form this control.
        /// </summary>
        /// <returns></returns>
        public abstract GUsbAmpXDeviceConfiguration GetCurrentConfiguration();

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public abstract GUsbAmpXDeviceConfiguration Configuration { get; set; }

        /// <summary>
        /// Sets the configuration values of this control.
        /// </summary>
        public abstract void SetConfigurationValues();

        /// <summary>
        /// Sets the values for the according controls.
        /// </summary>
        public abstract void SetControlValues();

        /// <summary>
        /// Sets the sample rate.
        /// </summary>
        /// <param name="sampleRate">The sample rate.</param>
        public abstract void SetSampleRate(uint sampleRate);


        /// <summary>
        /// Validates the device configuration.
        /// </summary>
        /// <returns></returns>
        public abstract bool ValidateDeviceConfiguration();
    }
}
