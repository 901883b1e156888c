using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FendaRel;

namespace GUsbAmp3Component.GUsbAmp3
{
    /// <summary>
    /// One row per digital IO line of the device, in the order of its DigitalIOSettings (trigger
    /// lines first): enabled, description, colour and edge. The direction of a line is fixed.
    /// </summary>
    public class GUsbAmp3DigitalIOConfigurationControl : DigitalIOConfigurationControl
    {
        protected GUsbAmpDeviceWrapper _device;
        protected GUsbAmpXDeviceConfiguration _deviceConfiguration;
        protected List<AsynchronSignalDefinitionControl> _dIOControls = new List<AsynchronSignalDefinitionControl>();
        private readonly FlowLayoutPanel _flowLayoutPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, Name = "flowLayoutPanel" };

        public GUsbAmp3DigitalIOConfigurationControl()
        {
            AutoSize = true;
            Controls.Add(_flowLayoutPanel);
            // The check runs when focus leaves this control; cancelling the event keeps the focus
            // here until the settings are valid.
            Validating += SampleRateValidation;
        }

        public override void Init(GUsbAmpXDeviceConfiguration deviceConfiguration, GUsbAmpDeviceWrapper device)
        {
            _deviceConfiguration = deviceConfiguration;
            _device = device;
            Name = deviceConfiguration.Name;
            // Init may run again for another configuration, so the old rows and the title row are
            // removed before new ones are added.
            _dIOControls.Clear();
            _flowLayoutPanel.Controls.Clear();
            _flowLayoutPanel.Controls.Add(new AsynchronSignalTitelControl());
            foreach (AsynchronSignalDescription description in deviceConfiguration.DigitalIOSettings)
            {
                // The direction comes from the setting and isn't changed by this control.
                var control = new AsynchronSignalDefinitionControl { UserSelectableDirection = description.Direction };
                _dIOControls.Add(control);
                _flowLayoutPanel.Controls.Add(control);
            }
            SetControlValues();
        }

        public override void SetControlValues()
        {
            // Control i shows setting i because Init built one control per setting, in the same
            // order. The settings list must not change length after Init.
            for (int i = 0; i < _dIOControls.Count; i++)
            {
                _dIOControls[i].ShowSignal(_deviceConfiguration.DigitalIOSettings[i]);
            }
        }

        public override void SetConfigurationValues()
        {
            for (int i = 0; i < _dIOControls.Count; i++)
            {
                _dIOControls[i].ApplyTo(_deviceConfiguration.DigitalIOSettings[i]);
            }
        }

        public override void EnableAllItems()
        {
            _flowLayoutPanel.Enabled = true;
        }

        public override void DisableAllItems()
        {
            _flowLayoutPanel.Enabled = false;
        }

        /// <summary>
        /// Above 4800 Hz the trigger channel counts as one of the 16 inputs, so no trigger line may
        /// be enabled while all 16 channels are acquired.
        /// </summary>
        protected virtual void SampleRateValidation(object sender, CancelEventArgs e)
        {
            // GetRange(0, NumberOfTriggerLines) relies on the trigger lines coming first. It
            // throws if the device reports more trigger lines than there are rows. Example: at
            // 9600 Hz with 16 of 16 channels acquired and row 0 enabled, validation fails.
            if (_deviceConfiguration.SampleRate > 4800 && _deviceConfiguration.AcquireChannels.Count >= _deviceConfiguration.MaxNumberOfChannels
                && _dIOControls.GetRange(0, _device.NumberOfTriggerLines).Exists(c => c.IsEnabled))
            {
                MessageBox.Show(string.Format("The selected sample rate doesn't support any trigger lines with {0} channels!", _deviceConfiguration.MaxNumberOfChannels), "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
        }
    }
}
