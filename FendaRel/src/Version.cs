using System;

namespace FendaRel
{
	/// <summary>
	/// Version of a configuration file. Settable, so XmlSerializer can read it back
	/// (System.Version cannot be deserialized). A null version counts as older than any other.
	/// </summary>
	[Serializable]
	public class Version
	{
		public int Major { get; set; }
		public int Minor { get; set; }
		public int Build { get; set; }
		public int Revision { get; set; }

		public Version()
		{
		}

		public Version(int major, int minor) : this(major, minor, 0, 0)
		{
		}

		public Version(int major, int minor, int build, int revision)
		{
			Major = major;
			Minor = minor;
			Build = build;
			Revision = revision;
		}

		private static int Compare(Version a, Version b)
		{
			if (a == null || b == null)
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			int result = a.Major.CompareTo(b.Major);
			if (result == 0) result = a.Minor.CompareTo(b.Minor);
			if (result == 0) result = a.Build.CompareTo(b.Build);
			if (result == 0) result = a.Revision.CompareTo(b.Revision);
			return result;
		}

		public static bool operator <(Version a, Version b) { return Compare(a, b) < 0; }
		public static bool operator >(Version a, Version b) { return Compare(a, b) > 0; }

		public override string ToString()
		{
			return Major + "." + Minor + "." + Build + "." + Revision;
		}
	}
}
