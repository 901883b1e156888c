using System;

namespace RawDataScope
{
    /// <summary>
    /// Encapsulates the display's channel labels.
    /// </summary>
    internal struct ChannelLabel
	{
        #region Properties

        /// <summary>
        /// Gets/Sets the channel name.
        /// </summary>
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets/Sets the device number.
        /// </summary>
        public int DeviceNumber { get; set; }
        
        /// <summary>
        /// Gets/Sets the physical channel number.
        /// </summary>
        public int PhysicalChannelNumber { get; set; }
        
        /// <summary>
        /// Gets/Sets the logical channel number.
        /// </summary>
        public int LogicalChannelNumber { get; set; }
        
        #endregion

        /// <summary>
        /// Gets the channel label corresponding to this instance.
        /// </summary>
        /// <returns>The channel label corresponding to this instance.</returns>
        public string[] GetLabel()
        {
            // The first entry has the form "device - physical", e.g. device 2 and channel 5 give
            // "2 - 5", which Parse splits back into three tokens.
            return new string[] {
                string.Format(@"{0} - {1}", DeviceNumber, PhysicalChannelNumber),
                string.Format(@"{0}", LogicalChannelNumber),
                string.Format(@"{0}", ChannelName)
            };
        }

        /// <summary>
        /// Parses a string representation of a channel label and tries to create an instance.
        /// </summary>
        /// <param name="s">String representation of a channel label.</param>
        /// <param name="result">Instance corresponding to the specified label.</param>
        /// <returns> True if parsing succeeded, otherwise false.</returns>
        public static bool TryParse(string[] s, out ChannelLabel result)
        {
            // Any failure inside Parse, whether a null, a wrong length or a bad number, is
            // reported as false instead of an exception.
            try
            {
                result = Parse(s);
                return true;
            }
            catch
            {
                // On failure the result is the default label, with zero numbers and a null name.
                result = new ChannelLabel();
                return false;
            }
        }

        /// <summary>
        /// Parses a string representation of a channel label and creates an instance.
        /// </summary>
        /// <param name="s">String representation of a channel label.</param>
        /// <returns>Instance corresponding to the specified label.</returns>
        public static ChannelLabel Parse(string[] s)
        {
            ChannelLabel result;
            result = new ChannelLabel();

            if (s == null)
            {
                throw new ArgumentNullException("s");
            }

            if (s.Length != 3)
            {
                throw new FormatException("Expected three entries in a channel label.");
            }

            // Splitting on whitespace turns "2 - 5" into "2", "-" and "5", so the dash is the
            // middle token and is never checked.
            string[] devicePhysicalChannel = s[0].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            // Exactly three tokens are required, so labels written without spaces around the dash,
            // such as "2-5", are rejected.
            if (devicePhysicalChannel.Length != 3)
            {
                throw new FormatException("Could not parse device number and physical channel number from specified channel label.");
            }

            // Numbers are parsed with the invariant culture, which keeps labels readable whatever
            // the current locale is.
            result.DeviceNumber = int.Parse(devicePhysicalChannel[0], System.Globalization.CultureInfo.InvariantCulture);
            result.PhysicalChannelNumber = int.Parse(devicePhysicalChannel[2], System.Globalization.CultureInfo.InvariantCulture);
            result.LogicalChannelNumber = int.Parse(s[1], System.Globalization.CultureInfo.InvariantCulture);
            // The name is taken as written, with no trimming or checks, and may be empty.
            result.ChannelName = s[2];
            return result;
        }
    }
}
