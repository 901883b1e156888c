using System;
using FendaRel;

namespace DAQ
{
	internal partial class DaqStatusStrip
	{
		/// <summary>
		/// Once a second: the system time, and the name and size of the file the IO component
		/// works on.
		/// </summary>
		private void PeriodicUpdateHandler(object sender, EventArgs e)
		{
			m_SystemTimeLabel.Text = m_SystemTimeText + DateTime.Now.ToLongTimeString();

			m_FileNameLabel.Text = m_FileNameText + GetFileName();
			IoGComponent ioGComponent = GetIoGComponent();
			if (ioGComponent != null)
			{
				double megaBytes = ioGComponent.GetFileSize() / (1024.0 * 1024.0);
				m_FilesizeLabel.Text = m_FilesizeText + megaBytes.ToString("0.00");
			}
		}
	}
}
