/*
 * Collects a host and a local IPv4 endpoint from the user in a modal form. Both start at loopback
 * with fixed default ports, and the local side offers the machine's own IPv4 addresses. The OK
 * click handler checks the addresses and the port ranges, may switch both addresses to loopback,
 * and only then sets the two IPEndPoint properties for the caller to read. A shared _allowClosing
 * flag links the handlers: every field edit clears it, a completed OK or Cancel sets it, and
 * FormClosing refuses to close while it is false. The _textChangedBySoftware flag keeps the
 * port-clash check quiet while the constructor fills the fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Drawing;

namespace Bravofen
{
	/// <summary>
	/// Dialog for specifying a hosts network IP and Port.
	/// </summary>
	public class GDSNetworkLocationDialog : Form
	{
		// Stores the dafault port number
		private const int HOST_PORT_DEFAULT = 50223;
		private const int LOCAL_PORT_DEFAULT = 50224;

		/// <summary>
		/// Read by the FormClosing handler; cleared by every field edit and set again only by a
		/// completed OK or by Cancel.
		/// </summary>
		private bool _allowClosing = false;
		/// <summary>
		/// True while the constructor fills the fields, so the port TextChanged handlers skip the
		/// same-endpoint check; the constructor clears it once Initialize has run.
		/// </summary>
		private bool _textChangedBySoftware = true;
		/// <summary>
		/// Last text seen in the host box, kept current by tbIPHost_TextChanged and written back
		/// when OK finds the host address invalid.
		/// </summary>
		private string host_ip;
		/// <summary>
		/// Local address from the last accepted list pick, restored when a pick is rejected; it
		/// stays null until the first accepted pick.
		/// </summary>
		private string local_ip;

		/// <summary>
		/// Loopback with the default ports from construction, replaced only by a completed OK.
		/// </summary>
		private IPEndPoint   _hostIpEndpoint  = null;
		private IPEndPoint   _localIpEndpoint = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grpIpPort;
		private System.Windows.Forms.Label lblAbout;
		private System.Windows.Forms.Label lblHost;
		private System.Windows.Forms.Label lblLocal;
		private System.Windows.Forms.Label lblIPHost;
		private System.Windows.Forms.Label lblPortHost;
		private System.Windows.Forms.Label lblIPLocal;
		private System.Windows.Forms.Label lblPortLocal;
		private System.Windows.Forms.TextBox tbPortLocal;
		private System.Windows.Forms.TextBox tbPortHost;
		private System.Windows.Forms.TextBox tbIPHost;
		private System.Windows.Forms.ComboBox cbIPLocal;

		#region Properties
		/// <summary>
		/// Gets or sets the host IPEndPoint.
		/// </summary>
		public IPEndPoint IpEndpointHost
		{
			get
			{
				return _hostIpEndpoint;
			}
			set
			{
				_hostIpEndpoint = value;
			}
		}

		/// <summary>
		/// Gets or sets the local IPEndPoint.
		/// </summary>
		public IPEndPoint IpEndpointLocal
		{
			get
			{
				return _localIpEndpoint;
			}
			set
			{
				_localIpEndpoint = value;
			}
		}
		#endregion Properties

		#region Constructors
		/// <summary> 
		/// Constructor
		/// </summary>
		public GDSNetworkLocationDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize the IPEndPoint used to host the GDS interface.
			_hostIpEndpoint = new IPEndPoint(IPAddress.Loopback, HOST_PORT_DEFAULT);
			_localIpEndpoint = new IPEndPoint(IPAddress.Loopback, LOCAL_PORT_DEFAULT);
			// Initialize sets the text boxes, which fires their TextChanged handlers and clears
			// _allowClosing, so the flag is set true only afterwards; swapping these lines would
			// leave a fresh dialog that refuses to close.
			Initialize();
			_allowClosing = true;
			_textChangedBySoftware = false;
		}

		#endregion Constructors

		#region Methods
		/// <summary>
		/// Initializes the IPEndPoint control.
		/// </summary>
		protected void Initialize()
		{
			// Extract local IP address.
			tbIPHost.Text = IPAddress.Loopback.ToString();
			List<IPAddress> ips = new List<IPAddress>();
			ips.Add(IPAddress.Loopback);
			foreach (IPAddress ip_address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
			{
				// An address whose text holds a colon is IPv6, so only IPv4 entries reach the
				// list.
				if(!ip_address.ToString().Contains(":")) // Filter out IPv6 address
				{ 
					ips.Add(ip_address);
				}
			}
			cbIPLocal.Items.AddRange(ips.ToArray());
			// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so local_ip
			// is not recorded here.
			cbIPLocal.SelectedIndex = 0;
			host_ip = tbIPHost.Text;
			// Default port
			tbPortHost.Text = HOST_PORT_DEFAULT.ToString();
			tbPortLocal.Text = LOCAL_PORT_DEFAULT.ToString();
		}

		/// <summary>
		/// Determines whether the specified string can be interpreted as an IP address.
		/// </summary>
		/// <param name="txt">The string to be parsed.</param>
		/// <returns>true if the specified string can be interpreted as an IP address; otherwise, false.</returns>
		/// <remarks>For IP v6 IPAddress.Parse should be used.</remarks>
		protected bool IsTextValidIP(string txt)
		{
			IPAddress ipaddress = null;
			
			return IPAddress.TryParse(txt, out ipaddress);
		}
		#endregion Methods

		#region EventHandling
		/// <summary>
		/// The OK button's DialogResult is OK, so WinForms sets the form's result before this runs,
		/// and the modal dialog closes afterwards unless a branch resets it to None; the close
		/// still passes the FormClosing check.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult dialog = DialogResult.No;
			if (!IsTextValidIP(tbIPHost.Text))
			{
				MessageBox.Show("Please provide a valid IPv4 address for the host (e.g.: 192.168.0.10).", "Invalid IP", MessageBoxButtons.OK, MessageBoxIcon.Error);
				tbIPHost.Text = host_ip;
				return;
			}

			IPAddress hostIP = IPAddress.Parse(tbIPHost.Text);
			IPAddress localIP;
			if (!IPAddress.TryParse(cbIPLocal.Text, out localIP))
			{
				MessageBox.Show("Please provide a valid IPv4 address for the local computer (e.g.: 192.168.0.10).", "Invalid IP", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.DialogResult = DialogResult.None;
				return;
			}
			int hostPort;
			int localPort;
			// Both ports must parse and lie within IPEndPoint.MinPort to MaxPort (0 to 65535); for
			// example "70000" parses as an int but fails the range test, and an empty box fails
			// parsing.
			if (!int.TryParse(tbPortHost.Text, out hostPort) || !int.TryParse(tbPortLocal.Text, out localPort)
				|| hostPort < IPEndPoint.MinPort || hostPort > IPEndPoint.MaxPort
				|| localPort < IPEndPoint.MinPort || localPort > IPEndPoint.MaxPort)
			{
				MessageBox.Show("Please provide valid port numbers (" + IPEndPoint.MinPort + " to " + IPEndPoint.MaxPort + ").", "Invalid Port Addresses", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.DialogResult = DialogResult.None;
				return;
			}

			// The question is asked only when both addresses are the same and not loopback;
			// otherwise dialog keeps its No default and the addresses stay as entered.
			if (hostIP.Equals(localIP) && !IPAddress.IsLoopback(hostIP))
			{
				dialog = MessageBox.Show("Since host and local IP address are the same, do you want to change to loopback (127.0.0.1) for performance reasons?", "Loopback", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
			}

			if (dialog == DialogResult.Yes)
			{
				hostIP = IPAddress.Loopback;
				localIP = IPAddress.Loopback;
				// Writing the boxes fires tbIPHost_TextChanged, which clears _allowClosing; the
				// assignment at the end of the method sets it back.
				tbIPHost.Text = IPAddress.Loopback.ToString();
				cbIPLocal.Text = IPAddress.Loopback.ToString();
			}

			IPEndPoint hostEndPoint = new IPEndPoint(hostIP, hostPort);
			IpEndpointHost = hostEndPoint;
			IPEndPoint localEndPoint = new IPEndPoint(localIP, localPort);
			IpEndpointLocal = localEndPoint;
			// Set last, so the text changes above cannot leave the form unable to close.
			_allowClosing = true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The flag must be true before Close, because FormClosing runs during that call and
			// would otherwise cancel it.
			this.DialogResult = DialogResult.Cancel;
			_allowClosing = true;
			this.Close();
		}

		/// <summary>
		/// Any close, including the title-bar button, is cancelled with a warning while edits are
		/// unconfirmed.
		/// </summary>
		private void GDSNetworkLocationDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!_allowClosing)
			{
				e.Cancel = true;
				MessageBox.Show("Please confirm the changes by clicking 'OK' first.", "Confirmation Needed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		private void tbIPHost_TextChanged(object sender, EventArgs e)
		{
			host_ip = tbIPHost.Text;
			_allowClosing = false;
		}

		/// <summary>
		/// Raised only when the user picks an item from the list, not for typed text or changes
		/// made in code; a rejected pick puts local_ip back into the combo text.
		/// </summary>
		private void cbIPLocal_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (!IsTextValidIP(tbIPHost.Text))
			{
				MessageBox.Show("Please provide a valid IPv4 address for the host (e.g.: 192.168.0.10).", "Invalid IP", MessageBoxButtons.OK, MessageBoxIcon.Error);
				cbIPLocal.Text = local_ip;
				return;
			}
			local_ip = cbIPLocal.Text;
			_allowClosing = false;
		}

		private void tbPortHost_TextChanged(object sender, EventArgs e)
		{
			// Every change marks the dialog unconfirmed, even during construction; the constructor
			// resets the flag afterwards.
			_allowClosing = false;
			if (!_textChangedBySoftware)
			{
				IPAddress hostIP;
				IPAddress localIP;
				int hostPort;
				int localPort;
				// While any field is incomplete or does not parse, the check is skipped and the
				// box colours stay as they were.
				if (!IPAddress.TryParse(tbIPHost.Text, out hostIP) || !IPAddress.TryParse(cbIPLocal.Text, out localIP)
					|| !int.TryParse(tbPortHost.Text, out hostPort) || !int.TryParse(tbPortLocal.Text, out localPort))
				{
					return;
				}
				if (hostIP.Equals(localIP) && hostPort == localPort)
				{
					tbPortHost.BackColor = Color.LightSalmon;
					tbPortLocal.BackColor = Color.LightSalmon;
					MessageBox.Show("When IP addresses are identical, host and local port address have to be different.", "Invalid Port Addresses", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					tbPortHost.BackColor = SystemColors.Window;
					tbPortLocal.BackColor = SystemColors.Window;
				}
			}
		}

		/// <summary>
		/// Same check as tbPortHost_TextChanged, so an edit in either port box re-runs it; the two
		/// bodies must be kept in step.
		/// </summary>
		private void tbPortLocal_TextChanged(object sender, EventArgs e)
		{
			_allowClosing = false;
			if (!_textChangedBySoftware)
			{
				IPAddress hostIP;
				IPAddress localIP;
				int hostPort;
				int localPort;
				if (!IPAddress.TryParse(tbIPHost.Text, out hostIP) || !IPAddress.TryParse(cbIPLocal.Text, out localIP)
					|| !int.TryParse(tbPortHost.Text, out hostPort) || !int.TryParse(tbPortLocal.Text, out localPort))
				{
					return;
				}
				if (hostIP.Equals(localIP) && hostPort == localPort)
				{
					tbPortHost.BackColor = Color.LightSalmon;
					tbPortLocal.BackColor = Color.LightSalmon;
					MessageBox.Show("When IP addresses are identical, host and local port address have to be different.", "Invalid Port Addresses", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					tbPortHost.BackColor = SystemColors.Window;
					tbPortLocal.BackColor = SystemColors.Window;
				}
			}
		}
		#endregion EventHandling

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GDSNetworkLocationDialog));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpIpPort = new System.Windows.Forms.GroupBox();
			this.tbIPHost = new System.Windows.Forms.TextBox();
			this.tbPortLocal = new System.Windows.Forms.TextBox();
			this.tbPortHost = new System.Windows.Forms.TextBox();
			this.lblPortLocal = new System.Windows.Forms.Label();
			this.lblPortHost = new System.Windows.Forms.Label();
			this.lblIPLocal = new System.Windows.Forms.Label();
			this.lblIPHost = new System.Windows.Forms.Label();
			this.lblLocal = new System.Windows.Forms.Label();
			this.lblHost = new System.Windows.Forms.Label();
			this.lblAbout = new System.Windows.Forms.Label();
			this.cbIPLocal = new System.Windows.Forms.ComboBox();
			this.grpIpPort.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(116, 227);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(197, 227);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// grpIpPort
			// 
			this.grpIpPort.Controls.Add(this.cbIPLocal);
			this.grpIpPort.Controls.Add(this.tbIPHost);
			this.grpIpPort.Controls.Add(this.tbPortLocal);
			this.grpIpPort.Controls.Add(this.tbPortHost);
			this.grpIpPort.Controls.Add(this.lblPortLocal);
			this.grpIpPort.Controls.Add(this.lblPortHost);
			this.grpIpPort.Controls.Add(this.lblIPLocal);
			this.grpIpPort.Controls.Add(this.lblIPHost);
			this.grpIpPort.Controls.Add(this.lblLocal);
			this.grpIpPort.Controls.Add(this.lblHost);
			this.grpIpPort.Controls.Add(this.lblAbout);
			this.grpIpPort.Location = new System.Drawing.Point(12, 12);
			this.grpIpPort.Name = "grpIpPort";
			this.grpIpPort.Size = new System.Drawing.Size(260, 209);
			this.grpIpPort.TabIndex = 2;
			this.grpIpPort.TabStop = false;
			this.grpIpPort.Text = "IP / Port Addresses";
			// 
			// tbIPHost
			// 
			this.tbIPHost.Location = new System.Drawing.Point(37, 107);
			this.tbIPHost.Name = "tbIPHost";
			this.tbIPHost.Size = new System.Drawing.Size(100, 20);
			this.tbIPHost.TabIndex = 11;
			this.tbIPHost.TextChanged += new System.EventHandler(this.tbIPHost_TextChanged);
			// 
			// tbPortLocal
			// 
			this.tbPortLocal.Location = new System.Drawing.Point(180, 166);
			this.tbPortLocal.Name = "tbPortLocal";
			this.tbPortLocal.Size = new System.Drawing.Size(61, 20);
			this.tbPortLocal.TabIndex = 10;
			this.tbPortLocal.TextChanged += new System.EventHandler(this.tbPortLocal_TextChanged);
			// 
			// tbPortHost
			// 
			this.tbPortHost.Location = new System.Drawing.Point(180, 107);
			this.tbPortHost.Name = "tbPortHost";
			this.tbPortHost.Size = new System.Drawing.Size(61, 20);
			this.tbPortHost.TabIndex = 9;
			this.tbPortHost.TextChanged += new System.EventHandler(this.tbPortHost_TextChanged);
			// 
			// lblPortLocal
			// 
			this.lblPortLocal.AutoSize = true;
			this.lblPortLocal.Location = new System.Drawing.Point(147, 169);
			this.lblPortLocal.Name = "lblPortLocal";
			this.lblPortLocal.Size = new System.Drawing.Size(29, 13);
			this.lblPortLocal.TabIndex = 8;
			this.lblPortLocal.Text = "Port:";
			// 
			// lblPortHost
			// 
			this.lblPortHost.AutoSize = true;
			this.lblPortHost.Location = new System.Drawing.Point(147, 110);
			this.lblPortHost.Name = "lblPortHost";
			this.lblPortHost.Size = new System.Drawing.Size(29, 13);
			this.lblPortHost.TabIndex = 7;
			this.lblPortHost.Text = "Port:";
			// 
			// lblIPLocal
			// 
			this.lblIPLocal.AutoSize = true;
			this.lblIPLocal.Location = new System.Drawing.Point(13, 169);
			this.lblIPLocal.Name = "lblIPLocal";
			this.lblIPLocal.Size = new System.Drawing.Size(20, 13);
			this.lblIPLocal.TabIndex = 6;
			this.lblIPLocal.Text = "IP:";
			// 
			// lblIPHost
			// 
			this.lblIPHost.AutoSize = true;
			this.lblIPHost.Location = new System.Drawing.Point(13, 110);
			this.lblIPHost.Name = "lblIPHost";
			this.lblIPHost.Size = new System.Drawing.Size(20, 13);
			this.lblIPHost.TabIndex = 5;
			this.lblIPHost.Text = "IP:";
			// 
			// lblLocal
			// 
			this.lblLocal.AutoSize = true;
			this.lblLocal.Location = new System.Drawing.Point(7, 147);
			this.lblLocal.Name = "lblLocal";
			this.lblLocal.Size = new System.Drawing.Size(36, 13);
			this.lblLocal.TabIndex = 4;
			this.lblLocal.Text = "Local:";
			// 
			// lblHost
			// 
			this.lblHost.AutoSize = true;
			this.lblHost.Location = new System.Drawing.Point(7, 83);
			this.lblHost.Name = "lblHost";
			this.lblHost.Size = new System.Drawing.Size(32, 13);
			this.lblHost.TabIndex = 3;
			this.lblHost.Text = "Host:";
			// 
			// lblAbout
			// 
			this.lblAbout.AutoSize = true;
			this.lblAbout.Location = new System.Drawing.Point(7, 24);
			this.lblAbout.Name = "lblAbout";
			this.lblAbout.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblAbout.Size = new System.Drawing.Size(239, 39);
			this.lblAbout.TabIndex = 0;
			this.lblAbout.Text = "Please provide the IP and port addresses of host \r\n(g.NEEDaccess) and local compu" +
    "ter \r\n(client application).";
			// 
			// cbIPLocal
			// 
			this.cbIPLocal.FormattingEnabled = true;
			this.cbIPLocal.Location = new System.Drawing.Point(37, 166);
			this.cbIPLocal.Name = "cbIPLocal";
			this.cbIPLocal.Size = new System.Drawing.Size(100, 21);
			this.cbIPLocal.TabIndex = 12;
			this.cbIPLocal.SelectionChangeCommitted += new System.EventHandler(this.cbIPLocal_SelectionChangeCommitted);
			// 
			// GDSNetworkLocationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.Controls.Add(this.grpIpPort);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GDSNetworkLocationDialog";
			this.Text = "Network Location";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GDSNetworkLocationDialog_FormClosing);
			this.grpIpPort.ResumeLayout(false);
			this.grpIpPort.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
