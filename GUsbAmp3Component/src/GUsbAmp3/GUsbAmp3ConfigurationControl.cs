/*
 * Edits one amplifier device's configuration in a Windows Forms control: common ground and
 * reference groups, master and shortcut options, operating mode, test-signal output, sample rate,
 * acquired channels, and per-channel bipolar, bandpass and notch settings. Init must run first,
 * because it stores the device number, owning component and configuration, builds the channel
 * list, builds per-sample-rate filter maps from the library wrapper's specs and derives the sample
 * rate list from those maps. SetControlValues pushes the stored configuration into the controls,
 * and GetCurrentConfiguration reads the controls back into a new configuration object. Per-channel
 * edits collect in three working arrays until they are read back. A change of sample rate
 * repopulates the filter and bipolar choices and can reset those arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using FendaRel;

namespace GUsbAmp3Component.GUsbAmp3
{
    /// <summary>
    /// Keeps a typed GUsbAmp3DeviceConfiguration behind the base class's
    /// GUsbAmpXDeviceConfiguration members, so each assignment casts and a configuration of another
    /// derived type throws InvalidCastException.
    /// </summary>
    public class GUsbAmp3ConfigurationControl : ConfigurationControl
    {
        /// <summary>
        /// Shown in channel table cells and as the first entry of the notch and bandpass combo
        /// boxes whenever no filter applies.
        /// </summary>
        private const string NoFilterText = "none";
        /// <summary>
        /// Sentinel marked by FilterIndex -1. It heads every list in both filter maps and replaces
        /// entries when filter settings are reset. It is static, so all instances share it, and
        /// each constructor call replaces it with a new object.
        /// </summary>
        private static GUsbAmpXDeviceConfiguration.Filter NoFilter;
        private GUsbAmp3DeviceConfiguration _configuration;
        private GUsbAmp3Component _gUsbAmp;
        /// <summary>
        /// One byte per channel, where index i is channel i + 1. Values are 0 or a channel number
        /// taken from BipolarComboBox. They are read from and written back to the Bipolar struct's
        /// fields by position.
        /// </summary>
        private byte[] _bipolarSettings;
        /// <summary>
        /// Working copy of the notch filter per channel, cloned from the configuration in
        /// InitAvailableFilters. NotchApplyButton_Click and sample rate changes edit it, and
        /// GetCurrentConfiguration clones it again into its result.
        /// </summary>
        private GUsbAmpXDeviceConfiguration.Filter[] _notchFilterSettings;
        /// <summary>
        /// Working copy of the bandpass filter per channel, handled the same way as the notch array
        /// but edited by BandpassApplyButton_Click.
        /// </summary>
        private GUsbAmpXDeviceConfiguration.Filter[] _bandpassFilterSettings;
        /// <summary>
        /// Maps a sample rate to its bandpass choices. Element 0 is always NoFilter, so a
        /// BandpassComboBox index can be used directly as a list index.
        /// </summary>
        private Dictionary<float, List<GUsbAmpXDeviceConfiguration.Filter>> _frequencyToBandpassFilterMap;
        /// <summary>
        /// Notch equivalent of the bandpass map, built the same way so NotchComboBox indices line
        /// up with list indices.
        /// </summary>
        private Dictionary<float, List<GUsbAmpXDeviceConfiguration.Filter>> _frequencyToNotchFilterMap;
        /// <summary>
        /// Sample rates as whole-number strings taken from the bandpass map keys. They fill
        /// SamplingRateComboBox and are matched against the stored rate as text.
        /// </summary>
        private List<string> _availableSampleRates;
        /// <summary>
        /// True only while InitSamplingRateComboBox repopulates the rate box.
        /// SamplingRateComboBox_SelectedIndexChanged checks it to avoid clearing every filter
        /// setting during that programmatic refill.
        /// </summary>
        private bool _initializingSampleRate;
        /// <summary>
        /// One-based device number. GetCurrentConfiguration subtracts one to index the component's
        /// DeviceConfiguration list, so device 1 reads element 0.
        /// </summary>
        private int _deviceNumber;
        private string _deviceName;

        public override GUsbAmpXDeviceConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                // The cast throws if the value is not a GUsbAmp3DeviceConfiguration.
                _configuration = (GUsbAmp3DeviceConfiguration)value;
            }
        }

        public GUsbAmp3ConfigurationControl()
        {
            // Builds the designer controls before NoFilter is created. Nothing here fills combo
            // boxes or maps; that waits for Init.
            InitializeComponent();
            NoFilter = new GUsbAmpXDeviceConfiguration.Filter();
            // Every filter check in this class compares FilterIndex against -1, so this value is
            // what makes NoFilter show as "none".
            NoFilter.FilterIndex = -1;
        }

        /// <summary>
        /// The call order matters: InitAvailableSampleRates reads the bandpass map that
        /// InitAvailableFilters builds. Init does not fill the wave, rate, filter or bipolar combo
        /// boxes; SetControlValues does that later.
        /// </summary>
        public override void Init(int deviceNumber, GUsbAmpXDeviceConfiguration deviceConfiguration, GUsbAmp3Component gUsbAmp3Component)
        {
            _deviceNumber = deviceNumber;
            _deviceName = deviceConfiguration.Name;
            _gUsbAmp = gUsbAmp3Component;
            _configuration = (GUsbAmp3DeviceConfiguration)deviceConfiguration;
            Text = _configuration.Name;
            Name = _configuration.Name;
            // Assigning a NumericUpDown value outside its Minimum and Maximum throws. The designer
            // limits amplitude to 0..488 and offset to -244..244, so stored DAC values must stay
            // inside those ranges.
            amplitudeNud.Value = (decimal)_configuration.Dac.Amplitude;
            offsetNud.Value = (decimal)_configuration.Dac.Offset;
            this.AddChannelCheckboxes();
            this.InitAvailableFilters();
            this.InitAvailableSampleRates();
        }

        #region Configuration Control

        /// <summary>
        /// Returns the current configuration.
        /// </summary>
        /// <returns>Current configuration</returns>
        public override GUsbAmpXDeviceConfiguration GetCurrentConfiguration()
        {
            // Builds a fresh object rather than editing _configuration. Digital IO and combined
            // trigger settings cannot be edited here, so they are copied from the component's
            // stored configuration for this device.
            GUsbAmp3DeviceConfiguration retval = new GUsbAmp3DeviceConfiguration();
            retval.DigitalIOSettings = _gUsbAmp.Configuration.DeviceConfiguration[_deviceNumber-1].DigitalIOSettings;
            retval.CombinedTriggerSettings = _gUsbAmp.Configuration.DeviceConfiguration[_deviceNumber-1].CombinedTriggerSettings;
            retval.Name = _deviceName;
            // Group checkboxes A to D map in order to Gnd1..Gnd4, and the reference boxes below
            // map to Ref1..Ref4.
            GUsbAmp3LibraryWrapper.Gnd commonGround = new GUsbAmp3LibraryWrapper.Gnd();
            commonGround.Gnd1 = CgGroupACheckBox.Checked;
            commonGround.Gnd2 = CgGroupBCheckBox.Checked;
            commonGround.Gnd3 = CgGroupCCheckBox.Checked;
            commonGround.Gnd4 = CgGroupDCheckBox.Checked;
            retval.CommonGround = commonGround;
            GUsbAmp3LibraryWrapper.Ref commonReference = new GUsbAmp3LibraryWrapper.Ref();
            commonReference.Ref1 = CrGroupACheckBox.Checked;
            commonReference.Ref2 = CrGroupBCheckBox.Checked;
            commonReference.Ref3 = CrGroupCCheckBox.Checked;
            commonReference.Ref4 = CrGroupDCheckBox.Checked;
            retval.CommonReference = commonReference;
            // Master checked means not a slave. SetControlValues applies the inverse mapping.
            retval.IsSlave = !MasterCheckBox.Checked;
            retval.EnableSC = ShortCutCheckBox.Checked;

            // If neither radio button is checked, Mode keeps whatever value the new configuration
            // object starts with.
            if (MeasureRadioButton.Checked)
            {
                if(CounterCheckbox.Checked)
                    retval.Mode = GUsbAmp3LibraryWrapper.OperationModes.Counter;
                else
                    retval.Mode = GUsbAmp3LibraryWrapper.OperationModes.Normal;
            }
            else if (TestSignalRadioButton.Checked)
                retval.Mode = GUsbAmp3LibraryWrapper.OperationModes.Calibrate;

            GUsbAmp3LibraryWrapper.DACApplication dac = new GUsbAmp3LibraryWrapper.DACApplication(); //Underlying value type struct is not initialized automatically.
            // Parses the combo box text back to the enum. SetControlValues fills the box with the
            // enum's names, leaving out NotSet, so every listed text parses.
            dac.WaveShape = (GUsbAmp3LibraryWrapper.WaveShapes)Enum.Parse(typeof(GUsbAmp3LibraryWrapper.WaveShapes), (string)WaveTypeComboBox.SelectedItem);
            // The casts drop any fractional part. The designer ranges (amplitude 0..488, offset
            // -244..244, frequency 0..38400) keep the values within ushort and short.
            dac.Amplitude = (ushort)amplitudeNud.Value;
            dac.Offset = (short)offsetNud.Value;
            dac.Frequency = (ushort)frequencyNud.Value;
            retval.Dac = dac;

            // The selected item is one of the whole-number strings from _availableSampleRates, so
            // "256" becomes 256.
            retval.SampleRate = UInt32.Parse((string)SamplingRateComboBox.SelectedItem);
            retval.AcquireChannels = new List<ushort>();
            // Checked index 0 becomes channel 1, so channel numbers are one-based, as
            // SetControlValues expects when it rechecks items.
            foreach (int i in channelSelectionListView.CheckedIndices)
                retval.AcquireChannels.Add((byte)(i + 1));

            // Cloning gives the result its own arrays, so later Apply clicks on this control do
            // not change a configuration already returned.
            retval.BandpassSettings = (GUsbAmpXDeviceConfiguration.Filter[])_bandpassFilterSettings.Clone();
            retval.NotchSettings = (GUsbAmpXDeviceConfiguration.Filter[])_notchFilterSettings.Clone();
            retval.BipolarChannels = new GUsbAmp3LibraryWrapper.Bipolar();
            // Field i receives _bipolarSettings[i], mirroring the positional read in
            // InitAvailableFilters, so channel 1 maps to the struct's first public field.
            FieldInfo[] fields = retval.BipolarChannels.GetType().GetFields();
            object boxedBipolar = retval.BipolarChannels; //fields.SetValue(obj,val) does not work for structs!!! so we need to box it first and then unbox it.
            for (int i = 0; i < _bipolarSettings.Length; i++)
            {
                fields[i].SetValue(boxedBipolar, _bipolarSettings[i]);//set all fields by order in GUsbAmp3DeviceConfiguration.BipolarChannels
            }
            // Unboxing copies the modified struct back, which is why the loop writes to the boxed
            // copy rather than to retval.BipolarChannels.
            retval.BipolarChannels = (GUsbAmp3LibraryWrapper.Bipolar)boxedBipolar;

            return retval;
        }

        /// <summary>
        /// Commits the current control state as this control's configuration.
        /// </summary>
        public override void SetConfigurationValues()
        {
            Configuration = GetCurrentConfiguration();
        }

        /// <summary>
        /// Updates the control items in accordance with the underlying configuration
        /// </summary>
        public override void SetControlValues()
        {
            // The reverse of GetCurrentConfiguration: each group, option and mode value is written
            // back to its control.
            CgGroupACheckBox.Checked = _configuration.CommonGround.Gnd1;
            CgGroupBCheckBox.Checked = _configuration.CommonGround.Gnd2;
            CgGroupCCheckBox.Checked = _configuration.CommonGround.Gnd3;
            CgGroupDCheckBox.Checked = _configuration.CommonGround.Gnd4;
            CrGroupACheckBox.Checked = _configuration.CommonReference.Ref1;
            CrGroupBCheckBox.Checked = _configuration.CommonReference.Ref2;
            CrGroupCCheckBox.Checked = _configuration.CommonReference.Ref3;
            CrGroupDCheckBox.Checked = _configuration.CommonReference.Ref4;
            MasterCheckBox.Checked = !_configuration.IsSlave;
            ShortCutCheckBox.Checked = _configuration.EnableSC;

            // Counter mode is a variant of measuring, so both Normal and Counter check the Measure
            // radio; Counter additionally checks CounterCheckbox.
            MeasureRadioButton.Checked = _configuration.Mode == GUsbAmp3LibraryWrapper.OperationModes.Normal || _configuration.Mode == GUsbAmp3LibraryWrapper.OperationModes.Counter;
            CounterCheckbox.Checked = _configuration.Mode == GUsbAmp3LibraryWrapper.OperationModes.Counter;
            TestSignalRadioButton.Checked = _configuration.Mode == GUsbAmp3LibraryWrapper.OperationModes.Calibrate;

            // The enum's names minus NotSet are listed in enum order.
            List<string> wavetypes = new List<string>(Enum.GetNames(typeof(GUsbAmp3LibraryWrapper.WaveShapes)));
            wavetypes.Remove(GUsbAmp3LibraryWrapper.WaveShapes.NotSet.ToString());
            WaveTypeComboBox.Items.Clear();
            WaveTypeComboBox.Items.AddRange(wavetypes.ToArray());
            // The combo box index is the wave shape's numeric value minus one, so a shape with
            // value 1 selects index 0. This holds while NotSet is 0 and the other names follow
            // from 1 in value order.
            WaveTypeComboBox.SelectedIndex = (byte)_configuration.Dac.WaveShape - 1;
            amplitudeNud.Value = (decimal)_configuration.Dac.Amplitude;
            offsetNud.Value = (decimal)_configuration.Dac.Offset;
            frequencyNud.Value = _configuration.Dac.Frequency;

            foreach (ListViewItem item in channelSelectionListView.Items)
            {
                // Item index 0 is channel 1, so a channel is checked when its one-based number is
                // in AcquireChannels.
                item.Checked = _configuration.AcquireChannels.Contains((byte)(item.Index + 1));
            }
            // Refilling the rate box raises SelectedIndexChanged while _initializingSampleRate is
            // true. The filter and bipolar boxes are therefore rebuilt, and the working arrays can
            // be reset for rates without filters, but the blanket clear is skipped.
            InitSamplingRateComboBox();

            // The combo boxes are rebuilt again from the stored rate, which can differ from the
            // displayed rate when the stored rate was not in the list and index 0 was selected.
            InitNotchComboBox((float)_configuration.SampleRate);
            InitBandpassComboBox((float)_configuration.SampleRate);
            InitBipolarComboBox((float)_configuration.SampleRate);
            // Rebuilt last so the table reflects any resets made during the rate refill.
            InitChannelSettingsListView();
        }

        /// <summary>
        /// Stores the new rate and reselects it in the combo box. The filter and bipolar choices
        /// follow through the SelectedIndexChanged handler with _initializingSampleRate set.
        /// </summary>
        public override void SetSampleRate(uint sampleRate)
        {
            _configuration.SampleRate = sampleRate;
            InitSamplingRateComboBox();
        }

        /// <summary>
        /// Above 4800 Hz, the checked channels plus one for an enabled trigger line must not exceed
        /// 16. For example, 16 channels with a trigger line at 9600 Hz gives 17, which shows the
        /// warning and returns false. At 4800 Hz or below, any count passes.
        /// </summary>
        public override bool ValidateDeviceConfiguration()
        {
            if (float.Parse((string)SamplingRateComboBox.SelectedItem) > 4800f &&
            channelSelectionListView.CheckedItems.Count + Convert.ToInt32(_configuration.TriggerLineEnabled) > 16)
            {
                MessageBox.Show(string.Format("This sample rate doesn't support more than {0} channels if any trigger line is selected! To use this sample rate please reduce the number of selected channels to a maximum of {0} or disable all trigger lines to enable upto {1} channels.", 15, 16), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enables all items within this control
        /// </summary>
        public void EnableAllItems()
        {
            // AmplifierSettingsGroupBox contains the rate, channel selection, grounds, references,
            // options, mode and analog output. In the channel settings area only the combo boxes
            // and Apply buttons are toggled; the table itself stays enabled.
            AmplifierSettingsGroupBox.Enabled = true;
            BipolarApplyButton.Enabled = true;
            NotchApplyButton.Enabled = true;
            BandpassApplyButton.Enabled = true;
            BipolarComboBox.Enabled = true;
            NotchComboBox.Enabled = true;
            BandpassComboBox.Enabled = true;
        }

        /// <summary>
        /// Disables all items within this control
        /// </summary>
        public void DisableAllItems()
        {
            // Mirrors EnableAllItems, so the same set of controls is locked for the User role.
            AmplifierSettingsGroupBox.Enabled = false;
            BipolarApplyButton.Enabled = false;
            NotchApplyButton.Enabled = false;
            BandpassApplyButton.Enabled = false;
            BipolarComboBox.Enabled = false;
            NotchComboBox.Enabled = false;
            BandpassComboBox.Enabled = false;
        }
        #endregion

        #region helper methods
        /// <summary>
        /// Initializes the dictionaries that maps sampling rates to available filters
        /// as well as channel- and filter-specific filter placeholders
        /// </summary>
        private void InitAvailableFilters()
        {
            //initialize placeholders for bipolar channels and bandpass and notch filter settings
            _bipolarSettings = new byte[_configuration.MaxNumberOfChannels];
            // Reads the Bipolar struct's public fields by position into the byte array, one per
            // channel, with channel 1 taken from the first field.
            FieldInfo[] fields = _configuration.BipolarChannels.GetType().GetFields();
            for (int i = 0; i < _bipolarSettings.Length; i++)
            {
                _bipolarSettings[i] = (byte)fields[i].GetValue(_configuration.BipolarChannels);//fields are ordered according to declaration order in bipolar struct
            }
            // Working arrays are clones, so Apply clicks do not touch the stored configuration
            // until GetCurrentConfiguration is read back.
            _notchFilterSettings = (GUsbAmpXDeviceConfiguration.Filter[])_configuration.NotchSettings.Clone();
            _bandpassFilterSettings = (GUsbAmpXDeviceConfiguration.Filter[])_configuration.BandpassSettings.Clone();

            //initialize filter mappings
            GUsbAmpXDeviceConfiguration.Filter[] notchSpec = GUsbAmp3LibraryWrapper.GetNotchSpec();
            // Both specs come from the library wrapper. Each entry carries its own sample rate,
            // and entries with FilterIndex -1 are ignored below.
            GUsbAmpXDeviceConfiguration.Filter[] bandPassSpec = GUsbAmp3LibraryWrapper.GetFilterSpec();

            // The maps are rebuilt on every Init, so calling Init again discards previous maps.
            _frequencyToBandpassFilterMap = new Dictionary<float, List<GUsbAmpXDeviceConfiguration.Filter>>();
            _frequencyToNotchFilterMap = new Dictionary<float, List<GUsbAmpXDeviceConfiguration.Filter>>();

            //iterate over filters
            foreach (var filter in notchSpec)
            {
                // Spec entries marked -1 add neither a rate key nor a choice.
                if (filter.FilterIndex != -1)
                {
                    //add sample rate
                    if (!_frequencyToNotchFilterMap.ContainsKey(filter.SampleRate))
                    {
                        // The first filter seen for a rate creates its list with NoFilter at index
                        // 0, which keeps "none" as the first combo box entry.
                        var defaultFilters = new List<GUsbAmpXDeviceConfiguration.Filter>();
                        defaultFilters.Add(NoFilter);
                        _frequencyToNotchFilterMap.Add(filter.SampleRate, defaultFilters);
                    }
                    // Rates above 4800 Hz still get a key but only the NoFilter entry. With specs
                    // at 256 and 9600 Hz, 256 maps to none plus its filters and 9600 maps to none
                    // alone.
                    if (filter.SampleRate <= 4800f)
                        _frequencyToNotchFilterMap[filter.SampleRate].Add(filter);
                }
            }
            // Same rules for bandpass. This map's keys also decide which sample rates the control
            // offers at all.
            foreach (var filter in bandPassSpec)
            {
                if (filter.FilterIndex != -1)
                {
                    //add sample rate
                    if (!_frequencyToBandpassFilterMap.ContainsKey(filter.SampleRate))
                    {
                        var defaultFilters = new List<GUsbAmpXDeviceConfiguration.Filter>();
                        defaultFilters.Add(NoFilter);
                        _frequencyToBandpassFilterMap.Add(filter.SampleRate, defaultFilters);
                    }
                    if (filter.SampleRate <= 4800f)
                        _frequencyToBandpassFilterMap[filter.SampleRate].Add(filter);
                }
            }
        }

        /// <summary>
        /// Maps available filters for given sample rates to internal sample rate dictionary
        /// </summary>
        private void InitAvailableSampleRates()
        {
            // Only bandpass map keys become selectable rates, truncated to int, so 256f becomes
            // "256". A rate that appears only in the notch spec is not offered.
            _availableSampleRates = new List<string>();
            foreach (var sampleRate in _frequencyToBandpassFilterMap.Keys)
            {
                _availableSampleRates.Add(((int)sampleRate).ToString());
            }
        }

        /// <summary>
        /// Adds checkboxes to select how many channels to acquire data from
        /// </summary>
        private void AddChannelCheckboxes()
        {
            // Clearing replaces the designer's sixteen placeholder items with one item per channel
            // the configuration supports.
            channelSelectionListView.Clear();
            for (int i = 0; i < _configuration.MaxNumberOfChannels; i++)
            {
                channelSelectionListView.Items.Add($"Channel {i + 1}");
            }
        }

        /// <summary>
        /// Adds possible sampling rates to the corresponding dropdown item
        /// </summary>
        private void InitSamplingRateComboBox()
        {
            // Set before the items change, because clearing and selecting raise
            // SelectedIndexChanged. The finally block resets the flag on the early return and on
            // exceptions.
            _initializingSampleRate = true;
            try
            {
                SamplingRateComboBox.Items.Clear();
                SamplingRateComboBox.Items.AddRange(_availableSampleRates.ToArray());

                //select stored sample rate if possible
                for (int i = 0; i < _availableSampleRates.Count; i++)
                {
                    // Text comparison with the uint's string form, so a stored 512 matches "512".
                    // If nothing matches, index 0 is selected; an empty list leaves nothing
                    // selected.
                    if (_availableSampleRates[i].Equals(_configuration.SampleRate.ToString()))
                    {
                        SamplingRateComboBox.SelectedIndex = i;
                        return;
                    }
                }
                if (SamplingRateComboBox.Items.Count > 0)
                {
                    SamplingRateComboBox.SelectedIndex = 0;
                }
            }
            finally
            {
                _initializingSampleRate = false;
            }
        }

        /// <summary>
        /// Adds possible bipolar montage for given sample rates to the corresponding dropdown item
        /// </summary>
        private void InitBipolarComboBox(float sampleRate)
        {
            // Item values are the integers 0..MaxNumberOfChannels, so each item's position equals
            // its value, which BipolarApplyButton_Click relies on by storing SelectedIndex. With
            // 16 channels there are 17 items.
            BipolarComboBox.Items.Clear();
            // Above 4800 Hz only montage 0 is offered, matching the zeroing of _bipolarSettings in
            // SamplingRateComboBox_SelectedIndexChanged.
            if (sampleRate > 4800f)
            {
                BipolarComboBox.Items.Add(0);//Bipolar Montage OFF
            }
            else
            {
                for (int i = 0; i <= _configuration.MaxNumberOfChannels; i++)
                {
                    BipolarComboBox.Items.Add(i);
                }
            }
            BipolarComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// populate channel settings table
        /// </summary>
        private void InitChannelSettingsListView()
        {
            // Copies the selected indices before Items.Clear discards them, so the same rows are
            // reselected after the rebuild.
            int[] selectedIndices = new int[ChannelSettingsListView.SelectedIndices.Count];
            ChannelSettingsListView.SelectedIndices.CopyTo(selectedIndices, 0);

            ChannelSettingsListView.Items.Clear();
            for (int i = 0; i < _configuration.MaxNumberOfChannels; i++)
            {
                //add new item to ListView
                ListViewItem item = new ListViewItem((i + 1).ToString());
                string bipolar = _bipolarSettings[i].ToString();
                string bandpassLower;
                // A zero lower cutoff means the filter has no highpass edge, so a filter with
                // lower 0.1 and upper 0 shows "0.1 Hz" here and "none" for the upper cutoff.
                if (_bandpassFilterSettings[i].FilterIndex == -1 || _bandpassFilterSettings[i].LowerCutoffFrequency == 0)
                    bandpassLower = NoFilterText;
                else
                    bandpassLower = $"{_bandpassFilterSettings[i].LowerCutoffFrequency} Hz";
                string bandpassUpper;
                if (_bandpassFilterSettings[i].FilterIndex == -1 || _bandpassFilterSettings[i].UpperCutoffFrequency == 0)
                    bandpassUpper = NoFilterText;
                else
                    bandpassUpper = $"{_bandpassFilterSettings[i].UpperCutoffFrequency} Hz";
                string notch;
                if (_notchFilterSettings[i].FilterIndex == -1)
                    notch = NoFilterText;
                else
                    notch = $"{GUsbAmp3Component.CalculateNotchFilterFrequency(_notchFilterSettings[i])} Hz";

                // Subitem order matches the Bipolar, Highpass, Lowpass and Notch columns.
                // UpdateListView writes SubItems[1] to [4] by position, so the two must stay in
                // step.
                item.SubItems.Add(bipolar);
                item.SubItems.Add(bandpassLower);
                item.SubItems.Add(bandpassUpper);
                item.SubItems.Add(notch);

                if (Array.IndexOf(selectedIndices, i) != -1)
                {
                    item.Selected = true;
                }

                ChannelSettingsListView.Items.Add(item);
            }
        }

        /// <summary>
        /// Updates the text of all items in the ChannelSettingsListView that are selected
        /// </summary>
        private void UpdateListView()
        {
            // Rewrites only the selected rows in place; other rows keep their text. Code that
            // changes every channel rebuilds the table with InitChannelSettingsListView.
            foreach (int index in ChannelSettingsListView.SelectedIndices)
            {
                var item = ChannelSettingsListView.Items[index];
                string bipolar = _bipolarSettings[index].ToString();
                string bandpassLower;
                if (_bandpassFilterSettings[index].FilterIndex == -1 || _bandpassFilterSettings[index].LowerCutoffFrequency == 0)
                    bandpassLower = NoFilterText;
                else
                    bandpassLower = $"{_bandpassFilterSettings[index].LowerCutoffFrequency} Hz";
                string bandpassUpper;
                if (_bandpassFilterSettings[index].FilterIndex == -1 || _bandpassFilterSettings[index].UpperCutoffFrequency == 0)
                    bandpassUpper = NoFilterText;
                else
                    bandpassUpper = $"{_bandpassFilterSettings[index].UpperCutoffFrequency} Hz";
                string notch;
                if (_notchFilterSettings[index].FilterIndex == -1)
                    notch = NoFilterText;
                else
                    notch = $"{(_notchFilterSettings[index].UpperCutoffFrequency + _notchFilterSettings[index].LowerCutoffFrequency) / 2} Hz";
                item.SubItems[1].Text = bipolar;
                item.SubItems[2].Text = bandpassLower;
                item.SubItems[3].Text = bandpassUpper;
                item.SubItems[4].Text = notch;
            }
        }

        /// <summary>
        /// Adds possible bandpass filter setting for given sample rates to the corresponding dropdown item
        /// </summary>
        private void InitBandpassComboBox(float sampleRate)
        {
            // Items follow the map's list order, so the chosen index picks the matching Filter in
            // BandpassApplyButton_Click. Invariant culture keeps "." as the decimal separator.
            BandpassComboBox.Items.Clear();
            if (_frequencyToBandpassFilterMap.ContainsKey(sampleRate))
            {
                foreach (GUsbAmpXDeviceConfiguration.Filter spec in _frequencyToBandpassFilterMap[sampleRate])
                {
                    string tmp;
                    if (spec.FilterIndex == -1)
                    {
                        tmp = NoFilterText;
                    }
                    else if (spec.LowerCutoffFrequency == 0)
                    {
                        // A zero lower cutoff is shown as a lowpass-only limit, for example "< 30
                        // Hz".
                        tmp = string.Format("< {0} Hz", spec.UpperCutoffFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else if (spec.UpperCutoffFrequency == 0)
                    {
                        // A zero upper cutoff is shown as a highpass-only limit, for example ">
                        // 0.1 Hz".
                        tmp = string.Format("> {0} Hz", spec.LowerCutoffFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        tmp = $"{spec.LowerCutoffFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture)} Hz - {spec.UpperCutoffFrequency.ToString(System.Globalization.CultureInfo.InvariantCulture)} Hz";
                    }
                    BandpassComboBox.Items.Add(tmp);
                }
            }
            else
            {
                // A rate without map entries still gets one "none" item, so selecting index 0
                // below does not throw.
                BandpassComboBox.Items.Add(NoFilterText);
            }

            // Select first entry 'none'
            BandpassComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Adds possible notch filter setting for given sample rates to the corresponding dropdown item
        /// </summary>
        private void InitNotchComboBox(float sampleRate)
        {
            // Same structure as the bandpass box, with the notch text produced by
            // CalculateNotchFilterFrequency.
            NotchComboBox.Items.Clear();
            if (_frequencyToNotchFilterMap.ContainsKey(sampleRate))
            {
                foreach (GUsbAmpXDeviceConfiguration.Filter spec in _frequencyToNotchFilterMap[sampleRate])
                {
                    string tmp = spec.FilterIndex == -1 ? NoFilterText : $"{GUsbAmp3Component.CalculateNotchFilterFrequency(spec)} Hz";
                    NotchComboBox.Items.Add(tmp);
                }
            }
            else
            {
                NotchComboBox.Items.Add(NoFilterText);
            }
            // Select first entry 'none'
            NotchComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Resets all notch and bandpass filter settings
        /// </summary>
        private void ClearFilterSettings()
        {
            // Resets every channel's notch and bandpass entry to NoFilter. Bipolar settings are
            // left as they are.
            for (int i = 0; i < _notchFilterSettings.Length; i++)
            {
                _notchFilterSettings[i] = NoFilter;
            }
            for (int i = 0; i < _bandpassFilterSettings.Length; i++)
            {
                _bandpassFilterSettings[i] = NoFilter;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// With OwnerDraw on and Details view, all drawing happens per subitem, so this handler
        /// intentionally draws nothing.
        /// </summary>
        private void ChannelSettingsListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            //just an empty function for sub item drawing
        }

        private void ChannelSettingsListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Selected rows get an orange background before the text is drawn over it.
            if (ChannelSettingsListView.Items[e.ItemIndex].Selected)
            {
                e.Graphics.FillRectangle(System.Drawing.Brushes.Orange, e.Bounds);
            }

            if ((e.ItemState & ListViewItemStates.Selected) != 0)
            {
                // Draw the background of the item.
                e.Graphics.FillRectangle(System.Drawing.Brushes.Orange, e.Bounds);
            }

            // Draw the text of the item.
            e.DrawText();
        }

        /// <summary>
        /// Draws the header's default background, then its text offset 3 pixels right and down.
        /// </summary>
        private void ChannelSettingsListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Draw the background of the header
            e.DrawBackground();

            // Draw the Text of the header
            e.Graphics.DrawString(
                e.Header.Text,
                ChannelSettingsListView.Font,
                System.Drawing.Brushes.Black,
                new System.Drawing.Rectangle(e.Bounds.X + 3, e.Bounds.Y + 3, e.Bounds.Width, e.Bounds.Height));
        }

        /// <summary>
        /// Rejects amplitudes above 488 and amplitude plus offset above 244, so amplitude 200 with
        /// offset 50 gives 250 and is rejected. Setting e.Cancel keeps focus in the field.
        /// </summary>
        private void amplitudeNud_Validating(object sender, CancelEventArgs e)
        {
            if (amplitudeNud.Value > 488)
            {
                MessageBox.Show(ResourceController.GetResource("AnalogOutAmplitudeNotValid"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            else if (amplitudeNud.Value + offsetNud.Value > 244)
            {
                MessageBox.Show(ResourceController.GetResource("AnalogOutVoltageToLarge"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The offset must lie in -244..244, and its sum with the amplitude must not exceed 244,
        /// the same limit the amplitude check applies.
        /// </summary>
        private void offsetNud_Validating(object sender, CancelEventArgs e)
        {
            if (offsetNud.Value < -244 || offsetNud.Value > 244)
            {
                MessageBox.Show(ResourceController.GetResource("AnalogOutOffsetOutOfRange"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            else if (amplitudeNud.Value + offsetNud.Value > 244)
            {
                MessageBox.Show(ResourceController.GetResource("AnalogOutVoltageToLarge"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Because bipolar items are 0..N in order, the selected index is the montage value stored
        /// for each selected channel.
        /// </summary>
        private void BipolarApplyButton_Click(object sender, EventArgs e)
        {
            int montage = BipolarComboBox.SelectedIndex;
            var selectedItems = ChannelSettingsListView.SelectedIndices;
            if (selectedItems.Count == 0)
            {
                MessageBox.Show(ResourceController.GetResource("NoTargetChannelSelected"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Row index equals channel index, so the value goes to the channel shown in that row.
            foreach (int index in selectedItems)
            {
                _bipolarSettings[index] = (byte)montage;
            }
            UpdateListView();
        }

        private void BandpassApplyButton_Click(object sender, EventArgs e)
        {
            var selectedItems = ChannelSettingsListView.SelectedIndices;
            // The filter is found by the current rate and the combo box position. The rate strings
            // come from this map's keys and the box lists this map's entries in order, so both
            // lookups line up.
            var filter = _frequencyToBandpassFilterMap[float.Parse((string)SamplingRateComboBox.SelectedItem)][BandpassComboBox.SelectedIndex];
            if (selectedItems.Count == 0)
            {
                MessageBox.Show(ResourceController.GetResource("NoTargetChannelSelected"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            foreach (var index in selectedItems)
            {
                _bandpassFilterSettings[(int)index] = filter;
            }
            UpdateListView();
        }

        private void NotchApplyButton_Click(object sender, EventArgs e)
        {
            var selectedItems = ChannelSettingsListView.SelectedIndices;
            // Looks up the notch entry by the current rate and NotchComboBox position, relying on
            // the same ordering as the bandpass lookup.
            var filter = _frequencyToNotchFilterMap[float.Parse((string)SamplingRateComboBox.SelectedItem)][NotchComboBox.SelectedIndex];
            if (selectedItems.Count == 0)
            {
                MessageBox.Show(ResourceController.GetResource("NoTargetChannelSelected"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            foreach (var index in selectedItems)
            {
                _notchFilterSettings[(int)index] = filter;
            }
            UpdateListView();
        }

        /// <summary>
        /// Rebuilds the three choice boxes for the new rate, then enforces rate limits. Above 600
        /// Hz the test signal and analog output are disabled and Measure is forced. Rates whose
        /// maps offer only "none" reset those filters. Above 4800 Hz bipolar montages are zeroed.
        /// </summary>
        private void SamplingRateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            float sampleRate = float.Parse((string)SamplingRateComboBox.SelectedItem);
            InitNotchComboBox(sampleRate);
            InitBandpassComboBox(sampleRate);
            InitBipolarComboBox(sampleRate);

            if (sampleRate > 600f)
            {
                AnalogOutputGroupBox.Enabled = false;
                TestSignalRadioButton.Enabled = false;
                MeasureRadioButton.Checked = true;
            }
            else
            {
                AnalogOutputGroupBox.Enabled = true;
                TestSignalRadioButton.Enabled = true;
            }

            // A list count of 1 or less means only NoFilter exists for this rate, so any stored
            // notch would not be valid for it.
            if (!_frequencyToNotchFilterMap.ContainsKey(sampleRate) || _frequencyToNotchFilterMap[sampleRate].Count <= 1)
            {
                for (int i = 0; i < _notchFilterSettings.Length; i++)
                {
                    _notchFilterSettings[i] = NoFilter;
                }
            }
            if (!_frequencyToBandpassFilterMap.ContainsKey(sampleRate) || _frequencyToBandpassFilterMap[sampleRate].Count <= 1)
            {
                for (int i = 0; i < _bandpassFilterSettings.Length; i++)
                {
                    _bandpassFilterSettings[i] = NoFilter;
                }
            }
            if (sampleRate > 4800f)
            {
                for (int i = 0; i < _bipolarSettings.Length; i++)
                {
                    _bipolarSettings[i] = 0;
                }
            }

            UpdateListView();
            // A user choice clears all filters and rebuilds the table. During a programmatic
            // refill, stored filters that are still valid for the rate are kept.
            if (!_initializingSampleRate)
            {
                ClearFilterSettings();
                InitChannelSettingsListView();
            }
        }

        /// <summary>
        /// The analog output settings apply only to test-signal mode, so they are editable only
        /// while that radio is checked.
        /// </summary>
        private void TestSignalRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            AnalogOutputGroupBox.Enabled = TestSignalRadioButton.Checked;
        }

        /// <summary>
        /// The counter option belongs to measuring, so it is enabled only with Measure, and
        /// measuring disables the analog output.
        /// </summary>
        private void MeasureRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            CounterCheckbox.Enabled = MeasureRadioButton.Checked;
            if(MeasureRadioButton.Checked)
                AnalogOutputGroupBox.Enabled = false;
        }

        private void ConfigurationControl_VisibleChanged(object sender, EventArgs e)
        {
            // Developers and administrators may edit, the User role gets a locked view, and any
            // other role leaves the enabled state unchanged.
            if (_gUsbAmp.UserRole == UserRoles.Developer || _gUsbAmp.UserRole == UserRoles.Administrator)
            {
                this.EnableAllItems();
            }
            else if (_gUsbAmp.UserRole == UserRoles.User)
            {
                this.DisableAllItems();
            }
            //update available configuration properties
            _configuration = (GUsbAmp3DeviceConfiguration)GetCurrentConfiguration();
            SetControlValues();
        }

        #endregion

        /// <summary>
        /// While the amplifier group or the test radio is enabled, this keeps the analog output
        /// group's enabled state equal to TestSignalRadioButton.Checked. The assignment raises this
        /// event again, but the condition is then false, so it stops after one pass.
        /// </summary>
        private void AnalogOutputGroupBox_EnabledChanged(object sender, EventArgs e)
        {
            if ((AmplifierSettingsGroupBox.Enabled || TestSignalRadioButton.Enabled) &&
                AnalogOutputGroupBox.Enabled != TestSignalRadioButton.Checked)
            {
                AnalogOutputGroupBox.Enabled = TestSignalRadioButton.Checked;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup: disposes the component container, then the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Channel 1");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Channel 2");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Channel 3");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Channel 4");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Channel 5");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Channel 6");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Channel 7");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Channel 8");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Channel 9");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("Channel 10");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Channel 11");
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("Channel 12");
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("Channel 13");
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("Channel 14");
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("Channel 15");
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("Channel 16");
            this.NotchApplyButton = new System.Windows.Forms.Button();
            this.BandpassApplyButton = new System.Windows.Forms.Button();
            this.ChannelSelectionGroupBox = new System.Windows.Forms.GroupBox();
            this.channelSelectionListView = new System.Windows.Forms.ListView();
            this.BipolarApplyButton = new System.Windows.Forms.Button();
            this.NotchComboBox = new System.Windows.Forms.ComboBox();
            this.FrequencyLabel = new System.Windows.Forms.Label();
            this.BandpassComboBox = new System.Windows.Forms.ComboBox();
            this.AnalogOutputGroupBox = new System.Windows.Forms.GroupBox();
            this.frequencyNud = new System.Windows.Forms.NumericUpDown();
            this.offsetNud = new System.Windows.Forms.NumericUpDown();
            this.amplitudeNud = new System.Windows.Forms.NumericUpDown();
            this.WaveShapeLabel = new System.Windows.Forms.Label();
            this.OffsetLabel = new System.Windows.Forms.Label();
            this.AmplitudeLabel = new System.Windows.Forms.Label();
            this.WaveTypeComboBox = new System.Windows.Forms.ComboBox();
            this.ChannelSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.BipolarComboBox = new System.Windows.Forms.ComboBox();
            this.NotchLabel = new System.Windows.Forms.Label();
            this.BandpassLabel = new System.Windows.Forms.Label();
            this.BipolarLabel = new System.Windows.Forms.Label();
            this.ChannelSettingsListView = new System.Windows.Forms.ListView();
            this.ChannelHeader = new System.Windows.Forms.ColumnHeader();
            this.BipolarHeader = new System.Windows.Forms.ColumnHeader();
            this.HighpassHeader = new System.Windows.Forms.ColumnHeader();
            this.LowpassHeader = new System.Windows.Forms.ColumnHeader();
            this.NotchHeader = new System.Windows.Forms.ColumnHeader();
            this.TestSignalRadioButton = new System.Windows.Forms.RadioButton();
            this.CommonReferencesGroupBox = new System.Windows.Forms.GroupBox();
            this.CrGroupACheckBox = new System.Windows.Forms.CheckBox();
            this.CrGroupBCheckBox = new System.Windows.Forms.CheckBox();
            this.CrGroupCCheckBox = new System.Windows.Forms.CheckBox();
            this.CrGroupDCheckBox = new System.Windows.Forms.CheckBox();
            this.MeasureRadioButton = new System.Windows.Forms.RadioButton();
            this.CgGroupACheckBox = new System.Windows.Forms.CheckBox();
            this.CommonGroundGroupBox = new System.Windows.Forms.GroupBox();
            this.CgGroupBCheckBox = new System.Windows.Forms.CheckBox();
            this.CgGroupCCheckBox = new System.Windows.Forms.CheckBox();
            this.CgGroupDCheckBox = new System.Windows.Forms.CheckBox();
            this.SamplingRateLabel = new System.Windows.Forms.Label();
            this.AmplifierSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.SamplingRateComboBox = new System.Windows.Forms.ComboBox();
            this.OptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.MasterCheckBox = new System.Windows.Forms.CheckBox();
            this.ShortCutCheckBox = new System.Windows.Forms.CheckBox();
            this.ModeGroupBox = new System.Windows.Forms.GroupBox();
            this.CounterCheckbox = new System.Windows.Forms.CheckBox();
            this.ChannelSelectionGroupBox.SuspendLayout();
            this.AnalogOutputGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeNud)).BeginInit();
            this.ChannelSettingsGroupBox.SuspendLayout();
            this.CommonReferencesGroupBox.SuspendLayout();
            this.CommonGroundGroupBox.SuspendLayout();
            this.AmplifierSettingsGroupBox.SuspendLayout();
            this.OptionsGroupBox.SuspendLayout();
            this.ModeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // NotchApplyButton
            // 
            this.NotchApplyButton.Location = new System.Drawing.Point(250, 119);
            this.NotchApplyButton.Name = "NotchApplyButton";
            this.NotchApplyButton.Size = new System.Drawing.Size(75, 21);
            this.NotchApplyButton.TabIndex = 9;
            this.NotchApplyButton.Text = "Apply --->";
            this.NotchApplyButton.UseVisualStyleBackColor = true;
            this.NotchApplyButton.Click += new System.EventHandler(this.NotchApplyButton_Click);
            // 
            // BandpassApplyButton
            // 
            this.BandpassApplyButton.Location = new System.Drawing.Point(250, 87);
            this.BandpassApplyButton.Name = "BandpassApplyButton";
            this.BandpassApplyButton.Size = new System.Drawing.Size(75, 21);
            this.BandpassApplyButton.TabIndex = 8;
            this.BandpassApplyButton.Text = "Apply --->";
            this.BandpassApplyButton.UseVisualStyleBackColor = true;
            this.BandpassApplyButton.Click += new System.EventHandler(this.BandpassApplyButton_Click);
            // 
            // ChannelSelectionGroupBox
            // 
            this.ChannelSelectionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ChannelSelectionGroupBox.CausesValidation = false;
            this.ChannelSelectionGroupBox.Controls.Add(this.channelSelectionListView);
            this.ChannelSelectionGroupBox.Location = new System.Drawing.Point(7, 183);
            this.ChannelSelectionGroupBox.Name = "ChannelSelectionGroupBox";
            this.ChannelSelectionGroupBox.Size = new System.Drawing.Size(794, 65);
            this.ChannelSelectionGroupBox.TabIndex = 7;
            this.ChannelSelectionGroupBox.TabStop = false;
            this.ChannelSelectionGroupBox.Text = "Channel Selection";
            // 
            // channelSelectionListView
            // 
            this.channelSelectionListView.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.channelSelectionListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.channelSelectionListView.BackColor = System.Drawing.SystemColors.Control;
            this.channelSelectionListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.channelSelectionListView.CheckBoxes = true;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            listViewItem8.StateImageIndex = 0;
            listViewItem9.StateImageIndex = 0;
            listViewItem10.StateImageIndex = 0;
            listViewItem11.StateImageIndex = 0;
            listViewItem12.StateImageIndex = 0;
            listViewItem13.StateImageIndex = 0;
            listViewItem14.StateImageIndex = 0;
            listViewItem15.StateImageIndex = 0;
            listViewItem16.StateImageIndex = 0;
            this.channelSelectionListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16});
            this.channelSelectionListView.LabelWrap = false;
            this.channelSelectionListView.Location = new System.Drawing.Point(7, 19);
            this.channelSelectionListView.MultiSelect = false;
            this.channelSelectionListView.Name = "channelSelectionListView";
            this.channelSelectionListView.ShowGroups = false;
            this.channelSelectionListView.Size = new System.Drawing.Size(781, 40);
            this.channelSelectionListView.TabIndex = 4;
            this.channelSelectionListView.UseCompatibleStateImageBehavior = false;
            this.channelSelectionListView.View = System.Windows.Forms.View.SmallIcon;
            // 
            // BipolarApplyButton
            // 
            this.BipolarApplyButton.Location = new System.Drawing.Point(250, 55);
            this.BipolarApplyButton.Name = "BipolarApplyButton";
            this.BipolarApplyButton.Size = new System.Drawing.Size(75, 21);
            this.BipolarApplyButton.TabIndex = 7;
            this.BipolarApplyButton.Text = "Apply --->";
            this.BipolarApplyButton.UseVisualStyleBackColor = true;
            this.BipolarApplyButton.Click += new System.EventHandler(this.BipolarApplyButton_Click);
            // 
            // NotchComboBox
            // 
            this.NotchComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NotchComboBox.FormattingEnabled = true;
            this.NotchComboBox.Location = new System.Drawing.Point(72, 119);
            this.NotchComboBox.Name = "NotchComboBox";
            this.NotchComboBox.Size = new System.Drawing.Size(159, 21);
            this.NotchComboBox.TabIndex = 6;
            // 
            // FrequencyLabel
            // 
            this.FrequencyLabel.AutoSize = true;
            this.FrequencyLabel.Location = new System.Drawing.Point(6, 101);
            this.FrequencyLabel.Name = "FrequencyLabel";
            this.FrequencyLabel.Size = new System.Drawing.Size(82, 13);
            this.FrequencyLabel.TabIndex = 11;
            this.FrequencyLabel.Text = "Frequency [Hz]:";
            // 
            // BandpassComboBox
            // 
            this.BandpassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BandpassComboBox.FormattingEnabled = true;
            this.BandpassComboBox.Location = new System.Drawing.Point(72, 87);
            this.BandpassComboBox.Name = "BandpassComboBox";
            this.BandpassComboBox.Size = new System.Drawing.Size(159, 21);
            this.BandpassComboBox.TabIndex = 5;
            // 
            // AnalogOutputGroupBox
            // 
            this.AnalogOutputGroupBox.Controls.Add(this.frequencyNud);
            this.AnalogOutputGroupBox.Controls.Add(this.offsetNud);
            this.AnalogOutputGroupBox.Controls.Add(this.amplitudeNud);
            this.AnalogOutputGroupBox.Controls.Add(this.WaveShapeLabel);
            this.AnalogOutputGroupBox.Controls.Add(this.FrequencyLabel);
            this.AnalogOutputGroupBox.Controls.Add(this.OffsetLabel);
            this.AnalogOutputGroupBox.Controls.Add(this.AmplitudeLabel);
            this.AnalogOutputGroupBox.Controls.Add(this.WaveTypeComboBox);
            this.AnalogOutputGroupBox.Location = new System.Drawing.Point(629, 19);
            this.AnalogOutputGroupBox.Name = "AnalogOutputGroupBox";
            this.AnalogOutputGroupBox.Size = new System.Drawing.Size(172, 132);
            this.AnalogOutputGroupBox.TabIndex = 4;
            this.AnalogOutputGroupBox.TabStop = false;
            this.AnalogOutputGroupBox.Text = "Testsignal Analog Output";
            this.AnalogOutputGroupBox.EnabledChanged += new System.EventHandler(this.AnalogOutputGroupBox_EnabledChanged);
            // 
            // frequencyNud
            // 
            this.frequencyNud.Location = new System.Drawing.Point(91, 99);
            this.frequencyNud.Maximum = new decimal(new int[] {
            38400,
            0,
            0,
            0});
            this.frequencyNud.Name = "frequencyNud";
            this.frequencyNud.Size = new System.Drawing.Size(75, 20);
            this.frequencyNud.TabIndex = 8;
            this.frequencyNud.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // offsetNud
            // 
            this.offsetNud.Location = new System.Drawing.Point(91, 72);
            this.offsetNud.Maximum = new decimal(new int[] {
            244,
            0,
            0,
            0});
            this.offsetNud.Minimum = new decimal(new int[] {
            244,
            0,
            0,
            -2147483648});
            this.offsetNud.Name = "offsetNud";
            this.offsetNud.Size = new System.Drawing.Size(75, 20);
            this.offsetNud.TabIndex = 7;
            this.offsetNud.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.offsetNud.Validating += new System.ComponentModel.CancelEventHandler(this.offsetNud_Validating);
            // 
            // amplitudeNud
            // 
            this.amplitudeNud.Location = new System.Drawing.Point(91, 46);
            this.amplitudeNud.Maximum = new decimal(new int[] {
            488,
            0,
            0,
            0});
            this.amplitudeNud.Name = "amplitudeNud";
            this.amplitudeNud.Size = new System.Drawing.Size(75, 20);
            this.amplitudeNud.TabIndex = 6;
            this.amplitudeNud.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amplitudeNud.Validating += new System.ComponentModel.CancelEventHandler(this.amplitudeNud_Validating);
            // 
            // WaveShapeLabel
            // 
            this.WaveShapeLabel.AutoSize = true;
            this.WaveShapeLabel.Location = new System.Drawing.Point(6, 22);
            this.WaveShapeLabel.Name = "WaveShapeLabel";
            this.WaveShapeLabel.Size = new System.Drawing.Size(73, 13);
            this.WaveShapeLabel.TabIndex = 12;
            this.WaveShapeLabel.Text = "Wave Shape:";
            // 
            // OffsetLabel
            // 
            this.OffsetLabel.AutoSize = true;
            this.OffsetLabel.Location = new System.Drawing.Point(6, 74);
            this.OffsetLabel.Name = "OffsetLabel";
            this.OffsetLabel.Size = new System.Drawing.Size(62, 13);
            this.OffsetLabel.TabIndex = 10;
            this.OffsetLabel.Text = "Offset [mV]:";
            // 
            // AmplitudeLabel
            // 
            this.AmplitudeLabel.AutoSize = true;
            this.AmplitudeLabel.Location = new System.Drawing.Point(6, 48);
            this.AmplitudeLabel.Name = "AmplitudeLabel";
            this.AmplitudeLabel.Size = new System.Drawing.Size(80, 13);
            this.AmplitudeLabel.TabIndex = 9;
            this.AmplitudeLabel.Text = "Amplitude [mV]:";
            // 
            // WaveTypeComboBox
            // 
            this.WaveTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WaveTypeComboBox.FormattingEnabled = true;
            this.WaveTypeComboBox.Location = new System.Drawing.Point(91, 19);
            this.WaveTypeComboBox.Name = "WaveTypeComboBox";
            this.WaveTypeComboBox.Size = new System.Drawing.Size(75, 21);
            this.WaveTypeComboBox.TabIndex = 2;
            // 
            // ChannelSettingsGroupBox
            // 
            this.ChannelSettingsGroupBox.Controls.Add(this.NotchApplyButton);
            this.ChannelSettingsGroupBox.Controls.Add(this.BandpassApplyButton);
            this.ChannelSettingsGroupBox.Controls.Add(this.BipolarApplyButton);
            this.ChannelSettingsGroupBox.Controls.Add(this.NotchComboBox);
            this.ChannelSettingsGroupBox.Controls.Add(this.BandpassComboBox);
            this.ChannelSettingsGroupBox.Controls.Add(this.BipolarComboBox);
            this.ChannelSettingsGroupBox.Controls.Add(this.NotchLabel);
            this.ChannelSettingsGroupBox.Controls.Add(this.BandpassLabel);
            this.ChannelSettingsGroupBox.Controls.Add(this.BipolarLabel);
            this.ChannelSettingsGroupBox.Controls.Add(this.ChannelSettingsListView);
            this.ChannelSettingsGroupBox.Location = new System.Drawing.Point(12, 272);
            this.ChannelSettingsGroupBox.Name = "ChannelSettingsGroupBox";
            this.ChannelSettingsGroupBox.Size = new System.Drawing.Size(807, 176);
            this.ChannelSettingsGroupBox.TabIndex = 9;
            this.ChannelSettingsGroupBox.TabStop = false;
            this.ChannelSettingsGroupBox.Text = "CHANNEL SETTINGS";
            // 
            // BipolarComboBox
            // 
            this.BipolarComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BipolarComboBox.FormattingEnabled = true;
            this.BipolarComboBox.Location = new System.Drawing.Point(72, 56);
            this.BipolarComboBox.Name = "BipolarComboBox";
            this.BipolarComboBox.Size = new System.Drawing.Size(159, 21);
            this.BipolarComboBox.TabIndex = 4;
            // 
            // NotchLabel
            // 
            this.NotchLabel.AutoSize = true;
            this.NotchLabel.Location = new System.Drawing.Point(27, 122);
            this.NotchLabel.Name = "NotchLabel";
            this.NotchLabel.Size = new System.Drawing.Size(39, 13);
            this.NotchLabel.TabIndex = 3;
            this.NotchLabel.Text = "Notch:";
            // 
            // BandpassLabel
            // 
            this.BandpassLabel.AutoSize = true;
            this.BandpassLabel.Location = new System.Drawing.Point(9, 90);
            this.BandpassLabel.Name = "BandpassLabel";
            this.BandpassLabel.Size = new System.Drawing.Size(57, 13);
            this.BandpassLabel.TabIndex = 2;
            this.BandpassLabel.Text = "Bandpass:";
            // 
            // BipolarLabel
            // 
            this.BipolarLabel.AutoSize = true;
            this.BipolarLabel.Location = new System.Drawing.Point(24, 59);
            this.BipolarLabel.Name = "BipolarLabel";
            this.BipolarLabel.Size = new System.Drawing.Size(42, 13);
            this.BipolarLabel.TabIndex = 1;
            this.BipolarLabel.Text = "Bipolar:";
            // 
            // ChannelSettingsListView
            // 
            this.ChannelSettingsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChannelSettingsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ChannelHeader,
            this.BipolarHeader,
            this.HighpassHeader,
            this.LowpassHeader,
            this.NotchHeader});
            this.ChannelSettingsListView.FullRowSelect = true;
            this.ChannelSettingsListView.GridLines = true;
            this.ChannelSettingsListView.Location = new System.Drawing.Point(340, 19);
            this.ChannelSettingsListView.Name = "ChannelSettingsListView";
            this.ChannelSettingsListView.OwnerDraw = true;
            this.ChannelSettingsListView.Size = new System.Drawing.Size(461, 146);
            this.ChannelSettingsListView.TabIndex = 0;
            this.ChannelSettingsListView.UseCompatibleStateImageBehavior = false;
            this.ChannelSettingsListView.View = System.Windows.Forms.View.Details;
            this.ChannelSettingsListView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.ChannelSettingsListView_DrawColumnHeader);
            this.ChannelSettingsListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ChannelSettingsListView_DrawItem);
            this.ChannelSettingsListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.ChannelSettingsListView_DrawSubItem);
            // 
            // ChannelHeader
            // 
            this.ChannelHeader.Text = "Channel";
            this.ChannelHeader.Width = 54;
            // 
            // BipolarHeader
            // 
            this.BipolarHeader.Text = "Bipolar";
            this.BipolarHeader.Width = 47;
            // 
            // HighpassHeader
            // 
            this.HighpassHeader.Text = "Highpass";
            this.HighpassHeader.Width = 98;
            // 
            // LowpassHeader
            // 
            this.LowpassHeader.Text = "Lowpass";
            this.LowpassHeader.Width = 104;
            // 
            // NotchHeader
            // 
            this.NotchHeader.Text = "Notch";
            this.NotchHeader.Width = 96;
            // 
            // TestSignalRadioButton
            // 
            this.TestSignalRadioButton.AutoSize = true;
            this.TestSignalRadioButton.Location = new System.Drawing.Point(6, 80);
            this.TestSignalRadioButton.Name = "TestSignalRadioButton";
            this.TestSignalRadioButton.Size = new System.Drawing.Size(78, 17);
            this.TestSignalRadioButton.TabIndex = 1;
            this.TestSignalRadioButton.Text = "Test Signal";
            this.TestSignalRadioButton.CheckedChanged += new System.EventHandler(this.TestSignalRadioButton_CheckedChanged);
            // 
            // CommonReferencesGroupBox
            // 
            this.CommonReferencesGroupBox.Controls.Add(this.CrGroupACheckBox);
            this.CommonReferencesGroupBox.Controls.Add(this.CrGroupBCheckBox);
            this.CommonReferencesGroupBox.Controls.Add(this.CrGroupCCheckBox);
            this.CommonReferencesGroupBox.Controls.Add(this.CrGroupDCheckBox);
            this.CommonReferencesGroupBox.Location = new System.Drawing.Point(162, 19);
            this.CommonReferencesGroupBox.Name = "CommonReferencesGroupBox";
            this.CommonReferencesGroupBox.Size = new System.Drawing.Size(133, 115);
            this.CommonReferencesGroupBox.TabIndex = 1;
            this.CommonReferencesGroupBox.TabStop = false;
            this.CommonReferencesGroupBox.Text = "Common Reference";
            // 
            // CrGroupACheckBox
            // 
            this.CrGroupACheckBox.AutoSize = true;
            this.CrGroupACheckBox.Location = new System.Drawing.Point(6, 19);
            this.CrGroupACheckBox.Name = "CrGroupACheckBox";
            this.CrGroupACheckBox.Size = new System.Drawing.Size(65, 17);
            this.CrGroupACheckBox.TabIndex = 0;
            this.CrGroupACheckBox.Text = "Group A";
            // 
            // CrGroupBCheckBox
            // 
            this.CrGroupBCheckBox.AutoSize = true;
            this.CrGroupBCheckBox.Location = new System.Drawing.Point(6, 43);
            this.CrGroupBCheckBox.Name = "CrGroupBCheckBox";
            this.CrGroupBCheckBox.Size = new System.Drawing.Size(65, 17);
            this.CrGroupBCheckBox.TabIndex = 1;
            this.CrGroupBCheckBox.Text = "Group B";
            // 
            // CrGroupCCheckBox
            // 
            this.CrGroupCCheckBox.AutoSize = true;
            this.CrGroupCCheckBox.Location = new System.Drawing.Point(6, 68);
            this.CrGroupCCheckBox.Name = "CrGroupCCheckBox";
            this.CrGroupCCheckBox.Size = new System.Drawing.Size(65, 17);
            this.CrGroupCCheckBox.TabIndex = 2;
            this.CrGroupCCheckBox.Text = "Group C";
            // 
            // CrGroupDCheckBox
            // 
            this.CrGroupDCheckBox.AutoSize = true;
            this.CrGroupDCheckBox.Location = new System.Drawing.Point(6, 91);
            this.CrGroupDCheckBox.Name = "CrGroupDCheckBox";
            this.CrGroupDCheckBox.Size = new System.Drawing.Size(66, 17);
            this.CrGroupDCheckBox.TabIndex = 3;
            this.CrGroupDCheckBox.Text = "Group D";
            // 
            // MeasureRadioButton
            // 
            this.MeasureRadioButton.AutoSize = true;
            this.MeasureRadioButton.Location = new System.Drawing.Point(7, 20);
            this.MeasureRadioButton.Name = "MeasureRadioButton";
            this.MeasureRadioButton.Size = new System.Drawing.Size(66, 17);
            this.MeasureRadioButton.TabIndex = 0;
            this.MeasureRadioButton.Text = "Measure";
            this.MeasureRadioButton.CheckedChanged += new System.EventHandler(this.MeasureRadioButton_CheckedChanged);
            // 
            // CgGroupACheckBox
            // 
            this.CgGroupACheckBox.AutoSize = true;
            this.CgGroupACheckBox.Location = new System.Drawing.Point(6, 19);
            this.CgGroupACheckBox.Name = "CgGroupACheckBox";
            this.CgGroupACheckBox.Size = new System.Drawing.Size(65, 17);
            this.CgGroupACheckBox.TabIndex = 1;
            this.CgGroupACheckBox.Text = "Group A";
            // 
            // CommonGroundGroupBox
            // 
            this.CommonGroundGroupBox.Controls.Add(this.CgGroupACheckBox);
            this.CommonGroundGroupBox.Controls.Add(this.CgGroupBCheckBox);
            this.CommonGroundGroupBox.Controls.Add(this.CgGroupCCheckBox);
            this.CommonGroundGroupBox.Controls.Add(this.CgGroupDCheckBox);
            this.CommonGroundGroupBox.Location = new System.Drawing.Point(7, 19);
            this.CommonGroundGroupBox.Name = "CommonGroundGroupBox";
            this.CommonGroundGroupBox.Size = new System.Drawing.Size(133, 115);
            this.CommonGroundGroupBox.TabIndex = 0;
            this.CommonGroundGroupBox.TabStop = false;
            this.CommonGroundGroupBox.Text = "Common Ground";
            // 
            // CgGroupBCheckBox
            // 
            this.CgGroupBCheckBox.AutoSize = true;
            this.CgGroupBCheckBox.Location = new System.Drawing.Point(6, 43);
            this.CgGroupBCheckBox.Name = "CgGroupBCheckBox";
            this.CgGroupBCheckBox.Size = new System.Drawing.Size(65, 17);
            this.CgGroupBCheckBox.TabIndex = 2;
            this.CgGroupBCheckBox.Text = "Group B";
            // 
            // CgGroupCCheckBox
            // 
            this.CgGroupCCheckBox.AutoSize = true;
            this.CgGroupCCheckBox.Location = new System.Drawing.Point(6, 66);
            this.CgGroupCCheckBox.Name = "CgGroupCCheckBox";
            this.CgGroupCCheckBox.Size = new System.Drawing.Size(65, 17);
            this.CgGroupCCheckBox.TabIndex = 3;
            this.CgGroupCCheckBox.Text = "Group C";
            // 
            // CgGroupDCheckBox
            // 
            this.CgGroupDCheckBox.AutoSize = true;
            this.CgGroupDCheckBox.Location = new System.Drawing.Point(6, 91);
            this.CgGroupDCheckBox.Name = "CgGroupDCheckBox";
            this.CgGroupDCheckBox.Size = new System.Drawing.Size(66, 17);
            this.CgGroupDCheckBox.TabIndex = 4;
            this.CgGroupDCheckBox.Text = "Group D";
            // 
            // SamplingRateLabel
            // 
            this.SamplingRateLabel.AutoSize = true;
            this.SamplingRateLabel.Location = new System.Drawing.Point(11, 156);
            this.SamplingRateLabel.Name = "SamplingRateLabel";
            this.SamplingRateLabel.Size = new System.Drawing.Size(101, 13);
            this.SamplingRateLabel.TabIndex = 5;
            this.SamplingRateLabel.Text = "Sampling Rate [Hz]:";
            // 
            // AmplifierSettingsGroupBox
            // 
            this.AmplifierSettingsGroupBox.Controls.Add(this.ChannelSelectionGroupBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.SamplingRateComboBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.SamplingRateLabel);
            this.AmplifierSettingsGroupBox.Controls.Add(this.CommonGroundGroupBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.CommonReferencesGroupBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.OptionsGroupBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.ModeGroupBox);
            this.AmplifierSettingsGroupBox.Controls.Add(this.AnalogOutputGroupBox);
            this.AmplifierSettingsGroupBox.Location = new System.Drawing.Point(12, 12);
            this.AmplifierSettingsGroupBox.Name = "AmplifierSettingsGroupBox";
            this.AmplifierSettingsGroupBox.Size = new System.Drawing.Size(807, 254);
            this.AmplifierSettingsGroupBox.TabIndex = 8;
            this.AmplifierSettingsGroupBox.TabStop = false;
            this.AmplifierSettingsGroupBox.Text = "AMPLIFIER SETTINGS";
            // 
            // SamplingRateComboBox
            // 
            this.SamplingRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SamplingRateComboBox.FormattingEnabled = true;
            this.SamplingRateComboBox.Location = new System.Drawing.Point(114, 153);
            this.SamplingRateComboBox.MaxLength = 5;
            this.SamplingRateComboBox.Name = "SamplingRateComboBox";
            this.SamplingRateComboBox.Size = new System.Drawing.Size(96, 21);
            this.SamplingRateComboBox.TabIndex = 6;
            this.SamplingRateComboBox.SelectedIndexChanged += new System.EventHandler(this.SamplingRateComboBox_SelectedIndexChanged);
            // 
            // OptionsGroupBox
            // 
            this.OptionsGroupBox.Controls.Add(this.MasterCheckBox);
            this.OptionsGroupBox.Controls.Add(this.ShortCutCheckBox);
            this.OptionsGroupBox.Location = new System.Drawing.Point(317, 19);
            this.OptionsGroupBox.Name = "OptionsGroupBox";
            this.OptionsGroupBox.Size = new System.Drawing.Size(133, 115);
            this.OptionsGroupBox.TabIndex = 2;
            this.OptionsGroupBox.TabStop = false;
            this.OptionsGroupBox.Text = "Options";
            // 
            // MasterCheckBox
            // 
            this.MasterCheckBox.AutoSize = true;
            this.MasterCheckBox.Location = new System.Drawing.Point(7, 21);
            this.MasterCheckBox.Name = "MasterCheckBox";
            this.MasterCheckBox.Size = new System.Drawing.Size(58, 17);
            this.MasterCheckBox.TabIndex = 1;
            this.MasterCheckBox.Text = "Master";
            // 
            // ShortCutCheckBox
            // 
            this.ShortCutCheckBox.AutoSize = true;
            this.ShortCutCheckBox.Location = new System.Drawing.Point(7, 43);
            this.ShortCutCheckBox.Name = "ShortCutCheckBox";
            this.ShortCutCheckBox.Size = new System.Drawing.Size(66, 17);
            this.ShortCutCheckBox.TabIndex = 2;
            this.ShortCutCheckBox.Text = "Shortcut";
            // 
            // ModeGroupBox
            // 
            this.ModeGroupBox.Controls.Add(this.CounterCheckbox);
            this.ModeGroupBox.Controls.Add(this.MeasureRadioButton);
            this.ModeGroupBox.Controls.Add(this.TestSignalRadioButton);
            this.ModeGroupBox.Location = new System.Drawing.Point(472, 19);
            this.ModeGroupBox.Name = "ModeGroupBox";
            this.ModeGroupBox.Size = new System.Drawing.Size(133, 115);
            this.ModeGroupBox.TabIndex = 3;
            this.ModeGroupBox.TabStop = false;
            this.ModeGroupBox.Text = "Mode";
            // 
            // CounterCheckbox
            // 
            this.CounterCheckbox.Location = new System.Drawing.Point(26, 36);
            this.CounterCheckbox.Name = "CounterCheckbox";
            this.CounterCheckbox.Size = new System.Drawing.Size(101, 38);
            this.CounterCheckbox.TabIndex = 2;
            this.CounterCheckbox.Text = "Counter on channel 16";
            this.CounterCheckbox.UseVisualStyleBackColor = true;
            // 
            // GUsbAmp3ConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ChannelSettingsGroupBox);
            this.Controls.Add(this.AmplifierSettingsGroupBox);
            this.Name = "GUsbAmp3ConfigurationControl";
            this.Size = new System.Drawing.Size(832, 461);
            this.VisibleChanged += new System.EventHandler(this.ConfigurationControl_VisibleChanged);
            this.ChannelSelectionGroupBox.ResumeLayout(false);
            this.AnalogOutputGroupBox.ResumeLayout(false);
            this.AnalogOutputGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeNud)).EndInit();
            this.ChannelSettingsGroupBox.ResumeLayout(false);
            this.ChannelSettingsGroupBox.PerformLayout();
            this.CommonReferencesGroupBox.ResumeLayout(false);
            this.CommonReferencesGroupBox.PerformLayout();
            this.CommonGroundGroupBox.ResumeLayout(false);
            this.CommonGroundGroupBox.PerformLayout();
            this.AmplifierSettingsGroupBox.ResumeLayout(false);
            this.AmplifierSettingsGroupBox.PerformLayout();
            this.OptionsGroupBox.ResumeLayout(false);
            this.OptionsGroupBox.PerformLayout();
            this.ModeGroupBox.ResumeLayout(false);
            this.ModeGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button NotchApplyButton;
        private System.Windows.Forms.Button BandpassApplyButton;
        private System.Windows.Forms.GroupBox ChannelSelectionGroupBox;
        private System.Windows.Forms.Button BipolarApplyButton;
        private System.Windows.Forms.ComboBox NotchComboBox;
        private System.Windows.Forms.Label FrequencyLabel;
        private System.Windows.Forms.ComboBox BandpassComboBox;
        private System.Windows.Forms.GroupBox AnalogOutputGroupBox;
        private System.Windows.Forms.Label OffsetLabel;
        private System.Windows.Forms.Label AmplitudeLabel;
        private System.Windows.Forms.ComboBox WaveTypeComboBox;
        private System.Windows.Forms.GroupBox ChannelSettingsGroupBox;
        /// <summary>
        /// Holds the integers 0..MaxNumberOfChannels, or only 0 above 4800 Hz. Its selected index
        /// is stored directly as the montage value.
        /// </summary>
        private System.Windows.Forms.ComboBox BipolarComboBox;
        private System.Windows.Forms.Label NotchLabel;
        private System.Windows.Forms.Label BandpassLabel;
        private System.Windows.Forms.Label BipolarLabel;
        /// <summary>
        /// Owner drawn in Details view. Row i is channel i + 1 and indexes the three working
        /// arrays, and the Apply buttons act on its selected rows.
        /// </summary>
        private System.Windows.Forms.ListView ChannelSettingsListView;
        private System.Windows.Forms.ColumnHeader ChannelHeader;
        private System.Windows.Forms.ColumnHeader BipolarHeader;
        private System.Windows.Forms.ColumnHeader HighpassHeader;
        private System.Windows.Forms.ColumnHeader LowpassHeader;
        private System.Windows.Forms.ColumnHeader NotchHeader;
        private System.Windows.Forms.RadioButton TestSignalRadioButton;
        private System.Windows.Forms.GroupBox CommonReferencesGroupBox;
        private System.Windows.Forms.CheckBox CrGroupACheckBox;
        private System.Windows.Forms.CheckBox CrGroupBCheckBox;
        private System.Windows.Forms.CheckBox CrGroupCCheckBox;
        private System.Windows.Forms.CheckBox CrGroupDCheckBox;
        private System.Windows.Forms.RadioButton MeasureRadioButton;
        private System.Windows.Forms.CheckBox CgGroupACheckBox;
        private System.Windows.Forms.GroupBox CommonGroundGroupBox;
        private System.Windows.Forms.CheckBox CgGroupBCheckBox;
        private System.Windows.Forms.CheckBox CgGroupCCheckBox;
        private System.Windows.Forms.CheckBox CgGroupDCheckBox;
        private System.Windows.Forms.Label SamplingRateLabel;
        private System.Windows.Forms.GroupBox AmplifierSettingsGroupBox;
        private System.Windows.Forms.GroupBox OptionsGroupBox;
        private System.Windows.Forms.CheckBox MasterCheckBox;
        private System.Windows.Forms.CheckBox ShortCutCheckBox;
        private System.Windows.Forms.GroupBox ModeGroupBox;
        private System.Windows.Forms.Label WaveShapeLabel;
        /// <summary>
        /// Designer range 0..488. The Validating handler also caps amplitude plus offset at 244.
        /// </summary>
        private System.Windows.Forms.NumericUpDown amplitudeNud;
        /// <summary>
        /// Designer range 0..38400. The value is cast to ushort for the DAC frequency.
        /// </summary>
        private System.Windows.Forms.NumericUpDown frequencyNud;
        /// <summary>
        /// Designer range -244..244. The value is cast to short for the DAC offset.
        /// </summary>
        private System.Windows.Forms.NumericUpDown offsetNud;
        /// <summary>
        /// Enabled only while Measure is checked. Together with Measure it selects Counter mode
        /// instead of Normal.
        /// </summary>
        private System.Windows.Forms.CheckBox CounterCheckbox;
        /// <summary>
        /// Items are whole-number strings from _availableSampleRates. Several handlers parse
        /// SelectedItem as a number, so the items must stay numeric text.
        /// </summary>
        protected System.Windows.Forms.ComboBox SamplingRateComboBox;
        /// <summary>
        /// The checked indices plus one become the channel numbers in AcquireChannels. The
        /// designer's items are replaced by AddChannelCheckboxes during Init.
        /// </summary>
        protected System.Windows.Forms.ListView channelSelectionListView;
    }
}
