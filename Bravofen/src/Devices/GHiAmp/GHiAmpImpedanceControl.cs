namespace Bravofen.Devices.GHiAmp
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Impedance view for one device. A single electrode type selector applies to all channels, and
    /// a grid of channel groups is built from the configuration. Most public members re-run
    /// themselves on the UI thread through Invoke when called from another thread.
    /// </summary>
    public class GHiAmpImpedanceControl : ImpedanceControl
    {
        // Constants

        #region Constants

        /// <summary>
        /// The name of the control for each <see cref="ImpedanceGroupControl"/>.
        /// </summary>
        private const string ImpedanceGroupControlNameFormat = "impedanceGroup{0}";

        /// <summary>
        /// The maximum valid impedance value in [Ohm].
        /// </summary>
        private const double MaxValidImpedance = 500000;

        /// <summary>
        /// The minimum valid impedance value in [Ohm].
        /// </summary>
        private const double MinValidImpedance = 5000;

        #endregion

        // Fields

        #region Fields

        private GHiAmpDeviceConfiguration _deviceConfiguration;
        private ImpedanceChannelControl.DisplayModes _displayMode;
        private Padding _groupPadding;
        private Padding _groupMargin;

        #endregion

        // Properties

        #region Properties

        /// <summary>
        /// Always one because the GHiAmpImpedanceControl matches one device.
        /// </summary>
        public override uint MaxDevicesPerTab
        {
            get
            {
                return 1;
            }
            set
            {
                // This control always shows exactly one device.
                throw new InvalidOperationException("Cannot change the maximum number of devices per page.");
            }
        }

        /// <summary>
        /// An array with one electrode type - the one selected to be used for all channels.
        /// </summary>
        public override ElectrodeTypes[] UsedElectrodeTypes
        {
            get
            {
                // This depends on the "AllChannels" selector, so it needs an initialized
                // configuration.
                return new ElectrodeTypes[] { GetElectrodeType(1) };
            }
        }

        /// <summary>
        /// The device configuration the impedance control is initialized with.
        /// </summary>
        public override DeviceConfiguration DeviceConfiguration
        {
            get
            {
                return _deviceConfiguration;
            }
            set
            {
                // Assigning a configuration rebuilds all group and electrode type controls.
                Initialize(value);
            }
        }

        /// <summary>
        /// Thresholds that specify at which levels the impedance will be displayed in different colors.
        /// </summary>
        public override IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> ImpedanceThresholds { get; set; }

        /// <summary>
        /// True to enable acoustic feedback, otherwise false.
        /// </summary>
        /// <remarks>
        /// See the notes on <see cref="SetImpedance"/>.
        /// </remarks>
        public override bool AcousticFeedback { get; set; }

        /// <summary>
        /// The color to highlight the border of a channel with.
        /// </summary>
        public override Color HighlightingColor { get; set; }

        /// <summary>
        /// Get or set the display mode of all channels.
        /// </summary>
        public override ImpedanceChannelControl.DisplayModes DisplayMode
        {
            get
            {
                return _displayMode;
            }
            set
            {
                foreach (KeyValuePair<ushort, GHiAmpAnalogChannelConfiguration> kvp in ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration)
                {
                    if (kvp.Value.Available)
                    {
                        // Only available channels are touched, since the indexer throws for the
                        // others. This needs a configuration, because the cast result is
                        // dereferenced without a null check.
                        this[kvp.Key].DisplayMode = value;
                    }
                }

                _displayMode = value;
            }
        }

        public Padding GroupPadding
        {
            get
            {
                return _groupPadding;
            }
            set
            {
                _groupPadding = value;

                if (pnlGroups.InvokeRequired)
                {
                    // Off the UI thread, the setter runs again on the UI thread through its
                    // property name, so the "GroupPadding" string must match the property name.
                    pnlGroups.Invoke(new PropertyInvoker.SetPropertyDelegate<Padding>(PropertyInvoker.SetProperty), new object[] { this, "GroupPadding", _groupPadding });
                }
                else
                {
                    // Only existing group controls are updated. Groups created later read the
                    // property when they are built.
                    foreach (Control control in pnlGroups.Controls)
                    {
                        control.Padding = _groupPadding;
                    }
                }
            }
        }

        public Padding GroupMargin
        {
            get
            {
                return _groupMargin;
            }
            set
            {
                _groupMargin = value;

                if (pnlGroups.InvokeRequired)
                {
                    // The "GroupMargin" string must match the property name for the re-invoked
                    // setter to land here.
                    pnlGroups.Invoke(new PropertyInvoker.SetPropertyDelegate<Padding>(PropertyInvoker.SetProperty), new object[] { this, "GroupMargin", _groupMargin });
                }
                else
                {
                    foreach (Control control in pnlGroups.Controls)
                    {
                        control.Margin = _groupMargin;
                    }
                }
            }
        }

        /// <summary>
        /// Get the impedance display control for the specified channel.
        /// </summary>
        public override ImpedanceChannelControl this[ushort channel]
        {
            get
            {
                // GetGroupIndex throws for a channel that is unknown or not available. A null
                // result therefore only happens when no group control has the computed name, for
                // example after initializing with a null or empty configuration.
                Control groupControl = pnlGroups.Controls[GetImpedanceGroupControlName(GetGroupIndex(channel))];

                if (groupControl == null)
                {
                    // The channel is unavailable
                    return null;
                }

                return ((ImpedanceGroupControl<GHiAmpAnalogChannelConfiguration>)groupControl)[channel];
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new instance of class GHiAmpImpedanceControl.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration to initialize the control with.</param>
        /// <param name="impedanceThresholds">The thresholds for displaying channel impedance values in different color.</param>
        public GHiAmpImpedanceControl(GHiAmpDeviceConfiguration deviceConfiguration, IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> impedanceThresholds)
        {
            InitializeComponent();

            // With null thresholds, SetImpedance leaves every display unchanged.
            ImpedanceThresholds = impedanceThresholds;
            // These are assigned before Initialize, because Initialize copies GroupPadding and
            // GroupMargin into each new group control.
            HighlightingColor = Color.Orange;
            _groupMargin = new Padding(6);
            _groupPadding = new Padding(3);

            // Initialize and set the device configuration
            Initialize(deviceConfiguration);
        }

        /// <summary>
        /// Create a new instance of class GHiAmpImpedanceControl.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration to initialize the control with.</param>
        public GHiAmpImpedanceControl(GHiAmpDeviceConfiguration deviceConfiguration) : this(deviceConfiguration, null)
        {
        }

        /// <summary>
        /// Create a new instance of class GHiAmpImpedanceControl.
        /// </summary>
        public GHiAmpImpedanceControl() : this(null, null)
        {
        }

        #endregion

        // Methods

        #region Interface implementation

        /// <summary>
        /// Initialize and set the new device configuration.
        /// </summary>
        /// <remarks>
        /// This method exists to satisfy Visual Studio at design-time.
        /// </remarks>
        protected void Initialize(DeviceConfiguration deviceConfiguration)
        {
            // Null is accepted and clears the control. Any other configuration type is rejected.
            if (deviceConfiguration != null && !(deviceConfiguration is GHiAmpDeviceConfiguration))
            {
                throw new ArgumentException("Specified device configuration doesn't match the supported device type.", "deviceConfiguration");
            }

            Initialize(deviceConfiguration as GHiAmpDeviceConfiguration);
        }



        /// <summary>
        /// Initialize and set the new device configuration.
        /// </summary>
        protected void Initialize(GHiAmpDeviceConfiguration deviceConfiguration)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the rebuild finishes on the UI thread.
                Invoke(new InitializeDelegate(Initialize), new object[] { deviceConfiguration });
            }
            else
            {
                // This is stored before the controls are rebuilt, because the indexer and
                // GetGroupIndex read it during the channel 1 setup below.
                _deviceConfiguration = deviceConfiguration;

                // Clear any previous controls
                pnlGroups.Controls.Clear();
                pnlElectrodeTypes.Controls.Clear();

                // A null or empty channel configuration leaves both panels empty.
                if (deviceConfiguration != null && deviceConfiguration.AnalogChannelsConfiguration != null && deviceConfiguration.AnalogChannelsConfiguration.Count > 0)
                {
                    // Calculate the first and the last channel of each group
                    ushort firstChannel = 1;
                    ushort lastChannel = 1;
                    ushort[] channelsPerGroup = new ushort[] { deviceConfiguration.AnalogChannelsConfiguration.Keys.Max() };

                    if (deviceConfiguration.ChannelsPerGroup != null && deviceConfiguration.ChannelsPerGroup.Length > 0)
                    {
                        channelsPerGroup = deviceConfiguration.ChannelsPerGroup;
                    }                    

                    // The group box title shows the device serial number.
                    gbDevice.Text = deviceConfiguration.SerialNumber;

                    pnlGroups.RowStyles.Clear();
                    pnlGroups.ColumnStyles.Clear();
                    // The grid is roughly square. Four groups give 2 rows and 2 columns, and three
                    // groups give 2 rows and 1 column.
                    pnlGroups.RowCount = (int)Math.Ceiling(Math.Sqrt(channelsPerGroup.Length));
                    pnlGroups.ColumnCount = (int)Math.Floor((double)channelsPerGroup.Length / pnlGroups.RowCount);

                    for (int row = 0; row < pnlGroups.RowCount; row++)
                    {
                        // Percent sizes act as relative weights, so each row gets an equal share.
                        // For 3 rows the weight is 0.33.
                        pnlGroups.RowStyles.Add(new RowStyle(SizeType.Percent, (float)Math.Round(1.0 / pnlGroups.RowCount, 2)));
                    }

                    for (int col = 0; col < pnlGroups.ColumnCount; col++)
                    {
                        pnlGroups.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, (float)Math.Round(1.0 / pnlGroups.ColumnCount, 2)));
                    }

                    // Set electrode types
                    ImpedanceElectrodeTypeControl electrodeTypesControl = new ImpedanceElectrodeTypeControl(ElectrodeTypes.Active, "Electrode type (all channels):")
                    {
                        Name = "AllChannels",
                        Dock = DockStyle.Fill
                    };

                    // Listeners of the used electrode types are told whenever the shared selector
                    // changes.
                    electrodeTypesControl.ElectrodeTypeChanged += (sender, e) => { OnUsedElectrodeTypesChanged(); };

                    pnlElectrodeTypes.Controls.Add(electrodeTypesControl);

                    // Create the channel display controls and add them to the grid.
                    for (int group = 0; group < channelsPerGroup.Length; group++)
                    {
                        // lastChannel runs one past the group's last channel, and channels are
                        // 1-based. With groups {16, 16}, group 0 covers 1..16 (lastChannel 17) and
                        // group 1 covers 17..32 (lastChannel 33).
                        lastChannel += channelsPerGroup[group];
                        firstChannel = (ushort)(lastChannel - channelsPerGroup[group]);
                        // 65 is 'A' in ASCII, so group index 0 becomes "Group A" and 1 becomes
                        // "Group B".
                        string groupName = string.Format("Group {0}", Convert.ToChar(group + 65));

                        ImpedanceGroupControl<GHiAmpAnalogChannelConfiguration> groupControl = new ImpedanceGroupControl<GHiAmpAnalogChannelConfiguration>(deviceConfiguration.AnalogChannelsConfiguration, firstChannel, (ushort)(lastChannel - 1), groupName, 0/*x*/, 0/*y*/)
                        {
                            Name = GetImpedanceGroupControlName(group),
                            Padding = GroupPadding,
                            Margin = GroupMargin,
                            Dock = DockStyle.Fill
                        };

                        // Force the impedance control formatting event
                        foreach (ImpedanceChannelControl icc in groupControl.ImpedanceChannelControls)
                        {
                            icc.FormattingEnabled = true;
                            icc.Format += ImpedanceChannelControl_Format;
                        }

                        pnlGroups.Controls.Add(groupControl);
                    }
                    
                    // Disable ground channel(s) by default
                    SelectChannels(false, 1);
                    this[1].Enabled = false;

                }
            }
        }

        /// <summary>
        /// Display the specified impedance for the specified channel.
        /// </summary>
        /// <remarks>
        /// Depending on <paramref name="isActiveElectrode"/> and the <see cref="ImpedanceThresholds"/>, the impedance controls for the specified channel will change color accordingly.
        /// If <see cref="AcousticFeedback"/> is true the control will beep when the impedance "degrades" so that you know the electrode is not as good anymore.
        /// 
        /// <paramref name="isActiveElectrode"/> determines how to match the threshold to the impedance value, so first set the proper value.
        /// The selected electrode type has no effect on the channel selection state.
        /// </remarks>
        public override void SetImpedance(ushort channel, double impedance, bool isActiveElectrode)
        {
            ElectrodeTypes electrodeType = (isActiveElectrode ? ElectrodeTypes.Active : ElectrodeTypes.Passive);

            if (InvokeRequired)
            {
                Invoke(new SetImpedanceDelegate(SetImpedance), new object[] { channel, impedance, isActiveElectrode });
            }
            else if (ImpedanceThresholds != null && ImpedanceThresholds.ContainsKey(electrodeType) &&
                DeviceConfiguration != null && ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration != null &&
                ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) &&
                ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available)
            {


                // Get the invalid impedance flag
                bool isInvalidImpedanceValue = impedance > MaxValidImpedance ||
                    Double.IsNaN(impedance) ||
                    impedance < 0;

                // Get the impedance display control
                ImpedanceChannelControl configuration = this[channel];

                if (configuration != null)
                {
                    if (isInvalidImpedanceValue)
                    {
                        // Only the change into the invalid state is acted on, so a run of invalid
                        // readings gives a single beep.
                        if (!configuration.IsInvalidImpedanceValue)
                        {
                            configuration.SetInvalidImpedanceValue();

                            if (AcousticFeedback)
                            {
                                BeepAsynchronously(1000, 1500);
                            }
                        }
                    }
                    else
                    {
                        // Get the before last key, so we can use it to indicate if the "key threshold" have been reached (if acoustic feedback is enabled).
                        SortedDictionary<double, ImpedanceThresholdProperties> thresholds = ImpedanceThresholds[electrodeType];
                        // The key threshold is the second-highest key of this electrode type's
                        // thresholds, so each entry needs at least two keys or ElementAt throws.
                        // With keys 5000, 10000, 20000 and 500000, the key value is 20000.
                        double keyImpedanceValue = thresholds.Keys.ElementAt(thresholds.Count - 2);

                        // Get the appropriate threshold for the channel
                        double previousImpedanceValue = configuration.Impedance;
                        foreach (KeyValuePair<double, ImpedanceThresholdProperties> thresholdValueAndProperties in thresholds)
                        {
                            // Keys ascend, so the first key at or above the value picks the colour
                            // band. If the value exceeds the largest key, no band matches and the
                            // display keeps its previous value and colour.
                            if (impedance <= thresholdValueAndProperties.Key)
                            {
                                if (AcousticFeedback)
                                {
                                    // A short beep marks falling to or below the key value, and
                                    // only if the matched band has BeepEnabled. With key 20000,
                                    // going from 25000 to 18000 beeps once, and staying at 18000
                                    // does not.
                                    if (thresholdValueAndProperties.Value.BeepEnabled &&
                                        previousImpedanceValue > keyImpedanceValue &&
                                        impedance <= keyImpedanceValue)
                                    {
                                        BeepAsynchronously(thresholdValueAndProperties.Value.BeepFrequency, 100);
                                    }
                                    // If the value rises above the key impedance value, signal it with a special beep.
                                    if (previousImpedanceValue <= keyImpedanceValue &&
                                        impedance > keyImpedanceValue)
                                    {
                                        BeepAsynchronously(1000, 1500);
                                    }
                                }

                                // Set the impedance value and color
                                configuration.ImpedanceColor = thresholdValueAndProperties.Value.ThresholdColor;
                                configuration.Impedance = impedance;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Highlight the specified channels in a different color.
        /// </summary>
        /// <remarks>
        /// To set the highlighting color set the property <seealso cref="HighlightingColor"/> to the desired value.
        /// </remarks>
        public override void HighlightChannels(bool highlight, params ushort[] channels)
        {
            if (InvokeRequired)
            {
                Invoke(new SelectChannelsDelegate(HighlightChannels), new object[] { highlight, channels });
                return;
            }

             ICollection<ushort> channelsToHighlight = channels;

            if (channels == null || channels.Length == 0)
            {
                // If no channels were specified, get the device serial channel numbers
                if (DeviceConfiguration == null || ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration == null)
                {
                    return;
                }
                else
                {
                    channelsToHighlight = ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.Keys;
                }
            }

            foreach (ushort channel in channelsToHighlight)
            {
                // Explicitly listed channels skip the configuration check. An unknown or
                // unavailable one then reaches the indexer, which throws.
                if (ReferenceEquals(channelsToHighlight, channels) ||       /* don't check for availability if the channels were specified explicitly */
                    (((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) &&
                    ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available))
                {
                    // Disabled channels, such as channel 1 after initialization, never get a
                    // highlight.
                    if (this[channel] != null && this[channel].Enabled)
                    {
                        // Color.Empty takes the highlight off again.
                        this[channel].FlatAppearance.BorderColor = highlight ? HighlightingColor : Color.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Update the specified channel states.
        /// </summary>
        public override void SelectChannels(bool select, params ushort[] channels)
        {
            if (InvokeRequired)
            {
                Invoke(new SelectChannelsDelegate(SelectChannels), new object[] { select, channels });
                return;
            }

            ICollection<ushort> channelsToSelect = channels;

            if (channels == null || channels.Length == 0)
            {
                // If no channels were specified, get the device serial channel numbers
                if (DeviceConfiguration == null || ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration == null)
                {
                    return;
                }
                else
                {
                    channelsToSelect = ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.Keys;
                }
            }

            foreach (ushort channel in channelsToSelect)
            {
                // With an explicit list, channelsToSelect is the same array, so the availability
                // test is skipped for it.
                if (ReferenceEquals(channelsToSelect, channels) ||       /* don't check for availability if the channels were specified explicitly */
                    (((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) &&
                    ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available))
                {
                    // Disabled channels keep whatever check state they had when they were
                    // disabled.
                    if (this[channel] != null && this[channel].Enabled)
                    {
                        this[channel].Checked = select;
                    }
                }
            }
        }

        /// <summary>
        /// Check whether the specified channel is selected.
        /// </summary>
        public override bool IsSelected(ushort channel)
        {
            if (InvokeRequired)
            {
                // Invoke returns object, so the result needs unboxing.
                return (bool)Invoke(new IsSelectedDelegate(IsSelected), new object[] { channel });
            }
            else
            {
                if (this[channel] == null)
                {
                    return false;
                }

                return this[channel].Checked;
            }
        }

        /// <summary>
        /// Set all channel states to invalid and display a reset impedance value.
        /// </summary>
        public override void Reset()
        {
            if (DeviceConfiguration == null || ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration == null)
            {
                return;
            }

            foreach (ushort channel in ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.Keys)
            {
                if (((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available)
                {
                    // Unlike most members, this does not marshal through Invoke, so it must run on
                    // the thread that owns the control.
                    this[channel].Reset();
                }
            }
        }

        #endregion

        // Additional methods

        #region Additional methods

        /// <summary>
        /// Get the type of electrode that is set to be used for the specified channel.
        /// </summary>
        public ElectrodeTypes GetElectrodeType(ushort channel)
        {
            // The channel argument is ignored, because one "AllChannels" selector serves every
            // channel. That control exists only after Initialize ran with a non-empty channel
            // configuration.
            return ((ImpedanceElectrodeTypeControl)pnlElectrodeTypes.Controls["AllChannels"]).ElectrodeType;
        }

        /// <summary>
        /// Get the name of the control that displays the impedance for the specified group.
        /// </summary>
        protected string GetImpedanceGroupControlName(int group)
        {
            return string.Format(ImpedanceGroupControlNameFormat, group);
        }

        /// <summary>
        /// Calculate the group a channel belongs to based on the channels per group property in the device configuration.
        /// </summary>
        protected ushort GetGroupIndex(ushort channel)
        {
            if (DeviceConfiguration == null || ((GHiAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup == null || ((GHiAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup.Length == 0)
            {
                // Without group sizes, every channel maps to group 0.
                return 0;
            }

            if (channel <= 0 || !((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel)
                 || !((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available)
            {
                throw new ArgumentOutOfRangeException("channel");
            }

            // This is an int so the running difference can go to zero or below. With groups {16,
            // 16}, channel 16 leaves 0 and lands in group 0. Channel 20 leaves 4 and then -12, so
            // it lands in group 1.
            int channelNumber = channel;

            for (ushort group = 0; group < ((GHiAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup.Length; group++)
            {
                channelNumber -= ((GHiAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup[group];

                if (channelNumber <= 0)
                {
                    return group;
                }
            }
            // A channel number greater than the sum of all group sizes ends up here.
            throw new ArgumentOutOfRangeException("channel");
        }

        /// <summary>
        /// Get the group display text when the impedance value is formatted.
        /// </summary>
        private void ImpedanceChannelControl_Format(object sender, ImpedanceChannelControlFormatEventArgs e)
        {
            ImpedanceChannelControl impedanceDisplay = sender as ImpedanceChannelControl;

            if (impedanceDisplay != null)
            {
                if (impedanceDisplay.DisplayMode == ImpedanceChannelControl.DisplayModes.ImpedanceValue)
                {
                    // Invalid and reset channels keep their own display text.
                    if (!impedanceDisplay.IsInvalidImpedanceValue && !impedanceDisplay.IsReset)
                    {
                        // Shows LOW at or below 4000 Ohm and HIGH at or above 501000 Ohm. Values
                        // in between keep the default text.
                        if (impedanceDisplay.Impedance <= (MinValidImpedance - 1000))
                        {
                            e.Value = "LOW";
                        }
                        else if (impedanceDisplay.Impedance >= (MaxValidImpedance + 1000))
                        {
                            e.Value = "HIGH";
                        }
                    }
                }
            }
        }

        #endregion

        #region Delegates

        private delegate void SetImpedanceDelegate(ushort channel, double impedance, bool isActiveElectrode);
        private delegate void SelectChannelsDelegate(bool select, params ushort[] channels);
        private delegate void InitializeDelegate(GHiAmpDeviceConfiguration deviceConfiguration);
        private delegate bool IsSelectedDelegate(ushort channel);

        #endregion

        #region Disposing and handling dispose

        /// <summary>
        /// Frees unmanaged resources, and disposes of managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbDevice = new System.Windows.Forms.GroupBox();
            this.pnlElectrodeTypes = new System.Windows.Forms.TableLayoutPanel();
            this.pnlGroups = new System.Windows.Forms.TableLayoutPanel();
            this.gbDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDevice
            // 
            this.gbDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDevice.Controls.Add(this.pnlElectrodeTypes);
            this.gbDevice.Controls.Add(this.pnlGroups);
            this.gbDevice.Location = new System.Drawing.Point(0, 3);
            this.gbDevice.Name = "gbDevice";
            this.gbDevice.Size = new System.Drawing.Size(946, 632);
            this.gbDevice.TabIndex = 257;
            this.gbDevice.TabStop = false;
            this.gbDevice.Text = "gbDevice";
            // 
            // pnlElectrodeTypes
            // 
            this.pnlElectrodeTypes.ColumnCount = 1;
            this.pnlElectrodeTypes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlElectrodeTypes.Location = new System.Drawing.Point(12, 24);
            this.pnlElectrodeTypes.Name = "pnlElectrodeTypes";
            this.pnlElectrodeTypes.RowCount = 1;
            this.pnlElectrodeTypes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlElectrodeTypes.Size = new System.Drawing.Size(160, 48);
            this.pnlElectrodeTypes.TabIndex = 258;
            // 
            // pnlGroups
            // 
            this.pnlGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlGroups.ColumnCount = 2;
            this.pnlGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlGroups.Location = new System.Drawing.Point(3, 78);
            this.pnlGroups.Name = "pnlGroups";
            this.pnlGroups.RowCount = 2;
            this.pnlGroups.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlGroups.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlGroups.Size = new System.Drawing.Size(940, 551);
            this.pnlGroups.TabIndex = 257;
            // 
            // GHiAmpImpedanceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDevice);
            this.Name = "GHiAmpImpedanceControl";
            this.Size = new System.Drawing.Size(946, 635);
            this.gbDevice.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbDevice;
        private System.Windows.Forms.TableLayoutPanel pnlGroups;
        private System.Windows.Forms.TableLayoutPanel pnlElectrodeTypes;
        private System.ComponentModel.IContainer components;
    }
}
