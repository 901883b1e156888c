using System;
using System.ComponentModel;
using System.Windows.Forms;
using Bravofen.Devices.GHiAmp;

namespace GHiAmpComponent
{
    /// <summary>
    ///    This structure describes basic properties of a digital input or output of a device. 
    /// </summary>
    public struct DigitalIoDescription
    {
        /// <summary>
        /// A default instance has the default direction value and both Set and Value false.
        /// </summary>
        private FendaRel.DigitalIODirection _direction;
        private bool _set;
        private bool _value;

        #region [Properties]
        /// <summary>
        ///    Gets/sets the direction of the digital input/output.
        /// </summary>
        public FendaRel.DigitalIODirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// Gets/sets if the digital input/output should be set.
        /// </summary>
        /// <remarks>
        ///  <para>When set to false, the setting for this digital output port is managed automatically by the internal logic of the device (like analog channels).
        ///  The value property has no effect then and can be neglected.</para>
        ///  <para>If the direction of the digital input/output is input, this property can be neglected.</para>.
        /// </remarks>
        public bool Set
        {
            get { return _set; }
            set { _set = value; }
        }

        /// <summary>
        /// Gets/sets the value (bitcode) of the digital input/output.
        /// </summary>
        public bool Value
        {
            get { return _value; }
            set { _value = value; }
        }

        #endregion

        #region [Constructor]
        /// <summary>
        /// Constructor of <see cref="DigitalIoDescription"/> structure.
        /// </summary>
        /// <param name="direction">Direction of the digital input/output.</param>
        /// <param name="set">Indicates if the digital input/output should be set.</param>
        /// <param name="value">Value (bitcode) of the digital input/output.</param>
        public DigitalIoDescription(FendaRel.DigitalIODirection direction, bool set, bool value)
        {
            _direction = direction;
            _set    = set;
            _value  = value;
        }
        #endregion
    }


    /// <summary>
    ///    This user control represents a digital input/output configuration control for configuring device specific digital input/output ports.
    /// </summary>
    /// <remarks>
    ///     <para>This user control is not a component itself!</para>
    /// </remarks>
    public abstract class DigitalIoConfigurationControl : UserControl
    {
        protected ComponentDeviceConfiguration _deviceConfiguration;

        /// <summary>
        ///    Gets/sets the device configuration that should be shown in the control.
        /// </summary>
        /// <value>
        /// <see cref="ComponentDeviceConfiguration"/> object containing the device configuration data.
        /// </value>
        /// <returns>Current device configuration.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComponentDeviceConfiguration DeviceConfiguration
        {
            // Reading this property has a side effect: it first copies the current user inputs
            // into the stored configuration, so the returned object reflects the screen.
            get
            {
                // update data in device configuration
                SetConfigurationValues();

                return _deviceConfiguration;
            }
            set
            {
                // A null value keeps the previous configuration, and the controls are still
                // re-initialized from it. On a first assignment that object is null.
                if (value != null)
                {
                    // The control edits a clone, so the caller's object stays unchanged until the
                    // configuration is read back through the getter.
                    _deviceConfiguration = (ComponentDeviceConfiguration)value.Clone();
                }

                // initialize all controls
                Initialize(_deviceConfiguration);
            }
        }

        #region [Factory]

        /// <summary>
        ///    This method is used to create instances of digital input/output configuration control objects that correspond to the type and hardware version of a device.
        /// </summary>
        /// <param name="deviceConfiguration">Device configuration that defines the type and hardware version of the device for which the configuration control should be created.</param>
        /// <returns>Digital input/output configuration control corresponding to the devices type and hardware version.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the device configuration is null.</exception>
        /// <exception cref="ArgumentException">Thrown if the device type or hardware version is not supported.</exception>
        public static DigitalIoConfigurationControl Create(ComponentDeviceConfiguration deviceConfiguration)
        {
            if (deviceConfiguration == null)
            {
                throw new ArgumentNullException("deviceConfiguration");
            }

            // Both the declared device type and the runtime class of the basic configuration must
            // match, because the derived control relies on the g.HIamp specific configuration
            // type.
            if ((deviceConfiguration.BasicConfiguration.DeviceType == Bravofen.Devices.DeviceTypes.gHIamp) && (deviceConfiguration.BasicConfiguration is GHiAmpDeviceConfiguration))
            {
                return new GHiAmp.GHiAmpDigitalIoConfigurationControl();
            }
            
            // Reached for any other device type, or for a g.HIamp type whose configuration object
            // is of another class.
            throw new ArgumentException(string.Format("Device type '{0}' or hardware version '{1}' not supported.", deviceConfiguration.BasicConfiguration.DeviceType.ToString(), deviceConfiguration.BasicConfiguration.HardwareVersion.ToString()));
        }
        #endregion
        #region [Methods to override in derived classes]
        /// <summary>
        ///    This method implements the initialization of the digital input/output configuration control.
        /// </summary>
        /// <param name="deviceConfiguration">Device configuration that should be shown in the configuration.</param>
        protected abstract void Initialize(ComponentDeviceConfiguration deviceConfiguration);

        /// <summary>
        ///    This method implements the process of setting the proper configuration values in the device specific configuration object according to user inputs.
        /// </summary>
        protected abstract void SetConfigurationValues();

        /// <summary>
        /// Method to enable all the controls.
        /// </summary>
        public abstract void EnableAllItems();

        /// <summary>
        /// Method to disable all the controls.
        /// </summary>
        public abstract void DisableAllItems();
        #endregion
    }
}
