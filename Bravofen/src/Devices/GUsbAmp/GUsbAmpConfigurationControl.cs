/*
 * Binds a GUsbAmpDeviceConfiguration to a WinForms editor. Initialize copies the configuration
 * into the controls and builds one list row per available analog channel. Each control's event
 * handler then writes its change straight back into the same configuration object. A map from
 * channel number to list row lets the row-based handlers find the matching channel entry. Changing
 * the sample rate narrows the filter choices, turns test mode off or on, can reset bipolar
 * derivation and raises SampleRateChanged, which can also set the frame length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Bravofen.Devices.GUsbAmp
{
	public partial class GUsbAmpConfigurationControl : ConfigurationControl
	{
		#region Variables

		/// <summary>
		/// Sentinel shown as the first cbBipolar entry and in the bipolar column when a channel's
		/// BipolarChannel is 0.
		/// </summary>
		private const string NoneEntryString = "none";

		private bool _readOnly;
		/// <summary>
		/// Holds the previous visibility so the setter moves the sample rate row only when the
		/// value really changes.
		/// </summary>
		private bool _allowAdjustableFrameLength;

		/// <summary>
		/// Full, unfiltered list; cbBandpass shows only the subset matching the current sample
		/// rate, so this list must stay complete for later rate changes.
		/// </summary>
		private IList<FilterInfo> _bandpassFilters;
		private IList<FilterInfo> _notchFilters;
		/// <summary>
		/// Backs cbFrameLength; a null list leaves frame length selection to the user only through
		/// an empty combo box.
		/// </summary>
		private IList<uint> _frameLengths;

		/// <summary>
		/// Keys are channel numbers and values are row indices in lvChannelSettings. Handlers that
		/// start from a row use GetKeysForValue(row)[0] to get back to the channel entry in
		/// AnalogChannelsConfiguration.
		/// </summary>
		private SerializableDictionary<Int32, int> _channelIndexToListIndexMap;

		#endregion

		#region Properties

		/// <summary>
		/// Raised by cbSampleRate_SelectedIndexChanged only when the configured rate actually
		/// changes and frame length is adjustable.
		/// </summary>
		public event SampleRateChangedEventHandler SampleRateChanged;

		/// <summary>
		/// Runs the subscribers first and then reads e.FrameSize. If that size is one of the
		/// offered frame lengths, it is stored as BufferSize and selected in the combo box. The
		/// frame length step is skipped when nobody subscribed.
		/// </summary>
		protected void OnSampleRateChanged(SampleRateChangedEventArgs e)
		{
			// Copying the delegate to a local means the null check and the call use the same
			// invocation list.
			SampleRateChangedEventHandler handler = SampleRateChanged;
			if (handler != null)
			{
				handler(this, e);
				if (_frameLengths != null)
				{
					if (e.FrameSize.HasValue)
					{
						if (_frameLengths.Contains(e.FrameSize.Value))
						{
							((GUsbAmpDeviceConfiguration)DeviceConfiguration).BufferSize = e.FrameSize.Value;
							// Boxing a uint? that has a value yields a boxed uint, so it matches
							// the uint items bound from _frameLengths.
							cbFrameLength.SelectedItem = e.FrameSize;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only direct children are touched; controls inside the group boxes follow their parent's
		/// Enabled state. The channel list is switched through its own ReadOnly instead of being
		/// disabled.
		/// </summary>
		public override bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				_readOnly = value;
				foreach (Control c in Controls)
				{
					if (c != lvChannelSettings)
						c.Enabled = !_readOnly;
					else
						lvChannelSettings.ReadOnly = _readOnly;
				}
			}
		}

		public bool AllowAdjustableFrameLength
		{
			get { return _allowAdjustableFrameLength; }
			set
			{
				this.lblFrameLength.Visible = value;
				this.cbFrameLength.Visible = value;
				if (value != _allowAdjustableFrameLength)
				{
					// Showing the frame length row moves the sample rate label and combo up by 13
					// pixels, and hiding it moves them down. For example, hiding it from the
					// initial layout moves cbSampleRate from Y 22 to Y 35.
					int moveFactor = (value ? -1 : 1) * 13;
					lblSampleRate.Location = new Point(lblSampleRate.Location.X, lblSampleRate.Location.Y + moveFactor);
					cbSampleRate.Location = new Point(cbSampleRate.Location.X, cbSampleRate.Location.Y + moveFactor);
				}
				_allowAdjustableFrameLength = value;
			}
		}

		public IList<FilterInfo> BandpassFilters
		{
			get { return _bandpassFilters; }
			set
			{
				_bandpassFilters = value;
				// Reinitializes with the current configuration. Because that configuration is
				// unchanged, the channel rows are kept and only the combo boxes and fields are
				// refreshed.
				Initialize((GUsbAmpDeviceConfiguration)_deviceConfiguration, _bandpassFilters, _notchFilters);
			}
		}

		public IList<FilterInfo> NotchFilters
		{
			get { return _notchFilters; }
			set
			{
				_notchFilters = value;
				Initialize((GUsbAmpDeviceConfiguration)_deviceConfiguration, _bandpassFilters, _notchFilters);
			}
		}

		public IList<uint> FrameLengths
		{
			get { return _frameLengths; }
			set
			{
				_frameLengths = value;
				// Selects the configured BufferSize only if it is offered, so DeviceConfiguration
				// must already be set for a preselection.
				cbFrameLength.DataSource = _frameLengths;
				if ((_frameLengths != null) && (DeviceConfiguration != null) && _frameLengths.Contains(((GUsbAmpDeviceConfiguration)DeviceConfiguration).BufferSize))
				{
					cbFrameLength.SelectedItem = ((GUsbAmpDeviceConfiguration)DeviceConfiguration).BufferSize;
				}
			}
		}

		#endregion

		#region Construction

		/// <summary>
		/// Filter fields are stored before DeviceConfiguration is assigned because Initialize reads
		/// them. _allowAdjustableFrameLength starts true to match the designer layout, where the
		/// frame length row is visible.
		/// </summary>
		public GUsbAmpConfigurationControl(GUsbAmpDeviceConfiguration deviceConfiguration, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, IList<uint> frameLengths)
		{
			InitializeComponent();

			_bandpassFilters = bandpassFilters;
			_notchFilters = notchFilters;
			_allowAdjustableFrameLength = true;

			DeviceConfiguration = deviceConfiguration;
			// Assigned after DeviceConfiguration so the setter can preselect the configured
			// BufferSize.
			FrameLengths = frameLengths;
			ReadOnly = false;
			UpdateStatusBar();
		}

		public GUsbAmpConfigurationControl(IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters, IList<uint> frameLengths)
			: this(null, bandpassFilters, notchFilters, frameLengths)
		{ }

		public GUsbAmpConfigurationControl(IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters)
			: this(null, bandpassFilters, notchFilters, null)
		{ }

		public GUsbAmpConfigurationControl(GUsbAmpDeviceConfiguration deviceConfiguration)
			: this(deviceConfiguration, null, null, null)
		{ }

		public GUsbAmpConfigurationControl()
			: this(null, null, null, null)
		{ }

		#endregion

		#region Methods

		/// <summary>
		/// Accepts null or a GUsbAmpDeviceConfiguration and rejects any other configuration type.
		/// It then reuses the stored filter lists.
		/// </summary>
		protected override void Initialize(DeviceConfiguration deviceConfiguration)
		{
			if (deviceConfiguration != null)
			{
				if (!(deviceConfiguration is GUsbAmpDeviceConfiguration))
				{
					throw new ArgumentException("Specified device configuration doesn't match the supported device type.", "deviceConfiguration");
				}
			}

			Initialize(deviceConfiguration as GUsbAmpDeviceConfiguration, _bandpassFilters, _notchFilters);
		}

		/// <summary>
		/// Lets the initialize methods re-run themselves on the UI thread through Invoke.
		/// </summary>
		private delegate void InitializeDelegate(GUsbAmpDeviceConfiguration deviceConfiguration, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters);

		/// <summary>
		/// Null filter lists become a one-entry list holding a no-filter item, so the combo boxes
		/// and sample rate filtering always have something to bind. Setting each control below
		/// fires its handler, which writes the same value back into the configuration.
		/// </summary>
		protected void Initialize(GUsbAmpDeviceConfiguration deviceConfiguration, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters)
		{
			// Marshals the call to the control's thread and returns, so the rest only runs on the
			// UI thread.
			if (this.InvokeRequired)
			{
				Invoke(new InitializeDelegate(Initialize), new object[] { deviceConfiguration, bandpassFilters, notchFilters });
				return;
			}

			// Avoid null reference exceptions during initialization of controls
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

			// Stored so cbSampleRate_SelectedIndexChanged filters from the same lists that are
			// bound here.
			_bandpassFilters = bandpassFilters;
			_notchFilters = notchFilters;

			cbBandpass.DataSource = _bandpassFilters;
			cbNotch.DataSource = _notchFilters;
			cbBandpass.DisplayMember = "Description";
			cbNotch.DisplayMember = "Description";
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
				// Channel rows are rebuilt only for null or a different configuration. Passing the
				// current one again keeps the rows and the channel map.
				if ((deviceConfiguration == null) || !deviceConfiguration.Equals(_deviceConfiguration))
				{
					_deviceConfiguration = deviceConfiguration;

					// Created before InitializeChannels because that method starts by clearing the
					// map.
					_channelIndexToListIndexMap = new SerializableDictionary<Int32, int>();

					InitializeChannels(deviceConfiguration, bandpassFilters, notchFilters);
				}

				// Initialize to "none" (or else the index is 0 after first initialization)
				cbBipolar.SelectedItem = NoneEntryString;

				if (deviceConfiguration != null)
				{ 
					cbSampleRate.SelectedItem = deviceConfiguration.SampleRate.ToString();
					// Called directly because SelectedIndexChanged does not fire when the same
					// item is already selected. In this call the configured rate equals the chosen
					// one, so no bipolar prompt appears and SampleRateChanged is not raised.
					cbSampleRate_SelectedIndexChanged(cbSampleRate, new EventArgs());
					// The checkbox shows master, so it is the inverse of IsSlave.
					cbMaster.Checked = !deviceConfiguration.IsSlave;
					cbTrigger.Checked = deviceConfiguration.TriggerLineEnabled;
					cbCounter.Checked = deviceConfiguration.CounterEnabled;
					cbShortcut.Checked = deviceConfiguration.ShortcutEnabled;

					cbCommonGroundA.Checked = deviceConfiguration.CommonGroundA;
					cbCommonGroundB.Checked = deviceConfiguration.CommonGroundB;
					cbCommonGroundC.Checked = deviceConfiguration.CommonGroundC;
					cbCommonGroundD.Checked = deviceConfiguration.CommonGroundD;

					cbCommonReferenceA.Checked = deviceConfiguration.CommonReferenceA;
					cbCommonReferenceB.Checked = deviceConfiguration.CommonReferenceB;
					cbCommonReferenceC.Checked = deviceConfiguration.CommonReferenceC;
					cbCommonReferenceD.Checked = deviceConfiguration.CommonReferenceD;

					cbTestsignal.Checked = deviceConfiguration.DacSettings.Enabled;
					cbWaveShape.SelectedItem = deviceConfiguration.DacSettings.WaveShape.ToString();
					// nudFrequency's Maximum was just set to half the sample rate. A configured
					// frequency outside 1 to that maximum makes NumericUpDown throw, and the catch
					// below turns this into an ArgumentException.
					nudFrequency.Value = (decimal)deviceConfiguration.DacSettings.Frequency;
					nudAmplitude.Value = (decimal)deviceConfiguration.DacSettings.Amplitude;
					nudOffset.Value = (decimal)deviceConfiguration.DacSettings.Offset;
				}

				UpdateStatusBar();
			}
			catch (Exception ex)
			{
				// Every failure during initialization surfaces as an ArgumentException for
				// deviceConfiguration, with the original exception inside.
				throw new ArgumentException("Couldn't initialize control with the specified device configuration.", "deviceConfiguration", ex);
			}
		}

		/// <summary>
		/// Rebuilds the channel list, its groups, the bipolar choices and the channel-to-row map
		/// from the configuration. It leaves only the "none" choice when there are no channels.
		/// </summary>
		protected void InitializeChannels(GUsbAmpDeviceConfiguration deviceConfiguration, IList<FilterInfo> bandpassFilters, IList<FilterInfo> notchFilters)
		{
			if (this.InvokeRequired)
			{
				Invoke(new InitializeDelegate(InitializeChannels), new object[] { deviceConfiguration, bandpassFilters, notchFilters });
				return;
			}

			// Clear display
			_channelIndexToListIndexMap.Clear();
			cbBipolar.Items.Clear();
			lvChannelSettings.Items.Clear();
			lvChannelSettings.Groups.Clear();
			// "none" is added before any channel so it is always index 0 of cbBipolar.
			cbBipolar.Items.Add(NoneEntryString);

			// Check for empty or null list
			if ((deviceConfiguration == null) || (deviceConfiguration.AnalogChannelsConfiguration == null) || (deviceConfiguration.AnalogChannelsConfiguration.Count == 0))
			{
				return;
			}

			if (deviceConfiguration.ChannelsPerGroup != null)
			{ 
				// Channel numbering starts at 1. With ChannelsPerGroup {4, 4}, the groups read
				// "Group A (channel 1...4)" and "Group B (channel 5...8)", and i + 65 turns index
				// 0 into 'A'.
				int groupFirstChannel = 1;
				for (int i = 0; i < deviceConfiguration.ChannelsPerGroup.Length; i++)
				{
					lvChannelSettings.Groups.Add(new ListViewGroup(string.Format("channelGroup{0}", i), string.Format("Group {0} (channel {1}...{2})", Convert.ToChar(i + 65), groupFirstChannel, groupFirstChannel + deviceConfiguration.ChannelsPerGroup[i] - 1)));
					groupFirstChannel += deviceConfiguration.ChannelsPerGroup[i];
				}
			}

			foreach (KeyValuePair<ushort, GUsbAmpAnalogChannelConfiguration> kvp in deviceConfiguration.AnalogChannelsConfiguration)
			{
				ushort ch = kvp.Key;
				GUsbAmpAnalogChannelConfiguration chConfig = kvp.Value;

				// Unavailable channels get no row and no map entry, so row indices count available
				// channels only.
				if (chConfig.Available)
				{
					// Finds the first group whose running end exceeds the channel. With {4, 4} and
					// channel 5, the end is 5 after group 0 (5 < 5 fails) and 9 after group 1, so
					// it lands in group 1. A channel beyond all groups stays in group 0.
					int groupIndex = 0, groupLastChannel = 1;
					if (deviceConfiguration.ChannelsPerGroup != null)
					{ 
						for (int i = 0; i < deviceConfiguration.ChannelsPerGroup.Length; i++)
						{
							groupLastChannel += deviceConfiguration.ChannelsPerGroup[i];
							if (ch < groupLastChannel)
							{
								groupIndex = i;
								break;
							}
						}
					}

					// A group index with no matching ListViewGroup, for example when
					// ChannelsPerGroup is null, puts the row in no group.
					ListViewItem item = new ListViewItem(string.Format("Channel {0}", ch), (groupIndex < lvChannelSettings.Groups.Count) ? lvChannelSettings.Groups[groupIndex] : null);
					item.Checked = chConfig.Acquire;
					// Sub-items follow the column order: 0 channel, 1 acquire, 2 bipolar, 3
					// bandpass, 4 notch. The handlers write to 2, 3 and 4, and column 1 stays
					// empty text because it is drawn as a checkbox.
					item.SubItems.Add(string.Empty);
					item.SubItems.Add((chConfig.BipolarChannel == 0) ? NoneEntryString : chConfig.BipolarChannel.ToString());
					item.SubItems.Add(chConfig.BandpassFilter.Description);
					// The map entry is added before the row, using the current item count, so it
					// holds the index the row is about to get.
					item.SubItems.Add(chConfig.NotchFilter.Description);

					// Map channel number to item index
					_channelIndexToListIndexMap.Add(ch, lvChannelSettings.Items.Count);

					// Add item to list
					lvChannelSettings.Items.Add(item);

					// "none" is always the first element, the channel numbers follow
					cbBipolar.Items.Add(ch);
				}
			}
		}

		/// <summary>
		/// Above 4800 Hz, checked channels plus one for an enabled trigger line may not exceed 16.
		/// For example, 16 channels with trigger gives 17 and is rejected, while 15 with trigger
		/// passes.
		/// </summary>
		public override bool ValidateSettings()
		{
			if ((float.Parse(cbSampleRate.SelectedItem.ToString()) > 4800) && (lvChannelSettings.CheckedItems.Count + Convert.ToInt32(((GUsbAmpDeviceConfiguration)DeviceConfiguration).TriggerLineEnabled) > 16))
			{
				MessageBox.Show(this, string.Format("This sample rate doesn't support more than {0} channels if any trigger line is selected! To use this sample rate please reduce the number of selected channels to a maximum of {0} or disable all trigger lines to enable upto {1} channels.", 15, 16),
					string.Format("{0} - Configuration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Maps the toggled row back to its channel number and stores the new Acquire state.
		/// </summary>
		private void lvChannelSettings_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)(_channelIndexToListIndexMap.GetKeysForValue(e.Item.Index)[0])].Acquire = e.Item.Checked;

			UpdateStatusBar();
		}

		/// <summary>
		/// Shows checked rows against all rows, such as "3 of 16 channels selected for data
		/// acquisition", marshalling to the UI thread if needed.
		/// </summary>
		protected void UpdateStatusBar()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateStatusBar));
				return;
			}

			statusLabel.Text = string.Format("{0} of {1} channels selected for data acquisition", lvChannelSettings.CheckedItems.Count, lvChannelSettings.Items.Count);
		}

		/// <summary>
		/// The chosen rate is applied in steps: frequency limit, test mode, filter lists, bipolar
		/// confirmation and reset, the configuration rate, per-channel filter reset, and then
		/// SampleRateChanged.
		/// </summary>
		private void cbSampleRate_SelectedIndexChanged(object sender, EventArgs e)
		{
			uint sampleRate = uint.Parse(cbSampleRate.SelectedItem.ToString());

			// Frequency must be half of sample rate or less -> update maximum
			nudFrequency.Value = Math.Min((ushort)nudFrequency.Value, (ushort)(sampleRate / 2));
			// The frequency is clamped before Maximum is lowered. Switching to 64 Hz turns a value
			// of 40 into 32 and then sets the maximum to 32.
			nudFrequency.Maximum = (ushort)(sampleRate / 2);

			// Test mode only available up to 600 Hz
			if (sampleRate > 600)
			{
				cbTestsignal.Checked = false;
				// Unchecking first lets cbTestsignal's handler set DacSettings.Enabled to false
				// before the group is disabled.
				gbTestMode.Enabled = false;
			}
			else
			{
				gbTestMode.Enabled = true;
			}

			// Filter for each sample rate
			List<FilterInfo> filteredBandpass = new List<FilterInfo>();
			// Keeps no-filter entries and filters whose SampleRate equals the new rate exactly. At
			// 256 Hz, a 512 Hz filter is dropped.
			foreach (FilterInfo filter in _bandpassFilters)
			{
				if (filter.IsNoFilter || (filter.SampleRate == sampleRate))
				{
					filteredBandpass.Add(filter);
				}
			}
			cbBandpass.DataSource = filteredBandpass;

			List<FilterInfo> filteredNotch = new List<FilterInfo>();
			foreach (FilterInfo filter in _notchFilters)
			{
				if (filter.IsNoFilter || (filter.SampleRate == sampleRate))
				{
					filteredNotch.Add(filter);
				}
			}
			cbNotch.DataSource = filteredNotch;


			// Bipolar derivation is not available if the selected sample rate is above 4800 Hz
			// Question user whether to continue otherwise -> update configuration
			bool sampleRateSupportsBipolar = sampleRate <= 4800;
			// Reads the configuration's rate before it is updated, so the prompt appears only when
			// moving from 4800 Hz or less to above 4800 Hz.
			bool deviceSupportsBipolar = ((GUsbAmpDeviceConfiguration)DeviceConfiguration).SampleRate <= 4800;
			if (!sampleRateSupportsBipolar
				&& deviceSupportsBipolar
				&& (MessageBox.Show(this, string.Format("The selected sample rate doesn't support bipolar derivation. The bipolar derivation for all channels will be reset to '{0}'. Do you really want to continue?", NoneEntryString), string.Format("{0} - Change Sample Rate Confirmation", DeviceConfiguration.SerialNumber), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
			)
			{
				// Any answer but Yes restores the previous rate. That selection change re-enters
				// this handler with the old rate, which needs no prompt.
				cbSampleRate.SelectedItem = ((GUsbAmpDeviceConfiguration)DeviceConfiguration).SampleRate.ToString();
				return;
			}

			// Enable / disable according to sample rate
			cbBipolar.Enabled = sampleRateSupportsBipolar;
			btnApplyBipolar.Enabled = sampleRateSupportsBipolar;

			// Update connectivity information per channel
			if (!sampleRateSupportsBipolar)
			{
				// Clears bipolar derivation for every listed channel, both in the configuration
				// and in the bipolar column.
				foreach (ListViewItem item in lvChannelSettings.Items)
				{
					((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)(_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0])].BipolarChannel = 0;
					item.SubItems[2].Text = NoneEntryString;
				}
			}

            // Update configuration
            bool updateFrameLength = (((GUsbAmpDeviceConfiguration)DeviceConfiguration).SampleRate != sampleRate);
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).SampleRate = sampleRate;

			// Update filtering per channel
			foreach (KeyValuePair<ushort, GUsbAmpAnalogChannelConfiguration> kvp in ((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration)
			{
				// Covers every configured channel, including unavailable ones. Only available
				// channels have a row to update, hence the Available checks.
				if (!kvp.Value.BandpassFilter.IsNoFilter && (kvp.Value.BandpassFilter.SampleRate != sampleRate))
				{
					kvp.Value.BandpassFilter = FilterInfo.CreateNoFilter();
					if (kvp.Value.Available)
						lvChannelSettings.Items[_channelIndexToListIndexMap[kvp.Key]].SubItems[3].Text = kvp.Value.BandpassFilter.Description;
				}
				if (!kvp.Value.NotchFilter.IsNoFilter && (kvp.Value.NotchFilter.SampleRate != sampleRate))
				{
					kvp.Value.NotchFilter = FilterInfo.CreateNoFilter();
					if (kvp.Value.Available)
						lvChannelSettings.Items[_channelIndexToListIndexMap[kvp.Key]].SubItems[4].Text = kvp.Value.NotchFilter.Description;
				}
			}

			// frameSize is null when no frame length is selected. Subscribers then get only the
			// rate.
			if (AllowAdjustableFrameLength && updateFrameLength)
			{
                uint? frameSize = cbFrameLength.SelectedItem as uint?;
                OnSampleRateChanged(new SampleRateChangedEventArgs(sampleRate, frameSize));
			}
		}

		/// <summary>
		/// SelectionChangeCommitted comes from user choices, not from programmatic selection. If
		/// assigning BufferSize throws, a message box reports it instead of letting the exception
		/// escape.
		/// </summary>
		private void cbFrameLength_SelectionChangeCommitted(object sender, EventArgs e)
		{
			try
			{
				if (AllowAdjustableFrameLength && (cbFrameLength.SelectedItem != null))
				{
					((GUsbAmpDeviceConfiguration)DeviceConfiguration).BufferSize = (uint)cbFrameLength.SelectedItem;
				}
			}
			catch
			{ 
				MessageBox.Show(this, string.Format("Device '{0}' doesn't accept a frame length of {1}.", DeviceConfiguration.SerialNumber, (uint)cbFrameLength.SelectedItem),
					string.Format("{0} - Configuration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Each checkbox handler below copies one flag into the configuration. Master is stored
		/// inverted as IsSlave.
		/// </summary>
		private void cbMaster_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).IsSlave = !cbMaster.Checked;
		}

		private void cbTrigger_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).TriggerLineEnabled = cbTrigger.Checked;
		}

		private void cbCounter_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CounterEnabled = cbCounter.Checked;
		}

		private void cbShortcut_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).ShortcutEnabled = cbShortcut.Checked;
		}

		/// <summary>
		/// Groups A to D of common ground and common reference each map to their own configuration
		/// flag.
		/// </summary>
		private void cbCommonGroundA_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonGroundA = cbCommonGroundA.Checked;
		}

		private void cbCommonGroundB_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonGroundB = cbCommonGroundB.Checked;
		}

		private void cbCommonGroundC_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonGroundC = cbCommonGroundC.Checked;
		}

		private void cbCommonGroundD_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonGroundD = cbCommonGroundD.Checked;
		}

		private void cbCommonReferenceA_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonReferenceA = cbCommonReferenceA.Checked;
		}

		private void cbCommonReferenceB_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonReferenceB = cbCommonReferenceB.Checked;
		}

		private void cbCommonReferenceC_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonReferenceC = cbCommonReferenceC.Checked;
		}

		private void cbCommonReferenceD_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).CommonReferenceD = cbCommonReferenceD.Checked;
		}

		/// <summary>
		/// Stores the DAC switch and enables or disables the wave shape, amplitude, offset and
		/// frequency fields with their labels.
		/// </summary>
		private void cbTestsignal_CheckedChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).DacSettings.Enabled = cbTestsignal.Checked;

			lblWaveShape.Enabled = cbTestsignal.Checked;
			cbWaveShape.Enabled = cbTestsignal.Checked;

			lblAmplitude.Enabled = cbTestsignal.Checked;
			nudAmplitude.Enabled = cbTestsignal.Checked;

			lblOffset.Enabled = cbTestsignal.Checked;
			nudOffset.Enabled = cbTestsignal.Checked;

			lblFrequency.Enabled = cbTestsignal.Checked;
			nudFrequency.Enabled = cbTestsignal.Checked;
		}

		/// <summary>
		/// The item text must name a WaveShapes member, ignoring case, or Enum.Parse throws.
		/// </summary>
		private void cbWaveShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).DacSettings.WaveShape = (SignalGeneratorConfiguration.WaveShapes)Enum.Parse(typeof(SignalGeneratorConfiguration.WaveShapes), cbWaveShape.SelectedItem.ToString(), true);
		}

		/// <summary>
		/// A fractional value is rounded and the handler returns. Setting Value fires this handler
		/// again with the whole number, which is then stored. Decimal Math.Round rounds to even, so
		/// 10.6 becomes 11 and 10.5 becomes 10.
		/// </summary>
		private void nudFrequency_ValueChanged(object sender, EventArgs e)
		{
			// Float values not allowed in UI control
			// -> round value if necessary
			if (nudFrequency.Value != Math.Truncate(nudFrequency.Value))
			{
				nudFrequency.Value = Math.Round(nudFrequency.Value);
				return;
			}

			// Update configuration
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).DacSettings.Frequency = (double)nudFrequency.Value;
		}

		/// <summary>
		/// Compares against the configured SampleRate. Cancelling keeps the focus in the field.
		/// </summary>
		private void nudFrequency_Validating(object sender, CancelEventArgs e)
		{
			if (nudFrequency.Value > ((GUsbAmpDeviceConfiguration)DeviceConfiguration).SampleRate)
			{
				MessageBox.Show(this, "Frequency of internal signal generator must be less than the half of the sample rate.",
					string.Format("{0} - Configuration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
		}

		private void nudAmplitude_ValueChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).DacSettings.Amplitude = (double)nudAmplitude.Value;
		}

		/// <summary>
		/// Amplitude must lie within 0 to 488000 µV, and amplitude plus offset may not exceed
		/// 244000 µV. For example, 200000 plus 50000 gives 250000 and is rejected.
		/// </summary>
		private void nudAmplitude_Validating(object sender, CancelEventArgs e)
		{
			if ((nudAmplitude.Value < 0) || (nudAmplitude.Value > 488000))
			{
				MessageBox.Show(this, string.Format("The amplitude of the internal signal generator must be a value between {0}µV and {1}µV", 0, 488000),
					string.Format("{0} - Configuration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
			else if (nudAmplitude.Value + nudOffset.Value > 244000)
			{
				MessageBox.Show(this, string.Format("The sum of amplitude and offset of the internal signal generator must be below {0}µV", 244000),
					string.Format("{0} - Configuration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
		}

		private void nudOffset_ValueChanged(object sender, EventArgs e)
		{
			((GUsbAmpDeviceConfiguration)DeviceConfiguration).DacSettings.Offset = (double)nudOffset.Value;
		}

		/// <summary>
		/// Offset must lie within -244000 to 244000 µV, and its sum with the amplitude has the same
		/// 244000 µV limit as in amplitude validation.
		/// </summary>
		private void nudOffset_Validating(object sender, CancelEventArgs e)
		{
			if ((nudOffset.Value < -244000) || (nudOffset.Value > 244000))
			{
				MessageBox.Show(this, string.Format("The offset of the internal signal generator must be a value between {0}µV and {1}µV", -244000, 244000),
					string.Format("{0} - Configuration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
			else if (nudAmplitude.Value + nudOffset.Value > 244000)
			{
				MessageBox.Show(this, string.Format("The sum of amplitude and offset of the internal signal generator must be below {0}µV", 244000),
					string.Format("{0} - Configuration Error", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Writes the chosen bipolar channel into every highlighted row's configuration entry and
		/// bipolar column. "none" is stored as 0.
		/// </summary>
		private void btnApplyBipolar_Click(object sender, EventArgs e)
		{
			// Check for items
			if (lvChannelSettings.SelectedItems.Count == 0)
			{
				MessageBox.Show(this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ((Button)sender).Text + "'.",
					string.Format("{0} - Channel-specific Settings", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				foreach (ListViewItem item in lvChannelSettings.SelectedItems)
				{
					// The unboxing cast works because InitializeChannels added the channel numbers
					// to cbBipolar as ushort.
					ushort chBipolar = cbBipolar.SelectedItem.Equals(NoneEntryString) ? (ushort)0 : (ushort)cbBipolar.SelectedItem;
					((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)(_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0])].BipolarChannel = chBipolar;
					item.SubItems[2].Text = cbBipolar.SelectedItem.ToString();
				}
			}
		}

		/// <summary>
		/// Gives every highlighted channel the same bandpass FilterInfo instance from the
		/// rate-filtered combo box.
		/// </summary>
		private void btnApplyBandpass_Click(object sender, EventArgs e)
		{
			// Check for items
			if (lvChannelSettings.SelectedItems.Count == 0)
			{
				MessageBox.Show(this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ((Button)sender).Text + "'.",
					string.Format("{0} - Channel-specific Settings", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				foreach (ListViewItem item in lvChannelSettings.SelectedItems)
				{
					FilterInfo filter = (FilterInfo)cbBandpass.SelectedItem;
					((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)(_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0])].BandpassFilter = filter;
					item.SubItems[3].Text = filter.Description;
				}
			}
		}

		/// <summary>
		/// Gives every highlighted channel the same notch FilterInfo instance and shows its
		/// description in column 4.
		/// </summary>
		private void btnApplyNotch_Click(object sender, EventArgs e)
		{
			// Check for items
			if (lvChannelSettings.SelectedItems.Count == 0)
			{
				MessageBox.Show(this, "No channels are highlighted. Please highlight the desired channel lines with the mouse before clicking '" + ((Button)sender).Text + "'.",
					string.Format("{0} - Channel-specific Settings", DeviceConfiguration.SerialNumber), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				foreach (ListViewItem item in lvChannelSettings.SelectedItems)
				{
					FilterInfo filter = (FilterInfo)cbNotch.SelectedItem;
					((GUsbAmpDeviceConfiguration)DeviceConfiguration).AnalogChannelsConfiguration[(ushort)(_channelIndexToListIndexMap.GetKeysForValue(item.Index)[0])].NotchFilter = filter;
					item.SubItems[4].Text = filter.Description;
				}
			}
		}

		#endregion
	}
}
