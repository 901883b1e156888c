/*
 * Lets the user view and edit an array of device configurations, one tab per device, each tab
 * holding the model-specific control that ConfigurationControl.Create builds from a clone.
 * Assigning DeviceConfigurations replaces all controls, applies the current read-only state to
 * them and then calls Initialize to rebuild the tabs and resize the form. Reading
 * DeviceConfigurations returns the edited clones held by the controls. Load feeds a deserialized
 * array back through that same setter, and Save serializes the getter's result. ReadOnly is pushed
 * to every existing control, and it also disables Load.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Bravofen.Devices
{
    /// <summary>
    /// One tab per device with the configuration control of its model, which edits a copy of
    /// the configuration it is given. OK closes with DialogResult.OK only after every control has
    /// accepted its settings.
    /// </summary>
    public class ConfigurationDialog : Form
    {
        /// <summary>
        /// Filter strings pair a description with a pattern, separated by '|'; the open and save
        /// dialogs share this one.
        /// </summary>
        private const string FileFilter = "Device configuration (*.xml)|*.xml";

        /// <summary>
        /// Holds one control per device, in the order given, so an array index equals a tab index.
        /// btnOK_Click relies on that when it selects the failing tab. This array is empty, never
        /// null, once the constructor has run.
        /// </summary>
        private ConfigurationControl[] _configurationControls;
        /// <summary>
        /// Stored so that controls created by a later DeviceConfigurations assignment take the
        /// current read-only state.
        /// </summary>
        private bool _readOnly;
        private bool _allowLoadFromFile = true;
        private bool _allowSaveToFile = true;

        public DeviceConfiguration[] DeviceConfigurations
        {
            get
            {
                // Returns the controls' own clones in tab order, not the objects the caller
                // assigned, so edits show up only here.
                return _configurationControls.Select(control => control.DeviceConfiguration).ToArray();
            }

            set
            {
                // A null array gives zero controls and therefore no tabs; a null element throws
                // when Clone is called on it.
                _configurationControls = new ConfigurationControl[value == null ? 0 : value.Length];
                for (int deviceIndex = 0; deviceIndex < _configurationControls.Length; ++deviceIndex)
                {
                    // Working on a clone keeps the caller's objects untouched until they read
                    // DeviceConfigurations back; Create throws ArgumentException for a device type
                    // it does not handle.
                    _configurationControls[deviceIndex] = ConfigurationControl.Create((DeviceConfiguration)value[deviceIndex].Clone());
                    _configurationControls[deviceIndex].ReadOnly = _readOnly;
                }

                // Tabs are rebuilt only after every control exists, because Initialize sizes the
                // form from the largest one.
                Initialize();
            }
        }

        public ConfigurationControl this[int index]
        {
            get
            {
                // The index follows tab order, and an out-of-range index throws from the array
                // access.
                return _configurationControls[index];
            }
        }

        public bool AllowLoadFromFile
        {
            get
            {
                return _allowLoadFromFile;
            }
            set
            {
                _allowLoadFromFile = value;
                // The button is hidden rather than disabled, so it cannot be used at all.
                btnLoad.Visible = value;
            }
        }

        public bool AllowSaveToFile
        {
            get
            {
                return _allowSaveToFile;
            }
            set
            {
                _allowSaveToFile = value;
                btnSave.Visible = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                // Load replaces every configuration, so it is blocked while read-only; Save stays
                // enabled because it only writes the current values out.
                btnLoad.Enabled = !value;
                // This reaches only the controls that exist now; controls created later pick up
                // _readOnly in the DeviceConfigurations setter.
                foreach (ConfigurationControl configurationControl in _configurationControls)
                {
                    configurationControl.ReadOnly = value;
                }
            }
        }

        public ConfigurationDialog()
        {
            InitializeComponent();
            // Starting with an empty array lets the getter, ReadOnly and Initialize loop safely
            // before any configurations are assigned.
            _configurationControls = new ConfigurationControl[0];
        }

        /// <summary>
        /// Rebuilds the tabs and grows or shrinks the form so the largest control fits.
        /// </summary>
        protected void Initialize()
        {
            tabControl.TabPages.Clear();
            Size maxControlSize = new Size(0, 0);

            foreach (ConfigurationControl configurationControl in _configurationControls)
            {
                // The caption is the device's serial number, so two devices with the same serial
                // look alike in the tabs.
                TabPage tabPage = new TabPage(configurationControl.DeviceConfiguration.SerialNumber);
                // AutoScroll lets a control that is larger than its page be scrolled.
                tabPage.AutoScroll = true;
                tabPage.Controls.Add(configurationControl);
                tabControl.TabPages.Add(tabPage);

                maxControlSize.Width = Math.Max(maxControlSize.Width, configurationControl.Width);
                maxControlSize.Height = Math.Max(maxControlSize.Height, configurationControl.Height);
            }

            if (_configurationControls.Length > 0)
            {
                // The form is resized by the gap between the largest control and the tab control's
                // display area. Example: a 600x350 control in a 552x274 display area grows the
                // form by 48x76. With no devices the size stays unchanged.
                Size += maxControlSize - tabControl.DisplayRectangle.Size;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The first control that rejects its settings is shown and the dialog stays open.
            for (int controlIndex = 0; controlIndex < _configurationControls.Length; ++controlIndex)
            {
                if (!_configurationControls[controlIndex].ValidateSettings())
                {
                    tabControl.SelectedIndex = controlIndex;
                    return;
                }
            }

            // DialogResult is set before Close, so the caller of ShowDialog receives OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = FileFilter;
                // Cancelling the file picker leaves the current configurations as they are.
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    using (Stream stream = File.OpenRead(openFileDialog.FileName))
                    {
                        // Assigning through the setter clones each loaded entry and rebuilds all
                        // controls and tabs, so unsaved edits are discarded and the device count
                        // can change.
                        DeviceConfigurations = (DeviceConfiguration[])new XmlSerializer(typeof(DeviceConfiguration[])).Deserialize(stream);
                    }
                }
                catch (Exception ex)
                {
                    // Every failure is reported in a message box; if reading or parsing fails, the
                    // current configurations are kept.
                    MessageBox.Show(this, string.Format("Couldn't load the device configurations from '{0}': {1}", openFileDialog.FileName, ex.Message), "Load Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = FileFilter;
                if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    // File.Create overwrites an existing file of the same name.
                    using (Stream stream = File.Create(saveFileDialog.FileName))
                    {
                        // Writes the values as they stand in the controls, without calling
                        // ValidateSettings first.
                        new XmlSerializer(typeof(DeviceConfiguration[])).Serialize(stream, DeviceConfigurations);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, string.Format("Couldn't save the device configurations to '{0}': {1}", saveFileDialog.FileName, ex.Message), "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #region Windows-Forms-Designer generated code

        private TabControl tabControl;
        private Button btnOK;
        private Button btnCancel;
        private Button btnLoad;
        private Button btnSave;

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.Size = new System.Drawing.Size(560, 300);
            this.tabControl.TabIndex = 0;
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLoad.Location = new System.Drawing.Point(12, 321);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.TabIndex = 1;
            this.btnLoad.Text = "Load...";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Location = new System.Drawing.Point(93, 321);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save...";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(416, 321);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(497, 321);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ConfigurationDialog
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 356);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "ConfigurationDialog";
            this.Text = "Device Configuration";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
