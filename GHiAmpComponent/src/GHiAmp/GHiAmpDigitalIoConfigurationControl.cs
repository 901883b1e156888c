using System.Collections.Generic;
using System.Windows.Forms;
using FendaRel;

namespace GHiAmpComponent.GHiAmp
{
    /// <summary>
    /// The digital inputs, trigger lines and outputs of a g.HIamp, one definition row each.
    /// </summary>
    public class GHiAmpDigitalIoConfigurationControl : DigitalIoConfigurationControl
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
        private readonly List<AsynchronSignalDefinitionControl> _signalControls = new List<AsynchronSignalDefinitionControl>();

        public GHiAmpDigitalIoConfigurationControl()
        {
            Controls.Add(_panel);
        }

        protected override void Initialize(ComponentDeviceConfiguration deviceConfiguration)
        {
            // Both are cleared together, so row i stays paired with DigitalIoSettings[i] for
            // SetConfigurationValues.
            _panel.Controls.Clear();
            _signalControls.Clear();
            if (deviceConfiguration == null || deviceConfiguration.DigitalIoSettings == null)
            {
                return;
            }
            _panel.Controls.Add(new AsynchronSignalTitelControl());
            foreach (AsynchronSignalDescription description in deviceConfiguration.DigitalIoSettings)
            {
                // The row offers only the direction its description already has.
                var signalControl = new AsynchronSignalDefinitionControl { UserSelectableDirection = description.Direction };
                signalControl.ShowSignal(description);
                _signalControls.Add(signalControl);
                _panel.Controls.Add(signalControl);
            }
            // sized to its rows, which the dialog measures before it is shown
            Size = PreferredSize;
        }

        protected override void SetConfigurationValues()
        {
            if (_deviceConfiguration == null || _deviceConfiguration.DigitalIoSettings == null)
            {
                return;
            }
            for (int i = 0; i < _signalControls.Count; i++)
            {
                // Relies on DigitalIoSettings keeping the count and order it had when Initialize
                // built the rows.
                _signalControls[i].ApplyTo(_deviceConfiguration.DigitalIoSettings[i]);
            }
        }

        public override void EnableAllItems()
        {
            // Enabling the panel switches all rows at once.
            _panel.Enabled = true;
        }

        public override void DisableAllItems()
        {
            _panel.Enabled = false;
        }
    }
}
