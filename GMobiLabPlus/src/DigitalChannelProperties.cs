/*
 * Three serializable value types, each a set of bool flags for four digital channels. The first
 * holds output values and the second holds which lines are enabled, kept separately for four input
 * lines and four in/out lines. The third holds the direction setting for each in/out line. A new
 * or default instance has every flag false, and because they are structs, changing a copy does not
 * change the original.
 */
using System;

namespace GMobiLabPlus
{
    /// <summary>
    /// One flag per output channel, numbered 1 to 4 to match the other two structs.
    /// </summary>
    [Serializable]
    struct DigitalOutValues
    {
        private bool channel1;
        private bool channel2;
        private bool channel3;
        private bool channel4;

        public bool Channel1 { get { return channel1; } set { channel1 = value; } }
        public bool Channel2 { get { return channel2; } set { channel2 = value; } }
        public bool Channel3 { get { return channel3; } set { channel3 = value; } }
        public bool Channel4 { get { return channel4; } set { channel4 = value; } }
    }

    /// <summary>
    /// Input-only lines and in/out lines are enabled independently, giving eight flags in all.
    /// </summary>
    [Serializable]
    struct DigitalLinesEnabled
    {
        private bool in1;
        private bool in2;
        private bool in3;
        private bool in4;

        private bool inOut1;
        private bool inOut2;
        private bool inOut3;
        private bool inOut4;

        public bool In1 { get { return in1; } set { in1 = value; } }
        public bool In2 { get { return in2; } set { in2 = value; } }
        public bool In3 { get { return in3; } set { in3 = value; } }
        public bool In4 { get { return in4; } set { in4 = value; } }
        public bool InOut1 { get { return inOut1; } set { inOut1 = value; } }
        public bool InOut2 { get { return inOut2; } set { inOut2 = value; } }
        public bool InOut3 { get { return inOut3; } set { inOut3 = value; } }
        public bool InOut4 { get { return inOut4; } set { inOut4 = value; } }
    }

    /// <summary>
    /// Pairs with the InOut flags of DigitalLinesEnabled, one direction flag per in/out channel.
    /// </summary>
    [Serializable]
    struct DigitalInOutDirection
    {
        private bool channel1;
        private bool channel2;
        private bool channel3;
        private bool channel4;

        public bool Channel1 { get { return channel1; } set { channel1 = value; } }
        public bool Channel2 { get { return channel2; } set { channel2 = value; } }
        public bool Channel3 { get { return channel3; } set { channel3 = value; } }
        public bool Channel4 { get { return channel4; } set { channel4 = value; } }
    }
}
