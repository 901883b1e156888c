/*
 * Runs a device's impedance form as a dialog and drives a repeated measurement on a background
 * worker. PreShow hands the form one basic configuration per device, sizes the dialog and selects
 * every acquired channel. The form's start and stop events arrive here. Start turns on impedance
 * mode and runs the worker, which cycles through the devices until it is cancelled. Each device
 * control calls back into TargetForm_MeasureImpedance to read and show its values. Stop cancels
 * the worker and shows a wait dialog until the completion handler hides it.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Bravofen;
using Bravofen.Devices;
using FendaRel;
using Alsabex;
using Alsabex.Utils;
using DeviceException = FendaRel.DeviceException;

namespace GNautilusComponent
{
	/// <summary>
	/// GNautilusComponent.ImpedanceDialog
	/// Form used for measuring impedances.
	/// </summary>
	public class ImpedanceDialog : GComponentFormAdapter<Bravofen.Devices.ImpedanceDialog, GNautilusComponent, ComponentConfiguration>
	{
		/// <summary>
		/// Its IsBusy flag decides whether start is ignored, whether closing is refused and whether
		/// stop shows the wait dialog.
		/// </summary>
		private BackgroundWorker _measurementThread;
		private InProgressForm _progressDlg;
		private IContainer components;

		/// <summary>
		/// Recreated when missing or disposed, so a disposed wait dialog never blocks a later stop.
		/// </summary>
		protected InProgressForm ProgressDlg
		{
			get
			{
				if (this._progressDlg == null || this._progressDlg.IsDisposed)
					this._progressDlg = new InProgressForm();
				return this._progressDlg;
			}
		}

		public ImpedanceDialog()
		{
			this.InitializeComponent();
			this._measurementThread = new BackgroundWorker();
			this._measurementThread.WorkerSupportsCancellation = true;
			this._measurementThread.DoWork += new DoWorkEventHandler(this.MeasurementThread_DoWork);
			this._measurementThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.MeasurementThread_Completed);
		}

		public override void PreShow()
		{
			base.PreShow();
			// One entry per configured device, in the same order, holding only each one's basic
			// configuration.
			Bravofen.Devices.DeviceConfiguration[] deviceConfigurations = new Bravofen.Devices.DeviceConfiguration[base.TargetConfiguration.DeviceConfiguration.Count];
			for (int index = 0; index < deviceConfigurations.Length; ++index)
				deviceConfigurations[index] = base.TargetConfiguration.DeviceConfiguration[index].BasicConfiguration;
			((Control)this.TargetForm).Dock = DockStyle.None;
			this.TargetForm.DeviceConfigurations = deviceConfigurations;
			// The dialog is sized from the target form's preferred size while it is undocked; it
			// is docked to fill afterwards.
			base.ClientSize = ((Control)this.TargetForm).PreferredSize;
			((Control)this.TargetForm).Dock = DockStyle.Fill;
			((Form)this.TargetForm).DialogResult = DialogResult.None;
			this.TargetForm.StartImpedanceMeasurement += new EventHandler(this.TargetForm_StartImpedanceMeasurement);
			this.TargetForm.StopImpedanceMeasurement += new EventHandler(this.TargetForm_StopImpedanceMeasurement);
			for (int index = 0; index < this.TargetForm.DeviceConfigurations.Length; ++index)
			{
				// Every device control reads values through TargetForm_MeasureImpedance.
				this.TargetForm[index].MeasureImpedance = new ImpedanceControl.MeasureImpedancesDelegate(this.TargetForm_MeasureImpedance);
				AcquisitionTaskDescription acquisitionTaskInfo = this.TargetComponent.AcquisitionTaskInfo;
				ushort[] numArray = new ushort[acquisitionTaskInfo.NumberOfAcquiredChannels];
				for (int j = 0; j < numArray.Length; ++j)
					numArray[j] = (ushort)acquisitionTaskInfo.ChannelProperties[j].PhysicalChannelNumber;
				// Clears all selections first, so only acquired channels end up selected.
				this.TargetForm[index].SelectChannels(false, new ushort[0]);
				this.TargetForm[index].SelectChannels(true, numArray);
				// Acceleration, counter and the other extra channels have no electrode, so no control.
				foreach (ChannelProperties channelProperties in acquisitionTaskInfo.ChannelProperties)
					if (this.TargetForm[index][(ushort)channelProperties.PhysicalChannelNumber] != null)
						this.TargetForm[index][(ushort)channelProperties.PhysicalChannelNumber].ChannelDetails = channelProperties.ChannelName;
			}
		}

		private void ImpedanceDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is refused while measuring; the user must stop first.
			if (!this._measurementThread.IsBusy)
				return;
			e.Cancel = true;
		}

		private void ImpedanceDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.TargetForm.StartImpedanceMeasurement -= new EventHandler(this.TargetForm_StartImpedanceMeasurement);
			this.TargetForm.StopImpedanceMeasurement -= new EventHandler(this.TargetForm_StopImpedanceMeasurement);
		}

		private void TargetForm_StartImpedanceMeasurement(object sender, EventArgs e)
		{
			// A second start while the worker runs is ignored.
			if (this._measurementThread.IsBusy)
				return;
			try
			{
				GNautilusDeviceWrapper device = this.TargetComponent.GetDevice();
				device.AssertGDSIsAlive();
				device.StartImpedanceMeasurement();
				// The worker runs only if the device checks and the start succeed; otherwise the
				// error is shown and nothing runs.
				this._measurementThread.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Could not start impedance measurement. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void TargetForm_StopImpedanceMeasurement(object sender, EventArgs e)
		{
			if (this._measurementThread.IsBusy)
			{
				((Control)this.TargetForm).Enabled = false;
				this.ProgressDlg.HeaderText = "Please wait while completing impedance measurement...";
				this.ProgressDlg.Speed = 15;
				// The wait dialog is shown without blocking, so this dialog's thread stays free to
				// receive the worker's completion event, which hides it. (A modal wait dialog on a
				// thread of its own cannot be hidden from this one under Mono.)
				((Form)this.ProgressDlg).Show(this);
			}
			try
			{
				// Only requests cancellation; the loop notices it before the next device.
				this._measurementThread.CancelAsync();
			}
			catch (InvalidOperationException ex)
			{
			}
		}

		/// <summary>
		/// Starts from the device's available analog channels and drops those the control doesn't
		/// select or rejects as out of range. With channels 1–4 available and 3 unselected,
		/// channels 1, 2 and 4 get values, and channel 4 reads impedance[3] because the array is
		/// indexed from channel 1.
		/// </summary>
		private void TargetForm_MeasureImpedance(string deviceSerialNumber)
		{
			GNautilusDeviceWrapper device = this.TargetComponent.GetDevice();
			ImpedanceControl impedanceControl = this.TargetForm[deviceSerialNumber];
			var analogChannels = device.GetAvailableAnalogChannels();
			var channelsToSet = new System.Collections.Generic.List<ushort>(analogChannels);
			foreach (ushort index in analogChannels)
			{
				try
				{
					if (!impedanceControl.IsSelected(index))
						channelsToSet.Remove(index);
				}
				catch (ArgumentOutOfRangeException ex)
				{
					channelsToSet.Remove(index);
				}
			}
			var ushortList = channelsToSet.ToArray();
			// Marks the channels being read; the finally block clears them even if reading fails.
			impedanceControl.HighlightChannels(true, ushortList);
			try
			{
				double[] impedance = device.GetImpedance();
				// A null result leaves the shown values unchanged.
				if (impedance != null)
				{
					foreach (ushort index in channelsToSet)
						impedanceControl.SetImpedance(index, impedance[(int)index - 1], true);
				}
			}
			finally
			{
				impedanceControl.HighlightChannels(false, ushortList);
				// Pauses 100 ms after each device reading, which also paces the worker loop.
				Thread.Sleep(100);
			}
		}

		private void MeasurementThread_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Each pass selects every device's tab in turn and measures it.
				while (!this._measurementThread.CancellationPending)
				{
					foreach (Bravofen.Devices.DeviceConfiguration deviceConfiguration in this.TargetForm.DeviceConfigurations)
					{
						ImpedanceControl impedanceControl = this.TargetForm[deviceConfiguration.SerialNumber];
						this.TargetForm.SelectTabForDevice(deviceConfiguration.SerialNumber);
						// Checked before each device, so a stop waits for at most the reading in
						// progress.
						if (!this._measurementThread.CancellationPending)
						{
							try
							{
								impedanceControl.MeasureImpedance(deviceConfiguration.SerialNumber);
							}
							catch (DeviceException ex)
							{
								// A device error ends the whole loop after its message is shown.
								MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								return;
							}
						}
						else
							break;
					}
				}
			}
			finally
			{
				// Runs on cancel, error or normal exit, so the device always leaves impedance
				// mode.
				this.TargetComponent.GetDevice().StopImpedanceMeasurement();
			}
		}

		/// <summary>
		/// Ends the stop sequence: the wait dialog is hidden and the form, disabled by the stop
		/// handler, is enabled again.
		/// </summary>
		private void MeasurementThread_Completed(object sender, AsyncCompletedEventArgs e)
		{
			// Hide is marshalled through this form's Invoke, so it runs on the thread that shows
			// the progress dialog.
			this.Invoke(new MethodInvoker(((Form)this.ProgressDlg).Hide));
			((Control)this.TargetForm).Enabled = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// With no control box, the dialog is closed by code, not by the title bar's close button.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ImpedanceDialog));
			this.SuspendLayout();
			this.ControlBox = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			this.Name = "ImpedanceDialog";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Impedance Measurement";
			this.FormClosed += new FormClosedEventHandler(this.ImpedanceDialog_FormClosed);
			this.FormClosing += new FormClosingEventHandler(this.ImpedanceDialog_FormClosing);
			this.ResumeLayout(false);
		}
	}
}
