using System;
using System.Windows.Forms;

namespace DAQ
{
    /// <summary>
    /// A NumericUpDown hosted in a tool strip.
    /// </summary>
    internal class ToolStripNumericUpDown : ToolStripControlHost
    {
        /// <summary>
        /// The hosted control is always the NumericUpDown created here, so the casts below never
        /// give null.
        /// </summary>
        public ToolStripNumericUpDown() : base(new NumericUpDown())
        {
        }

        public NumericUpDown NumericUpDownControl
        {
            get { return Control as NumericUpDown; }
        }

        public decimal Value
        {
            get { return NumericUpDownControl.Value; }
            // NumericUpDown throws for a value outside Minimum..Maximum. Set the range before the
            // value.
            set { NumericUpDownControl.Value = value; }
        }

        public decimal Minimum
        {
            get { return NumericUpDownControl.Minimum; }
            set { NumericUpDownControl.Minimum = value; }
        }

        public decimal Maximum
        {
            get { return NumericUpDownControl.Maximum; }
            set { NumericUpDownControl.Maximum = value; }
        }

        public int DecimalPlaces
        {
            get { return NumericUpDownControl.DecimalPlaces; }
            set { NumericUpDownControl.DecimalPlaces = value; }
        }

        public event EventHandler ValueChanged
        {
            // Handlers are attached to the hosted control, so the sender they receive is the
            // NumericUpDown, not this item.
            add { NumericUpDownControl.ValueChanged += value; }
            remove { NumericUpDownControl.ValueChanged -= value; }
        }
    }
}
