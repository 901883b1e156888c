/*
 * Shows a caller-supplied map from serial numbers to an in-use flag as a two-column list and
 * returns the serial the user picks. The constructor stores the map and disables OK. The Load
 * handler fills the list, and the selection handler keeps Serial and the OK button in step.
 * Closing with OK, by button or double-click, leaves the chosen text in Serial for the caller to
 * read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bravofen
{
	/// <summary>
	/// Dialog for selecting one of the connected devices by its serial number.
	/// </summary>
	public class SelectHardwareDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Keyed by serial number; the bool marks a device that is already in use.
		/// </summary>
		private Dictionary<string, bool> _serialDict;
		private System.Windows.Forms.Label lblSelectDevice;
		private System.Windows.Forms.ListView lstConnectedDevices;
		private System.Windows.Forms.ColumnHeader chdSerial;
		private System.Windows.Forms.ColumnHeader chdInUse;
		private string _serial;

		#region Properties
		public Dictionary<string, bool> SerialCollection
		{
			get
			{
				return _serialDict;
			}
			set
			{
				_serialDict = value;
			}
		}

		public string Serial
		{
			get
			{
				return _serial;
			}
			set
			{
				_serial = value;
			}
		}
		#endregion Properties

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="serials">
		/// A collection of serial numbers along with the information whether the device is in use or not.
		/// </param>
		public SelectHardwareDialog(Dictionary<string, bool> serials)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SerialCollection = serials;

			// OK stays disabled until a row is selected, so Serial holds a non-empty serial
			// whenever OK can be clicked.
			btnOK.Enabled = false;
		}
		#endregion Constructors

		private void SelectHardwareDialog_Load(object sender, System.EventArgs e)
		{
			// Rows appear in the dictionary's enumeration order; a null map throws here when the
			// form loads.
			foreach (KeyValuePair<string,bool> s in SerialCollection)
			{
				ListViewItem lvi = new ListViewItem();
				lvi.Text = s.Key;
				if (s.Value)
				{
					// In-use rows are grayed, with the sub-item sharing the row style, but they
					// can still be selected because the selection handler does not read the flag.
					lvi.SubItems.Add("yes");	
					lvi.ForeColor = Color.Gray;
					lvi.UseItemStyleForSubItems = true;
				}
				else
				{
					lvi.SubItems.Add("no");
				}
				lstConnectedDevices.Items.Add(lvi);
			}
		}

		private void lstConnectedDevices_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lstConnectedDevices.SelectedItems.Count > 0)
			{
				// MultiSelect is off, so the first selected item is the only one.
				_serial = lstConnectedDevices.SelectedItems[0].Text;
			}
			else
			{
				_serial = string.Empty;
			}
			btnOK.Enabled = !string.IsNullOrEmpty(_serial);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// These buttons have no designer DialogResult, so the handlers set the form's result,
			// which closes the modal dialog.
			DialogResult = DialogResult.Cancel;
		}

		private void lstConnectedDevices_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on empty space leaves no selection, so the dialog stays open.
			if (lstConnectedDevices.SelectedItems.Count > 0)
			{
				DialogResult = DialogResult.OK;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectHardwareDialog));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblSelectDevice = new System.Windows.Forms.Label();
			this.lstConnectedDevices = new System.Windows.Forms.ListView();
			this.chdSerial = new System.Windows.Forms.ColumnHeader();
			this.chdInUse = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(151, 173);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(114, 30);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(12, 173);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(114, 30);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblSelectDevice
			// 
			this.lblSelectDevice.AutoSize = true;
			this.lblSelectDevice.Location = new System.Drawing.Point(16, 20);
			this.lblSelectDevice.Name = "lblSelectDevice";
			this.lblSelectDevice.Size = new System.Drawing.Size(117, 13);
			this.lblSelectDevice.TabIndex = 4;
			this.lblSelectDevice.Text = "Please select a device:";
			// 
			// lstConnectedDevices
			// 
			this.lstConnectedDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chdSerial,
            this.chdInUse});
			this.lstConnectedDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstConnectedDevices.Location = new System.Drawing.Point(12, 45);
			this.lstConnectedDevices.MultiSelect = false;
			this.lstConnectedDevices.Name = "lstConnectedDevices";
			this.lstConnectedDevices.Size = new System.Drawing.Size(253, 121);
			this.lstConnectedDevices.TabIndex = 5;
			this.lstConnectedDevices.UseCompatibleStateImageBehavior = false;
			this.lstConnectedDevices.View = System.Windows.Forms.View.Details;
			this.lstConnectedDevices.SelectedIndexChanged += new System.EventHandler(this.lstConnectedDevices_SelectedIndexChanged);
			this.lstConnectedDevices.DoubleClick += new System.EventHandler(this.lstConnectedDevices_DoubleClick);
			// 
			// chdSerial
			// 
			this.chdSerial.Text = "Serial Number";
			this.chdSerial.Width = 157;
			// 
			// chdInUse
			// 
			this.chdInUse.Text = "In Use";
			this.chdInUse.Width = 92;
			// 
			// SelectHardwareDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(277, 215);
			this.Controls.Add(this.lstConnectedDevices);
			this.Controls.Add(this.lblSelectDevice);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectHardwareDialog";
			this.Text = "Select Hardware";
			this.Load += new System.EventHandler(this.SelectHardwareDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
