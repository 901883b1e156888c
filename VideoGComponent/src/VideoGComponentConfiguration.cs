using System;
using FendaRel;

namespace VideoGComponent
{
    /// <summary>
    /// The camera, microphone (device names) and ASF profile the video is recorded with; unset,
    /// the first of each that is available.
    /// </summary>
    [Serializable]
    public class VideoGComponentConfiguration : ConfigurationDataBase
    {
        public string VideoDevice { get; set; }

        public string AudioDevice { get; set; }

        public Guid Profile { get; set; }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
