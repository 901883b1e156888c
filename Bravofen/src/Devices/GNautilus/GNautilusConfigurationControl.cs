/*
 * Lets the user edit a GNautilusDeviceConfiguration through the designer-built controls.
 * Amplifier-wide options are check boxes and combo boxes, and per-channel settings are rows in
 * lvChannelSettings. Initialize binds the option lists (sample rates, input ranges, filters,
 * channel names, network channels and input sources) to the combos. It then rebuilds one row per
 * available, named channel through InitializeChannels and copies the configuration's values into
 * the controls. Each handler writes a change straight back into the configuration, and the
 * per-channel apply buttons find their channel through _channelIndexToListIndexMap. Changing the
 * sample rate narrows the filter choices, drops channel filters that no longer fit and may raise
 * SampleRateChanged; ValidateSettings reports acquisition and CAR problems in message boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Text;

namespace Bravofen.Devices.GNautilus
{
    public partial class GNautilusConfigurationControl : ConfigurationControl
    {
        #region Constants
        /// <summary>
        /// Display text for entry 0 of the channel-name lists. InitializeChannels shows it in the
        /// Bipolar Channel column when a channel's BipolarFilter is 0, and Initialize puts it first
        /// in the bipolar combo.
        /// </summary>
        private const string NoneEntryString = "none";
        #endregion Constants
        #region Delegates
        /// <summary>
        /// Signature of InitializeChannels, used with Invoke to run that call on the control's
        /// thread.
        /// </summary>
        private delegate void InitializeDelegate( GNautilusDeviceConfiguration deviceConfiguration );
        /// <summary>
        /// Signature of the nine-argument Initialize overload, used for the same marshalling.
        /// </summary>
        private delegate void InitializeAllDelegate( GNautilusDeviceConfiguration deviceConfiguration, IList<float> sampleRates, IList<double> sensitivities, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, SerializableDictionary<uint, string> idx2Names, SerializableDictionary<string, uint> names2Idx, IList<uint> networkChannels, IList<GNautilusDeviceConfiguration.InputSignals> inputSources );
        #endregion Delegates
        #region Variables
        /// <summary>
        /// Backing value of ReadOnly; the setter also pushes it onto the child controls.
        /// </summary>
        private bool _readOnly;
        /// <summary>
        /// Backing value of AllowAdjustableFrameLength, which gates both the frame-length combo
        /// handler and the SampleRateChanged event. The main constructor sets it to true before any
        /// initialization.
        /// </summary>
        private bool _allowAdjustableFrameLength = false;
        /// <summary>
        /// Option lists offered by the combos, kept so that each property setter can rerun
        /// Initialize with the other lists unchanged.
        /// </summary>
        private IList<float> _sampleRates;
        private IList<double> _sensitivities;
        private IList<FilterInfo> _bandpassFilters;
        private IList<FilterInfo> _notchFilters;
        /// <summary>
        /// Channel index to display name. Only channels present here get a row in
        /// lvChannelSettings, and lookups here fill the Channel and Bipolar Channel cells.
        /// </summary>
        private SerializableDictionary<uint, string> _idx2ChannelNames;
        private SerializableDictionary<string, uint> _channelNames2Idx;
        private IList<uint> _networkChannels;
        private IList<GNautilusDeviceConfiguration.InputSignals> _inputSources;
        private IList<uint> _frameLengths;
        /// <summary>
        /// Channel index (the key in AnalogChannelsConfiguration) to row index in
        /// lvChannelSettings. Rows are skipped for unavailable or unnamed channels, so the two
        /// indexes differ: with channels 1, 2 and 3 and channel 2 unavailable, the map is {1:0,
        /// 3:1}. Handlers call GetKeysForValue with a row index to find the channel again.
        /// </summary>
        private SerializableDictionary<int, int> _channelIndexToListIndexMap;
        #endregion Variables
        #region Events
        /// <summary>
        /// Raised from cbSampleRate_SelectedIndexChanged when the configured rate actually changes
        /// and the frame length is adjustable.
        /// </summary>
        public event SampleRateChangedEventHandler SampleRateChanged;
        protected void OnSampleRateChanged(SampleRateChangedEventArgs e) {
            // Copying the delegate to a local keeps the null check and the call on the same set of
            // subscribers, even if one unsubscribes in between.
            SampleRateChangedEventHandler listeners = SampleRateChanged;
            if( listeners != null ) {
                listeners( this, e );
                //Change value of Framelength on local device config when it changes as a result of changing the samplerate
                bool isAbleToSetLength;
                // e.FrameSize is read after the listeners have run. It is applied to NumberOfScans
                // and shown in cbFrameLength only when it is one of the offered frame lengths.
                // With no frame-length list, no frame size or no subscriber, nothing changes.
                if( _frameLengths != null ) {
                    if( e.FrameSize != null ) {
                        isAbleToSetLength = _frameLengths.Contains( (uint)e.FrameSize );
                        if( isAbleToSetLength ) {
                            ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).NumberOfScans = (uint)e.FrameSize;
                            cbFrameLength.SelectedItem = e.FrameSize;
                        }
                    }
                }
            }
        }
        #endregion Events
        #region Properties
        /// <summary>
        /// Only the top-level controls are visited: the two group boxes, the status bar and the
        /// list view. Disabling a group box disables everything inside it, while the list view is
        /// switched to its own ReadOnly mode instead of being disabled.
        /// </summary>
        public override bool ReadOnly {
            get { return _readOnly; }
            set {
                _readOnly = value;
                foreach( Control control in Controls ) {
                    if( control == this.lvChannelSettings )
                        lvChannelSettings.ReadOnly = _readOnly;
                    else
                        control.Enabled = !_readOnly;
                }
            }
        }
        /// <summary>
        /// Shows or hides the frame-length label and combo, as well as storing the flag.
        /// </summary>
        public bool AllowAdjustableFrameLength {
            get { return _allowAdjustableFrameLength; }
            set {
                lblFrameLength.Visible = value;
                cbFrameLength.Visible = value;
                _allowAdjustableFrameLength = value;
            }
        }
        /// <summary>
        /// Each of these list setters stores the new list and reruns the full Initialize with the
        /// current configuration. The combos, the channel rows and the control values are all
        /// rebuilt from scratch.
        /// </summary>
        public IList<uint> NetworkChannels {
            get { return _networkChannels; }
            set {
                _networkChannels = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        public IList<GNautilusDeviceConfiguration.InputSignals> InputSources {
            get { return _inputSources; }
            set {
                _inputSources = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        public IList<float> SampleRates {
            get { return _sampleRates; }
            set {
                _sampleRates = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        public IList<double> Sensitivities {
            get { return _sensitivities; }
            set {
                _sensitivities = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        /// <summary>
        /// Replacing the name map changes which channels get rows, because InitializeChannels skips
        /// channels that have no name entry.
        /// </summary>
        public SerializableDictionary<uint, string> Idx2ChannelNames {
            get { return _idx2ChannelNames; }
            set {
                _idx2ChannelNames = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        public SerializableDictionary<string, uint> ChannelNames2Idx {
            get { return _channelNames2Idx; }
            set {
                _channelNames2Idx = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        public IList<FilterInfo> BandpassFilters {
            get { return _bandpassFilters; }
            set {
                _bandpassFilters = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        public IList<FilterInfo> NotchFilters {
            get { return _notchFilters; }
            set {
                _notchFilters = value;
                Initialize( (GNautilusDeviceConfiguration)this._deviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
            }
        }
        /// <summary>
        /// Unlike the other list setters, this one does not rerun Initialize. It only rebinds
        /// cbFrameLength, and it reselects the configuration's NumberOfScans when that value is in
        /// the new list.
        /// </summary>
        public IList<uint> FrameLengths {
            get { return _frameLengths; }
            set {
                _frameLengths = value;
                cbFrameLength.DataSource = _frameLengths;
                //Only change below here when you set the framelengths list
                if( _frameLengths != null && this._deviceConfiguration != null ) {
                    if( _frameLengths.Contains( ( (GNautilusDeviceConfiguration)this._deviceConfiguration ).NumberOfScans ) )
                        cbFrameLength.SelectedItem = ( (GNautilusDeviceConfiguration)this._deviceConfiguration ).NumberOfScans;
                }
            }
        }
        #endregion Properties
        #region Constructors
        /// <summary>
        /// Stores the option lists before assigning DeviceConfiguration, because
        /// Initialize(DeviceConfiguration) reads them from these fields. Any list may be null;
        /// Initialize substitutes defaults.
        /// </summary>
        public GNautilusConfigurationControl( GNautilusDeviceConfiguration deviceConfiguration, IList<float> sampleRates, IList<double> sensitivities, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, SerializableDictionary<uint, string> idx2Names, SerializableDictionary<string, uint> names2Idx, IList<uint> networkChannels, IList<GNautilusDeviceConfiguration.InputSignals> inputSources, IList<uint> frameLengths ) {
            // Creates the designer controls, which every following step uses.
            InitializeComponent();
            _sampleRates = sampleRates;
            _sensitivities = sensitivities;
            _bandpassFilters = bandpassFilters;
            _notchFilters = notchFilters;
            _idx2ChannelNames = idx2Names;
            _channelNames2Idx = names2Idx;
            _networkChannels = networkChannels;
            _inputSources = inputSources;
            _allowAdjustableFrameLength = true;
            // Assigned through the property so that the frame-length combo is bound to the list.
            FrameLengths = frameLengths;
            this.DeviceConfiguration = deviceConfiguration;
            // Enables every top-level control and leaves the list view editable.
            this.ReadOnly = false;

            // The CAR and noise-reduction choice combos hold the two enum values directly, so the
            // apply handlers can cast SelectedItem back to CARDRLOptions. Both combos start at No.
            cbCAR.Items.Add( GNautilusAnalogChannelConfiguration.CARDRLOptions.No );
            cbCAR.Items.Add( GNautilusAnalogChannelConfiguration.CARDRLOptions.Yes );
            cbUseForNoiseReduction.Items.Add( GNautilusAnalogChannelConfiguration.CARDRLOptions.No );
            cbUseForNoiseReduction.Items.Add( GNautilusAnalogChannelConfiguration.CARDRLOptions.Yes );
            cbCAR.SelectedItem = GNautilusAnalogChannelConfiguration.CARDRLOptions.No;
            cbUseForNoiseReduction.SelectedItem = GNautilusAnalogChannelConfiguration.CARDRLOptions.No;
            // Shows the initial "n of m channels" text for the rows built so far.
            this.UpdateStatusBar();
        }

        /// <summary>
        /// Builds the control without a configuration, so the channel list stays empty until one is
        /// assigned.
        /// </summary>
        public GNautilusConfigurationControl( IList<float> sampleRates, IList<double> sensitivities, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, SerializableDictionary<uint, string> idx2Names, SerializableDictionary<string, uint> names2Idx, IList<uint> networkChannels, IList<GNautilusDeviceConfiguration.InputSignals> inputSources, IList<uint> frameLengths )
            : this( null, sampleRates, sensitivities, bandpassFilters, notchFilters, idx2Names, names2Idx, networkChannels, inputSources, frameLengths ) {
        }

        /// <summary>
        /// Uses only the configuration. Every option list falls back to the defaults in Initialize,
        /// such as a single sample rate of 0 and a single no-filter entry.
        /// </summary>
        public GNautilusConfigurationControl( GNautilusDeviceConfiguration deviceConfiguration )
            : this( deviceConfiguration, null, null, null, null, null, null, null, null, null ) {
        }

        /// <summary>
        /// Builds the control with no configuration and default option lists.
        /// </summary>
        public GNautilusConfigurationControl()
            : this( null, null, null, null, null, null, null, null, null, null ) {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Accepts null or a GNautilusDeviceConfiguration and throws ArgumentException for any
        /// other type. It then forwards to the full overload with the stored option lists.
        /// </summary>
        protected override void Initialize( DeviceConfiguration deviceConfiguration ) {
            if( deviceConfiguration != null && !( deviceConfiguration is GNautilusDeviceConfiguration ) )
                throw new ArgumentException( "Specified device configuration doesn't match the supported device type.", "deviceConfiguration" );
            Initialize( deviceConfiguration as GNautilusDeviceConfiguration, _sampleRates, _sensitivities, _bandpassFilters, _notchFilters, _idx2ChannelNames, _channelNames2Idx, _networkChannels, _inputSources );
        }
        protected void Initialize( GNautilusDeviceConfiguration deviceConfiguration, IList<float> sampleRates, IList<double> sensitivities, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, SerializableDictionary<uint, string> idx2Names, SerializableDictionary<string, uint> names2Idx, IList<uint> networkChannels, IList<GNautilusDeviceConfiguration.InputSignals> inputSources ) {
            //Invoke in the case that initialize is called from another thread
            if( this.InvokeRequired ) {
                // Runs the same call on the control's thread and returns, so the body below only
                // executes on that thread.
                this.Invoke( new InitializeAllDelegate( Initialize ), deviceConfiguration, sampleRates, sensitivities, bandpassFilters, notchFilters, idx2Names, names2Idx, networkChannels, inputSources );
                return;
            }
            //Default lists in the case where they are null
            if( bandpassFilters == null ) {
                // Without supplied filters, each filter combo still offers one entry, the
                // no-filter one. cbSampleRate_SelectedIndexChanged keeps that entry at every rate
                // because of its IsNoFilter test.
                bandpassFilters = new List<FilterInfo>();
                bandpassFilters.Add( FilterInfo.CreateNoFilter() );
            }
            if( notchFilters == null ) {
                notchFilters = new List<FilterInfo>();
                notchFilters.Add( FilterInfo.CreateNoFilter() );
            }
            if( sampleRates == null ) {
                // A lone rate of 0 is the default, and cbSampleRate_SelectedIndexChanged parses it
                // back to 0.
                sampleRates = new List<float>();
                sampleRates.Add( 0 );
            }
            if( sensitivities == null ) {
                sensitivities = new List<double>();
                sensitivities.Add( 0 );
            }
            if( idx2Names == null ) {
                // The default name maps link index 0 and NoneEntryString in both directions and
                // hold nothing else. InitializeChannels only builds rows for channels whose index
                // is a key in this map.
                idx2Names = new SerializableDictionary<uint, string>();
                idx2Names[0] = NoneEntryString;
            }
            if( names2Idx == null ) {
                names2Idx = new SerializableDictionary<string, uint>();
                names2Idx[NoneEntryString] = 0;
            }
            if( networkChannels == null ) {
                // Empty lists leave the network channel combo without entries and add no input
                // sources.
                networkChannels = new List<uint>();
            }
            if( inputSources == null ) {
                inputSources = new List<GNautilusDeviceConfiguration.InputSignals>();
            }
            // These resolved lists replace the stored ones, so cbSampleRate_SelectedIndexChanged
            // iterates the default filter lists rather than null.
            _sensitivities = sensitivities;
            _bandpassFilters = bandpassFilters;
            _notchFilters = notchFilters;
            _idx2ChannelNames = idx2Names;
            _channelNames2Idx = names2Idx;
            _networkChannels = networkChannels;
            _inputSources = inputSources;
            //Set the sample rates
            // Bound without the handler: the binding selects the first rate, and Mono raises
            // SelectedIndexChanged for it, which must not write it into the configuration. The
            // configured rate is selected below, once the channel rows and their map are rebuilt.
            cbSampleRate.SelectedIndexChanged -= cbSampleRate_SelectedIndexChanged;
            cbSampleRate.DataSource = sampleRates;
            cbSampleRate.SelectedIndexChanged += cbSampleRate_SelectedIndexChanged;
            //Set Input Ranges
            cbInputRange.DataSource = sensitivities;

            //Set the network channel
            cbNetworkChannel.DataSource = networkChannels;
            // Restores the configured network channel and frame length in their combos.
            if( this.DeviceConfiguration != null ) {
                cbNetworkChannel.SelectedItem = deviceConfiguration.NetworkChannel;
                cbFrameLength.SelectedItem = deviceConfiguration.NumberOfScans;
            }
            if( inputSources.Count > 0 ) {
                // Input-source entries are added only while the combo is empty, as strings from
                // the enum's type converter. Later reinitializations keep the first set.
                if( cbInputSignal.Items.Count < 1 ) {
                    foreach( GNautilusDeviceConfiguration.InputSignals inputSource in inputSources ) {
                        cbInputSignal.Items.Add( TypeDescriptor.GetConverter( inputSource ).ConvertToString( inputSource ) );
                    }
                }
            }
            //Copy the channel names into a new dictionary that starts with the "none" entry
            SerializableDictionary<uint, string> idx2Name = new SerializableDictionary<uint, string>();
            // Entry 0 is added first so that "none" heads the bipolar list. An entry for key 0 in
            // idx2Names overwrites its text through the indexer, where a second Add would fail.
            idx2Name.Add( 0, NoneEntryString );
            foreach( KeyValuePair<uint, string> kvp in idx2Names ) {
                idx2Name[kvp.Key] = kvp.Value;
            }
            // The BindingSource over the dictionary makes each item a KeyValuePair<uint, string>.
            // btnApplyBipolar_Click casts SelectedItem to that type, storing its Key and showing
            // its Value.
            cbBipolar.DataSource = new BindingSource( idx2Name, null );
            cbBipolar.ValueMember = "Key";
            cbBipolar.DisplayMember = "Value";

            // The filter combos are first bound to the full lists and set to their first entry.
            // cbSampleRate_SelectedIndexChanged later narrows them to the selected rate.
            cbBandpass.DataSource = bandpassFilters;
            cbNotch.DataSource = notchFilters;
            cbBandpass.DisplayMember = "Description";
            cbNotch.DisplayMember = "Description";
            if( cbBandpass.Items.Count > 0 )
                cbBandpass.SelectedIndex = 0;
            if( cbNotch.Items.Count > 0 )
                cbNotch.SelectedIndex = 0;

            // Any failure while rebuilding rows or copying the configuration into the controls is
            // rethrown as ArgumentException naming deviceConfiguration, with the original as the
            // inner exception.
            try {
                // A fresh map is created before InitializeChannels, which clears and refills it.
                _channelIndexToListIndexMap = new SerializableDictionary<int, int>();
                InitializeChannels( deviceConfiguration );

                // The input-range combo starts at its first entry. It only chooses what the apply
                // button writes and does not reflect any channel.
                if( cbInputRange.Items.Count > 0 )
                    cbInputRange.SelectedIndex = 0;

                cbBipolar.SelectedItem = NoneEntryString;
                if( deviceConfiguration != null ) {
                    // The cast matters because SelectedItem is found by equality with the bound
                    // items, which are boxed floats. A boxed value of another numeric type would
                    // never match.
                    cbSampleRate.SelectedItem = (float)deviceConfiguration.SampleRate;
                    // The handler is called directly because setting SelectedItem raises
                    // SelectedIndexChanged only when the index changes. The filter lists must be
                    // narrowed to the rate either way.
                    if( cbSampleRate.SelectedItem != null )
                        cbSampleRate_SelectedIndexChanged( cbSampleRate, new EventArgs() );
                    // When a Checked value changes, its CheckedChanged handler writes it back into
                    // the configuration, which already holds that value.
                    chbNoiseReduction.Checked = deviceConfiguration.NoiseReduction;
                    chbCAR.Checked = deviceConfiguration.CAR;
                    chbAccelerationData.Checked = deviceConfiguration.AccelerationData;
                    chbCounter.Checked = deviceConfiguration.Counter;
                    chbLinkQuality.Checked = deviceConfiguration.LinkQuality;
                    chbSOC.Checked = deviceConfiguration.BatteryLevel;
                    chbDigitalIOs.Checked = deviceConfiguration.DigitalIOs;
                    chbValidFlag.Checked = deviceConfiguration.ValidationIndicator;
                    GNautilusDeviceConfiguration.InputSignals inputSignal = deviceConfiguration.InputSignal;
                    // The enum value is turned into the same converter string used for the items,
                    // so it can match one of them. The handler is called directly again so the
                    // noise-reduction enabling is applied even when the index did not change.
                    cbInputSignal.SelectedItem = TypeDescriptor.GetConverter( inputSignal ).ConvertToString( inputSignal );
                    if( cbInputSignal.SelectedItem != null )
                        cbInputSignal_SelectionChangeCommitted( cbInputSignal, new EventArgs() );
                }

                // Refreshes the count after the rows were rebuilt.
                this.UpdateStatusBar();
            }
            catch( Exception ex ) {
                throw new ArgumentException( "Couldn't initialize control with the specified device configuration.", "deviceConfiguration", ex );
            }
        }

        /// <summary>
        /// Returns false after a message box on the first failed rule, and true otherwise; only
        /// available channels count. For example, with CAR on, channel 1 acquired and flagged for
        /// CAR, and channel 2 flagged but not acquired, numCAR is 2 and an acquired CAR channel
        /// exists. Validation then passes without the one-channel question.
        /// </summary>
        public override bool ValidateSettings() {
            GNautilusDeviceConfiguration deviceConfiguration = (GNautilusDeviceConfiguration)this.DeviceConfiguration;
            // Both flags start true and are cleared on the first match.
            bool noChannelAcquired = true;
            bool noAcquiredChannelUsedForCar = true;
            // Counts the available channels flagged for CAR, whether or not they are acquired.
            uint numCAR = 0;
            foreach( GNautilusAnalogChannelConfiguration channel in deviceConfiguration.AnalogChannelsConfiguration.Values ) {
                if( channel.Available ) {
                    if( channel.Acquire )
                        noChannelAcquired = false;
                    if( channel.Used4CAR ) {
                        if( channel.Acquire )
                            noAcquiredChannelUsedForCar = false;
                        numCAR++;
                    }
                }
            }
            if( noChannelAcquired ) {
                MessageBox.Show( this, string.Format( "At least one channel must be selected for acquisition for device '{0}'.", deviceConfiguration.SerialNumber ), string.Format( "{0} - Configuration Error", deviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                return false;
            }
            if( deviceConfiguration.CAR ) {
                // Fails when no available channel is flagged, or when every flagged channel is
                // left out of acquisition.
                if( numCAR == 0 | noAcquiredChannelUsedForCar ) {
                    MessageBox.Show( this, string.Format( "At least one channel selected for acquisition must be enabled for CAR calculation if 'CAR' is enabled for device '{0}'", deviceConfiguration.SerialNumber ), string.Format( "{0} - Configuration Error", deviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    return false;
                }
                // With exactly one flagged channel, the user is asked, with No as the default
                // button. Any answer but Yes fails validation.
                if( numCAR == 1 ) {
                    if( MessageBox.Show( this, string.Format( "Only one channel selected for CAR (common average reference) calculation for device '{0}'. Continue?", deviceConfiguration.SerialNumber ), string.Format( "{0} - Configuration Warning", deviceConfiguration.SerialNumber ), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 ) != DialogResult.Yes )
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds lvChannelSettings and _channelIndexToListIndexMap from the configuration, in
        /// the dictionary's enumeration order: one row per available channel that has an entry in
        /// _idx2ChannelNames. Columns follow the designer order (number, name, acquire, input
        /// range, bipolar, bandpass, notch, CAR, noise reduction), and the handlers address the
        /// last six by sub-item indexes 3 to 8.
        /// </summary>
        protected void InitializeChannels( GNautilusDeviceConfiguration deviceConfiguration ) {
            //Invoke in the case that initialize is called from another thread
            if( this.InvokeRequired ) {
                this.Invoke( new InitializeDelegate( InitializeChannels ), deviceConfiguration );
                return;
            }

            // Rows, groups and the map are cleared together so they stay in step. A null or empty
            // configuration leaves the list empty.
            _channelIndexToListIndexMap.Clear();
            lvChannelSettings.Items.Clear();
            lvChannelSettings.Groups.Clear();
            if( deviceConfiguration == null || deviceConfiguration.AnalogChannelsConfiguration == null || deviceConfiguration.AnalogChannelsConfiguration.Count == 0 ) {
                return;
            }
            foreach( KeyValuePair<ushort, GNautilusAnalogChannelConfiguration> kvpChannel in deviceConfiguration.AnalogChannelsConfiguration ) {
                ushort channelIndex = kvpChannel.Key;
                GNautilusAnalogChannelConfiguration channel = kvpChannel.Value;
                if( !_idx2ChannelNames.ContainsKey( channelIndex ) || !channel.Available )
                    continue;
                ListViewItem lvItem = new ListViewItem( channelIndex.ToString() );
                // Names are shown only when the map holds more than a single entry. Otherwise the
                // channel number is repeated in the Channel column.
                if( _idx2ChannelNames != null && _idx2ChannelNames.Count > 1 )
                    lvItem.SubItems.Add( _idx2ChannelNames[channelIndex] );
                else
                    lvItem.SubItems.Add( channelIndex.ToString() );
                // Column 2 is where the list view draws the check box (CheckBoxesColumnIndex is
                // 2). Its text stays empty, and the row's Checked state carries Acquire.
                lvItem.SubItems.Add( string.Empty );
                lvItem.Checked = channel.Acquire;
                //Sensitivity / Input Range
                lvItem.SubItems.Add( _sensitivities != null && _sensitivities.Contains( channel.Sensitivity ) ? string.Format( CultureInfo.InvariantCulture, "{0} mV", channel.Sensitivity / 1000 ) : string.Empty );
                //Bipolar Channel
                lvItem.SubItems.Add( channel.BipolarFilter == 0 ? NoneEntryString : _idx2ChannelNames[channel.BipolarFilter] );
                //Bandpass/Notch Filters
                lvItem.SubItems.Add( channel.BandpassFilter.Description );
                lvItem.SubItems.Add( channel.NotchFilter.Description );
                //CAR
                GNautilusAnalogChannelConfiguration.CARDRLOptions valCAR = (channel.Used4CAR) ? GNautilusAnalogChannelConfiguration.CARDRLOptions.Yes : GNautilusAnalogChannelConfiguration.CARDRLOptions.No;
                lvItem.SubItems.Add( Enum.GetName( typeof( GNautilusAnalogChannelConfiguration.CARDRLOptions ), valCAR ).ToString( ) );
                //Noise Reduction
                GNautilusAnalogChannelConfiguration.CARDRLOptions valDRL = (channel.UsedForNoiseReduction) ? GNautilusAnalogChannelConfiguration.CARDRLOptions.Yes : GNautilusAnalogChannelConfiguration.CARDRLOptions.No;
                lvItem.SubItems.Add( Enum.GetName( typeof( GNautilusAnalogChannelConfiguration.CARDRLOptions ), valDRL ).ToString( ) );
                // The row count before Add is the index the new row gets, for example 0 for the
                // first row. The map entry is recorded before the row is added, so
                // lvChannelSettings_ItemChecked can resolve the row if adding a checked row raises
                // that event.
                _channelIndexToListIndexMap.Add( channelIndex, lvChannelSettings.Items.Count );
                lvChannelSettings.Items.Add( lvItem );
            }
        }
        /// <summary>
        /// Counts checked rows against all rows, e.g. "3 of 8 channels selected for data
        /// acquisition". Channels without a row are not counted.
        /// </summary>
        protected void UpdateStatusBar() {
            //Invoke in the case that initialize is called from another thread
            if( this.InvokeRequired ) {
                this.Invoke( new MethodInvoker( UpdateStatusBar ) );
                return;
            }
            StringBuilder statusBuffer = new StringBuilder();
            statusBuffer.AppendFormat( "{0} of {1} channels selected for data acquisition", this.lvChannelSettings.CheckedItems.Count, this.lvChannelSettings.Items.Count );
            this.statusLabel.Text = statusBuffer.ToString();
        }
        #endregion Methods

        #region Event Handlers
        /// <summary>
        /// Each of these check-box handlers copies one amplifier-wide flag into the configuration,
        /// and does nothing while no configuration is assigned.
        /// </summary>
        private void chbNoiseReduction_CheckedChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).NoiseReduction = chbNoiseReduction.Checked;
            }
        }

        private void chbCAR_CheckedChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).CAR = chbCAR.Checked;
            }
        }

        private void chbAccelerationData_CheckedChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AccelerationData = chbAccelerationData.Checked;
            }
        }

        private void chbCounter_CheckedChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).Counter = chbCounter.Checked;
            }
        }

        private void chbLinkQuality_CheckedChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).LinkQuality = chbLinkQuality.Checked;
            }
        }

        private void chbSOC_CheckedChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).BatteryLevel = chbSOC.Checked;
            }
        }
        private void chbDigitalIOs_CheckedChanged( object sender, System.EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).DigitalIOs = chbDigitalIOs.Checked;
            }
        }
        private void chbValidFlag_CheckedChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).ValidationIndicator = chbValidFlag.Checked;
            }
        }

        /// <summary>
        /// Maps the row back to its channel through the first key that GetKeysForValue returns for
        /// the row index. It stores the check state as Acquire and refreshes the count.
        /// </summary>
        private void lvChannelSettings_ItemChecked( object sender, ItemCheckedEventArgs e ) {
            ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue( e.Item.Index )[0]].Acquire = e.Item.Checked;
            UpdateStatusBar();
        }

        /// <summary>
        /// Applies the selected rate to the configuration and makes the filter settings consistent
        /// with it. It does nothing while no configuration is assigned.
        /// </summary>
        private void cbSampleRate_SelectedIndexChanged( object sender, EventArgs e ) {
            if( this.DeviceConfiguration != null ) {
                List<FilterInfo> bandpassFilters = new List<FilterInfo>();
                List<FilterInfo> notchFilters = new List<FilterInfo>();
                uint sampleRate = 0;
                bool bChangedSampleRate = false;
                if( cbSampleRate.Items.Count > 0 ) {
                    // The bound items are floats, so a rate of 500 reads as "500" and parses to
                    // 500.
                    sampleRate = uint.Parse( cbSampleRate.SelectedItem.ToString() );
                    // bChangedSampleRate records whether the rate differs from what the
                    // configuration held. Only then may SampleRateChanged be raised.
                    if( ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).SampleRate != sampleRate ) {
                        bChangedSampleRate = true;
                    }
                    ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).SampleRate = sampleRate;
                }

                // Only no-filter entries and filters designed for this rate stay selectable. For
                // example, at 250 a filter for 500 is dropped from both combos.
                foreach( FilterInfo filterInfo in _bandpassFilters ) {
                    if( filterInfo.IsNoFilter || filterInfo.SampleRate == sampleRate )
                        bandpassFilters.Add( filterInfo );
                }
                cbBandpass.DataSource = bandpassFilters;
                foreach( FilterInfo filterInfo in _notchFilters ) {
                    if( filterInfo.IsNoFilter || filterInfo.SampleRate == sampleRate )
                        notchFilters.Add( filterInfo );
                }
                cbNotch.DataSource = notchFilters;
                // A channel whose filter belongs to another rate is reset to no filter, and its
                // Bandpass (sub-item 5) or Notch (sub-item 6) cell is updated. Unavailable
                // channels are skipped because they have no row in the map.
                foreach( KeyValuePair<ushort, GNautilusAnalogChannelConfiguration> kvpChannel in ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration ) {
                    if( !kvpChannel.Value.Available )
                        continue;
                    if( !kvpChannel.Value.BandpassFilter.IsNoFilter ) {
                        if( kvpChannel.Value.BandpassFilter.SampleRate != sampleRate ) {
                            kvpChannel.Value.BandpassFilter = FilterInfo.CreateNoFilter();
                            lvChannelSettings.Items[_channelIndexToListIndexMap[kvpChannel.Key]].SubItems[5].Text = kvpChannel.Value.BandpassFilter.Description;
                        }
                    }
                    if( !kvpChannel.Value.NotchFilter.IsNoFilter ) {
                        if( kvpChannel.Value.NotchFilter.SampleRate != sampleRate ) {
                            kvpChannel.Value.NotchFilter = FilterInfo.CreateNoFilter();
                            lvChannelSettings.Items[_channelIndexToListIndexMap[kvpChannel.Key]].SubItems[6].Text = kvpChannel.Value.NotchFilter.Description;
                        }
                    }
                }

                // Passes the new rate and the currently selected frame length, which is null when
                // nothing is selected.
                if( AllowAdjustableFrameLength & bChangedSampleRate ) {
                    OnSampleRateChanged(new SampleRateChangedEventArgs((uint?)sampleRate, (uint?)cbFrameLength.SelectedItem));
                }
            }
            
        }

        /// <summary>
        /// In each apply handler, with no highlighted rows only the message appears, since the loop
        /// has nothing to visit. Each highlighted row is mapped back to its channel through
        /// _channelIndexToListIndexMap, the value is written into the configuration, and the row's
        /// cell is rewritten to match.
        /// </summary>
        private void btnApplyInputRange_Click( object sender, System.EventArgs e ) {
            if( lvChannelSettings.SelectedItems.Count == 0 ) {
                MessageBox.Show( this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ( (Button)sender ).Text + "'.", string.Format( "{0} - Channel-specific Settings", this.DeviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Information );
            }
            foreach( ListViewItem selectedItem in lvChannelSettings.SelectedItems ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue( selectedItem.Index )[0]].Sensitivity = (double)cbInputRange.SelectedValue;
                // The range is stored as chosen and shown divided by 1000 with a ± sign; for
                // example, 750000 becomes "±750 mV".
                selectedItem.SubItems[3].Text = string.Format( CultureInfo.InvariantCulture, "±{0} mV", (double)cbInputRange.SelectedItem / 1000.0 );
            }
        }

        private void btnApplyBipolar_Click( object sender, System.EventArgs e ) {
            // The selected entry is a KeyValuePair from the BindingSource. Its Key (0 for none)
            // becomes BipolarFilter, and its Value is shown in the Bipolar Channel cell.
            KeyValuePair<uint, string> channel = (KeyValuePair<uint, string>)cbBipolar.SelectedItem;
            if( lvChannelSettings.SelectedItems.Count == 0 ) {
                MessageBox.Show( this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ( (Button)sender ).Text + "'.", string.Format( "{0} - Channel-specific Settings", this.DeviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Information );
            }
            foreach( ListViewItem selectedItem in lvChannelSettings.SelectedItems ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue( selectedItem.Index )[0]].BipolarFilter = channel.Key;
                selectedItem.SubItems[4].Text = channel.Value;
            }
        }

        private void btnApplyBandpass_Click( object sender, System.EventArgs e ) {
            if( lvChannelSettings.SelectedItems.Count == 0 ) {
                MessageBox.Show( this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ( (Button)sender ).Text + "'.", string.Format( "{0} - Channel-specific Settings", this.DeviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Information );
            }
            foreach( ListViewItem selectedItem in lvChannelSettings.SelectedItems ) {
                // The combo only offers filters for the current rate or no filter, so the assigned
                // filter fits the configured rate.
                FilterInfo filter = (FilterInfo)cbBandpass.SelectedItem;
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue( selectedItem.Index )[0]].BandpassFilter = filter;
                selectedItem.SubItems[5].Text = filter.Description;
            }
        }

        private void btnApplyNotch_Click( object sender, System.EventArgs e ) {
            if( lvChannelSettings.SelectedItems.Count == 0 ) {
                MessageBox.Show( this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ( (Button)sender ).Text + "'.", string.Format( "{0} - Channel-specific Settings", this.DeviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Information );
            }
            foreach( ListViewItem selectedItem in lvChannelSettings.SelectedItems ) {
                // Works like the bandpass handler, for NotchFilter and the Notch Filter cell.
                FilterInfo filter = (FilterInfo)cbNotch.SelectedItem;
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue( selectedItem.Index )[0]].NotchFilter = filter;
                selectedItem.SubItems[6].Text = filter.Description;
            }
        }

        /// <summary>
        /// Writes the choice as text into the CAR cell and sets Used4CAR to true only for Yes.
        /// </summary>
        private void btnApplyCAR_Click( object sender, System.EventArgs e ) {
            if( lvChannelSettings.SelectedItems.Count == 0 ) {
                MessageBox.Show( this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ( (Button)sender ).Text + "'.", string.Format( "{0} - Channel-specific Settings", this.DeviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Information );
            }
            foreach( ListViewItem selectedItem in lvChannelSettings.SelectedItems ) {
                //CAR is the 8th column in the table, thus subitem index 7
                selectedItem.SubItems[7].Text = Enum.GetName( typeof( GNautilusAnalogChannelConfiguration.CARDRLOptions ), cbCAR.SelectedItem ).ToString( );
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue( selectedItem.Index )[0]].Used4CAR = (GNautilusAnalogChannelConfiguration.CARDRLOptions)cbCAR.SelectedItem == GNautilusAnalogChannelConfiguration.CARDRLOptions.Yes;
            }
        }

        /// <summary>
        /// Follows the same pattern for UsedForNoiseReduction and the Noise Reduction cell.
        /// </summary>
        private void btnApplyUseForNoiseReduction_Click( object sender, EventArgs e ) {
            if( lvChannelSettings.SelectedItems.Count == 0 ) {
                MessageBox.Show( this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ( (Button)sender ).Text + "'.", string.Format( "{0} - Channel-specific Settings", this.DeviceConfiguration.SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Information );
            }
            foreach( ListViewItem selectedItem in lvChannelSettings.SelectedItems ) {
                //Noise Reduction is the 9th column in the table, thus subitem index 8
                selectedItem.SubItems[8].Text = Enum.GetName( typeof( GNautilusAnalogChannelConfiguration.CARDRLOptions ), cbUseForNoiseReduction.SelectedItem ).ToString( );
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).AnalogChannelsConfiguration[(ushort)_channelIndexToListIndexMap.GetKeysForValue( selectedItem.Index )[0]].UsedForNoiseReduction = (GNautilusAnalogChannelConfiguration.CARDRLOptions)cbUseForNoiseReduction.SelectedItem == GNautilusAnalogChannelConfiguration.CARDRLOptions.Yes;
            }
        }

        /// <summary>
        /// Turns the displayed string back into the enum with the same converter that produced it
        /// in Initialize.
        /// </summary>
        private void cbInputSignal_SelectionChangeCommitted( object sender, EventArgs e ) {
            GNautilusDeviceConfiguration.InputSignals inputSignal = (GNautilusDeviceConfiguration.InputSignals)TypeDescriptor.GetConverter( typeof( GNautilusDeviceConfiguration.InputSignals ) ).ConvertFromString( cbInputSignal.SelectedItem.ToString() );
            // For the test signal and shortcut inputs, noise reduction is switched off. Unchecking
            // the box runs chbNoiseReduction_CheckedChanged, which clears the configuration flag,
            // and the per-channel controls and column are disabled or removed. Other inputs
            // restore them, re-adding the column at the end of the header list.
            if( inputSignal == GNautilusDeviceConfiguration.InputSignals.TestSignal || inputSignal == GNautilusDeviceConfiguration.InputSignals.Shortcut ) {
                chbNoiseReduction.Checked = false;
                chbNoiseReduction.Enabled = false;
                cbUseForNoiseReduction.Enabled = false;
                btnApplyUseForNoiseReduction.Enabled = false;
                lblUseForNoiseReduction.Enabled = false;
                if( lvChannelSettings.Columns.Contains( noiseReductionHeader ) ){
                    lvChannelSettings.Columns.Remove( noiseReductionHeader );
                }
            }
            else {
                chbNoiseReduction.Enabled = true;
                cbUseForNoiseReduction.Enabled = true;
                btnApplyUseForNoiseReduction.Enabled = true;
                lblUseForNoiseReduction.Enabled = true;
                if( !lvChannelSettings.Columns.Contains( noiseReductionHeader ) ) {
                    lvChannelSettings.Columns.Add( noiseReductionHeader );
                }
            }
            if( this.DeviceConfiguration != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).InputSignal = inputSignal;
            }
        }

        /// <summary>
        /// Items come from the uint network-channel list, so the unboxing cast matches; a cleared
        /// selection is ignored.
        /// </summary>
        private void cbNetworkChannel_SelectionChangeCommitted( object sender, EventArgs e ) {
            //Send new selected index value
            if( cbNetworkChannel.SelectedItem != null ) {
                ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).NetworkChannel = (uint)cbNetworkChannel.SelectedItem;
            }
        }

        /// <summary>
        /// Any exception from assigning NumberOfScans is reported in a message box naming the
        /// device and the rejected length, instead of propagating.
        /// </summary>
        private void cbFrameLength_SelectionChangeCommitted( object sender, EventArgs e ) {
            try {
                if( AllowAdjustableFrameLength && cbFrameLength.SelectedItem != null ) {
                    ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).NumberOfScans = (uint)cbFrameLength.SelectedItem;
                }
            } catch {
                MessageBox.Show( this, string.Format( "Device '{0}' doesn't accept a frame length of {1}.", ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).SerialNumber, (uint)cbFrameLength.SelectedItem ), string.Format( "{0} - Configuration Error", ( (GNautilusDeviceConfiguration)this.DeviceConfiguration ).SerialNumber ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
            }
        }
        #endregion Event Handlers
        #region Formatting Handlers
        /// <summary>
        /// Shows each input range in mV together with a step size in nV. The range is the value
        /// divided by 1000, and one step is the value times 1000 divided by 2^23 − 1 (8388607). For
        /// example, 750000 gives "±750 mV (89.41 nV)".
        /// </summary>
        private void cbInputRange_Format( object sender, ListControlConvertEventArgs e ) {
            e.Value = string.Format( CultureInfo.InvariantCulture, "±{0} mV ({1:0.00} nV)", (double)e.ListItem / 1000.0, (double)e.ListItem * 1000.0 / ( Math.Pow( 2, 23 ) - 1 ) );
        }
        #endregion Formatting Handlers
    }
}
