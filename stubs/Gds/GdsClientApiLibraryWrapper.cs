// Stand-in for the device server (GDS) client library (outside code that cannot be had here): the
// calls and types the g.Nautilus component makes of it, answered by the in-process device server of
// StandInDeviceServer.cs, which is reached on this machine's loopback address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Bravofen.Gds.Client.API.Wrapper
{
	public static class GdsClientApiLibraryWrapper
	{
		public delegate void GdsResultCallback(ulong connectionHandle, GdsResult result, IntPtr userData);

		public delegate void GdsCallback(ulong connectionHandle, IntPtr userData);

		public enum ErrorCodes
		{
			Success,
			ConnectionLost,
			GDS_DIED,
			OperationAborted
		}

		/// <summary>
		/// Outcome of a server operation; it counts as true when no error occurred.
		/// </summary>
		public struct GdsResult
		{
			public ErrorCodes ErrorCode;
			public string ErrorMessage;

			public static implicit operator bool(GdsResult result)
			{
				return result.ErrorCode == ErrorCodes.Success;
			}
		}

		public struct GdsFilterInfo
		{
			public float Order;
			public float SamplingRate;
			public int TypeId;
			public double LowerCutoffFrequency;
			public double UpperCutoffFrequency;
		}

		public enum GdsDeviceType
		{
			GNautilus
		}

		public class DeviceInfo
		{
			public string Name;
			public GdsDeviceType DeviceType;
		}

		public class DeviceConnectionInfo
		{
			public IEnumerable<DeviceInfo> ConnectedDevices;
		}

		/// <summary>
		/// The configuration of one device: DeviceConfiguration holds the model's own configuration
		/// type (for a g.Nautilus a GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration).
		/// </summary>
		public class GdsConfiguration
		{
			public object DeviceConfiguration;
			public DeviceInfo DeviceInfo;
		}

		/// <summary>
		/// Nothing to load: the stand-in server runs in this process.
		/// </summary>
		public static void Initialize()
		{
		}

		public static void Uninitialize()
		{
		}

		public static ulong Connect(IPEndPoint remoteEndpoint, IPEndPoint localEndpoint, string[] deviceNames, bool exclusiveSession, out bool clientCountExceeded)
		{
			clientCountExceeded = false;
			return StandInDeviceServer.Connect(remoteEndpoint, deviceNames);
		}

		public static void Disconnect(ref ulong connectionHandle)
		{
			StandInDeviceServer.Close(connectionHandle);
			connectionHandle = 0;
		}

		/// <summary>
		/// One entry per device attached to the server.
		/// </summary>
		public static List<DeviceConnectionInfo> GetConnectedDevices(IPEndPoint remoteEndpoint, IPEndPoint localEndpoint)
		{
			return StandInDeviceServer.AttachedDevices(remoteEndpoint)
				.Select(device => new DeviceConnectionInfo { ConnectedDevices = new[] { device } })
				.ToList();
		}

		public static IEnumerable<GdsConfiguration> GetConfiguration(ulong connectionHandle)
		{
			return StandInDeviceServer.Session(connectionHandle).Devices
				.Select(device => new GdsConfiguration { DeviceInfo = device.Info, DeviceConfiguration = device.Configuration.Copy() })
				.ToList();
		}

		public static void SetConfiguration(ulong connectionHandle, GdsConfiguration[] configurations)
		{
			StandInSession session = StandInDeviceServer.Session(connectionHandle);
			foreach (GdsConfiguration configuration in configurations)
			{
				session.Device(configuration.DeviceInfo.Name).Configure((GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration)configuration.DeviceConfiguration);
			}
		}

		/// <summary>
		/// The number of values each device puts into one scan, and their sum.
		/// </summary>
		public static void GetDataInfo(ulong connectionHandle, ulong numberOfDevices, out ulong[] channelsPerDevice, out ulong scanSizeInSamples)
		{
			channelsPerDevice = StandInDeviceServer.Session(connectionHandle).Devices.Take((int)numberOfDevices)
				.Select(device => (ulong)StandInNautilus.ValuesPerScan(device.Configuration)).ToArray();
			scanSizeInSamples = (ulong)channelsPerDevice.Sum(count => (long)count);
		}

		/// <summary>
		/// The stand-in device never fails while acquiring, so the callback is not called.
		/// </summary>
		public static void SetDataAcquisitionErrorCallback(ulong connectionHandle, GdsResultCallback callback, IntPtr userData)
		{
			StandInDeviceServer.Session(connectionHandle);
		}

		/// <summary>
		/// The callback is called each time another thresholdScans scans are ready.
		/// </summary>
		public static void SetDataReadyCallback(ulong connectionHandle, GdsCallback callback, ulong thresholdScans, IntPtr userData)
		{
			StandInSession session = StandInDeviceServer.Session(connectionHandle);
			session.DataReadyCallback = callback;
			session.DataReadyThreshold = Math.Max(1, thresholdScans);
		}

		public static void StartAcquisition(ulong connectionHandle)
		{
			StandInDeviceServer.Session(connectionHandle).StartAcquisition();
		}

		public static void StartStreaming(ulong connectionHandle)
		{
			StandInDeviceServer.Session(connectionHandle).Streaming = true;
		}

		public static void StopStreaming(ulong connectionHandle)
		{
			StandInDeviceServer.Session(connectionHandle).Streaming = false;
		}

		public static void StopAcquisition(ulong connectionHandle)
		{
			StandInDeviceServer.Session(connectionHandle).StopAcquisition();
		}

		/// <summary>
		/// Copies the scans that are ready (at most scanCount, 0 = all of them), as 4-byte floats, to
		/// buffer, which holds bufferSizeInSamples values; returns the number of scans copied.
		/// </summary>
		public static ulong GetData(ulong connectionHandle, ulong scanCount, IntPtr buffer, ulong bufferSizeInSamples)
		{
			return StandInDeviceServer.Session(connectionHandle).GetData(scanCount, buffer, bufferSizeInSamples);
		}
	}

	public class GdsException : Exception
	{
		public GdsClientApiLibraryWrapper.ErrorCodes ErrorCode { get; private set; }

		public GdsException(GdsClientApiLibraryWrapper.ErrorCodes errorCode, string message)
			: base(message)
		{
			ErrorCode = errorCode;
		}
	}
}
