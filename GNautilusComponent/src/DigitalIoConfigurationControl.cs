/*
 * Edits one device's digital I/O settings. Setting DeviceConfiguration clones the given entry and
 * rebuilds a top-down flow panel holding a title row, one definition control per digital I/O entry
 * and a combined-trigger control. Input trigger controls are also indexed by channel number.
 * Reading DeviceConfiguration writes those controls back, appends the other stored entries
 * unchanged, and fills in the combined-trigger settings. Switching trigger combining on forces
 * every input trigger to enabled rising-edge and locks those controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bravofen.Devices.GNautilus;
using FendaRel;

namespace GNautilusComponent
{
    /// <summary>
    /// Tab page user control for digital i/o configuration
    /// </summary>
    public class DigitalIoConfigurationControl : System.Windows.Forms.UserControl
    {
        #region members

        // device configuration
        private ComponentDeviceConfiguration _deviceConfiguration;
        // controls for trigger in configuration
        private Dictionary<UInt16, AsynchronSignalDefinitionControl> _dTriggerInControls;
        // signal source description
        private AsynchronSignalSourceDescription _sourceDescription;
        // interpretation controls
        private AsynchronSignalInterpretationControl _triggerInterpretationControl;

        // designer container
        private System.ComponentModel.IContainer components = null;
        // panel holding the signal controls
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;

        #endregion members

        #region properties

        /// <summary>
        /// Retrieve/set the device configuration
        /// </summary>
        public ComponentDeviceConfiguration DeviceConfiguration
        {
            set
            {
                if (value != null)
                {
                    // The clone keeps edits away from the caller's object until they are read back
                    // through the getter. A null value keeps the previous clone, which is then
                    // rebuilt.
                    _deviceConfiguration = (ComponentDeviceConfiguration)value.Clone();
                }
                // Rebuilds every row, so any unsaved UI edits are replaced by the stored values.
                Initialize(_deviceConfiguration);

            }

            get
            {
                // Each read rebuilds the stored settings from the UI. Repeated reads give the same
                // content, because the rebuild drops stored input triggers before re-adding the
                // other entries.
                SetConfigurationValues();
                return _deviceConfiguration;
            }
        }

        #endregion properties

        /// <summary>
        /// Constructor
        /// </summary>
        public DigitalIoConfigurationControl() : base()
        {
            // init base component
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the controls
        /// </summary>
        /// <param name="deviceConfiguration">current device configuration</param>
        protected void Initialize(ComponentDeviceConfiguration deviceConfiguration)
        {
            // init
            _deviceConfiguration = deviceConfiguration;
            // Starts a fresh channel map, so controls from an earlier Initialize no longer take
            // part in SetConfigurationValues.
            _dTriggerInControls = new Dictionary<ushort, AsynchronSignalDefinitionControl>();

            // setup source description
            _sourceDescription = new AsynchronSignalSourceDescription();
            _sourceDescription.DeviceSerial = _deviceConfiguration.BasicConfiguration.SerialNumber;
            _sourceDescription.SourceType = AsynchronSignalSourceType.Device;

            // init interpretation control description
            _triggerInterpretationControl = new AsynchronSignalInterpretationControl();
            // A new interpretation control gets these handlers on every Initialize.
            _triggerInterpretationControl.CombineTriggerEventsChanging +=
                new System.ComponentModel.CancelEventHandler(triggerInterpretationControl_CombineTriggerEventsChanging);
            _triggerInterpretationControl.CombineTriggerEventsChanged +=
                new EventHandler(triggerInterpretationControl_CombineTriggerEventsChanged);

            // Without digital I/O settings the method returns before touching the panel or the
            // size.
            if (deviceConfiguration == null 
                || _deviceConfiguration.DigitalIoSettings == null)
            {
                return;
            }

            // Kept so the control can grow by exactly as much as the auto-sized panel grows.
            Size oldSize = this.flowLayoutPanel.Size;

            // init signal title
            AsynchronSignalTitelControl titel = new AsynchronSignalTitelControl();
            flowLayoutPanel.Controls.Clear();
            flowLayoutPanel.Controls.Add(titel);

            // init triggers
            foreach (var triggerDescription in _deviceConfiguration.DigitalIoSettings)
            {
                // common settings
                AsynchronSignalDefinitionControl triggerControl = new AsynchronSignalDefinitionControl();
                triggerControl.Color = triggerDescription.Color;
                triggerControl.Description = triggerDescription.Description;
                triggerControl.Direction = triggerDescription.Direction;
                triggerControl.Edge = triggerDescription.Edge;
                triggerControl.IsEnabled = triggerDescription.IsEnabled;
                // The user-selectable direction starts out equal to the stored direction.
                triggerControl.UserSelectableDirection = triggerDescription.Direction;
                triggerControl.Name = triggerDescription.Name;

                // add to trigger list/control if needed
                if (triggerDescription.Direction == DigitalIODirection.In && triggerDescription.IsTrigger)
                {
                    // The cast to UInt16 is unchecked, so 65536 would become 0. A repeated channel
                    // number among input triggers makes Add throw. Only these controls are written
                    // back by SetConfigurationValues.
                    _dTriggerInControls.Add((UInt16)triggerDescription.ChannelNumber, triggerControl);
                }

                // add trigger control to the flowLayoutPanel
                flowLayoutPanel.Controls.Add(triggerControl);
            }

            // init combined trigger
            if (_deviceConfiguration.CombinedTriggerSettings != null)
            {
                // Without stored combined settings the interpretation control keeps its own
                // initial definition.
                _triggerInterpretationControl.CombinedSignalDefinition = _deviceConfiguration.CombinedTriggerSettings;
            }
            _triggerInterpretationControl.Name = "Combine Triggers";
            // Added last, so it sits below all signal rows.
            flowLayoutPanel.Controls.Add(_triggerInterpretationControl);

            // resize user control
            this.Size += (flowLayoutPanel.Size - oldSize);
        }

        /// <summary>
        /// Set configuration values
        /// </summary>
        protected void SetConfigurationValues()
        {
            // The rebuilt list takes input trigger channels from the controls and keeps outputs and
            // non-trigger entries as stored, after them.
            List<AsynchronSignalDescription> digitalIOs = new List<AsynchronSignalDescription>();

            // Becomes true only if at least one input trigger is enabled; output or non-trigger
            // entries do not affect the device's DigitalIOs flag.
            bool digitalIoEnabled = false;

            // digital I/O
            foreach (KeyValuePair<UInt16, AsynchronSignalDefinitionControl> tc in this._dTriggerInControls)
            {
                // add a new signal definition
                digitalIOs.Add(tc.Value.SignalDefinition);

                // set type to trigger
                digitalIOs[digitalIOs.Count - 1].ChannelNumber = (int)tc.Key;
                // Every written-back input is marked as a plain trigger, whatever its definition
                // control returned.
                digitalIOs[digitalIOs.Count - 1].IsTrigger = true;
                digitalIOs[digitalIOs.Count - 1].IsToggleSignal = false;
                digitalIOs[digitalIOs.Count - 1].IsCombinedSignal = false;
         
                // set name
                digitalIOs[digitalIOs.Count - 1].Name = tc.Value.Name;

                // set source description
                digitalIOs[digitalIOs.Count - 1].SourceDevice = _sourceDescription;

                // check if digital I/O is to be enabled
                if (tc.Value.SignalDefinition.IsEnabled)
                {
                    // One enabled input trigger is enough to switch digital I/O on for the device.
                    digitalIoEnabled = true;
                }
            }

            if (_deviceConfiguration.DigitalIoSettings != null)
            {
                foreach (var storedIo in _deviceConfiguration.DigitalIoSettings)
                {
                    // Same test used when building the channel map, so every stored entry ends up
                    // in exactly one of the two parts of the list.
                    if (!(storedIo.Direction == DigitalIODirection.In && storedIo.IsTrigger))
                    {
                        // Stored as they are, after the input triggers. UI edits to these rows are
                        // not read back.
                        digitalIOs.Add(storedIo);
                    }
                }
            }

            // store values in device configuration
            ((GNautilusDeviceConfiguration)_deviceConfiguration.BasicConfiguration).DigitalIOs = digitalIoEnabled;
            // The cast requires BasicConfiguration to be a GNautilusDeviceConfiguration.
            _deviceConfiguration.DigitalIoSettings = digitalIOs;

            // combined triggers
            _deviceConfiguration.CombinedTriggerSettings = _triggerInterpretationControl.CombinedSignalDefinition;
            // The combined trigger is given channel 1, marked as a combined trigger and named
            // after the serial, for example "ABC123 (combined)".
            _deviceConfiguration.CombinedTriggerSettings.ChannelNumber = 1;
            _deviceConfiguration.CombinedTriggerSettings.IsTrigger = true;
            _deviceConfiguration.CombinedTriggerSettings.IsToggleSignal = false;
            _deviceConfiguration.CombinedTriggerSettings.IsCombinedSignal = true;
            // set name
            _deviceConfiguration.CombinedTriggerSettings.Name = 
                string.Format("{0} (combined)", _sourceDescription.DeviceSerial);
            // set source description
            _deviceConfiguration.CombinedTriggerSettings.SourceDevice = _sourceDescription;
        }

        #region public methods

        /// <summary>
        /// Enable all items
        /// </summary>
        public void EnableAllItems()
        {
            flowLayoutPanel.Enabled = true;
        }

        /// <summary>
        /// Disble all items
        /// </summary>
        public void DisableAllItems()
        {
            flowLayoutPanel.Enabled = false;
        }

        #endregion public methods

        #region hooked up event handlers

        /// <summary>
        /// Reconfiguration with set CombineTriggerEvents value to true not possible while recording data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void triggerInterpretationControl_CombineTriggerEventsChanging(object sender, 
            System.ComponentModel.CancelEventArgs e)
        {
            // The && stops before showing the box when CombineTriggerEvents already reads true, so
            // that change always goes through. When it reads false, a confirmation is shown and
            // pressing Cancel there sets e.Cancel.
            e.Cancel = !_triggerInterpretationControl.CombineTriggerEvents && 
                !(MessageBox.Show(this,
                                  "Combining triggers will use all available trigger channels at the device " +
                                  "with rising edge detection only.",
                                  "Combining trigger events", MessageBoxButtons.OKCancel,
                                  MessageBoxIcon.Information) == DialogResult.OK);
        }

        /// <summary>
        /// Enable/disable ctrl's
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void triggerInterpretationControl_CombineTriggerEventsChanged(object sender, EventArgs e)
        {
            // enable/disable trigger definitions for 'CombineTriggerEvents'
            foreach (AsynchronSignalDefinitionControl tc in this._dTriggerInControls.Values)
            {
                // Input trigger rows can be edited only while combining is off.
                tc.Enabled = !_triggerInterpretationControl.CombineTriggerEvents;
                if (_triggerInterpretationControl.CombineTriggerEvents)
                {
                    // While combining, each input trigger is forced to enabled with rising-edge
                    // detection. Switching combining off re-enables the rows but keeps these
                    // forced values.
                    tc.IsEnabled = true;
                    tc.Edge = EdgeDetection.RaisingEdge;
                }
            }
        }

        private void flowLayoutPanel_Validating(object sender, CancelEventArgs e)
        {
        }

        #endregion hooked up event handlers

        #region component designer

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

        /// <summary>
        /// Designer layout of the control
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(158, 138);
            this.flowLayoutPanel.TabIndex = 0;
            this.flowLayoutPanel.Validating += new System.ComponentModel.CancelEventHandler(this.flowLayoutPanel_Validating);
            // 
            // DigitalIoConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "DigitalIoConfigurationControl";
            this.Size = new System.Drawing.Size(164, 144);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion component designer
    }
}
