using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RawDataScope.Properties;
using Bravofen.Filtering;

namespace RawDataScope
{
	/// <summary>
	/// Builds the viewer tool strip with the crop toggle and the three visualization filter combo
	/// boxes. It exposes their state as properties and re-raises their changes as events.
	/// </summary>
	internal class RawDataScopeToolStripProvider
	{
		public event EventHandler CropSignalsChanged;
		public event EventHandler SelectedLowpassFilterChanged;
		public event EventHandler SelectedHighpassFilterChanged;
		public event EventHandler SelectedNotchFilterChanged;

		private bool _visualizationFiltersEnabled;

		private ToolStrip _toolStrip;
		private ToolStripButton cropSignalsToolStripButton;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripLabel visualizationFiltersToolStripLabel;
		private ToolStripLabel highpassToolStripLabel;
		private ToolStripComboBox highpassToolStripComboBox;
		private ToolStripLabel lowpassToolStripLabel;
		private ToolStripComboBox lowpassToolStripComboBox;
		private ToolStripLabel notchToolStripLabel;
		private ToolStripComboBox notchToolStripComboBox;

		/// <summary>
		/// Calls the specified event handler.
		/// </summary>
		/// <param name="eventHandler">The eventhandler.</param>
		/// <param name="sender">The sender.</param>
		protected void OnEvent(EventHandler eventHandler, object sender)
		{
			// Each event field is passed in as a snapshot, so handlers removed during the call do
			// not cause a null invocation.
			if (eventHandler != null)
			{
				eventHandler(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the toolstrip.
		/// </summary>
		public ToolStrip ToolStrip { get { return _toolStrip; } }

		/// <summary>
		/// Gets or sets if signal cropping is enabled.
		/// </summary>
		public bool CropSignals
		{
			get { return cropSignalsToolStripButton.Checked; }
			set { cropSignalsToolStripButton.Checked = value; }
		}
		/// <summary>
		/// Gets or sets the list of lowpass filters. This list can only contain
		/// DigitalFilterDescription objects whose Type equals FilterType.Lowpass
		/// or FilterType.None (None means no filter).
		/// </summary>
		public IList<DigitalFilterDescription> LowpassFilters
		{
			// The cast only succeeds while the data source is null or implements IList of
			// DigitalFilterDescription; a data source of any other type assigned directly to the
			// combo box makes this getter throw.
			get { return (IList<DigitalFilterDescription>)lowpassToolStripComboBox.ComboBox.DataSource; }
			// Binding a new list changes the selection, which raises SelectedLowpassFilterChanged
			// and moves focus through RemoveFocusFromToolStripComboBox.
			set { lowpassToolStripComboBox.ComboBox.DataSource = value; }
		}
		/// <summary>
		/// Gets or sets the list of highpass filters. This list can only contain
		/// DigitalFilterDescription objects whose Type equals FilterType.Highpass
		/// or FilterType.None (None means no filter).
		/// </summary>
		public IList<DigitalFilterDescription> HighpassFilters
		{
			get { return (IList<DigitalFilterDescription>)highpassToolStripComboBox.ComboBox.DataSource; }
			set { highpassToolStripComboBox.ComboBox.DataSource = value; }
		}
		/// <summary>
		/// Gets or sets the list of notch filters. This list can only contain
		/// DigitalFilterDescription objects whose Type equals FilterType.Notch
		/// or FilterType.None (None means no filter).
		/// </summary>
		public IList<DigitalFilterDescription> NotchFilters
		{
			get { return (IList<DigitalFilterDescription>)notchToolStripComboBox.ComboBox.DataSource; }
			set { notchToolStripComboBox.ComboBox.DataSource = value; }
		}
		/// <summary>
		/// Gets or sets the selected lowpass filter, which can either be an
		/// empty filter or a lowpass filter.
		/// </summary>
		public DigitalFilterDescription SelectedLowpassFilter
		{
			// Returns null when nothing is selected, for example when the list is empty or has not
			// been assigned.
			get { return (DigitalFilterDescription)lowpassToolStripComboBox.SelectedItem; }
			// Only an item contained in the bound list can be selected; the comparison uses the
			// item's Equals.
			set { lowpassToolStripComboBox.SelectedItem = value; }
		}
		/// <summary>
		/// Gets or sets the selected highpass filter, which can either be an
		/// empty filter or a highpass filter.
		/// </summary>
		public DigitalFilterDescription SelectedHighpassFilter
		{
			get { return (DigitalFilterDescription)highpassToolStripComboBox.SelectedItem; }
			set { highpassToolStripComboBox.SelectedItem = value; }
		}
		/// <summary>
		/// Gets or sets the selected notch filter, which can either be an
		/// empty filter or a notch filter.
		/// </summary>
		public DigitalFilterDescription SelectedNotchFilter
		{
			get { return (DigitalFilterDescription)notchToolStripComboBox.SelectedItem; }
			set { notchToolStripComboBox.SelectedItem = value; }
		}
		/// <summary>
		/// Gets or sets if the visualization filters can be set.
		/// </summary>
		public bool VisualizationFiltersEnabled
		{
			get { return _visualizationFiltersEnabled; }
			set
			{
				// The flag is stored apart from the controls so the getter reports the last value
				// set, and the constructor starts it as true to match the enabled default of new
				// items.
				_visualizationFiltersEnabled = value;
				// The crop button is left out, so cropping stays available while filters are
				// disabled.
				visualizationFiltersToolStripLabel.Enabled = value;
				lowpassToolStripLabel.Enabled = value;
				lowpassToolStripComboBox.Enabled = value;
				highpassToolStripLabel.Enabled = value;
				highpassToolStripComboBox.Enabled = value;
				notchToolStripLabel.Enabled = value;
				notchToolStripComboBox.Enabled = value;
			}
		}

		/// <summary>
		/// Creates a new instance of the RawDataScopeToolStripProvider class.
		/// </summary>
		public RawDataScopeToolStripProvider()
		{
			// Must run before anything else, because every property reads or writes the items
			// created here.
			CreateToolStrip();
			_visualizationFiltersEnabled = true;
		}

		/// <summary>
		/// Creates the toolstrip.
		/// </summary>
		private void CreateToolStrip()
		{
			var toolStrip = new ToolStrip();

			this.cropSignalsToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.visualizationFiltersToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.highpassToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.highpassToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.lowpassToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.lowpassToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.notchToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.notchToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();


			this.cropSignalsToolStripButton.CheckOnClick = true;
			this.cropSignalsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cropSignalsToolStripButton.Image = global::RawDataScope.Properties.Resources.cropSignals;
			this.cropSignalsToolStripButton.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.cropSignalsToolStripButton.Name = "cropSignalsToolStripButton";
			this.cropSignalsToolStripButton.Size = new System.Drawing.Size(23, 20);
			this.cropSignalsToolStripButton.ToolTipText = "Toggle signal cropping beyond channel borders";
			// Fires on both user clicks and programmatic sets of CropSignals, since both change
			// Checked.
			this.cropSignalsToolStripButton.CheckedChanged += new System.EventHandler(this.cropSignalsToolStripButton_CheckedChanged);

			toolStrip.Items.Add(this.cropSignalsToolStripButton);


			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 6);

			toolStrip.Items.Add(this.toolStripSeparator2);


			this.visualizationFiltersToolStripLabel.Name = "visualizationFiltersToolStripLabel";
			this.visualizationFiltersToolStripLabel.Size = new System.Drawing.Size(101, 15);
			this.visualizationFiltersToolStripLabel.Text = "Visualization-only";

			toolStrip.Items.Add(this.visualizationFiltersToolStripLabel);


			this.highpassToolStripLabel.Name = "highpassToolStripLabel";
			this.highpassToolStripLabel.Size = new System.Drawing.Size(59, 15);
			this.highpassToolStripLabel.Text = "Highpass:";
			this.highpassToolStripLabel.ToolTipText = "The highpass filter to apply to visualization only";

			toolStrip.Items.Add(this.highpassToolStripLabel);


			this.highpassToolStripComboBox.AutoSize = false;
			this.highpassToolStripComboBox.ComboBox.FormattingEnabled = true;
			// DropDownList stops free text, so SelectedItem is always an entry of the bound list
			// or null.
			this.highpassToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.highpassToolStripComboBox.Name = "highpassToolStripComboBox";
			this.highpassToolStripComboBox.Size = new System.Drawing.Size(80, 23);
			this.highpassToolStripComboBox.ToolTipText = "The highpass filter to apply to visualization only";
			this.highpassToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.highpassToolStripComboBox_SelectedIndexChanged);
			this.highpassToolStripComboBox.ComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.highpassToolStripComboBox_Format);

			toolStrip.Items.Add(this.highpassToolStripComboBox);


			this.lowpassToolStripLabel.Name = "lowpassToolStripLabel";
			this.lowpassToolStripLabel.Size = new System.Drawing.Size(55, 15);
			this.lowpassToolStripLabel.Text = "Lowpass:";

			toolStrip.Items.Add(this.lowpassToolStripLabel);


			this.lowpassToolStripComboBox.AutoSize = false;
			// Enables the Format event, which supplies the short text for each item.
			this.lowpassToolStripComboBox.ComboBox.FormattingEnabled = true;
			this.lowpassToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lowpassToolStripComboBox.Name = "lowpassToolStripComboBox";
			this.lowpassToolStripComboBox.Size = new System.Drawing.Size(80, 23);
			this.lowpassToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.lowpassToolStripComboBox_SelectedIndexChanged);
			this.lowpassToolStripComboBox.ComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.lowpassToolStripComboBox_Format);

			toolStrip.Items.Add(this.lowpassToolStripComboBox);


			this.notchToolStripLabel.Name = "notchToolStripLabel";
			this.notchToolStripLabel.Size = new System.Drawing.Size(112, 15);
			this.notchToolStripLabel.Text = "Notch:";
			this.notchToolStripLabel.ToolTipText = "The notch filter to apply to visualization only";

			toolStrip.Items.Add(this.notchToolStripLabel);


			this.notchToolStripComboBox.AutoSize = false;
			this.notchToolStripComboBox.ComboBox.FormattingEnabled = true;
			this.notchToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.notchToolStripComboBox.Name = "notchToolStripComboBox";
			this.notchToolStripComboBox.Size = new System.Drawing.Size(80, 23);
			this.notchToolStripComboBox.ToolTipText = "The notch filter to apply only to visualization";
			this.notchToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.notchToolStripComboBox_SelectedIndexChanged);
			this.notchToolStripComboBox.ComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.notchToolStripComboBox_Format);

			toolStrip.Items.Add(this.notchToolStripComboBox);

			// The field is assigned only after every item has been added.
			_toolStrip = toolStrip;
		}

		/// <summary>
		/// Moves the focus away from the toolstrip combo boxes, first to the main
		/// menu strip and then to the active MDI child or, if there is none,
		/// to the MDI parent form itself.
		/// </summary>
		public void RemoveFocusFromToolStripComboBox()
		{
			// FindForm returns null until the tool strip is placed on a form, so calling this
			// before then fails on the next line.
			var form = _toolStrip.FindForm();

			// Only an MDI parent can hand focus to an active child, so any other host form is
			// rejected with an exception rather than left with focus still in the combo box.
			if (!form.IsMdiContainer)
			{
				throw new InvalidOperationException("The tool strip is not placed on an MDI parent form.");
			}

			// Focus moves to the menu strip first, which requires the form to have a
			// MainMenuStrip; without one this line fails before focus reaches the document window.
			form.MainMenuStrip.Focus();
			// With no document open, focus falls back to the parent form so it still leaves the
			// combo box.
			if (form.ActiveMdiChild != null)
			{
				form.ActiveMdiChild.Focus();
			}
			else
			{
				form.Focus();
			}
		}

		#region Event handlers

		/// <summary>
		/// Invoked when the cropSignalsToolStripButton is checked or unchecked.
		/// </summary>
		/// <param name="sender">The object that sent this event.</param>
		/// <param name="e">The event args.</param>
		private void cropSignalsToolStripButton_CheckedChanged(object sender, EventArgs e)
		{
			OnEvent(CropSignalsChanged, sender);
		}
		/// <summary>
		/// Invoked when the lowpassToolStripComboBox selected index is changed.
		/// </summary>
		/// <param name="sender">The object that sent this event.</param>
		/// <param name="e">The event args.</param>
		private void lowpassToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Every selection change runs this, including one caused by assigning a data source or
			// a selected item in code, so the host must already be an MDI parent when filter lists
			// are assigned, or the exception surfaces from the property setter.
			RemoveFocusFromToolStripComboBox();
			// Focus is moved before subscribers run, so any focus they set themselves is not
			// overridden by this handler.
			OnEvent(SelectedLowpassFilterChanged, sender);
		}
		/// <summary>
		/// Invoked when the lowpassToolStripComboBox is about to be drawn. This
		/// method is invoked for each DigitalFilterDescription in the combo box.
		/// </summary>
		/// <param name="sender">The object that sent this event.</param>
		/// <param name="e">The event args.</param>
		private void lowpassToolStripComboBox_Format(object sender, ListControlConvertEventArgs e)
		{
			// A list item that is not a DigitalFilterDescription reaches ToShortString as null;
			// the bound lists are expected to hold only filter descriptions.
			e.Value = DigitalFilterDescription.ToShortString(e.ListItem as DigitalFilterDescription);
		}
		/// <summary>
		/// Invoked when the highpassToolStripComboBox selected index is changed.
		/// </summary>
		/// <param name="sender">The object that sent this event.</param>
		/// <param name="e">The event args.</param>
		private void highpassToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			RemoveFocusFromToolStripComboBox();
			OnEvent(SelectedHighpassFilterChanged, sender);
		}
		/// <summary>
		/// Invoked when the highpassToolStripComboBox is about to be drawn. This
		/// method is invoked for each DigitalFilterDescription in the combo box.
		/// </summary>
		/// <param name="sender">The object that sent this event.</param>
		/// <param name="e">The event args.</param>
		private void highpassToolStripComboBox_Format(object sender, ListControlConvertEventArgs e)
		{
			e.Value = DigitalFilterDescription.ToShortString(e.ListItem as DigitalFilterDescription);
		}
		/// <summary>
		/// Invoked when the notchToolStripComboBox selected index is changed.
		/// </summary>
		/// <param name="sender">The object that sent this event.</param>
		/// <param name="e">The event args.</param>
		private void notchToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			RemoveFocusFromToolStripComboBox();
			OnEvent(SelectedNotchFilterChanged, sender);
		}
		/// <summary>
		/// Invoked when the notchToolStripComboBox is about to be drawn. This
		/// method is invoked for each DigitalFilterDescription in the combo box.
		/// </summary>
		/// <param name="sender">The object that sent this event.</param>
		/// <param name="e">The event args.</param>
		private void notchToolStripComboBox_Format(object sender, ListControlConvertEventArgs e)
		{
			e.Value = DigitalFilterDescription.ToShortString(e.ListItem as DigitalFilterDescription);
		}

		#endregion
	}
}
