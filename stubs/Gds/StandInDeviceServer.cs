// Stand-in for the device server (GDS, a Windows service of this machine) and the g.Nautilus device
// attached to it (outside program and hardware that cannot be had here). It runs in this process
// and answers on the loopback address only. The device delivers, at the configured rate, a test
// signal computed from its configuration and scaling, and measures impedances.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using static Bravofen.Gds.Client.API.Wrapper.GNautilusGdsClientApiLibraryWrapper;

namespace Bravofen.Gds.Client.API.Wrapper
{
	internal static class StandInDeviceServer
	{
		/// <summary>
		/// The name the server runs under as a service.
		/// </summary>
		public const string ServiceName = "GDS";

		private static readonly List<StandInNautilus> s_Devices = new List<StandInNautilus> { new StandInNautilus("NA-0000.00.01") };
		private static readonly Dictionary<ulong, StandInSession> s_Sessions = new Dictionary<ulong, StandInSession>();
		private static ulong s_LastHandle;

		public static IEnumerable<GdsClientApiLibraryWrapper.DeviceInfo> AttachedDevices(IPEndPoint remoteEndpoint)
		{
			Reach(remoteEndpoint);
			return s_Devices.Select(device => device.Info);
		}

		public static ulong Connect(IPEndPoint remoteEndpoint, string[] deviceNames)
		{
			Reach(remoteEndpoint);
			var devices = deviceNames.Select(name => s_Devices.FirstOrDefault(device => device.Info.Name == name)
				?? throw new ArgumentException(string.Format("No device '{0}' is attached to the server.", name), "deviceNames")).ToList();
			lock (s_Sessions)
			{
				s_Sessions.Add(++s_LastHandle, new StandInSession(s_LastHandle, devices));
				return s_LastHandle;
			}
		}

		public static StandInSession Session(ulong connectionHandle)
		{
			lock (s_Sessions)
			{
				StandInSession session;
				if (!s_Sessions.TryGetValue(connectionHandle, out session))
				{
					throw new GdsException(GdsClientApiLibraryWrapper.ErrorCodes.ConnectionLost, string.Format("No connection with handle {0}.", connectionHandle));
				}
				return session;
			}
		}

		public static void Close(ulong connectionHandle)
		{
			StandInSession session = Session(connectionHandle);
			session.StopAcquisition();
			lock (s_Sessions)
			{
				s_Sessions.Remove(connectionHandle);
			}
		}

		/// <summary>
		/// The server listens on this machine only.
		/// </summary>
		private static void Reach(IPEndPoint remoteEndpoint)
		{
			if (!IPAddress.IsLoopback(remoteEndpoint.Address))
			{
				throw new GdsException(GdsClientApiLibraryWrapper.ErrorCodes.ConnectionLost, string.Format("No device server answers at {0}.", remoteEndpoint));
			}
		}
	}

	/// <summary>
	/// One client connection: its devices, callbacks and the scans acquired and not yet read.
	/// </summary>
	internal class StandInSession
	{
		private readonly object _lock = new object();
		private readonly Queue<float> _scans = new Queue<float>();
		private Timer _clock;
		private Stopwatch _elapsed;
		private long _scansAcquired;
		private ulong _scansNotAnnounced;

		public ulong Handle { get; private set; }

		public List<StandInNautilus> Devices { get; private set; }

		public GdsClientApiLibraryWrapper.GdsCallback DataReadyCallback { get; set; }

		public ulong DataReadyThreshold { get; set; } = 1;

		public bool Streaming { get; set; }

		public StandInSession(ulong handle, List<StandInNautilus> devices)
		{
			Handle = handle;
			Devices = devices;
		}

		public StandInNautilus Device(string deviceName)
		{
			return Devices.FirstOrDefault(device => device.Info.Name == deviceName)
				?? throw new ArgumentException(string.Format("Device '{0}' is not part of this connection.", deviceName), "deviceName");
		}

		public void StartAcquisition()
		{
			StopAcquisition();
			lock (_lock)
			{
				_scans.Clear();
				_scansAcquired = 0;
				_scansNotAnnounced = 0;
				_elapsed = Stopwatch.StartNew();
				_clock = new Timer(Acquire, null, 0, 10);
			}
		}

		/// <summary>
		/// A tick under way finds no clock and adds nothing.
		/// </summary>
		public void StopAcquisition()
		{
			Interlocked.Exchange(ref _clock, null)?.Dispose();
		}

		public ulong GetData(ulong scanCount, IntPtr buffer, ulong bufferSizeInSamples)
		{
			lock (_lock)
			{
				int valuesPerScan = Devices.Sum(device => StandInNautilus.ValuesPerScan(device.Configuration));
				long scans = Math.Min(_scans.Count / valuesPerScan, (long)bufferSizeInSamples / valuesPerScan);
				if (scanCount > 0)
				{
					scans = Math.Min(scans, (long)scanCount);
				}
				float[] values = new float[scans * valuesPerScan];
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = _scans.Dequeue();
				}
				Marshal.Copy(values, 0, buffer, values.Length);
				return (ulong)scans;
			}
		}

		/// <summary>
		/// Adds the scans that are due by the clock (the first device's rate) and announces each
		/// further DataReadyThreshold of them.
		/// </summary>
		private void Acquire(object state)
		{
			int announcements = 0;
			lock (_lock)
			{
				if (_clock == null)
				{
					return;
				}
				long due = (long)(_elapsed.Elapsed.TotalSeconds * Devices[0].Configuration.SamplingRate);
				for (; _scansAcquired < due; _scansAcquired++)
				{
					foreach (StandInNautilus device in Devices)
					{
						foreach (float value in device.Scan(_scansAcquired))
						{
							_scans.Enqueue(value);
						}
					}
					if (Streaming && ++_scansNotAnnounced >= DataReadyThreshold)
					{
						_scansNotAnnounced = 0;
						announcements++;
					}
				}
			}
			GdsClientApiLibraryWrapper.GdsCallback callback = DataReadyCallback;
			for (; announcements > 0 && callback != null; announcements--)
			{
				callback(Handle, IntPtr.Zero);
			}
		}
	}

	/// <summary>
	/// The stand-in g.Nautilus: 32 analog channels, 8 digital inputs. Every analog input except the
	/// shortcut reads the test signal, a 10 Hz sine of 10 µV times the channel number; the amplifier
	/// of channel c has a gain of 1 + c/1000, which a calibration corrects. Acceleration reads (0, 0,
	/// 1 g), the counter the scan number, link quality and battery 100 %, the validation flag 1, and
	/// the digital inputs count the seconds since the start in binary.
	/// </summary>
	internal class StandInNautilus
	{
		public const int MaxChannels = 64;
		public const int AnalogChannels = 32;
		public const int DigitalInputs = 8;
		public static readonly uint[] SamplingRates = { 250, 500 };
		public static readonly double[] Sensitivities = { 2250, 4500, 9000, 187500 };
		public static readonly uint[] NetworkChannels = { 11, 12, 13, 14 };
		/// <summary>
		/// For each rate: 0.1-30 Hz and 1-60 Hz bandpass, 50 Hz and 60 Hz notch (type 1 = Butterworth).
		/// </summary>
		public static readonly GdsClientApiLibraryWrapper.GdsFilterInfo[] BandpassFilters = Filters(new[] { 0.1, 30, 1, 60 }, 8);
		public static readonly GdsClientApiLibraryWrapper.GdsFilterInfo[] NotchFilters = Filters(new[] { 48.0, 52, 58, 62 }, 4);

		private readonly object _lock = new object();
		private GdsGNautilusScaling _scaling;
		private Timer _impedanceClock;

		public GdsClientApiLibraryWrapper.DeviceInfo Info { get; private set; }

		public GdsGNautilusConfiguration Configuration { get; private set; }

		public StandInNautilus(string name)
		{
			Info = new GdsClientApiLibraryWrapper.DeviceInfo { Name = name, DeviceType = GdsClientApiLibraryWrapper.GdsDeviceType.GNautilus };
			GdsGNautilusConfiguration configuration = new GdsGNautilusConfiguration { SamplingRate = SamplingRates[0], NetworkChannel = NetworkChannels[0] };
			for (int channel = 0; channel < MaxChannels; channel++)
			{
				configuration.Channels[channel] = new GdsGNautilusChannelConfiguration { Enabled = channel < AnalogChannels, Sensitivity = Sensitivities.Last(), BandpassFilterIndex = -1, NotchFilterIndex = -1, BipolarChannel = -1 };
			}
			Configuration = configuration;
			ResetScaling();
		}

		private static GdsClientApiLibraryWrapper.GdsFilterInfo[] Filters(double[] cutoffs, float order)
		{
			return SamplingRates.SelectMany(rate => Enumerable.Range(0, cutoffs.Length / 2).Select(i => new GdsClientApiLibraryWrapper.GdsFilterInfo
			{
				Order = order, SamplingRate = rate, TypeId = 1, LowerCutoffFrequency = cutoffs[2 * i], UpperCutoffFrequency = cutoffs[2 * i + 1]
			})).ToArray();
		}

		/// <summary>
		/// The values of one scan: the enabled analog channels, then acceleration (3), counter, link
		/// quality, battery, digital inputs and validation flag as far as they are switched on.
		/// </summary>
		public static int ValuesPerScan(GdsGNautilusConfiguration configuration)
		{
			return configuration.Channels.Count(channel => channel.Enabled) + (configuration.AccelerationData ? 3 : 0) + (configuration.Counter ? 1 : 0)
				+ (configuration.LinkQualityInformation ? 1 : 0) + (configuration.BatteryLevel ? 1 : 0) + (configuration.DigitalIOs ? 1 : 0) + (configuration.ValidationIndicator ? 1 : 0);
		}

		/// <summary>
		/// Takes a copy of the configuration; the channels, the rate and the filters must be the
		/// device's own.
		/// </summary>
		public void Configure(GdsGNautilusConfiguration configuration)
		{
			if (configuration.Channels.Skip(AnalogChannels).Any(channel => channel.Enabled))
			{
				throw new ArgumentException(string.Format("The device has {0} channels.", AnalogChannels), "configuration");
			}
			if (!SamplingRates.Contains(configuration.SamplingRate))
			{
				throw new ArgumentException(string.Format("The device does not support a sampling rate of {0} Hz.", configuration.SamplingRate), "configuration");
			}
			foreach (GdsGNautilusChannelConfiguration channel in configuration.Channels.Where(channel => channel.Enabled))
			{
				if (!FilterFits(BandpassFilters, channel.BandpassFilterIndex, configuration.SamplingRate) || !FilterFits(NotchFilters, channel.NotchFilterIndex, configuration.SamplingRate))
				{
					throw new ArgumentException(string.Format("A channel's filter is not one of the device's filters for {0} Hz.", configuration.SamplingRate), "configuration");
				}
			}
			Configuration = configuration.Copy();
		}

		private static bool FilterFits(GdsClientApiLibraryWrapper.GdsFilterInfo[] filters, int index, uint samplingRate)
		{
			return index == -1 || (index >= 0 && index < filters.Length && filters[index].SamplingRate == samplingRate);
		}

		public float[] Scan(long scanNumber)
		{
			GdsGNautilusConfiguration configuration = Configuration;
			GdsGNautilusScaling scaling = GetScaling();
			double seconds = (double)scanNumber / configuration.SamplingRate;
			List<float> values = new List<float>();
			for (int channel = 0; channel < AnalogChannels; channel++)
			{
				GdsGNautilusChannelConfiguration channelConfiguration = configuration.Channels[channel];
				if (channelConfiguration.Enabled)
				{
					double input = configuration.InputSignal == InputSignal.Shortcut ? 0 : 10 * (channel + 1) * Math.Sin(2 * Math.PI * 10 * seconds);
					double measured = (1 + (channel + 1) / 1000.0) * input;
					double value = scaling.Factor[channel] * measured + scaling.Offset[channel];
					values.Add((float)Math.Max(-channelConfiguration.Sensitivity, Math.Min(channelConfiguration.Sensitivity, value)));
				}
			}
			if (configuration.AccelerationData)
			{
				values.AddRange(new[] { 0f, 0f, 1f });
			}
			if (configuration.Counter)
			{
				values.Add(scanNumber);
			}
			if (configuration.LinkQualityInformation)
			{
				values.Add(100);
			}
			if (configuration.BatteryLevel)
			{
				values.Add(100);
			}
			if (configuration.DigitalIOs)
			{
				values.Add((long)seconds % (1 << DigitalInputs));
			}
			if (configuration.ValidationIndicator)
			{
				values.Add(1);
			}
			return values.ToArray();
		}

		public GdsGNautilusScaling GetScaling()
		{
			lock (_lock)
			{
				return new GdsGNautilusScaling { Factor = (float[])_scaling.Factor.Clone(), Offset = (float[])_scaling.Offset.Clone() };
			}
		}

		public void SetScaling(GdsGNautilusScaling scaling)
		{
			if (scaling.Factor == null || scaling.Offset == null || scaling.Factor.Length != AnalogChannels || scaling.Offset.Length != AnalogChannels)
			{
				throw new ArgumentException(string.Format("A scaling holds a factor and an offset for each of the {0} channels.", AnalogChannels), "scaling");
			}
			lock (_lock)
			{
				_scaling = new GdsGNautilusScaling { Factor = (float[])scaling.Factor.Clone(), Offset = (float[])scaling.Offset.Clone() };
			}
		}

		/// <summary>
		/// The factory scaled every channel by 1 with no offset.
		/// </summary>
		public void ResetScaling()
		{
			SetScaling(new GdsGNautilusScaling { Factor = Enumerable.Repeat(1f, AnalogChannels).ToArray(), Offset = new float[AnalogChannels] });
		}

		/// <summary>
		/// The reference measured through each channel shows its gain; the factor undoes it.
		/// </summary>
		public void Calibrate()
		{
			SetScaling(new GdsGNautilusScaling { Factor = Enumerable.Range(1, AnalogChannels).Select(channel => (float)(1 / (1 + channel / 1000.0))).ToArray(), Offset = new float[AnalogChannels] });
		}

		/// <summary>
		/// A pass every 100 ms; channel c's electrode has an impedance of c kOhm.
		/// </summary>
		public void StartImpedanceMeasurement(Action<double[]> passDone)
		{
			double[] impedances = Enumerable.Range(1, AnalogChannels).Select(channel => channel * 1000.0).ToArray();
			lock (_lock)
			{
				_impedanceClock = new Timer(state =>
				{
					lock (_lock)
					{
						if (_impedanceClock != null)
						{
							passDone((double[])impedances.Clone());
						}
					}
				}, null, 100, 100);
			}
		}

		/// <summary>
		/// A pass under way ends before this returns, so no result comes after it.
		/// </summary>
		public void StopImpedanceMeasurement()
		{
			Timer clock;
			lock (_lock)
			{
				clock = _impedanceClock;
				_impedanceClock = null;
			}
			if (clock != null)
			{
				clock.Dispose();
			}
		}
	}
}
