using System;
using System.Windows.Forms;

namespace GUsbAmp3Component.GUsbAmp3
{
    /// <summary>
    /// Per channel the factor and offset the device applies to its samples. The values read from
    /// the device are kept, so that they can be restored; Calibrate lets the device calibrate
    /// itself and shows the outcome.
    /// </summary>
    public class GUsbAmp3CalibrationControl : CalibrationControl
    {
        private GUsbAmp3DeviceWrapper _device;
        private float[] _factors;
        private float[] _offsets;
        /// <summary>
        /// Copies of the values as last read from the device. Calibrate and edits overwrite
        /// _factors and _offsets in place, so these copies are what Restore writes back.
        /// ReadCalibrationValues must run before Restore.
        /// </summary>
        private float[] _readFactors;
        private float[] _readOffsets;
        private readonly DataGridView _calibrationGridView;
        private readonly Button _calibrateButton;

        public GUsbAmp3CalibrationControl()
        {
            _calibrationGridView = new DataGridView { Name = "calibrationGridView", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            _calibrationGridView.Columns.Add("Channel", "Channel");
            _calibrationGridView.Columns.Add("Factor", "Factor");
            _calibrationGridView.Columns.Add("Offset", "Offset [µV]");
            _calibrationGridView.Columns[0].ReadOnly = true;
            _calibrateButton = new Button { Name = "calibrateButton", Text = "Calibrate", Dock = DockStyle.Bottom };
            _calibrateButton.Click += CalibrateButton_Click;
            Controls.Add(_calibrationGridView);
            Controls.Add(_calibrateButton);
        }

        public override void Init(GUsbAmpXDeviceConfiguration deviceConfiguration, GUsbAmp3Component component)
        {
            _device = (GUsbAmp3DeviceWrapper)component.GetDevice(deviceConfiguration.Name);
            Name = deviceConfiguration.Name;
            // One array slot and one grid row per channel: row i shows channel i + 1.
            _factors = new float[deviceConfiguration.MaxNumberOfChannels];
            _offsets = new float[deviceConfiguration.MaxNumberOfChannels];
            _calibrationGridView.Rows.Clear();
            for (int channel = 1; channel <= _factors.Length; channel++)
            {
                // Neutral values, factor 1 and offset 0, until the device's values are read.
                _calibrationGridView.Rows.Add(channel, 1f, 0f);
            }
        }

        public override void ReadCalibrationValues()
        {
            _device.ReadCalibration(_factors, _offsets);
            _readFactors = (float[])_factors.Clone();
            _readOffsets = (float[])_offsets.Clone();
        }

        public override void RestoreCalibrationValues()
        {
            _device.WriteCalibration(_readFactors, _readOffsets);
        }

        public override void SetControlValues()
        {
            for (int i = 0; i < _factors.Length; i++)
            {
                _calibrationGridView.Rows[i].Cells[1].Value = _factors[i];
                _calibrationGridView.Rows[i].Cells[2].Value = _offsets[i];
            }
        }

        public override void SetConfigurationValues()
        {
            for (int i = 0; i < _factors.Length; i++)
            {
                // A cell holds a float or edited text. Text is parsed with the current culture,
                // and non-numeric text throws.
                _factors[i] = Convert.ToSingle(_calibrationGridView.Rows[i].Cells[1].Value);
                _offsets[i] = Convert.ToSingle(_calibrationGridView.Rows[i].Cells[2].Value);
            }
        }

        public override void SetCalibrationValuesOnDevice()
        {
            _device.WriteCalibration(_factors, _offsets);
        }

        private void CalibrateButton_Click(object sender, EventArgs e)
        {
            // The finally block always pairs Start with Stopped. Only DeviceException is reported
            // here; other exceptions propagate after Stopped.
            OnCalibrationStart();
            try
            {
                _device.Calibrate();
                // Reads back into the working arrays only, so the copies made for restoring keep
                // the pre-calibration values.
                _device.ReadCalibration(_factors, _offsets);
                SetControlValues();
            }
            catch (FendaRel.DeviceException)
            {
                MessageBox.Show(ResourceController.GetResource("CalibrationFailed"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                OnCalibrationStopped();
            }
        }
    }
}
