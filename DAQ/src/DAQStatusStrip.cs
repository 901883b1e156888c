/*
 * Shows a row of bordered status labels: acquisition mode, sampling rate, channel count, file
 * name, file size and system time. The constructor builds the labels and hooks the static
 * new-buffer event of DataBufferController, so each new buffer refreshes the sampling and channel
 * labels. It also seeds those labels from any buffer that already exists and starts a one-second
 * timer. The mode label is driven by the OperationMode setter and by SetStandaloneRecording, and
 * both go through SetOperationMode, where the standalone flag takes priority. Dispose stops the
 * timer before base disposal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using FendaRel;
using System.IO;

namespace DAQ
{
	internal partial class DaqStatusStrip : StatusStrip
	{
		#region Constructors and Destructor

		public DaqStatusStrip()
		{
			try
			{
				// Starts false so the mode label follows the operation mode until
				// SetStandaloneRecording(true) is called.
				m_IsStandaloneRecording = false;

				// The labels must exist before UpdateDataBufferLabels runs, because it writes
				// their Text.
				InitializeStatusStrip();

				DataBufferController.OnNewDataBufferReady += UpdateDataBufferLabels;

				// A buffer that already exists seeds the labels now instead of waiting for the
				// next event; with null the labels keep only their prefixes.
				IDataBuffer dataBuffer = DataBufferController.GetDataBuffer();
				if (dataBuffer != null)
				{
					UpdateDataBufferLabels(dataBuffer);
				}

				// A Windows Forms timer raises Tick on the UI thread, and Interval is in
				// milliseconds, so 1000 means PeriodicUpdateHandler runs once per second.
				m_UpdateTimer = new Timer();
				m_UpdateTimer.Tick += new EventHandler(PeriodicUpdateHandler);
				m_UpdateTimer.Interval = 1000;
				m_UpdateTimer.Start();
			}
			catch
			{
				// This calls the base Dispose directly and suppresses finalization, so CleanUp never
				// runs on a half-built strip whose timer may still be null.
				base.Dispose(true);
				GC.SuppressFinalize(this);
				throw;
			}
		}

		#endregion Constructors and Destructor


		/// <summary>
		/// Write-only: the current mode is read from m_OperationMode inside the class.
		/// </summary>
		public OperationModes OperationMode
		{
			set { SetOperationMode(value); }
		}

		#region Public Methods

		public void SetGComponentConfigurator(GComponentConfigurator gComponentConfigurator)
		{
			m_GComponentConfigurator = gComponentConfigurator;
		}

		/// <summary>
		/// Only used for standalone Streaming, based on DataRecorder.GRecorder
		/// </summary>
		public void SetStandaloneRecording(bool isRecording)
		{
			m_IsStandaloneRecording = isRecording;
			// Reapplies the stored mode so the label switches at once; passing false restores the
			// label for the last mode set.
			SetOperationMode(m_OperationMode);
		}

		#endregion Public Methods


		#region Private Methods

		/// <summary>
		/// Unmanaged clean up
		/// </summary>
		private void CleanUp()
		{
			// Needs m_UpdateTimer to be non-null, which is why the constructor's catch bypasses
			// this override.
			m_UpdateTimer.Stop();
		}

		/// <summary>
		/// Returns only the name part of the path, for example "C:\data\run1.dat" gives "run1.dat".
		/// Returns null when there is no configurator, no IO component, or the component reports no
		/// name.
		/// </summary>
		private string GetFileName()
		{
			string fileName = null;
			IoGComponent ioGComponent = GetIoGComponent();
			if(ioGComponent != null)
			{
				fileName = ioGComponent.GetFileName();
				if(fileName != null)
				{
					return Path.GetFileName(fileName);
				}
			}
			return fileName;
		}

		private IoGComponent GetIoGComponent()
		{
			// Stays null until SetGComponentConfigurator is called.
			if (m_GComponentConfigurator == null)
			{
				return null;
			}
			List<GComponent> gComponents =
				m_GComponentConfigurator.GetActivatedGComponents();
			IoGComponent ioGComponent = null;
			// The first activated component with the IoGComponent classification wins; if the 'as'
			// cast fails, the result is null.
			foreach (GComponent gComponent in gComponents)
			{
				if (gComponent.Description.Classification == GComponentClassification.IoGComponent)
				{
					ioGComponent = gComponent as IoGComponent;
					break;
				}
			}

			return ioGComponent;
		}

		/// <summary>
		/// Managed clean up code.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// Both branches run CleanUp and then base disposal; the finally block makes sure the
			// base still disposes if CleanUp throws.
			if (disposing)
			{
				// Protect from exceptions.
				try
				{
					CleanUp();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				// Protect from exceptions.
				try
				{
					CleanUp();
				}
				finally
				{
					// Call base class implementation.
					base.Dispose(false);
				}
			}
		}

		#endregion Private Methods

		private void InitializeStatusStrip()
		{
			// These shared style values go to every label except the system time label, which gets
			// only the display style and right alignment.
			m_BorderSides = ToolStripStatusLabelBorderSides.All;
			m_DisplayStyle = ToolStripItemDisplayStyle.Text;
			m_Border3DStyle = Border3DStyle.SunkenInner;

			m_ModeLabel = new ToolStripStatusLabel();
			m_ModeText = "Mode: ";

			m_SamplingLabel = new ToolStripStatusLabel();
			m_SamplingText = "Sampling[Hz]: ";

			m_TotalChannelLabel = new ToolStripStatusLabel();
			m_TotalChannelText = "Total Chan.: ";

			m_FilesizeLabel = new ToolStripStatusLabel();
			m_FilesizeText = "File Size[MB]: ";

			m_FileNameLabel = new ToolStripStatusLabel();
			m_FileNameText = "Filename: ";

			m_SystemTimeLabel = new ToolStripStatusLabel();
			m_SystemTimeText = "System Time: ";

			m_ModeLabel.Text = m_ModeText;
			m_ModeLabel.BorderSides = m_BorderSides;
			m_ModeLabel.BorderStyle = m_Border3DStyle;
			m_ModeLabel.DisplayStyle = m_DisplayStyle;

			m_SamplingLabel.Text = m_SamplingText;
			m_SamplingLabel.BorderSides = m_BorderSides;
			m_SamplingLabel.BorderStyle = m_Border3DStyle;
			m_SamplingLabel.DisplayStyle = m_DisplayStyle;

			m_TotalChannelLabel.Text = m_TotalChannelText;
			m_TotalChannelLabel.BorderSides = m_BorderSides;
			m_TotalChannelLabel.BorderStyle = m_Border3DStyle;
			m_TotalChannelLabel.DisplayStyle = m_DisplayStyle;

			m_FilesizeLabel.Text = m_FilesizeText;
			m_FilesizeLabel.BorderSides = m_BorderSides;
			m_FilesizeLabel.BorderStyle = m_Border3DStyle;
			m_FilesizeLabel.DisplayStyle = m_DisplayStyle;

			m_FileNameLabel.Text = m_FileNameText;
			m_FileNameLabel.BorderSides = m_BorderSides;
			m_FileNameLabel.BorderStyle = m_Border3DStyle;
			m_FileNameLabel.DisplayStyle = m_DisplayStyle;

			m_SystemTimeLabel.Text = m_SystemTimeText;
			m_SystemTimeLabel.DisplayStyle = m_DisplayStyle;
			m_SystemTimeLabel.Alignment = ToolStripItemAlignment.Right;

			// The array order sets the left-to-right order, so the file name label comes before
			// the file size label; right alignment pushes the system time label to the far end.
			Items.AddRange(new ToolStripItem[] { m_ModeLabel, m_SamplingLabel, m_TotalChannelLabel, m_FileNameLabel, m_FilesizeLabel, m_SystemTimeLabel });
		}

		private void UpdateDataBufferLabels(IDataBuffer dataBuffer)
		{
			int numberOfAcquiredChannels = dataBuffer.TaskDescription.NumberOfAcquiredChannels;
			// The values are appended as plain integers, for example a sampling frequency of 1000
			// gives "Sampling[Hz]: 1000".
			int samplingFrequency = dataBuffer.TaskDescription.SamplingFrequency;
			int totalChannels = numberOfAcquiredChannels;

			m_TotalChannelLabel.Text = m_TotalChannelText + totalChannels.ToString();
			m_SamplingLabel.Text = m_SamplingText + samplingFrequency;
		}

		private void SetOperationMode(OperationModes mode)
		{
			// Stored even in standalone mode so that SetStandaloneRecording(false) can restore
			// this mode's label.
			this.m_OperationMode = mode;
			if (m_IsStandaloneRecording)
			{
				m_ModeLabel.Text = m_ModeText + "Streaming";
				return;
			}
			// Idle is handled before the switch. Modes not listed in the switch leave the mode
			// label unchanged.
			if (mode == OperationModes.Idle)
			{
				m_ModeLabel.Text = m_ModeText + "Standard";
				return;
			}
			switch (mode)
			{
				case OperationModes.RecordStarting:
				case OperationModes.RecordRunning:
					m_ModeLabel.Text = m_ModeText + "Recording";
					break;

				case OperationModes.PlayPausedEndOfSource:
				case OperationModes.PlayRunning:
				case OperationModes.PlayPaused:
					m_ModeLabel.Text = m_ModeText + "Replay";
					break;

				// The "---" placeholders in the sampling and channel labels stay until the next
				// buffer event overwrites them.
				case OperationModes.NoDevice:
					m_ModeLabel.Text = m_ModeText + "No Device";
					m_TotalChannelLabel.Text = m_TotalChannelText + "---";
					m_SamplingLabel.Text = m_SamplingText + "---";
					break;

				default:
					break;
			}
		}

		GComponentConfigurator m_GComponentConfigurator;
		ToolStripStatusLabelBorderSides m_BorderSides;
		Border3DStyle m_Border3DStyle;
		ToolStripItemDisplayStyle m_DisplayStyle;

		string m_ModeText;
		string m_SamplingText;
		string m_TotalChannelText;
		string m_FilesizeText;
		string m_SystemTimeText;
		string m_FileNameText;
		OperationModes m_OperationMode;
		/// <summary>
		/// Fully qualified so that it names the Windows Forms timer.
		/// </summary>
		System.Windows.Forms.Timer m_UpdateTimer;
		bool m_IsStandaloneRecording;

		ToolStripStatusLabel m_ModeLabel;
		ToolStripStatusLabel m_SamplingLabel;
		ToolStripStatusLabel m_TotalChannelLabel;
		ToolStripStatusLabel m_FilesizeLabel;
		ToolStripStatusLabel m_SystemTimeLabel;
		ToolStripStatusLabel m_FileNameLabel;
	}
}
