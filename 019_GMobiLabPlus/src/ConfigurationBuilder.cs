using FendaRel;
using System.Drawing;

namespace GMobiLabPlus{
    /// <summary>
    /// Static holder of eight digital I/O colours; the private constructor means no instance is
    /// ever made.
    /// </summary>
    class ConfigurationBuilder{
        /// <summary>
        /// Colour at each index goes with one digital line; Blue appears at both the fourth and the
        /// eighth entry.
        /// </summary>
        private static Color[] m_DigitalIOColors = 
                                                    { 
                                                        Color.Red,
                                                        Color.Yellow,
                                                        Color.Green,
                                                        Color.Blue,
                                                        Color.DarkMagenta,
                                                        Color.Cyan,
                                                        Color.DarkOrange,
                                                        Color.Blue
                                                    };

        private ConfigurationBuilder(){
        }
    }
}
