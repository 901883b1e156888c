using System;
using System.Windows.Forms;

namespace Bravofen.Devices
{
    /// <summary>
    /// Labelled choice of the electrode type (passive or active) used for a set of channels.
    /// </summary>
    public class ImpedanceElectrodeTypeControl : UserControl
    {
        private readonly Label _label;
        private readonly ComboBox _comboBox;

        public event EventHandler ElectrodeTypeChanged;

        public ImpedanceElectrodeTypeControl(ElectrodeTypes electrodeType, string text)
        {
            _comboBox = new ComboBox();
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Dock = DockStyle.Top;
            _comboBox.Items.Add(ElectrodeTypes.Passive);
            _comboBox.Items.Add(ElectrodeTypes.Active);
            _comboBox.SelectedItem = electrodeType;
            // Subscribed after the initial choice, so only later changes are reported.
            _comboBox.SelectedIndexChanged += (sender, e) =>
            {
                EventHandler handler = ElectrodeTypeChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            };

            _label = new Label();
            _label.Text = text;
            _label.AutoSize = true;
            _label.Dock = DockStyle.Top;

            Controls.Add(_comboBox);
            Controls.Add(_label);
        }

        public ElectrodeTypes ElectrodeType
        {
            get { return (ElectrodeTypes)_comboBox.SelectedItem; }
        }
    }
}
