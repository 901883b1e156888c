/*
 * Builds one signal row per digital IO channel the component reports, fills the rows from the
 * configuration's DigitalIOSettings before the dialog is shown, and on OK turns the rows back into
 * signal descriptions that replace those settings and are passed to ConfigureDigitalIO. Init must
 * run before PreShow, the button handlers or the enable and disable methods, because it sets the
 * component, the row list and the shared source description they use. The VisibleChanged handler
 * disables the rows and OK for the User role. Cancel refills the rows from the stored
 * configuration, so unsaved edits are lost.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FendaRel;


namespace GBSAmp
{
    /// <summary>
    /// DigitalIOConfigurationDialog.
    /// </summary>
    public partial class DigitalIOConfigurationDialog : GComponentForm
    {
        /// <summary>
        /// Eight colors cycled by channel: channel n takes index (n - 1) % 8, so channel 9 gets red
        /// again.
        /// </summary>
        private Color[] m_DIOColors = { Color.Red, Color.Yellow, Color.Green, Color.Blue, Color.DarkMagenta, Color.Cyan, Color.DarkOrange, Color.Brown };
        private AsynchronSignalSourceDescription m_SourceDescription;        
        private GBSAmpComponent m_GBSAmpComponent;
        private int m_NumberOfDigitalIoChannels;
        private List<AsynchronSignalDefinitionControl> m_SignalControls;
        private GBSAmpConfiguration m_Configuration;
        private System.Windows.Forms.Button m_CancelButton;
        private System.Windows.Forms.Button m_OkButton;
        private System.Windows.Forms.Panel m_ChannelsPanel;
        private System.Windows.Forms.GroupBox m_ChannelsGroupBox;
        private System.ComponentModel.Container components;

        public DigitalIOConfigurationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disables all controls on this form.
        /// </summary>
        public void DisableAllItems()
        {
            // Cancel stays enabled, so a read-only user can still close the dialog; the rows exist
            // only after Init, as the list is created there.
            m_OkButton.Enabled = false;

            foreach (Control cont in m_SignalControls)
            {
                cont.Enabled = false;
            }
        }

        /// <summary>
        /// Enables all controls on this form.
        /// </summary>
        public void EnableAllItems()
        {
            m_OkButton.Enabled = true;

            foreach (Control cont in m_SignalControls)
            {
                cont.Enabled = true;
            }
        }

        /// <summary>
        /// Special Init() function for GComponentForm.
        /// </summary>
        public override void Init()
        {
            // Only a GBSAmpComponent target is accepted; any other target, or none, ends Init with
            // a DeviceException.
            m_GBSAmpComponent = TargetGComponent as GBSAmpComponent;

            if (m_GBSAmpComponent == null)
            {
                throw new DeviceException("Could not initialize DigitalIOConfiguration Dialog");
            }

            m_Configuration = m_GBSAmpComponent.GetConfiguration() as GBSAmpConfiguration;

            // One source description object is shared by every description that
            // SetConfigurationValues builds; its serial is the configuration name.
            m_SourceDescription = new AsynchronSignalSourceDescription();
            m_SourceDescription.DeviceSerial = m_Configuration.Name;
            m_SourceDescription.SourceType = AsynchronSignalSourceType.DigitalIO;

            m_NumberOfDigitalIoChannels = m_GBSAmpComponent.GetNumberOfDigitalIOChannels();
            m_SignalControls = new List<AsynchronSignalDefinitionControl>();

            SuspendLayout();

            AsynchronSignalTitelControl asynchronSignalTitelControl = new AsynchronSignalTitelControl();
            asynchronSignalTitelControl.Location = new Point(5, 15);
            m_ChannelsGroupBox.Controls.Add(asynchronSignalTitelControl);

            // The title row's width sets the layout: group box = title + 40, panel = title + 30,
            // form = group box + 15.
            m_ChannelsGroupBox.Width = asynchronSignalTitelControl.Width + 40;

            m_ChannelsPanel.Location = new Point(5, asynchronSignalTitelControl.Height + asynchronSignalTitelControl.Location.Y);
            m_ChannelsPanel.Width = asynchronSignalTitelControl.Width + 30;
            // Panel height is the group box height minus 25 minus the title height; with the
            // designer's 291 and a title 30 high, 291 - 25 - 30 = 236.
            m_ChannelsPanel.Height = m_ChannelsGroupBox.Height + (-25 - asynchronSignalTitelControl.Height);

            Width = m_ChannelsGroupBox.Width + 15;

            int locY = 0;
            AsynchronSignalDefinitionControl signalControl;
            // Rows are numbered from 1 and named D1 to Dn; with zero channels no rows are added.
            for (int iCtr = 1; iCtr <= m_NumberOfDigitalIoChannels; ++iCtr)
            {
                signalControl = new AsynchronSignalDefinitionControl();
                signalControl.UserSelectableDirection = DigitalIODirection.InOut;
                signalControl.Edge = EdgeDetection.None;
                // New rows start disabled with no edge detection; PreShow replaces these defaults
                // only when the setting count matches.
                signalControl.IsEnabled = false;
                signalControl.Name = "D" + iCtr;
                signalControl.Location = new Point(0, locY);
                signalControl.Color = m_DIOColors[(iCtr - 1) % 8].ToArgb();
                
                
                m_SignalControls.Add(signalControl);
                m_ChannelsPanel.Controls.Add(signalControl);

                // Rows are stacked top to bottom; once they are taller than the panel, its
                // AutoScroll adds a scroll bar.
                locY += signalControl.Height;
            }

            ResumeLayout();
        }

        /// <summary>
        /// Special PreShow() function for GComponentForm.
        /// </summary>
        public override void PreShow()
        {
            m_Configuration = m_GBSAmpComponent.GetConfiguration() as GBSAmpConfiguration;
            SetControlValues();
        }

        #region set the controls
        /// <summary>
        /// Set the control values.
        /// </summary>
        private void SetControlValues()
        {
            // Values are copied only when counts are equal; with 8 rows and 4 settings every row
            // keeps its earlier values.
            if (m_SignalControls.Count == m_Configuration.DigitalIOSettings.Count)
            {
                int setCtr = 0;
                foreach (AsynchronSignalDefinitionControl control in m_SignalControls)
                {
                    // Rows and settings are paired by position, so row i shows setting i.
                    AsynchronSignalDescription description = m_Configuration.DigitalIOSettings[setCtr];

                    control.Color = description.Color;
                    control.Direction = description.Direction;
                    control.Edge = description.Edge;
                    control.Description = description.Description;
                    control.IsEnabled = description.IsEnabled;

                    ++setCtr;
                }
            }
        }
        #endregion

        #region set the configuration
        /// <summary>
        /// Sets the configuration values.
        /// </summary>
        private void SetConfigurationValues()
        {
            List<AsynchronSignalDescription> descriptionList = new List<AsynchronSignalDescription>();
            foreach (AsynchronSignalDefinitionControl control in m_SignalControls)
            {
                AsynchronSignalDescription description = new AsynchronSignalDescription();
                // The new object is replaced by the row's SignalDefinition, so the fields set
                // below go onto that returned object.
                description = control.SignalDefinition;
                description.IsToggleSignal = false;
                // Channel numbers are 1-based and follow row order: the third row gets 3.
                description.ChannelNumber = descriptionList.Count + 1;
                description.SourceDevice = m_SourceDescription;
                descriptionList.Add(description);
            }

            // The whole list is replaced, not merged, before the component is reconfigured.
            m_Configuration.DigitalIOSettings = descriptionList;

            m_GBSAmpComponent.ConfigureDigitalIO(m_Configuration);
        }

        /// <summary>
        /// Cancel Button Click Event Handler.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">EventArgs.</param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Refills the rows from the configuration read at the last PreShow, which drops edits
            // made since then.
            SetControlValues();
            Close();
        }

        /// <summary>
        /// Set values and hide dialog.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">EventArgs.</param>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // If applying the configuration throws, Close is not reached and the dialog stays
            // open.
            SetConfigurationValues();            
            Close();
        }
        #endregion

	    #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_ChannelsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_ChannelsPanel = new System.Windows.Forms.Panel();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.m_OkButton = new System.Windows.Forms.Button();
            this.m_ChannelsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ChannelsGroupBox
            // 
            this.m_ChannelsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ChannelsGroupBox.Controls.Add(this.m_ChannelsPanel);
            this.m_ChannelsGroupBox.Location = new System.Drawing.Point(3, 13);
            this.m_ChannelsGroupBox.Name = "m_ChannelsGroupBox";
            this.m_ChannelsGroupBox.Size = new System.Drawing.Size(558, 291);
            this.m_ChannelsGroupBox.TabIndex = 19;
            this.m_ChannelsGroupBox.TabStop = false;
            this.m_ChannelsGroupBox.Text = "Digital IO Channels";
            // 
            // m_ChannelsPanel
            // 
            this.m_ChannelsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ChannelsPanel.AutoScroll = true;
            this.m_ChannelsPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_ChannelsPanel.Location = new System.Drawing.Point(7, 20);
            this.m_ChannelsPanel.Name = "m_ChannelsPanel";
            this.m_ChannelsPanel.Size = new System.Drawing.Size(542, 248);
            this.m_ChannelsPanel.TabIndex = 0;
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CancelButton.Location = new System.Drawing.Point(396, 318);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_CancelButton.TabIndex = 18;
            this.m_CancelButton.Text = "Cancel";
            this.m_CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // m_OkButton
            // 
            this.m_OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OkButton.Location = new System.Drawing.Point(486, 318);
            this.m_OkButton.Name = "m_OkButton";
            this.m_OkButton.Size = new System.Drawing.Size(75, 23);
            this.m_OkButton.TabIndex = 17;
            this.m_OkButton.Text = "OK";
            this.m_OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // DigitalIOConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 351);
            this.Controls.Add(this.m_ChannelsGroupBox);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DigitalIOConfigurationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Digital IO Settings";
            this.VisibleChanged += new System.EventHandler(this.DigitalIOConfigurationDialog_VisibleChanged);
            this.m_ChannelsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Releases all resources used by this Component.
        /// </summary>
        /// <param name="disposing">A boolean value indicating if the Componenet should be disposed.</param>
        /// <remarks>
        /// <para>Calls <see cref="indispose">Component.Dispose</see> if the Component is disposing.</para>
        /// </remarks>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only when disposing; the base class is disposed on
            // both paths, and on this path even if releasing them throws.
            if( disposing )
            {
                try
                {
                    if (components != null) 
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            else
            {
                base.Dispose(disposing);
            }
        }
		#endregion
    }
}
