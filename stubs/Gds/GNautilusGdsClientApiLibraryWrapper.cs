// Stand-in for the g.Nautilus part of the device server (GDS) client library (outside code that
// cannot be had here): the device's lists, configuration types, scaling and impedance calls, answered
// by the stand-in device of StandInDeviceServer.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bravofen.Gds.Client.API.Wrapper
{
	public class GNautilusGdsClientApiLibraryWrapper
	{
		public delegate void ImpedanceMeasurementCallback(ulong connectionHandle, string deviceName, double[] impedances, bool aborted, GdsClientApiLibraryWrapper.GdsResult result, IntPtr userData);

		/// <summary>
		/// Numbered as the device numbers its input sources.
		/// </summary>
		public enum InputSignal : ushort
		{
			Electrode = 0,
			Shortcut = 1,
			TestSignal = 5
		}

		public struct GdsGNautilusChannelConfiguration
		{
			public bool Enabled;
			/// <summary>
			/// Input range in µV.
			/// </summary>
			public double Sensitivity;
			public bool UsedForCAR;
			public bool UsedForNoiseReduction;
			/// <summary>
			/// Index into GetBandpassFilters, -1 = none.
			/// </summary>
			public int BandpassFilterIndex;
			/// <summary>
			/// Index into GetNotchFilters, -1 = none.
			/// </summary>
			public int NotchFilterIndex;
			/// <summary>
			/// Zero-based partner channel, -1 = none.
			/// </summary>
			public int BipolarChannel;
		}

		public class GdsGNautilusConfiguration
		{
			public bool AccelerationData;
			public bool BatteryLevel;
			public bool CAR;
			public bool Counter;
			public bool DigitalIOs;
			public bool LinkQualityInformation;
			public bool NoiseReduction;
			public bool ValidationIndicator;
			public bool IsSlave;
			public uint NetworkChannel;
			public uint NumberOfScans;
			public uint SamplingRate;
			public InputSignal InputSignal;
			/// <summary>
			/// One entry per possible channel (64).
			/// </summary>
			public GdsGNautilusChannelConfiguration[] Channels = new GdsGNautilusChannelConfiguration[StandInNautilus.MaxChannels];

			internal GdsGNautilusConfiguration Copy()
			{
				GdsGNautilusConfiguration copy = (GdsGNautilusConfiguration)MemberwiseClone();
				copy.Channels = (GdsGNautilusChannelConfiguration[])Channels.Clone();
				return copy;
			}
		}

		/// <summary>
		/// Per analog channel: value = Factor × measured value + Offset.
		/// </summary>
		public struct GdsGNautilusScaling
		{
			public float[] Factor;
			public float[] Offset;
		}

		/// <summary>
		/// A digital input line of the device.
		/// </summary>
		public struct GdsGNautilusDigitalIoChannel
		{
		}

		/// <summary>
		/// The stand-in library is always there.
		/// </summary>
		public bool IsDeviceLibraryLoadable()
		{
			return true;
		}

		/// <summary>
		/// One flag per possible channel: true where the device has the channel.
		/// </summary>
		public static bool[] GetAvailableChannels(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return Enumerable.Range(0, StandInNautilus.MaxChannels).Select(channel => channel < StandInNautilus.AnalogChannels).ToArray();
		}

		public static IList<GdsGNautilusDigitalIoChannel> GetAvailableDigitalIOs(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return new GdsGNautilusDigitalIoChannel[StandInNautilus.DigitalInputs];
		}

		public static List<uint> GetSupportedSamplingRates(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return StandInNautilus.SamplingRates.ToList();
		}

		/// <summary>
		/// Keyed by zero-based channel number.
		/// </summary>
		public static Dictionary<uint, string> GetChannelNames(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return Enumerable.Range(0, StandInNautilus.AnalogChannels).ToDictionary(channel => (uint)channel, channel => "EEG " + (channel + 1));
		}

		public static GdsClientApiLibraryWrapper.GdsFilterInfo[] GetBandpassFilters(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return StandInNautilus.BandpassFilters;
		}

		public static GdsClientApiLibraryWrapper.GdsFilterInfo[] GetNotchFilters(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return StandInNautilus.NotchFilters;
		}

		public static List<uint> GetSupportedNetworkChannels(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return StandInNautilus.NetworkChannels.ToList();
		}

		public static List<double> GetSupportedSensitivities(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return StandInNautilus.Sensitivities.ToList();
		}

		public static List<InputSignal> GetSupportedInputSources(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName);
			return new List<InputSignal> { InputSignal.Electrode, InputSignal.Shortcut, InputSignal.TestSignal };
		}

		/// <summary>
		/// Measures the device's internal reference, sets the scaling that corrects it and returns
		/// that scaling.
		/// </summary>
		public static GdsGNautilusScaling Calibrate(ulong connectionHandle, string deviceName)
		{
			StandInNautilus device = Device(connectionHandle, deviceName);
			device.Calibrate();
			return device.GetScaling();
		}

		public static GdsGNautilusScaling GetScaling(ulong connectionHandle, string deviceName)
		{
			return Device(connectionHandle, deviceName).GetScaling();
		}

		public static void SetScaling(ulong connectionHandle, string deviceName, GdsGNautilusScaling scaling)
		{
			Device(connectionHandle, deviceName).SetScaling(scaling);
		}

		/// <summary>
		/// Back to the scaling the device left the factory with.
		/// </summary>
		public static void ResetScaling(ulong connectionHandle, string deviceName)
		{
			Device(connectionHandle, deviceName).ResetScaling();
		}

		/// <summary>
		/// Measures until stopped; the callback gets the impedances in Ohm, one per analog channel,
		/// after each pass.
		/// </summary>
		public static void StartImpedanceMeasurement(ulong connectionHandle, string deviceName, ImpedanceMeasurementCallback callback, IntPtr userData)
		{
			Device(connectionHandle, deviceName).StartImpedanceMeasurement(impedances =>
				callback(connectionHandle, deviceName, impedances, false, new GdsClientApiLibraryWrapper.GdsResult(), userData));
		}

		/// <summary>
		/// The call returns once the pass under way has ended, whether or not waitForCompletion.
		/// </summary>
		public static void StopImpedanceMeasurement(ulong connectionHandle, string deviceName, bool waitForCompletion)
		{
			Device(connectionHandle, deviceName).StopImpedanceMeasurement();
		}

		private static StandInNautilus Device(ulong connectionHandle, string deviceName)
		{
			return StandInDeviceServer.Session(connectionHandle).Device(deviceName);
		}
	}
}
