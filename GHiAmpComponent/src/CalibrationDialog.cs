/*
 * Hosts a calibration form for the component's configured devices and routes the form's device
 * requests to the component. PreShow gives the form each device's basic configuration and sizes
 * the dialog. It also wires four delegates on every device control to handlers that look up the
 * device by serial number, and subscribes to control selection. The first time a device's control
 * is selected, its calibration values are read from the device once, and a per-serial flag map
 * rebuilt on each show records this. Closing the dialog removes the selection subscription.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using FendaRel;
using DeviceException = FendaRel.DeviceException;
using Alsabex.Utils;
using Bravofen.Devices;
using System.Dynamic;
using Bravofen.Devices.GHiAmp;

namespace GHiAmpComponent
{
    public partial class CalibrationDialog : GComponentFormAdapter<Bravofen.Devices.CalibrationDialog, GHiAmpComponent, ComponentConfiguration>
    {
        #region members

        /// <summary>
        /// Key is a device serial number; the value becomes true once the first calibration read
        /// for that device has run.
        /// </summary>
        private Dictionary<string, bool> _initialReadPerformed;

        #endregion

        #region constructor

        public CalibrationDialog()
            : base()
        {
            InitializeComponent();

            _initialReadPerformed = new Dictionary<string, bool>();
        }

        #endregion
        
        #region GComponentFormAdapter

        public override void PreShow()
        {
            base.PreShow();

            // A fresh map on every show means reopening the dialog reads each device again; Add
            // below throws if two configurations share a serial number.
            _initialReadPerformed = new Dictionary<string, bool>();

            //-- transfer configurations to form --
            DeviceConfiguration[] deviceConfigurations = new DeviceConfiguration[TargetConfiguration.DeviceConfiguration.Count];
            for (int i = 0; i < deviceConfigurations.Length; i++)
            {
                deviceConfigurations[i] = TargetConfiguration.DeviceConfiguration[i].BasicConfiguration;
                _initialReadPerformed.Add(deviceConfigurations[i].SerialNumber, false);
            }

            // The form is undocked while its preferred size is measured and copied to the dialog's
            // client area, then docked to fill the resized dialog.
            TargetForm.Dock = DockStyle.None;
            TargetForm.DeviceConfigurations = deviceConfigurations;
            this.ClientSize = TargetForm.PreferredSize;
            TargetForm.Dock = DockStyle.Fill;

            //-- register class specific event handlers -----------
            for (int i = 0; i < TargetForm.DeviceConfigurations.Length; i++)
            {
                // Every control gets the same handlers; each handler receives the serial number
                // and resolves the device itself, so one set serves all devices.
                TargetForm[i].ReadFactorySettingsFromDevice = TargetForm_ReadFactorySettingsFromDevice;
                TargetForm[i].ReadCalibrationValuesFromDevice = TargetForm_ReadCalibrationValuesFromDevice;
                TargetForm[i].SetCalibrationValuesOnDevice = TargetForm_SetCalibrationValuesOnDevice;
                TargetForm[i].CalibrateDevice = new CalibrationControl.DeviceGetCalibrationValuesDelegate(TargetForm_CalibrateDevice);
            }

            // This is subscribed on every show and removed in CalibrationDialog_FormClosed, so
            // repeated shows do not stack handlers.
            TargetForm.CalibrationControlSelected += new Bravofen.Devices.CalibrationDialog.CalibrationControlSelectedEventHandler(TargetForm_CalibrationControlSelected);

            // Treats the first control as selected so its values are read right away; this needs
            // at least one configured device, since index 0 is used.
            this.TargetForm_CalibrationControlSelected(this, this.TargetForm[0]);
        }

        private void CalibrationDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.TargetForm.CalibrationControlSelected -= new Bravofen.Devices.CalibrationDialog.CalibrationControlSelectedEventHandler(this.TargetForm_CalibrationControlSelected);
        }

        #endregion GComponentFormAdapter
        #region event handling

        /// <summary>
        /// The four device handlers share one pattern: look up the device by serial number, call
        /// it, and on DeviceException rethrow its inner exception, so the form sees the underlying
        /// error rather than the wrapper.
        /// </summary>
        private CalibrationValues TargetForm_ReadCalibrationValuesFromDevice(string deviceSerialNumber)
        {
            try
            {
                return TargetComponent.GetDevice(deviceSerialNumber).ReadCalibrationValues(); ;
            }
            catch (DeviceException e)
            {
                throw e.InnerException;
            }
        }

        private void TargetForm_SetCalibrationValuesOnDevice(string deviceSerialNumber, CalibrationValues calibrationValues)
        {
            try
            {
                TargetComponent.GetDevice(deviceSerialNumber).SetCalibrationValues(calibrationValues);
            }
            catch (DeviceException e)
            {
                throw e.InnerException;
            }
        }

        private CalibrationValues TargetForm_CalibrateDevice(string deviceSerialNumber)
        {
            try
            {
                return TargetComponent.GetDevice(deviceSerialNumber).CalibrateDevice();
            }
            catch (DeviceException e)
            {
                throw e.InnerException;
            }
        }

        private CalibrationValues TargetForm_ReadFactorySettingsFromDevice(string deviceSerialNumber)
        {
            try
            {
                return TargetComponent.GetDevice(deviceSerialNumber).ReadFactoryCalibrationSettings();
            }
            catch (DeviceException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// The ContainsKey check covers controls whose serial was not registered in PreShow; after
        /// the first read the flag stays true until the next PreShow rebuilds the map.
        /// </summary>
        private void TargetForm_CalibrationControlSelected(object sender, CalibrationControl selectedControl)
        {
            string serialNumber = selectedControl.DeviceConfiguration.SerialNumber;

            if (!_initialReadPerformed.ContainsKey(serialNumber))
                _initialReadPerformed.Add(serialNumber, false);

            if (!_initialReadPerformed[serialNumber])
            {
                this.TargetForm[serialNumber].ReadCalibrationValues();
                _initialReadPerformed[serialNumber] = true;
            }
        }
        #endregion
    }
}
