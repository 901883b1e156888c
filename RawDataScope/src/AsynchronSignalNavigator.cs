/*
 * Shows asynchronous signals as rows of a ListView and keeps a parallel list of the signal
 * objects, so row index i and list index i refer to the same signal. Add and AddRange append to
 * both; Clear empties both, and each of them raises ItemCollectionChanged. When the user selects a
 * row, the handler maps the row index back to the list and re-raises the change as
 * ItemSelectionChanged with that signal. Each row takes its colour from the signal's description,
 * and light text is used on dark colours.
 */
using FendaRel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RawDataScope
{
    class AsynchronSignalNavigator : UserControl
    {
        #region Fields
        /// <summary>
        /// Kept index-aligned with lvAsynchronSignals.Items; the selection handler indexes it with
        /// the ListView's row index.
        /// </summary>
        private IList<AsynchronSignal> _items;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lvAsynchronSignals;
        private System.Windows.Forms.ColumnHeader chTimeOfOccurrence;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chDescription;
        #endregion

        #region Delegates & Events
        public event EventHandler ItemCollectionChanged;
        public event NavigatorItemSelectionChangedEventHandler<AsynchronSignal> ItemSelectionChanged;

        protected void OnItemCollectionChanged()
        {
            EventHandler handler = ItemCollectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void OnItemSelectionChanged(AsynchronSignal item, int itemIndex, bool isSelected)
        {
            NavigatorItemSelectionChangedEventHandler<AsynchronSignal> handler = ItemSelectionChanged;
            if (handler != null)
            {
                handler(this, new NavigatorItemSelectionChangedEventArgs<AsynchronSignal>(item, itemIndex, isSelected));
            }
        }
        #endregion

        #region Properties
        public System.Collections.ObjectModel.ReadOnlyCollection<AsynchronSignal> Signals
        {
            get
            {
                // Wraps the live list rather than copying it, so later Add or Clear calls show
                // through an earlier returned collection.
                return new System.Collections.ObjectModel.ReadOnlyCollection<AsynchronSignal>(_items);
            }
        }
        #endregion

        #region Constructor
        public AsynchronSignalNavigator()
        {
            InitializeComponent();

            _items = new System.Collections.Generic.List<AsynchronSignal>();
        }
        #endregion

        #region Methods
        public void Add(AsynchronSignal signal)
        {
            // The description supplies the name, the description text and the row colour.
            AsynchronSignalDescription description = AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(signal.DescriptionID);

            ListViewItem item = new ListViewItem(TimeSpanControl.ToString(signal.TimeOfOccurence));
            item.SubItems.Add(description.Name);
            item.SubItems.Add(description.Description);
            item.UseItemStyleForSubItems = true;

            item.BackColor = Color.FromArgb(description.Color);
            // Dark backgrounds get white text. Pure blue (0,0,255) gives about 0.34, so its text
            // turns white; yellow (255,255,0) gives about 0.94, so its text keeps the default
            // colour.
            if (GetPerceivedBrightness(item.BackColor) <= 0.5)
            {
                item.ForeColor = Color.White;
            }

            // The signal goes into the list before its row is added, so each row's index already
            // matches a list entry.
            _items.Add(signal);
            lvAsynchronSignals.Items.Add(item);
            OnItemCollectionChanged();
        }

        /// <summary>
        /// Sorts by sample number, not by time, unless sortOrder is None, which keeps the input
        /// order.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<AsynchronSignal> asynchronSignals, SortOrder sortOrder)
        {
            System.Collections.Generic.IEnumerable<AsynchronSignal> sorted;

            if (sortOrder == SortOrder.Ascending)
            {
                sorted = asynchronSignals.OrderBy(x => x.SampleNumberOfOccurence);
            }
            else if (sortOrder == SortOrder.Descending)
            {
                sorted = asynchronSignals.OrderByDescending(x => x.SampleNumberOfOccurence);
            }
            else
            {
                sorted = asynchronSignals;
            }

            // Duplicates are removed with the default equality of AsynchronSignal after sorting,
            // so the first occurrence of each value keeps its place.
            sorted = sorted.Distinct();

            foreach (var signal in sorted)
            {
                Add(signal);
            }

            // Add already raised the event once per signal, so adding three signals raises it four
            // times in total.
            OnItemCollectionChanged();
        }

        public void Clear()
        {
            _items.Clear();
            lvAsynchronSignals.Items.Clear();
            OnItemCollectionChanged();
        }

        public void ClearSelection()
        {
            // Only the selection changes; the items and the list stay as they are.
            lvAsynchronSignals.SelectedIndices.Clear();
        }
        #endregion

        #region Event Handler
        private void lvAsynchronSignals_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (_items != null)
            {
                // e.ItemIndex is a ListView row index, and it is valid in _items only while the
                // two collections stay aligned.
                OnItemSelectionChanged(_items[e.ItemIndex], e.ItemIndex, e.IsSelected);
            }
        }
        #endregion

        #region Helper Methods

        protected static float GetPerceivedBrightness(Color color)
        {
            // Weighted root-mean-square of the channels divided by 255, which gives 0 for black
            // and 1 for white.
            return (float)(Math.Sqrt(0.299 * color.R * color.R + 0.587 * color.G * color.G + 0.114 * color.B * color.B) / 255);
        }
        #endregion

        #region Windows Forms Designer Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvAsynchronSignals = new System.Windows.Forms.ListView();
            this.chTimeOfOccurrence = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.SuspendLayout();
            // 
            // lvAsynchronSignals
            // 
            this.lvAsynchronSignals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chTimeOfOccurrence,
            this.chName,
            this.chDescription});
            this.lvAsynchronSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAsynchronSignals.FullRowSelect = true;
            this.lvAsynchronSignals.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAsynchronSignals.LabelWrap = false;
            this.lvAsynchronSignals.Location = new System.Drawing.Point(0, 0);
            this.lvAsynchronSignals.MultiSelect = false;
            this.lvAsynchronSignals.Name = "lvAsynchronSignals";
            this.lvAsynchronSignals.Size = new System.Drawing.Size(291, 399);
            this.lvAsynchronSignals.TabIndex = 0;
            this.lvAsynchronSignals.UseCompatibleStateImageBehavior = false;
            this.lvAsynchronSignals.View = System.Windows.Forms.View.Details;
            this.lvAsynchronSignals.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvAsynchronSignals_ItemSelectionChanged);
            // 
            // chTimeOfOccurrence
            // 
            this.chTimeOfOccurrence.Text = "Time";
            this.chTimeOfOccurrence.Width = 85;
            // 
            // chName
            // 
            this.chName.Text = "Signal Name";
            this.chName.Width = 100;
            // 
            // chDescription
            // 
            this.chDescription.Text = "Signal Description";
            this.chDescription.Width = 200;
            // 
            // AsynchronSignalNavigator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvAsynchronSignals);
            this.DoubleBuffered = true;
            this.Name = "AsynchronSignalNavigator";
            this.Size = new System.Drawing.Size(291, 399);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

    }
}
