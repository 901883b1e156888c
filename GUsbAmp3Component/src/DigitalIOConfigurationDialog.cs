/*
 * Builds a tabbed dialog with one tab per configured device, each holding a digital IO control
 * suited to that device, and sizes the form to fit the largest control. Init must run first: it
 * takes the target component and its configuration, builds the tabs and loads the control values.
 * PreShow then rebinds each control to a freshly read configuration. OK validates, has every
 * control write into the shared configuration object and hands it to ConfigureDigitalIO, then
 * closes. Showing or hiding the form enables or disables the controls and OK by user role.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GUsbAmp3Component {

    public class DigitalIOConfigurationDialog : FendaRel.GComponentForm {

        /// <summary>
        /// Filled by AddTabs in device order, so entry i belongs to DeviceConfiguration[i]; PreShow
        /// depends on this.
        /// </summary>
        private List<DigitalIOConfigurationControl> _configurationControls;
        private GUsbAmp3Component _gUsbAmp;
        private GUsbAmpXConfiguration _configuration;

        private IContainer components;
        private TabControl tabControl;
        private Button btnOK;
        private Button btnCancel;

        public DigitalIOConfigurationDialog() {
            InitializeComponent();

            _configurationControls = new List<DigitalIOConfigurationControl>();
        }

        public override void Init() {
            // A null target passes the cast and is caught below; a target of another type makes
            // the cast itself throw.
            _gUsbAmp = (GUsbAmp3Component)TargetGComponent;
            if (_gUsbAmp == null) {
                throw new NullReferenceException("DigitalIOConfigurationDialog: Component Reference == null");
            }
            _configuration = (GUsbAmpXConfiguration)_gUsbAmp.GetConfiguration();

            // AddTabs must come before SetControlValues, which loops over the controls it creates.
            // A second Init call would append another full set of tabs and controls.
            AddTabs();
            SetControlValues();
        }

        public override void PreShow() {
            // Reread on every show so values changed elsewhere are displayed.
            _configuration = (GUsbAmpXConfiguration)_gUsbAmp.GetConfiguration();

            // Assumes the device count still matches the controls built in AddTabs; control i
            // belongs to device i.
            for (int i = 0; i < _gUsbAmp.NumberOfConfiguredDevices; i++) {
                GUsbAmpXDeviceConfiguration conf = _configuration.DeviceConfiguration[i];
                GUsbAmpDeviceWrapper device = _gUsbAmp.GetDevice(conf.Name);
                _configurationControls[i].Init(conf, device);
            }
        }

        private void AddTabs() {
            Size size = new Size(0, 0);
            for (int i = 0; i < _gUsbAmp.NumberOfConfiguredDevices; i++) {

                GUsbAmpXDeviceConfiguration conf = _configuration.DeviceConfiguration[i];
                GUsbAmpDeviceWrapper device = _gUsbAmp.GetDevice(conf.Name);

                // The control class depends on the device's type and version, as chosen by the
                // factory.
                DigitalIOConfigurationControl configControl = GUsbAmpFactory.CreateDigitalIOConfigurationControl(device.DeviceType, device.DeviceVersion);
                configControl.Init(conf, device);
                _configurationControls.Add(configControl);

                TabPage page = new TabPage();
                // The tab name and caption are the device configuration name, which is also the
                // key passed to GetDevice.
                page.Name = conf.Name;
                page.Text = page.Name;
                page.Controls.Add(configControl);

                // Width and height are maximised separately, so 400x200 and 300x250 controls give
                // 400x250.
                if (size.Width < configControl.Width) {
                    size.Width = configControl.Width;
                }

                if (size.Height < configControl.Height) {
                    size.Height = configControl.Height;
                }
                this.tabControl.Controls.Add(page);
            }

            if (tabControl.TabPages.Count > 0) {
                // Grows the largest page content by a 6 px margin and the tab header height.
                // Because the tab control is anchored on all sides, changing the form by the
                // difference makes its client area fit. Example: content 400x250 with a 22 px
                // header needs 406x278; against the designer's 452x296 the form shrinks by 46x18.
                size = size + new Size(6, tabControl.GetTabRect(0).Height + 6);
                Size -= (tabControl.ClientSize - size);
            }
        }

        private void SetControlValues() {
            foreach (DigitalIOConfigurationControl device in _configurationControls) {
                device.SetControlValues();
            }
        }

        /// <summary>
        /// Controls must write into the shared configuration before it is sent to the component.
        /// </summary>
        private void SetConfigurationValues() {
            foreach (DigitalIOConfigurationControl device in _configurationControls) {
                device.SetConfigurationValues();
            }
            // This is the same object the controls just wrote into. Any exception here or in a
            // control reaches the catch in btnOK_Click.
            _gUsbAmp.ConfigureDigitalIO(_configuration);
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            // Reloads the controls from the configuration, so unapplied edits are discarded.
            SetControlValues();

            Close();
        }

        private void btnOK_Click(object sender, EventArgs e) {
            // Cancel skips validation (CausesValidation is false), so only OK is blocked by
            // invalid input.
            if (!this.ValidateChildren()) {
                return;
            }

            try {
                SetConfigurationValues();
            } catch {
                // The warning appears before the finally block runs, so a failed apply still
                // closes the dialog.
                MessageBox.Show(ResourceController.GetResource("DigitalIOError"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } finally {
                Close();
            }
        }

        private void EnableAllItems() {
            foreach (DigitalIOConfigurationControl config in _configurationControls) {
                config.EnableAllItems();
            }
            btnOK.Enabled = true;
        }

        private void DisableAllItems() {
            foreach (DigitalIOConfigurationControl config in _configurationControls) {
                config.DisableAllItems();
            }
            // Only OK is disabled, so Cancel can still close the dialog for a User role.
            btnOK.Enabled = false;
        }

        private void DigitalIOConfigurationDialog_VisibleChanged(object sender, EventArgs e) {
            // Runs on every show and hide; roles other than these three keep the previous enabled
            // state.
            if (_gUsbAmp.UserRole == FendaRel.UserRoles.Administrator || _gUsbAmp.UserRole == FendaRel.UserRoles.Developer) {
                EnableAllItems();
            } else if (_gUsbAmp.UserRole == FendaRel.UserRoles.User) {
                DisableAllItems();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tab control keeps 12 px margins and the buttons are anchored bottom-right, so the
        /// buttons follow the form edge when AddTabs resizes the form.
        /// </summary>
        private void InitializeComponent() {
            this.tabControl = new TabControl();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            //
            // tabControl
            //
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Location = new Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(452, 296);
            this.tabControl.TabIndex = 0;
            //
            // btnOK
            //
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(389, 314);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Location = new Point(308, 314);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // DigitalIOConfigurationDialog
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(476, 349);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DigitalIOConfigurationDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Digital IO Configuration";
            this.VisibleChanged += new EventHandler(this.DigitalIOConfigurationDialog_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
