using System;
using System.Windows.Forms;
using FendaRel;

namespace DAQSimulator2
{
    /// <summary>
    /// Hosts one ConfigurationTab per selected device, so the simulator can be configured from
    /// its menu entry. OK validates the tabs and configures the component.
    /// </summary>
    public class DAQSimulator2ConfigurationDialog : GComponentForm
    {
        private DAQSimulator2Component _component;
        private DAQSimulator2Configuration _configuration;

        private TabControl tabControl;
        private Button btnOK;
        private Button btnCancel;

        public DAQSimulator2ConfigurationDialog()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            _component = (DAQSimulator2Component)TargetGComponent;
        }

        public override void PreShow()
        {
            _configuration = (DAQSimulator2Configuration)_component.GetConfiguration();

            // Clearing first keeps tabs from an earlier PreShow from adding up; there is one tab
            // per device entry, in the configuration's order.
            tabControl.TabPages.Clear();
            foreach (DAQSimulator2DeviceConfiguration deviceConfiguration in _configuration.DeviceConfiguration)
            {
                ConfigurationTab tab = new ConfigurationTab();
                tab.Init(deviceConfiguration);
                tab.SetControlValues();
                tabControl.TabPages.Add(tab);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The tabs' Validating handlers report wrong input; the dialog then stays open.
            if (!ValidateChildren(ValidationConstraints.None))
            {
                // btnOK carries DialogResult.OK, so without this reset the form would close
                // despite wrong input.
                DialogResult = DialogResult.None;
                return;
            }
            // Values are written back only once every tab has validated, so a refused OK changes
            // nothing.
            foreach (ConfigurationTab tab in tabControl.TabPages)
            {
                tab.SetConfigurationValues();
            }
            _component.Configure(_configuration);
        }

        /// <summary>
        /// Cancel does not cause validation, so it closes the dialog even while a tab holds wrong
        /// input.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl = new TabControl();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl.Location = new System.Drawing.Point(3, 3);
            tabControl.Name = "tabControl";
            tabControl.Size = new System.Drawing.Size(820, 231);
            tabControl.TabIndex = 0;
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(667, 240);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.CausesValidation = false;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(748, 240);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(826, 270);
            Controls.Add(tabControl);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DAQSimulator2ConfigurationDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "DAQ Simulator 2 Configuration";
            ResumeLayout(false);
        }
    }
}
