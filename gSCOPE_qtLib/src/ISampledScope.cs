/*
 * Declares a late-bound COM dispatch interface through which managed code drives an external
 * sampled-signal scope component. It covers channel selection, time and amplitude scaling, colors,
 * markers, channel states, grid lines, cropping and montage, plus a group of forward-prefixed
 * calls filed under events. Members carry DispIds 1 to 73, and calls reach the component through
 * IDispatch by those numbers rather than by vtable position. Channel and axis lists cross the
 * boundary as byte arrays, often paired with an explicit count argument.
 */
using System;
using System.Runtime.InteropServices;

namespace gSCOPE_qtLib
{
    /// <summary>
    /// ComImport with InterfaceIsIDispatch means the runtime does not bind to a vtable. Each call
    /// becomes an IDispatch::Invoke with the member's DispId, so the DispIds and the Guid must
    /// match the component's type library, while member order in this declaration has no effect.
    /// Changing a DispId sends a call to a different member or makes it fail at run time.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("131A3E65-2F12-11E2-81C1-0800200C9A66")]
    public interface ISampledScope
    {
        [DispId(1)]
        void layout();

        [DispId(2)]
        int COMgetNrSelectedChannels();
        /// <summary>
        /// Selections are marshaled as safe arrays of bytes. The boolean flag is passed through
        /// unchanged, and how it filters channels is left to the component.
        /// </summary>
        [DispId(3)]
        byte[] COMgetSelectedChannels(bool p_ignoreInvisibleChannels);
        [DispId(4)]
        void COMsetSelectedChannels(byte[] p_selection, bool p_ignoreInvisibleChannels);

        [DispId(5)]
        byte[] COMgetActiveChannels(bool p_ignoreInvisibleChannels);
        [DispId(6)]
        void COMsetActiveChannels(byte[] p_selection, bool p_ignoreInvisibleChannels);

        /// <summary>
        /// The time scale travels as a BSTR in both directions. The setter returns a string whose
        /// content the component decides, so callers should not assume it echoes the argument.
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string COMsetTimeScaling([MarshalAs(UnmanagedType.BStr)] string p_newTimeScale);
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string COMgetTimeScaling();

        [DispId(9)]
        double COMvalidateDisplayedTime(double p_displayedTimeSeconds);

        /// <summary>
        /// The validation call above and this setter both take seconds and return a double, so a
        /// caller can read back the value the component produced rather than relying on its own
        /// argument.
        /// </summary>
        [DispId(10)]
        double COMsetDisplayedTime(double p_displayedTimeSeconds);
        [DispId(11)]
        double COMgetDisplayedTime();

        [DispId(12)]
        void COMsetFirstDisplayedChannel(uint p_firstDisplayedChannel);
        [DispId(13)]
        uint COMgetFirstDisplayedChannel();

        [DispId(14)]
        uint COMsetNumberDisplayedChannels(uint p_nrDisplayedChannels);
        [DispId(15)]
        uint COMgetNumberDisplayedChannels();

        [DispId(16)]
        void COMsetGeneralAmplitudeScaling([MarshalAs(UnmanagedType.BStr)] string p_newAmplitudeScaling, [MarshalAs(UnmanagedType.BStr)]string p_newAmplitudeOffset);
        /// <summary>
        /// The per-channel calls pass a count and a byte array of channel numbers. Scaling and
        /// offset values also travel as byte arrays, so their layout must match what the component
        /// expects for that count.
        /// </summary>
        [DispId(17)]
        void COMsetAmplitudeScaling(uint p_nrChannels, byte[] p_channelNumber, byte[] p_vScaling, byte[] p_offset);
        [DispId(18)]
        byte[] COMgetAmplitudeVScaling(uint p_nrChannels, byte[] p_channelNumber);
        [DispId(19)]
        byte[] COMgetAmplitudeOffset(uint p_nrChannels, byte[] p_channelNumber);

        [DispId(20)]
        void COMsetChannelName(uint p_channelIndex, string[] p_labels);
        /// <summary>
        /// p_entriesPerChannel is passed [In, Out] by reference, so the component may write into it
        /// or replace it. Read it after the call rather than relying on the array that was passed
        /// in.
        /// </summary>
        [DispId(21)]
        string[] COMgetChannelName(uint p_nrChannels, byte[] p_channelNumber, [In, Out]ref byte[] p_entriesPerChannel);
        [DispId(22)]
        void COMsetChannelType(uint p_nrChannels, byte[] p_channelNumber, byte[] p_channelType);
        [DispId(23)]
        byte[] COMgetChannelType(uint p_nrChannels, byte[] p_channelNumber);

        [DispId(24)]
        void COMsetDataColor(uint p_nrChannels, byte[] p_channelNumber, string[] p_dataColor);
        [DispId(25)]
        string[] COMgetDataColor(uint p_nrChannels, byte[] p_channelNumber);

        [DispId(26)]
        void COMsetPaperColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_paperColor);
        [DispId(27)]
        string[] COMgetPaperColor(uint p_nrAxes, byte[] p_axisNumber);

        [DispId(28)]
        void COMsetGridColor(uint p_nrAxes, byte[] p_axisNumber, string[] p_gridColor);
        [DispId(29)]
        string[] COMgetGridColor(uint p_nrAxes, byte[] p_axisNumber);

        [DispId(30)]
        void COMsetMinChannelHeight(uint p_minChannelHeight);
        [DispId(31)]
        uint COMgetMinChannelHeight();

        [DispId(32)]
        void COMshowDataViewerDialog();

        [DispId(33)]
        void COMshowChannelDialog();

        [DispId(34)]
        void COMsetZoomFactors(uint p_nrChannels, byte[] p_channelNumbers, byte[] p_zoomFactors);

        [DispId(35)]
        void COMautoscaleGlobal();

        [DispId(36)]
        void COMautoscaleIndividual();

        [DispId(37)]
        void COMautoOffset();

        [DispId(38)]
        void COMsetContinuousAutoscale(bool p_continuousAutoscale);

        [DispId(39)]
        void COMsetDrawMarkers(bool p_drawMarkers);

        [DispId(40)]
        bool COMgetDrawMarkers();

        /// <summary>
        /// Colors here and in COMaddChannelStateDefinition are uint values aliased to
        /// stdole.OLE_COLOR, so they follow the OLE color encoding rather than a .NET Color. The
        /// type argument is a plain int whose meaning the component defines.
        /// </summary>
        [DispId(41)]
        void COMaddMarkerDefinition([MarshalAs(UnmanagedType.BStr)]string p_name, [MarshalAs(UnmanagedType.BStr)]string p_description, int p_type, [ComAliasName("stdole.OLE_COLOR")]uint p_color, [MarshalAs(UnmanagedType.BStr)]string p_toggleOnString, [MarshalAs(UnmanagedType.BStr)]string p_toggleOffString);

        [DispId(42)]
        void COMremoveMarkerDefinition(uint p_index);

        [DispId(43)]
        void COMclearAllMarkers();

        [DispId(44)]
        void COMresetAllActiveToggleMarkers();

        [DispId(45)]
        void COMsetActiveToggleMarker(uint p_index);

        [DispId(46)]
        void COMsetMovableCursorPosition(double p_movableCursorPosition);

        [DispId(47)]
        double COMgetMovableCursorPosition();

        [DispId(48)]
        bool COMgetShowAbsoluteTime();

        [DispId(49)]
        void COMaddChannelStateDefinition([MarshalAs(UnmanagedType.BStr)]string p_message, [ComAliasName("stdole.OLE_COLOR")]uint p_color);
        [DispId(50)]
        void COMremoveChannelStateDefinition(uint p_index);
        [DispId(51)]
        void COMclearAllChannelStates();
        [DispId(52)]
        void COMsetChannelStateDisplayMode(bool p_compact, bool p_showMessage);

        [DispId(53)]
        void COMsetNumberOfVerticalGridLines(uint p_nrVerticalGridLines);
        [DispId(54)]
        uint COMgetNumberOfVerticalGridLines();

        [DispId(55)]
        void COMsetVerticalGridLineDisplay(bool p_verticalGridLineDisplay);
        [DispId(56)]
        bool COMgetVerticalGridLineDisplay();

        [DispId(57)]
        void COMsetCropSignals(bool p_cropSignals);
        [DispId(58)]
        bool COMgetCropSignals();

        /// <summary>
        /// The montage object is passed as a COM interface pointer, so the component works against
        /// that object through COM rather than receiving a marshaled copy of its fields.
        /// </summary>
        [DispId(59)]
        void COMsetMontage([MarshalAs(UnmanagedType.Interface)] gMONcreatorMontageImpl p_montage);

        [DispId(60)]
        void COMforceDataReadFromBeginning();

        #region events

        /// <summary>
        /// The event members are ordinary methods of this same dispatch interface, with DispIds 61
        /// to 73, so they are invoked like any other call here. Parameters named p0 carry a single
        /// value whose meaning the component defines.
        /// </summary>
        [DispId(61)]
        void forwardChannelSelectionChange();
        [DispId(62)]
        void forwardMovableCursorTimeChange(double p0);
        [DispId(63)]
        void forwardMovableCursorTimeChanging(double p0);
        [DispId(64)]
        void forwardSignalAbsoluteTimeChangeRequest(bool p0);
        [DispId(65)]
        void forwardNumberOfVerticalGridLinesChange(uint p0);
        [DispId(66)]
        void forwardVerticalGridLinesEnable(bool p0);
        [DispId(67)]
        void forwardChannelScalingChanged();
        [DispId(68)]
        void forwardChannelTypeChanged();
        [DispId(69)]
        void forwardChannelNameChanged();
        [DispId(70)]
        void forwardDataColorChanged();
        [DispId(71)]
        void forwardPaperColorChanged();
        [DispId(72)]
        void forwardGridColorChanged();
        [DispId(73)]
        void forwardThresholdChanged();
        #endregion events
    }
}
