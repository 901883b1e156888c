using System;

namespace DAQSimulator
{
    public partial class ConfigurationTab
    {
        /// <summary>
        /// Shows the values of Configuration in the controls; Init must have run.
        /// </summary>
        public void SetControlValues()
        {
            this.SampleRateComboBox.Text = Configuration.SampleRate.ToString();
            this.AmplitudeComboBox.Text = Configuration.Amplitude.ToString();
            this.DcOffsetComboBox.Text = Configuration.DcOffset.ToString();
            this.SignalFrequencyComboBox.Text = Configuration.SignalFrequency.ToString();
            this.TimerIntervalComboBox.Text = Configuration.TimerInterval.ToString();

            // The box at index n stands for channel n + 1.
            for (int index = 0; index < m_ChannelCheckBoxes.Count; index++)
            {
                m_ChannelCheckBoxes[index].Checked = Configuration.AcquireChannels.Contains((UInt32)(index + 1));
            }
        }
    }
}
