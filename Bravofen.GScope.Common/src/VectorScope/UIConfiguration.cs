using System.ComponentModel;

namespace Bravofen.GScope.Common.VectorScope
{
    /// <summary>
    ///     Specifies the use-cases of the vectorscope's user interface.
    /// </summary>
    public enum UIConfiguration
    {
        /// <summary>
        ///     The vectorscope is used in context of a Simulink session.
        /// </summary>
        Simulink = 0,

        /// <summary>
        ///     The vectorscope is used in context of a Simulink evoked potential session.
        /// </summary>
        [Description("Simulink EP")]
        SimulinkEP = 1,

        /// <summary>
        ///     The vectorscope is used in context of a g.Recorder evoked potential session.
        /// </summary>
        [Description("g.Recorder EP")]
        RecorderEP = 2
    }
}
