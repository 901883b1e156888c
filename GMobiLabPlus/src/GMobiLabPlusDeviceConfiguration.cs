/*
 * Serializable container for a device's configuration: a version number, a serial number and an
 * array of per-channel properties. It also holds an internal streaming flag and the space left on
 * the SD card. The array property hands out and stores the array reference itself, so callers
 * share one array instance.
 */
using System;
using FendaRel;

namespace GMobiLabPlus
{
    [Serializable]
    public class GMobiLabPlusDeviceConfiguration
    {
        private int version;
        private string serialNumber;
        private ChannelProperties[] channelProperties;

        private bool isStreaming;
        private int spaceLeft;

        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        public ChannelProperties[] ChannelProperties
        {
            get { return channelProperties; }
            set { channelProperties = value; }
        }

        internal bool IsStreaming
        {
            get { return isStreaming; }
            set { isStreaming = value; }
        }

        /// <summary>
        /// The property name differs from its backing field spaceLeft; both hold the same value.
        /// </summary>
        internal int SpaceLeftOnSDCard
        {
            get { return spaceLeft; }
            set { spaceLeft = value; }
        }
    }
}
