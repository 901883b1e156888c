/*
 * Shows impedance readings for several devices in tabs of ImpedanceControls, with colour legends
 * for passive and active electrodes. The constructor builds one threshold table per electrode
 * type, mapping an upper bound in Ohm to the colour of a band. Every control created by the
 * DeviceConfigurations setter shares that one table. Initialize groups the controls into tabs,
 * resizes the form and refreshes the legends, which also follow tab switches and each control's
 * UsedElectrodeTypesChanged. The measurement is driven by the host through the Start and Stop
 * events. The dialog only tracks whether a run is active, clears old readings before a start and
 * refuses to close while a run is going. The display-mode radio buttons and the acoustic feedback
 * box push their settings to every control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bravofen.Devices
{
    /// <exclude/>
    public class ImpedanceDialog : Form
    {
        /* impedance threshold for electrodes used in a passive setup (in Ohm) */
        private const double ImpedanceGreenPassiveThreshold = 5000.0;
        /// <summary>
        /// Passive bands rise in ascending order: green up to 5000, yellow up to 10000, blue up to
        /// 20000 Ohm.
        /// </summary>
        private const double ImpedanceYellowPassiveThreshold = 10000.0;
        private const double ImpedanceBluePassiveThreshold = 20000.0;
        /// <summary>
        /// Double.MaxValue as the last upper bound means every finite reading above the blue
        /// threshold still falls into a band.
        /// </summary>
        private const double ImpedanceRedPassiveThreshold = Double.MaxValue;

        /* impedance threshold for electrodes used in an active setup (in Ohm) */
        private const double ImpedanceGreenActiveThreshold = 30000.0;
        /// <summary>
        /// Active bands use the same ordering with higher bounds: 30000, 50000 and 100000 Ohm.
        /// </summary>
        private const double ImpedanceYellowActiveThreshold = 50000.0;
        private const double ImpedanceBlueActiveThreshold = 100000.0;
        private const double ImpedanceRedActiveThreshold = Double.MaxValue;

        /// <summary>
        /// Both Allow flags are read by each other's setter to decide whether the channel-number
        /// option stays visible and where the impedance option sits.
        /// </summary>
        private bool _allowDisplayOfChannelDetails;
        private bool _allowDisplayOfImpedanceValues;
        /// <summary>
        /// Stays null until DeviceConfigurations is given a non-null array; the handlers below
        /// check for null before use.
        /// </summary>
        private ImpedanceControl[] _impedanceControls;
        /// <summary>
        /// This one threshold table is handed to every ImpedanceControl created in the
        /// DeviceConfigurations setter.
        /// </summary>
        private IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> _impedanceThresholds; /* in Ohm */
        /// <summary>
        /// Flipped by btnStartStop_Click and read in FormClosing to block closing during a run.
        /// </summary>
        private bool _impedanceMeasurementRunning;


        /// <exclude/>
        public event System.EventHandler StartImpedanceMeasurement;
        /// <exclude/>
        public event System.EventHandler StopImpedanceMeasurement;

        /// <exclude/>
        protected void OnStartImpedanceMeasurement()
        {
            // The event is raised only when a handler is attached, with the dialog as sender.
            if (StartImpedanceMeasurement != null)
            {
                StartImpedanceMeasurement(this, new System.EventArgs());
            }
        }

        /// <exclude/>
        protected void OnStopImpedanceMeasurement()
        {
            // The stop event mirrors the start event: it is raised only when a handler is
            // attached, with the dialog as sender.
            if (StopImpedanceMeasurement != null)
            {
                StopImpedanceMeasurement(this, new System.EventArgs());
            }
        }

        /// <exclude/>
        public DeviceConfiguration[] DeviceConfigurations
        {
            get
            {
                // Builds the result in tab order from each control's DeviceConfiguration.
                DeviceConfiguration[] deviceConfigurations = new DeviceConfiguration[_impedanceControls.Length];
                for (int controlIndex = 0; controlIndex < deviceConfigurations.Length; ++controlIndex)
                {
                    deviceConfigurations[controlIndex] = _impedanceControls[controlIndex].DeviceConfiguration;
                }

                return deviceConfigurations;
            }

            set
            {
                if (value != null)
                {
                    // The new array replaces the old one; the previous controls leave the form
                    // when Initialize clears the tab pages.
                    _impedanceControls = new ImpedanceControl[value.Length];
                    for (int deviceIndex = 0; deviceIndex < value.Length; ++deviceIndex)
                    {
                        if (value[deviceIndex] == null)
                        {
                            // A null entry stops the setter before any tabs are rebuilt.
                            throw new System.ArgumentNullException();
                        }
                        // The constructor fills _impedanceThresholds, so it is already built when
                        // controls are created here.
                        _impedanceControls[deviceIndex] = ImpedanceControl.Create(value[deviceIndex], _impedanceThresholds);
                        // Subscribing here lets the legends update when a control starts or stops
                        // using an electrode type.
                        _impedanceControls[deviceIndex].UsedElectrodeTypesChanged += new System.EventHandler(ImpedanceControl_UsedElectrodeTypesChanged);
                    }
                }
                else
                {
                    // Clearing to null leaves the dialog with no device controls and no tabs.
                    _impedanceControls = null;
                }

                // Rebuilds all tabs, including when the configurations are cleared to null.
                Initialize();
            }
        }

        /// <exclude/>
        public bool AllowDisplayOfChannelDetails
        {
            get
            {
                return _allowDisplayOfChannelDetails;
            }
            set
            {
                _allowDisplayOfChannelDetails = value;

                // The hidden option is unchecked before it is hidden, so no invisible mode stays
                // selected. Checking rbShowChannelNumber raises DisplayMode_CheckedChanged, which
                // applies that mode to the controls.
                if (!value && rbShowChannelDetails.Checked)
                {
                    rbShowChannelNumber.Checked = true;
                }

                rbShowChannelDetails.Enabled = value;
                rbShowChannelDetails.Visible = value;

                // Channel number is shown only while at least one other mode is allowed.
                rbShowChannelNumber.Enabled = value || _allowDisplayOfImpedanceValues;
                rbShowChannelNumber.Visible = value || _allowDisplayOfImpedanceValues;

                // When channel details are hidden, the impedance option moves up into their slot
                // so no gap is left.
                if (!value)
                {
                    rbShowImpedanceValues.Top = rbShowChannelDetails.Location.Y;
                }
                else
                {
                    // Places the impedance option one margin below channel details. Example:
                    // details at Y 49, height 17, with both margins 3, gives 49 + 17 + 3 + 3 = 72,
                    // the designer's position.
                    rbShowImpedanceValues.Top = rbShowChannelDetails.Bottom + rbShowChannelDetails.Margin.Bottom + rbShowImpedanceValues.Margin.Top;
                }
            }
        }

        /// <exclude/>
        public bool AllowDisplayOfImpedanceValues
        {
            get
            {
                return _allowDisplayOfImpedanceValues;
            }
            set
            {
                // Stored first, so the visibility checks below and the other Allow setter see the
                // new value.
                _allowDisplayOfImpedanceValues = value;

                // Same rule as for channel details: a hidden mode falls back to channel number,
                // and that check raises DisplayMode_CheckedChanged.
                if (!value && rbShowImpedanceValues.Checked)
                {
                    rbShowChannelNumber.Checked = true;
                }

                rbShowImpedanceValues.Enabled = value;
                rbShowImpedanceValues.Visible = value;

                // Channel number stays offered only while at least one other display mode is
                // allowed.
                rbShowChannelNumber.Enabled = value || _allowDisplayOfChannelDetails;
                rbShowChannelNumber.Visible = value || _allowDisplayOfChannelDetails;

                // This follows the same layout rule as AllowDisplayOfChannelDetails, based on the
                // stored flag for channel details.
                if (_allowDisplayOfChannelDetails)
                {
                    rbShowImpedanceValues.Top = rbShowChannelDetails.Bottom + rbShowChannelDetails.Margin.Bottom + rbShowImpedanceValues.Margin.Top;
                }
                else
                {
                    rbShowImpedanceValues.Top = rbShowChannelDetails.Location.Y;
                }
            }
        }

        /// <exclude/>
        public ImpedanceControl this[int index]
        {
            get
            {
                // The index runs over controls, not tabs; one tab can hold several controls.
                return _impedanceControls[index];
            }
        }

        /// <exclude/>
        public ImpedanceControl this[string deviceSerialNumber]
        {
            get
            {
                // This is a linear search, and the first control whose serial number matches wins.
                foreach (ImpedanceControl impedanceControl in _impedanceControls)
                {
                    // String.Equals(string) compares ordinally, so the serial number must match
                    // exactly, including case.
                    if (impedanceControl.DeviceConfiguration.SerialNumber.Equals(deviceSerialNumber))
                    {
                        return impedanceControl;
                    }
                }

                // Thrown when no control carries the serial number; SelectTabForDevice passes this
                // on to its caller.
                throw new ArgumentOutOfRangeException("deviceSerialNumber", deviceSerialNumber, "No impedance control is associated with the specified device serial number.");
            }
        }

        /// <exclude/>
        public ImpedanceDialog()
        {
            // InitializeComponent must run first, because the threshold tables below take their
            // colours from the legend picture boxes it creates.
            InitializeComponent();

            _impedanceControls = null;
            _impedanceMeasurementRunning = false;

            // Built once per dialog and never rebuilt; DeviceConfigurations reuses this instance
            // for every control.
            _impedanceThresholds = new Dictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>>();

            SortedDictionary<double, ImpedanceThresholdProperties> passiveImpedanceThresholdProperties = new SortedDictionary<double, ImpedanceThresholdProperties>();
            // The keys are the upper bounds that the legend shows as "<=", kept in ascending order
            // by the SortedDictionary. Add throws on a duplicate key, so no two bands in one table
            // may share a threshold.
            passiveImpedanceThresholdProperties.Add(ImpedanceGreenPassiveThreshold, new ImpedanceThresholdProperties(pbGreenPassive.BackColor, 1760, true));
            // Taking each colour from a legend box keeps a control's colouring identical to the
            // legend's colour.
            passiveImpedanceThresholdProperties.Add(ImpedanceYellowPassiveThreshold, new ImpedanceThresholdProperties(pbYellowPassive.BackColor, 880, true));
            passiveImpedanceThresholdProperties.Add(ImpedanceBluePassiveThreshold, new ImpedanceThresholdProperties(pbBluePassive.BackColor, 440, true));
            // The red entry is the catch-all band for anything above the blue threshold.
            passiveImpedanceThresholdProperties.Add(ImpedanceRedPassiveThreshold, new ImpedanceThresholdProperties(pbRedPassive.BackColor, 0, false));

            SortedDictionary<double, ImpedanceThresholdProperties> activeImpedanceThresholdProperties = new SortedDictionary<double, ImpedanceThresholdProperties>();
            // The active table has the same structure as the passive one, with only the bounds and
            // colours differing.
            activeImpedanceThresholdProperties.Add(ImpedanceGreenActiveThreshold, new ImpedanceThresholdProperties(pbGreenActive.BackColor, 1760, true));
            activeImpedanceThresholdProperties.Add(ImpedanceYellowActiveThreshold, new ImpedanceThresholdProperties(pbYellowActive.BackColor, 880, true));
            activeImpedanceThresholdProperties.Add(ImpedanceBlueActiveThreshold, new ImpedanceThresholdProperties(pbBlueActive.BackColor, 440, true));
            activeImpedanceThresholdProperties.Add(ImpedanceRedActiveThreshold, new ImpedanceThresholdProperties(pbRedActive.BackColor, 0, false));

            // Both electrode types get a table; a control looking up another type would not find
            // one here.
            _impedanceThresholds.Add(ElectrodeTypes.Passive, passiveImpedanceThresholdProperties);
            _impedanceThresholds.Add(ElectrodeTypes.Active, activeImpedanceThresholdProperties);

            // Thresholds are in Ohm and the legend is in kΩ. Example: 5000.0 / 1000.0 is shown as
            // "... <= 5kΩ".
            lblGreenPassive.Text = String.Format("... <= {0}kΩ", ImpedanceGreenPassiveThreshold / 1000.0);
            lblYellowPassive.Text = String.Format("... <= {0}kΩ", ImpedanceYellowPassiveThreshold / 1000.0);
            lblBluePassive.Text = String.Format("... <= {0}kΩ", ImpedanceBluePassiveThreshold / 1000.0);
            // The red band begins where blue ends, so its label reuses the blue threshold with
            // ">". Example: passive shows "... > 20kΩ".
            lblRedPassive.Text = String.Format("... > {0}kΩ", ImpedanceBluePassiveThreshold / 1000.0);

            // The active labels follow the same kΩ formatting. Example: 30000.0 / 1000.0 is shown
            // as "... <= 30kΩ".
            lblGreenActive.Text = String.Format("... <= {0}kΩ", ImpedanceGreenActiveThreshold / 1000.0);
            lblYellowActive.Text = String.Format("... <= {0}kΩ", ImpedanceYellowActiveThreshold / 1000.0);
            lblBlueActive.Text = String.Format("... <= {0}kΩ", ImpedanceBlueActiveThreshold / 1000.0);
            lblRedActive.Text = String.Format("... > {0}kΩ", ImpedanceBlueActiveThreshold / 1000.0);

            // With both flags true, all three display options are visible and enabled, and
            // impedance values sit below channel details.
            AllowDisplayOfChannelDetails = true;
            AllowDisplayOfImpedanceValues = true;

            // With no controls yet, this only clears the tab pages.
            Initialize();
        }

        /// <exclude/>
        public void SelectTabForDevice(string deviceSerialNumber)
        {
            // Calls from another thread are marshalled to the UI thread. Invoke blocks until the
            // selection is done.
            if (InvokeRequired || tabControl.InvokeRequired)
            {
                // Invoke blocks until the call runs on the UI thread, and any exception thrown
                // there comes back to this caller.
                Invoke(new SelectTabForDeviceDelegate(SelectTabForDevice), new object[] { deviceSerialNumber });
                return;
            }

            // find device tab and select it in the tab control of this dialog
            Control control = this[deviceSerialNumber].Parent;
            // A device control sits inside a FlowLayoutPanel, so the walk climbs parents until it
            // reaches the TabPage.
            while (!(control is TabPage))
            {
                control = control.Parent;
            }
            // Changing the selected tab raises SelectedIndexChanged, which refreshes the legends
            // for the newly selected tab.
            tabControl.SelectedTab = (TabPage)control;
        }

        /// <exclude/>
        protected void Initialize()
        {
            // Clearing first lets DeviceConfigurations use this method to replace every earlier
            // tab.
            tabControl.TabPages.Clear();

            if (_impedanceControls != null)
            {
                // Counts down as controls are placed; each pass of the outer loop builds exactly
                // one tab.
                int numberOfControlsToAdd = _impedanceControls.Length;
                // The largest panel and the largest page across all tabs are kept, so the form
                // fits the biggest group.
                Size maxFlowLayoutPanelSize = new Size(0, 0);
                Size maxTabPageSize = new Size(0, 0);

                while (numberOfControlsToAdd > 0)
                {
                    // Controls are consumed in order, so the first one not yet placed sits at
                    // Length minus the remaining count. Example: with 5 controls and 2 left,
                    // startIndex is 3.
                    int startIndex = _impedanceControls.Length - numberOfControlsToAdd;
                    // Tracks the current tab's count, which limits the group to MaxDevicesPerTab
                    // and labels the caption.
                    int numberOfControlsAdded = 0;

                    FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
                    flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
                    // Padding 3 leaves a small border between the page edge and the device
                    // controls.
                    flowLayoutPanel.Padding = new Padding(3);
                    // AutoSize makes the panel's size follow its content, which is what the form
                    // size adjustment below measures.
                    flowLayoutPanel.AutoSize = true;

                    // Controls are grouped into tabs as runs of the same concrete type, and a run
                    // is cut once it holds that control's MaxDevicesPerTab. Example: types A, A,
                    // A, B with MaxDevicesPerTab 2 give tabs "Device 1 - 2", "Device 3" and
                    // "Device 4".
                    for (int controlIndex = startIndex; controlIndex < _impedanceControls.Length && (controlIndex == startIndex || _impedanceControls[controlIndex].GetType().Equals(_impedanceControls[controlIndex - 1].GetType())) && numberOfControlsAdded < _impedanceControls[controlIndex].MaxDevicesPerTab; ++numberOfControlsAdded, ++controlIndex)
                    {
                        // The checkbox handler reaches only controls that already exist, so each
                        // newly placed control takes the current setting here.
                        _impedanceControls[controlIndex].AcousticFeedback = cbAcousticFeedback.Checked;
                        flowLayoutPanel.Controls.Add(_impedanceControls[controlIndex]);
                        --numberOfControlsToAdd;
                    }

                    // A new page is created per group and not reused, so old pages and their
                    // panels are discarded each time.
                    TabPage tabPage = new TabPage();
                    tabPage.AutoScroll = true;
                    // Tab captions number devices from 1. Example: startIndex 2 with 3 controls
                    // added gives "Device 3 - 5".
                    tabPage.Text = String.Format("Device {0}", startIndex + 1);
                    // A single device keeps the short caption, e.g. "Device 4"; larger groups get
                    // a range.
                    if (numberOfControlsAdded > 1)
                    {
                        tabPage.Text = String.Format("{0} - {1}", tabPage.Text, startIndex + numberOfControlsAdded);
                    }
                    tabPage.Controls.Add(flowLayoutPanel);
                    tabControl.TabPages.Add(tabPage);

                    // The page size is read after the page is added to the tab control, which
                    // gives it the control's display size.
                    maxTabPageSize.Width = Math.Max(maxTabPageSize.Width, tabPage.Size.Width);
                    maxTabPageSize.Height = Math.Max(maxTabPageSize.Height, tabPage.Size.Height);

                    maxFlowLayoutPanelSize.Width = Math.Max(maxFlowLayoutPanelSize.Width, flowLayoutPanel.Width);
                    maxFlowLayoutPanelSize.Height = Math.Max(maxFlowLayoutPanelSize.Height, flowLayoutPanel.Height);
                }

                // Grows or shrinks the form by the gap between the largest content panel and the
                // largest tab page, so the biggest group fits. Example: a 600x400 panel in a
                // 544x274 page adds 56x126 to the form.
                Size += maxFlowLayoutPanelSize - maxTabPageSize;

                // Which legends are visible depends on the selected tab, so they are refreshed
                // once the tabs are rebuilt.
                ShowElectrodeTypeLegends();
            }
        }

        /// <summary>
        /// Sets which legends show, based only on the controls on the selected tab.
        /// </summary>
        private void ShowElectrodeTypeLegends()
        {
            // Both legends are hidden first, so a tab without any electrode types shows neither.
            gbLegendPassive.Visible = false;
            gbLegendActive.Visible = false;

            // A selected page with no content leaves both legends hidden.
            if (tabControl.SelectedTab.Controls.Count == 0)
            {
                return;
            }

            // Controls[0] is the FlowLayoutPanel that Initialize placed on the page, and device
            // controls are its children.
            Control tabPageContent = tabControl.SelectedTab.Controls[0];
            // Every control is checked, and only those whose parent is the selected page's panel
            // count.
            foreach (ImpedanceControl impedanceControl in _impedanceControls)
            {
                if (impedanceControl.Parent == tabPageContent)
                {
                    // Each electrode type in use shows its matching legend; types other than
                    // Passive and Active change nothing.
                    foreach (ElectrodeTypes electrodeType in impedanceControl.UsedElectrodeTypes)
                    {
                        switch (electrodeType)
                        {
                            case ElectrodeTypes.Passive:
                                gbLegendPassive.Visible = true;
                                break;
                            case ElectrodeTypes.Active:
                                gbLegendActive.Visible = true;
                                break;
                        }
                    }
                }
            }
        }

        private void ImpedanceDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // btnClose has DialogResult OK, but FormClosing still runs, so cancelling here keeps
            // the dialog open until Stop has been pressed.
            if (_impedanceMeasurementRunning)
            {
                // The message is shown on each attempt to close while running, whether it comes
                // from the Close button or the window frame.
                MessageBox.Show(this, "Please press the 'Stop' button to stop impedance measurement before closing the dialog.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A control's electrode types can change while its tab is shown, so the legends are
        /// recomputed right away.
        /// </summary>
        private void ImpedanceControl_UsedElectrodeTypesChanged(object sender, System.EventArgs e)
        {
            ShowElectrodeTypeLegends();
        }

        /// <summary>
        /// Each tab holds different devices, so the legends are recomputed whenever the selected
        /// tab changes.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowElectrodeTypeLegends();
        }

        private void btnStartStop_Click(object sender, System.EventArgs e)
        {
            if (_impedanceMeasurementRunning)
            {
                // Stopping does not clear readings, so the last values stay visible after a run.
                OnStopImpedanceMeasurement();
                btnStartStop.Text = "Start";
            }
            else
            {
                // Old readings are cleared before the host is told to start, so values from the
                // earlier run are not shown with the new ones.
                if (_impedanceControls != null)
                {
                    foreach (ImpedanceControl impedanceControl in _impedanceControls)
                    {
                        // Reset is applied to every control, including those on tabs that are not
                        // shown.
                        impedanceControl.Reset();
                    }
                }

                OnStartImpedanceMeasurement();
                // The label flips only after the start event returns; a throwing handler leaves
                // "Start" showing.
                btnStartStop.Text = "Stop";
            }

            // The flag flips only after the event handler returns. If a handler throws, the dialog
            // stays in its previous state.
            _impedanceMeasurementRunning = !_impedanceMeasurementRunning;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Close raises FormClosing, which may cancel it while a measurement runs.
            Close();
        }

        private void cbAcousticFeedback_CheckedChanged(object sender, System.EventArgs e)
        {
            // A click before any configurations are set is ignored; Initialize applies the box's
            // state to controls placed later.
            if (_impedanceControls == null)
            {
                return;
            }

            foreach (ImpedanceControl impedanceControl in _impedanceControls)
            {
                impedanceControl.AcousticFeedback = cbAcousticFeedback.Checked;
            }
        }

        private void DisplayMode_CheckedChanged(object sender, System.EventArgs e)
        {
            // CheckedChanged fires both for the button being unchecked and for the one being
            // checked. Only the checked one acts, so the mode is applied once per switch.
            if ((sender as RadioButton).Checked && _impedanceControls != null)
            {
                foreach (ImpedanceControl impedanceControl in _impedanceControls)
                {
                    // Null entries are skipped, so a partly filled array does not throw here.
                    if (impedanceControl != null)
                    {
                        // The radio buttons are checked in a fixed order, and the first checked
                        // one decides the mode for all controls.
                        if (rbShowChannelNumber.Checked)
                        {
                            impedanceControl.DisplayMode = ImpedanceChannelControl.DisplayModes.ChannelNumber;
                        }
                        else if (rbShowChannelDetails.Checked)
                        {
                            impedanceControl.DisplayMode = ImpedanceChannelControl.DisplayModes.ChannelDetails;
                        }
                        else if (rbShowImpedanceValues.Checked)
                        {
                            impedanceControl.DisplayMode = ImpedanceChannelControl.DisplayModes.ImpedanceValue;
                        }
                    }
                }
            }
        }

        #region Windows-Forms-Designer generated code

        /// <summary>
        /// Disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl;
        private Button btnClose;
        private Button btnStartStop;
        private PictureBox pbBlack;
        private Label lblBlack;
        private GroupBox gbLegendActive;
        private PictureBox pbGreenActive;
        private PictureBox pbYellowActive;
        private PictureBox pbRedActive;
        private PictureBox pbBlueActive;
        private Label lblBlueActive;
        private Label lblGreenActive;
        private Label lblRedActive;
        private Label lblYellowActive;
        private Panel pnlDisplayOptions;
        private RadioButton rbShowImpedanceValues;
        private RadioButton rbShowChannelDetails;
        private RadioButton rbShowChannelNumber;
        private CheckBox cbAcousticFeedback;
        private FlowLayoutPanel pnlLegend;
        private GroupBox gbLegendPassive;
        private PictureBox pbGreenPassive;
        private PictureBox pbYellowPassive;
        private PictureBox pbRedPassive;
        private PictureBox pbBluePassive;
        private Label lblBluePassive;
        private Label lblGreenPassive;
        private Label lblRedPassive;
        private Label lblYellowPassive;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer starts with rbShowChannelNumber and cbAcousticFeedback checked. It also
        /// sets the legend colours that the constructor copies into the threshold tables.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImpedanceDialog));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.pbBlack = new System.Windows.Forms.PictureBox();
            this.lblBlack = new System.Windows.Forms.Label();
            this.gbLegendActive = new System.Windows.Forms.GroupBox();
            this.pbGreenActive = new System.Windows.Forms.PictureBox();
            this.pbYellowActive = new System.Windows.Forms.PictureBox();
            this.pbRedActive = new System.Windows.Forms.PictureBox();
            this.pbBlueActive = new System.Windows.Forms.PictureBox();
            this.lblBlueActive = new System.Windows.Forms.Label();
            this.lblGreenActive = new System.Windows.Forms.Label();
            this.lblRedActive = new System.Windows.Forms.Label();
            this.lblYellowActive = new System.Windows.Forms.Label();
            this.pnlDisplayOptions = new System.Windows.Forms.Panel();
            this.rbShowImpedanceValues = new System.Windows.Forms.RadioButton();
            this.rbShowChannelDetails = new System.Windows.Forms.RadioButton();
            this.rbShowChannelNumber = new System.Windows.Forms.RadioButton();
            this.cbAcousticFeedback = new System.Windows.Forms.CheckBox();
            this.pnlLegend = new System.Windows.Forms.FlowLayoutPanel();
            this.gbLegendPassive = new System.Windows.Forms.GroupBox();
            this.pbGreenPassive = new System.Windows.Forms.PictureBox();
            this.pbYellowPassive = new System.Windows.Forms.PictureBox();
            this.pbRedPassive = new System.Windows.Forms.PictureBox();
            this.pbBluePassive = new System.Windows.Forms.PictureBox();
            this.lblBluePassive = new System.Windows.Forms.Label();
            this.lblGreenPassive = new System.Windows.Forms.Label();
            this.lblRedPassive = new System.Windows.Forms.Label();
            this.lblYellowPassive = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlack)).BeginInit();
            this.gbLegendActive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbGreenActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbYellowActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRedActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlueActive)).BeginInit();
            this.pnlDisplayOptions.SuspendLayout();
            this.pnlLegend.SuspendLayout();
            this.gbLegendPassive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbGreenPassive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbYellowPassive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRedPassive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBluePassive)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Margin = new System.Windows.Forms.Padding(6);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(552, 300);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(489, 318);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnStartStop
            // 
            this.btnStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnStartStop.Location = new System.Drawing.Point(12, 318);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(75, 23);
            this.btnStartStop.TabIndex = 1;
            this.btnStartStop.Text = "Start";
            this.btnStartStop.UseVisualStyleBackColor = true;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // pbBlack
            // 
            this.pbBlack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbBlack.BackColor = System.Drawing.Color.Black;
            this.pbBlack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbBlack.Location = new System.Drawing.Point(579, 186);
            this.pbBlack.Name = "pbBlack";
            this.pbBlack.Size = new System.Drawing.Size(25, 25);
            this.pbBlack.TabIndex = 11;
            this.pbBlack.TabStop = false;
            // 
            // lblBlack
            // 
            this.lblBlack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBlack.AutoSize = true;
            this.lblBlack.Location = new System.Drawing.Point(610, 186);
            this.lblBlack.Name = "lblBlack";
            this.lblBlack.Size = new System.Drawing.Size(100, 26);
            this.lblBlack.TabIndex = 12;
            this.lblBlack.Text = "Unable to measure\r\nchannel impedance";
            // 
            // gbLegendActive
            // 
            this.gbLegendActive.Controls.Add(this.pbGreenActive);
            this.gbLegendActive.Controls.Add(this.pbYellowActive);
            this.gbLegendActive.Controls.Add(this.pbRedActive);
            this.gbLegendActive.Controls.Add(this.pbBlueActive);
            this.gbLegendActive.Controls.Add(this.lblBlueActive);
            this.gbLegendActive.Controls.Add(this.lblGreenActive);
            this.gbLegendActive.Controls.Add(this.lblRedActive);
            this.gbLegendActive.Controls.Add(this.lblYellowActive);
            this.gbLegendActive.Location = new System.Drawing.Point(130, 3);
            this.gbLegendActive.Name = "gbLegendActive";
            this.gbLegendActive.Size = new System.Drawing.Size(121, 144);
            this.gbLegendActive.TabIndex = 14;
            this.gbLegendActive.TabStop = false;
            this.gbLegendActive.Text = "Active Electrodes";
            // 
            // pbGreenActive
            // 
            this.pbGreenActive.BackColor = System.Drawing.Color.Lime;
            this.pbGreenActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbGreenActive.Location = new System.Drawing.Point(6, 19);
            this.pbGreenActive.Name = "pbGreenActive";
            this.pbGreenActive.Size = new System.Drawing.Size(25, 25);
            this.pbGreenActive.TabIndex = 10;
            this.pbGreenActive.TabStop = false;
            // 
            // pbYellowActive
            // 
            this.pbYellowActive.BackColor = System.Drawing.Color.Yellow;
            this.pbYellowActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbYellowActive.Location = new System.Drawing.Point(6, 50);
            this.pbYellowActive.Name = "pbYellowActive";
            this.pbYellowActive.Size = new System.Drawing.Size(25, 25);
            this.pbYellowActive.TabIndex = 11;
            this.pbYellowActive.TabStop = false;
            // 
            // pbRedActive
            // 
            this.pbRedActive.BackColor = System.Drawing.Color.Red;
            this.pbRedActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbRedActive.Location = new System.Drawing.Point(6, 112);
            this.pbRedActive.Name = "pbRedActive";
            this.pbRedActive.Size = new System.Drawing.Size(25, 25);
            this.pbRedActive.TabIndex = 12;
            this.pbRedActive.TabStop = false;
            // 
            // pbBlueActive
            // 
            this.pbBlueActive.BackColor = System.Drawing.Color.Blue;
            this.pbBlueActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbBlueActive.Location = new System.Drawing.Point(6, 81);
            this.pbBlueActive.Name = "pbBlueActive";
            this.pbBlueActive.Size = new System.Drawing.Size(25, 25);
            this.pbBlueActive.TabIndex = 13;
            this.pbBlueActive.TabStop = false;
            // 
            // lblBlueActive
            // 
            this.lblBlueActive.AutoSize = true;
            this.lblBlueActive.Location = new System.Drawing.Point(37, 87);
            this.lblBlueActive.Name = "lblBlueActive";
            this.lblBlueActive.Size = new System.Drawing.Size(68, 13);
            this.lblBlueActive.TabIndex = 16;
            this.lblBlueActive.Text = "lblBlueActive";
            // 
            // lblGreenActive
            // 
            this.lblGreenActive.AutoSize = true;
            this.lblGreenActive.Location = new System.Drawing.Point(37, 25);
            this.lblGreenActive.Name = "lblGreenActive";
            this.lblGreenActive.Size = new System.Drawing.Size(76, 13);
            this.lblGreenActive.TabIndex = 14;
            this.lblGreenActive.Text = "lblGreenActive";
            // 
            // lblRedActive
            // 
            this.lblRedActive.AutoSize = true;
            this.lblRedActive.Location = new System.Drawing.Point(37, 118);
            this.lblRedActive.Name = "lblRedActive";
            this.lblRedActive.Size = new System.Drawing.Size(67, 13);
            this.lblRedActive.TabIndex = 17;
            this.lblRedActive.Text = "lblRedActive";
            // 
            // lblYellowActive
            // 
            this.lblYellowActive.AutoSize = true;
            this.lblYellowActive.Location = new System.Drawing.Point(37, 56);
            this.lblYellowActive.Name = "lblYellowActive";
            this.lblYellowActive.Size = new System.Drawing.Size(78, 13);
            this.lblYellowActive.TabIndex = 15;
            this.lblYellowActive.Text = "lblYellowActive";
            // 
            // pnlDisplayOptions
            // 
            this.pnlDisplayOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDisplayOptions.Controls.Add(this.rbShowImpedanceValues);
            this.pnlDisplayOptions.Controls.Add(this.rbShowChannelDetails);
            this.pnlDisplayOptions.Controls.Add(this.rbShowChannelNumber);
            this.pnlDisplayOptions.Controls.Add(this.cbAcousticFeedback);
            this.pnlDisplayOptions.Location = new System.Drawing.Point(579, 220);
            this.pnlDisplayOptions.Name = "pnlDisplayOptions";
            this.pnlDisplayOptions.Size = new System.Drawing.Size(236, 92);
            this.pnlDisplayOptions.TabIndex = 22;
            // 
            // rbShowImpedanceValues
            // 
            this.rbShowImpedanceValues.AutoSize = true;
            this.rbShowImpedanceValues.Location = new System.Drawing.Point(0, 72);
            this.rbShowImpedanceValues.Name = "rbShowImpedanceValues";
            this.rbShowImpedanceValues.Size = new System.Drawing.Size(169, 17);
            this.rbShowImpedanceValues.TabIndex = 22;
            this.rbShowImpedanceValues.Text = "Show impedance values in kΩ";
            this.rbShowImpedanceValues.UseVisualStyleBackColor = true;
            this.rbShowImpedanceValues.CheckedChanged += new System.EventHandler(this.DisplayMode_CheckedChanged);
            // 
            // rbShowChannelDetails
            // 
            this.rbShowChannelDetails.AutoSize = true;
            this.rbShowChannelDetails.Location = new System.Drawing.Point(0, 49);
            this.rbShowChannelDetails.Name = "rbShowChannelDetails";
            this.rbShowChannelDetails.Size = new System.Drawing.Size(127, 17);
            this.rbShowChannelDetails.TabIndex = 21;
            this.rbShowChannelDetails.Text = "Show channel names";
            this.rbShowChannelDetails.UseVisualStyleBackColor = true;
            this.rbShowChannelDetails.CheckedChanged += new System.EventHandler(this.DisplayMode_CheckedChanged);
            // 
            // rbShowChannelNumber
            // 
            this.rbShowChannelNumber.AutoSize = true;
            this.rbShowChannelNumber.Checked = true;
            this.rbShowChannelNumber.Location = new System.Drawing.Point(0, 26);
            this.rbShowChannelNumber.Name = "rbShowChannelNumber";
            this.rbShowChannelNumber.Size = new System.Drawing.Size(131, 17);
            this.rbShowChannelNumber.TabIndex = 20;
            this.rbShowChannelNumber.TabStop = true;
            this.rbShowChannelNumber.Text = "Show channel number";
            this.rbShowChannelNumber.UseVisualStyleBackColor = true;
            this.rbShowChannelNumber.CheckedChanged += new System.EventHandler(this.DisplayMode_CheckedChanged);
            // 
            // cbAcousticFeedback
            // 
            this.cbAcousticFeedback.Checked = true;
            this.cbAcousticFeedback.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAcousticFeedback.Location = new System.Drawing.Point(0, 3);
            this.cbAcousticFeedback.Name = "cbAcousticFeedback";
            this.cbAcousticFeedback.Size = new System.Drawing.Size(115, 17);
            this.cbAcousticFeedback.TabIndex = 19;
            this.cbAcousticFeedback.Text = "Acoustic feedback";
            this.cbAcousticFeedback.UseVisualStyleBackColor = true;
            this.cbAcousticFeedback.CheckedChanged += new System.EventHandler(this.cbAcousticFeedback_CheckedChanged);
            // 
            // pnlLegend
            // 
            this.pnlLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLegend.Controls.Add(this.gbLegendPassive);
            this.pnlLegend.Controls.Add(this.gbLegendActive);
            this.pnlLegend.Location = new System.Drawing.Point(570, 23);
            this.pnlLegend.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLegend.Name = "pnlLegend";
            this.pnlLegend.Size = new System.Drawing.Size(254, 150);
            this.pnlLegend.TabIndex = 25;
            // 
            // gbLegendPassive
            // 
            this.gbLegendPassive.Controls.Add(this.pbGreenPassive);
            this.gbLegendPassive.Controls.Add(this.pbYellowPassive);
            this.gbLegendPassive.Controls.Add(this.pbRedPassive);
            this.gbLegendPassive.Controls.Add(this.pbBluePassive);
            this.gbLegendPassive.Controls.Add(this.lblBluePassive);
            this.gbLegendPassive.Controls.Add(this.lblGreenPassive);
            this.gbLegendPassive.Controls.Add(this.lblRedPassive);
            this.gbLegendPassive.Controls.Add(this.lblYellowPassive);
            this.gbLegendPassive.Location = new System.Drawing.Point(3, 3);
            this.gbLegendPassive.Name = "gbLegendPassive";
            this.gbLegendPassive.Size = new System.Drawing.Size(121, 144);
            this.gbLegendPassive.TabIndex = 26;
            this.gbLegendPassive.TabStop = false;
            this.gbLegendPassive.Text = "Passive Electrodes";
            // 
            // pbGreenPassive
            // 
            this.pbGreenPassive.BackColor = System.Drawing.Color.SpringGreen;
            this.pbGreenPassive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbGreenPassive.Location = new System.Drawing.Point(6, 19);
            this.pbGreenPassive.Name = "pbGreenPassive";
            this.pbGreenPassive.Size = new System.Drawing.Size(25, 25);
            this.pbGreenPassive.TabIndex = 2;
            this.pbGreenPassive.TabStop = false;
            // 
            // pbYellowPassive
            // 
            this.pbYellowPassive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.pbYellowPassive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbYellowPassive.Location = new System.Drawing.Point(6, 50);
            this.pbYellowPassive.Name = "pbYellowPassive";
            this.pbYellowPassive.Size = new System.Drawing.Size(25, 25);
            this.pbYellowPassive.TabIndex = 3;
            this.pbYellowPassive.TabStop = false;
            // 
            // pbRedPassive
            // 
            this.pbRedPassive.BackColor = System.Drawing.Color.Tomato;
            this.pbRedPassive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbRedPassive.Location = new System.Drawing.Point(6, 112);
            this.pbRedPassive.Name = "pbRedPassive";
            this.pbRedPassive.Size = new System.Drawing.Size(25, 25);
            this.pbRedPassive.TabIndex = 4;
            this.pbRedPassive.TabStop = false;
            // 
            // pbBluePassive
            // 
            this.pbBluePassive.BackColor = System.Drawing.Color.CornflowerBlue;
            this.pbBluePassive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbBluePassive.Location = new System.Drawing.Point(6, 81);
            this.pbBluePassive.Name = "pbBluePassive";
            this.pbBluePassive.Size = new System.Drawing.Size(25, 25);
            this.pbBluePassive.TabIndex = 5;
            this.pbBluePassive.TabStop = false;
            // 
            // lblBluePassive
            // 
            this.lblBluePassive.AutoSize = true;
            this.lblBluePassive.Location = new System.Drawing.Point(37, 87);
            this.lblBluePassive.Name = "lblBluePassive";
            this.lblBluePassive.Size = new System.Drawing.Size(75, 13);
            this.lblBluePassive.TabIndex = 9;
            this.lblBluePassive.Text = "lblBluePassive";
            // 
            // lblGreenPassive
            // 
            this.lblGreenPassive.AutoSize = true;
            this.lblGreenPassive.Location = new System.Drawing.Point(37, 25);
            this.lblGreenPassive.Name = "lblGreenPassive";
            this.lblGreenPassive.Size = new System.Drawing.Size(83, 13);
            this.lblGreenPassive.TabIndex = 6;
            this.lblGreenPassive.Text = "lblGreenPassive";
            // 
            // lblRedPassive
            // 
            this.lblRedPassive.AutoSize = true;
            this.lblRedPassive.Location = new System.Drawing.Point(37, 118);
            this.lblRedPassive.Name = "lblRedPassive";
            this.lblRedPassive.Size = new System.Drawing.Size(74, 13);
            this.lblRedPassive.TabIndex = 8;
            this.lblRedPassive.Text = "lblRedPassive";
            // 
            // lblYellowPassive
            // 
            this.lblYellowPassive.AutoSize = true;
            this.lblYellowPassive.Location = new System.Drawing.Point(37, 56);
            this.lblYellowPassive.Name = "lblYellowPassive";
            this.lblYellowPassive.Size = new System.Drawing.Size(85, 13);
            this.lblYellowPassive.TabIndex = 7;
            this.lblYellowPassive.Text = "lblYellowPassive";
            // 
            // ImpedanceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(833, 353);
            this.Controls.Add(this.pnlLegend);
            this.Controls.Add(this.pnlDisplayOptions);
            this.Controls.Add(this.lblBlack);
            this.Controls.Add(this.pbBlack);
            this.Controls.Add(this.btnStartStop);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(450, 391);
            this.Name = "ImpedanceDialog";
            this.Text = "Impedance Measurement";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImpedanceDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pbBlack)).EndInit();
            this.gbLegendActive.ResumeLayout(false);
            this.gbLegendActive.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbGreenActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbYellowActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRedActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlueActive)).EndInit();
            this.pnlDisplayOptions.ResumeLayout(false);
            this.pnlDisplayOptions.PerformLayout();
            this.pnlLegend.ResumeLayout(false);
            this.gbLegendPassive.ResumeLayout(false);
            this.gbLegendPassive.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbGreenPassive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbYellowPassive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRedPassive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBluePassive)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Used by SelectTabForDevice to re-enter itself on the UI thread.
        /// </summary>
        private delegate void SelectTabForDeviceDelegate(string deviceSerialNumber);
    }
}
