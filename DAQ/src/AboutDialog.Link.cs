using System.Diagnostics;
using System.Windows.Forms;

namespace DAQ
{
	public partial class AboutDialog
	{
		/// <summary>
		/// Opens the web site in the browser.
		/// </summary>
		private void m_LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			m_LinkLabel.LinkVisited = true;
			Process.Start(m_LinkLabel.Text);
		}
	}
}
