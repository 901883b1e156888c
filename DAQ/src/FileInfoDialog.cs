using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
	/// <summary>
	/// Shows the meta information (subject, session, recording, device, markers) of the data
	/// file the IO component has open.
	/// </summary>
	public class FileInfoDialog : Form
	{
		private const string SupportedIoGComponentName = "IoHdf5GComponent";

		private TextBox m_InfoTextBox;
		private Button m_CloseButton;

		public FileInfoDialog()
		{
			InitializeComponent();
		}

		public void Init(GComponentConfigurator gComponentConfigurator)
		{
			// The configurator must hold an IoGComponent under this name. Otherwise the cast gives
			// null and the next line throws.
			IoGComponent ioGComponent = gComponentConfigurator.GetGComponent(SupportedIoGComponentName) as IoGComponent;
			DataFileMetaInfo metaInfo = ioGComponent.MetaInfo;
			StringBuilder text = new StringBuilder();

			// The file name line is written even when no file is open.
			text.AppendLine("File: " + ioGComponent.GetFileName());
			if (metaInfo == null)
			{
				text.AppendLine("No data file open.");
			}
			else
			{
				text.AppendLine("File Version: " + metaInfo.FileVersion);
				SubjectDescription subject = metaInfo.SubjectDescription;
				if (subject != null)
				{
					text.AppendLine();
					text.AppendLine("Subject: " + subject.FirstName + " " + subject.LastName);
					text.AppendLine("Id: " + subject.ID);
					// The short date format follows the current culture.
					text.AppendLine("Date of Birth: " + subject.DayOfBirth.ToShortDateString());
					text.AppendLine("Sex: " + subject.Sex);
					text.AppendLine("Hand: " + subject.Hand);
					text.AppendLine("Diagnosis: " + subject.Diagnosis);
					text.AppendLine("Medication: " + subject.Medication);
					text.AppendLine("Comment: " + subject.Comment);
				}
				SessionDescription session = metaInfo.SessionDescription;
				if (session != null)
				{
					text.AppendLine();
					text.AppendLine("Session Run: " + session.Run);
					text.AppendLine("Session Comment: " + session.Comment);
				}
				AcquisitionTaskDescription task = metaInfo.AcquisitionTaskDescription;
				if (task != null)
				{
					text.AppendLine();
					// The stored begin time is shown in the local time zone.
					text.AppendLine("Recording Begin: " + task.RecordingDateBegin.ToLocalTime());
					text.AppendLine("Sampling[Hz]: " + task.SamplingFrequency);
					text.AppendLine("Channels: " + task.NumberOfAcquiredChannels);
				}
				DAQDeviceDescription device = metaInfo.DaqDeviceDescription;
				if (device != null)
				{
					// No blank line is written before this, so the device line directly follows
					// the recording block.
					text.AppendLine("Device: " + device.Name + " (" + device.Vendor + ")");
				}
				if (metaInfo.AsynchronSignalDescriptions != null)
				{
					text.AppendLine();
					// The marker count comes first, then one indented line per marker with its
					// name and description.
					text.AppendLine("Markers: " + metaInfo.AsynchronSignalDescriptions.Count);
					foreach (AsynchronSignalDescription description in metaInfo.AsynchronSignalDescriptions)
					{
						text.AppendLine("  " + description.Name + " " + description.Description);
					}
				}
			}
			m_InfoTextBox.Text = text.ToString();
		}

		private void InitializeComponent()
		{
			m_InfoTextBox = new TextBox();
			m_CloseButton = new Button();
			SuspendLayout();

			m_InfoTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_InfoTextBox.Location = new Point(12, 12);
			m_InfoTextBox.Multiline = true;
			m_InfoTextBox.Name = "m_InfoTextBox";
			m_InfoTextBox.ReadOnly = true;
			m_InfoTextBox.ScrollBars = ScrollBars.Vertical;
			m_InfoTextBox.Size = new Size(360, 300);
			m_InfoTextBox.TabIndex = 1;

			m_CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_CloseButton.DialogResult = DialogResult.OK;
			m_CloseButton.Location = new Point(297, 322);
			m_CloseButton.Name = "m_CloseButton";
			m_CloseButton.Size = new Size(75, 23);
			m_CloseButton.TabIndex = 0;
			m_CloseButton.Text = "Close";

			AcceptButton = m_CloseButton;
			CancelButton = m_CloseButton;
			ClientSize = new Size(384, 357);
			Controls.Add(m_InfoTextBox);
			Controls.Add(m_CloseButton);
			MinimizeBox = false;
			Name = "FileInfoDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "File Info";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
