/*
 * Holds a cached streaming state together with a flag saying whether that cached value has been
 * filled in. The flag starts false.
 */
namespace GMobiLabPlus
{
    class DeviceInfoCache
    {
        private bool streaming;
        private bool streamingValid;

        public bool Streaming { get { return streaming; } set { streaming = value; } }
        public bool StreamingValid { get { return streamingValid; } set { streamingValid = value; } }
        public DeviceInfoCache()
        {
            streamingValid = false;
        }
    }
}
