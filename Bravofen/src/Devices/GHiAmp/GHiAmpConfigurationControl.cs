/*
 * Shows a GHiAmpDeviceConfiguration in a Windows Forms panel and writes each user change straight
 * back into it. Initialize and InitializeChannels push the configuration into the controls. That
 * includes one list row per available channel and a map from channel number to row. The channel
 * settings, the reference highlight and the apply buttons all go through that map. Selecting a
 * sample rate narrows the bandpass and notch combos to that rate and resets channel filters set up
 * for other rates. When the rate really changes, it can raise SampleRateChanged so a subscriber
 * can propose a frame length. Initialize, InitializeChannels, UpdateStatusBar and the
 * CommonReferenceChannel setter marshal to the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Drawing;

namespace Bravofen.Devices.GHiAmp
{
    /// <summary>
    /// Overrides ReadOnly, Initialize and ValidateSettings from ConfigurationControl. Most handlers
    /// cast the base DeviceConfiguration to GHiAmpDeviceConfiguration and use it at once, so a
    /// configuration must be set before the user can change anything.
    /// </summary>
    public class GHiAmpConfigurationControl : ConfigurationControl
    {
        #region Constants

        /// <summary>
        /// Compared with Equals against combo items, so a boxed ushort channel number never matches
        /// it.
        /// </summary>
        private const string NoneEntryString = "none";

        #endregion

        #region Members

        /// <summary>
        /// Backing field for ReadOnly; it is only stored here and passed on to the child controls
        /// by the setter.
        /// </summary>
        private bool         _readOnly;
        /// <summary>
        /// Compared in the setter against the new value to decide whether the layout must shift.
        /// </summary>
        private bool         _allowAdjustableFrameLength;

        /// <summary>
        /// A null list leaves the rate combo empty, and the selection handler then keeps the rate
        /// at 0.
        /// </summary>
        private IList<float> _sampleRates;
        /// <summary>
        /// Holds filters for every rate; the combo shows only the subset that
        /// cbSampleRate_SelectedIndexChanged builds for the current rate.
        /// </summary>
        private IList<FilterInfo> _bandpassFilters;
        private IList<FilterInfo> _notchFilters;
        /// <summary>
        /// Also serves as the list of values a SampleRateChanged subscriber may pick from, because
        /// OnSampleRateChanged ignores any frame size not in it.
        /// </summary>
        private IList<uint>  _frameLengths;

        /// <summary>
        /// Maps one-based channel numbers to list view row indices. Only available channels get a
        /// row, so the two numbers can differ. The handlers go back from a row to its channel with
        /// GetKeysForValue and take the first key.
        /// </summary>
        private SerializableDictionary<int, int> _channelIndexToListIndexMap;

        #endregion

        /// <summary>
        /// Raised only through OnSampleRateChanged. That happens from the sample rate handler when
        /// the chosen rate differs from the configured one and the frame length row is shown.
        /// </summary>
        public event SampleRateChangedEventHandler SampleRateChanged;

        /// <summary>
        /// The frame size is read from the args after the handlers have run. It is applied only
        /// when it is one of the offered frame lengths, so any other value leaves BufferSize and
        /// the combo unchanged. With no subscribers nothing is applied.
        /// </summary>
        protected void OnSampleRateChanged(SampleRateChangedEventArgs e)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // subscriber list.
            SampleRateChangedEventHandler handler = SampleRateChanged;

            if (handler != null)
            {
                handler(this, e);

                // With frame lengths {8, 16, 32}, a handler that sets 16 makes BufferSize 16 and
                // selects 16. A handler that sets 20 changes nothing.
                if (_frameLengths != null
                 && e.FrameSize.HasValue
                 && _frameLengths.Contains(e.FrameSize.Value))
                {
                    ((GHiAmpDeviceConfiguration)DeviceConfiguration).BufferSize = e.FrameSize.Value;
                    // The nullable value boxes to a plain uint, so it matches the uint items of
                    // the data source.
                    cbFrameLength.SelectedItem = e.FrameSize;
                }
            }
        }

        #region Properties

        /// <summary>
        /// Only direct children are touched. The channel list switches to its own read-only mode
        /// rather than being disabled. Controls inside the group boxes, such as the Master box and
        /// the test signal inputs, keep their own Enabled flag.
        /// </summary>
        public override bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;

                foreach (Control control in Controls)
                {
                    if (control == lvChannelSettings)
                    {
                        lvChannelSettings.ReadOnly = _readOnly;
                    }
                    else
                    {
                        // A disabled group box greys out everything inside it, so its inner
                        // controls cannot be used while read-only even though their own flags stay
                        // set.
                        control.Enabled = !_readOnly;
                    }
                }
            }
        }

        public bool AllowAdjustableFrameLength
        {
            get { return _allowAdjustableFrameLength; }
            set
            {
                // Visibility is applied on every set, even when the value does not change.
                lblFrameLength.Visible = value;
                cbFrameLength.Visible = value;

                if (value != _allowAdjustableFrameLength)
                {
                    // Showing the frame length row makes the amplifier group 27 pixels taller and
                    // pushes the three groups below down by the same amount; hiding reverses it.
                    // Shifting only on a real change keeps repeated sets from adding up.
                    int movePosition = (value ? +1 : -1) * 27;

                    gbAmplifierSettings.Height += movePosition;

                    gbOptions.Location       = new Point(gbOptions.Location.X,       gbOptions.Location.Y       + movePosition);
                    gbTestMode.Location      = new Point(gbTestMode.Location.X,      gbTestMode.Location.Y      + movePosition);
                    gbChannelSettings.Location = new Point(gbChannelSettings.Location.X, gbChannelSettings.Location.Y + movePosition);
                }

                // Stored only after the shift, so the comparison above still sees the previous
                // value.
                _allowAdjustableFrameLength = value;
            }
        }

        public IList<float> SampleRates
        {
            get { return _sampleRates; }
            set
            {
                _sampleRates = value;

                // Re-runs the whole initialization with the current configuration, so the channel
                // rows are kept while the combos are refilled.
                Initialize((GHiAmpDeviceConfiguration)_deviceConfiguration, _sampleRates, _bandpassFilters, _notchFilters);
            }
        }

        public IList<FilterInfo> BandpassFilters
        {
            get { return _bandpassFilters; }
            set
            {
                _bandpassFilters = value;

                // Initialize swaps a null list for a single no-filter entry, so after setting null
                // this getter returns that one-entry list rather than null.
                Initialize((GHiAmpDeviceConfiguration)_deviceConfiguration, _sampleRates, _bandpassFilters, _notchFilters);
            }
        }

        public IList<FilterInfo> NotchFilters
        {
            get { return _notchFilters; }
            set
            {
                _notchFilters = value;

                Initialize((GHiAmpDeviceConfiguration)_deviceConfiguration, _sampleRates, _bandpassFilters, _notchFilters);
            }
        }

        public IList<uint> FrameLengths
        {
            get { return _frameLengths; }
            set
            {
                _frameLengths = value;
                // Binding a new data source replaces every item of the combo; a null list leaves
                // it empty.
                cbFrameLength.DataSource = _frameLengths;

                if (_frameLengths != null
                 && base.DeviceConfiguration != null
                 && _frameLengths.Contains(((GHiAmpDeviceConfiguration)base.DeviceConfiguration).BufferSize))
                {
                    // BufferSize is a uint, so the boxed value equals the matching uint item of
                    // the data source.
                    cbFrameLength.SelectedItem = ((GHiAmpDeviceConfiguration)base.DeviceConfiguration).BufferSize;
                }
            }
        }

        /// <summary>
        /// -1 means no common reference. The combo holds the string "none" plus boxed UInt16
        /// channel numbers, so the getter unboxes as UInt16; any other boxed type would make the
        /// cast throw.
        /// </summary>
        public int CommonReferenceChannel
        {
            get
            {
                // SelectedItem is null right after InitializeChannels clears the combo, which also
                // reads as -1.
                if (cbCommonReference.SelectedItem != null
                 && !cbCommonReference.SelectedItem.Equals(NoneEntryString))
                {
                    return (UInt16)cbCommonReference.SelectedItem;
                }

                return -1;
            }
            set
            {
                // Items.Contains compares with Equals, so the value must be boxed as ushort to
                // match the stored channel numbers; a boxed int would never be found.
                if (value != -1
                 && !cbCommonReference.Items.Contains((ushort)value))
                {
                    // With channels 1, 2 and 4 available, setting 3 throws. Setting -2 casts to
                    // 65534 in unchecked arithmetic and throws too, unless such a channel exists.
                    throw new ArgumentOutOfRangeException("CommonReferenceChannel", value, "Channel number (one-based) is not provided by the device.");
                }

                // For -1 the unchecked cast gives 65535, which is then replaced by the "none"
                // entry below.
                object valueToSet = (ushort)value;
                if (value == -1)
                {
                    valueToSet = NoneEntryString;
                }

                // Setting SelectedItem from code does not raise SelectionChangeCommitted, so the
                // bulk overwrite of bipolar partners only runs for a user's choice.
                if (cbCommonReference.InvokeRequired)
                {
                    // Invoke waits until the UI thread has run the assignment, so the repaint and
                    // the status text below see the new selection.
                    cbCommonReference.Invoke(new MethodInvoker(delegate { cbCommonReference.SelectedItem = valueToSet; }));
                }
                else
                {
                    cbCommonReference.SelectedItem = valueToSet;
                }

                // Repaint so DrawSubItem moves the reference highlight to the new row.
                lvChannelSettings.Invalidate();
                // The status text reads this property back, so it names the reference just set.
                UpdateStatusBar();
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// The list fields are filled first because the Initialize overload that takes a base
        /// configuration reads its lists from these fields, not from parameters.
        /// DeviceConfiguration is assigned before FrameLengths because that setter reads
        /// BufferSize.
        /// </summary>
        public GHiAmpConfigurationControl(GHiAmpDeviceConfiguration deviceConfiguration, IList<float> sampleRates, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, IList<uint> frameLengths)
        {
            // Runs first because every later step reads or writes the designer's controls.
            InitializeComponent();

            _sampleRates          = sampleRates;
            _bandpassFilters      = bandpassFilters;
            _notchFilters         = notchFilters;
            // Set to true to match the designer layout, which already makes room for the frame
            // length row; the setter's 27-pixel shift depends on this starting value.
            _allowAdjustableFrameLength = true;

            DeviceConfiguration   = deviceConfiguration;
            FrameLengths          = frameLengths;

            // Enables every direct child and puts the channel list into edit mode.
            ReadOnly              = false;

            // With no configuration the list has no rows and the reference combo no selection, so
            // the text reads "0 of 0 channels selected for data acquisition".
            UpdateStatusBar();
        }

        public GHiAmpConfigurationControl(IList<float> sampleRates, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, IList<uint> frameLengths)
            : this(null, sampleRates, bandpassFilters, notchFilters, frameLengths)
        {
        }

        public GHiAmpConfigurationControl(IList<float> sampleRates, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters)
            : this(null, sampleRates, bandpassFilters, notchFilters, null)
        {
        }

        public GHiAmpConfigurationControl(GHiAmpDeviceConfiguration deviceConfiguration)
            : this(deviceConfiguration, null, null, null, null)
        {
        }

        /// <summary>
        /// Every constructor ends in the five-argument one; arguments it does not take are passed
        /// as null.
        /// </summary>
        public GHiAmpConfigurationControl()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Rejects configurations of another device type. A null configuration is accepted and
        /// leaves the channel list empty.
        /// </summary>
        protected override void Initialize(DeviceConfiguration deviceConfiguration)
        {
            // A null configuration passes this check, and the as-cast below turns it into a null
            // GHiAmpDeviceConfiguration.
            if (deviceConfiguration != null
             && !(deviceConfiguration is GHiAmpDeviceConfiguration))
            {
                throw new ArgumentException("Specified device configuration doesn't match the supported device type.", "deviceConfiguration");
            }

            Initialize(deviceConfiguration as GHiAmpDeviceConfiguration, _sampleRates, _bandpassFilters, _notchFilters);
        }

        protected void Initialize(GHiAmpDeviceConfiguration deviceConfiguration, IList<float> sampleRates, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters)
        {
            // Re-enters this method on the UI thread with the same four arguments; the calling
            // thread waits for it.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { Initialize(deviceConfiguration, sampleRates, bandpassFilters, notchFilters); }));
            }
            else
            {
                // A missing filter list becomes a single no-filter entry, so the combo always has
                // an item and narrowing by sample rate keeps at least that one.
                if (bandpassFilters == null)
                {
                    bandpassFilters = new List<FilterInfo>();
                    bandpassFilters.Add(FilterInfo.CreateNoFilter());
                }

                if (notchFilters == null)
                {
                    notchFilters = new List<FilterInfo>();
                    notchFilters.Add(FilterInfo.CreateNoFilter());
                }

                _sampleRates = sampleRates;
                _bandpassFilters = bandpassFilters;
                _notchFilters = notchFilters;

                // Cleared before refilling, so repeated calls from the list setters never
                // duplicate rates.
                cbSampleRate.Items.Clear();
                if (sampleRates != null)
                {
                    foreach (float sampleRate in sampleRates)
                    {
                        // Rates are listed as text and the configured rate is matched by its
                        // ToString text, so 512 as float or as uint both read "512". Rates must be
                        // whole numbers, because the selection handler parses the text with
                        // uint.Parse.
                        cbSampleRate.Items.Add(sampleRate.ToString());
                    }
                }

                // Binds the full lists first; the sample rate handler later rebinds narrowed
                // copies once a rate is selected.
                cbBandpass.DataSource = bandpassFilters;
                cbNotch.DataSource = notchFilters;

                cbBandpass.DisplayMember = "Description";
                cbNotch.DisplayMember = "Description";

                // With a default list this selects its single no-filter entry.
                if (cbBandpass.Items.Count > 0)
                {
                    cbBandpass.SelectedIndex = 0;
                }

                if (cbNotch.Items.Count > 0)
                {
                    cbNotch.SelectedIndex = 0;
                }

                try
                {
                    // Rows and the map are rebuilt only for a null or different configuration.
                    // Passing the current one again refreshes the combos but keeps the channel
                    // rows.
                    if (deviceConfiguration == null
                     || !deviceConfiguration.Equals(_deviceConfiguration))
                    {
                        _deviceConfiguration = deviceConfiguration;
                        // A fresh map instance is made here, and InitializeChannels also clears it
                        // before filling.
                        _channelIndexToListIndexMap = new SerializableDictionary<int, int>();
                        InitializeChannels(deviceConfiguration);
                    }

                    // Each initialization resets the bipolar combo and the common reference to
                    // none; per-channel bipolar partners in the configuration are not touched.
                    cbBipolar.SelectedItem = NoneEntryString;
                    // Runs after InitializeChannels, so the combo already holds "none" and setting
                    // -1 never throws; it also refreshes the status text.
                    CommonReferenceChannel = -1;

                    if (deviceConfiguration != null)
                    {
                        // If this assignment changes the index, SelectedIndexChanged already runs
                        // the handler once. The direct call below makes sure it also runs when the
                        // index stays the same.
                        cbSampleRate.SelectedItem = deviceConfiguration.SampleRate.ToString();
                        // Has an effect only when FrameLengths has bound a list that contains this
                        // BufferSize.
                        cbFrameLength.SelectedItem = deviceConfiguration.BufferSize;

                        if (cbSampleRate.SelectedItem != null)
                        {
                            // The handler is also run directly so the filter combos are narrowed
                            // to this rate and channel filters for other rates are reset. Because
                            // the configuration already holds this rate, it raises no
                            // SampleRateChanged.
                            cbSampleRate_SelectedIndexChanged(cbSampleRate, new EventArgs());
                        }

                        // These assignments raise the CheckedChanged handlers, which write the
                        // same values back into the configuration.
                        cbMaster.Checked = !deviceConfiguration.IsSlave;
                        cbTrigger.Checked = deviceConfiguration.TriggerLineEnabled;
                        cbCounter.Checked = deviceConfiguration.CounterEnabled;
                        cbHold.Checked = deviceConfiguration.HoldEnabled;

                        // Setting the check box runs cbTestsignal_CheckedChanged, which enables or
                        // disables the frequency input to match.
                        cbTestsignal.Checked = deviceConfiguration.InternalSignalGeneratorSettings.Enabled;
                        // The wave shape is matched by its enum name, and the designer lists only
                        // "Square".
                        cbWaveShape.SelectedItem = deviceConfiguration.InternalSignalGeneratorSettings.WaveShape.ToString();
                        // Assigning a NumericUpDown a value outside its Minimum to Maximum throws;
                        // like any failure in this block it is rewrapped as an ArgumentException
                        // for deviceConfiguration.
                        nudFrequency.Value = (decimal)deviceConfiguration.InternalSignalGeneratorSettings.Frequency;
                        nudAmplitude.Value = (decimal)deviceConfiguration.InternalSignalGeneratorSettings.Amplitude;
                        nudOffset.Value = (decimal)deviceConfiguration.InternalSignalGeneratorSettings.Offset;
                    }

                    // Comes last so the count reflects the Acquire flags of the rebuilt rows.
                    UpdateStatusBar();
                }
                catch (Exception ex)
                {
                    // The original failure stays available as the inner exception.
                    throw new ArgumentException("Couldn't initialize control with the specified device configuration.", "deviceConfiguration", ex);
                }
            }
        }

        /// <summary>
        /// "none" is always the first entry of both channel combos, so they still hold one item
        /// when there are no channels.
        /// </summary>
        protected void InitializeChannels(GHiAmpDeviceConfiguration deviceConfiguration)
        {
            if (InvokeRequired)
            {
                // Runs this method again on the UI thread; the calling thread waits for it.
                Invoke(new InitializeDelegate(InitializeChannels), deviceConfiguration);
            }
            else
            {
                // Everything is cleared so row indices restart at 0 and no stale channel stays in
                // the combos.
                _channelIndexToListIndexMap.Clear();
                cbCommonReference.Items.Clear();
                cbBipolar.Items.Clear();
                lvChannelSettings.Items.Clear();
                lvChannelSettings.Groups.Clear();

                cbCommonReference.Items.Add(NoneEntryString);
                cbBipolar.Items.Add(NoneEntryString);

                // In these cases the combos hold only "none" and the list has no rows or groups.
                if (deviceConfiguration == null
                 || deviceConfiguration.AnalogChannelsConfiguration == null
                 || deviceConfiguration.AnalogChannelsConfiguration.Count == 0)
                {
                    return;
                }

                //---Initialize Channel Groups -----------------------------------------
                if (deviceConfiguration.ChannelsPerGroup != null)
                {
                    // Group headers are lettered from 'A' and numbered one-based. With
                    // ChannelsPerGroup {16, 16} they read "Group A (channel 1...16)" and "Group B
                    // (channel 17...32)".
                    int num = 1;
                    // Groups are added in order, so index i in Groups matches ChannelsPerGroup[i],
                    // which the channel loop below relies on.
                    for (int i = 0; i < deviceConfiguration.ChannelsPerGroup.Length; i++)
                    {
                        lvChannelSettings.Groups.Add(new ListViewGroup(string.Format("channelGroup{0}", i), string.Format("Group {0} (channel {1}...{2})",
                                                                                                                     Convert.ToChar(i + 65), num, (num + deviceConfiguration.ChannelsPerGroup[i] - 1))));
                        num += deviceConfiguration.ChannelsPerGroup[i];
                    }
                }


                //---Initialize Channels -----------------------------------------
                foreach (KeyValuePair<UInt16, GHiAmpAnalogChannelConfiguration> channel in deviceConfiguration.AnalogChannelsConfiguration)
                {
                    // Keys are ushort channel numbers; rows are created in the dictionary's
                    // enumeration order.
                    var channelNumber = channel.Key;
                    var channelInfo   = channel.Value;

                    // Unavailable channels get no row, no map entry and no combo item, so they can
                    // never be chosen as reference or bipolar partner.
                    if (channelInfo.Available)
                    {
                        //---decide to which group add the channel and how to name it ------------
                        int groupIndex             = 0;
                        // Walks the group sizes to find the first group whose end lies past the
                        // channel number. With ChannelsPerGroup {16, 16}, channel 20 fails the
                        // first group (end 17), then ends in group 1 (end 33, start 17) and is
                        // shown as "4 in group".
                        int actualGroupEndPosition = 1;
                        int actualGroupPosition    = 1;
                        // Without ChannelsPerGroup the row gets no group and the positions stay 1,
                        // so channel 7 reads "Channel 7 (7 in group)".
                        if (deviceConfiguration.ChannelsPerGroup != null)
                        {
                            // A channel past the last group leaves groupIndex at 0 but keeps the
                            // last group's start. With {16, 16}, channel 40 goes into group A as
                            // "24 in group".
                            for (int i = 0; i < deviceConfiguration.ChannelsPerGroup.Length; i++)
                            {
                                actualGroupEndPosition += deviceConfiguration.ChannelsPerGroup[i];
                                actualGroupPosition     = actualGroupEndPosition - deviceConfiguration.ChannelsPerGroup[i];
                                if (channelNumber < actualGroupEndPosition)
                                {
                                    groupIndex = i;
                                    break;
                                }
                            }
                        }

                        //--- configure the channel view -----------------
                        var viewItem = new ListViewItem(string.Format("Channel {0}  ({1} in group)", channelNumber, channelNumber - actualGroupPosition + 1), (groupIndex < lvChannelSettings.Groups.Count) ? lvChannelSettings.Groups[groupIndex] : null);
                        viewItem.Checked = channelInfo.Acquire;
                        // Column 1 is the Acquire check box column and stays empty text. The
                        // handlers rely on columns 2, 3 and 4 being bipolar, bandpass and notch. A
                        // BipolarChannel of 0 shows as "none".
                        viewItem.SubItems.Add(string.Empty);
                        viewItem.SubItems.Add((channelInfo.BipolarChannel == 0) ? NoneEntryString : channelInfo.BipolarChannel.ToString());
                        viewItem.SubItems.Add(channelInfo.BandpassFilter.Description);
                        viewItem.SubItems.Add(channelInfo.NotchFilter.Description);


                        //---add channel to view -----------------
                        _channelIndexToListIndexMap.Add(channelNumber, lvChannelSettings.Items.Count);
                        lvChannelSettings.Items.Add(viewItem);

                        // The boxed ushort added here is what CommonReferenceChannel and
                        // btnApplyBipolar_Click cast back to ushort.
                        cbCommonReference.Items.Add(channelNumber);
                        cbBipolar.Items.Add(channelNumber);
                    }
                }
            }
        }

        #endregion

        #region Misc Methods

        /// <summary>
        /// Slave mode is rejected first. After that, at least one channel must be both available
        /// and set to acquire; an empty channel set fails with the message.
        /// </summary>
        public override bool ValidateSettings()
        {
            // ValidateSettings requires a configuration to be set; every check below reads it.
            var deviceConfiguration = (GHiAmpDeviceConfiguration)DeviceConfiguration;
            bool noChannelSelectedForAcquisition = true;

            if (deviceConfiguration.IsSlave)
            {
                MessageBox.Show(this, string.Format("Device '{0}' must be set to master mode. Slave mode is not supported by g.HIamp devices.", deviceConfiguration.SerialNumber),
                                string.Format("{0} - Configuration Error", deviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Stops at the first channel that is both available and acquiring; unavailable
            // channels never count, even when Acquire is set.
            foreach (var channelInfo in deviceConfiguration.AnalogChannelsConfiguration.Values)
            {
                if (channelInfo.Available
                 && channelInfo.Acquire)
                {
                    noChannelSelectedForAcquisition = false;
                    break;
                }
            }

            if (noChannelSelectedForAcquisition)
            {
                MessageBox.Show(this, string.Format("At least one channel must be selected for acquisition for device '{0}'.", deviceConfiguration.SerialNumber),
                                string.Format("{0} - Configuration Error", deviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts list rows, so only available channels appear in either number.
        /// </summary>
        protected void UpdateStatusBar()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateStatusBar));
            }
            else
            {
                var statusString = new StringBuilder();

                // Only list rows are counted, for example "12 of 32 channels selected for data
                // acquisition with common reference on channel 5".
                statusString.AppendFormat("{0} of {1} channels selected for data acquisition", lvChannelSettings.CheckedItems.Count, lvChannelSettings.Items.Count);

                if (CommonReferenceChannel != -1)
                {
                    statusString.AppendFormat(" with common reference on channel {0}", CommonReferenceChannel);
                }


                statusLabel.Text = statusString.ToString();
            }
        }

        #endregion
        #region Event Handler

        #region Channel Settings

        /// <summary>
        /// Only the common reference row is painted here, and only while it is not selected, so the
        /// selection highlight still shows on it.
        /// </summary>
        private void lvChannelSettings_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // The reference channel always has a map entry, because only available channels enter
            // the reference combo and each of them gets a row.
            if (CommonReferenceChannel != -1
             && _channelIndexToListIndexMap[CommonReferenceChannel] == e.ItemIndex
             && !lvChannelSettings.Items[e.ItemIndex].Selected)
            {
                // This runs for each sub item of the reference row, so the whole row gets a light
                // blue background with its text drawn over it.
                e.Graphics.FillRectangle(Brushes.LightBlue, e.Bounds);
                e.DrawText();
            }
        }

        /// <summary>
        /// Maps the row back to its channel through the first key for that row index and copies the
        /// check state into Acquire.
        /// </summary>
        private void lvChannelSettings_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue(e.Item.Index)[0]].Acquire = e.Item.Checked;
            UpdateStatusBar();
        }

        /// <summary>
        /// With no rates listed, the rate stays 0 and only filters marked as no filter, or with
        /// rate 0, remain offered. Channel filters set up for another rate are reset to no filter,
        /// and their row text is updated.
        /// </summary>
        private void cbSampleRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // New lists each time, so the combos are rebound to fresh sources rather than changed
            // in place.
            var bandpassFilters    = new List<FilterInfo>();
            var notchFilters       = new List<FilterInfo>();

            uint sampleRate = 0;
            bool enforceFrameSizeUpdate = false;
            if (cbSampleRate.Items.Count > 0)
            {
                sampleRate = uint.Parse(cbSampleRate.SelectedItem.ToString());
                // Compared before overwriting, so a frame size update is only offered when the
                // rate really changed.
                enforceFrameSizeUpdate = !(((GHiAmpDeviceConfiguration)DeviceConfiguration).SampleRate == sampleRate);
                ((GHiAmpDeviceConfiguration)DeviceConfiguration).SampleRate = sampleRate;
            }

            // With rates 256 and 512 and a list holding no filter, two 256 filters and one 512
            // filter, choosing 512 leaves no filter plus the 512 filter.
            foreach (var bandpassFilter in _bandpassFilters)
            {
                if (bandpassFilter.IsNoFilter
                 || bandpassFilter.SampleRate == sampleRate)
                {
                    bandpassFilters.Add(bandpassFilter);
                }
            }
            cbBandpass.DataSource = bandpassFilters;

            foreach (FilterInfo notchFilter in _notchFilters)
            {
                if (notchFilter.IsNoFilter
                 || notchFilter.SampleRate == sampleRate)
                {
                    notchFilters.Add(notchFilter);
                }
            }
            cbNotch.DataSource = notchFilters;

            // Walks all channels, including unavailable ones; only available ones have a row,
            // which is why the list text is updated only for them.
            foreach (var channelConfiguration in ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration)
            {
                if (!channelConfiguration.Value.BandpassFilter.IsNoFilter
                 && channelConfiguration.Value.BandpassFilter.SampleRate != sampleRate)
                {
                    channelConfiguration.Value.BandpassFilter = FilterInfo.CreateNoFilter();
                    if (channelConfiguration.Value.Available)
                    {
                        lvChannelSettings.Items[_channelIndexToListIndexMap[channelConfiguration.Key]].SubItems[3].Text = channelConfiguration.Value.BandpassFilter.Description;
                    }
                }

                if (!channelConfiguration.Value.NotchFilter.IsNoFilter
                 && channelConfiguration.Value.NotchFilter.SampleRate != sampleRate)
                {
                    channelConfiguration.Value.NotchFilter = FilterInfo.CreateNoFilter();
                    if (channelConfiguration.Value.Available)
                    {
                        lvChannelSettings.Items[_channelIndexToListIndexMap[channelConfiguration.Key]].SubItems[4].Text = channelConfiguration.Value.NotchFilter.Description;
                    }
                }
            }

            // Initialize calls this handler with the rate already configured, so it raises nothing
            // from there.
            if (this.AllowAdjustableFrameLength
             && enforceFrameSizeUpdate)
            {
                // Casts to null when no frame length is selected.
                this.OnSampleRateChanged(new SampleRateChangedEventArgs(sampleRate, (uint?)cbFrameLength.SelectedItem));
            }
        }

        /// <summary>
        /// Any answer but Yes (No, Cancel or closing the box) resets the reference to none and
        /// leaves every channel's bipolar partner as it was. On Yes, with reference 5, channel 5
        /// gets none and every other row gets 5; choosing "none" sets every row to 0.
        /// </summary>
        private void cbCommonReference_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires after the combo has taken the user's choice, so
            // CommonReferenceChannel below already returns the new value.
            if (MessageBox.Show(this, "Do you really want to overwrite the bipolar channel setting of all channels to the selected common reference channel?",
                                string.Format("{0} - Common Reference Confirmation", DeviceConfiguration.SerialNumber), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)
             != DialogResult.Yes)
            {
                // The combo goes back to "none", not to the reference that was chosen before.
                CommonReferenceChannel = -1;
                return;
            }

            foreach (ListViewItem item in lvChannelSettings.Items)
            {
                // Every row has exactly one channel in the map, so the first key is that row's
                // channel.
                ushort currentChannelNumber = (ushort)_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0];
                ushort bipolar = (ushort)((CommonReferenceChannel == -1 || currentChannelNumber == CommonReferenceChannel) ? 0 : CommonReferenceChannel);

                ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[currentChannelNumber].BipolarChannel = bipolar;
                item.SubItems[2].Text                                                                                               = (bipolar == 0) ? NoneEntryString : bipolar.ToString();
            }

            // Repaints so the highlight moves to the new reference row.
            lvChannelSettings.Invalidate();
            UpdateStatusBar();
        }

        /// <summary>
        /// Any exception while setting BufferSize is reported as a frame length the device does not
        /// accept.
        /// </summary>
        private void cbFrameLength_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                // Nothing is written while the frame length row is hidden or no item is chosen.
                if (AllowAdjustableFrameLength
                 && cbFrameLength.SelectedItem != null)
                {
                    ((GHiAmpDeviceConfiguration)DeviceConfiguration).BufferSize = (uint)cbFrameLength.SelectedItem;
                }
            }
            catch
            {
                // BufferSize is not reset here, and the combo keeps showing the rejected frame
                // length.
                MessageBox.Show(this, string.Format("Device '{0}' doesn't accept a frame length of {1}.", ((GHiAmpDeviceConfiguration)DeviceConfiguration).SerialNumber, (uint)cbFrameLength.SelectedItem),
                                string.Format("{0} - Configuration Error", ((GHiAmpDeviceConfiguration)DeviceConfiguration).SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
        #region Amplifier Settings

        /// <summary>
        /// Checked means master; ValidateSettings rejects the opposite, IsSlave true. The designer
        /// leaves this check box disabled, so only code changes it.
        /// </summary>
        private void cbMaster_CheckedChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).IsSlave = !cbMaster.Checked;
        }

        /// <summary>
        /// Copies the trigger check box into TriggerLineEnabled; Initialize sets it from the
        /// configuration.
        /// </summary>
        private void cbTrigger_CheckedChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).TriggerLineEnabled = cbTrigger.Checked;
        }

        /// <summary>
        /// Copies the counter check box into CounterEnabled.
        /// </summary>
        private void cbCounter_CheckedChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).CounterEnabled = cbCounter.Checked;
        }

        /// <summary>
        /// The designer attaches this handler to cbHold, so it stores the hold check box in
        /// HoldEnabled.
        /// </summary>
        private void cbShortcut_CheckedChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).HoldEnabled = cbHold.Checked;
        }

        #endregion
        #region Test Mode

        /// <summary>
        /// Only the frequency input follows the check box; wave shape, amplitude and offset inputs
        /// stay disabled whatever its state.
        /// </summary>
        private void cbTestsignal_CheckedChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).InternalSignalGeneratorSettings.Enabled = cbTestsignal.Checked;

            lblWaveShape.Enabled = cbTestsignal.Checked;
            cbWaveShape.Enabled = false;

            lblAmplitude.Enabled = cbTestsignal.Checked;
            nudAmplitude.Enabled = false;

            lblOffset.Enabled = cbTestsignal.Checked;
            nudOffset.Enabled = false;

            lblFrequency.Enabled = cbTestsignal.Checked;
            nudFrequency.Enabled = cbTestsignal.Checked;
        }

        /// <summary>
        /// Enum.Parse ignores case here and throws if the text names no WaveShapes member.
        /// </summary>
        private void cbWaveShape_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).InternalSignalGeneratorSettings.WaveShape = (SignalGeneratorConfiguration.WaveShapes)Enum.Parse(typeof(SignalGeneratorConfiguration.WaveShapes), cbWaveShape.SelectedItem.ToString(), true);
        }

        /// <summary>
        /// A fractional value is rounded and written back. That assignment raises ValueChanged
        /// again, and the second pass stores the whole number. Decimal rounding goes to even: 12.6
        /// gives 13, 12.5 gives 12.
        /// </summary>
        private void nudFrequency_ValueChanged(object sender, EventArgs e)
        {
            if (nudFrequency.Value != Math.Truncate(nudFrequency.Value))
            {
                nudFrequency.Value = Math.Round(nudFrequency.Value);
                return;
            }
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).InternalSignalGeneratorSettings.Frequency = (double)nudFrequency.Value;
        }

        /// <summary>
        /// The designer gives this input equal Minimum, Maximum and Value, so it can only hold that
        /// single amplitude.
        /// </summary>
        private void nudAmplitude_ValueChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).InternalSignalGeneratorSettings.Amplitude = (double)nudAmplitude.Value;
        }

        /// <summary>
        /// Like the amplitude input, the designer gives the offset equal Minimum, Maximum and
        /// Value.
        /// </summary>
        private void nudOffset_ValueChanged(object sender, EventArgs e)
        {
            ((GHiAmpDeviceConfiguration)DeviceConfiguration).InternalSignalGeneratorSettings.Offset = (double)nudOffset.Value;
        }

        #endregion
        #region Buttons

        /// <summary>
        /// With nothing highlighted the message is shown and the loop below has no rows to change.
        /// </summary>
        private void btnApplyBipolar_Click(object sender, EventArgs e)
        {
            if (lvChannelSettings.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ((Button)sender).Text + "'.",
                                string.Format("{0} - Channel-specific Settings", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // The combo selection is read on each pass, so every highlighted row gets the same
            // partner.
            foreach (ListViewItem item in lvChannelSettings.SelectedItems)
            {
                // The combo holds "none" or boxed ushort channel numbers; "none" is stored as
                // partner 0.
                ushort value = (ushort)(cbBipolar.SelectedItem.Equals(NoneEntryString) ? 0 : (ushort)cbBipolar.SelectedItem);

                ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0]].BipolarChannel = value;
                // The row shows the combo text, "none" or the channel number, matching what
                // InitializeChannels writes for partner 0.
                item.SubItems[2].Text                                                                                                                                          = cbBipolar.SelectedItem.ToString();

                // Applying a partner other than the current reference clears the common reference,
                // since the rows no longer all share it.
                if (value != CommonReferenceChannel)
                {
                    // Resets the reference combo through the property, which also repaints the
                    // list and updates the status text.
                    CommonReferenceChannel = -1;
                }
            }
        }

        private void btnApplyBandpass_Click(object sender, EventArgs e)
        {
            if (lvChannelSettings.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ((Button)sender).Text + "'.",
                     string.Format("{0} - Channel-specific Settings", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            foreach (ListViewItem item in lvChannelSettings.SelectedItems)
            {
                // Taken from the combo that was narrowed to the current sample rate.
                var filter = (FilterInfo)cbBandpass.SelectedItem;

                ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0]].BandpassFilter = filter;
                // The row shows the filter's Description, just as InitializeChannels does.
                item.SubItems[3].Text                                                                                                                                            = filter.Description;
            }
        }

        private void btnApplyNotch_Click(object sender, EventArgs e)
        {
            if (lvChannelSettings.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ((Button)sender).Text + "'.",
                                string.Format("{0} - Channel-specific Settings", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            foreach (ListViewItem item in lvChannelSettings.SelectedItems)
            {
                // Works like the bandpass button, taking the notch combo already narrowed to the
                // current rate and writing NotchFilter and column 4.
                var filter = (FilterInfo)cbNotch.SelectedItem;

                ((GHiAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0]].NotchFilter = filter;
                item.SubItems[4].Text                                                                                                                                      = filter.Description;
            }
        }

        #endregion

        #endregion

        #region Windows Form Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container, then lets the base control dispose the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Container for designer components; Dispose releases it when it is not null.
        /// </summary>
        private IContainer      components;
        private GroupBox        gbChannelSettings;
        /// <summary>
        /// Labels of the channel settings group, which also holds the bipolar, bandpass and notch
        /// combos and their apply buttons.
        /// </summary>
        private Label           lblNotch, lblBandpass, lblBipolar;
        private ComboBox        cbNotch, cbBandpass;
        private Button          btnApplyNotch, btnApplyBandpass, btnApplyBipolar;

        private GroupBox        gbAmplifierSettings;
        private Label           lblSampleRate;
        private ComboBox        cbSampleRate;
        private CheckBox        cbCounter;
        private GroupBox        gbTestMode;
        private NumericUpDown   nudFrequency;
        private Label           lblFrequency;
        private CheckBox        cbHold;
        private CheckBox        cbMaster;
        private CheckBox        cbTestsignal;
        private Label           lblCommonReference;
        private ComboBox        cbCommonReference;
        private StatusStrip     statusBar;
        private ComboBox        cbBipolar;
        private ToolStripStatusLabel statusLabel;
        private GroupBox        gbOptions;
        private NumericUpDown   nudOffset;
        private Label           lblWaveShape;
        private ComboBox        cbWaveShape;
        private Label           lblAmplitude;
        private NumericUpDown   nudAmplitude;
        private Label           lblOffset;
        private CheckBox cbTrigger;
        /// <summary>
        /// The designer puts this list's check boxes in column 1 and turns on owner drawing, so
        /// lvChannelSettings_DrawSubItem is called for each sub item.
        /// </summary>
        private CheckBoxColumnListView lvChannelSettings;
        private ColumnHeader    channelHeader;
        private ColumnHeader    acquireHeader;
        private ColumnHeader    bipolarHeader;
        private ColumnHeader    bandpassHeader;
        private ColumnHeader    notchHeader;
        private Label           lblFrameLength;
        /// <summary>
        /// Shown or hidden together with lblFrameLength by AllowAdjustableFrameLength.
        /// </summary>
        private ComboBox        cbFrameLength;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbChannelSettings = new System.Windows.Forms.GroupBox();
            this.cbBipolar = new System.Windows.Forms.ComboBox();
            this.btnApplyNotch = new System.Windows.Forms.Button();
            this.btnApplyBandpass = new System.Windows.Forms.Button();
            this.btnApplyBipolar = new System.Windows.Forms.Button();
            this.cbNotch = new System.Windows.Forms.ComboBox();
            this.cbBandpass = new System.Windows.Forms.ComboBox();
            this.lblNotch = new System.Windows.Forms.Label();
            this.lblBandpass = new System.Windows.Forms.Label();
            this.lblBipolar = new System.Windows.Forms.Label();
            this.gbAmplifierSettings = new System.Windows.Forms.GroupBox();
            this.lblFrameLength = new System.Windows.Forms.Label();
            this.cbFrameLength = new System.Windows.Forms.ComboBox();
            this.lblCommonReference = new System.Windows.Forms.Label();
            this.cbCommonReference = new System.Windows.Forms.ComboBox();
            this.lblSampleRate = new System.Windows.Forms.Label();
            this.cbSampleRate = new System.Windows.Forms.ComboBox();
            this.cbMaster = new System.Windows.Forms.CheckBox();
            this.cbCounter = new System.Windows.Forms.CheckBox();
            this.cbHold = new System.Windows.Forms.CheckBox();
            this.gbTestMode = new System.Windows.Forms.GroupBox();
            this.lblWaveShape = new System.Windows.Forms.Label();
            this.cbWaveShape = new System.Windows.Forms.ComboBox();
            this.lblAmplitude = new System.Windows.Forms.Label();
            this.nudAmplitude = new System.Windows.Forms.NumericUpDown();
            this.lblOffset = new System.Windows.Forms.Label();
            this.nudOffset = new System.Windows.Forms.NumericUpDown();
            this.cbTestsignal = new System.Windows.Forms.CheckBox();
            this.nudFrequency = new System.Windows.Forms.NumericUpDown();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.cbTrigger = new System.Windows.Forms.CheckBox();
            this.lvChannelSettings = new Bravofen.CheckBoxColumnListView();
            this.channelHeader = new System.Windows.Forms.ColumnHeader();
            this.acquireHeader = new System.Windows.Forms.ColumnHeader();
            this.bipolarHeader = new System.Windows.Forms.ColumnHeader();
            this.bandpassHeader = new System.Windows.Forms.ColumnHeader();
            this.notchHeader = new System.Windows.Forms.ColumnHeader();
            this.gbChannelSettings.SuspendLayout();
            this.gbAmplifierSettings.SuspendLayout();
            this.gbTestMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAmplitude)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).BeginInit();
            this.statusBar.SuspendLayout();
            this.gbOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbChannelSettings
            // 
            this.gbChannelSettings.Controls.Add(this.cbBipolar);
            this.gbChannelSettings.Controls.Add(this.btnApplyNotch);
            this.gbChannelSettings.Controls.Add(this.btnApplyBandpass);
            this.gbChannelSettings.Controls.Add(this.btnApplyBipolar);
            this.gbChannelSettings.Controls.Add(this.cbNotch);
            this.gbChannelSettings.Controls.Add(this.cbBandpass);
            this.gbChannelSettings.Controls.Add(this.lblNotch);
            this.gbChannelSettings.Controls.Add(this.lblBandpass);
            this.gbChannelSettings.Controls.Add(this.lblBipolar);
            this.gbChannelSettings.Location = new System.Drawing.Point(3, 364);
            this.gbChannelSettings.Name = "gbChannelSettings";
            this.gbChannelSettings.Size = new System.Drawing.Size(247, 222);
            this.gbChannelSettings.TabIndex = 1;
            this.gbChannelSettings.TabStop = false;
            this.gbChannelSettings.Text = "Channel Settings";
            // 
            // cbBipolar
            // 
            this.cbBipolar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBipolar.FormattingEnabled = true;
            this.cbBipolar.Location = new System.Drawing.Point(116, 26);
            this.cbBipolar.Name = "cbBipolar";
            this.cbBipolar.Size = new System.Drawing.Size(125, 21);
            this.cbBipolar.TabIndex = 11;
            // 
            // btnApplyNotch
            // 
            this.btnApplyNotch.Location = new System.Drawing.Point(116, 190);
            this.btnApplyNotch.Name = "btnApplyNotch";
            this.btnApplyNotch.Size = new System.Drawing.Size(125, 21);
            this.btnApplyNotch.TabIndex = 16;
            this.btnApplyNotch.Text = "Apply to highlighted -->";
            this.btnApplyNotch.UseVisualStyleBackColor = true;
            this.btnApplyNotch.Click += new System.EventHandler(this.btnApplyNotch_Click);
            // 
            // btnApplyBandpass
            // 
            this.btnApplyBandpass.Location = new System.Drawing.Point(116, 122);
            this.btnApplyBandpass.Name = "btnApplyBandpass";
            this.btnApplyBandpass.Size = new System.Drawing.Size(125, 21);
            this.btnApplyBandpass.TabIndex = 14;
            this.btnApplyBandpass.Text = "Apply to highlighted -->";
            this.btnApplyBandpass.UseVisualStyleBackColor = true;
            this.btnApplyBandpass.Click += new System.EventHandler(this.btnApplyBandpass_Click);
            // 
            // btnApplyBipolar
            // 
            this.btnApplyBipolar.Location = new System.Drawing.Point(116, 53);
            this.btnApplyBipolar.Name = "btnApplyBipolar";
            this.btnApplyBipolar.Size = new System.Drawing.Size(125, 21);
            this.btnApplyBipolar.TabIndex = 12;
            this.btnApplyBipolar.Text = "Apply to highlighted -->";
            this.btnApplyBipolar.UseVisualStyleBackColor = true;
            this.btnApplyBipolar.Click += new System.EventHandler(this.btnApplyBipolar_Click);
            // 
            // cbNotch
            // 
            this.cbNotch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNotch.DropDownWidth = 275;
            this.cbNotch.FormattingEnabled = true;
            this.cbNotch.Location = new System.Drawing.Point(116, 163);
            this.cbNotch.Name = "cbNotch";
            this.cbNotch.Size = new System.Drawing.Size(125, 21);
            this.cbNotch.TabIndex = 15;
            // 
            // cbBandpass
            // 
            this.cbBandpass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBandpass.DropDownWidth = 275;
            this.cbBandpass.FormattingEnabled = true;
            this.cbBandpass.Location = new System.Drawing.Point(116, 95);
            this.cbBandpass.Name = "cbBandpass";
            this.cbBandpass.Size = new System.Drawing.Size(125, 21);
            this.cbBandpass.TabIndex = 13;
            // 
            // lblNotch
            // 
            this.lblNotch.AutoSize = true;
            this.lblNotch.Location = new System.Drawing.Point(6, 166);
            this.lblNotch.Name = "lblNotch";
            this.lblNotch.Size = new System.Drawing.Size(39, 13);
            this.lblNotch.TabIndex = 8;
            this.lblNotch.Text = "Notch:";
            // 
            // lblBandpass
            // 
            this.lblBandpass.AutoSize = true;
            this.lblBandpass.Location = new System.Drawing.Point(6, 98);
            this.lblBandpass.Name = "lblBandpass";
            this.lblBandpass.Size = new System.Drawing.Size(57, 13);
            this.lblBandpass.TabIndex = 7;
            this.lblBandpass.Text = "Bandpass:";
            // 
            // lblBipolar
            // 
            this.lblBipolar.AutoSize = true;
            this.lblBipolar.Location = new System.Drawing.Point(6, 29);
            this.lblBipolar.Name = "lblBipolar";
            this.lblBipolar.Size = new System.Drawing.Size(42, 13);
            this.lblBipolar.TabIndex = 6;
            this.lblBipolar.Text = "Bipolar:";
            // 
            // gbAmplifierSettings
            // 
            this.gbAmplifierSettings.Controls.Add(this.lblFrameLength);
            this.gbAmplifierSettings.Controls.Add(this.cbFrameLength);
            this.gbAmplifierSettings.Controls.Add(this.lblCommonReference);
            this.gbAmplifierSettings.Controls.Add(this.cbCommonReference);
            this.gbAmplifierSettings.Controls.Add(this.lblSampleRate);
            this.gbAmplifierSettings.Controls.Add(this.cbSampleRate);
            this.gbAmplifierSettings.Location = new System.Drawing.Point(3, 3);
            this.gbAmplifierSettings.Name = "gbAmplifierSettings";
            this.gbAmplifierSettings.Size = new System.Drawing.Size(247, 110);
            this.gbAmplifierSettings.TabIndex = 2;
            this.gbAmplifierSettings.TabStop = false;
            this.gbAmplifierSettings.Text = "Amplifier Settings";
            // 
            // lblFrameLength
            // 
            this.lblFrameLength.AutoSize = true;
            this.lblFrameLength.Location = new System.Drawing.Point(6, 83);
            this.lblFrameLength.Name = "lblFrameLength";
            this.lblFrameLength.Size = new System.Drawing.Size(75, 13);
            this.lblFrameLength.TabIndex = 9;
            this.lblFrameLength.Text = "Frame Length:";
            // 
            // cbFrameLength
            // 
            this.cbFrameLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrameLength.FormattingEnabled = true;
            this.cbFrameLength.Location = new System.Drawing.Point(116, 80);
            this.cbFrameLength.Name = "cbFrameLength";
            this.cbFrameLength.Size = new System.Drawing.Size(125, 21);
            this.cbFrameLength.TabIndex = 8;
            this.cbFrameLength.SelectionChangeCommitted += new System.EventHandler(this.cbFrameLength_SelectionChangeCommitted);
            // 
            // lblCommonReference
            // 
            this.lblCommonReference.AutoSize = true;
            this.lblCommonReference.Location = new System.Drawing.Point(6, 56);
            this.lblCommonReference.Name = "lblCommonReference";
            this.lblCommonReference.Size = new System.Drawing.Size(104, 13);
            this.lblCommonReference.TabIndex = 7;
            this.lblCommonReference.Text = "Common Reference:";
            // 
            // cbCommonReference
            // 
            this.cbCommonReference.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCommonReference.FormattingEnabled = true;
            this.cbCommonReference.Location = new System.Drawing.Point(116, 53);
            this.cbCommonReference.Name = "cbCommonReference";
            this.cbCommonReference.Size = new System.Drawing.Size(125, 21);
            this.cbCommonReference.TabIndex = 2;
            this.cbCommonReference.SelectionChangeCommitted += new System.EventHandler(this.cbCommonReference_SelectionChangeCommitted);
            // 
            // lblSampleRate
            // 
            this.lblSampleRate.AutoSize = true;
            this.lblSampleRate.Location = new System.Drawing.Point(6, 29);
            this.lblSampleRate.Name = "lblSampleRate";
            this.lblSampleRate.Size = new System.Drawing.Size(93, 13);
            this.lblSampleRate.TabIndex = 1;
            this.lblSampleRate.Text = "Sample Rate [Hz]:";
            // 
            // cbSampleRate
            // 
            this.cbSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSampleRate.FormattingEnabled = true;
            this.cbSampleRate.Location = new System.Drawing.Point(116, 26);
            this.cbSampleRate.Name = "cbSampleRate";
            this.cbSampleRate.Size = new System.Drawing.Size(125, 21);
            this.cbSampleRate.TabIndex = 1;
            this.cbSampleRate.SelectedIndexChanged += new System.EventHandler(this.cbSampleRate_SelectedIndexChanged);
            // 
            // cbMaster
            // 
            this.cbMaster.AutoSize = true;
            this.cbMaster.Enabled = false;
            this.cbMaster.Location = new System.Drawing.Point(9, 23);
            this.cbMaster.Name = "cbMaster";
            this.cbMaster.Size = new System.Drawing.Size(58, 17);
            this.cbMaster.TabIndex = 3;
            this.cbMaster.Text = "Master";
            this.cbMaster.UseVisualStyleBackColor = true;
            this.cbMaster.CheckedChanged += new System.EventHandler(this.cbMaster_CheckedChanged);
            // 
            // cbCounter
            // 
            this.cbCounter.AutoSize = true;
            this.cbCounter.Location = new System.Drawing.Point(9, 46);
            this.cbCounter.Name = "cbCounter";
            this.cbCounter.Size = new System.Drawing.Size(99, 17);
            this.cbCounter.TabIndex = 5;
            this.cbCounter.Text = "Enable Counter";
            this.cbCounter.UseVisualStyleBackColor = true;
            this.cbCounter.CheckedChanged += new System.EventHandler(this.cbCounter_CheckedChanged);
            // 
            // cbHold
            // 
            this.cbHold.AutoSize = true;
            this.cbHold.Location = new System.Drawing.Point(116, 46);
            this.cbHold.Name = "cbHold";
            this.cbHold.Size = new System.Drawing.Size(84, 17);
            this.cbHold.TabIndex = 6;
            this.cbHold.Text = "Enable Hold";
            this.cbHold.UseVisualStyleBackColor = true;
            this.cbHold.CheckedChanged += new System.EventHandler(this.cbShortcut_CheckedChanged);
            // 
            // gbTestMode
            // 
            this.gbTestMode.Controls.Add(this.lblWaveShape);
            this.gbTestMode.Controls.Add(this.cbWaveShape);
            this.gbTestMode.Controls.Add(this.lblAmplitude);
            this.gbTestMode.Controls.Add(this.nudAmplitude);
            this.gbTestMode.Controls.Add(this.lblOffset);
            this.gbTestMode.Controls.Add(this.nudOffset);
            this.gbTestMode.Controls.Add(this.cbTestsignal);
            this.gbTestMode.Controls.Add(this.nudFrequency);
            this.gbTestMode.Controls.Add(this.lblFrequency);
            this.gbTestMode.Location = new System.Drawing.Point(3, 198);
            this.gbTestMode.Name = "gbTestMode";
            this.gbTestMode.Size = new System.Drawing.Size(247, 160);
            this.gbTestMode.TabIndex = 4;
            this.gbTestMode.TabStop = false;
            this.gbTestMode.Text = "Test Mode";
            // 
            // lblWaveShape
            // 
            this.lblWaveShape.AutoSize = true;
            this.lblWaveShape.Enabled = false;
            this.lblWaveShape.Location = new System.Drawing.Point(6, 55);
            this.lblWaveShape.Name = "lblWaveShape";
            this.lblWaveShape.Size = new System.Drawing.Size(73, 13);
            this.lblWaveShape.TabIndex = 16;
            this.lblWaveShape.Text = "Wave Shape:";
            // 
            // cbWaveShape
            // 
            this.cbWaveShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWaveShape.Enabled = false;
            this.cbWaveShape.FormattingEnabled = true;
            this.cbWaveShape.Items.AddRange(new object[] {
            "Square"});
            this.cbWaveShape.Location = new System.Drawing.Point(116, 52);
            this.cbWaveShape.Name = "cbWaveShape";
            this.cbWaveShape.Size = new System.Drawing.Size(125, 21);
            this.cbWaveShape.TabIndex = 7;
            this.cbWaveShape.SelectedIndexChanged += new System.EventHandler(this.cbWaveShape_SelectedIndexChanged);
            // 
            // lblAmplitude
            // 
            this.lblAmplitude.AutoSize = true;
            this.lblAmplitude.Enabled = false;
            this.lblAmplitude.Location = new System.Drawing.Point(6, 107);
            this.lblAmplitude.Name = "lblAmplitude";
            this.lblAmplitude.Size = new System.Drawing.Size(78, 13);
            this.lblAmplitude.TabIndex = 14;
            this.lblAmplitude.Text = "Amplitude [µV]:";
            // 
            // nudAmplitude
            // 
            this.nudAmplitude.DecimalPlaces = 2;
            this.nudAmplitude.Enabled = false;
            this.nudAmplitude.Location = new System.Drawing.Point(116, 105);
            this.nudAmplitude.Maximum = new decimal(new int[] {
            762283,
            0,
            0,
            131072});
            this.nudAmplitude.Minimum = new decimal(new int[] {
            762283,
            0,
            0,
            131072});
            this.nudAmplitude.Name = "nudAmplitude";
            this.nudAmplitude.Size = new System.Drawing.Size(125, 20);
            this.nudAmplitude.TabIndex = 9;
            this.nudAmplitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudAmplitude.ThousandsSeparator = true;
            this.nudAmplitude.Value = new decimal(new int[] {
            762283,
            0,
            0,
            131072});
            this.nudAmplitude.ValueChanged += new System.EventHandler(this.nudAmplitude_ValueChanged);
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Enabled = false;
            this.lblOffset.Location = new System.Drawing.Point(6, 133);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(60, 13);
            this.lblOffset.TabIndex = 12;
            this.lblOffset.Text = "Offset [µV]:";
            // 
            // nudOffset
            // 
            this.nudOffset.DecimalPlaces = 2;
            this.nudOffset.Enabled = false;
            this.nudOffset.Location = new System.Drawing.Point(116, 131);
            this.nudOffset.Maximum = new decimal(new int[] {
            762283,
            0,
            0,
            -2147352576});
            this.nudOffset.Minimum = new decimal(new int[] {
            762283,
            0,
            0,
            -2147352576});
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(125, 20);
            this.nudOffset.TabIndex = 10;
            this.nudOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOffset.ThousandsSeparator = true;
            this.nudOffset.Value = new decimal(new int[] {
            762283,
            0,
            0,
            -2147352576});
            this.nudOffset.ValueChanged += new System.EventHandler(this.nudOffset_ValueChanged);
            // 
            // cbTestsignal
            // 
            this.cbTestsignal.AutoSize = true;
            this.cbTestsignal.Location = new System.Drawing.Point(9, 25);
            this.cbTestsignal.Name = "cbTestsignal";
            this.cbTestsignal.Size = new System.Drawing.Size(121, 17);
            this.cbTestsignal.TabIndex = 6;
            this.cbTestsignal.Text = "Activate Test Signal";
            this.cbTestsignal.UseVisualStyleBackColor = true;
            this.cbTestsignal.CheckedChanged += new System.EventHandler(this.cbTestsignal_CheckedChanged);
            // 
            // nudFrequency
            // 
            this.nudFrequency.Enabled = false;
            this.nudFrequency.Location = new System.Drawing.Point(116, 79);
            this.nudFrequency.Maximum = new decimal(new int[] {
            700,
            0,
            0,
            0});
            this.nudFrequency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFrequency.Name = "nudFrequency";
            this.nudFrequency.Size = new System.Drawing.Size(125, 20);
            this.nudFrequency.TabIndex = 8;
            this.nudFrequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudFrequency.ThousandsSeparator = true;
            this.nudFrequency.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudFrequency.ValueChanged += new System.EventHandler(this.nudFrequency_ValueChanged);
            // 
            // lblFrequency
            // 
            this.lblFrequency.AutoSize = true;
            this.lblFrequency.Enabled = false;
            this.lblFrequency.Location = new System.Drawing.Point(6, 81);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(82, 13);
            this.lblFrequency.TabIndex = 6;
            this.lblFrequency.Text = "Frequency [Hz]:";
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusBar.Location = new System.Drawing.Point(0, 591);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(1100, 22);
            this.statusBar.TabIndex = 5;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(66, 17);
            this.statusLabel.Text = "statusLabel";
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.cbTrigger);
            this.gbOptions.Controls.Add(this.cbHold);
            this.gbOptions.Controls.Add(this.cbCounter);
            this.gbOptions.Controls.Add(this.cbMaster);
            this.gbOptions.Location = new System.Drawing.Point(3, 119);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new System.Drawing.Size(247, 73);
            this.gbOptions.TabIndex = 6;
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "Options";
            // 
            // cbTrigger
            // 
            this.cbTrigger.AutoSize = true;
            this.cbTrigger.Location = new System.Drawing.Point(116, 23);
            this.cbTrigger.Name = "cbTrigger";
            this.cbTrigger.Size = new System.Drawing.Size(95, 17);
            this.cbTrigger.TabIndex = 4;
            this.cbTrigger.Text = "Enable Trigger";
            this.cbTrigger.UseVisualStyleBackColor = true;
            this.cbTrigger.CheckedChanged += new System.EventHandler(this.cbTrigger_CheckedChanged);
            // 
            // lvChannelSettings
            // 
            this.lvChannelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvChannelSettings.CheckBoxes = true;
            this.lvChannelSettings.CheckBoxesColumnIndex = 1;
            this.lvChannelSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.channelHeader,
            this.acquireHeader,
            this.bipolarHeader,
            this.bandpassHeader,
            this.notchHeader});
            this.lvChannelSettings.FullRowSelect = true;
            this.lvChannelSettings.GridLines = true;
            this.lvChannelSettings.HideSelection = false;
            this.lvChannelSettings.Location = new System.Drawing.Point(256, 10);
            this.lvChannelSettings.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.lvChannelSettings.Name = "lvChannelSettings";
            this.lvChannelSettings.OwnerDraw = true;
            this.lvChannelSettings.ReadOnly = false;
            this.lvChannelSettings.SelectionHighlightingBackgroundColor = System.Drawing.Color.Orange;
            this.lvChannelSettings.SelectionHighlightingForegroundColor = System.Drawing.SystemColors.WindowText;
            this.lvChannelSettings.Size = new System.Drawing.Size(841, 575);
            this.lvChannelSettings.TabIndex = 17;
            this.lvChannelSettings.UseCompatibleStateImageBehavior = false;
            this.lvChannelSettings.View = System.Windows.Forms.View.Details;
            this.lvChannelSettings.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvChannelSettings_DrawSubItem);
            this.lvChannelSettings.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvChannelSettings_ItemChecked);
            // 
            // channelHeader
            // 
            this.channelHeader.Text = "Channel";
            this.channelHeader.Width = 155;
            // 
            // acquireHeader
            // 
            this.acquireHeader.Text = "Acquire";
            this.acquireHeader.Width = 50;
            // 
            // bipolarHeader
            // 
            this.bipolarHeader.Text = "Bipolar";
            // 
            // bandpassHeader
            // 
            this.bandpassHeader.Text = "Bandpass";
            this.bandpassHeader.Width = 275;
            // 
            // notchHeader
            // 
            this.notchHeader.Text = "Notch";
            this.notchHeader.Width = 275;
            // 
            // GHiAmpConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvChannelSettings);
            this.Controls.Add(this.gbOptions);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.gbTestMode);
            this.Controls.Add(this.gbAmplifierSettings);
            this.Controls.Add(this.gbChannelSettings);
            this.DoubleBuffered = true;
            this.Name = "GHiAmpConfigurationControl";
            this.Size = new System.Drawing.Size(1100, 613);
            this.gbChannelSettings.ResumeLayout(false);
            this.gbChannelSettings.PerformLayout();
            this.gbAmplifierSettings.ResumeLayout(false);
            this.gbAmplifierSettings.PerformLayout();
            this.gbTestMode.ResumeLayout(false);
            this.gbTestMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAmplitude)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).EndInit();
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Lets InitializeChannels call itself on the UI thread through Invoke.
        /// </summary>
        private delegate void InitializeDelegate(GHiAmpDeviceConfiguration deviceConfiguration);
    }
}
