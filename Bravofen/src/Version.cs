using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Bravofen
{
    /// <summary>
    /// Major.minor version that XmlSerializer can write and read back; System.Version has no
    /// setters, so it would come back as 0.0. Its XML type name differs from FendaRel.Version's,
    /// so both can be written into one settings file.
    /// </summary>
    [Serializable]
    [XmlType("BravofenVersion")]
    public class Version
    {
        public int Major { get; set; }

        public int Minor { get; set; }

        public Version()
        {
        }

        public Version(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        /// <summary>
        /// Parses "major[.minor]", e.g. a device version "3" or "2.1"; further parts are ignored.
        /// </summary>
        public Version(string version)
        {
            string[] parts = version.Split('.');
            Major = int.Parse(parts[0], CultureInfo.InvariantCulture);
            if (parts.Length > 1)
            {
                Minor = int.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Major, Minor);
        }
    }
}
