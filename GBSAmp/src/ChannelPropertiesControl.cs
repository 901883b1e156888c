using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GBSAmp
{
    /// <summary>
    /// This class represents the control, that contains check boxes and combo boxes for
    /// channel property setting.
    /// </summary>
    public partial class ChannelPropertiesControl : UserControl
    {
        /// <summary>
        /// Channel number.
        /// </summary>
        private int m_ChannelNumber = 0;
       
        /// <summary>
        /// Shows, if controls are active or not.
        /// </summary>
        private bool m_AllControlsEnabled = false;

        /// <summary>
        /// Shows, if property controls are active or not.
        /// </summary>
        private bool m_PropertyControlsEnabled = false;
        
        /// <summary>
        /// Notch signal frequency.
        /// </summary>
        private float m_NotchFrequency = 0;

        /// <summary>
        /// Lowpass filter high value.
        /// </summary>
        private float m_LowpassHighValue = 0;

        /// <summary>
        /// Lowpass filter low value.
        /// </summary>
        private float m_LowpassLowValue = 0;
 
        /// <summary>
        /// Sensitivity high value.
        /// </summary>
        private float m_SensitivityHighValue = 0;
 
        /// <summary>
        /// Sensitivity low value.
        /// </summary>
        private float m_SensitivityLowValue = 0;

        /// <summary>
        /// Highpass filter low value.
        /// </summary>
        private float m_HighpassLowValue = 0;

        /// <summary>
        /// Highpass filter high value.
        /// </summary>
        private float m_HighpassHighValue = 0;

        #region properties

        /// <summary>
        /// Gets or sets channel number.
        /// </summary>
        /// <value></value>
        public int ChannelNumber
        {
            set
            {
                SetChannelNumber(value);
            }

            get
            {
                return m_ChannelNumber;
            }
        }

        /// <summary>
        /// Gets or sets value, if channel is enabled for acquisition.
        /// </summary>
        /// <value></value>
        public bool ChannelChecked
        {
            set
            {
                CheckChannel(value);
            }

            get
            {
                return ChannelCheckBox.Checked;
            }

        }

        /// <summary>
        /// Gets or sets state of controls.
        /// </summary>
        /// <value></value>
        public bool EnableAllControls
        {
            set
            {
                SetEnableAllControls(value);
            }

            get
            {
                return m_AllControlsEnabled;
            }
        }

        /// <summary>
        /// Gets or sets state of property controls.
        /// </summary>
        /// <value></value>
        public bool EnablePropertyControls
        {
            set
            {
                SetEnablePropertyControls(value);
            }

            get
            {
                return m_PropertyControlsEnabled;
            }
        }

        /// <summary>
        /// Sets the lowpass possible values.
        /// </summary>
        /// <value></value>
        public List<float> LowpassValues
        {
            set
            {
                SetLowpassValues(value);
            }
        }

        /// <summary>
        /// Gets and sets the lowpass value of the selected channel.
        /// </summary>
        /// <value></value>
        public float Lowpass
        {
            set
            {
                SetLowpass(value);
            }

            get
            {
                return GetLowpass();
            }
        }

        /// <summary>
        /// Sets the highpass possible values.
        /// </summary>
        /// <value></value>
        public List<float> HighpassValues
        {
            set
            {
                SetHighpassValues(value);
            }
        }

        /// <summary>
        /// Gets and sets the highpass filter at the selected channel.
        /// </summary>
        /// <value></value>
        public float Highpass
        {
            set
            {
                SetHighpass(value);
            }

            get
            {
                return GetHighpass();
            }
        }

        /// <summary>
        /// Sets the frequency of the notch signal.
        /// </summary>
        /// <value></value>
        public float NotchFrequency
        {
            set
            {
                SetNotchFrequency(value);
            }

            get
            {
                return m_NotchFrequency;
            }
        }
       
        /// <summary>
        /// Turns the notch signal on or off.
        /// </summary>
        /// <value></value>
        public bool NotchOn
        {
            set
            {
                SetNotch(value);
            }

            get
            {
                return GetNotchOn();
            }
        }

        /// <summary>
        /// Sets the sensitivity possible values.
        /// </summary>
        /// <value></value>
        public List<float> SensitivityValues
        {
            set
            {
                SetSensitivityValues(value);
            }
        }

        /// <summary>
        /// Gets and sets the value of the sensitivity.
        /// </summary>
        public float Sensitivity
        {
            set
            {
                SetSensitivity(value);
            }

            get
            {
                return GetSensitivity();
            }
        }
        #endregion properties

        #region private methods
        /// <summary>
        /// Checks a channel.
        /// </summary>
        /// <param name="check"><see langword="true"/> = check, <see langword="false"/> = uncheck</param>
        private void CheckChannel([MarshalAs(UnmanagedType.U1)] bool check)
        {
            ChannelCheckBox.Checked = check;
        }

        /// <summary>
        /// Returns the selected sensitivity value.
        /// </summary>
        /// <returns></returns>
        private float GetSensitivity()
        {
            // Each combo box holds two entries: index 0 maps to the low value and any other index,
            // including -1 when nothing is selected, maps to the high value.
            float sens;
            if (SensitivityCombBox.SelectedIndex == 0)
            {
                sens = m_SensitivityLowValue;
            }
            else
            {
                sens = m_SensitivityHighValue;
            }
            return sens;
        }

        /// <summary>
        /// Returns the selected lowpass value.
        /// </summary>
        /// <returns></returns>
        private float GetLowpass()
        {
            float lowpass;
            if (LowpassComboBox.SelectedIndex == 0)
            {
                lowpass = m_LowpassLowValue;
            }
            else
            {
                lowpass = m_LowpassHighValue;
            }
            return lowpass;
        }

        /// <summary>
        /// Returns the selected highpass value.
        /// </summary>
        /// <returns></returns>
        private float GetHighpass()
        {
            float highpass;
            if (HighpassComboBox.SelectedIndex == 0)
            {              
                highpass = m_HighpassLowValue;
            }
            else
            {
                highpass = m_HighpassHighValue;
            }
            return highpass;
        }

        /// <summary>
        /// Returns the notch selection.
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool GetNotchOn()
        {
            // Index 0 is the "on" entry added first by SetNotchFrequency, so a cleared or
            // unselected box (index -1) reads as notch off.
            bool notch = (NotchComboBox.SelectedIndex == 0);
            return notch;
        }

        /// <summary>
        /// Enables the comboboxes and the port selection control for
        /// property settings.
        /// </summary>
        /// <param name="enable"></param>
        private void SetEnablePropertyControls([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            // Only the combo boxes are switched here; the channel check box keeps its state, so a
            // channel can stay selectable while its properties are locked.
            m_PropertyControlsEnabled = enable;
            SensitivityCombBox.Enabled = enable;
            HighpassComboBox.Enabled = enable;
            LowpassComboBox.Enabled = enable;
            NotchComboBox.Enabled = enable; 
        }

        /// <summary>
        /// Enables the checkbox and all channel setting controls.
        /// </summary>
        /// <param name="enable"></param>
        private void SetEnableAllControls([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            // This switches the check box and all four combo boxes together, overriding any
            // earlier SetEnablePropertyControls call on the combo boxes.
            m_AllControlsEnabled = enable;
            ChannelCheckBox.Enabled = enable;

            // The property combo boxes follow the same flag, so enabling all controls also
            // re-enables them even if property controls were disabled before.
            SensitivityCombBox.Enabled = enable;            
            HighpassComboBox.Enabled = enable;
            LowpassComboBox.Enabled = enable;
            NotchComboBox.Enabled = enable;
        }

        /// <summary>
        /// Sets the channel number.
        /// </summary>
        /// <param name="number"></param>
        private void SetChannelNumber(int number)
        {
            m_ChannelNumber = number;
            string lstr = number.ToString();
            // For example, number 3 gives the check box text "Channel 3".
            ChannelCheckBox.Text = "Channel " + lstr;
        }

        /// <summary>
        /// Sets the value of the sensitivity on the control.
        /// </summary>
        /// <param name="value"></param>
        private void SetSensitivity(float value)
        {
            int index;
            // Exact float equality decides the index; any value other than the stored low value,
            // including one not offered at all, selects the high entry at index 1.
            if (value == m_SensitivityLowValue)
            {
                index = 0;
            }
            else
            {
                index = 1;
            }
            // This assumes the combo box already has at least two items; with fewer, setting index
            // 1 throws ArgumentOutOfRangeException.
            SensitivityCombBox.SelectedIndex = index;
        }

        /// <summary>
        /// Sets the value of the highpass on the control.
        /// </summary>
        /// <param name="value"></param>
        private void SetHighpass(float value)
        {
            int index;
            // As with sensitivity, only an exact match to the low value picks index 0, and
            // everything else falls to index 1.
            if (value == m_HighpassLowValue)
            {
                index = 0;
            }
            else
            {
                index = 1;
            }
            HighpassComboBox.SelectedIndex = index; 
        }

        /// <summary>
        /// Set the value of the lowpass on the control.
        /// </summary>
        /// <param name="value"></param>
        private void SetLowpass(float value)
        {
            int index;
            // As with sensitivity, only an exact match to the low value picks index 0, and
            // everything else falls to index 1.
            if (value == m_LowpassLowValue)
            {
                index = 0;
            }
            else
            {
                index = 1;
            }
            LowpassComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Sets the notch frequency on the control.
        /// </summary>
        /// <param name="frequency"></param>
        private void SetNotchFrequency(float frequency)
        {
            // Clearing the items also clears the current selection, so SetNotch must run after
            // this to restore on or off.
            m_NotchFrequency = frequency;
            NotchComboBox.Items.Clear();
            // The order of the items matters: "on" must be index 0 and "off" index 1, as
            // GetNotchOn and SetNotch expect. For example, 50 gives "50 Hz on" and "50 Hz off".
            string item = frequency.ToString() + " Hz on";
            NotchComboBox.Items.Add(item);
            item = frequency.ToString() + " Hz off";
            NotchComboBox.Items.Add(item);
        }

        /// <summary>
        /// Sets the notch selection on the control.
        /// </summary>
        /// <param name="on"></param>
        private void SetNotch([MarshalAs(UnmanagedType.U1)] bool on)
        {
            // On maps to index 0 and off to index 1, matching the item order built by
            // SetNotchFrequency; the items must exist first, or this throws.
            int val = (on == true) ? 0 : 1;
            NotchComboBox.SelectedIndex = val;
        }

        #endregion private methods

        /// <summary>
        /// Handles a change of the notch selection.
        /// </summary>
        private void NotchComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
          
        }

    }
}
