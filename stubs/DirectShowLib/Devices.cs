// Stand-in for DirectShow's device enumeration and filters (DirectShowLib; a camera is a device
// that cannot be had here): one stand-in camera with its microphone, and an ASF writer that writes
// a small companion file: the recorded length (100 ns units), the profile and the streams.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
	public class DsDevice
	{
		private DsDevice(string name)
		{
			Name = name;
			Mon = new Moniker(name);
		}

		public string Name { get; private set; }

		public Moniker Mon { get; private set; }

		/// <summary>
		/// The one stand-in camera: its picture is the video input, its microphone the audio input.
		/// </summary>
		public static DsDevice[] GetDevicesOfCat(FilterCategory category)
		{
			return new[] { new DsDevice(category == FilterCategory.VideoInputDevice ? "Stand-in Camera" : "Stand-in Camera Microphone") };
		}
	}

	/// <summary>
	/// Names a device; binding it creates the device's source filter.
	/// </summary>
	public class Moniker
	{
		private readonly string m_Name;

		internal Moniker(string name)
		{
			m_Name = name;
		}

		public int BindToObject(object bindContext, object monikerToLeft, ref Guid interfaceId, out object result)
		{
			result = new Filter(m_Name);
			return 0;
		}
	}

	/// <summary>
	/// A filter of a graph. Pins are not modelled: a filter has none to enumerate.
	/// </summary>
	internal class Filter : IBaseFilter
	{
		internal Filter(string name)
		{
			Name = name;
		}

		internal string Name { get; private set; }

		internal FilterGraph Graph { get; set; }

		public int QueryFilterInfo(out FilterInfo info)
		{
			info = new FilterInfo { achName = Name, pGraph = Graph };
			return 0;
		}

		public int EnumPins(out IEnumPins enumerator)
		{
			enumerator = new PinEnumerator();
			return 0;
		}

		internal virtual void Run() { }

		internal virtual void Pause() { }
	}

	/// <summary>
	/// Records while its graph runs; from the first run on, each run, pause and stop writes the
	/// file with the length recorded so far.
	/// </summary>
	internal class AsfWriter : Filter, IFileSinkFilter, IConfigAsfWriter
	{
		private readonly string m_FileName;
		private readonly Stopwatch m_Recorded = new Stopwatch();
		private Guid m_Profile;
		private bool m_Started;

		internal AsfWriter(string fileName) : base("ASF Writer")
		{
			m_FileName = fileName;
		}

		internal List<string> Streams { get; } = new List<string>();

		public int ConfigureFilterUsingProfileGuid(Guid profile)
		{
			m_Profile = profile;
			return 0;
		}

		internal override void Run()
		{
			m_Started = true;
			m_Recorded.Start();
			Write();
		}

		internal override void Pause()
		{
			m_Recorded.Stop();
			if (m_Started)
				Write();
		}

		private void Write()
		{
			var lines = new List<string> { m_Recorded.Elapsed.Ticks.ToString(CultureInfo.InvariantCulture), m_Profile.ToString() };
			lines.AddRange(Streams);
			File.WriteAllLines(m_FileName, lines);
		}

		/// <summary>
		/// The recorded length, in 100 ns units, of a file a writer wrote.
		/// </summary>
		internal static long ReadLength(string fileName)
		{
			return long.Parse(File.ReadLines(fileName).First(), CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Hands on the items one after the other; answers S_FALSE (1) when fewer than asked are left.
	/// </summary>
	internal class Enumerator<T>
	{
		private readonly T[] m_Items;
		private int m_Next;

		internal Enumerator(T[] items)
		{
			m_Items = items;
		}

		public int Next(int count, T[] items, IntPtr fetched)
		{
			int n = 0;
			while (n < count && m_Next < m_Items.Length)
				items[n++] = m_Items[m_Next++];
			if (fetched != IntPtr.Zero)
				Marshal.WriteInt32(fetched, n);
			return n == count ? 0 : 1;
		}
	}

	internal class FilterEnumerator : Enumerator<IBaseFilter>, IEnumFilters
	{
		internal FilterEnumerator(IBaseFilter[] filters) : base(filters) { }
	}

	internal class PinEnumerator : Enumerator<IPin>, IEnumPins
	{
		internal PinEnumerator() : base(new IPin[0]) { }
	}
}
