using System.Collections.Generic;
using System.Windows.Forms;

namespace GBSAmp
{
    public partial class ChannelPropertiesControl
    {
        public ChannelPropertiesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The two values offered: the first is the low entry (index 0), the second the high
        /// entry (index 1), as GetLowpass and SetLowpass read them.
        /// </summary>
        private void SetLowpassValues(List<float> values)
        {
            m_LowpassLowValue = values[0];
            m_LowpassHighValue = values[1];
            SetComboBoxValues(LowpassComboBox, values, " Hz");
        }

        private void SetHighpassValues(List<float> values)
        {
            m_HighpassLowValue = values[0];
            m_HighpassHighValue = values[1];
            SetComboBoxValues(HighpassComboBox, values, " Hz");
        }

        private void SetSensitivityValues(List<float> values)
        {
            m_SensitivityLowValue = values[0];
            m_SensitivityHighValue = values[1];
            SetComboBoxValues(SensitivityCombBox, values, " µV");
        }

        /// <summary>
        /// New values keep the entry chosen before (low or high).
        /// </summary>
        private static void SetComboBoxValues(ComboBox comboBox, List<float> values, string unit)
        {
            int selectedIndex = comboBox.SelectedIndex;
            comboBox.Items.Clear();
            foreach (float value in values)
                comboBox.Items.Add(value.ToString() + unit);
            comboBox.SelectedIndex = selectedIndex;
        }
    }
}
