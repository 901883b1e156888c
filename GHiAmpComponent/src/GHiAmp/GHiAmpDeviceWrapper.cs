using System;
using System.Collections.Generic;
using System.Linq;
using Bravofen.Devices;
using Bravofen.Devices.GHiAmp;
using FendaRel;
using DeviceException = FendaRel.DeviceException;

namespace GHiAmpComponent.GHiAmp
{
    /// <summary>
    /// One g.HIamp, driven through its device library. Outside an acquisition the device is opened
    /// for each call and closed again; from InitAcquisition to StopAcquisition it stays open.
    /// </summary>
    public class GHiAmpDeviceWrapper : DeviceWrapper
    {
        /// <summary>
        /// Guards _handle. Call, Close and InitAcquisition all take it, and Call re-enters it
        /// through Close on the same thread.
        /// </summary>
        private readonly object _handleLock = new object();
        /// <summary>
        /// IntPtr.Zero means the device is closed. Close always resets it to that, even when
        /// closing fails.
        /// </summary>
        private IntPtr _handle;
        private GHiAmpLibraryWrapper.DeviceInformation? _information;
        /// <summary>
        /// The configuration last transmitted; null before the first.
        /// </summary>
        private GHiAmpDeviceConfiguration _configuration;
        /// <summary>
        /// The next three fields are set only after the device has taken a configuration.
        /// InitAcquisition sizes its buffers from them.
        /// </summary>
        private int _numberOfAcquiredChannels;
        private int _scansPerBlock;
        private bool _triggerLineOn;

        private List<AsynchronSignalDescription> _digitalIoSettings = new List<AsynchronSignalDescription>();
        private readonly DigitalInputEdgeDetector _edgeDetector = new DigitalInputEdgeDetector();
        /// <summary>
        /// One description per trigger line (line n at index n - 1); lines without one stay
        /// disabled.
        /// </summary>
        private List<AsynchronSignalDescription> _triggerLines;
        /// <summary>
        /// The enabled digital inputs that are no trigger lines; they are read once per block.
        /// </summary>
        private List<AsynchronSignalDescription> _digitalInputs;

        /// <summary>
        /// One block as the device delivers it: per scan, the acquired channels and then, with the
        /// trigger line on, one value holding the trigger lines as bits.
        /// </summary>
        private float[] _scans;
        /// <summary>
        /// One array per trigger line with one value, 0 or 1, per scan of the current block.
        /// </summary>
        private float[][] _triggerLineValues;

        public GHiAmpDeviceWrapper(string serialNumber)
            : base(serialNumber)
        {
        }

        #region Identity

        private GHiAmpLibraryWrapper.DeviceInformation Information
        {
            get
            {
                // The information is cached once read. A failing read throws before the
                // assignment, so the next access tries again.
                if (_information == null)
                {
                    _information = Call("read the information", GHiAmpLibraryWrapper.GetDeviceInformation);
                }
                return _information.Value;
            }
        }

        public override DeviceTypes DeviceType
        {
            get { return DeviceTypes.gHIamp; }
        }

        public override float DeviceVersion
        {
            get { return Information.HardwareVersion; }
        }

        public override bool IsSlave
        {
            get { return _configuration != null && _configuration.IsSlave; }
        }

        public override int NumberOfTriggerLines
        {
            get { return Information.NumberOfTriggerLines; }
        }

        public override int NumberOfDigitalInputs
        {
            get { return Information.NumberOfDigitalInputs; }
        }

        public override int NumberOfDigitalOutputs
        {
            get { return Information.NumberOfDigitalOutputs; }
        }

        /// <summary>
        /// Naming the library's type loads its assembly; when it is missing this throws, which the
        /// caller counts as not loadable.
        /// </summary>
        public override bool IsDeviceLibraryLoadable()
        {
            return typeof(GHiAmpLibraryWrapper).Assembly != null;
        }

        public override List<ushort> GetAvailableAnalogChannels()
        {
            return Information.AvailableChannels.ToList();
        }

        public IEnumerable<float> GetSupportedSampleRates()
        {
            return Call("read the sample rates", GHiAmpLibraryWrapper.GetSupportedSampleRates).Select(rate => (float)rate).ToList();
        }

        public IEnumerable<FilterInfo> GetBandpassFilters()
        {
            return Call("read the bandpass filters", GHiAmpLibraryWrapper.GetBandpassFilters).Select(ToFilterInfo).ToList();
        }

        public IEnumerable<FilterInfo> GetNotchFilters()
        {
            return Call("read the notch filters", GHiAmpLibraryWrapper.GetNotchFilters).Select(ToFilterInfo).ToList();
        }

        /// <summary>
        /// A notch stops the band between its cutoffs; its frequency is the band's middle.
        /// </summary>
        public static float CalculateNotchFilterFrequency(FilterInfo notchFilter)
        {
            // For example, cutoffs of 48 and 52 give 50.
            return (notchFilter.LowerCutoffFrequency + notchFilter.UpperCutoffFrequency) / 2;
        }

        private static FilterInfo ToFilterInfo(GHiAmpLibraryWrapper.Filter filter)
        {
            return new FilterInfo
            {
                Index = filter.Index,
                SampleRate = filter.SampleRate,
                LowerCutoffFrequency = filter.LowerCutoffFrequency,
                UpperCutoffFrequency = filter.UpperCutoffFrequency,
                Order = filter.Order,
                Type = (FilterTypes)filter.Type
            };
        }

        public override void Close()
        {
            lock (_handleLock)
            {
                if (_handle != IntPtr.Zero)
                {
                    try
                    {
                        GHiAmpLibraryWrapper.CloseDevice(_handle);
                    }
                    finally
                    {
                        // Cleared even when CloseDevice throws, so the next Call opens the device
                        // afresh.
                        _handle = IntPtr.Zero;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a library call on the device, opening it for the call if it is not open; any
        /// failure becomes a <see cref="DeviceException"/> naming what was done.
        /// </summary>
        private T Call<T>(string action, Func<IntPtr, T> call)
        {
            lock (_handleLock)
            {
                // During an acquisition the handle is already open: the call then uses it and
                // leaves it open.
                bool openedHere = _handle == IntPtr.Zero;
                try
                {
                    if (openedHere)
                    {
                        _handle = GHiAmpLibraryWrapper.OpenDevice(SerialNumber);
                    }
                    return call(_handle);
                }
                catch (Exception ex)
                {
                    // Every failure is wrapped here, including one thrown by the call itself.
                    throw new DeviceException(string.Format("g.HIamp: Could not {0} of device {1}.", action, SerialNumber), ex);
                }
                finally
                {
                    if (openedHere)
                    {
                        Close();
                    }
                }
            }
        }

        private void Call(string action, Action<IntPtr> call)
        {
            // Lets actions without a result share the open, close and wrap logic.
            Call<object>(action, handle =>
            {
                call(handle);
                return null;
            });
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Marks the channels the device has as available and drops acquisition, filters and
        /// bipolar partners it cannot give; a sample rate it does not support becomes its first.
        /// </summary>
        public override void VerifyDeviceConfiguration(ref ComponentDeviceConfiguration deviceConfiguration)
        {
            var configuration = (GHiAmpDeviceConfiguration)deviceConfiguration.BasicConfiguration;
            List<ushort> available = GetAvailableAnalogChannels();
            List<float> sampleRates = GetSupportedSampleRates().ToList();
            List<FilterInfo> bandpassFilters = GetBandpassFilters().ToList();
            List<FilterInfo> notchFilters = GetNotchFilters().ToList();

            // The sample rate is settled first, because the filter checks below depend on it. With
            // no supported rates, sampleRates[0] throws.
            if (!sampleRates.Contains(configuration.SampleRate))
            {
                configuration.SampleRate = (uint)sampleRates[0];
            }
            foreach (var pair in configuration.AnalogChannelsConfiguration)
            {
                GHiAmpAnalogChannelConfiguration channel = pair.Value;
                channel.Available = available.Contains(pair.Key);
                // Acquisition is only ever cleared here, never switched on.
                channel.Acquire &= channel.Available;
                if (!Fits(channel.BandpassFilter, bandpassFilters, configuration.SampleRate))
                {
                    channel.BandpassFilter = FilterInfo.CreateNoFilter();
                }
                if (!Fits(channel.NotchFilter, notchFilters, configuration.SampleRate))
                {
                    channel.NotchFilter = FilterInfo.CreateNoFilter();
                }
                // 0 stands for no bipolar partner. A partner must exist on the device and cannot
                // be the channel itself.
                if (!available.Contains(channel.BipolarChannel) || channel.BipolarChannel == pair.Key)
                {
                    channel.BipolarChannel = 0;
                }
            }
        }

        private static bool Fits(FilterInfo filter, List<FilterInfo> deviceFilters, uint sampleRate)
        {
            // Device filters are listed per sample rate, so a filter fits only if its index exists
            // at the configured rate.
            return filter.IsNoFilter || deviceFilters.Any(deviceFilter => deviceFilter.Index == filter.Index && deviceFilter.SampleRate == sampleRate);
        }

        public override void SetConfiguration(ComponentDeviceConfiguration deviceConfiguration)
        {
            var configuration = (GHiAmpDeviceConfiguration)deviceConfiguration.BasicConfiguration;
            // Stored only after a successful transmission, so _configuration keeps the last
            // settings the device took.
            Transmit(configuration, configuration.TriggerLineEnabled);
            _configuration = configuration;
        }

        /// <summary>
        /// Hands the settings to the device; a block holds the samples of one time frame.
        /// </summary>
        private void Transmit(GHiAmpDeviceConfiguration configuration, bool triggerLineOn)
        {
            SignalGeneratorConfiguration generator = configuration.InternalSignalGeneratorSettings;
            // NumberOfScans is the scans per time frame and never less than 1. For example, 256 Hz
            // over a 0.1 s frame gives round(25.6) = 26. WaveShape is mapped by member name, so
            // both enums must use the same names.
            var settings = new GHiAmpLibraryWrapper.Configuration
            {
                SampleRate = configuration.SampleRate,
                NumberOfScans = Math.Max(1, (int)Math.Round(configuration.SampleRate * TimeFrame.TotalSeconds)),
                IsSlave = configuration.IsSlave,
                TriggerLineEnabled = triggerLineOn,
                HoldEnabled = configuration.HoldEnabled,
                CounterEnabled = configuration.CounterEnabled,
                SignalGeneratorEnabled = generator.Enabled,
                WaveShape = (GHiAmpLibraryWrapper.WaveShapes)Enum.Parse(typeof(GHiAmpLibraryWrapper.WaveShapes), generator.WaveShape.ToString()),
                Amplitude = generator.Amplitude,
                Frequency = generator.Frequency,
                Offset = generator.Offset
            };
            foreach (var pair in configuration.AnalogChannelsConfiguration)
            {
                // Channel keys are 1-based: channel n goes to index n - 1.
                settings.Channels[pair.Key - 1] = new GHiAmpLibraryWrapper.ChannelSettings
                {
                    Acquire = pair.Value.Available && pair.Value.Acquire,
                    BandpassFilterIndex = pair.Value.BandpassFilter.Index,
                    NotchFilterIndex = pair.Value.NotchFilter.Index,
                    BipolarChannel = pair.Value.BipolarChannel
                };
            }
            Call("set the configuration", handle => GHiAmpLibraryWrapper.SetConfiguration(handle, settings));

            // Counted from the transmitted settings, where unavailable channels are never
            // acquired.
            _numberOfAcquiredChannels = settings.Channels.Count(channel => channel.Acquire);
            _scansPerBlock = settings.NumberOfScans;
            _triggerLineOn = triggerLineOn;
        }

        public override List<AsynchronSignalDescription> SetDigitalIoSettings(ComponentDeviceConfiguration deviceConfiguration)
        {
            var source = new AsynchronSignalSourceDescription { DeviceSerial = SerialNumber, SourceType = AsynchronSignalSourceType.Device };
            // The list is copied, but the descriptions are shared, so the loop below also sets
            // SourceDevice on the caller's descriptions.
            _digitalIoSettings = deviceConfiguration.DigitalIoSettings == null ? new List<AsynchronSignalDescription>() : new List<AsynchronSignalDescription>(deviceConfiguration.DigitalIoSettings);
            foreach (AsynchronSignalDescription description in _digitalIoSettings)
            {
                description.SourceDevice = source;
            }
            // A further copy, so the caller cannot change the wrapper's list.
            return new List<AsynchronSignalDescription>(_digitalIoSettings);
        }

        #endregion

        #region Acquisition

        /// <summary>
        /// Opens the device for the acquisition and transmits the configuration once more, with
        /// the trigger line on if a trigger line is to give signals.
        /// </summary>
        public override void InitAcquisition()
        {
            // When several descriptions name the same input trigger line, the first one wins.
            _triggerLines = Enumerable.Range(1, NumberOfTriggerLines)
                .Select(line => _digitalIoSettings.FirstOrDefault(d => d.IsTrigger && d.Direction == DigitalIODirection.In && d.ChannelNumber == line) ?? new AsynchronSignalDescription())
                .ToList();
            _digitalInputs = _digitalIoSettings.Where(d => d.IsEnabled && !d.IsTrigger && d.Direction == DigitalIODirection.In).ToList();
            _edgeDetector.SetTriggerLineDescriptions(_triggerLines);
            _edgeDetector.SetDigitalInputLineDescriptions(_digitalInputs);

            lock (_handleLock)
            {
                // Left open after this method; StopAcquisition or ResetDevice closes it. Until
                // then, every Call uses this handle.
                if (_handle == IntPtr.Zero)
                {
                    try
                    {
                        _handle = GHiAmpLibraryWrapper.OpenDevice(SerialNumber);
                    }
                    catch (Exception ex)
                    {
                        throw new DeviceException(string.Format("g.HIamp: Could not open device {0}.", SerialNumber), ex);
                    }
                }
                // Needs SetConfiguration to have run, else _configuration is null. The trigger
                // line is switched on for an enabled trigger line even when the configuration
                // leaves it off.
                Transmit(_configuration, _configuration.TriggerLineEnabled || _triggerLines.Any(line => line.IsEnabled));
            }
            // Must follow Transmit, which sets these sizes. For example, 16 acquired channels with
            // the trigger line on and 26 scans give 26 * 17 = 442 floats.
            _scans = new float[_scansPerBlock * (_numberOfAcquiredChannels + (_triggerLineOn ? 1 : 0))];
            _triggerLineValues = _triggerLines.Select(line => new float[_scansPerBlock]).ToArray();
        }

        public override void StartAcquisition()
        {
            Call("start the acquisition", GHiAmpLibraryWrapper.StartAcquisition);
        }

        public override void StopAcquisition()
        {
            try
            {
                Call("stop the acquisition", GHiAmpLibraryWrapper.StopAcquisition);
            }
            finally
            {
                // Closed even when stopping fails.
                Close();
            }
        }

        /// <summary>
        /// Never throws: it is called after a failure, to leave the device stopped and closed.
        /// </summary>
        public override void ResetDevice()
        {
            try
            {
                Call("reset", GHiAmpLibraryWrapper.ResetDevice);
            }
            catch (DeviceException ex)
            {
                Logger.GetInstance().LogMessage(ex.Message);
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Each sample goes into the buffer as the acquired channels, followed by the trigger
        /// lines' value where the buffer keeps one for this device. Edges on the trigger lines
        /// become signals at their sample, edges on the other digital inputs at the block's last
        /// sample.
        /// </summary>
        public override int WriteData(DataBuffer dataBuffer)
        {
            int scans;
            ushort digitalInputs = 0;
            try
            {
                // Uses the handle opened by InitAcquisition directly; it returns the number of
                // scans read.
                scans = GHiAmpLibraryWrapper.GetData(_handle, _scans);
                if (_digitalInputs.Count > 0)
                {
                    // The inputs are read once per block, and only when some are configured.
                    digitalInputs = GHiAmpLibraryWrapper.GetDigitalInputs(_handle);
                }
            }
            catch (Exception ex)
            {
                throw new DeviceException(string.Format("g.HIamp: Could not read data of device {0}.", SerialNumber), ex);
            }

            // scanSize is the device's layout and sampleSize the buffer's. Only the first Math.Min
            // of both values per scan are copied. With 8 channels and the trigger line on,
            // scanSize is 9: an additional buffer channel keeps the trigger value, none drops it.
            int scanSize = _numberOfAcquiredChannels + (_triggerLineOn ? 1 : 0);
            uint additionalChannels = 0;
            if (dataBuffer.AdditionalChannelsPerDevice != null)
            {
                // A device without an entry keeps 0 additional channels.
                dataBuffer.AdditionalChannelsPerDevice.TryGetValue(DeviceNumber, out additionalChannels);
            }
            int sampleSize = _numberOfAcquiredChannels + (int)additionalChannels;
            var samples = new byte[scans * sampleSize * sizeof(float)];
            for (int scan = 0; scan < scans; scan++)
            {
                Buffer.BlockCopy(_scans, scan * scanSize * sizeof(float), samples, scan * sampleSize * sizeof(float), Math.Min(scanSize, sampleSize) * sizeof(float));
                // The trigger value holds the lines as bits: bit n - 1 is line n.
                int triggerLines = _triggerLineOn ? (int)_scans[scan * scanSize + _numberOfAcquiredChannels] : 0;
                for (int line = 0; line < _triggerLineValues.Length; line++)
                {
                    // Only the first scans entries are refreshed. Later entries still hold an
                    // earlier block and are outside the range given to the detector.
                    _triggerLineValues[line][scan] = (triggerLines >> line) & 1;
                }
            }
            dataBuffer.Write(samples, 0, samples.Length, DeviceNumber);

            for (int line = 1; line <= _triggerLines.Count; line++)
            {
                if (_edgeDetector.DetectTrigger(_triggerLineValues[line - 1], 0, scans, line))
                {
                    foreach (int scan in _edgeDetector.DetectedTriggerSignals)
                    {
                        // Timed at the edge's scan within the block, with the line's level after
                        // the edge as value.
                        OnNewAsynchronSignal(CreateSignal(_triggerLines[line - 1].ID, CurrentSampleNumber + (ulong)scan, (int)_triggerLineValues[line - 1][scan]));
                    }
                }
            }

            // Input n is bit n - 1. When no inputs are configured, this list is empty and the read
            // was skipped.
            List<bool> inputValues = _digitalInputs.Select(input => ((digitalInputs >> (input.ChannelNumber - 1)) & 1) == 1).ToList();
            if (inputValues.Count > 0 && _edgeDetector.DetectDigitalIO(inputValues))
            {
                for (int input = 0; input < inputValues.Count; input++)
                {
                    if (_edgeDetector.DetectedSignals[input] >= 0)
                    {
                        // The inputs are read once per block, so their edges are placed at the
                        // block's last sample.
                        OnNewAsynchronSignal(CreateSignal(_digitalInputs[input].ID, CurrentSampleNumber + (ulong)scans - 1, Convert.ToInt32(inputValues[input])));
                    }
                }
            }
            return scans;
        }

        private AsynchronSignal CreateSignal(int descriptionId, ulong sampleNumber, int value)
        {
            // Sample number to 100 ns ticks: sample 512 at 256 Hz gives 20,000,000 ticks, that is
            // 2 s.
            return new AsynchronSignal(descriptionId, new TimeSpan((long)(sampleNumber * 10000000UL / _configuration.SampleRate)), sampleNumber, value);
        }

        #endregion

        #region Digital I/O

        public override DigitalIoDescription[] GetDigitalInputs()
        {
            return ToDescriptions(Call("read the digital inputs", GHiAmpLibraryWrapper.GetDigitalInputs), NumberOfDigitalInputs, DigitalIODirection.In);
        }

        public override DigitalIoDescription[] GetDigitalOutputs()
        {
            return ToDescriptions(Call("read the digital outputs", GHiAmpLibraryWrapper.GetDigitalOutputs), NumberOfDigitalOutputs, DigitalIODirection.Out);
        }

        /// <summary>
        /// Line n is bit n - 1 of the device's levels.
        /// </summary>
        private static DigitalIoDescription[] ToDescriptions(ushort levels, int count, DigitalIODirection direction)
        {
            return Enumerable.Range(0, count).Select(line => new DigitalIoDescription(direction, false, ((levels >> line) & 1) == 1)).ToArray();
        }

        public override void SetDigitalOut(DigitalIoDescription[] digitalOut)
        {
            // Every output must be given, even those left unchanged.
            if (digitalOut.Length != NumberOfDigitalOutputs)
            {
                throw new DeviceException(string.Format("g.HIamp: {0} digital outputs given, device {1} has {2}.", digitalOut.Length, SerialNumber, NumberOfDigitalOutputs));
            }
            Call("set the digital outputs", handle =>
            {
                // Read and written within one Call, so outputs not marked Set keep their current
                // level.
                int levels = GHiAmpLibraryWrapper.GetDigitalOutputs(handle);
                for (int line = 0; line < digitalOut.Length; line++)
                {
                    if (digitalOut[line].Set)
                    {
                        levels = digitalOut[line].Value ? levels | (1 << line) : levels & ~(1 << line);
                    }
                }
                GHiAmpLibraryWrapper.SetDigitalOutputs(handle, (ushort)levels);
            });
        }

        #endregion

        #region Calibration and impedance

        public override CalibrationValues ReadCalibrationValues()
        {
            return new GHiAmpCalibrationValues(Call("read the calibration values", GHiAmpLibraryWrapper.GetCalibration));
        }

        public override void SetCalibrationValues(CalibrationValues calibrationValues)
        {
            var values = (GHiAmpCalibrationValues)calibrationValues;
            Call("set the calibration values", handle => GHiAmpLibraryWrapper.SetCalibration(handle,
                new GHiAmpLibraryWrapper.Calibration { Factors = values.Factors, Offsets = values.Offsets }));
        }

        public override CalibrationValues CalibrateDevice()
        {
            return new GHiAmpCalibrationValues(Call("calibrate", GHiAmpLibraryWrapper.Calibrate));
        }

        public override CalibrationValues ReadFactoryCalibrationSettings()
        {
            return new GHiAmpCalibrationValues(Call("read the factory calibration", GHiAmpLibraryWrapper.GetFactoryCalibration));
        }

        /// <summary>
        /// Active electrodes are told apart where the control offers the choice.
        /// </summary>
        public override void MeasureImpedances(ImpedanceControl impedanceControl)
        {
            // Only available, selected channels are measured; impedances[i] belongs to
            // channels[i].
            ushort[] channels = GetAvailableAnalogChannels().Where(impedanceControl.IsSelected).ToArray();
            double[] impedances = Call("measure the impedances", handle => GHiAmpLibraryWrapper.MeasureImpedances(handle, channels));
            var gHiAmpImpedanceControl = impedanceControl as GHiAmpImpedanceControl;
            for (int i = 0; i < channels.Length; i++)
            {
                // Controls of other types always report passive electrodes.
                bool isActiveElectrode = gHiAmpImpedanceControl != null && gHiAmpImpedanceControl.GetElectrodeType(channels[i]) == ElectrodeTypes.Active;
                impedanceControl.SetImpedance(channels[i], impedances[i], isActiveElectrode);
            }
        }

        #endregion
    }
}
