/*
 * Shows one CalibrationControl per device configuration, each on its own tab. Setting
 * DeviceConfigurations rebuilds the controls and tabs in the same order, so a tab's index is also
 * the control's array index; reading it gathers each control's configuration. Changing the
 * selected tab raises CalibrationControlSelected with the control at that index. Controls can also
 * be looked up by position or by serial number.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Bravofen.Devices
{
    /// <summary>
    /// One tab per device with its calibration control. Selecting a tab raises
    /// CalibrationControlSelected, so the host can read that device's values on demand.
    /// </summary>
    public class CalibrationDialog : Form
    {
        public delegate void CalibrationControlSelectedEventHandler(object sender, CalibrationControl selectedControl);

        public event CalibrationControlSelectedEventHandler CalibrationControlSelected;

        private CalibrationControl[] _calibrationControls;

        public DeviceConfiguration[] DeviceConfigurations
        {
            get
            {
                return _calibrationControls.Select(control => control.DeviceConfiguration).ToArray();
            }

            set
            {
                // A null value gives an empty array, so no tabs appear and the getter returns an
                // empty array. Clearing the pages before adding new ones keeps each tab index
                // equal to its array index.
                _calibrationControls = new CalibrationControl[value == null ? 0 : value.Length];
                tabControl.TabPages.Clear();
                for (int deviceIndex = 0; deviceIndex < _calibrationControls.Length; ++deviceIndex)
                {
                    _calibrationControls[deviceIndex] = new CalibrationControl(value[deviceIndex]);
                    _calibrationControls[deviceIndex].Dock = DockStyle.Fill;

                    TabPage tabPage = new TabPage(value[deviceIndex].SerialNumber);
                    tabPage.Controls.Add(_calibrationControls[deviceIndex]);
                    tabControl.TabPages.Add(tabPage);
                }
            }
        }

        public CalibrationControl this[int index]
        {
            get
            {
                return _calibrationControls[index];
            }
        }

        public CalibrationControl this[string deviceSerialNumber]
        {
            get
            {
                // The first match wins when serial numbers repeat. With no match the lookup throws
                // instead of returning null.
                return _calibrationControls.FirstOrDefault(control => control.DeviceConfiguration.SerialNumber.Equals(deviceSerialNumber))
                    ?? throw new ArgumentOutOfRangeException("deviceSerialNumber", deviceSerialNumber, "No calibration control is associated with the specified device serial number.");
            }
        }

        public CalibrationDialog()
        {
            InitializeComponent();
            // Starting with an empty array lets the getter and the indexers work before
            // DeviceConfigurations is set.
            _calibrationControls = new CalibrationControl[0];
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalibrationControlSelectedEventHandler handler = CalibrationControlSelected;
            // SelectedIndex is -1 while no tab is selected, for example after the pages are
            // cleared. Copying the handler first keeps an unsubscription between the check and the
            // call from causing a null call.
            if (handler != null && tabControl.SelectedIndex >= 0)
            {
                handler(this, _calibrationControls[tabControl.SelectedIndex]);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows-Forms-Designer generated code

        private TabControl tabControl;
        private Button btnClose;

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.Size = new System.Drawing.Size(420, 330);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(357, 351);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // CalibrationDialog
            // 
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 386);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnClose);
            this.Name = "CalibrationDialog";
            this.Text = "Calibration";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
