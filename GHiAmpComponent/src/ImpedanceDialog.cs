/*
 * Hosts the shared impedance form for the configured devices: PreShow hands it each device's basic
 * configuration plus the acquired channel numbers and names, and points every device tab's
 * MeasureImpedance delegate at the component's matching device. The form's start event runs a
 * BackgroundWorker that measures device after device in a loop until cancellation is requested.
 * The stop event requests that cancellation and, while the worker is still busy, disables the form
 * behind a progress dialog. The worker's completion handler then hides the dialog and enables the
 * form again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Bravofen.Devices;
using Bravofen.Devices.GHiAmp;
using Alsabex.Utils;
using FendaRel;
using Alsabex;
using DeviceException = FendaRel.DeviceException;
using Bravofen;
using System.Windows.Forms;

namespace GHiAmpComponent
{
    public class ImpedanceDialog : GComponentFormAdapter<Bravofen.Devices.ImpedanceDialog, GHiAmpComponent, ComponentConfiguration>
    {
        #region Fields
        private BackgroundWorker _measurementThread;
        private InProgressForm _progressDlg;
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Creates a new InProgressForm whenever none exists yet or the last one was disposed, so a
        /// closed dialog is replaced instead of reused.
        /// </summary>
        protected InProgressForm ProgressDlg
        { 
            get 
            {
                if (_progressDlg == null || _progressDlg.IsDisposed == true)
                {
                    _progressDlg = new InProgressForm();
                }
                return _progressDlg;                
            } 
        }

        #region Constructor

        public ImpedanceDialog()
        {
            InitializeComponent();

            _measurementThread = new BackgroundWorker();
            _measurementThread.WorkerSupportsCancellation = true;
            _measurementThread.DoWork += MeasurementThread_DoWork;
            _measurementThread.RunWorkerCompleted += MeasurementThread_Completed;
        }

        #endregion

        #region Base class overrides

        public override void PreShow()
        {
            base.PreShow();

            // One basic configuration per configured device, kept in the component's configuration
            // order, which is also the tab index used below.
            DeviceConfiguration[] impedanceConfigs = new DeviceConfiguration[TargetConfiguration.DeviceConfiguration.Count];
            for (int i = 0; i < impedanceConfigs.Length; i++)
            {
                impedanceConfigs[i] = TargetConfiguration.DeviceConfiguration[i].BasicConfiguration;
            }
            // Dock is cleared before reading PreferredSize so the form reports its own content
            // size, then restored to Fill after the dialog is sized to match.
            TargetForm.Dock = DockStyle.None;
            TargetForm.DeviceConfigurations = impedanceConfigs;
            this.ClientSize = TargetForm.PreferredSize;
            TargetForm.Dock = DockStyle.Fill;

            TargetForm.StartImpedanceMeasurement += TargetForm_StartImpedanceMeasurement;
            TargetForm.StopImpedanceMeasurement += TargetForm_StopImpedanceMeasurement;

            for (int i = 0; i < TargetForm.DeviceConfigurations.Length; i++)
            {
                TargetForm[i].MeasureImpedance = TargetForm_MeasureImpedance;
                FendaRel.AcquisitionTaskDescription taskInfo = TargetComponent.AcquisitionTaskInfo;
                // Every tab receives the channel numbers of the whole acquisition task, not a
                // per-device subset; the earlier call with an empty array clears any previous
                // selection first.
                ushort[] electrodes = new ushort[taskInfo.NumberOfAcquiredChannels];
                for (int j = 0; j < electrodes.Length; j++)
                {
                    electrodes[j] = (ushort)taskInfo.ChannelProperties[j].PhysicalChannelNumber;
                }
                TargetForm[i].SelectChannels(false, new ushort[] { });
                TargetForm[i].SelectChannels(true, electrodes);
                foreach (FendaRel.ChannelProperties channelProp in taskInfo.ChannelProperties)
                {
                    TargetForm[i][(ushort)channelProp.PhysicalChannelNumber].ChannelDetails = channelProp.ChannelName;
                }
            }
        }

       

        /// <summary>
        /// Detaches the start and stop handlers that PreShow attached.
        /// </summary>
        private void ImpedanceDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            TargetForm.StartImpedanceMeasurement -= TargetForm_StartImpedanceMeasurement;
            TargetForm.StopImpedanceMeasurement -= TargetForm_StopImpedanceMeasurement;
        }


        private void TargetForm_StartImpedanceMeasurement(object sender, EventArgs e)
        {
            // BackgroundWorker throws InvalidOperationException here if a previous run is still
            // busy.
            _measurementThread.RunWorkerAsync();
        }

        private void TargetForm_StopImpedanceMeasurement(object sender, EventArgs e)
        {
            // The progress dialog and disabled form appear only while the worker is running; the
            // completion handler undoes both.
            if (_measurementThread.IsBusy)
            {
                this.TargetForm.Enabled = false;
                ProgressDlg.HeaderText = "Please wait while completing impedance measurement...";
                ProgressDlg.Speed = 15;
                // Shown without blocking, so this UI thread stays free to process the worker's
                // completion, which hides it (shown modally on a thread of its own, it stays open
                // under Mono).
                this.ProgressDlg.Show(this);
            }

            try
            {
                // CancelAsync only sets CancellationPending; the device measurement already in
                // progress runs to its end before the worker notices.
                _measurementThread.CancelAsync();
            }
            catch (InvalidOperationException)
            {
                // The background worker is already completing the device's measurement,
                // we just have to wait until this has been done.
            }
        }

        private void TargetForm_MeasureImpedance(string deviceSerialNumber)
        {
            // Forwards a tab's measurement request to the device with that serial number, writing
            // results into the tab for the same serial.
            TargetComponent.GetDevice(deviceSerialNumber).MeasureImpedances(TargetForm[deviceSerialNumber]);
        }

        #endregion

        #region Thread methods

        private void MeasurementThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked once per round and again before each device, after its tab
            // has been selected, so a stop takes effect between devices.
            while (_measurementThread.CancellationPending == false)
            {
                foreach (DeviceConfiguration deviceConfig in TargetForm.DeviceConfigurations)
                {
                    ImpedanceControl impedanceTab = TargetForm[deviceConfig.SerialNumber];
                    TargetForm.SelectTabForDevice(deviceConfig.SerialNumber);

                    if (_measurementThread.CancellationPending == true)
                    {
                        return;
                    }

                    try
                    {
                        impedanceTab.MeasureImpedance(deviceConfig.SerialNumber);
                    }
                    catch (DeviceException ex)
                    {
                        // A device error ends the whole worker run; the completion handler still
                        // runs and re-enables the form.
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
        }

        private void MeasurementThread_Completed(object sender, AsyncCompletedEventArgs e)
        {
            // Invoked so Hide runs on this form's thread, which shows the progress dialog.
            this.Invoke(new MethodInvoker(this.ProgressDlg.Hide));
            // Re-enables the form that the stop handler disabled.
            this.TargetForm.Enabled = true;
        }
               

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImpedanceDialog));
            this.SuspendLayout();
            // 
            // ImpedanceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.ControlBox = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ImpedanceDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Impedance Measurement";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImpedanceDialog_FormClosed);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
