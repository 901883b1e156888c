namespace Bravofen.Devices.GNautilus
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Impedance control for the g.Nautilus device.
    /// </summary>
    public class GNautilusImpedanceControl : ImpedanceControl
    {
        #region Fields

        private const string ImpedanceGroupControlNameFormat = "impedanceGroup{0}";
        private GNautilusDeviceConfiguration _deviceConfiguration;
        private ImpedanceChannelControl.DisplayModes _displayMode;
        private Padding _groupPadding, _groupMargin;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the maximum number of devices to render per Tab page.
        /// 
        /// For g.Nautilus, the impedance for all channels is measured and rendered into a single Tab page.
        /// </summary>
        public override uint MaxDevicesPerTab
        {
            get
            {
                // All channels are shown on one tab, so this is fixed at one.
                return 1;
            }
            set
            {
                // The value cannot be changed; assigning it always throws.
                throw new InvalidOperationException("Cannot change the maximum number of devices per page.");
            }
        }

        /// <summary>
        /// Gets the types of electrodes used in this impedance control.
        /// 
        /// In this case, this will be Active only.
        /// </summary>
        public override ElectrodeTypes[] UsedElectrodeTypes
        {
            get
            {
                // A new array is returned on each call, so changing it has no effect on this
                // control.
                return new[] { ElectrodeTypes.Active };
            }
        }

        /// <summary>
        /// Gets or sets the display mode to use when rendering impedances.
        /// </summary>
        public override ImpedanceChannelControl.DisplayModes DisplayMode
        {
            get
            {
                return this._displayMode;
            }
            set
            {
                // Only available channels get the new mode. The value is kept either way, so later
                // reads of DisplayMode return it.
                if (this.DeviceConfiguration != null && ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration != null)
                {
                    foreach (var channelConfig in ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration)
                    {
                        if (channelConfig.Value.Available)
                        {
                            this[channelConfig.Key].DisplayMode = value;
                        }
                    }
                }

                this._displayMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the device configuration that determines what type of impedance measurements are available.
        /// </summary>
        public override DeviceConfiguration DeviceConfiguration
        {
            get
            {
                return this._deviceConfiguration;
            }
            set
            {
                // Every assignment rebuilds the channel group, even when the same configuration is
                // assigned again.
                this.Initialize(value);
            }
        }

        /// <summary>
        /// Gets or sets the collection of impedance thresholds to use, keyed by electrode type.
        /// 
        /// The impedance thresholds are a set of impedance value limits and associated colors to use when rendering the impedance values.
        /// </summary>
        public override IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> ImpedanceThresholds
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether acoustic feedback should be used when rendering the impedances.
        /// </summary>
        public override bool AcousticFeedback
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color to use when highlighting channels.
        /// </summary>
        public override Color HighlightingColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the padding to apply to impedance group control.
        /// Control padding is the space between the buttons and the impedance group control panel.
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

                if (InvokeRequired)
                {
                    // The setter is run again on the UI thread through the property name. The
                    // string must match this property's name, or renaming the property breaks the
                    // cross-thread path.
                    pnlGroups.Invoke(new PropertyInvoker.SetPropertyDelegate<Padding>(PropertyInvoker.SetProperty), this, "GroupPadding", _groupPadding);
                }
                else
                {
                    // This only changes groups that already exist. A group built later takes the
                    // current value in Initialize.
                    foreach (var control in pnlGroups.Controls)
                    {
                        ((Control)control).Padding = _groupPadding;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the margin to apply to impedance group control.
        /// Control margin is the space between the panels (whitespace between the edges of two adjacent controls).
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

                if (pnlGroups.InvokeRequired)
                {
                    // The string must match this property's name, just as for GroupPadding. The
                    // Invoke runs this setter again on the UI thread, and that call applies the
                    // margin.
                    pnlGroups.Invoke(new PropertyInvoker.SetPropertyDelegate<Padding>(PropertyInvoker.SetProperty), this, "GroupMargin", _groupMargin);
                }
                else
                {
                    foreach (var control in pnlGroups.Controls)
                    {
                        ((Control)control).Margin = _groupMargin;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the channel control for the specified channel.
        /// </summary>
        /// <param name="channel">The channel to get impedance channel control for. The first channel is mapped to one as opposed to zero.</param>
        /// <returns>The channel control for the specified channel.</returns>
        public override ImpedanceChannelControl this[ushort channel]
        {
            get
            {
                // There is only ever one group, and it is found by name. This returns null when no
                // configuration or no analog channels were given, so callers must check for null.
                var controlForGroup = (ImpedanceGroupControl<GNautilusAnalogChannelConfiguration>)pnlGroups.Controls[this.GetImpedanceGroupControlName(1)];
                if (controlForGroup == null)
                {
                    return null;
                }

                var control = controlForGroup[channel];
                return control;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="GNautilusImpedanceControl"/> class.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration that denotes what impedances are available.</param>
        /// <param name="impedanceThresholds">The impedance thresholds to use.</param>
        public GNautilusImpedanceControl(GNautilusDeviceConfiguration deviceConfiguration, IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> impedanceThresholds)
        {
            // This must run first, because pnlGroups is created here and Initialize and the group
            // setters use it.
            this.InitializeComponent();

            this.ImpedanceThresholds = impedanceThresholds;
            this.HighlightingColor = Color.Orange;

            // The fields are set directly and before Initialize, because Initialize reads
            // GroupPadding and GroupMargin for the new group.
            _groupMargin = new Padding(0, 0, 0, 0);
            _groupPadding = new Padding(3, 3, 3, 3);

            this.Initialize(deviceConfiguration);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GNautilusImpedanceControl"/> class.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration that denotes what impedances are available.</param>
        public GNautilusImpedanceControl(GNautilusDeviceConfiguration deviceConfiguration)
            : this(deviceConfiguration, null)
        {
            // intentionally left blank
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GNautilusImpedanceControl"/> class.
        /// </summary>
        public GNautilusImpedanceControl()
            : this(null, null)
        {
            // intentionally left blank
        }

        /// <summary>
        /// Initializes the impedance adapter with the specified device configuration.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration that denotes what impedances are available.</param>
        /// <exception cref="ArgumentException">The supplied device configuration must match the type of the actual impedance control.</exception>
        protected void Initialize(DeviceConfiguration deviceConfiguration)
        {
            // Null is accepted and clears the panel. Any other configuration type is rejected.
            if (deviceConfiguration != null && !(deviceConfiguration is GNautilusDeviceConfiguration))
            {
                throw new ArgumentException("Specified device configuration doesn't match the supported device type.", "deviceConfiguration");
            }

            this.Initialize(deviceConfiguration as GNautilusDeviceConfiguration);
        }

        /// <summary>
        /// Initializes the specified device configuration.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration.</param>
        protected void Initialize(GNautilusDeviceConfiguration deviceConfiguration)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new InitializeDelegate(this.Initialize), new object[] { deviceConfiguration });
                return;
            }

            // The field is stored even when the value is null, so DeviceConfiguration always shows
            // what was last passed in.
            _deviceConfiguration = deviceConfiguration;

            // Assigning a configuration always replaces the existing group. With a null or empty
            // configuration the panel is left empty.
            pnlGroups.Controls.Clear();

            if (deviceConfiguration != null && deviceConfiguration.AnalogChannelsConfiguration != null && deviceConfiguration.AnalogChannelsConfiguration.Count > 0)
            {
                var group = new ImpedanceGroupControl<GNautilusAnalogChannelConfiguration>(deviceConfiguration.AnalogChannelsConfiguration, 1, 64, deviceConfiguration.SerialNumber, 0, 0);
                // The indexer looks the group up by this name, so the two must stay the same.
                group.Name = this.GetImpedanceGroupControlName(1);
                group.Padding = this.GroupPadding;
                group.Margin = this.GroupMargin;
                group.Dock = DockStyle.Fill;

                foreach (var control in group.ImpedanceChannelControls)
                {
                    control.FormattingEnabled = true;
                    // Adds the LOW and HIGH labels to each channel as it is formatted.
                    control.Format += this.ImpedanceChannelControl_Format;
                }

                pnlGroups.Controls.Add(group);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the impedance of the specified channel.
        /// </summary>
        /// <param name="channel">The channel to set impedance for. The first channel is mapped to one as opposed to zero.</param>
        /// <param name="impedance">The impedance to set or NaN if the impedance cannot be measured.</param>
        /// <param name="isActiveElectrode">If true, the impedance is measured for the active electrode. Otherwise, the impedance is measured for the left mastoid, right mastoid or test electrode.</param>
        public override void SetImpedance(ushort channel, double impedance, bool isActiveElectrode)
        {
            // Any non-active electrode uses the Ground thresholds. If those are missing, the check
            // below drops the reading without doing anything.
            ElectrodeTypes electrodeType = isActiveElectrode ? ElectrodeTypes.Active : ElectrodeTypes.Ground;

            // Invoke blocks the calling thread until the UI thread has applied the reading.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetImpedanceDelegate(this.SetImpedance), new object[] { channel, impedance, isActiveElectrode });
                return;
            }

            // Every condition here fails without a message. Missing thresholds, a missing
            // configuration, an unknown channel or an unavailable channel all leave the display as
            // it is.
            if (this.ImpedanceThresholds != null && this.ImpedanceThresholds.ContainsKey(electrodeType) && this.DeviceConfiguration != null)
            {
                // Initialize only ever stores a GNautilusDeviceConfiguration or null, so this cast
                // holds.
                var gnDeviceConfiguration = (GNautilusDeviceConfiguration)this.DeviceConfiguration;

                if (gnDeviceConfiguration.AnalogChannelsConfiguration != null && gnDeviceConfiguration.AnalogChannelsConfiguration.ContainsKey(channel) && gnDeviceConfiguration.AnalogChannelsConfiguration[channel].Available)
                {
                    // NaN and negative values count as invalid. Zero is a valid reading.
                    var isValidImpedance = !(double.IsNaN(impedance) || impedance < 0);

                    var channelControl = this[channel];
                    if (channelControl != null)
                    {
                        if (!isValidImpedance)
                        {
                            // The long tone is given only on the change to invalid, so repeated
                            // NaN or negative readings do not beep every time.
                            if (!channelControl.IsInvalidImpedanceValue)
                            {
                                channelControl.SetInvalidImpedanceValue();

                                if (this.AcousticFeedback)
                                {
                                    this.BeepAsynchronously(1000, 1500);
                                }
                            }
                        }
                        else
                        {
                            var impedanceThresholds = this.ImpedanceThresholds[electrodeType];
                            // Takes the second-highest threshold key as the boundary for contact
                            // beeps. The thresholds need at least two entries, or ElementAt
                            // throws. With keys 5000, 20000, 50000 and double.MaxValue, the
                            // boundary is 50000.
                            var redThreshold = impedanceThresholds.Keys.ElementAt(impedanceThresholds.Count - 2);
                            // This must be read before the Impedance assignment below, because the
                            // beep rules compare the old reading with the new one.
                            var previousImpedance = channelControl.Impedance;

                            // A SortedDictionary enumerates in ascending key order, so the first
                            // key at or above the reading decides the colour. With keys 5000,
                            // 20000 and 50000, a reading of 12000 takes the 20000 entry. A reading
                            // above the largest key matches nothing, so the colour, the value and
                            // the beeps all stay as they were.
                            foreach (var entry in impedanceThresholds)
                            {
                                if (impedance <= entry.Key)
                                {
                                    if (this.AcousticFeedback)
                                    {
                                        // Beeps only when the reading moves from above the
                                        // boundary to at or below it. It uses the pitch of the
                                        // matched entry and a short tone, so a steady good reading
                                        // stays silent.
                                        if (entry.Value.BeepEnabled && (previousImpedance > redThreshold && impedance <= redThreshold))
                                        {
                                            this.BeepAsynchronously(entry.Value.BeepFrequency, 100);
                                        }

                                        // Contact that gets worse by crossing above the boundary
                                        // gives the same long tone as an invalid reading. This
                                        // only happens when some threshold key still covers the
                                        // new reading.
                                        if (previousImpedance <= redThreshold && impedance > redThreshold)
                                        {
                                            this.BeepAsynchronously(1000, 1500);
                                        }
                                    }

                                    channelControl.ImpedanceColor = entry.Value.ThresholdColor;
                                    channelControl.Impedance = impedance;

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Highlights the specified channels.
        /// </summary>
        /// <remarks>If the channels are empty or null, all the channels that fall within the device configuration will be affected.</remarks>
        /// <param name="highlight">If true, highlights the specified channels. Otherwise, removes the highlighting.</param>
        /// <param name="channels">The collection of channels to highlight.</param>
        public override void HighlightChannels(bool highlight, params ushort[] channels)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectChannelsDelegate(this.HighlightChannels), new object[] { highlight, channels });
                return;
            }

            // An array can be cast straight to ICollection<ushort>. A null array stays null until
            // it is replaced below.
            var channelsToProcess = (ICollection<ushort>)channels;

            if (channels == null || channels.Length == 0)
            {
                if (this.DeviceConfiguration == null || ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration == null)
                {
                    return;
                }

                channelsToProcess = ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration.Keys;
            }

            foreach (var channel in channelsToProcess)
            {
                // An explicit channel list is used as given, with no availability check. The
                // fallback of all configured keys is limited to available channels. Channels that
                // have no control or whose control is disabled are always skipped.
                if (ReferenceEquals(channelsToProcess, channels) || (((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) && ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration[channel].Available))
                {
                    if (this[channel] != null && this[channel].Enabled)
                    {
                        // Color.Empty takes the highlight border away.
                        this[channel].FlatAppearance.BorderColor = highlight ? this.HighlightingColor : Color.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the specified channels.
        /// </summary>
        /// <remarks>If the channels are empty or null, all the channels that fall within the device configuration will be affected.</remarks>
        /// <param name="select">If true, the specified channels will be selected.</param>
        /// <param name="channels">The collection of channels to select.</param>
        public override void SelectChannels(bool select, params ushort[] channels)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectChannelsDelegate(this.SelectChannels), new object[] { select, channels });
                return;
            }

            var channelsToProcess = (ICollection<ushort>)channels;

            if (channels == null || channels.Length == 0)
            {
                if (this.DeviceConfiguration == null || ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration == null)
                {
                    return;
                }

                channelsToProcess = ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration.Keys;
            }

            foreach (var channel in channelsToProcess)
            {
                if (ReferenceEquals(channelsToProcess, channels) || (((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration.ContainsKey(channel) && ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration[channel].Available))
                {
                    if (this[channel] != null && this[channel].Enabled)
                    {
                        this[channel].Checked = select;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the specified channel has been selected.
        /// </summary>
        /// <param name="channel">The channel to check</param>
        /// <returns>True if the channel has been selected.</returns>
        public override bool IsSelected(ushort channel)
        {
            if (this.InvokeRequired)
            {
                // The result comes back boxed through Invoke and has to be unboxed.
                return (bool)this.Invoke(new IsSelectedDelegate(this.IsSelected), new object[] { channel });
            }

            // A channel with no control counts as not selected.
            if (this[channel] == null)
            {
                return false;
            }

            return this[channel].Checked;
        }

        /// <summary>
        /// Resets the channels to their default settings (impedance set to zero and not highlighted).
        /// </summary>
        public override void Reset()
        {
            if (this.DeviceConfiguration == null || ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration == null)
            {
                return;
            }

            // Only available channels are reset. With no configuration or no channel map, this
            // does nothing.
            foreach (var channelConfig in ((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration.Keys)
            {
                if (((GNautilusDeviceConfiguration)this.DeviceConfiguration).AnalogChannelsConfiguration[channelConfig].Available)
                {
                    this[channelConfig].Reset();
                }
            }
        }

        /// <summary>
        /// Gets the name of the Impedance Group Control for the specified group.
        /// </summary>
        /// <param name="group">The group to get the control name for.</param>
        /// <returns>The Impedance Group Control name.</returns>
        protected string GetImpedanceGroupControlName(int group = 1)
        {
            // For example, group 1 gives "impedanceGroup1".
            return string.Format(GNautilusImpedanceControl.ImpedanceGroupControlNameFormat, group);
        }

        /// <summary>
        /// Formats the specified impedance control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ImpedanceChannelControlFormatEventArgs"/> instance containing the event data.</param>
        private void ImpedanceChannelControl_Format(object sender, ImpedanceChannelControlFormatEventArgs e)
        {
            var channelControl = sender as ImpedanceChannelControl;

            if (channelControl != null)
            {
                // The LOW and HIGH labels replace the text only in ImpedanceValue mode, and only
                // for a valid reading that has not been reset. For example, 3500 shows "LOW",
                // 250000 keeps the default text, and 600000 shows "HIGH".
                if (channelControl.DisplayMode == ImpedanceChannelControl.DisplayModes.ImpedanceValue && !channelControl.IsInvalidImpedanceValue && !channelControl.IsReset)
                {
                    if (channelControl.Impedance <= 4000)
                    {
                        e.Value = "LOW";
                    }
                    else if (channelControl.Impedance >= 501000)
                    {
                        e.Value = "HIGH";
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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
            this.pnlGroups = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // pnlGroups
            // 
            this.pnlGroups.ColumnCount = 1;
            this.pnlGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGroups.Location = new System.Drawing.Point(0, 0);
            this.pnlGroups.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlGroups.Name = "pnlGroups";
            this.pnlGroups.RowCount = 1;
            this.pnlGroups.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlGroups.Size = new System.Drawing.Size(426, 287);
            this.pnlGroups.TabIndex = 258;
            // 
            // GNautilusImpedanceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlGroups);
            this.Name = "GNautilusImpedanceControl";
            this.Size = new System.Drawing.Size(426, 287);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The components located on the form (including the controls).
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The impedance group control panel.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel pnlGroups;

        #region Delegates

        /// <summary>
        /// Description of the Initialize asynchronous method.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration to use.</param>
        private delegate void InitializeDelegate(GNautilusDeviceConfiguration deviceConfiguration);

        /// <summary>
        /// Description of the IsSelected asynchronous method.
        /// </summary>
        /// <param name="channel">The channel to check.</param>
        /// <returns>True if the channel has been selected.</returns>
        private delegate bool IsSelectedDelegate(ushort channel);

        /// <summary>
        /// Description of the SelectChannel asynchronous method.
        /// </summary>
        /// <param name="select">True if the channel should be selected.</param>
        /// <param name="channels">The collection of channels to select.</param>
        private delegate void SelectChannelsDelegate(bool select, params ushort[] channels);

        /// <summary>
        /// Description of the SetImpedance asynchronous method.
        /// </summary>
        /// <param name="channel">The channel to set the impedance for.</param>
        /// <param name="impedance">The impedance to set for the channel.</param>
        /// <param name="isActiveElectrode">If true, the impedance is measured for the active electrode. Otherwise, the impedance is measured for the left mastoid, right mastoid or test electrode.</param>
        private delegate void SetImpedanceDelegate(ushort channel, double impedance, bool isActiveElectrode);

        #endregion
        #endregion
    }
}
