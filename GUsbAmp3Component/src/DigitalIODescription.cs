using FendaRel;

namespace GUsbAmp3Component
{
    /// <summary>
    /// One digital input or output of a device: its direction, whether it is to be set and its
    /// value. A value type, so the elements of a new array can be written at once.
    /// </summary>
    public struct DigitalIODescription
    {
        public DigitalIODescription(DigitalIODirection direction, bool set, bool value)
        {
            Direction = direction;
            Set = set;
            Value = value;
        }

        public DigitalIODirection Direction { get; set; }

        /// <summary>
        /// Only outputs with Set true are written to the device.
        /// </summary>
        public bool Set { get; set; }

        public bool Value { get; set; }
    }
}
