using System;
using System.Windows.Forms;

namespace Bravofen.Devices
{
    /// <summary>
    /// Shows the calibration values of one device and passes the user's actions to the device
    /// part through the delegate fields, which are called with the device's serial number.
    /// </summary>
    public class CalibrationControl : UserControl
    {
        public delegate CalibrationValues DeviceGetCalibrationValuesDelegate(string deviceSerialNumber);
        public delegate void DeviceSetCalibrationValuesDelegate(string deviceSerialNumber, CalibrationValues calibrationValues);

        /// <summary>
        /// These fields start out null and must be set by the owner. Each call runs inside Run, so
        /// a missing delegate shows up as an error message box, not an unhandled exception.
        /// </summary>
        public DeviceGetCalibrationValuesDelegate ReadCalibrationValuesFromDevice;
        public DeviceGetCalibrationValuesDelegate ReadFactorySettingsFromDevice;
        public DeviceGetCalibrationValuesDelegate CalibrateDevice;
        public DeviceSetCalibrationValuesDelegate SetCalibrationValuesOnDevice;

        private readonly PropertyGrid _valuesGrid;

        public DeviceConfiguration DeviceConfiguration { get; }

        public CalibrationControl(DeviceConfiguration deviceConfiguration)
        {
            DeviceConfiguration = deviceConfiguration;

            _valuesGrid = new PropertyGrid();
            _valuesGrid.Dock = DockStyle.Fill;
            _valuesGrid.ToolbarVisible = false;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.Add(CreateButton("Read", (sender, e) => ReadCalibrationValues()));
            // The grid holds whatever the last Read, Calibrate or Factory Settings call returned.
            // Before any of these has run, this passes null.
            buttons.Controls.Add(CreateButton("Set", (sender, e) => Run(() => SetCalibrationValuesOnDevice(DeviceConfiguration.SerialNumber, (CalibrationValues)_valuesGrid.SelectedObject))));
            buttons.Controls.Add(CreateButton("Calibrate", (sender, e) => ShowValues(CalibrateDevice)));
            buttons.Controls.Add(CreateButton("Factory Settings", (sender, e) => ShowValues(ReadFactorySettingsFromDevice)));

            // The Fill control is added before the bottom-docked panel. WinForms docks the
            // last-added control first, so the panel takes the bottom edge and the grid fills the
            // rest.
            Controls.Add(_valuesGrid);
            Controls.Add(buttons);
            Size = new System.Drawing.Size(400, 300);
        }

        public void ReadCalibrationValues()
        {
            ShowValues(ReadCalibrationValuesFromDevice);
        }

        private void ShowValues(DeviceGetCalibrationValuesDelegate getValues)
        {
            // The result is assigned only after the delegate returns. If the delegate throws, the
            // grid keeps showing the previous values.
            Run(() => _valuesGrid.SelectedObject = getValues(DeviceConfiguration.SerialNumber));
        }

        /// <summary>
        /// The device parts pass the device's own errors up; they are reported here.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, string.Format("{0} - Calibration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static Button CreateButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
            return button;
        }
    }
}
