using System;
using System.Collections.Generic;
using FendaRel;

namespace GUsbAmp3Component
{
    /// <summary>
    /// All serializable properties are named exactly as they are named in the GUSBAmp API.
    /// This is made to avoid confusions and prevent errors.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlType(Namespace = "GUsbAmp3Component")]
    public abstract class GUsbAmpXDeviceConfiguration : ConfigurationDataBase
    {
        #region Declarations

        /// <summary>
        /// The sampling rate such as [Hz]. The maximum sampling frequency depends on the number of acquired channels (GUSBAmp.NumberOfScans).
        /// </summary>
        public abstract uint SampleRate { get; set; }

        /// <summary>
        /// Set this property to true in order to insert a wait call right before the (blocking) read call.
        /// this is neccessary in multi device mode.
        /// </summary>
        public abstract bool IsSlave {get; set;}
        #endregion Declarations

        #region Properties
        /// <summary>
        /// Gets the maximum number of channels. Specified in subclasses.
        /// </summary>
        public abstract int MaxNumberOfChannels { get; }

        /// <summary>
        /// The channels to be sampled.
        /// </summary>
        public abstract List<ushort> AcquireChannels { get; set; }

        /// <summary>
        /// The active bandpass filter settings. Always all 
        /// filters (GUSBAmp.DeviceCapabilities.NumberOfFilter) have to be set.
        /// If a filter is not wanted Namespace.EnableFilter
        /// has to be set to false.
        /// </summary>
        public abstract Filter[] BandpassSettings { get; set; }

        /// <summary>
        /// The active notch filter settings. Always all 
        /// filters (GUSBAmp.DeviceCapabilities.NumberOfFilter) have to be set
        /// If a filter is not wanted GUSBAmp.Filter.EnableFilter
        /// has to be set to false. One notch filter slot is used to specify the common sensitivities for each electrode
        /// </summary>
        public abstract Filter[] NotchSettings { get; set; }

        /// <summary>
        /// The digital IO settings (trigger).
        /// </summary>
        public abstract List<AsynchronSignalDescription> DigitalIOSettings { get; set; }

        /// <summary>
        /// Holds the combined trigger line separately from the per-line entries in
        /// DigitalIOSettings.
        /// </summary>
        public abstract AsynchronSignalDescription CombinedTriggerSettings { get; set; }

        #endregion Properties

        #region Constructors

        protected GUsbAmpXDeviceConfiguration()
            : base()
        {
        }

        #endregion Constructors
        #region Public subclasses

        /// <summary>
        /// The filter struct.
        /// One filter can be either a bandpass or a notch.
        /// In the latter case LowerCutoffFrequency is the center frequency and UpperCutoffFrequency the width. 
        /// Therefore a sensitivity filter has to be of type chebychev.
        /// </summary>
        public struct Filter
        {
            public Single LowerCutoffFrequency;             // in [Hz]
            public Single UpperCutoffFrequency;             // in [Hz]
            public Single SampleRate;                       // in [Hz]
            public FilterTypes Type;                        // the actual filter type
            /// <summary>
            /// Order 2 corresponds to 12 dB, so each order step adds 6 dB.
            /// </summary>
            public Single Order;                            // the filter order (2 = 12dB, 4 = 24dB, 6..= 36dB ff.
            /// <summary>
            /// Counted from 1, so 1 means the first filter.
            /// </summary>
            public int FilterIndex;                         // the index of the filter to use (needed for the corrsponding digital io lines) count starts at 1 == first filter
        }

        // the available filter types
        public enum FilterTypes : byte
        {
            /// <summary>
            /// Zero value, so a default-initialized Filter has no type set; the converter maps the
            /// old "NA" value to this name.
            /// </summary>
            NotSet = 0,
            Butterworth,
            Chebychev,
        }

        #endregion Public subclasses

        #region Public methods

        /// <summary>
        /// Specifies the concrete amplifier default settings.
        /// </summary>
        /// <returns>The concrete amplifier default settings.</returns>
        abstract public GUsbAmpXDeviceConfiguration GetDefaultConfiguration();
        #endregion Public methods
    }
}
