// Stand-in for the native Scope Data Interface (SDI) that the C++/CLI wrapper SDInet drives
// (outside code that cannot be had here), compiled into SDInet. The native scopes are kept in a
// managed registry (ScopeDataRegistry) that holds their settings and the last data and markers each
// was handed, so they can be read back. Creating a scope always succeeds; nothing is shared with a
// renderer process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Bravofen.GScope.Common.SampledScope;

namespace SDInet
{
	/// <summary>
	/// What one native scope holds.
	/// </summary>
	public class ScopeData
	{
		public string Subsys, UniqueIdentifier, WorkingDirectory, WindowTitle;
		public int ProcessId, DestinationId, UIConfiguration;
		public int ChannelCount, SampleRate, FrameSize;
		public int VectorSize, OffsetSamples, AxesCount;
		public int[] ChannelAxesConfig, ChannelDisplayTypes;
		public int State;
		public int[] ChannelStates;
		public bool StartAtEvenTimeOnResolutionChange;
		/// <summary>The last data, [channel, sample], with their times (vector scopes: Time only).</summary>
		public double[,] Data;
		public double RelativeTime, TimeOfDay;
		public float Time;
		public Marker[] Markers;
		public int[] UpdatedChannels;
		public Marker[] ToggleMarkers;
		public double[] LastRenderTargetValue;
	}

	public static class ScopeDataRegistry
	{
		private static readonly Dictionary<int, ScopeData> _scopes = new Dictionary<int, ScopeData>();
		private static int _lastId;

		/// <summary>
		/// The scope last created with the given subsystem and unique identifier and not released yet.
		/// </summary>
		public static ScopeData Find(string subsys, string uniqueIdentifier)
		{
			lock (_scopes)
				return _scopes.Where(x => x.Value.Subsys == subsys && x.Value.UniqueIdentifier == uniqueIdentifier).OrderBy(x => x.Key).Select(x => x.Value).LastOrDefault();
		}

		internal static int Add(ScopeData scope)
		{
			lock (_scopes)
			{
				_scopes[++_lastId] = scope;
				return _lastId;
			}
		}

		internal static ScopeData Get(int id)
		{
			lock (_scopes)
				return _scopes[id];
		}

		internal static void Remove(int id)
		{
			lock (_scopes)
				_scopes.Remove(id);
		}
	}

	/// <summary>
	/// The native SDI object. The stand-in block only carries the registry key of its scope, and
	/// the sampled and vector scope objects start with the same block.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 208)]
	public unsafe struct StateBlock208
	{
		internal int Id;

		internal ScopeData Scope { get { return ScopeDataRegistry.Get(Id); } }

		public void SetSDIState(int state)
		{
			Scope.State = state;
		}

		public void SetChannelStates(int* states, int count)
		{
			Scope.ChannelStates = Copy(states, count);
		}

		internal static T[] Copy<T>(T* values, int count) where T : unmanaged
		{
			T[] result = new T[values == null ? 0 : count];
			for (int i = 0; i < result.Length; i++)
				result[i] = values[i];
			return result;
		}

		/// <summary>
		/// Keeps sampleCount samples of each of the channelCount channels, laid out one channel after
		/// the other channelStride apart; -1 if the length values do not hold them.
		/// </summary>
		internal static int Keep(ScopeData scope, Func<long, double> data, long length, int channelCount, uint channelStride, uint sampleCount)
		{
			if (sampleCount > channelStride || (long)channelCount * channelStride > length)
				return -1;
			var kept = new double[channelCount, sampleCount];
			for (int c = 0; c < channelCount; c++)
				for (int s = 0; s < sampleCount; s++)
					kept[c, s] = data(c * channelStride + s);
			scope.Data = kept;
			return 0;
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 208)]
	public unsafe struct SampledScope_SDI
	{
		private StateBlock208 _block;

		private ScopeData Scope { get { return _block.Scope; } }

		public int UpdateSampledScope(int numChannel, int sampleRate, int frameSize)
		{
			Scope.ChannelCount = numChannel;
			Scope.SampleRate = sampleRate;
			Scope.FrameSize = frameSize;
			return 0;
		}

		public void ClearData()
		{
			Scope.Data = null;
			Scope.Markers = null;
			Scope.LastRenderTargetValue = null;
		}

		/// <summary>
		/// Only the last data are kept, and they lie at the current position.
		/// </summary>
		public void ClearDataFromCurrentPosition()
		{
			Scope.Data = null;
			Scope.Markers = null;
		}

		public void ResetAllActiveToggleMarkers()
		{
			Scope.ToggleMarkers = new Marker[0];
		}

		public void SetStartAtEvenTimeOnResolutionChange(bool startAtEvenTimeOnResolutionChange)
		{
			Scope.StartAtEvenTimeOnResolutionChange = startAtEvenTimeOnResolutionChange;
		}

		public int SetData(double relativeTime, float* data, long length, uint channelStride, uint sampleCount, double timeOfDay, Marker* markers, int markerCount)
		{
			return SetData(relativeTime, i => data[i], length, channelStride, sampleCount, timeOfDay, markers, markerCount);
		}

		public int SetData(double relativeTime, double* data, long length, uint channelStride, uint sampleCount, double timeOfDay, Marker* markers, int markerCount)
		{
			return SetData(relativeTime, i => data[i], length, channelStride, sampleCount, timeOfDay, markers, markerCount);
		}

		private int SetData(double relativeTime, Func<long, double> data, long length, uint channelStride, uint sampleCount, double timeOfDay, Marker* markers, int markerCount)
		{
			ScopeData scope = Scope;
			if (StateBlock208.Keep(scope, data, length, scope.ChannelCount, channelStride, sampleCount) != 0)
				return -1;
			scope.RelativeTime = relativeTime;
			scope.TimeOfDay = timeOfDay;
			scope.Markers = StateBlock208.Copy(markers, markerCount);
			return 0;
		}

		public void SetLastRenderTargetValue(float* data, int count)
		{
			Scope.LastRenderTargetValue = StateBlock208.Copy(data, count).Select(x => (double)x).ToArray();
		}

		public void SetLastRenderTargetValue(double* data, int count)
		{
			Scope.LastRenderTargetValue = StateBlock208.Copy(data, count);
		}

		public void SetToggleMarkerInitialization(Marker* markers, int count)
		{
			Scope.ToggleMarkers = StateBlock208.Copy(markers, count);
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 208)]
	public unsafe struct VectorScope_SDI
	{
		private StateBlock208 _block;

		private ScopeData Scope { get { return _block.Scope; } }

		public int UpdateVectorScope(int numChannel, int sampleRate, int vectorSize, int numAxes, int offsetSamples, int* channelAxesConfig, int* channelDisplayTypes)
		{
			ScopeData scope = Scope;
			scope.ChannelCount = numChannel;
			scope.SampleRate = sampleRate;
			scope.VectorSize = vectorSize;
			scope.AxesCount = numAxes;
			scope.OffsetSamples = offsetSamples;
			scope.ChannelAxesConfig = StateBlock208.Copy(channelAxesConfig, numChannel);
			scope.ChannelDisplayTypes = StateBlock208.Copy(channelDisplayTypes, numChannel);
			return 0;
		}

		public int SetData(float time, float* data, long length, int* updateChannel, int updateCount)
		{
			return SetData(time, i => data[i], length, updateChannel, updateCount);
		}

		public int SetData(float time, double* data, long length, int* updateChannel, int updateCount)
		{
			return SetData(time, i => data[i], length, updateChannel, updateCount);
		}

		/// <summary>
		/// Takes one vector per channel and one update flag per channel; -1 if they do not match the
		/// channel count.
		/// </summary>
		private int SetData(float time, Func<long, double> data, long length, int* updateChannel, int updateCount)
		{
			ScopeData scope = Scope;
			if (length != (long)scope.ChannelCount * scope.VectorSize || updateCount != scope.ChannelCount)
				return -1;
			StateBlock208.Keep(scope, data, length, scope.ChannelCount, (uint)scope.VectorSize, (uint)scope.VectorSize);
			scope.Time = time;
			scope.UpdatedChannels = StateBlock208.Copy(updateChannel, updateCount);
			return 0;
		}
	}

	public static unsafe class Module1
	{
		public static SampledScope_SDI* CreateSampledScope(sbyte* subsys, sbyte* uniqueIdentifier, int pid, int destID, int uiConfiguration, sbyte* workingDirectory, sbyte* windowTitle, int numChannel, int frameSize, int sampleRate)
		{
			ScopeData scope = Create(subsys, uniqueIdentifier, pid, destID, uiConfiguration, workingDirectory, windowTitle);
			SampledScope_SDI* result = (SampledScope_SDI*)New(scope);
			result->UpdateSampledScope(numChannel, sampleRate, frameSize);
			return result;
		}

		public static VectorScope_SDI* CreateVectorScope(sbyte* subsys, sbyte* uniqueIdentifier, int pid, int destID, int uiConfiguration, sbyte* workingDirectory, sbyte* windowTitle, int numChannel, int sampleRate, int vectorSize, int offsetSamples, int numAxes, int* channelAxesConfig, int* channelDisplayTypes)
		{
			ScopeData scope = Create(subsys, uniqueIdentifier, pid, destID, uiConfiguration, workingDirectory, windowTitle);
			VectorScope_SDI* result = (VectorScope_SDI*)New(scope);
			result->UpdateVectorScope(numChannel, sampleRate, vectorSize, numAxes, offsetSamples, channelAxesConfig, channelDisplayTypes);
			return result;
		}

		/// <summary>
		/// Deletes a scope; a null scope is left alone.
		/// </summary>
		public static void ReleaseScope(StateBlock208* scope)
		{
			if (scope == null)
				return;
			ScopeDataRegistry.Remove(scope->Id);
			Marshal.FreeHGlobal((IntPtr)scope);
		}

		private static ScopeData Create(sbyte* subsys, sbyte* uniqueIdentifier, int pid, int destID, int uiConfiguration, sbyte* workingDirectory, sbyte* windowTitle)
		{
			return new ScopeData
			{
				Subsys = new string(subsys),
				UniqueIdentifier = new string(uniqueIdentifier),
				ProcessId = pid,
				DestinationId = destID,
				UIConfiguration = uiConfiguration,
				WorkingDirectory = new string(workingDirectory),
				WindowTitle = new string(windowTitle),
				ToggleMarkers = new Marker[0],
			};
		}

		private static StateBlock208* New(ScopeData scope)
		{
			StateBlock208* block = (StateBlock208*)Marshal.AllocHGlobal(sizeof(StateBlock208));
			block->Id = ScopeDataRegistry.Add(scope);
			return block;
		}
	}
}
