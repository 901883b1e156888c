/*
 * Wraps a native sampled-signal scope as a Windows Forms control. It supplies the factory and
 * registration hooks that GScopeControl expects: CreateScopeModule, CreateSDI, Register and
 * SetDrawingModuleRootItem. Signal frames, markers and clearing go through the SDI object. Display
 * settings such as channel selection, scaling, names, types, colours, grid lines and auto-scaling
 * go to the scope module, each wrapped in COM.InvokeCOM. Channel count, sampling rate and frame
 * size are cached in fields that seed CreateSDI and bound every channel-index check, and private
 * handlers turn scope-module callbacks into the public .NET events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Bravofen.GScope.Common;
using Bravofen.GScope.Common.SampledScope;
using gSCOPE_qtLib;
using SDInet;

namespace Bravofen.GScope.WinForms
{
    /// <summary>
    /// Runtime methods call GetSDI() or GetScopeModule() and use the result directly, with no null
    /// test, so they only work once the base class has created both objects.
    /// </summary>
    public class SampledScope : GScopeControl
    {
        /// <summary>
        /// Public notifications, raised only through the protected On... methods below; the private
        /// SampledScope_COM... handlers at the end of the class forward scope-module callbacks into
        /// them.
        /// </summary>
        public event ChannelSelectionChangedEventHandler ChannelSelectionChanged;
        public event MovableCursorEventHandler MovableCursorMoved;
        public event MovableCursorEventHandler MovableCursorMoving;
        public event ShowAbsoluteTimeChangedEventHandler ShowAbsoluteTimeChanged;
        public event GridLinesCountChangedEventHandler VerticalGridLinesCountChanged;
        public event GridLinesEnabledChangedEventHandler VerticalGridLinesEnabledChanged;
        public event EventHandler ChannelScalingChanged;
        public event EventHandler ChannelTypesChanged;
        public event EventHandler ChannelNamesChanged;
        public event EventHandler ChannelDataColorsChanged;
        public event EventHandler ChannelPaperColorsChanged;
        public event EventHandler ChannelGridColorsChanged;

        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler removed on another
        /// thread between the test and the call cannot cause a NullReferenceException. Every raiser
        /// below repeats this pattern, and each is virtual so a subclass can intercept or suppress
        /// its event.
        /// </summary>
        protected virtual void OnChannelSelectionChanged(uint[] selectedChannels)
        {
            var e = ChannelSelectionChanged;
            if (e != null)
            {
                e(this, new ChannelSelectionChangedEventArgs(selectedChannels));
            }
        }

        /// <summary>
        /// Same shape as OnMovableCursorMoving; which one fires depends only on which scope-module
        /// callback arrived (time change or time changing).
        /// </summary>
        protected virtual void OnMovableCursorMoved(double position)
        {
            var e = MovableCursorMoved;
            if (e != null)
            {
                e(this, new MovableCursorEventArgs(position));
            }
        }

        protected virtual void OnMovableCursorMoving(double position)
        {
            var e = MovableCursorMoving;
            if (e != null)
            {
                e(this, new MovableCursorEventArgs(position));
            }
        }

        protected virtual void OnShowAbsoluteTimeChanged(bool showAbsoluteTime)
        {
            var e = ShowAbsoluteTimeChanged;
            if (e != null)
            {
                e(this, new ShowAbsoluteTimeChangedEventArgs(showAbsoluteTime));
            }
        }

        protected virtual void OnVerticalGridLinesCountChanged(uint verticalGridLinesCount)
        {
            var e = VerticalGridLinesCountChanged;
            if (e != null)
            {
                e(this, new GridLinesCountChangedEventArgs(verticalGridLinesCount));
            }
        }

        protected virtual void OnVerticalGridLinesEnabledChanged(bool verticalGridLinesEnabled)
        {
            var e = VerticalGridLinesEnabledChanged;
            if (e != null)
            {
                e(this, new GridLinesEnabledChangedEventArgs(verticalGridLinesEnabled));
            }
        }

        /// <summary>
        /// This raiser and the five after it pass EventArgs.Empty, so handlers must query the
        /// current state themselves, for example through GetAmplitudeScaling or GetChannelNames.
        /// </summary>
        protected virtual void OnChannelScalingChanged()
        {
            var e = ChannelScalingChanged;
            if (e != null)
            {
                e(this, EventArgs.Empty);
            }
        }

        protected virtual void OnChannelTypesChanged()
        {
            var e = ChannelTypesChanged;
            if (e != null)
            {
                e(this, EventArgs.Empty);
            }
        }

        protected virtual void OnChannelNamesChanged()
        {
            var e = ChannelNamesChanged;
            if (e != null)
            {
                e(this, EventArgs.Empty);
            }
        }

        protected virtual void OnChannelDataColorsChanged()
        {
            var e = ChannelDataColorsChanged;
            if (e != null)
            {
                e(this, EventArgs.Empty);
            }
        }

        protected virtual void OnChannelPaperColorsChanged()
        {
            var e = ChannelPaperColorsChanged;
            if (e != null)
            {
                e(this, EventArgs.Empty);
            }
        }

        protected virtual void OnChannelGridColorsChanged()
        {
            var e = ChannelGridColorsChanged;
            if (e != null)
            {
                e(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Selected UI layout; CreateSDI reads it, and Register passes it to the data fetcher as
        /// its Int32 value.
        /// </summary>
        private Common.SampledScope.UIConfiguration _uiConfiguration;

        [System.ComponentModel.Category("g.SCOPE")]
        [System.ComponentModel.Description("The graphical representation of the control's user interface to use.")]
        public Common.SampledScope.UIConfiguration UIConfiguration
        {
            get { return _uiConfiguration; }
            // Assignment goes through the base class's SetDesignTimeOnlyProperty instead of
            // writing the field directly.
            set { SetDesignTimeOnlyProperty(ref _uiConfiguration, value); }
        }

        /// <summary>
        /// Cached channel count; every channel-index check in this class compares against it
        /// through the ChannelCount property.
        /// </summary>
        private uint _channelCount;

        [System.ComponentModel.Category("g.SCOPE")]
        [System.ComponentModel.Description("The number of channels to display.")]
        public uint ChannelCount
        {
            get { return _channelCount; }
            // All three size properties route through Update with the other two current values, so
            // one assignment still validates and pushes the whole triple; assigning 0 throws
            // ArgumentOutOfRangeException and leaves the field unchanged.
            set { Update(value, _samplingRate, _frameSize); }
        }

        private uint _samplingRate;

        [System.ComponentModel.Category("g.SCOPE")]
        [System.ComponentModel.Description("The sampling rate of the incoming signals in Hz.")]
        public uint SamplingRate
        {
            get { return _samplingRate; }
            set { Update(_channelCount, value, _frameSize); }
        }

        private uint _frameSize;

        [System.ComponentModel.Category("g.SCOPE")]
        [System.ComponentModel.Description("The number of samples to pass to the control at once per cycle.")]
        public uint FrameSize
        {
            get { return _frameSize; }
            set { Update(_channelCount, _samplingRate, value); }
        }

        /// <summary>
        /// Defaults are written straight to the fields, skipping Update and its SDI call. With 8
        /// samples per frame at 256 Hz, each frame covers 8 / 256 = 31.25 ms of signal.
        /// </summary>
        public SampledScope()
            : base()
        {
            _uiConfiguration = Common.SampledScope.UIConfiguration.Simulink;
            _channelCount = 8;
            _samplingRate = 256;
            _frameSize = 8;
        }

        /// <summary>
        /// Factory hook for the native module; GetScopeModule below expects the base class to hand
        /// back an instance of exactly this type.
        /// </summary>
        protected override object CreateScopeModule()
        {
            return new gSCOPE_qtLib.SampledScope();
        }

        protected override SDInet.SDInet CreateSDI()
        {
            // Seeds the SDI with the cached sizes. The uint fields are cast to Int32, so unless
            // the build enables overflow checking a value above int.MaxValue arrives negative:
            // 3,000,000,000 becomes -1,294,967,296.
            return SDInet.SampledScope_SDInet.CreateSampledScope_SDI(SubsysId, UniqueId, (Int32)ProcessId, (Int32)DestinationId, _uiConfiguration, "", "", (Int32)_channelCount, (Int32)_frameSize, (Int32)_samplingRate);
        }

        /// <summary>
        /// Narrows the base SDI with 'as', so an object of any other type yields null, and the SDI
        /// calls below then throw NullReferenceException.
        /// </summary>
        protected SDInet.SampledScope_SDInet GetSDI()
        {
            return base.GetSDI() as SDInet.SampledScope_SDInet;
        }

        /// <summary>
        /// Hides the base accessor with 'new' to return the typed module; like GetSDI, a mismatched
        /// type gives null rather than an InvalidCastException.
        /// </summary>
        protected new gSCOPE_qtLib.SampledScope GetScopeModule()
        {
            return base.GetScopeModule() as gSCOPE_qtLib.SampledScope;
        }

        /// <summary>
        /// Uses a direct cast, so a module of the wrong type throws InvalidCastException inside the
        /// COM invocation. The UI configuration travels as its Int32 enum value.
        /// </summary>
        protected override void Register(DataFetcher dataFetcher, object scopeModule)
        {
            COM.InvokeCOM(
                () =>
                {
                    dataFetcher.COMregisterScopeModuleSS((gSCOPE_qtLib.SampledScope)scopeModule, (Int32)_uiConfiguration);
                }
            );
        }

        /// <summary>
        /// Uses 'as' here, so a mismatched module reaches COMsetRootItemSS as null instead of
        /// failing the cast.
        /// </summary>
        protected override void SetDrawingModuleRootItem(AxgSCOPE_qtLib.AxScopeDrawingModuleImpl drawingModule, object scopeModule)
        {
            COM.InvokeCOM(
                () =>
                {
                    drawingModule.COMsetRootItemSS(scopeModule as gSCOPE_qtLib.SampledScope);
                }
            );
        }

        /// <summary>
        /// Sent to the scope module, not the SDI, even though it concerns reading data.
        /// </summary>
        public void ForceDataReadFromBeginning()
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMforceDataReadFromBeginning();
                }
            );
        }

        /// <summary>
        /// Validates all three values, then pushes them to the SDI, but only once the control is
        /// initialized. The fields are assigned last, so a rejected update leaves the cached
        /// values, and with them every channel-index check, unchanged. Before initialization the
        /// values are only cached, and CreateSDI consumes them later.
        /// </summary>
        public void Update(uint channelCount, uint samplingRate, uint frameSize)
        {
            // The parameters are unsigned, so '<= 0' can only match 0; the same holds for the next
            // two checks.
            if (channelCount <= 0)
            {
                throw new ArgumentOutOfRangeException("ChannelCount", channelCount, "Value must be greater than zero.");
            }

            if (samplingRate <= 0)
            {
                throw new ArgumentOutOfRangeException("SamplingRate", samplingRate, "Value must be greater than zero.");
            }

            if (frameSize <= 0)
            {
                throw new ArgumentOutOfRangeException("FrameSize", frameSize, "Value must be greater than zero.");
            }

            if (Initialized == true)
            {
                try
                {
                    GetSDI().UpdateSampledScope_SDI((int)channelCount, (int)samplingRate, (int)frameSize);
                }
                catch (Exception ex)
                {
                    // Any SDI failure is rethrown as ArgumentException carrying only the message.
                    // The original exception type, inner exception and stack trace are not kept,
                    // so look at the SDI level when the cause matters.
                    throw new ArgumentException(ex.Message);
                }
            }

            _channelCount = channelCount;
            _samplingRate = samplingRate;
            _frameSize = frameSize;
        }

        /// <summary>
        /// Pushes one frame of samples through the SDI. The two-dimensional overloads carry the
        /// channel and sample layout in the array shape, while the flat overloads pass
        /// channelStride alongside a one-dimensional buffer. sampleCount, both time values and the
        /// optional markers go through unchanged, with no size check here.
        /// </summary>
        public void SetData(double relativeTime, float[,] data, uint sampleCount, double timeOfDay, Marker[] markers = null)
        {
            GetSDI().SetData(relativeTime, data, sampleCount, timeOfDay, markers);
        }

        /// <summary>
        /// Flat float variant; how channelStride indexes the buffer is left to the SDI.
        /// </summary>
        public void SetData(double relativeTime, float[] data, uint channelStride, uint sampleCount, double timeOfDay, Marker[] markers = null)
        {
            GetSDI().SetData(relativeTime, data, channelStride, sampleCount, timeOfDay, markers);
        }

        /// <summary>
        /// Double-precision counterpart of the two-dimensional float overload.
        /// </summary>
        public void SetData(double relativeTime, double[,] data, uint sampleCount, double timeOfDay, Marker[] markers = null)
        {
            GetSDI().SetData(relativeTime, data, sampleCount, timeOfDay, markers);
        }

        public void SetData(double relativeTime, double[] data, uint channelStride, uint sampleCount, double timeOfDay, Marker[] markers = null)
        {
            GetSDI().SetData(relativeTime, data, channelStride, sampleCount, timeOfDay, markers);
        }

        /// <summary>
        /// Forwarded to the SDI unchanged; no length check against ChannelCount is made here.
        /// </summary>
        public void SetLastRenderTargetValue(double[] data)
        {
            GetSDI().SetLastRenderTargetValue(data);
        }

        public void SetLastRenderTargetValue(float[] data)
        {
            GetSDI().SetLastRenderTargetValue(data);
        }

        /// <summary>
        /// ClearData and ClearDataFromCurrentPosition both go through the SDI; neither raises an
        /// event of this class directly.
        /// </summary>
        public void ClearData()
        {
            GetSDI().ClearData();
        }

        public void ClearDataFromCurrentPosition()
        {
            GetSDI().ClearDataFromCurrentPosition();
        }

        /// <summary>
        /// Hands the starting toggle markers to the SDI's SetToggleMarkerInitialization;
        /// ResetAllActiveToggleMarkers below also goes through the SDI rather than the scope
        /// module.
        /// </summary>
        public void InitializeToggleMarkers(Marker[] initialToggleMarkers)
        {
            GetSDI().SetToggleMarkerInitialization(initialToggleMarkers);
        }

        public void ResetAllActiveToggleMarkers()
        {
            GetSDI().ResetAllActiveToggleMarkers();
        }

        /// <summary>
        /// Indices are checked against ChannelCount before any COM work, so an out-of-range index
        /// throws before the module is touched, and a null array throws ArgumentNullException from
        /// Any. The uint array is then converted to bytes because the COM method takes a byte
        /// buffer.
        /// </summary>
        public void SetActiveChannels(uint[] activeChannels, bool ignoreInvisibleChannels)
        {
            if (activeChannels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("activeChannels", "At least one of the specified channel indices to activate exceeds the number of available channels.");
            }

            // Converted before entering InvokeCOM, so the lambda captures only the finished
            // buffer.
            var activeChannelsNative = activeChannels.GetBytes();
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetActiveChannels(activeChannelsNative, ignoreInvisibleChannels);
                }
            );
        }

        /// <summary>
        /// The module returns a raw byte buffer, which ToTypedArray reinterprets as uint channel
        /// indices; ignoreInvisibleChannels is passed straight through.
        /// </summary>
        public uint[] GetActiveChannels(bool ignoreInvisibleChannels)
        {
            var activeChannels = COM.InvokeCOM<byte[]>(() =>
                {
                    return GetScopeModule().COMgetActiveChannels(ignoreInvisibleChannels);
                }
            );

            return activeChannels.ToTypedArray<uint>();
        }

        /// <summary>
        /// No range check against ChannelCount here; the module's uint return value is passed back
        /// unchanged, so callers can compare it with the requested count.
        /// </summary>
        public uint SetDisplayedChannelsCount(uint displayedChannelsCount)
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMsetNumberDisplayedChannels(displayedChannelsCount);
                }
            );
        }

        public uint GetDisplayedChannelsCount()
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMgetNumberDisplayedChannels();
                }
            );
        }

        /// <summary>
        /// Rejects indices equal to or above ChannelCount: with 8 channels, 0 to 7 pass and 8
        /// throws.
        /// </summary>
        public void SetFirstDisplayedChannel(uint firstDisplayedChannel)
        {
            if (firstDisplayedChannel >= ChannelCount)
            {
                throw new ArgumentOutOfRangeException("firstDisplayedChannel", firstDisplayedChannel, "The specified channel index exceeds the number of available channels.");
            }

            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetFirstDisplayedChannel(firstDisplayedChannel);
                }
            );
        }

        public uint GetFirstDisplayedChannel()
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMgetFirstDisplayedChannel();
                }
            );
        }

        /// <summary>
        /// Returns int where the other channel getters return uint, matching
        /// COMgetNrSelectedChannels.
        /// </summary>
        public int GetSelectedChannelsCount()
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMgetNrSelectedChannels();
                }
            );
        }

        /// <summary>
        /// Same validate-then-serialize path as SetActiveChannels.
        /// </summary>
        public void SetSelectedChannels(uint[] selectedChannels, bool ignoreInvisibleChannels)
        {
            if (selectedChannels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("selectedChannels", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var selectedChannelsNative = selectedChannels.GetBytes();
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetSelectedChannels(selectedChannelsNative, ignoreInvisibleChannels);
                }
            );
        }

        /// <summary>
        /// Decoded the same way as GetActiveChannels; the selection-change handler calls this with
        /// true.
        /// </summary>
        public uint[] GetSelectedChannels(bool ignoreInvisibleChannels)
        {
            var selectedChannels = COM.InvokeCOM<byte[]>(() =>
                {
                    return GetScopeModule().COMgetSelectedChannels(ignoreInvisibleChannels);
                }
            );

            return selectedChannels.ToTypedArray<uint>();
        }

        /// <summary>
        /// Asks the module to validate the time and returns true only when the value comes back
        /// exactly equal to the input. If the module adjusts 3.0 s to 4.0 s, the result is false.
        /// Because doubles are compared exactly, any adjustment, however small, counts as invalid.
        /// </summary>
        public bool IsDisplayedTimeValid(double displayedTimeSeconds)
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMvalidateDisplayedTime(displayedTimeSeconds);
                }
            ) == displayedTimeSeconds;
        }

        /// <summary>
        /// Same COM call as IsDisplayedTimeValid, but hands back the module's value itself instead
        /// of comparing it.
        /// </summary>
        public double ValidateDisplayedTime(double displayedTimeSeconds)
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMvalidateDisplayedTime(displayedTimeSeconds);
                }
            );
        }

        /// <summary>
        /// Returns the double the module reports from the set call, which callers can compare with
        /// what they asked for.
        /// </summary>
        public double SetDisplayedTime(double displayedTimeSeconds)
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMsetDisplayedTime(displayedTimeSeconds);
                }
            );
        }

        public double GetDisplayedTime()
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMgetDisplayedTime();
                }
            );
        }

        /// <summary>
        /// Time scaling is exchanged as a string in both directions; its format is defined by the
        /// module and not parsed here.
        /// </summary>
        public string SetTimeScaling(string timeScaling)
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMsetTimeScaling(timeScaling);
                }
            );
        }

        public string GetTimeScaling()
        {
            return COM.InvokeCOM(
                () =>
                {
                    return GetScopeModule().COMgetTimeScaling();
                }
            );
        }

        /// <summary>
        /// Unlike SetAmplitudeScaling, this takes scaling and offset as strings, does no validation
        /// and returns nothing.
        /// </summary>
        public void SetGeneralAmplitudeScaling(string generalAmplitudeScaling, string generalAmplitudeOffset)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetGeneralAmplitudeScaling(generalAmplitudeScaling, generalAmplitudeOffset);
                }
            );
        }

        /// <summary>
        /// Packs each channel's index, scaling and offset into three parallel byte buffers and
        /// sends them in one COM call. It then reads the same channels back through
        /// GetAmplitudeScaling, so the returned dictionary shows what the module holds. A null
        /// dictionary throws ArgumentNullException, an empty one throws ArgumentException, and any
        /// index at or above ChannelCount throws before anything is sent.
        /// </summary>
        public IDictionary<uint, Tuple<double, double>> SetAmplitudeScaling(IDictionary<uint, Tuple<double, double>> amplitudeScaling)
        {
            if (amplitudeScaling == null)
            {
                throw new ArgumentNullException("amplitudeScaling");
            }

            if (amplitudeScaling.Count == 0)
            {
                throw new ArgumentException("No channels specified.", "amplitudeScaling");
            }

            if (amplitudeScaling.Keys.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("amplitudeScaling", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            // Buffer sizes are 4 bytes per UInt32 index and 8 per Double. For two channels,
            // channelIndices is 8 bytes and scalings and offsets are 16 bytes each.
            var channelIndices = new byte[amplitudeScaling.Count * 4];
            var scalings = new byte[amplitudeScaling.Count * 8];
            var offsets = new byte[amplitudeScaling.Count * 8];
            var i = 0;
            // Position i is shared by all three buffers, which keeps channel, scaling and offset
            // paired. Example: entry {3: (2.0, 0.5)} at i = 1 writes 3 into bytes 4 to 7 of
            // channelIndices, 2.0 into bytes 8 to 15 of scalings and 0.5 into bytes 8 to 15 of
            // offsets.
            foreach (var channelAmplitudeScaling in amplitudeScaling)
            {
                var channelIndex = channelAmplitudeScaling.Key;
                var scaling = channelAmplitudeScaling.Value.Item1;
                var offset = channelAmplitudeScaling.Value.Item2;

                if (channelIndex >= ChannelCount)
                {
                    throw new ArgumentOutOfRangeException("amplitudeScaling", "At least one of the specified channel indices exceeds the number of available channels.");
                }

                // BitConverter writes in the machine's byte order, which is little-endian on x86
                // and x64.
                Array.Copy(BitConverter.GetBytes((UInt32)channelIndex), 0, channelIndices, i * sizeof(UInt32), sizeof(UInt32));
                Array.Copy(BitConverter.GetBytes(scaling), 0, scalings, i * sizeof(Double), sizeof(Double));
                Array.Copy(BitConverter.GetBytes(offset), 0, offsets, i * sizeof(Double), sizeof(Double));
                i++;
            }

            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetAmplitudeScaling((UInt32)amplitudeScaling.Count, channelIndices, scalings, offsets);
                }
            );

            // Keys.ToArray lists the channels in dictionary order, and the result is keyed by
            // channel, so order does not affect lookups.
            return GetAmplitudeScaling(amplitudeScaling.Keys.ToArray<uint>());
        }

        /// <summary>
        /// Null or empty input means all channels: with ChannelCount 4, the list becomes {0, 1, 2,
        /// 3}. The module answers with two byte buffers holding one Double per requested channel in
        /// request order, decoded at offset i * 8. A channel listed twice makes Dictionary.Add
        /// throw ArgumentException; the other per-channel getters behave the same way.
        /// </summary>
        public IDictionary<uint, Tuple<double, double>> GetAmplitudeScaling(params uint[] channels)
        {
            if (channels == null || channels.Length == 0)
            {
                channels = Enumerable.Range(0, (int)ChannelCount).Select(x => (uint)x).ToArray();
            }

            if (channels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channels", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channels.GetBytes();
            // Scalings and offsets come from two separate COM calls that use the same serialized
            // index buffer, so entry i of each belongs to channels[i].
            var scalings = COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetAmplitudeVScaling((uint)channels.Length, channelIndices);
                    }
                );

            var offsets = COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetAmplitudeOffset((uint)channels.Length, channelIndices);
                    }
                );

            var result = new Dictionary<uint, Tuple<double, double>>();
            for (int i = 0; i < channels.Length; i++)
            {
                result.Add(channels[i], Tuple.Create(BitConverter.ToDouble(scalings, i * sizeof(Double)), BitConverter.ToDouble(offsets, i * sizeof(Double))));
            }
            return result;
        }

        /// <summary>
        /// params lets one channel receive several name entries, which GetChannelNames returns as a
        /// string array per channel. No index check against ChannelCount is made here.
        /// </summary>
        public void SetChannelName(uint channel, params string[] name)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetChannelName(channel, name);
                }
            );
        }

        /// <summary>
        /// Makes one COM call per channel in key order; if one fails partway, the earlier channels
        /// have already been sent.
        /// </summary>
        public void SetChannelNames(IDictionary<uint, string[]> channelNames)
        {
            foreach (var channelIndex in channelNames.Keys)
            {
                SetChannelName(channelIndex, channelNames[channelIndex]);
            }
        }

        /// <summary>
        /// The module returns every name entry in one flat array and fills entriesPerChannelNative
        /// with the number of entries for each requested channel, in request order. Example: counts
        /// {2, 1} and names {a, b, c} give channels[0] -&gt; {a, b} and channels[1] -&gt; {c}.
        /// </summary>
        public IDictionary<uint, string[]> GetChannelNames(params uint[] channels)
        {
            if (channels == null || channels.Length == 0)
            {
                channels = Enumerable.Range(0, (int)ChannelCount).Select(x => (uint)x).ToArray();
            }

            if (channels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channels", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channels.GetBytes();
            // Starts empty and is replaced through the ref parameter by the COM call. The lambda
            // captures this local, so the new array is visible here after InvokeCOM returns.
            var entriesPerChannelNative = new Byte[0];
            var channelNamesNative = COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetChannelName((UInt32)channels.Length, channelIndices, ref entriesPerChannelNative);
                    }
                );

            var entriesPerChannel = entriesPerChannelNative.ToTypedArray<uint>();
            var result = new Dictionary<uint, string[]>();
            // Running offset into the flat name array, advanced by each channel's entry count.
            var skip = 0u;
            // The loop runs over the returned count array, not over channels.Length.
            for (int i = 0; i < entriesPerChannel.Length; i++)
            {
                result.Add(channels[i], channelNamesNative.Skip((int)skip).Take((int)entriesPerChannel[i]).ToArray());
                skip += entriesPerChannel[i];
            }
            return result;
        }

        /// <summary>
        /// Indices and types are serialized from Keys and Values separately, so the two buffers
        /// pair up only by position, relying on the dictionary enumerating keys and values in
        /// matching order. Each ChannelType is converted to its Int32 value before serialization.
        /// </summary>
        public void SetChannelTypes(IDictionary<uint, ChannelType> channelTypes)
        {
            if (channelTypes == null)
            {
                throw new ArgumentNullException("channelTypes");
            }

            if (channelTypes.Count == 0)
            {
                throw new ArgumentException("No channel types specified.", "channelTypes");
            }

            if (channelTypes.Keys.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channelTypes", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channelTypes.Keys.ToArray<uint>().GetBytes();
            var channelTypesNative = channelTypes.Values.Select(x => Convert.ToInt32(x)).ToArray<int>().GetBytes();
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetChannelType((uint)channelTypes.Count, channelIndices, channelTypesNative);
                }
            );
        }

        /// <summary>
        /// Types come back as one Int32 per requested channel, read at i * 4 bytes and cast to
        /// ChannelType; a number with no matching member is kept as a ChannelType carrying that raw
        /// value.
        /// </summary>
        public IDictionary<uint, ChannelType> GetChannelTypes(params uint[] channels)
        {
            if (channels == null || channels.Length == 0)
            {
                channels = Enumerable.Range(0, (int)ChannelCount).Select(x => (uint)x).ToArray();
            }

            if (channels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channels", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channels.GetBytes();
            var channelTypes = COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetChannelType((uint)channels.Length, channelIndices);
                    }
                );

            var result = new Dictionary<uint, ChannelType>();
            for (int i = 0; i < channels.Length; i++)
            {
                result.Add(channels[i], (ChannelType)BitConverter.ToInt32(channelTypes, i * Marshal.SizeOf(typeof(Int32))));
            }
            return result;
        }

        /// <summary>
        /// Colours cross the COM boundary as strings from Helpers.ToHex, one per channel, in the
        /// same order as the serialized index buffer.
        /// </summary>
        public void SetChannelDataColors(IDictionary<uint, Color> channelDataColors)
        {
            if (channelDataColors == null)
            {
                throw new ArgumentNullException("channelDataColors");
            }

            if (channelDataColors.Count == 0)
            {
                throw new ArgumentException("No channels specified.", "channelDataColors");
            }

            if (channelDataColors.Keys.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channelDataColors", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channelDataColors.Keys.ToArray<uint>().GetBytes();
            var channelDataColorsNative = channelDataColors.Values.Select(x => Helpers.ToHex(x)).ToArray();
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetDataColor((uint)channelDataColors.Count, channelIndices, channelDataColorsNative);
                }
            );
        }

        /// <summary>
        /// The module returns one colour string per requested channel in request order, and
        /// Helpers.FromHex turns entry i back into the Color for channels[i].
        /// </summary>
        public IDictionary<uint, Color> GetChannelDataColors(params uint[] channels)
        {
            if (channels == null || channels.Length == 0)
            {
                channels = Enumerable.Range(0, (int)ChannelCount).Select(x => (uint)x).ToArray();
            }

            if (channels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channels", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channels.GetBytes();
            var channelDataColorsNative = COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetDataColor((uint)channels.Length, channelIndices);
                    }
                );

            var result = new Dictionary<uint, Color>();
            for (int i = 0; i < channels.Length; i++)
            {
                result.Add(channels[i], Helpers.FromHex(channelDataColorsNative[i]));
            }
            return result;
        }

        /// <summary>
        /// Same validation and hex-string encoding as SetChannelDataColors, sent through
        /// COMsetPaperColor.
        /// </summary>
        public void SetChannelPaperColors(IDictionary<uint, Color> channelPaperColors)
        {
            if (channelPaperColors == null)
            {
                throw new ArgumentNullException("channelPaperColors");
            }

            if (channelPaperColors.Count == 0)
            {
                throw new ArgumentException("No channels specified.", "channelPaperColors");
            }

            if (channelPaperColors.Keys.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channelPaperColors", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channelPaperColors.Keys.ToArray<uint>().GetBytes();
            var channelPaperColorsNative = channelPaperColors.Values.Select(x => Helpers.ToHex(x)).ToArray();
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetPaperColor((uint)channelPaperColors.Count, channelIndices, channelPaperColorsNative);
                }
            );
        }

        /// <summary>
        /// Mirrors GetChannelDataColors, reading from COMgetPaperColor.
        /// </summary>
        public IDictionary<uint, Color> GetChannelPaperColors(params uint[] channels)
        {
            if (channels == null || channels.Length == 0)
            {
                channels = Enumerable.Range(0, (int)ChannelCount).Select(x => (uint)x).ToArray();
            }

            if (channels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channels", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channels.GetBytes();
            var channelPaperColorsNative = COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetPaperColor((uint)channels.Length, channelIndices);
                    }
                );

            var result = new Dictionary<uint, Color>();
            for (int i = 0; i < channels.Length; i++)
            {
                result.Add(channels[i], Helpers.FromHex(channelPaperColorsNative[i]));
            }
            return result;
        }

        /// <summary>
        /// Same path again for grid colours, through COMsetGridColor.
        /// </summary>
        public void SetChannelGridColors(IDictionary<uint, Color> channelGridColors)
        {
            if (channelGridColors == null)
            {
                throw new ArgumentNullException("channelGridColors");
            }

            if (channelGridColors.Count == 0)
            {
                throw new ArgumentException("No channels specified.", "channelGridColors");
            }

            if (channelGridColors.Keys.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channelGridColors", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channelGridColors.Keys.ToArray<uint>().GetBytes();
            var channelGridColorsNative = channelGridColors.Values.Select(x => Helpers.ToHex(x)).ToArray();
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetGridColor((uint)channelGridColors.Count, channelIndices, channelGridColorsNative);
                }
            );
        }

        /// <summary>
        /// Mirrors the other colour getters, reading from COMgetGridColor.
        /// </summary>
        public IDictionary<uint, Color> GetChannelGridColors(params uint[] channels)
        {
            if (channels == null || channels.Length == 0)
            {
                channels = Enumerable.Range(0, (int)ChannelCount).Select(x => (uint)x).ToArray();
            }

            if (channels.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channels", "At least one of the specified channel indices to select exceeds the number of available channels.");
            }

            var channelIndices = channels.GetBytes();
            var channelGridColorsNative = COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetGridColor((uint)channels.Length, channelIndices);
                    }
                );

            var result = new Dictionary<uint, Color>();
            for (int i = 0; i < channels.Length; i++)
            {
                result.Add(channels[i], Helpers.FromHex(channelGridColorsNative[i]));
            }
            return result;
        }

        /// <summary>
        /// A single value for the whole scope, not per channel, passed to the module without
        /// validation.
        /// </summary>
        public void SetChannelHeightMin(uint channelHeightMin)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetMinChannelHeight(channelHeightMin);
                }
            );
        }

        public uint GetChannelHeightMin()
        {
            return COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetMinChannelHeight();
                    }
                );
        }

        /// <summary>
        /// The enabled flag and the line count each have their own module call. Module callbacks
        /// for these settings are forwarded as VerticalGridLinesEnabledChanged and
        /// VerticalGridLinesCountChanged.
        /// </summary>
        public void SetVerticalGridLinesEnabled(bool verticalGridLinesEnabled)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetVerticalGridLineDisplay(verticalGridLinesEnabled);
                }
            );
        }

        public bool GetVerticalGridLinesEnabled()
        {
            return COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetVerticalGridLineDisplay();
                    }
                );
        }

        public void SetVerticalGridLinesCount(uint verticalGridLinesCount)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetNumberOfVerticalGridLines(verticalGridLinesCount);
                }
            );
        }

        public uint GetVerticalGridLinesCount()
        {
            return COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetNumberOfVerticalGridLines();
                    }
                );
        }

        /// <summary>
        /// A GScopeCOMException from the module is rethrown as NotSupportedException with the same
        /// message; exceptions of other types pass through unchanged.
        /// </summary>
        public void ShowDataViewerConfigurationDialog()
        {
            try
            {
                COM.InvokeCOM(
                    () =>
                    {
                        GetScopeModule().COMshowDataViewerDialog();
                    }
                );
            }
            catch (GScopeCOMException ex)
            {
                throw new NotSupportedException(ex.Message);
            }
        }

        /// <summary>
        /// Same exception translation as ShowDataViewerConfigurationDialog.
        /// </summary>
        public void ShowChannelConfigurationDialog()
        {
            try
            {
                COM.InvokeCOM(
                    () =>
                    {
                        GetScopeModule().COMshowChannelDialog();
                    }
                );
            }
            catch (GScopeCOMException ex)
            {
                throw new NotSupportedException(ex.Message);
            }
        }

        public void SetCropSignals(bool cropSignals)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetCropSignals(cropSignals);
                }
            );
        }

        public bool GetCropSignals()
        {
            return COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetCropSignals();
                    }
                );
        }

        /// <summary>
        /// Keys and Values are serialized separately and pair up by position, as in
        /// SetChannelTypes. There is no null or empty check, so a null dictionary fails on Keys
        /// with NullReferenceException.
        /// </summary>
        public void SetZoomFactors(IDictionary<uint, double> channelZoomFactors)
        {
            if (channelZoomFactors.Keys.Any(x => x >= ChannelCount))
            {
                throw new ArgumentOutOfRangeException("channelZoomFactors", "At least one of the specified channel indices exceeds the number of available channels.");
            }

            var channelIndices = channelZoomFactors.Keys.ToArray().GetBytes();
            var zoomFactors = channelZoomFactors.Values.ToArray().GetBytes();
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetZoomFactors((uint)channelZoomFactors.Count, channelIndices, zoomFactors);
                }
            );
        }

        /// <summary>
        /// Switches continuous auto-scaling on or off; AutoScale below is the separate call that
        /// picks a mode.
        /// </summary>
        public void AutoScaleContinuous(bool enable)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetContinuousAutoscale(enable);
                }
            );
        }

        /// <summary>
        /// Each supported mode maps to its own module call. Any other value, such as an integer
        /// cast to AutoScaleMode, throws ArgumentException before any COM work.
        /// </summary>
        public void AutoScale(AutoScaleMode autoScaleMode)
        {
            switch (autoScaleMode)
            {
                case Common.SampledScope.AutoScaleMode.Global:
                    COM.InvokeCOM(
                        () =>
                        {
                            GetScopeModule().COMautoscaleGlobal();
                        }
                    );
                    break;
                case Common.SampledScope.AutoScaleMode.Individual:
                    COM.InvokeCOM(
                        () =>
                        {
                            GetScopeModule().COMautoscaleIndividual();
                        }
                    );
                    break;
                case Common.SampledScope.AutoScaleMode.OffsetOnly:
                    COM.InvokeCOM(
                        () =>
                        {
                            GetScopeModule().COMautoOffset();
                        }
                    );
                    break;
                default:
                    throw new ArgumentException("Specified auto scale mode is not supported.", "autoScaleMode");
            }
        }

        /// <summary>
        /// Only switches marker drawing on or off; the marker definitions themselves are managed by
        /// the calls below.
        /// </summary>
        public void SetDrawMarkers(bool drawMarkers)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetDrawMarkers(drawMarkers);
                }
            );
        }

        public bool GetDrawMarkers()
        {
            return COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetDrawMarkers();
                    }
                );
        }

        /// <summary>
        /// The colour is sent as an OLE colour. ColorTranslator.ToOle packs red, green and blue as
        /// 0x00BBGGRR, so Color.Red becomes 0x000000FF, while known system colours map to system
        /// colour values instead. The marker type travels as its Int32 value.
        /// </summary>
        public void AddMarkerDefinition(string name, string description, MarkerType type, Color color, string toggleOnText, string toggleOffText)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMaddMarkerDefinition(name, description, (Int32)type, (UInt32)ColorTranslator.ToOle(color), toggleOnText, toggleOffText);
                }
            );
        }

        /// <summary>
        /// Removes by index, which is passed through without validation.
        /// </summary>
        public void RemoveMarkerDefinition(uint index)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMremoveMarkerDefinition(index);
                }
            );
        }

        public void ClearAllMarkerDefinitions()
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMclearAllMarkers();
                }
            );
        }

        /// <summary>
        /// Channel-state colours use the same OLE encoding as marker definitions, not the hex
        /// strings used for channel colours.
        /// </summary>
        public void AddChannelStateDefinition(string message, Color color)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMaddChannelStateDefinition(message, (UInt32)ColorTranslator.ToOle(color));
                }
            );
        }

        public void RemoveChannelStateDefinition(uint channelStateIndex)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMremoveChannelStateDefinition(channelStateIndex);
                }
            );
        }

        public void ClearAllChannelStateDefinitions()
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMclearAllChannelStates();
                }
            );
        }

        public void SetChannelStateDisplayMode(bool compact, bool showMessage)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetChannelStateDisplayMode(compact, showMessage);
                }
            );
        }

        /// <summary>
        /// Programmatic moves go straight to the module; module callbacks for cursor movement are
        /// forwarded as MovableCursorMoving and MovableCursorMoved.
        /// </summary>
        public void SetMovableCursorPosition(double movableCursorPosition)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetMovableCursorPosition(movableCursorPosition);
                }
            );
        }

        public double GetMovableCursorPosition()
        {
            return COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetMovableCursorPosition();
                    }
                );
        }

        /// <summary>
        /// Goes through the SDI, whose method refers to resolution changes rather than resizes.
        /// </summary>
        public void SetStartAtEvenTimeOnResize(bool startAtEvenTimeOnResize)
        {
            GetSDI().SetStartAtEvenTimeOnResolutionChange(startAtEvenTimeOnResize);
        }

        /// <summary>
        /// Only a getter exists here; absolute-time requests from the module arrive through
        /// ShowAbsoluteTimeChanged.
        /// </summary>
        public bool GetShowAbsoluteTime()
        {
            return COM.InvokeCOM(() =>
                    {
                        return GetScopeModule().COMgetShowAbsoluteTime();
                    }
                );
        }

        /// <summary>
        /// Passes the montage's underlying COM object, so the Montage wrapper itself never reaches
        /// the module.
        /// </summary>
        public void SetMontage(Montage montage)
        {
            COM.InvokeCOM(
                () =>
                {
                    GetScopeModule().COMsetMontage(montage.GetUnderlyingCOMObject());
                }
            );
        }

        /// <summary>
        /// The callback carries no selection, so this reads it back with GetSelectedChannels(true)
        /// before raising ChannelSelectionChanged, which costs an extra COM round trip per
        /// notification.
        /// </summary>
        private void SampledScope_COMchannelSelectionChangeSS(gSCOPE_qtLib.SampledScope scopeModule)
        {
            OnChannelSelectionChanged(GetSelectedChannels(true));
        }

        /// <summary>
        /// Forwards the position reported by the module unchanged; the Changing handler below does
        /// the same for MovableCursorMoving.
        /// </summary>
        private void SampledScope_COMmovableCursorTimeChange(gSCOPE_qtLib.SampledScope scopeModule, double movableCursorPosition)
        {
            OnMovableCursorMoved(movableCursorPosition);
        }

        private void SampledScope_COMmovableCursorTimeChanging(gSCOPE_qtLib.SampledScope scopeModule, double movableCursorPosition)
        {
            OnMovableCursorMoving(movableCursorPosition);
        }

        /// <summary>
        /// The module's request is raised as ShowAbsoluteTimeChanged, carrying the requested flag.
        /// </summary>
        private void SampledScope_COMforwardSignalAbsoluteTimeChangeRequest(gSCOPE_qtLib.SampledScope scopeModule, bool showAbsoluteTime)
        {
            OnShowAbsoluteTimeChanged(showAbsoluteTime);
        }

        /// <summary>
        /// The line count from the module is forwarded unchanged.
        /// </summary>
        private void SampledScope_COMnumberOfVerticalGridLinesChange(gSCOPE_qtLib.SampledScope scopeModule, uint numberOfVerticalGridLines)
        {
            OnVerticalGridLinesCountChanged(numberOfVerticalGridLines);
        }

        private void SampledScope_COMverticalGridLinesEnable(gSCOPE_qtLib.SampledScope scopeModule, bool gridLinesEnabled)
        {
            OnVerticalGridLinesEnabledChanged(gridLinesEnabled);
        }

        /// <summary>
        /// The remaining handlers ignore scopeModule and raise events that carry no arguments.
        /// </summary>
        private void SampledScope_COMchannelScalingChanged(gSCOPE_qtLib.SampledScope scopeModule)
        {
            OnChannelScalingChanged();
        }

        private void SampledScope_COMchannelTypeChanged(gSCOPE_qtLib.SampledScope scopeModule)
        {
            OnChannelTypesChanged();
        }

        private void SampledScope_COMchannelNameChanged(gSCOPE_qtLib.SampledScope scopeModule)
        {
            OnChannelNamesChanged();
        }

        private void SampledScope_COMdataColorChanged(gSCOPE_qtLib.SampledScope scopeModule)
        {
            OnChannelDataColorsChanged();
        }

        private void SampledScope_COMpaperColorChanged(gSCOPE_qtLib.SampledScope scopeModule)
        {
            OnChannelPaperColorsChanged();
        }

        private void SampledScope_COMgridColorChanged(gSCOPE_qtLib.SampledScope scopeModule)
        {
            OnChannelGridColorsChanged();
        }
    }
}
