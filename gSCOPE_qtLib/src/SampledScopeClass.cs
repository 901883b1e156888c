#pragma warning disable 1591

namespace gSCOPE_qtLib
{
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("FC84FE65-2F11-11E2-81C1-0800200C9A66")]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.ComSourceInterfacesAttribute("gSCOPE_qtLib.ISampledScopeEvents\0\0")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(1026)))]
    public partial class SampledScopeClass : ISampledScope, SampledScope, ISampledScopeEvents_Event
    {
        
        // Methods
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void layout();
        /// <summary>
        /// DispId 2 returns the selected-channel count as a plain int, so callers can size buffers
        /// without fetching the selection itself; COMgetSelectedChannels (DispId 3) returns the
        /// selection as bytes.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern int COMgetNrSelectedChannels();
        /// <summary>
        /// The flag is marshalled in only and passed straight to the server. The returned byte[] is
        /// a new managed array built from the native result, so changing it does not change the
        /// scope's selection; write changes back with COMsetSelectedChannels.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern byte[] COMgetSelectedChannels([global::System.Runtime.InteropServices.InAttribute()] bool p_ignoreInvisibleChannels);
        /// <summary>
        /// Setter paired with DispId 3. It takes the same ignore-invisible flag, so reads and
        /// writes should use the same flag value to address the same channels. Because of
        /// InAttribute, the selection bytes go to the server only and are never copied back into
        /// the caller's array.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetSelectedChannels([global::System.Runtime.InteropServices.InAttribute()] byte[] p_selection, [global::System.Runtime.InteropServices.InAttribute()] bool p_ignoreInvisibleChannels);
        /// <summary>
        /// Same shape as COMgetSelectedChannels but reads a separate set, the active channels, so
        /// selection and activation can be tracked independently. The result is again a fresh array
        /// owned by the caller.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern byte[] COMgetActiveChannels([global::System.Runtime.InteropServices.InAttribute()] bool p_ignoreInvisibleChannels);
        /// <summary>
        /// Writes the active-channel set back through DispId 6 and mirrors COMsetSelectedChannels,
        /// using the same in-only byte array plus the invisible-channel flag. Each call sends the
        /// whole array across.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetActiveChannels([global::System.Runtime.InteropServices.InAttribute()] byte[] p_selection, [global::System.Runtime.InteropServices.InAttribute()] bool p_ignoreInvisibleChannels);
        /// <summary>
        /// Both the new time scale and the result cross the boundary as BSTRs, because of the
        /// MarshalAs attributes on the parameter and on the return. The setter returns a string
        /// rather than void, which gives the caller the server's answer straight away; compare it
        /// with COMgetTimeScaling if the two must agree.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string COMsetTimeScaling([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_newTimeScale);
        /// <summary>
        /// Reads the current time scale as a BSTR converted to a managed string. This is the value
        /// that COMsetTimeScaling changes.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string COMgetTimeScaling();
        /// <summary>
        /// Takes a duration in seconds, going by the parameter name, and returns a double. This
        /// lets a caller check a candidate value before committing it with COMsetDisplayedTime
        /// (DispId 10), which has the same signature.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern double COMvalidateDisplayedTime([global::System.Runtime.InteropServices.InAttribute()] double p_displayedTimeSeconds);
        /// <summary>
        /// Same signature as COMvalidateDisplayedTime. The returned double is what the server hands
        /// back, so callers should keep it instead of assuming their input was taken as given.
        /// COMgetDisplayedTime reads the value back later.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern double COMsetDisplayedTime([global::System.Runtime.InteropServices.InAttribute()] double p_displayedTimeSeconds);
        /// <summary>
        /// Getter for the displayed time set through DispId 10. It takes no arguments and returns a
        /// double straight from the server.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern double COMgetDisplayedTime();
        /// <summary>
        /// The first displayed channel is an unsigned index, so negative values cannot be
        /// expressed. Which channel numbers are valid is decided on the server side, not in this
        /// declaration.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetFirstDisplayedChannel([global::System.Runtime.InteropServices.InAttribute()] uint p_firstDisplayedChannel);
        /// <summary>
        /// Reads the first displayed channel index as a uint, the same type
        /// COMsetFirstDisplayedChannel takes, so a value can be saved and restored without
        /// conversion.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(13)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern uint COMgetFirstDisplayedChannel();
        /// <summary>
        /// Unlike COMsetFirstDisplayedChannel, this setter returns a uint. The caller therefore
        /// receives a count back from the server on every call and should use it rather than the
        /// requested number.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern uint COMsetNumberDisplayedChannels([global::System.Runtime.InteropServices.InAttribute()] uint p_nrDisplayedChannels);
        /// <summary>
        /// Getter paired with DispId 14. It returns the displayed channel count as a uint.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern uint COMgetNumberDisplayedChannels();
        /// <summary>
        /// Applies one scaling and one offset, both as BSTR strings, with no channel list. Compare
        /// it with COMsetAmplitudeScaling (DispId 17), which targets channels one by one and passes
        /// scaling and offset as byte arrays.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(16)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetGeneralAmplitudeScaling([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_newAmplitudeScaling, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_newAmplitudeOffset);
        /// <summary>
        /// Per-channel form of amplitude scaling, using parallel arrays: an explicit count, the
        /// channel numbers, then scaling and offset bytes. All three arrays are marshalled in only.
        /// How values are packed into the scaling and offset bytes is not defined by this
        /// declaration, so callers must match the layout the server expects.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetAmplitudeScaling([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_vScaling, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_offset);
        /// <summary>
        /// Reads scaling for the channels listed in p_channelNumber, with the count passed
        /// separately, as in DispId 17. The result is a new byte array and uses the same packing as
        /// the p_vScaling argument of COMsetAmplitudeScaling.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(18)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern byte[] COMgetAmplitudeVScaling([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber);
        /// <summary>
        /// Counterpart of DispId 18 for offsets: same count-plus-channel-list arguments, and a
        /// fresh byte array whose layout matches the p_offset argument of COMsetAmplitudeScaling.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(19)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern byte[] COMgetAmplitudeOffset([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber);
        /// <summary>
        /// Unlike most per-channel setters here, this one takes a single uint index and a whole
        /// string[] of labels, so one call can carry several labels for the one channel. The labels
        /// are marshalled in only.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(20)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetChannelName([global::System.Runtime.InteropServices.InAttribute()] uint p_channelIndex, [global::System.Runtime.InteropServices.InAttribute()] string[] p_labels);
        /// <summary>
        /// The only method with a ref array. Because of In and Out, p_entriesPerChannel travels to
        /// the server and back, and the caller's variable may be replaced by the array the server
        /// returns. Together with the returned string[], that array tells how many names belong to
        /// each requested channel, matching the several-labels form of COMsetChannelName.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(21)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern string[] COMgetChannelName([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref byte[] p_entriesPerChannel);
        /// <summary>
        /// Per-channel types use the usual parallel-array pattern of a count, channel numbers and
        /// one type byte array. Everything is in only, so the caller's arrays are left as they
        /// were.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(22)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetChannelType([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelType);
        /// <summary>
        /// Reads the types for the listed channels and returns them as a new byte array, in the
        /// same form COMsetChannelType takes.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(23)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern byte[] COMgetChannelType([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber);
        /// <summary>
        /// Data colours are passed as strings, one entry per listed channel, next to the count and
        /// the channel-number bytes. Marker and state colours, by contrast, use uint OLE_COLOR
        /// values.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(24)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetDataColor([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber, [global::System.Runtime.InteropServices.InAttribute()] string[] p_dataColor);
        /// <summary>
        /// Returns the data colours for the listed channels as strings, in the same form DispId 24
        /// accepts, so a read result can be written back without change.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(25)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern string[] COMgetDataColor([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumber);
        /// <summary>
        /// Paper colour is addressed by axis, not by channel: p_nrAxes and p_axisNumber take the
        /// place of the channel count and list. Colours are still strings, marshalled in only.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(26)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetPaperColor([global::System.Runtime.InteropServices.InAttribute()] uint p_nrAxes, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_axisNumber, [global::System.Runtime.InteropServices.InAttribute()] string[] p_paperColor);
        /// <summary>
        /// Reads paper colours for the listed axes and returns strings matching the input form of
        /// COMsetPaperColor.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(27)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern string[] COMgetPaperColor([global::System.Runtime.InteropServices.InAttribute()] uint p_nrAxes, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_axisNumber);
        /// <summary>
        /// Grid colour uses the same axis-indexed shape as paper colour, with an axis count,
        /// axis-number bytes and colour strings.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(28)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetGridColor([global::System.Runtime.InteropServices.InAttribute()] uint p_nrAxes, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_axisNumber, [global::System.Runtime.InteropServices.InAttribute()] string[] p_gridColor);
        /// <summary>
        /// Getter paired with DispId 28. It returns one colour string per requested axis, in the
        /// form COMsetGridColor accepts.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(29)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern string[] COMgetGridColor([global::System.Runtime.InteropServices.InAttribute()] uint p_nrAxes, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_axisNumber);
        /// <summary>
        /// Minimum channel height is a uint. Zero is a valid input at this boundary, and any limit
        /// is up to the server.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(30)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetMinChannelHeight([global::System.Runtime.InteropServices.InAttribute()] uint p_minChannelHeight);
        /// <summary>
        /// Reads the minimum channel height back as a uint, the type its setter takes.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(31)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern uint COMgetMinChannelHeight();
        /// <summary>
        /// Takes no arguments and returns nothing. The call runs on the COM object, so anything it
        /// shows is handled entirely by the server.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(32)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMshowDataViewerDialog();
        /// <summary>
        /// Same shape as DispId 32, with no arguments and no result. Any user choices made here
        /// reach the caller only through the server's state or events, never as a return value.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(33)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMshowChannelDialog();
        /// <summary>
        /// Zoom factors use the per-channel parallel-array pattern. The count comes first, and the
        /// channel numbers and zoom factors both arrive as byte arrays whose encoding the server
        /// defines.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(34)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetZoomFactors([global::System.Runtime.InteropServices.InAttribute()] uint p_nrChannels, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_channelNumbers, [global::System.Runtime.InteropServices.InAttribute()] byte[] p_zoomFactors);
        /// <summary>
        /// COMautoscaleGlobal, COMautoscaleIndividual and COMautoOffset (DispIds 35 to 37) take no
        /// arguments. Any new scaling they produce can be read back with COMgetAmplitudeVScaling
        /// and COMgetAmplitudeOffset.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(35)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMautoscaleGlobal();
        /// <summary>
        /// Parameterless like DispId 35, but dispatched under its own id, so the server can handle
        /// it differently. The result, if any, shows up only in the server's scaling state.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMautoscaleIndividual();
        /// <summary>
        /// Parameterless offset adjustment. Use COMgetAmplitudeOffset afterwards to see the offsets
        /// in force.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMautoOffset();
        /// <summary>
        /// Continuous autoscale is a bool flag with no matching getter among these methods, so
        /// callers that need its current value must track it themselves.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(38)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetContinuousAutoscale([global::System.Runtime.InteropServices.InAttribute()] bool p_continuousAutoscale);
        /// <summary>
        /// Turns marker drawing on or off. COMgetDrawMarkers (DispId 40) reads the flag back.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(39)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetDrawMarkers([global::System.Runtime.InteropServices.InAttribute()] bool p_drawMarkers);
        /// <summary>
        /// Getter paired with DispId 39. It returns the marker-drawing flag as a bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(40)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern bool COMgetDrawMarkers();
        /// <summary>
        /// The marker colour is a uint typed in the type library as stdole.OLE_COLOR, while the
        /// name, description and both toggle strings go as BSTRs. p_type is a signed int, and the
        /// values it accepts are set by the server.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(41)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMaddMarkerDefinition([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_name, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_description, [global::System.Runtime.InteropServices.InAttribute()] int p_type, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint p_color, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_toggleOnString, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_toggleOffString);
        /// <summary>
        /// Removes a marker definition by uint index. The indexes refer to definitions added
        /// through COMaddMarkerDefinition. What happens to an index outside that list is decided by
        /// the server.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(42)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMremoveMarkerDefinition([global::System.Runtime.InteropServices.InAttribute()] uint p_index);
        /// <summary>
        /// Takes no arguments and works on all markers at once, compared with removing a single
        /// definition by index through DispId 42.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(43)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMclearAllMarkers();
        /// <summary>
        /// Parameterless reset for toggle markers. COMsetActiveToggleMarker (DispId 45) then
        /// chooses one by index.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(44)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMresetAllActiveToggleMarkers();
        /// <summary>
        /// Chooses a toggle marker by uint index, in the same index space used by
        /// COMremoveMarkerDefinition.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(45)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetActiveToggleMarker([global::System.Runtime.InteropServices.InAttribute()] uint p_index);
        /// <summary>
        /// The movable cursor position is a double. Compare the forward methods at DispIds 62 and
        /// 63, which also carry a double for the cursor time.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(46)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetMovableCursorPosition([global::System.Runtime.InteropServices.InAttribute()] double p_movableCursorPosition);
        /// <summary>
        /// Returns the movable cursor position as a double, the same type its setter takes.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(47)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern double COMgetMovableCursorPosition();
        /// <summary>
        /// Read-only from this side: there is no matching setter among these methods.
        /// forwardSignalAbsoluteTimeChangeRequest (DispId 64) takes a bool of the same kind.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(48)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern bool COMgetShowAbsoluteTime();
        /// <summary>
        /// A channel state definition is just a BSTR message and a uint colour typed as OLE_COLOR,
        /// the same colour convention as marker definitions.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(49)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMaddChannelStateDefinition([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string p_message, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint p_color);
        /// <summary>
        /// Removes a channel state definition by uint index, counted against the definitions added
        /// through DispId 49.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(50)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMremoveChannelStateDefinition([global::System.Runtime.InteropServices.InAttribute()] uint p_index);
        /// <summary>
        /// Parameterless counterpart to DispId 50. It acts on all channel states at once.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(51)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMclearAllChannelStates();
        /// <summary>
        /// Two independent bool flags in one call, so both must be supplied even when only one is
        /// to change.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(52)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetChannelStateDisplayMode([global::System.Runtime.InteropServices.InAttribute()] bool p_compact, [global::System.Runtime.InteropServices.InAttribute()] bool p_showMessage);
        /// <summary>
        /// The number of vertical grid lines is a uint. forwardNumberOfVerticalGridLinesChange
        /// (DispId 65) takes a value of the same type.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(53)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetNumberOfVerticalGridLines([global::System.Runtime.InteropServices.InAttribute()] uint p_nrVerticalGridLines);
        /// <summary>
        /// Getter paired with DispId 53. It returns the vertical grid line count as a uint.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(54)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern uint COMgetNumberOfVerticalGridLines();
        /// <summary>
        /// Switches vertical grid line display with a bool, independently of the line count set
        /// through DispId 53.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(55)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetVerticalGridLineDisplay([global::System.Runtime.InteropServices.InAttribute()] bool p_verticalGridLineDisplay);
        /// <summary>
        /// Reads the vertical grid line display flag back as a bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(56)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern bool COMgetVerticalGridLineDisplay();
        /// <summary>
        /// Sets signal cropping with a bool. COMgetCropSignals (DispId 58) reads the flag back.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(57)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetCropSignals([global::System.Runtime.InteropServices.InAttribute()] bool p_cropSignals);
        /// <summary>
        /// Getter paired with DispId 57. It returns the crop flag as a bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(58)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern bool COMgetCropSignals();
        /// <summary>
        /// The montage is marshalled as a COM interface pointer because of UnmanagedType.Interface,
        /// so the server gets a reference to the gMONcreatorMontageImpl object rather than a copy
        /// of its data.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(59)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMsetMontage([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] gMONcreatorMontageImpl p_montage);
        /// <summary>
        /// Takes no arguments and returns nothing. It is the only method here that mentions reading
        /// data, and its effect lives entirely in the server.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(60)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void COMforceDataReadFromBeginning();
        /// <summary>
        /// DispIds 61 to 73 are the forward methods. Each returns void, and any parameters are
        /// named p0 and marshalled in only. This first one carries no data.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(61)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardChannelSelectionChange();
        /// <summary>
        /// Carries a single double. DispId 63 has the same signature under its own id, so the
        /// server can tell the two apart by dispatch number alone.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(62)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardMovableCursorTimeChange([global::System.Runtime.InteropServices.InAttribute()] double p0);
        /// <summary>
        /// Same double-argument signature as DispId 62 but a separate dispatch id. A client calling
        /// by id must pick 62 or 63 on purpose.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(63)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardMovableCursorTimeChanging([global::System.Runtime.InteropServices.InAttribute()] double p0);
        /// <summary>
        /// Carries one bool. It pairs by type with COMgetShowAbsoluteTime (DispId 48).
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(64)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardSignalAbsoluteTimeChangeRequest([global::System.Runtime.InteropServices.InAttribute()] bool p0);
        /// <summary>
        /// Carries a uint, the same type used by COMsetNumberOfVerticalGridLines and
        /// COMgetNumberOfVerticalGridLines.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(65)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardNumberOfVerticalGridLinesChange([global::System.Runtime.InteropServices.InAttribute()] uint p0);
        /// <summary>
        /// Carries a bool, the same type as the vertical grid line display setter at DispId 55.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(66)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardVerticalGridLinesEnable([global::System.Runtime.InteropServices.InAttribute()] bool p0);
        /// <summary>
        /// DispIds 67 to 73 take no arguments at all. Each gets its own dispatch id, so the server
        /// tells them apart only by which one is called.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(67)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardChannelScalingChanged();
        /// <summary>
        /// Parameterless forward method for channel type. The types themselves are set and read
        /// through DispIds 22 and 23.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(68)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardChannelTypeChanged();
        /// <summary>
        /// Parameterless forward method for channel names. The names are set and read through
        /// DispIds 20 and 21.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(69)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardChannelNameChanged();
        /// <summary>
        /// Parameterless forward method for data colour. The colours are set and read through
        /// DispIds 24 and 25.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(70)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardDataColorChanged();
        /// <summary>
        /// Parameterless forward method for paper colour. The colours are set and read per axis
        /// through DispIds 26 and 27.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(71)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardPaperColorChanged();
        /// <summary>
        /// Parameterless forward method for grid colour. The colours are set and read per axis
        /// through DispIds 28 and 29.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(72)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardGridColorChanged();
        /// <summary>
        /// Last dispatch id in the class. It takes no arguments, and no other method here names a
        /// threshold, so any threshold state it concerns lives only inside the COM object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(73)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [global::System.Runtime.InteropServices.PreserveSigAttribute()]
        public virtual extern void forwardThresholdChanged();
    }
}

#pragma warning restore 1591
