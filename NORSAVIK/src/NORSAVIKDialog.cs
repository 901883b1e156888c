/*
 * Edits the settings of a NORSAVIK feature in a dialog. Load copies percentile, epoch, frequency
 * band, the classification flag and time on screen from the feature's configuration into the
 * controls. Apply writes them back, reconfigures the feature and restarts its calculation, and OK
 * runs Apply and then hides the form. The pattern button opens a second dialog built from eleven
 * parallel CL_ lists plus the viewer pane's colour map, and on OK it rebuilds both. Validating
 * handlers keep the band at least 4 Hz wide, and each visibility change enables editing only for
 * administrators.
 */
using System;
using System.Collections.Generic;
using FendaRel;
using System.Windows.Forms;

namespace NORSAVIK
{
    public partial class NORSAVIKDialog : GComponentForm
    {
        /// <summary>
        /// The feature whose configuration every handler reads and writes; it is set once in the
        /// constructor and dereferenced without checks, so it must not be null.
        /// </summary>
        protected NORSAVIK m_Component;

        #region Constructor and destructor
		public NORSAVIKDialog(NORSAVIK feature)
		{
			try
			{
				InitializeComponent();
				InitializeEvents();
                m_Component = feature;
			}
			catch 
			{
				// If building the controls or wiring the events fails, the partly built form is
				// disposed before the exception is rethrown, so the caller never receives a
				// half-initialised instance.
				base.Dispose(true);
				throw;
			}
    }
        #endregion Constructor and destructor

        #region Implementation - Event handler - Windows
        public override void PreShow()
        {
        }
        private void NORSAVIKDialog_Load(object sender, System.EventArgs e)
        {
            // Each stored value must lie within its control's Minimum and Maximum from
            // InitializeComponent, because assigning an out-of-range Value to a NumericUpDown
            // throws. ClassifyCFMPattern is stored as an int, so any nonzero value reads as
            // checked.
            GFeatureConfig config = m_Component.GetConfiguration();

            decimal value = config.IntProperty("Percentile");
            num_Percentice.Value = value;

            decimal epoch = Convert.ToDecimal(config.FloatProperty("EpochDuration"));
            num_Epoch.Value = epoch;

            decimal fu = Convert.ToDecimal(config.FloatProperty("LowestFrequency"));
            num_fu.Value = fu;

            decimal fo = Convert.ToDecimal(config.FloatProperty("HighestFrequency"));
            num_fo.Value = fo;

            Boolean classify = Convert.ToBoolean(config.IntProperty("ClassifyCFMPattern"));
            cb_Classify.Checked = classify;
            // The button state is set here as well as in CheckedChanged, because that event is not
            // raised when the loaded value equals the checkbox's current state.
            if (classify)//is Pattern definition dialog enabled or not.
                b_Pattern.Enabled = true;
            else
                b_Pattern.Enabled = false;

            decimal pTimeOnScreen = Convert.ToDecimal(config.DoubleProperty("TimeOnScreen"));
            numTimeOnScreen.Value = pTimeOnScreen;
        }
        private void b_OK_Click(object sender, System.EventArgs e)
        {
            // Reuses Apply so that OK and Apply store identical values; Hide then keeps the form
            // instance and its m_Component rather than disposing them.
            b_Apply_Click(sender, e);
            Hide();
        }
        private void b_Cancel_Click(object sender, System.EventArgs e)
        {
            // Hides without writing anything, so the configuration keeps its last applied values
            // even though the controls still show the edits.
            Hide();
        }
        private void NORSAVIKDialog_Activated(object sender, System.EventArgs e)
        {

        }

        private void b_Pattern_Click(object sender, System.EventArgs e)
        {
            CFMPatternDefinitionDlg CFMdlg = new CFMPatternDefinitionDlg();
            GFeatureConfig config = m_Component.GetConfiguration();
            ListViewItem item;
            List<string> PatternName;
            List<int> Visible;
            List<pair<int, FendaRel.GColor>> colormap;
            pair<int, FendaRel.GColor> pair;
            CFMPatternDefinitionDlg.LimitType limit_type;
            List<int> ColormapIndex;
            List<string> upperLevelToOperator;
            List<float> upperLevelTo;
            List<string> upperLevelFromOperator;
            List<float> upperLevelFrom;
            List<string> lowerLevelToOperator;
            List<float> lowerLevelTo;
            List<string> lowerLevelFromOperator;
            List<float> lowerLevelFrom;

            // Pattern colours live in the viewer pane's colour map, keyed by the numbers held in
            // CL_ColormapIndex, not in the feature configuration; both are updated on OK.
            GViewerPaneConfig paneConfig = m_Component.GetViewerPane().GetConfiguration();
            colormap = paneConfig.GetColorMap();

            // The eleven CL_ lists are parallel: entry i of each describes pattern i, so every
            // list must hold at least as many entries as PatternName.
            PatternName = config.StringListProperty("CL_PatternName");
            lowerLevelFrom = config.FloatListProperty("CL_LowerLevelFrom");
            lowerLevelFromOperator = config.StringListProperty("CL_LowerLevelFromOperator");
            lowerLevelTo = config.FloatListProperty("CL_LowerLevelTo");
            lowerLevelToOperator = config.StringListProperty("CL_LowerLevelToOperator");
            upperLevelFrom = config.FloatListProperty("CL_UpperLevelFrom");
            upperLevelFromOperator = config.StringListProperty("CL_UpperLevelFromOperator");
            upperLevelTo = config.FloatListProperty("CL_UpperLevelTo");
            upperLevelToOperator = config.StringListProperty("CL_UpperLevelToOperator");
            ColormapIndex = config.IntListProperty("CL_ColormapIndex");
            Visible = config.IntListProperty("CL_Visible");

            int i = 0;
            if (PatternName.Count > 0)
            {
                do
                {
                    item = new ListViewItem();
                    item.Name = PatternName[i];
                    item.Text = PatternName[i];
                    // Each bound cell is the operator string directly followed by the limit, so
                    // "<" with 10 gives "<10"; ConvertToOperatorAndNumber splits this text back
                    // apart when saving.
                    item.SubItems.Add(lowerLevelFromOperator[i] + Convert.ToString(lowerLevelFrom[i]));
                    item.SubItems.Add(lowerLevelToOperator[i] + Convert.ToString(lowerLevelTo[i]));
                    item.SubItems.Add(upperLevelFromOperator[i] + Convert.ToString(upperLevelFrom[i]));
                    item.SubItems.Add(upperLevelToOperator[i] + Convert.ToString(upperLevelTo[i]));
                    // Column 5 gets no text and carries only the pattern colour as its background;
                    // column 6 holds TRUE or FALSE for visibility.
                    item.SubItems.Add("");
                    String str_vis;
                    if (Visible[i] == 1)
                        str_vis = "TRUE";
                    else
                        str_vis = "FALSE";
                    item.SubItems.Add(str_vis);

                    // Without this, WinForms paints every subitem in the item's own style, and the
                    // colour set on column 5 would not show.
                    item.UseItemStyleForSubItems = false;
                    // Scans the whole map, so if several entries share the index, the last match
                    // sets the colour; with no match, the cell keeps its default background.
                    foreach (var colorPair in colormap)
                    {
                        if (colorPair.first == ColormapIndex[i])
                        {
                            System.Drawing.Color b = colorPair.second.toSystemColor();
                            item.SubItems[5].BackColor = b;
                        }
                    }
                    CFMdlg.listView_Pattern.Items.Add(item);
                    i++;
                } while (i < PatternName.Count);
            }

            bool edit = false;
            // Only administrators can edit patterns. Everyone else sees them read-only.
            edit = (m_Component.UserRole == UserRoles.Administrator ? true : false);
            CFMdlg.EnableControls(edit);

            if (CFMdlg.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result reaches this point. The lists are emptied and refilled from
                // the list view rows, so added, removed or reordered patterns replace the old set
                // entirely.
                PatternName.Clear();
                lowerLevelFrom.Clear();
                lowerLevelFromOperator.Clear();
                lowerLevelTo.Clear();
                lowerLevelToOperator.Clear();
                upperLevelFrom.Clear();
                upperLevelFromOperator.Clear();
                upperLevelTo.Clear();
                upperLevelToOperator.Clear();
                ColormapIndex.Clear();
                Visible.Clear();

                List<pair<int, FendaRel.GColor>> user_patterns = new List<pair<int, FendaRel.GColor>>();
                foreach (var p in colormap)
                {
                    // Keys from 100 upward belong to patterns, and lower keys are kept. Matches
                    // are collected first and removed in a second loop, because removing from a
                    // list while a foreach enumerates it throws.
                    if (p.first >= 100)
                        user_patterns.Add(p);
                }

                foreach (var p in user_patterns)
                {
                    colormap.Remove(p);
                }

                i = 0;
                foreach (ListViewItem lv in CFMdlg.listView_Pattern.Items)
                {
                    PatternName.Add(lv.SubItems[0].Text);

                    String subitem;
                    subitem = lv.SubItems[1].Text;
                    limit_type = CFMdlg.ConvertToOperatorAndNumber(subitem);
                    lowerLevelFrom.Add(limit_type.limit);
                    lowerLevelFromOperator.Add(limit_type.strOperator);

                    subitem = lv.SubItems[2].Text;
                    limit_type = CFMdlg.ConvertToOperatorAndNumber(subitem);
                    lowerLevelTo.Add(limit_type.limit);
                    lowerLevelToOperator.Add(limit_type.strOperator);

                    subitem = lv.SubItems[3].Text;
                    limit_type = CFMdlg.ConvertToOperatorAndNumber(subitem);
                    upperLevelFrom.Add(limit_type.limit);
                    upperLevelFromOperator.Add(limit_type.strOperator);

                    subitem = lv.SubItems[4].Text;
                    limit_type = CFMdlg.ConvertToOperatorAndNumber(subitem);
                    upperLevelTo.Add(limit_type.limit);
                    upperLevelToOperator.Add(limit_type.strOperator);

                    pair = new pair<int, FendaRel.GColor>();
                    var color = new FendaRel.GColor();
                    System.Drawing.Color a = lv.SubItems[5].BackColor;
                    color.FromSystemColor(a);

                    // Patterns are renumbered by row position, so the first row gets key 100 and
                    // the third gets 102. ColormapIndex stores the same key to link each pattern
                    // to its colour.
                    pair.first = i + 100;
                    pair.second = color;
                    colormap.Add(pair);
                    ColormapIndex.Add(pair.first);

                    if (lv.SubItems[6].Text == "TRUE")
                        Visible.Add(1);
                    else
                        Visible.Add(0);

                    i++;
                }
                paneConfig.SetColorMap(colormap);
                m_Component.GetViewerPane().Config(paneConfig);

                // Writes the lists back under the same property names used for reading; unlike
                // b_Apply_Click, this path calls neither Configure nor InitializeCalculation.
                config.StringListProperty("CL_PatternName", PatternName);
                config.FloatListProperty("CL_LowerLevelFrom", lowerLevelFrom);
                config.StringListProperty("CL_LowerLevelFromOperator", lowerLevelFromOperator);
                config.FloatListProperty("CL_LowerLevelTo", lowerLevelTo);
                config.StringListProperty("CL_LowerLevelToOperator", lowerLevelToOperator);
                config.FloatListProperty("CL_UpperLevelFrom", upperLevelFrom);
                config.StringListProperty("CL_UpperLevelFromOperator", upperLevelFromOperator);
                config.FloatListProperty("CL_UpperLevelTo", upperLevelTo);
                config.StringListProperty("CL_UpperLevelToOperator", upperLevelToOperator);
                config.IntListProperty("CL_ColormapIndex", ColormapIndex);
                config.IntListProperty("CL_Visible", Visible);
            }
        }       
        private void b_Apply_Click(object sender, System.EventArgs e)
        {
            
            GFeatureConfig config = m_Component.GetConfiguration();
            decimal pValue = num_Percentice.Value;
            config.IntProperty("Percentile", Convert.ToInt32(pValue));

            decimal pEpoch = num_Epoch.Value;
            config.FloatProperty("EpochDuration", Convert.ToSingle(pEpoch));

            decimal pfu = num_fu.Value;
            config.FloatProperty("LowestFrequency", Convert.ToSingle(pfu));

            decimal pfo = num_fo.Value;
            config.FloatProperty("HighestFrequency", Convert.ToSingle(pfo));

            // The checkbox is stored as 1 or 0, the form that Load turns back into a bool.
            config.IntProperty("ClassifyCFMPattern", Convert.ToInt32(cb_Classify.Checked));

            decimal pTimeOnScreen = numTimeOnScreen.Value;
            config.DoubleProperty("TimeOnScreen", Convert.ToDouble(pTimeOnScreen));
            
            // Configure runs before InitializeCalculation so that the calculation starts from the
            // values just written.
            m_Component.Configure(config);
            m_Component.InitializeCalculation();
        }
        private void num_fu_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int const_min_dist = 4;//minimum allowed distance between fu and fo
            int zero = 0;
            decimal fu = num_fu.Value;
            decimal fo = num_fo.Value;
            decimal dist = fo - fu;

            // With fo 12 and fu 10 the gap is 2, so fu drops to 8. With fo 2 and fu 1, fo minus 4
            // is below zero, so fu is set to 0 and fo is raised to 4. A gap of exactly 4 passes
            // unchanged.
            if (dist < (decimal)const_min_dist)
            {
                MessageBox.Show("Distance between Highest frequency and Lowest frequency must be greater than " + const_min_dist + " Hz.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (num_fo.Value - (decimal)const_min_dist < (decimal)zero)
                {
                    num_fu.Value = (decimal)zero;
                    num_fo.Value = num_fu.Value + (decimal)const_min_dist;
                }
                else
                    num_fu.Value = num_fo.Value - (decimal)const_min_dist;
            }
        }
        private void num_fo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int const_min_dist = 4;//minimum allowed distance between fu and fo default value is 4 
            decimal fu = num_fu.Value;
            decimal fo = num_fo.Value;
            decimal dist = fo - fu;

            // Here the upper bound moves instead, so fu 10 and fo 12 give fo 14. e.Cancel stays
            // false, so focus leaves the control once the value is corrected.
            if (dist < (decimal)const_min_dist)
            {
                MessageBox.Show("Distance between Highest frequency and Lowest frequency must be greater than " + const_min_dist + " Hz.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                num_fo.Value = num_fu.Value + (decimal)const_min_dist;
            }
        }

        private void cb_Classify_CheckedChanged(object sender, System.EventArgs e)
        {
            if (cb_Classify.Checked == true)
                b_Pattern.Enabled = true;
            else
                b_Pattern.Enabled = false;
        }

        private void NORSAVIKDialog_VisibleChanged(object sender, System.EventArgs e)
        {
            // Editing rights are checked every time the form is shown or hidden, so only
            // administrators can change or apply settings. The pattern button is left out here
            // because the pattern dialog applies the role itself.
            bool edit = false;
            edit = (m_Component.UserRole == UserRoles.Administrator ? true : false);
            // b_Cancel and b_Pattern are left as they are, so a non-administrator can still close
            // the form and, while classification is checked, open the pattern list.
            b_OK.Enabled = edit;
            b_Apply.Enabled = edit;
            cb_Classify.Enabled = edit;
            num_fu.Enabled = edit;
            num_fo.Enabled = edit;
            num_Percentice.Enabled = edit;
            num_Epoch.Enabled = edit;
            numTimeOnScreen.Enabled = edit;
        }
		#endregion Implementation - Event handler - Windows
    }
}
