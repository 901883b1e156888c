using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FendaRel;



namespace DAQ
{
    /// <summary>
    /// A dialog for the definition of markers. Markers are defined by a name that is associated with a key. Whenver
    /// the key is pressed, its associated marker is inserted into the sample stream.
    /// </summary>
    public partial class KeyboardMarkerDialog : GComponentForm
    {
        /// <summary>
        /// This dictionary associates KeyboardMarkerDefinitionControls with keys. Keys are used to identify both
        /// markers and their corresponding controls.
        /// </summary>
        private Dictionary<string, KeyboardMarkerDefinitionControl> m_KeyToControlDictionary;

        /// <summary>
        /// The ResourceController for message strings.
        /// </summary>
        private ResourceController m_MessageResourceController;

        /// <summary>
        /// The ResourceController for bitmaps.
        /// </summary>
        private ResourceController m_BitmapResourceController;

        /// <summary>
        /// The index of the currently selected definition.
        /// </summary>
        private int m_SelectedDefinitionControlIndex;


        /// <summary></summary>
        private AsynchronSignalSourceDescription m_AsynchronSignalSourceDescription;

        /// <summary></summary>
        private System.Windows.Forms.GroupBox m_DefineMarkerGroupBox;

        /// <summary></summary>
        private System.Windows.Forms.Button m_ColorButton;

        /// <summary></summary>
        private System.Windows.Forms.CheckBox m_ToggleCheckBox;

        /// <summary></summary>
        private System.Windows.Forms.TextBox m_DescriptionTextBox;

        /// <summary></summary>
        private System.Windows.Forms.GroupBox m_DefinedMarkersGroupBox;

        /// <summary></summary>
        private System.Windows.Forms.Button m_AddButton;

        /// <summary></summary>
        private System.Windows.Forms.Button m_RemoveButton;

        /// <summary></summary>
        private System.Windows.Forms.Button m_OKButton;

        /// <summary></summary>
        private System.Windows.Forms.Button m_CancelButton;

        /// <summary></summary>
        private System.Windows.Forms.Panel m_MarkerPanel;

        /// <summary></summary>
        private System.Windows.Forms.TextBox m_KeyTextBox;

        /// <summary></summary>
        private System.Windows.Forms.Button m_DownButton;

        /// <summary></summary>
        private System.Windows.Forms.Button m_UpButton;

        /// <summary>
        /// Creates a KeyboardMarkerDialog.
        /// </summary>
        public KeyboardMarkerDialog()
        {

            try
            {

                m_KeyToControlDictionary = new Dictionary<string, KeyboardMarkerDefinitionControl>();

                m_AsynchronSignalSourceDescription = new AsynchronSignalSourceDescription();
                m_AsynchronSignalSourceDescription.DeviceSerial = "Version 1.0";
                m_AsynchronSignalSourceDescription.SourceType = AsynchronSignalSourceType.AsynchronSignalSourceKeyboard;

                m_BitmapResourceController = ApplicationConfigurator.GetBitmapResourceController();
                m_MessageResourceController = ApplicationConfigurator.GetMessageResourceController();

                InitializeComponent();

                Bitmap bitmap_A;
                Bitmap bitmap_B;

                bitmap_A = (Bitmap)m_BitmapResourceController.GetObject("ArrowUp.bmp");
                bitmap_B = (Bitmap)m_BitmapResourceController.GetObject("ArrowDown.bmp");

                // Magenta pixels in the arrow bitmaps become transparent, so that only the arrow
                // shape shows on the buttons.
                bitmap_A.MakeTransparent(Color.Magenta);
                bitmap_B.MakeTransparent(Color.Magenta);

                m_UpButton.Image = bitmap_A;
                m_DownButton.Image = bitmap_B;

                m_SelectedDefinitionControlIndex = 0;

            }
            catch (Exception)
            {
                // The partly built form is disposed before the exception is rethrown, so that
                // controls already created are released.
                base.Dispose(true);
                throw;
            }
        }

        ///<inheritdoc/>
        public override void Init()
        {
        }

        ///<inheritdoc/>
        public override void PreShow()
        {
            KeyboardMarkerConfiguration keyboardMarkerConfiguration;
            keyboardMarkerConfiguration = TargetGComponent.GetConfiguration() as KeyboardMarkerConfiguration;

            // The dictionary is rebuilt from the stored configuration each time the dialog is
            // shown, so edits that were cancelled are discarded.
            m_KeyToControlDictionary.Clear();

            foreach (AsynchronSignalDescription asyncDesc in keyboardMarkerConfiguration.AsynchronSignalDescriptionList)
            {
                KeyboardMarkerDefinitionControl keyboardMarkerDefinitionControl;
                keyboardMarkerDefinitionControl = new KeyboardMarkerDefinitionControl();
                keyboardMarkerDefinitionControl.Name = asyncDesc.Name;
                keyboardMarkerDefinitionControl.Description = asyncDesc.Description;
                keyboardMarkerDefinitionControl.Toggle = asyncDesc.IsToggleSignal;
                Color markerColor = Color.FromArgb(asyncDesc.Color);
                keyboardMarkerDefinitionControl.MarkerColor = markerColor;
                keyboardMarkerDefinitionControl.EnableMarker = asyncDesc.IsEnabled;
                keyboardMarkerDefinitionControl.MouseClick += new MouseEventHandler(KeyboardMarkerDefinitionControl_MouseClick);
                // Dictionary.Add throws if two stored descriptions share a Name, so this code
                // expects the keys in the configuration to be unique.
                m_KeyToControlDictionary.Add(keyboardMarkerDefinitionControl.Name, keyboardMarkerDefinitionControl);
            }

            DrawDefinitionControls();

            // The previous selection index is reused. If it is outside the reloaded list,
            // HighlightDefinitionControl ignores it.
            int currentIndex = m_SelectedDefinitionControlIndex;
            HighlightDefinitionControl(currentIndex, currentIndex);
        }

        /// <summary>
        /// Disables all items of this Control.
        /// </summary>
        public void DisableAllItems()
        {
            // The Cancel button stays enabled so the dialog can still be closed while everything
            // else is disabled.
            m_DefinedMarkersGroupBox.Enabled = false;
            m_DefineMarkerGroupBox.Enabled = false;
            m_RemoveButton.Enabled = false;
            m_AddButton.Enabled = false;
            m_DownButton.Enabled = false;
            m_UpButton.Enabled = false;
            m_OKButton.Enabled = false;
        }

        /// <summary>
        /// Enables all items of this Control.
        /// </summary>
        public void EnableAllItems()
        {
            m_DefinedMarkersGroupBox.Enabled = true;
            m_DefineMarkerGroupBox.Enabled = true;
            m_RemoveButton.Enabled = true;
            m_AddButton.Enabled = true;
            m_DownButton.Enabled = true;
            m_UpButton.Enabled = true;
            m_OKButton.Enabled = true;
        }

        /// <summary>
        /// Draws m_MarkerPanel.
        /// </summary>
        private void DrawDefinitionControls()
        {
            int currentYOrigin;

            m_MarkerPanel.SuspendLayout();

            // Clearing and re-adding all controls rebuilds the panel from the dictionary, which is
            // the only store of definitions. A row therefore appears only after its control has
            // been added to m_KeyToControlDictionary.
            m_MarkerPanel.Controls.Clear();

            currentYOrigin = 0 + 3;

            KeyboardMarkerDefinitionControl keyboardMarkerDefinitionControl;

            List<KeyboardMarkerDefinitionControl> tempList = new List<KeyboardMarkerDefinitionControl>();
            tempList.AddRange(m_KeyToControlDictionary.Values);
            // The panel shows the controls in their sorted order, not in dictionary order. Every
            // selection index in this dialog refers to this sorted panel order.
            tempList.Sort();

            foreach (KeyboardMarkerDefinitionControl keyboardMarkerControl in tempList)
            {
                keyboardMarkerDefinitionControl = keyboardMarkerControl;
                keyboardMarkerDefinitionControl.Location = new Point(0, currentYOrigin);
                m_MarkerPanel.Controls.Add(keyboardMarkerDefinitionControl);
                // Rows are stacked without a gap, starting 3 pixels below the top. For example,
                // controls 20 pixels high are placed at Y = 3, 23, 43 and so on.
                currentYOrigin += keyboardMarkerDefinitionControl.Height;
            }

            m_MarkerPanel.ResumeLayout(true);
        }

        /// <summary>
        /// Highlights the Definition Control with the selected index.
        /// </summary>
        /// <param name="oldSelectionIndex">The old index of highlighted element</param>
        /// <param name="newSelectionIndex">The index of the element that should be highlighted</param>
        private void HighlightDefinitionControl(int oldSelectionIndex, int newSelectionIndex)
        {
            // An index is only used when it lies inside the panel's current control list, so stale
            // or negative indices are ignored instead of throwing. For example, with 3 controls,
            // index 2 passes because 2 + 1 <= 3, while index 3 and index -1 are both skipped.
            if ((oldSelectionIndex >= 0) & (((oldSelectionIndex) + 1) <= m_MarkerPanel.Controls.Count) & (m_MarkerPanel.Controls.Count > 0))
            {
                KeyboardMarkerDefinitionControl keyboardMarkerDefinitionControl;
                keyboardMarkerDefinitionControl = (KeyboardMarkerDefinitionControl)m_MarkerPanel.Controls[oldSelectionIndex];
                Color defaultColor;
                defaultColor = m_MarkerPanel.BackColor;
                keyboardMarkerDefinitionControl.BackColor = defaultColor;
            }

            if ((((newSelectionIndex) + 1) <= m_MarkerPanel.Controls.Count) & (m_MarkerPanel.Controls.Count > 0))
            {
                KeyboardMarkerDefinitionControl keyboardMarkerDefinitionControl;
                Color selectionColor;
                keyboardMarkerDefinitionControl = (KeyboardMarkerDefinitionControl)m_MarkerPanel.Controls[newSelectionIndex];
                selectionColor = SystemColors.MenuHighlight;
                keyboardMarkerDefinitionControl.BackColor = selectionColor;
            }
        }

        /// <summary>
        /// Reacts on the Cancel button being pressed.
        /// </summary>
        /// <param name="sender">The object that has sent the event</param>
        /// <param name="e">An empty event</param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reacts on the OK button being pressed.
        /// </summary>
        /// <param name="sender">The object that has sent the event</param>
        /// <param name="e">An empty event</param>
        private void OKButton_Click(object sender, EventArgs e)
        {

            AsynchronSignalDescription asyncDesc;

            KeyboardMarkerConfiguration config;

            List<AsynchronSignalDescription> descList = new List<AsynchronSignalDescription>();

            // Each OK builds a brand-new configuration from every current control and replaces the
            // old one. Markers that were removed in the dialog are therefore dropped from the
            // saved configuration.
            foreach (var definitionControl in m_KeyToControlDictionary.Values)
            {
                asyncDesc = new AsynchronSignalDescription();
                asyncDesc.Name = definitionControl.Name;
                asyncDesc.Description = definitionControl.Description;
                asyncDesc.IsToggleSignal = definitionControl.Toggle;
                Color markerColor = definitionControl.MarkerColor;
                // The colour is stored as its 32-bit ARGB value, and PreShow turns it back into a
                // Color with Color.FromArgb.
                asyncDesc.Color = markerColor.ToArgb();
                asyncDesc.IsEnabled = definitionControl.EnableMarker;
                asyncDesc.SourceDevice = m_AsynchronSignalSourceDescription;
                // Edge, direction and source device are not editable in this dialog. Every saved
                // marker gets the same fixed values.
                asyncDesc.Edge = EdgeDetection.RaisingEdge;
                asyncDesc.Direction = DigitalIODirection.In;

                descList.Add(asyncDesc);
            }

            config = new KeyboardMarkerConfiguration();
            config.AsynchronSignalDescriptionList = descList;
            TargetGComponent.Configure(config);
            Close();
        }

        /// <summary>
        /// Reacts on the Remove button being pressed.
        /// </summary>
        /// <param name="sender">The Object that has sent the event</param>
        /// <param name="e">An empty event</param>
        private void RemoveButton_Click(object sender, EventArgs e)
        {
            int currentIndex = m_SelectedDefinitionControlIndex;

            // Abort due to empty list:
            if (m_MarkerPanel.Controls.Count < (currentIndex + 1))
            {
                return;
            }

            KeyboardMarkerDefinitionControl keyboardMarkerDefinitionControl;
            // The selected row is looked up through the panel, because the selection index counts
            // rows in sorted panel order. Its Name is then used to remove the matching entry from
            // the dictionary.
            keyboardMarkerDefinitionControl = (KeyboardMarkerDefinitionControl)(m_MarkerPanel.Controls[currentIndex]);

            m_KeyToControlDictionary.Remove(keyboardMarkerDefinitionControl.Name);
            DrawDefinitionControls();

            if (m_SelectedDefinitionControlIndex == 0)
            {
                HighlightDefinitionControl(0, 0);
            }
            else if ((currentIndex + 1) <= m_MarkerPanel.Controls.Count)
            {
                HighlightDefinitionControl(currentIndex, currentIndex);
            }
            else
            {
                // The last row was removed, so the selection moves up by one. For example,
                // removing index 2 from 3 rows leaves rows 0 and 1 and selects row 1.
                int lowerBorder = currentIndex - 1;
                HighlightDefinitionControl(lowerBorder, lowerBorder);
                m_SelectedDefinitionControlIndex = m_SelectedDefinitionControlIndex - 1;
            }
        }

        /// <summary>
        /// Reacts on the Add button being clicked.
        /// </summary>
        /// <param name="sender">The object that has sent the event.</param>
        /// <param name="e">An empty event</param>
        private void AddButton_Click(object sender, EventArgs e)
        {
            if (m_KeyTextBox.Text != null && !m_KeyTextBox.Text.Equals(""))
            {
                // Keys are the dictionary keys and identify each marker, so a key can be assigned
                // only once. Because the key box holds at most one character, each marker is tied
                // to a single character.
                if (m_KeyToControlDictionary.ContainsKey(m_KeyTextBox.Text))
                {
                    MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("MarkerKeyAlreadyAssigned"));
                }
                else
                {
                    KeyboardMarkerDefinitionControl keyboardMarkerDefinitionControl;
                    keyboardMarkerDefinitionControl = new KeyboardMarkerDefinitionControl();
                    keyboardMarkerDefinitionControl.Name = m_KeyTextBox.Text;
                    keyboardMarkerDefinitionControl.Description = m_DescriptionTextBox.Text;
                    keyboardMarkerDefinitionControl.Toggle = m_ToggleCheckBox.Checked;
                    Color markerColorAux = m_ColorButton.BackColor;
                    keyboardMarkerDefinitionControl.MarkerColor = markerColorAux;
                    keyboardMarkerDefinitionControl.MouseClick += new MouseEventHandler(KeyboardMarkerDefinitionControl_MouseClick);
                    // New markers always start enabled. Markers loaded in PreShow keep the enabled
                    // state stored in the configuration.
                    keyboardMarkerDefinitionControl.EnableMarker = true;
                    KeyboardMarkerDefinitionControl selectedControl = null;
                    if (m_SelectedDefinitionControlIndex >= 0 && m_SelectedDefinitionControlIndex < m_MarkerPanel.Controls.Count)
                    {
                        selectedControl = (KeyboardMarkerDefinitionControl)m_MarkerPanel.Controls[m_SelectedDefinitionControlIndex];
                    }
                    m_KeyToControlDictionary.Add(keyboardMarkerDefinitionControl.Name, keyboardMarkerDefinitionControl);
                    DrawDefinitionControls();
                    if (selectedControl != null)
                    {
                        m_SelectedDefinitionControlIndex = m_MarkerPanel.Controls.IndexOf(selectedControl);
                    }
                }
            }
            else
            {
                MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("NoMarkerKey"));
            }

            // The first marker added to an empty list is highlighted here, so that the default
            // selection index 0 refers to a visible highlighted row.
            if (m_MarkerPanel.Controls.Count == 1)
            {
                HighlightDefinitionControl(0, 0);
            }
        }

        /// <summary>
        /// Reacts on the color button being pressed.
        /// </summary>
        /// <param name="sender">The object that has sent the event.</param>
        /// <param name="e">An empty event</param>
        private void ColorButton_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                Color colorAux = colorDialog.Color;
                m_ColorButton.BackColor = colorAux;
            }
        }

        /// <summary>
        /// Reacts on one of the buttons on a KeyboardMarkerDefinitionControl being pressed.
        /// </summary>
        /// <param name="sender">The object that has sent the event.</param>
        /// <param name="e">A MouseEvent with the coordinates of the present mouse position.</param>
        private void KeyboardMarkerDefinitionControl_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Reacts on the Up button being pressed.
        /// </summary>
        /// <param name="sender">The object that has sent the event</param>
        /// <param name="e">An empty event</param>
        private void UpButton_Click(object sender, EventArgs e)
        {
            int currentIndex = m_SelectedDefinitionControlIndex;

            // An empty list has nothing to select.
            if (m_MarkerPanel.Controls.Count == 0)
            {
                return;
            }

            // The selection wraps around: moving up from the first row selects the last one.
            if (currentIndex == 0)
            {
                HighlightDefinitionControl(m_SelectedDefinitionControlIndex, m_MarkerPanel.Controls.Count - 1);
                m_SelectedDefinitionControlIndex = m_MarkerPanel.Controls.Count - 1;
            }
            else
            {
                HighlightDefinitionControl(currentIndex, currentIndex - 1);
                m_SelectedDefinitionControlIndex = m_SelectedDefinitionControlIndex - 1;
            }
        }

        /// <summary>
        /// Reacts on the Down button being pressed.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">An empty event</param>
        private void DownButton_Click(object sender, EventArgs e)
        {
            int currentIndex = m_SelectedDefinitionControlIndex;
            int nextIndex = currentIndex + 1;

            // An empty list has nothing to select.
            if (m_MarkerPanel.Controls.Count == 0)
            {
                return;
            }

            // Moving down from the last row wraps around to the first one.
            if (nextIndex == m_MarkerPanel.Controls.Count)
            {
                HighlightDefinitionControl(currentIndex, 0);
                m_SelectedDefinitionControlIndex = 0;
            }
            else
            {
                HighlightDefinitionControl(currentIndex, nextIndex);
                m_SelectedDefinitionControlIndex = m_SelectedDefinitionControlIndex + 1;
            }
        }

        /// <summary>
        /// This attribute lets the finally block below also run base.Dispose when a corrupted-state
        /// exception is thrown.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    // The base dispose runs even if disposing the components throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void DisposeComponents()
        {
            if (this.components != null)
                this.components.Dispose();
        }
    }
}
