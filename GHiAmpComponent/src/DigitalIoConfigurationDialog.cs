/*
 * Shows one tab per device configuration, each holding the digital I/O control that a factory
 * picks for it, and hands the edited settings back to the component. Init has to run first: it
 * reads the target component and its configuration and builds the tabs. PreShow reads the
 * configuration again and gives each control the entry at its own index. OK writes the controls'
 * settings back by that same index, so the controls and the device configurations must keep one
 * order and one count. Each change of visibility enables or disables editing by user role.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using FendaRel;

namespace GHiAmpComponent
{
    /// <summary>
    /// Dialog for digital i/o configuration
    /// </summary>
    public class DigitalIoConfigurationDialog : GComponentForm
    {
        #region members

        // list of digital IO configuration controls, in the order of the device configurations
        private List<DigitalIoConfigurationControl> _configurationControls;

        // component
        private GHiAmpComponent _component;

        // component configuration
        private ComponentConfiguration _configuration;

        // designer container
        private System.ComponentModel.IContainer components = null;

        // dialog controls
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl;

        #endregion members

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DigitalIoConfigurationDialog()
        {
            InitializeComponent();
            _configurationControls = new List<DigitalIoConfigurationControl>();
        }

        #endregion constructor

        #region overrides

        /// <summary>
        /// Gets the configuration and adds a tab per device
        /// </summary>
        public override void Init()
        {
            _component = (GHiAmpComponent)this.TargetGComponent;
            // Both casts are direct, so a component or configuration of another type throws
            // InvalidCastException here.
            _configuration = (ComponentConfiguration)_component.GetConfiguration();
            AddTabs();
        }

        /// <summary>
        /// Shows the component's current digital i/o settings; the controls edit copies of them
        /// </summary>
        public override void PreShow()
        {
            _configuration = (ComponentConfiguration)_component.GetConfiguration();
            // The loop counts configurations, not controls, so a configuration that has gained
            // devices since Init would index past the end of _configurationControls and throw
            // ArgumentOutOfRangeException.
            for (int i = 0; i < _configuration.DeviceConfiguration.Count; i++)
            {
                _configurationControls[i].DeviceConfiguration = _configuration.DeviceConfiguration[i];
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion overrides

        #region private methods

        /// <summary>
        /// Adds a tab per device with the configuration control the factory makes for it, and
        /// grows the form to the largest control
        /// </summary>
        private void AddTabs()
        {
            Size maxTabPageSize = new Size(0, 0);
            // The tab control's size is taken before any page is added; the resize below measures
            // against it.
            Size beforeTabsAddedSize = this.tabControl.Size;
            foreach (ComponentDeviceConfiguration dc in _configuration.DeviceConfiguration)
            {
                DigitalIoConfigurationControl dicc = DigitalIoConfigurationControl.Create(dc);
                dicc.DeviceConfiguration = dc;
                _configurationControls.Add(dicc);
                maxTabPageSize.Width = Math.Max(maxTabPageSize.Width, dicc.Width);
                maxTabPageSize.Height = Math.Max(maxTabPageSize.Height, dicc.Height);

                // Tab text and name are both the device's serial number.
                TabPage configTabPage = new TabPage(dc.BasicConfiguration.SerialNumber);
                configTabPage.Name = dc.BasicConfiguration.SerialNumber;
                configTabPage.Controls.Add(dicc);
                dicc.Dock = DockStyle.Fill;
                dicc.AutoScroll = true;
                this.tabControl.TabPages.Add(configTabPage);
            }
            // The size formula reads the margin of the first page, so it only runs when there is
            // one; with no device configurations the form keeps its designer size.
            if (tabControl.TabPages.Count > 0)
            {
                // the usable page area is the tab control less its padding, the page margin and
                // the tab header rows
                this.Size = this.Size +
                            (maxTabPageSize -
                            (beforeTabsAddedSize -
                             new Size(tabControl.Padding) -
                             new Size(tabControl.TabPages[0].Margin.Horizontal, tabControl.TabPages[0].Margin.Vertical) -
                             new Size(0, tabControl.RowCount * tabControl.ItemSize.Height)));
            }
        }

        /// <summary>
        /// Enables all items
        /// </summary>
        private void EnableAllItems()
        {
            foreach (DigitalIoConfigurationControl dicc in _configurationControls)
            {
                dicc.EnableAllItems();
            }
            this.btnOk.Enabled = true;
        }

        /// <summary>
        /// Disables all items; OK goes with them, so a user cannot store changes
        /// </summary>
        private void DisableAllItems()
        {
            foreach (DigitalIoConfigurationControl dicc in _configurationControls)
            {
                dicc.DisableAllItems();
            }
            this.btnOk.Enabled = false;
        }

        /// <summary>
        /// Designer layout of the dialog
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(389, 314);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Location = new System.Drawing.Point(308, 314);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(452, 296);
            this.tabControl.TabIndex = 4;
            // 
            // DigitalIoConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 349);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.Name = "DigitalIoConfigurationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Digital I/O Configuration";
            this.VisibleChanged += new System.EventHandler(this.DigitalIoConfigurationDialog_VisibleChanged);
            this.ResumeLayout(false);
        }

        #endregion private methods

        #region hooked up event handlers

        /// <summary>
        /// Hands the settings to the component, which makes their signals and Out buttons
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Failed validation returns and keeps the dialog open. Cancel has CausesValidation
            // off, so it closes without this check.
            if (!this.ValidateChildren())
            {
                return;
            }

            try
            {
                for (int i = 0; i < _configurationControls.Count; i++)
                {
                    // Entries are written back by index, relying on the tab order built in
                    // AddTabs.
                    _configuration.DeviceConfiguration[i] = _configurationControls[i].DeviceConfiguration;
                }
                _component.ConfigureDigitalIo(_configuration);
            }
            catch (Exception ex)
            {
                // Only the exception's message is shown to the user.
                MessageBox.Show(this, String.Format("Could not set digital I/O configuration.\n\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The dialog closes whether or not the component accepted the settings, so to
                // retry, the user must reopen it.
                this.Close();
            }
        }

        /// <summary>
        /// Close form
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only administrators and developers may change the settings
        /// </summary>
        private void DigitalIoConfigurationDialog_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires on both showing and hiding, so the role check runs each time.
            if (_component.UserRole == UserRoles.Administrator ||
                _component.UserRole == UserRoles.Developer)
            {
                this.EnableAllItems();
                return;
            }
            // Any role other than these three leaves the items and the OK button as they were.
            if (_component.UserRole == UserRoles.User)
            {
                this.DisableAllItems();
            }
        }

        #endregion hooked up event handlers
    }
}
