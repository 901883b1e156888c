/*
 * A details-view ListView paints its own rows and headers, and draws a checkbox glyph centred in
 * one chosen column. A click on that glyph sets every selected row to the opposite of the clicked
 * row's state. The mouse-down, key-down and click handlers each store the current selection in a
 * shared index array, because the click itself can reduce a multi-row selection. The click handler
 * restores that selection before it applies the new state. A read-only flag makes the input
 * handlers return early and makes check changes revert, and a small holder class groups a colour,
 * a beep frequency and an on/off flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Bravofen
{
    /// <summary>
    /// A list view with checkboxes that are shown in a selectable column.
    /// </summary>
    public class CheckBoxColumnListView : ListView
    {
        /// <summary>
        /// This holds the selected indices as they were after the last mouse-down, key-down or
        /// glyph-column click, and OnMouseClick reads it to restore rows the click deselected. It
        /// is null until the first of those events.
        /// </summary>
        private int[] _previouslySelectedIndices;
        /// <summary>
        /// When true, the mouse and key overrides return before calling their base handlers, and
        /// OnItemCheck puts CurrentValue back into NewValue.
        /// </summary>
        private bool _readOnly;
        /// <summary>
        /// A value of -1 means no glyph column: painting never matches it, since column indexes
        /// start at 0, and OnMouseClick skips hit testing.
        /// </summary>
        private int _checkBoxesColumnIndex;
        private Color _selectionHighlightingBackgroundColor;
        private Color _selectionHighlightingForegroundColor;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        public int CheckBoxesColumnIndex
        {
            get { return _checkBoxesColumnIndex; }
            set
            {
                // Only -1 and non-negative values are accepted; an index past the last column is
                // stored but ignored by OnMouseClick.
                if (value < -1)
                {
                    throw new ArgumentOutOfRangeException("AcquireChannelsColumnIndex");
                }
                else
                {
                    _checkBoxesColumnIndex = value;
                }
            }
        }

        /// <summary>
        /// Color when the item is selected.
        /// </summary>
        public Color SelectionHighlightingBackgroundColor
        {
            get { return _selectionHighlightingBackgroundColor; }
            set { _selectionHighlightingBackgroundColor = value; }
        }

        /// <summary>
        /// Color when the item is selected.
        /// </summary>
        public Color SelectionHighlightingForegroundColor
        {
            get { return _selectionHighlightingForegroundColor; }
            set { _selectionHighlightingForegroundColor = value; }
        }

        public CheckBoxColumnListView() : base()
        {
            // CheckBoxes gives each item the Checked state that the painting and click code read,
            // and OwnerDraw sends row and header painting through the overrides below.
            this.CheckBoxes = true;
            this.DoubleBuffered = true;
            this.FullRowSelect = true;
            this.OwnerDraw = true;
            this.View = View.Details;

            this._readOnly = false;
            this._checkBoxesColumnIndex = -1;
            this._selectionHighlightingBackgroundColor = SystemColors.Highlight;
            this._selectionHighlightingForegroundColor = SystemColors.HighlightText;
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // A selected row gets the highlight colours only while the control has focus or
            // HideSelection is off; otherwise it is painted like an unselected row.
            if (Items[e.ItemIndex].Selected)  //Selection highlighting.
            {
                if (this.Focused || !this.HideSelection)
                {
                    SetSubItemColors(e.SubItem, _selectionHighlightingForegroundColor, _selectionHighlightingBackgroundColor);
                }
                else
                {
                    SetSubItemColors(e.SubItem, this.ForeColor, this.BackColor);
                }
            }
            else
            {
                SetSubItemColors(e.SubItem, this.ForeColor, this.BackColor);
            }

            // The colours are set on the subitem first, so that the background and text drawn here
            // use them.
            e.DrawBackground();
            e.DrawText();

            base.OnDrawSubItem(e);

            // The glyph is drawn after the text, so it covers any text in that cell. For an
            // 80-wide cell at X=100 and a 13-pixel glyph, X = 100 + (80-13)/2 = 133 with integer
            // division.
            if (CheckBoxes && e.ColumnIndex == _checkBoxesColumnIndex)
            {
                var checkBoxState = e.Item.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                Size glyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, checkBoxState);
                CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.Bounds.X + (e.Bounds.Width - glyphSize.Width) / 2, e.Bounds.Y + (e.Bounds.Height - glyphSize.Height) / 2), checkBoxState);
            }
        }

        /// <summary>
        /// Only changed colours are written: Mono repaints the list on every assignment, even of
        /// the same colour (.NET skips those), which would never end inside owner drawing.
        /// </summary>
        private static void SetSubItemColors(ListViewItem.ListViewSubItem subItem, Color foreColor, Color backColor)
        {
            if (subItem.ForeColor != foreColor)
            {
                subItem.ForeColor = foreColor;
            }
            if (subItem.BackColor != backColor)
            {
                subItem.BackColor = backColor;
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawBackground();
            e.Graphics.DrawString(e.Header.Text, this.Font, Brushes.Black, new Rectangle(e.Bounds.X + 3, e.Bounds.Y + 3, e.Bounds.Width, e.Bounds.Height));
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// Mouse click event handling.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // In read-only mode the base handler is skipped as well, so no MouseClick event
            // reaches subscribers.
            if (_readOnly) { return; }

            base.OnMouseClick(e);

            // Both an index of -1 and an index past the last column skip the glyph handling.
            if (CheckBoxes && _checkBoxesColumnIndex != -1 && _checkBoxesColumnIndex < Columns.Count)
            {
                var hitInfo = this.HitTest(e.X, e.Y);
                if (hitInfo.Item == null) { return; }

                using (var graphics = CreateGraphics())
                {
                    CheckBoxState checkBoxState = hitInfo.Item.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                    Size glyphSize = CheckBoxRenderer.GetGlyphSize(graphics, checkBoxState);
                    // This rebuilds the centred rectangle that OnDrawSubItem paints, so only a
                    // click inside the drawn glyph toggles anything.
                    Rectangle boundaryRectangle = new Rectangle(hitInfo.Item.SubItems[_checkBoxesColumnIndex].Bounds.X + (hitInfo.Item.SubItems[_checkBoxesColumnIndex].Bounds.Width - glyphSize.Width) / 2, hitInfo.Item.SubItems[_checkBoxesColumnIndex].Bounds.Y + (hitInfo.Item.SubItems[_checkBoxesColumnIndex].Bounds.Height - glyphSize.Height) / 2, glyphSize.Width, glyphSize.Height);

                    if (boundaryRectangle.Contains(new Point(e.X, e.Y)))
                    {
                        //Handle the selection of multiple checkboxes (if multiple items previously highlighted).
                        if (_previouslySelectedIndices == null || Array.IndexOf(_previouslySelectedIndices, hitInfo.Item.Index) == -1)
                        {
                            // The clicked row was not in the previous selection, so only that row
                            // is toggled. If it was, for example rows 2, 3 and 5 with row 3
                            // clicked, all three rows are selected again and toggled together.
                            _previouslySelectedIndices = new int[] { hitInfo.Item.Index };
                        }
                        foreach (var previousIndex in _previouslySelectedIndices)
                        {
                            Items[previousIndex].Selected = true;
                        }
                        // The new state comes from the clicked row only, so rows that started with
                        // mixed states all end up the same.
                        var checkState = !hitInfo.Item.Checked;
                        foreach (var selectedItems in SelectedItems)
                        {
                            ((ListViewItem)selectedItems).Checked = checkState;
                        }

                        Invalidate();
                    }

                    // The array is refreshed after every click that reaches this branch, whether
                    // or not the glyph was hit.
                    _previouslySelectedIndices = new int[SelectedIndices.Count];
                    SelectedIndices.CopyTo(_previouslySelectedIndices, 0);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_readOnly) { return; }

            base.OnMouseDown(e);
            // This stores the selection at mouse-down for the click handler that follows.
            _previouslySelectedIndices = new int[SelectedIndices.Count];
            SelectedIndices.CopyTo(_previouslySelectedIndices, 0);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (_readOnly) { return; }

            base.OnKeyDown(e);

            //Select-all (ctrl + 'a') support.
            if (e.KeyCode == Keys.A && e.Control)
            {
                // Ctrl+A selects every item, and the array refresh below then records all indices.
                foreach (var item in Items)
                {
                    ((ListViewItem)item).Selected = true;
                }
            }

            _previouslySelectedIndices = new int[SelectedIndices.Count];
            SelectedIndices.CopyTo(_previouslySelectedIndices, 0);
        }

        /// <summary>
        /// Prevent normal ctrl/shift selection.
        /// Stops automatic ctrl/shift + click to select multiple checkbox items - user needs to use multi-select and click a selected item to select all selected items.
        /// </summary>
        /// <param name="ice"></param>
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (_readOnly)
            {
                // Keeping NewValue equal to CurrentValue cancels the check change.
                ice.NewValue = ice.CurrentValue;
                return;
            }

            base.OnItemCheck(ice);

            //User shouldn't be able to toggle check state of a toggled item.
            if (ModifierKeys == Keys.Control || ModifierKeys == Keys.Shift)
            {
                ice.NewValue = ice.CurrentValue;
            }
        }
    }

    /// <summary>
    /// Container class for MatlabEnumerations.ImpedanceThreshold values.
    /// </summary>
    public class ImpedanceThresholdProperties
    {
        private Color _thresholdColor;
        private int _beepFrequency;
        private bool _beepEnabled;
        public Color ThresholdColor
        {
            get { return _thresholdColor; }
            set { _thresholdColor = value; }
        }
        public int BeepFrequency
        {
            get { return _beepFrequency; }
            set { _beepFrequency = value; }
        }
        public bool BeepEnabled
        {
            get { return _beepEnabled; }
            set { _beepEnabled = value; }
        }

        /// <summary>
        /// The constructor sets all three values, and the properties allow later changes with no
        /// checks.
        /// </summary>
        public ImpedanceThresholdProperties(Color thresholdColor, int beepFrequency, bool beepEnabled)
        {
            this._thresholdColor = thresholdColor;
            this._beepFrequency = beepFrequency;
            this._beepEnabled = beepEnabled;
        }
    }
}
