/*
 * A Windows Forms dialog for choosing which features to print, with a choice between a time scale
 * (cm/h) and a page scale (min/page), plus flags for relative time annotation and printing the
 * document abstract. The constructor builds the fixed controls first, then gets the feature names
 * and adds one check box per feature to a scrolling panel. Callers set and read the dialog's state
 * through the properties and through SetSelectedFeaturesNames and GetSelectedFeaturesNames. A
 * running counter, shared by SetSelectedFeaturesNames and the check box handler, keeps the user
 * from checking more than two features.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using GMobiLabPlusToHdf5Converter;

namespace DAQ
{
    /// <summary>
    /// The features selection GUI.
    /// </summary>
    public partial class SelectFeatures : Form
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectFeatures"/> class.
        /// </summary>
        public SelectFeatures()
        {
            // Holds every feature check box in creation order, which is the order
            // GetSelectedFeaturesNames reports them in.
            m_CheckBoxList = new List<CheckBox>();

            try
            {
                InitializeComponent();

                List<string> displayNames = new List<string>();
                List<string> primitiveNames = new List<string>();

                // Needed by the check box handler to look up the message shown when too many
                // features are checked.
                m_ResourceController = ApplicationConfigurator.GetMessageResourceController();

                // Create the check boxes according to the features implemented on the GIoComponent plug-in
                GetListFromIO(ref primitiveNames, ref displayNames);
                // The boxes are built by pairing the two lists by index, so the primitive list
                // must be at least as long as the display list.
                CreateCheckBoxes(ref primitiveNames, ref displayNames);
            }
            catch
            {
                // A throwing constructor never hands the instance to its caller, so the form's
                // resources are released here before the exception is rethrown.
                base.Dispose(true);
                throw;
            }

        }

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources as well.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block makes the base form dispose even if disposing the designer
                // container throws.
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // On the finalizer path only the base class is cleaned up, and the managed
                // controls are not touched.
                base.Dispose(false);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the selected features names.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Checked.")]
        public List<string> GetSelectedFeaturesNames()
        {
            List<string> featuresNames = new List<string>();

            foreach (CheckBox featureCheckBox in m_CheckBoxList)
            {
                if (featureCheckBox.Checked)
                {
                    // The Name holds the primitive feature name, not the displayed text. The
                    // result is empty when nothing is checked.
                    featuresNames.Add(featureCheckBox.Name);
                }
            }

            return featuresNames;
        }

        /// <summary>
        /// Sets the selected features names.
        /// </summary>
        /// <param name="hint">The hint.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Checked.")]
        public void SetSelectedFeaturesNames(List<string> hint)
        {
            // A null hint leaves the current selection as it is, while an empty list clears every
            // box.
            if (hint == null)
            {
                return;
            }

            foreach (CheckBox featureCheckBox in m_CheckBoxList)
            {
                // Resetting the counter for each box keeps it between -1 and 1 while this loop
                // runs, so the handler's limit check never unchecks a hinted feature.
                m_NumberOfFeaturesChecked = 0;

                featureCheckBox.Checked = false;

                foreach (string featureName in hint)
                {
                    // A name that appears twice has no extra effect, because setting Checked to
                    // true a second time raises no event.
                    if (featureName == featureCheckBox.Name)
                    {
                        featureCheckBox.Checked = true;
                    }
                }
            }

            // The counter is rebuilt from the real check states, so later user clicks are counted
            // from the right base.
            m_NumberOfFeaturesChecked = 0;
            foreach (CheckBox featureCheckBox in m_CheckBoxList)
            {
                if (featureCheckBox.Checked)
                {
                    m_NumberOfFeaturesChecked++;
                }
            }
        }

        /// <summary>
        /// Gets and sets the Page Scale (a.k.a. Page Border).
        /// </summary>
        /// <value>The page scale.</value>
        public double PageScale
        {
            get
            {
                return Decimal.ToDouble(m_PageScaleNumericUpDown.Value);
            }
            set
            {
                // The NumericUpDown throws if the value lies outside its Minimum–Maximum range,
                // which is 5 to 1000 for the page scale.
                m_PageScaleNumericUpDown.Value = new decimal(value);
            }
        }

        /// <summary>
        /// Gets and sets the Time Scale.
        /// </summary>
        /// <value>The time scale.</value>
        public double TimeScale
        {
            get
            {
                return Decimal.ToDouble(m_TimeScaleNumericUpDown.Value);
            }
            set
            {
                // Same range rule as PageScale, checked against this control's own limits.
                m_TimeScaleNumericUpDown.Value = new decimal(value);
            }
        }

        /// <summary>
        /// Gets and sets the state of the relative time annotation flag.
        /// </summary>
        /// <value>
        /// <c>true</c> if activated, otherwise <c>false</c>.
        /// </value>
        public bool RelativeTimeAnnotation
        {
            get
            {
               return m_RelativeTimeCheckBox.Checked;
            }
            set
            {
                m_RelativeTimeCheckBox.Checked = value;
            }
        }


        /// <summary>
        /// Gets and sets the state of the meta data flag.
        /// </summary>
        /// <value>
        /// <c>true</c> if activated, otherwise <c>false</c>.
        /// </value>
        public bool PrintMetaDataFlag
        {
            get
            {
                return m_PrintMetaDataCheckBox.Checked;
            }
            set
            {
                m_PrintMetaDataCheckBox.Checked = value;
            }
        }


        /// <summary>
        /// Gets and sets the state of the scale flag.
        /// </summary>
        /// <value>
        /// <c>true</c> if activated, otherwise <c>false</c>.
        /// </value>
        public bool ScaleFlag
        {
            get
            {
                // True means the time scale (cm/h) is selected. False means the page scale
                // (min/page) is selected.
                return m_TimeScaleRadioButton.Checked;
            }
            set
            {
                // The setter goes through SetScaleFlag so that the matching numeric box is enabled
                // as well.
                SetScaleFlag(value);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the check boxes.
        /// </summary>
        /// <param name="featureList">The feature list.</param>
        /// <param name="nicenameList">The nicename list.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Checked.")]
        private void CreateCheckBoxes(ref List<string> featureList, ref List<string> nicenameList)
        {
            // Create the check boxes with the features returned
            for ( int i = 0; i < nicenameList.Count; i++ )
            {
                CheckBox featureCheckBox = new CheckBox();
                featureCheckBox.Text = nicenameList[i];
                // Name carries the primitive name that callers get back, and Text shows the
                // display name.
                featureCheckBox.Name = featureList[i];
                featureCheckBox.AutoSize = true;
                featureCheckBox.Checked = false;
                // The handler is attached after Checked is set to false, so building the boxes
                // does not change the counter. Every later change does update it.
                featureCheckBox.CheckedChanged += new EventHandler(FeatureCheckBox_CheckChanged);
                m_FeaturesPanel.Controls.Add(featureCheckBox);
                m_CheckBoxList.Add(featureCheckBox);
            }
        }

        /// <summary>
        /// Sets the scale flag.
        /// </summary>
        /// <param name="scaleCmh">if set to <c>true</c> [scale CMH].</param>
        private void SetScaleFlag(bool scaleCmh)
        {
            m_TimeScaleRadioButton.Checked = scaleCmh;
            // Both radio buttons are set explicitly, so the result does not depend on the order in
            // which their CheckedChanged events fire.
            m_PageScaleRadioButton.Checked = (!scaleCmh);
            m_TimeScaleNumericUpDown.Enabled = scaleCmh;
            m_PageScaleNumericUpDown.Enabled = (!scaleCmh);
        }

        #region Windows Form Designer generated code

        private void DisposeComponents()
        {
            // The components field starts null and InitializeComponent never assigns it, so this
            // check is required.
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_PageScaleNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_PageScaleRadioButton = new System.Windows.Forms.RadioButton();
            this.m_TimeScaleRadioButton = new System.Windows.Forms.RadioButton();
            this.m_TimeScaleNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_FeaturesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_RelativeTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.m_PrintMetaDataCheckBox = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox scale_group_box;
            System.Windows.Forms.Button next_button;
            System.Windows.Forms.Label label_minpage;
            System.Windows.Forms.Label label_cmh = new System.Windows.Forms.Label();
            next_button = new System.Windows.Forms.Button();
            scale_group_box = new System.Windows.Forms.GroupBox();
            label_minpage = new System.Windows.Forms.Label();
            System.Windows.Forms.Button cancel_button;
            cancel_button = new System.Windows.Forms.Button();
            System.Windows.Forms.GroupBox select_features_group_box;
            select_features_group_box = new System.Windows.Forms.GroupBox();
            scale_group_box.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PageScaleNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_TimeScaleNumericUpDown)).BeginInit();
            select_features_group_box.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_cmh
            // 
            label_cmh.AutoSize = true;
            label_cmh.Location = new System.Drawing.Point(119, 17);
            label_cmh.Name = "label_cmh";
            label_cmh.Size = new System.Drawing.Size(32, 13);
            label_cmh.TabIndex = 3;
            label_cmh.Text = "cm/h";
            // 
            // next_button
            // 
            next_button.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            next_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            next_button.Location = new System.Drawing.Point(288, 260);
            next_button.Name = "next_button";
            next_button.Size = new System.Drawing.Size(75, 23);
            next_button.TabIndex = 10;
            next_button.Text = "Next >";
            next_button.UseVisualStyleBackColor = true;
            // 
            // scale_group_box
            // 
            scale_group_box.Controls.Add(label_minpage);
            scale_group_box.Controls.Add(this.m_PageScaleNumericUpDown);
            scale_group_box.Controls.Add(this.m_PageScaleRadioButton);
            scale_group_box.Controls.Add(this.m_TimeScaleRadioButton);
            scale_group_box.Controls.Add(label_cmh);
            scale_group_box.Controls.Add(this.m_TimeScaleNumericUpDown);
            scale_group_box.Location = new System.Drawing.Point(12, 8);
            scale_group_box.Name = "scale_group_box";
            scale_group_box.Size = new System.Drawing.Size(187, 63);
            scale_group_box.TabIndex = 0;
            scale_group_box.TabStop = false;
            scale_group_box.Text = "Scale";
            // 
            // label_minpage
            // 
            label_minpage.AutoSize = true;
            label_minpage.Location = new System.Drawing.Point(119, 39);
            label_minpage.Name = "label_minpage";
            label_minpage.Size = new System.Drawing.Size(52, 13);
            label_minpage.TabIndex = 12;
            label_minpage.Text = "min/page";
            // 
            // m_PageScaleNumericUpDown
            // 
            this.m_PageScaleNumericUpDown.Location = new System.Drawing.Point(33, 37);
            this.m_PageScaleNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.m_PageScaleNumericUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.m_PageScaleNumericUpDown.Name = "m_PageScaleNumericUpDown";
            this.m_PageScaleNumericUpDown.Size = new System.Drawing.Size(68, 20);
            this.m_PageScaleNumericUpDown.TabIndex = 4;
            this.m_PageScaleNumericUpDown.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // m_PageScaleRadioButton
            // 
            this.m_PageScaleRadioButton.AutoSize = true;
            this.m_PageScaleRadioButton.Location = new System.Drawing.Point(10, 40);
            this.m_PageScaleRadioButton.Name = "m_PageScaleRadioButton";
            this.m_PageScaleRadioButton.Size = new System.Drawing.Size(14, 13);
            this.m_PageScaleRadioButton.TabIndex = 3;
            this.m_PageScaleRadioButton.TabStop = true;
            this.m_PageScaleRadioButton.UseVisualStyleBackColor = true;
            this.m_PageScaleRadioButton.CheckedChanged += new System.EventHandler(this.PageScaleButton_CheckedChanged);
            // 
            // m_TimeScaleRadioButton
            // 
            this.m_TimeScaleRadioButton.AutoSize = true;
            this.m_TimeScaleRadioButton.Location = new System.Drawing.Point(10, 17);
            this.m_TimeScaleRadioButton.Name = "m_TimeScaleRadioButton";
            this.m_TimeScaleRadioButton.Size = new System.Drawing.Size(14, 13);
            this.m_TimeScaleRadioButton.TabIndex = 1;
            this.m_TimeScaleRadioButton.TabStop = true;
            this.m_TimeScaleRadioButton.UseVisualStyleBackColor = true;
            this.m_TimeScaleRadioButton.CheckedChanged += new System.EventHandler(this.TimeScaleButton_CheckedChanged);
            // 
            // m_TimeScaleNumericUpDown
            // 
            this.m_TimeScaleNumericUpDown.Location = new System.Drawing.Point(33, 15);
            this.m_TimeScaleNumericUpDown.Maximum = new decimal(new int[] {
            260,
            0,
            0,
            0});
            this.m_TimeScaleNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.m_TimeScaleNumericUpDown.Name = "m_TimeScaleNumericUpDown";
            this.m_TimeScaleNumericUpDown.Size = new System.Drawing.Size(68, 20);
            this.m_TimeScaleNumericUpDown.TabIndex = 2;
            this.m_TimeScaleNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cancel_button
            // 
            cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancel_button.Location = new System.Drawing.Point(194, 260);
            cancel_button.Name = "cancel_button";
            cancel_button.Size = new System.Drawing.Size(75, 23);
            cancel_button.TabIndex = 9;
            cancel_button.Text = "Cancel";
            cancel_button.UseVisualStyleBackColor = true;
            // 
            // select_features_group_box
            // 
            select_features_group_box.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            select_features_group_box.Controls.Add(this.m_FeaturesPanel);
            select_features_group_box.Location = new System.Drawing.Point(12, 77);
            select_features_group_box.Name = "select_features_group_box";
            select_features_group_box.Size = new System.Drawing.Size(351, 168);
            select_features_group_box.TabIndex = 7;
            select_features_group_box.TabStop = false;
            select_features_group_box.Text = "Feature Selection";
            // 
            // m_FeaturesPanel
            // 
            this.m_FeaturesPanel.AutoScroll = true;
            this.m_FeaturesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FeaturesPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.m_FeaturesPanel.Location = new System.Drawing.Point(3, 16);
            this.m_FeaturesPanel.Name = "m_FeaturesPanel";
            this.m_FeaturesPanel.Size = new System.Drawing.Size(345, 149);
            this.m_FeaturesPanel.TabIndex = 7;
            // 
            // m_RelativeTimeCheckBox
            // 
            this.m_RelativeTimeCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RelativeTimeCheckBox.AutoSize = true;
            this.m_RelativeTimeCheckBox.Checked = true;
            this.m_RelativeTimeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_RelativeTimeCheckBox.Location = new System.Drawing.Point(215, 21);
            this.m_RelativeTimeCheckBox.Name = "m_RelativeTimeCheckBox";
            this.m_RelativeTimeCheckBox.Size = new System.Drawing.Size(145, 17);
            this.m_RelativeTimeCheckBox.TabIndex = 5;
            this.m_RelativeTimeCheckBox.Text = "Relative Time Annotation";
            this.m_RelativeTimeCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_PrintMetaDataCheckBox
            // 
            this.m_PrintMetaDataCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PrintMetaDataCheckBox.AutoSize = true;
            this.m_PrintMetaDataCheckBox.Location = new System.Drawing.Point(215, 46);
            this.m_PrintMetaDataCheckBox.Name = "m_PrintMetaDataCheckBox";
            this.m_PrintMetaDataCheckBox.Size = new System.Drawing.Size(141, 17);
            this.m_PrintMetaDataCheckBox.TabIndex = 6;
            this.m_PrintMetaDataCheckBox.Text = "Print Document Abstract";
            this.m_PrintMetaDataCheckBox.UseVisualStyleBackColor = true;
            // 
            // SelectFeatures
            // 
            this.AcceptButton = next_button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = cancel_button;
            this.ClientSize = new System.Drawing.Size(377, 295);
            this.Controls.Add(this.m_PrintMetaDataCheckBox);
            this.Controls.Add(scale_group_box);
            this.Controls.Add(this.m_RelativeTimeCheckBox);
            this.Controls.Add(select_features_group_box);
            this.Controls.Add(next_button);
            this.Controls.Add(cancel_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectFeatures";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Features to Print";
            scale_group_box.ResumeLayout(false);
            scale_group_box.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PageScaleNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_TimeScaleNumericUpDown)).EndInit();
            select_features_group_box.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void TimeScaleButton_CheckedChanged(object sender, EventArgs e)
        {
            // Switching between the two radio buttons in the scale group raises this handler and
            // the page handler, so exactly one numeric box ends up enabled.
            m_TimeScaleNumericUpDown.Enabled = m_TimeScaleRadioButton.Checked;
        }

        private void PageScaleButton_CheckedChanged(object sender, EventArgs e)
        {
            m_PageScaleNumericUpDown.Enabled = m_PageScaleRadioButton.Checked;
        }

        private void FeatureCheckBox_CheckChanged(object sender, EventArgs e)
        {
            // The cast relies on this handler being attached only to feature check boxes in
            // CreateCheckBoxes.
            CheckBox checkedBox = (CheckBox)sender;

            if (checkedBox.Checked)
            {
                m_NumberOfFeaturesChecked++;
            }
            else if (!checkedBox.Checked)
            {
                m_NumberOfFeaturesChecked--;
            }

            // Example: with two boxes checked the count is 2. Checking a third raises it to 3, so
            // the message is shown.
            if (checkedBox.Checked && m_NumberOfFeaturesChecked > 2)
            {
                MessageBoxes.DisplayInfoMessageBox(m_ResourceController.GetStringResource("MaximumFeaturesSelected"));
                // Unchecking re-enters this handler, which decrements the count back to 2.
                checkedBox.Checked = false;
            }
        }

        #endregion

        #region Fields


        private CheckBox m_RelativeTimeCheckBox;
        private RadioButton m_TimeScaleRadioButton;
        private RadioButton m_PageScaleRadioButton;
        private NumericUpDown m_PageScaleNumericUpDown;
        private CheckBox m_PrintMetaDataCheckBox;
        private FlowLayoutPanel m_FeaturesPanel;
        private NumericUpDown m_TimeScaleNumericUpDown;
        private Container components = null;
        private ResourceController m_ResourceController;
        /// <summary>
        /// The number of feature boxes currently checked, kept up to date by
        /// FeatureCheckBox_CheckChanged and recomputed in SetSelectedFeaturesNames.
        /// </summary>
        private int m_NumberOfFeaturesChecked;
        const string SupportedIoGComponentName = "IoHdf5GComponent";
        private readonly List<CheckBox> m_CheckBoxList;

        #endregion
    }
}
