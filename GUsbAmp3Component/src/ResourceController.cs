using System.Resources;

namespace GUsbAmp3Component
{
    /// <summary>
    /// The component's messages (messages.resx).
    /// </summary>
    internal static class ResourceController
    {
        private static readonly ResourceManager s_ResourceManager = new ResourceManager("GUsbAmp3Component.messages", typeof(ResourceController).Assembly);

        public static string GetResource(string key)
        {
            // ResourceManager returns null for a key that isn't in messages.resx. The current UI
            // culture picks the translation.
            return s_ResourceManager.GetString(key);
        }
    }
}
