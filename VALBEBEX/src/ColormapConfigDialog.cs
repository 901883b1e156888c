using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VALBEBEX
{
    /// <summary>
    /// Shows the colours of the spectral array from the lowest amplitude to the highest; a colour
    /// is changed by double-clicking it or with Change. CSA_Colors holds the edited colours only
    /// after OK; Cancel keeps the given ones.
    /// </summary>
    public class ColormapConfigDialog : Form
    {
        private readonly ListView m_ColorList;
        /// <summary>
        /// Starts as an empty list, so CSA_Colors is never null before it is set.
        /// </summary>
        private List<int> m_Colors = new List<int>();

        public ColormapConfigDialog()
        {
            Text = "Colormap";
            ShowIcon = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 330);

            // Since MultiSelect is off, SelectedItems[0] is the only selection.
            m_ColorList = new ListView { Name = "m_ColorList", View = View.List, Location = new Point(12, 12), Size = new Size(216, 270), MultiSelect = false };
            m_ColorList.DoubleClick += (sender, e) => ChangeColor();
            Button change = new Button { Name = "m_ChangeButton", Text = "Change...", Location = new Point(12, 295) };
            change.Click += (sender, e) => ChangeColor();
            Button ok = new Button { Name = "m_OkButton", Text = "OK", Location = new Point(93, 295), Width = 60, DialogResult = DialogResult.OK };
            // Runs on the OK click, before the dialog closes. Cancel never touches m_Colors, so
            // the list that was given stays.
            ok.Click += (sender, e) => m_Colors = ListedColors();
            Button cancel = new Button { Name = "m_CancelButton", Text = "Cancel", Location = new Point(168, 295), Width = 60, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { m_ColorList, change, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public List<int> CSA_Colors
        {
            get { return m_Colors; }
            set
            {
                // Stores the caller's list itself, so after Cancel the getter returns that same
                // instance.
                m_Colors = value;
                m_ColorList.Items.Clear();
                for (int i = 0; i < value.Count; i++)
                {
                    // The text is the index and the colour lives in BackColor. FromArgb and ToArgb
                    // round-trip the int; for example, 0xFF0000FF comes back unchanged.
                    m_ColorList.Items.Add(new ListViewItem(i.ToString()) { BackColor = Color.FromArgb(value[i]) });
                }
            }
        }

        private List<int> ListedColors()
        {
            List<int> colors = new List<int>();
            foreach (ListViewItem item in m_ColorList.Items)
            {
                // The colours are read back in item order, which is the order they were given in.
                colors.Add(item.BackColor.ToArgb());
            }
            return colors;
        }

        private void ChangeColor()
        {
            // A double-click that leaves nothing selected does nothing.
            if (m_ColorList.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = m_ColorList.SelectedItems[0];
            using (ColorDialog dialog = new ColorDialog { Color = item.BackColor })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    item.BackColor = dialog.Color;
                }
            }
        }
    }
}
