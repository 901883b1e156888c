using System.ComponentModel;

namespace Bravofen.GScope.Common.SampledScope
{
    /// <summary>
    ///     Specifies the use-cases of sampledscope's <see cref="ConfigureDialog"/>.
    /// </summary>
    public enum UIConfiguration
    {
        /// <summary>
        ///     The sampledscope's <see cref="SampledScope.ConfigureDialog"/> is used in context of a Simulink session.
        /// </summary>
        Simulink = 0,

        /// <summary>
        ///     The sampledscope's <see cref="SampledScope.ConfigureDialog"/> is used in context of a Simulink session 
        ///     with support of threshold visualization.
        /// </summary>
        [Description("Simulink Threshold")]
        SimulinkThreshold = 1,

        /// <summary>
        ///     The sampledscope's <see cref="SampledScope.ConfigureDialog"/> is used in context of a mindBEAGLE session.
        /// </summary>
        [Description("mindBEAGLE")]
        MindBeagle = 2,

        /// <summary>
        ///     The sampledscope's <see cref="SampledScope.ConfigureDialog"/> is used in context of a simple session.
        /// </summary>
        Simple = 3,

        /// <summary>
        ///     The sampledscope's <see cref="SampledScope.ConfigureDialog"/> is used in context of a g.Recorder session.
        /// </summary>
        [Description("g.Recorder")]
        Recorder = 4
    }
}
