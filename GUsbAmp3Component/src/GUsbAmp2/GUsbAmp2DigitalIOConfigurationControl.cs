/*
 * Rejects a sample rate above 4800 while any trigger line control is enabled, showing a message
 * and cancelling the validation; the first NumberOfTriggerLines entries of _dIOControls are
 * treated as the trigger lines.
 */
using GUsbAmp3Component.GUsbAmp3;
using System.Windows.Forms;

namespace GUsbAmp3Component.GUsbAmp2
{
    internal class GUsbAmp2DigitalIOConfigurationControl : GUsbAmp3DigitalIOConfigurationControl
    {
        protected override void SampleRateValidation(object sender, System.ComponentModel.CancelEventArgs e)
        {
            for (int triggerNumber = 0; triggerNumber < _device.NumberOfTriggerLines; ++triggerNumber)
            {
                if (_deviceConfiguration.SampleRate > 4800 && _dIOControls[triggerNumber].IsEnabled)
                {
                    MessageBox.Show("The selected sample rate doesn't support any trigger lines!", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                    // Stops after the first enabled trigger line so the message appears only once.
                    break;
                }
            }
        }
    }
}
