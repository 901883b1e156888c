using System.ComponentModel;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Represents a type of signal channel.
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        ///     An electroencephalogram (EEG) measurement.
        /// </summary>
        EEG = 0,

        /// <summary>
        ///     An electrocardiogram (ECG) measurement.
        /// </summary>
        ECG = 1,

        /// <summary>
        ///     An electrooculogram (EOG) measurement.
        /// </summary>
        EOG = 2,

        /// <summary>
        ///     An electromyogram (EMG) measurement.
        /// </summary>
        EMG = 3,

        /// <summary>
        ///     An electrocorticogram (ECoG) measurement.
        /// </summary>
        ECoG = 4,

        /// <summary>
        ///     A temperature measurement.
        /// </summary>
        Temperature = 5,

        /// <summary>
        ///     An acceleration measurement.
        /// </summary>
        Acceleration = 6,

        /// <summary>
        ///     A saturation measurement.
        /// </summary>
        Saturation = 7,

        /// <summary>
        ///     A galvanic skin response (GSR/EDA) measurement.
        /// </summary>
        [Description("GSR/EDA")]
        GSR_EDA = 8,

        /// <summary>
        ///      A respiration measurement.
        /// </summary>
        [Description("Resp.")]
        Respiration = 9,

        /// <summary>
        ///      A trigger channel.
        /// </summary>
        [Description("TRIG")]
        Trigger = 10,

        /// <summary>
        ///     A channel with other content.
        /// </summary>
        [Description("OTHER")]
        Other = 11,

        /// <summary>
        ///     No content.
        /// </summary>
        [Description("")]
        None = 12,
    }
}
