using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Bravofen.Devices.GUsbAmp
{
    /// <summary>
    /// Unified GUSBAmp impedance control
    /// </summary>
    public class GUsbAmpImpedanceControl : ImpedanceControl
    {
        #region Constants definitions

        /// <summary>
        /// Impedance channel group control name format
        /// </summary>
        private const string ImpedanceGroupControlNameFormat = "impedanceGroup{0}";

        /// <summary>
        /// Impedance channel group reference channel control name format
        /// </summary>
        private const string ImpedanceGroupReferenceControlNameFormat = "impedanceGroupReference{0}";
        #endregion

        #region Private members

        /// <summary>
        /// Device configuration
        /// </summary>
        GUsbAmpDeviceConfiguration _deviceConfiguration;

        /// <summary>
        /// Display mode
        /// </summary>
        ImpedanceChannelControl.DisplayModes _displayMode;

        /// <summary>
        /// Padding of the impededance groups
        /// </summary>
        Padding _groupPadding;

        /// <summary>
        /// Margin of the impedance groups
        /// </summary>
        Padding _groupMargin;

        /// <summary>
        /// Reference channels of the impedance groups
        /// </summary>
        ImpedanceChannelControl[] _groupReferenceChannels;
        #endregion

        #region Overrided properties

        /// <summary>
        /// Gets or sets the maximum number of devices shown on a tab page of the ImpedanceForm
        /// </summary>
        public override uint MaxDevicesPerTab
        {
            get
            {
                return 4;
            }

            set
            {
                // The value is fixed, so any assignment is rejected.
                throw new InvalidOperationException("Cannot change the maximum number of devices per page.");
            }
        }

        /// <summary>
        /// Gets the electrode types used by the impedance control
        /// </summary>
        public override ElectrodeTypes[] UsedElectrodeTypes
        {
            get
            {
                return new ElectrodeTypes[] { ElectrodeTypes.Passive };
            }
        }

        /// <summary>
        /// Gets or sets the device configuration specifying the analog channels and shield state
        /// </summary>
        public override DeviceConfiguration DeviceConfiguration
        {
            get
            {
                return _deviceConfiguration;
            }

            set
            {
                // The value is typed DeviceConfiguration, so this binds to the overload that
                // checks the type.
                Initialize(value);
            }
        }

        /// <summary>
        /// Gets or sets the collection containing collections of impedance groups with corresponding maximum impedance threshold, threshold color and beep flag for various electrode types
        /// </summary>
        public override IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> ImpedanceThresholds { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether beeps will be played when impedance is exceeding parameter values
        /// </summary>
        public override bool AcousticFeedback { get; set; }

        /// <summary>
        /// Gets or sets the highlighting color for the underlying impedance channel controls
        /// </summary>
        public override Color HighlightingColor { get; set; }

        /// <summary>
        /// Gets or sets the DisplayMode for the underlying impedance channel controls
        /// </summary>
        public override ImpedanceChannelControl.DisplayModes DisplayMode
        {
            get
            {
                return _displayMode;
            }
            set
            {
                // Only available channels are touched, since the indexer throws for unavailable
                // ones. The mode reaches only the channel controls that exist at this point.
                if (DeviceConfiguration != null)
                    foreach (var analogChannel in ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration)
                        if (analogChannel.Value.Available)
                            this[analogChannel.Key].DisplayMode = value;

                _displayMode = value;
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the padding of the impedance groups
        /// </summary>
        public Padding GroupPadding
        {
            get
            {
                return _groupPadding;
            }
            set
            {
                _groupPadding = value;

                // The value is stored first, then applied on the UI thread by re-entering this
                // setter through PropertyInvoker. The property name is passed as a string, so it
                // must follow a rename.
                if (pnlGroups.InvokeRequired)
                    pnlGroups.Invoke(new PropertyInvoker.SetPropertyDelegate<Padding>(PropertyInvoker.SetProperty), this, "GroupPadding", _groupPadding);
                else
                    foreach (Control groupControl in pnlGroups.Controls)
                        groupControl.Padding = _groupPadding;
            }
        }

        /// <summary>
        /// Gets or sets the margin of the impedance groups
        /// </summary>
        public Padding GroupMargin
        {
            get
            {
                return _groupMargin;
            }
            set
            {
                _groupMargin = value;

                // This is marshalled the same way as GroupPadding, by property name.
                if (pnlGroups.InvokeRequired)
                    pnlGroups.Invoke(new PropertyInvoker.SetPropertyDelegate<Padding>(PropertyInvoker.SetProperty), this, "GroupMargin", _groupMargin);
                else
                    foreach (Control groupControl in pnlGroups.Controls)
                        groupControl.Margin = _groupMargin;
            }
        }
        #endregion

        #region Indexers

        /// <summary>
        /// Indexer for the impedance channel controls
        /// </summary>
        /// <param name="channel">Channel id</param>
        /// <returns>Impedance channel control with the given zero-based id</returns>
        public override ImpedanceChannelControl this[ushort channel]
        {
            get
            {
                bool isReferenceChannel;
                var groupIndex = GetGroupIndex(channel, out isReferenceChannel);

                if (isReferenceChannel)
                    return _groupReferenceChannels[groupIndex];
                else
                    return ((ImpedanceGroupControl<GUsbAmpAnalogChannelConfiguration>)pnlGroups.Controls[GetImpedanceGroupControlName(groupIndex)])[channel];
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GUsbAmpImpedanceControl"/> class using the specified device configuration and impedance thresholds
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration specifying the analog channels and shield state</param>
        /// <param name="impedanceThresholds">A collection containing collections of impedance groups with corresponding maximum impedance threshold, threshold color and beep flag for various electrode types</param>
        public GUsbAmpImpedanceControl(GUsbAmpDeviceConfiguration deviceConfiguration, IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> impedanceThresholds)
        {
            // This creates pnlGroups, which Initialize fills, so it must run first.
            InitializeComponent();

            ImpedanceThresholds = impedanceThresholds;
            HighlightingColor = System.Drawing.Color.Orange;
            // These are set before Initialize, which copies GroupPadding and GroupMargin onto
            // every group it builds. Going through the fields avoids walking existing groups.
            _groupMargin = new Padding(3);
            _groupPadding = new Padding(6);

            Initialize(deviceConfiguration);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GUsbAmpImpedanceControl"/> class using the specified device configuration
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration specifying the analog channels and shield state</param>
        public GUsbAmpImpedanceControl(GUsbAmpDeviceConfiguration deviceConfiguration)
            : this(deviceConfiguration, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GUsbAmpImpedanceControl"/> class
        /// </summary>
        public GUsbAmpImpedanceControl()
            : this(null, null)
        { }
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the control
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration specifying the analog channels and shield state</param>
        protected void Initialize(DeviceConfiguration deviceConfiguration)
        {
            // Null passes through and clears the panel. Any other device configuration type is
            // rejected.
            if (deviceConfiguration != null && !(deviceConfiguration is GUsbAmpDeviceConfiguration))
                throw new ArgumentException("Specified device configuration doesn't match the supported device type.", "deviceConfiguration");

            Initialize(deviceConfiguration as GUsbAmpDeviceConfiguration);
        }

        /// <summary>
        /// Initializes the control
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration specifying the analog channels and shield state</param>
        protected void Initialize(GUsbAmpDeviceConfiguration deviceConfiguration)
        {
            // Rebuilding touches controls, so it runs on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new InitializeDelegate(Initialize), deviceConfiguration);
                return;
            }

            _deviceConfiguration = deviceConfiguration;

            // Old groups and reference controls are removed before rebuilding. With a null or
            // empty configuration, the panel stays empty.
            _groupReferenceChannels = new ImpedanceChannelControl[0];
            pnlGroups.Controls.Clear();

            if (deviceConfiguration != null && deviceConfiguration.AnalogChannelsConfiguration != null && deviceConfiguration.AnalogChannelsConfiguration.Count > 0)
            {
                UInt16 startIndex = 1;
                UInt16 maxIndex = 1;

                // This is a single entry of zero, so one column and one group are still built
                // without per-group counts.
                UInt16[] channelsPerGroup = new UInt16[1];

                if (deviceConfiguration.ChannelsPerGroup != null && deviceConfiguration.ChannelsPerGroup.Length > 0)
                    channelsPerGroup = deviceConfiguration.ChannelsPerGroup;

                // There is one slot per group, indexed like the columns.
                _groupReferenceChannels = new ImpedanceChannelControl[channelsPerGroup.Length];

                gbDevice.Text = deviceConfiguration.SerialNumber;

                pnlGroups.ColumnStyles.Clear();
                pnlGroups.ColumnCount = channelsPerGroup.Length;

                // Percent columns share the width in proportion to their values, so equal rounded
                // values give equal columns. Three groups get 0.33 each.
                for (int i = 0; i < pnlGroups.ColumnCount; i++)
                    pnlGroups.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, (float)Math.Round(1.0 / pnlGroups.ColumnCount, 2)));

                for (int i = 0; i < channelsPerGroup.Length; i++)
                {
                    // Each group covers ids startIndex..maxIndex-1, continuing where the previous
                    // group ended. With {16, 16}, group 0 gets 1..16 and group 1 gets 17..32.
                    // GetGroupIndex relies on this same numbering. The UInt16 casts wrap if the
                    // counts add up past 65535.
                    maxIndex = (UInt16)(maxIndex + channelsPerGroup[i]);

                    startIndex = (UInt16)(maxIndex - channelsPerGroup[i]);

                    // Groups are labelled A, B, C… from character code 65 plus the group index.
                    // Reference controls are labelled RA, RB… the same way.
                    ImpedanceGroupControl<GUsbAmpAnalogChannelConfiguration> ctrlGroup = new ImpedanceGroupControl<GUsbAmpAnalogChannelConfiguration>(
                        deviceConfiguration.AnalogChannelsConfiguration,
                        startIndex,
                        (UInt16)(maxIndex - 1),
                        string.Format("Group {0}", Convert.ToChar(i + 65)),
                        0,
                        0);


                    // The indexer and the layout handler look the group up again by this name.
                    ctrlGroup.Name = GetImpedanceGroupControlName(i);
                    ctrlGroup.Padding = GroupPadding;
                    ctrlGroup.Margin = GroupMargin;
                    ctrlGroup.Dock = DockStyle.Fill;

                    pnlGroups.Controls.Add(ctrlGroup, i, 0);

                    // Only groups with channels get a reference control. The null slot otherwise
                    // tells GetGroupIndex and the layout handler that the group has none.
                    if (ctrlGroup.ChannelCount > 0)
                    {
                        ImpedanceChannelControl refChannel = new ImpedanceChannelControl(string.Format("R{0}", Convert.ToChar(i + 65)));
                        refChannel.Name = GetImpedanceGroupReferenceControlName(i);
                        // These insets line the reference control up under the group's channel
                        // controls. Each side adds the group margin, the group padding and the gap
                        // between the group edge and ChannelControlsRectangle.
                        refChannel.Margin = ctrlGroup.Margin + new Padding(ctrlGroup.Padding.Left + ctrlGroup.ChannelControlsRectangle.Left, 0, ctrlGroup.Padding.Right + ctrlGroup.Width - ctrlGroup.ChannelControlsRectangle.Right, 0);
                        refChannel.Size = ctrlGroup.ChannelSize;
                        refChannel.Anchor = AnchorStyles.Right;

                        _groupReferenceChannels[i] = refChannel;

                        // It goes in row 1 of the table, below its group in row 0.
                        pnlGroups.Controls.Add(refChannel, i, 1);
                    }
                    else
                        _groupReferenceChannels[i] = null;
                }
            }
        }

        /// <summary>
        /// Sets the impedance to the channel
        /// </summary>
        /// <param name="channel">Zero-based channel id</param>
        /// <param name="impedance">Impedance value to be set</param>
        /// <param name="isActiveElectrode">A boolean value that should be checked if electrode is active</param>
        public override void SetImpedance(UInt16 channel, double impedance, bool isActiveElectrode)
        {
            var sensorType = isActiveElectrode ? ElectrodeTypes.Active : ElectrodeTypes.Passive;

            // Channel controls belong to the UI thread. Calls from other threads are re-run there
            // through Invoke, which returns once the call has completed.
            if (InvokeRequired)
            {
                Invoke(new SetImpedanceDelegate(SetImpedance), channel, impedance, isActiveElectrode);
                return;
            }

            // Without thresholds for this electrode type or without a configuration, the call does
            // nothing.
            if (ImpedanceThresholds != null && ImpedanceThresholds.ContainsKey(sensorType) &&
                DeviceConfiguration != null && ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration != null)
            {
                ImpedanceChannelControl channelControl = this[channel];

                if (channelControl != null)
                {
                    var thresholds = ImpedanceThresholds[sensorType];
                    // Keys are sorted ascending, so this is the second-highest threshold, used as
                    // the critical level for beeps. An electrode type needs at least two
                    // thresholds; with fewer, ElementAt throws.
                    var oldCriticalImpedance = thresholds.Keys.ElementAt<double>(thresholds.Count - 2);
                    // This is read before the new value is stored, since the beeps depend on the
                    // crossing from old to new.
                    var oldImpedance = channelControl.Impedance;

                    // The first threshold at or above the impedance sets the colour. With keys {5,
                    // 10, 20, 1000}, the critical level is 20 and 8 takes the colour of 10. An
                    // impedance above the highest key matches nothing, so colour and value stay as
                    // they were and no beep plays.
                    foreach (var threshold in thresholds)
                        if (impedance <= threshold.Key)
                        {
                            if (AcousticFeedback)
                            {
                                // Falling from above the critical level to at or below it plays
                                // the matched threshold's beep, if enabled. For example, 50 to 8
                                // uses the beep of key 10.
                                if (threshold.Value.BeepEnabled && oldImpedance > oldCriticalImpedance && impedance <= oldCriticalImpedance)
                                    BeepAsynchronously(threshold.Value.BeepFrequency, 100);

                                // Rising above the critical level, e.g. 15 to 30, plays the fixed
                                // 1000, 1500 beep regardless of BeepEnabled.
                                if (oldImpedance <= oldCriticalImpedance && impedance > oldCriticalImpedance)
                                    BeepAsynchronously(1000, 1500);
                            }

                            channelControl.ImpedanceColor = threshold.Value.ThresholdColor;
                            channelControl.Impedance = impedance;

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Highlights the channels
        /// </summary>
        /// <param name="highlight">A boolean value specifying wheter a channel will be highlighted</param>
        /// <param name="channels">A list of zero-based channel ids to be highlighted or empty of all available ones will be used</param>
        public override void HighlightChannels(bool highlight, params UInt16[] channels)
        {
            if (InvokeRequired)
            {
                Invoke(new SelectChannelsDelegate(HighlightChannels), highlight, channels);
                return;
            }

            IEnumerable<UInt16> channelsEnumerable = channels;

            if (channels == null || channels.Length == 0)
            {
                if (DeviceConfiguration == null || ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration == null)
                    return;

                channelsEnumerable = ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.Keys;
            }

            foreach (var channel in channelsEnumerable)
            {
                // An explicit list is applied as given, with no availability check, so an
                // unavailable id makes the indexer throw. The reference comparison tells the
                // explicit list apart from the configuration's keys. For a null or empty list,
                // only available channels of the configuration are used, and nothing happens
                // without a configuration.
                if (channelsEnumerable == channels ||
                    ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) &&
                    ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available)
                    this[channel].FlatAppearance.BorderColor = highlight ? HighlightingColor : System.Drawing.Color.Empty;
            }
        }

        /// <summary>
        /// Selects the channels
        /// </summary>
        /// <param name="select">A boolean value specifying wheter a channel will be selected</param>
        /// <param name="channels">A list of zero-based channel ids to be selected or empty of all available ones will be used</param>
        public override void SelectChannels(bool select, params UInt16[] channels)
        {
            if (InvokeRequired)
            {
                Invoke(new SelectChannelsDelegate(SelectChannels), select, channels);
                return;
            }

            IEnumerable<UInt16> channelsEnumerable = channels;

            if (channels == null || channels.Length == 0)
            {
                if (DeviceConfiguration == null || ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration == null)
                    return;

                channelsEnumerable = ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.Keys;
            }

            foreach (var channel in channelsEnumerable)
            {
                // The same rules as in HighlightChannels apply.
                if (channelsEnumerable == channels ||
                    ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) &&
                    ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available)
                    this[channel].Checked = select;
            }
        }

        /// <summary>
        /// Determines whether a channel is selected
        /// </summary>
        /// <param name="channel">Zero-based channel id to be checked</param>
        /// <returns>True if channel control is checked otherwise false</returns>
        public override bool IsSelected(UInt16 channel)
        {
            // Invoke returns the delegate's result as an object, hence the cast.
            if (InvokeRequired)
                return (bool)Invoke(new IsSelectedDelegate(IsSelected), channel);

            return this[channel].Checked;
        }

        /// <summary>
        /// Resets the channel controls forecolors and impedance value
        /// </summary>
        public override void Reset()
        {
            if (DeviceConfiguration == null || ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration == null)
                return;

            // Unavailable channels are skipped because the indexer rejects them.
            foreach (var channel in ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.Keys)
                if (((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available)
                    this[channel].Reset();
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Gets the impedance group control name with the given zero-based id
        /// </summary>
        /// <param name="group">Zero-based id</param>
        /// <returns>The impedance group control name with the given zero-based id</returns>
        protected string GetImpedanceGroupControlName(int group)
        {
            return string.Format(ImpedanceGroupControlNameFormat, group);
        }

        /// <summary>
        /// Gets the impedance group reference channel control name with the given zero-based id
        /// </summary>
        /// <param name="group">Zero-based id</param>
        /// <returns>The impedance group reference channel control name with the given zero-based id</returns>
        protected string GetImpedanceGroupReferenceControlName(int group)
        {
            return string.Format(ImpedanceGroupReferenceControlNameFormat, group);
        }

        /// <summary>
        /// Gets the corresponding impedance group to the given channel
        /// </summary>
        /// <param name="channel">Channel id</param>
        /// <param name="isReferenceChannel">Output parameter - true if given channel is a reference channel</param>
        /// <returns>Group index</returns>
        protected UInt16 GetGroupIndex(UInt16 channel, out bool isReferenceChannel)
        {
            // Channel ids are one-based and run on from group to group. Ids past the last group
            // map to the reference channels, one per group in order. With ChannelsPerGroup {16,
            // 16}, id 20 gives 20-16=4, then 4-16=-12, so group 1. Id 33 leaves 1 after both
            // groups and is the reference of group 0, and id 34 is the reference of group 1.
            isReferenceChannel = false;

            if (DeviceConfiguration == null || ((GUsbAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup == null || ((GUsbAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup.Length == 0)
            {
                // Without per-group counts everything is group 0. Any id above its channel count,
                // unavailable channels included, counts as the reference. This path makes no
                // availability or zero check.
                isReferenceChannel = (channel > ((ImpedanceGroupControl<GUsbAmpAnalogChannelConfiguration>)pnlGroups.Controls[GetImpedanceGroupControlName(0)]).ChannelCountIncludingNotAvailableChannels);
                return 0;
            }

            // Zero is rejected here, so only one-based ids reach the loop below.
            if (channel <= 0)
                throw new ArgumentOutOfRangeException("channel");

            int maxChannel = channel;

            for (UInt16 i = 0; i < ((GUsbAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup.Length; i++)
            {
                maxChannel -= ((GUsbAmpDeviceConfiguration)DeviceConfiguration).ChannelsPerGroup[i];

                if (maxChannel <= 0)
                {
                    // A regular channel must also be listed and available in the configuration.
                    // Otherwise the indexer, and every caller going through it, gets
                    // ArgumentOutOfRangeException.
                    if (!((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) || !((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[channel].Available)
                        throw new ArgumentOutOfRangeException("channel");

                    return i;
                }
            }

            // The reference slot is null for a group built without channels, so such a group has
            // no reference id.
            if (maxChannel > 0 && maxChannel <= _groupReferenceChannels.Length && _groupReferenceChannels[maxChannel - 1] != null)
            {
                isReferenceChannel = true;
                return (UInt16)(maxChannel - 1);
            }

            throw new ArgumentOutOfRangeException("channel");
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Responds to resizing</summary>
        /// <param name="sender">Ignored
        /// </param>
        /// <param name="e">Ignored</param>
        private void pnlGroups_Layout(object sender, LayoutEventArgs e)
        {
            // This keeps each reference control the size of its group's channel controls whenever
            // the table lays out again. Null slots belong to groups without channels.
            if (_groupReferenceChannels != null)
            {
                for (int i = 0; i < _groupReferenceChannels.Length; i++)
                    if (_groupReferenceChannels[i] != null)
                        _groupReferenceChannels[i].Size = ((ImpedanceGroupControl<GUsbAmpAnalogChannelConfiguration>)pnlGroups.Controls[GetImpedanceGroupControlName(i)]).ChannelSize;
            }
        }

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
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlGroups = new System.Windows.Forms.TableLayoutPanel();
            this.gbDevice = new System.Windows.Forms.GroupBox();
            this.gbDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGroups
            // 
            this.pnlGroups.ColumnCount = 4;
            this.pnlGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pnlGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pnlGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pnlGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pnlGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGroups.Location = new System.Drawing.Point(3, 16);
            this.pnlGroups.Name = "pnlGroups";
            this.pnlGroups.RowCount = 2;
            this.pnlGroups.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 76F));
            this.pnlGroups.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24F));
            this.pnlGroups.Size = new System.Drawing.Size(494, 176);
            this.pnlGroups.TabIndex = 0;
            this.pnlGroups.Layout += new System.Windows.Forms.LayoutEventHandler(this.pnlGroups_Layout);
            // 
            // gbDevice
            // 
            this.gbDevice.Controls.Add(this.pnlGroups);
            this.gbDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDevice.Location = new System.Drawing.Point(0, 0);
            this.gbDevice.Name = "gbDevice";
            this.gbDevice.Size = new System.Drawing.Size(500, 195);
            this.gbDevice.TabIndex = 1;
            this.gbDevice.TabStop = false;
            this.gbDevice.Text = "gbDevice";
            // 
            // GUsbAmpImpedanceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDevice);
            this.Name = "GUsbAmpImpedanceControl";
            this.Size = new System.Drawing.Size(500, 195);
            this.gbDevice.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Delegates

        /// <summary>
        /// Delegate used for initializing the control.
        /// </summary>
        /// <param name="deviceConfiguration">The supplied device configuration</param>
        private delegate void InitializeDelegate(GUsbAmpDeviceConfiguration deviceConfiguration);

        /// <summary>
        /// Delegate used for setting the impedance value.
        /// </summary>
        /// <param name="channel">Channel id</param>
        /// <param name="impedance">Actual impedance</param>
        /// <param name="isActiveElectrode">True if the electrode type is active</param>
        private delegate void SetImpedanceDelegate(UInt16 channel, double impedance, bool isActiveElectrode);

        /// <summary>
        /// Delegate used for selecting or deselecting given channels or all channels
        /// </summary>
        /// <param name="select">True if channel is checked otherwise false</param>
        /// <param name="channels">Channels ids to be checked or unchecked</param>
        private delegate void SelectChannelsDelegate(bool select, params UInt16[] channels);

        /// <summary>
        /// Delegate used for test if a channel is checked.
        /// </summary>
        /// <param name="channel">Channel id to be tested</param>
        /// <returns>True if the channel is checked otherwise false</returns>
        private delegate bool IsSelectedDelegate(UInt16 channel);

        #endregion

        private System.Windows.Forms.TableLayoutPanel pnlGroups;
        private System.Windows.Forms.GroupBox gbDevice;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
