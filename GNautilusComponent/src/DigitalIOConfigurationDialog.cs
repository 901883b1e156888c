/*
 * Shows one tab per device entry of a GNautilusComponent's configuration. Each tab hosts a
 * DigitalIoConfigurationControl. On OK the edited entries are written back and passed to the
 * component's ConfigureDigitalIo. Init must run first: it takes the target component, reads its
 * configuration, builds the tabs and grows or shrinks the form to fit the largest tab content.
 * PreShow re-reads the configuration and gives each device entry to the control at the same
 * position, so tab i always stands for entry i. Each visibility change enables or disables the
 * controls and the OK button according to the component's user role.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FendaRel;

namespace GNautilusComponent
{
    /// <summary>
    /// Dialog for digital i/o configuration
    /// </summary>
    public class DigitalIOConfigurationDialog : GComponentForm
    {
        #region members

        // list of digital IO configuration controls
        private List<DigitalIoConfigurationControl> _configurationControls;

        // component
        private GNautilusComponent _component;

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
        public DigitalIOConfigurationDialog()
        {
            // Builds the designer layout first, because AddTabs later measures tabControl and
            // reads the form's Size.
            InitializeComponent();
            // Stays empty until Init calls AddTabs. Afterwards index i holds the control for
            // DeviceConfiguration[i], and PreShow and btnOk_Click both rely on that.
            _configurationControls = new List<DigitalIoConfigurationControl>();
        }

        #endregion constructor

        #region overrides

        /// <summary>
        /// Gets the configuration
        /// </summary>
        public override void Init()
        {
            // get reference to the target component
            _component = (GNautilusComponent)this.TargetGComponent;
            // A null target makes the cast yield null, so the dialog stops here rather than
            // failing later in AddTabs or the event handlers. A non-null target of another type
            // already throws at the cast.
            if (_component == null)
            {
                throw new NullReferenceException("DigitalIoConfigurationDialog: component reference == null");
            }

            // get latest configuration of the component
            _configuration = (ComponentConfiguration)_component.GetConfiguration();

            // init tabs
            AddTabs();
        }

        /// <summary>
        /// Set new configuration before showing form
        /// </summary>
        public override void PreShow()
        {
            // update current configuration
            _configuration = (ComponentConfiguration)_component.GetConfiguration();

            // update config controls
            for (int i = 0; _configuration.DeviceConfiguration != null && i < _configuration.DeviceConfiguration.Count() && i < _configurationControls.Count; i++)
            {
                // get config control index
                ComponentDeviceConfiguration dc = _configuration.DeviceConfiguration[i];
                // _configurationControls has to have the same order as _configuration.DeviceConfiguration
                _configurationControls[i].DeviceConfiguration = dc;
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
        /// Initializes the TabControl with a configuration control for each device
        /// </summary>
        private void AddTabs()
        {
            // With no device entries no tabs are created and the form keeps its designer size.
            if (_configuration.DeviceConfiguration != null)
            {
                // Width and height are maximised separately. For example, controls of 300x200 and
                // 250x400 give 300x400, which may be larger than any single control.
                Size maxTabPageSize = new Size(0, 0);
                // Captured before any page is added, so the resize below compares against the page
                // area the designer layout offered.
                Size beforeTabsAddedSize = this.tabControl.Size;
                // configure each device
                foreach (ComponentDeviceConfiguration dc in _configuration.DeviceConfiguration)
                {
                    // Setting DeviceConfiguration clones the entry and builds the control's rows,
                    // so the control's Width and Height read next already reflect its content.
                    DigitalIoConfigurationControl dicc = new DigitalIoConfigurationControl();
                    dicc.DeviceConfiguration = dc;
                    _configurationControls.Add(dicc);
                    maxTabPageSize.Width = Math.Max(maxTabPageSize.Width, dicc.Width);
                    maxTabPageSize.Height = Math.Max(maxTabPageSize.Height, dicc.Height);

                    // add the configuration user control on a tabpage      
                    TabPage configTabPage = new TabPage(dc.BasicConfiguration.SerialNumber);
                    // The serial number is used both as the tab caption and as the page name.
                    configTabPage.Name = dc.BasicConfiguration.SerialNumber;

                    configTabPage.Controls.Add(dicc);
                    // The control fills the page and scrolls when the page is smaller than its
                    // content.
                    dicc.Dock = DockStyle.Fill;
                    dicc.AutoScroll = true;
                    this.tabControl.TabPages.Add(configTabPage);
                }
                // adjust the form size to fit the largest tab page content
                if (tabControl.TabPages.Count > 0)
                {
                    // Grows the form by the content size minus the usable page area (tab control
                    // size less padding, page margin and header rows). For example, a 452x296 tab
                    // control with padding 6x3, margins 6x6 and one 18-pixel header row leaves
                    // 440x269; a 500x300 control then grows the form by 60x31. Smaller content
                    // gives a negative difference and shrinks the form.
                    this.Size = this.Size +
                                (maxTabPageSize -
                                (beforeTabsAddedSize -
                                 new Size(tabControl.Padding) -
                                 new Size(tabControl.TabPages[0].Margin.Horizontal, tabControl.TabPages[0].Margin.Vertical) -
                                 new Size(0, tabControl.RowCount * tabControl.ItemSize.Height)));
                }
            }
        }

        /// <summary>
        /// Enables all Items
        /// </summary>
        private void EnableAllItems()
        {
            foreach (DigitalIoConfigurationControl dicc in _configurationControls)
            {
                dicc.EnableAllItems();
            }
            // The OK button follows the enabled state of the controls, so a role without edit
            // rights cannot submit.
            this.btnOk.Enabled = true;
        }

        /// <summary>
        /// Disables all items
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
        /// Store configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // A failed validation returns before the try block, so the dialog stays open for
            // correction.
            if (!this.ValidateChildren())
            {
                return;
            }

            try
            {
                // store configuration values in configuration object
                for (int i = 0; i < _configurationControls.Count; i++)
                {
                    // Reading DeviceConfiguration runs the control's SetConfigurationValues, which
                    // rebuilds the entry from the UI. This relies on DeviceConfiguration having at
                    // least as many entries as there are controls.
                    _configuration.DeviceConfiguration[i] = _configurationControls[i].DeviceConfiguration;
                }

                _component.ConfigureDigitalIo(_configuration);
            }
            catch (Exception ex)
            {
                // Any exception from writing back or from ConfigureDigitalIo is only reported to
                // the user; the edits are then discarded by the close below.
                MessageBox.Show(this, String.Format("Could not set digital I/O configuration.\n\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after both success and failure, so a failed apply still closes the dialog.
                this.Close();
            }
        }

        /// <summary>
        /// Close form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Enable/Disable items to show
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DigitalIoConfigurationDialog_VisibleChanged(object sender, EventArgs e)
        {
            // Uses _component, so Init must have run before the form becomes visible. This handler
            // runs on both show and hide.
            if (_component.UserRole == UserRoles.Administrator ||
                _component.UserRole == UserRoles.Developer)
            {
                this.EnableAllItems();
                return;
            }
            // Any role other than these three leaves the enabled state as it was.
            if (_component.UserRole == UserRoles.User)
            {
                this.DisableAllItems();
                return;
            }
        }

        #endregion hooked up event handlers
    }
}
