/*
 * Shows one calibration tab per configured amplifier and runs the device work on background
 * threads while an InProgressForm is displayed. When the form is shown, stored calibration values
 * are read from every device, the tab controls are filled on the UI thread, and Apply and Cancel
 * are then enabled. Apply copies the tab values into the configuration and sends them to the
 * devices. Cancel, or any other close after the form was shown, writes restored values back
 * instead. The _restoreValues flag decides whether closing still has to restore, and workers
 * report errors through a message box marshalled to the UI thread.
 */
using Alsabex;
using FendaRel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GUsbAmp3Component
{
    public class CalibrationDialog : GComponentForm
    {
        private List<CalibrationControl> _calibrationControls;
        private GUsbAmp3Component _gUsbAmp;
        private GUsbAmpXConfiguration _configuration;
        /// <summary>
        /// Progress window of the current operation: each starter creates a new one before starting
        /// its thread, and the worker stops and closes it in its finally block.
        /// </summary>
        private InProgressForm _inProgressForm;
        /// <summary>
        /// Latest worker thread; as a background thread it does not keep the process alive, and a
        /// new start replaces the reference without waiting for the previous thread.
        /// </summary>
        private Thread _calibrationThread;

        /// <summary>
        /// True from the Shown event until Apply, Cancel or the first close; while it is true,
        /// FormClosing starts a restore.
        /// </summary>
        private bool _restoreValues;

        private IContainer components;
        private Button btnApply;
        private Button btnCancel;
        private TabControl tabControl;

        public CalibrationDialog()
        {
            InitializeComponent();
            _calibrationControls = new List<CalibrationControl>();
        }

        /// <summary>
        /// Must run before the form is shown, because the Shown handler works on the controls built
        /// here. A null target throws here; a target of another type fails at the cast.
        /// </summary>
        public override void Init()
        {
            _gUsbAmp = (GUsbAmp3Component)TargetGComponent;
            if (_gUsbAmp == null)
            {
                throw new NullReferenceException("CalibrationDialog: component reference == null");
            }
            _configuration = (GUsbAmpXConfiguration)_gUsbAmp.GetConfiguration();
            AddTabs();
        }

        private void AddTabs()
        {
            // One tab per configured device, taken by index from the configuration; the version of
            // the device found by that name selects which calibration control the factory builds.
            for (int i = 0; i < _gUsbAmp.NumberOfConfiguredDevices; i++)
            {
                GUsbAmpXDeviceConfiguration deviceConfiguration = _configuration.DeviceConfiguration[i];
                CalibrationControl calibrationControl = GUsbAmpFactory.CreateCalibrationControl(Bravofen.Devices.DeviceTypes.gUSBamp, _gUsbAmp.GetDevice(deviceConfiguration.Name).DeviceVersion);
                // CalibrationStart disables Apply and Cancel and CalibrationStopped enables them
                // again.
                calibrationControl.CalibrationStart += new CalibrationControl.CalibrationInProgressEventHandler(DisableItems);
                calibrationControl.CalibrationStopped += new CalibrationControl.CalibrationInProgressEventHandler(EnableItems);
                calibrationControl.Init(deviceConfiguration, _gUsbAmp);
                calibrationControl.Dock = DockStyle.Fill;
                _calibrationControls.Add(calibrationControl);
                TabPage tabPage = new TabPage();
                tabPage.Name = deviceConfiguration.Name;
                tabPage.Text = tabPage.Name;
                tabPage.Controls.Add(calibrationControl);
                tabControl.Controls.Add(tabPage);
            }
        }

        private void EnableItems()
        {
            btnApply.Enabled = true;
            btnCancel.Enabled = true;
        }

        private void DisableItems()
        {
            btnApply.Enabled = false;
            btnCancel.Enabled = false;
        }

        /// <summary>
        /// Body of the read thread started by the Shown handler. The first control that throws ends
        /// the loop, so later devices are not read, but the finally block still fills every control
        /// and enables the buttons.
        /// </summary>
        private void ReadCalibrationValues()
        {
            _inProgressForm.Start();
            try
            {
                foreach (CalibrationControl calibrationControl in _calibrationControls)
                {
                    calibrationControl.ReadCalibrationValues();
                }
            }
            catch
            {
                // Invoke is synchronous, so the progress window stays open until the user
                // dismisses this box.
                ShowErrorMessageBox(ResourceController.GetResource("ErrorOnRetrievingSettings"));
            }
            finally
            {
                _inProgressForm.Stop();
                _inProgressForm.Close();
                SetControlValues();
                // Apply and Cancel wait for the reading, as they do for a calibration.
                Invoke(new MethodInvoker(EnableItems));
            }
        }

        /// <summary>
        /// Body of the restore thread. The restored values reach the hardware only through the
        /// single TransmitConfiguration call, which is skipped if any control throws.
        /// </summary>
        private void RestoreCalibrationValues()
        {
            _inProgressForm.Start();
            try
            {
                foreach (CalibrationControl calibrationControl in _calibrationControls)
                {
                    calibrationControl.RestoreCalibrationValues();
                }
                _gUsbAmp.TransmitConfiguration();
            }
            catch
            {
                ShowErrorMessageBox(ResourceController.GetResource("ErrorOnTransmittingSettings"));
            }
            finally
            {
                _inProgressForm.Stop();
                _inProgressForm.Close();
            }
        }

        /// <summary>
        /// Called from the read thread, so each update is marshalled with Invoke when the control
        /// needs it, and called directly otherwise.
        /// </summary>
        private void SetControlValues()
        {
            foreach (CalibrationControl calibrationControl in _calibrationControls)
            {
                if (calibrationControl.InvokeRequired)
                {
                    Invoke(new MethodInvoker(calibrationControl.SetControlValues));
                }
                else
                {
                    calibrationControl.SetControlValues();
                }
            }
        }

        private void SetConfigurationValues()
        {
            foreach (CalibrationControl calibrationControl in _calibrationControls)
            {
                calibrationControl.SetConfigurationValues();
            }
        }

        /// <summary>
        /// Body of the submit thread: each control writes its values to its device, then the
        /// configuration is transmitted once; an exception at any step skips the rest and shows the
        /// transmit error.
        /// </summary>
        private void SetCalibration()
        {
            _inProgressForm.Start();
            try
            {
                foreach (CalibrationControl calibrationControl in _calibrationControls)
                {
                    calibrationControl.SetCalibrationValuesOnDevice();
                }
                _gUsbAmp.TransmitConfiguration();
            }
            catch
            {
                ShowErrorMessageBox(ResourceController.GetResource("ErrorOnTransmittingSettings"));
            }
            finally
            {
                _inProgressForm.Stop();
                _inProgressForm.Close();
            }
        }

        /// <summary>
        /// Used by Cancel and by FormClosing; the thread keeps running after the dialog closes, so
        /// only the progress window shows its state.
        /// </summary>
        private void StartRestoring()
        {
            _inProgressForm = new InProgressForm();
            _inProgressForm.HeaderText = ResourceController.GetResource("RestoringValues");
            _inProgressForm.Show();
            _calibrationThread = new Thread(new ThreadStart(RestoreCalibrationValues));
            _calibrationThread.Name = "Calibration Dialog: Restore Thread";
            _calibrationThread.IsBackground = true;
            _calibrationThread.Start();
        }

        /// <summary>
        /// Needed because Invoke takes a delegate, and MethodInvoker has no parameter for the
        /// message.
        /// </summary>
        private delegate void ShowErrorMessageBoxDelegate(string message);

        /// <summary>
        /// Worker threads call this; Invoke re-enters the method on the UI thread, where
        /// InvokeRequired is false and the box is shown.
        /// </summary>
        private void ShowErrorMessageBox(string message)
        {
            if (InvokeRequired)
            {
                Invoke(new ShowErrorMessageBoxDelegate(ShowErrorMessageBox), new object[] { message });
                return;
            }
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The flag is cleared before Close, so FormClosing does not start a second restore.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _restoreValues = false;
            StartRestoring();
            Close();
        }

        /// <summary>
        /// Clearing the flag keeps FormClosing from restoring over the applied values.
        /// SetConfigurationValues runs on the UI thread before Close, so the values come from the
        /// still open controls.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            _restoreValues = false;
            SetConfigurationValues();

            _inProgressForm = new InProgressForm();
            _inProgressForm.HeaderText = ResourceController.GetResource("SubmittingValues");
            _inProgressForm.Show();
            _calibrationThread = new Thread(new ThreadStart(SetCalibration));
            _calibrationThread.Name = "Calibration Dialog: SubmitValues Thraed";
            _calibrationThread.IsBackground = true;
            _calibrationThread.Start();
            Close();
        }

        /// <summary>
        /// The flag is set before the read starts, so closing the window even during the read
        /// starts a restore. The read thread enables the buttons again when it finishes.
        /// </summary>
        private void CalibrationDialog_Shown(object sender, EventArgs e)
        {
            _restoreValues = true;

            _inProgressForm = new InProgressForm();
            _inProgressForm.HeaderText = ResourceController.GetResource("ReadingSettings");
            _inProgressForm.Show();
            DisableItems();
            _calibrationThread = new Thread(new ThreadStart(ReadCalibrationValues));
            _calibrationThread.Name = "Calibration Dialog: ReadCalibrationValues Thread";
            _calibrationThread.IsBackground = true;
            _calibrationThread.Start();
        }

        /// <summary>
        /// A close that did not come through Apply or Cancel restores once; clearing the flag makes
        /// a repeated FormClosing do nothing.
        /// </summary>
        private void CalibrationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_restoreValues)
            {
                StartRestoring();
                _restoreValues = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Apply and Cancel are anchored bottom right and the tab control stretches with the form;
        /// Shown and FormClosing are wired here to the read and restore handlers.
        /// </summary>
        private void InitializeComponent()
        {
            btnApply = new Button();
            btnCancel = new Button();
            tabControl = new TabControl();
            SuspendLayout();
            // 
            // btnApply
            // 
            btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnApply.Location = new Point(255, 384);
            btnApply.Name = "btnApply";
            btnApply.Size = new Size(75, 23);
            btnApply.TabIndex = 0;
            btnApply.Text = "Apply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += new EventHandler(btnApply_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.CausesValidation = false;
            btnCancel.Location = new Point(174, 384);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // tabControl
            // 
            tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl.Location = new Point(12, 12);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(318, 366);
            tabControl.TabIndex = 2;
            // 
            // CalibrationDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(342, 419);
            Controls.Add(tabControl);
            Controls.Add(btnCancel);
            Controls.Add(btnApply);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CalibrationDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Device Calibration";
            FormClosing += new FormClosingEventHandler(CalibrationDialog_FormClosing);
            Shown += new EventHandler(CalibrationDialog_Shown);
            ResumeLayout(false);
        }
    }
}
