using System;
using Bravofen.GScope.Common;
using Bravofen.GScope.Common.SampledScope;

namespace SDInet
{
	public partial class SDInet
	{
		/// <summary>
		/// The native call takes the enum's numeric value, so the values of SDIState are what cross
		/// to the native side.
		/// </summary>
		unsafe public void SetSDIState(SDIState sdiState)
		{
			this.NativeHandle->SetSDIState((int) sdiState);
		}

		unsafe public void SetChannelStates(int[] channelStates)
		{
			// Checked first so that a null array fails with ArgumentNullException rather than a
			// NullReferenceException at channelStates.Length.
			if (channelStates == null)
			{
				throw new ArgumentNullException("channelStates");
			}
			// The array is pinned only inside this block. An empty array pins to a null pointer
			// and is passed with a count of 0.
			fixed (int *states = channelStates)
			{
				this.NativeHandle->SetChannelStates(states, channelStates.Length);
			}
		}

		/// <summary>
		/// Deletes the native scope; the handle is null afterwards, so a second call does nothing.
		/// </summary>
		unsafe public void ReleaseScope()
		{
			Module1.ReleaseScope(this.NativeHandle);
			// Cleared after the release so that the field never keeps pointing at a deleted scope.
			this.NativeHandle = null;
		}

		/// <summary>
		/// Native data calls return 0 on success and -1 when the data do not fit the scope's
		/// channels.
		/// </summary>
		protected static void CheckDataResult(int result)
		{
			// Only -1 raises an exception; every other result, 0 included, returns normally.
			if (result == -1)
			{
				throw new ArgumentException("The data do not match the channels of the Scope Data Interface.");
			}
		}
	}

	public partial class SampledScope_SDInet
	{
		/// <summary>
		/// The data hold one row per channel; the first sampleCount samples of each row are passed.
		/// </summary>
		unsafe public void SetData(double relativeTime, float[,] data, uint sampleCount, double timeOfDay, Marker[] markers)
		{
			// Fixed on a null or empty markers array gives a null pointer, and in both cases the
			// count passed is 0.
			fixed (float *values = data)
			fixed (Marker *marker = markers)
			{
				// LongLength is rows × columns, and GetLength(1), the row length, serves as the
				// channel stride. A float[4, 1000] passes 4000 values with stride 1000;
				// sampleCount 500 then covers samples 0 to 499 of each row.
				CheckDataResult(((SampledScope_SDI *) base.NativeHandle)->SetData(relativeTime, values, data.LongLength, (uint) data.GetLength(1), sampleCount, timeOfDay, marker, markers == null ? 0 : markers.Length));
			}
		}

		/// <summary>
		/// The channels follow each other channelStride samples apart in the flat data.
		/// </summary>
		unsafe public void SetData(double relativeTime, float[] data, uint channelStride, uint sampleCount, double timeOfDay, Marker[] markers)
		{
			fixed (float *values = data)
			fixed (Marker *marker = markers)
			{
				// Channel c starts at c × channelStride. For example, 3 channels with stride 2048
				// take 6144 values, which is the LongLength passed.
				CheckDataResult(((SampledScope_SDI *) base.NativeHandle)->SetData(relativeTime, values, data.LongLength, channelStride, sampleCount, timeOfDay, marker, markers == null ? 0 : markers.Length));
			}
		}

		unsafe public void SetData(double relativeTime, double[,] data, uint sampleCount, double timeOfDay, Marker[] markers)
		{
			fixed (double *values = data)
			fixed (Marker *marker = markers)
			{
				CheckDataResult(((SampledScope_SDI *) base.NativeHandle)->SetData(relativeTime, values, data.LongLength, (uint) data.GetLength(1), sampleCount, timeOfDay, marker, markers == null ? 0 : markers.Length));
			}
		}

		unsafe public void SetData(double relativeTime, double[] data, uint channelStride, uint sampleCount, double timeOfDay, Marker[] markers)
		{
			fixed (double *values = data)
			fixed (Marker *marker = markers)
			{
				CheckDataResult(((SampledScope_SDI *) base.NativeHandle)->SetData(relativeTime, values, data.LongLength, channelStride, sampleCount, timeOfDay, marker, markers == null ? 0 : markers.Length));
			}
		}

		unsafe public void SetLastRenderTargetValue(float[] data)
		{
			fixed (float *values = data)
			{
				((SampledScope_SDI *) base.NativeHandle)->SetLastRenderTargetValue(values, data.Length);
			}
		}

		unsafe public void SetLastRenderTargetValue(double[] data)
		{
			fixed (double *values = data)
			{
				((SampledScope_SDI *) base.NativeHandle)->SetLastRenderTargetValue(values, data.Length);
			}
		}

		unsafe public void SetToggleMarkerInitialization(Marker[] markers)
		{
			fixed (Marker *marker = markers)
			{
				((SampledScope_SDI *) base.NativeHandle)->SetToggleMarkerInitialization(marker, markers == null ? 0 : markers.Length);
			}
		}
	}

	public partial class VectorScope_SDInet
	{
		unsafe private VectorScope_SDInet(string subsys, string uniqueIdentifier, int pid, int destID, Bravofen.GScope.Common.VectorScope.UIConfiguration uiConfiguration, string workingDirectory, string windowTitle, int numChannel, int sampleRate, int vectorSize, int offsetSamples, int numAxes, int[] channelAxesConfig, DataDisplayType[] channelDisplayTypes)
		{
			// As for the sampled scope: the strings live in unmanaged ANSI memory for the call only.
			System.IntPtr subsys_ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(subsys);
			// A null string yields IntPtr.Zero, and FreeHGlobal accepts that without effect.
			System.IntPtr uniqueIdentifier_ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(uniqueIdentifier);
			System.IntPtr workingDirectory_ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(workingDirectory);
			System.IntPtr windowTitle_ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(windowTitle);
			try
			{
				// The handle is set to null before the call, so it stays null if CreateVectorScope
				// throws.
				this.NativeHandle = null;
				fixed (int *axes = channelAxesConfig)
				fixed (DataDisplayType *types = channelDisplayTypes)
				{
					// The DataDisplayType array is passed as int*, so each element is read as a
					// 4-byte int. The enum has to keep an int-sized underlying type.
					this.NativeHandle = (StateBlock208 *) Module1.CreateVectorScope((sbyte *) subsys_ptr.ToPointer(), (sbyte *) uniqueIdentifier_ptr.ToPointer(), pid, destID, (int) uiConfiguration, (sbyte *) workingDirectory_ptr.ToPointer(), (sbyte *) windowTitle_ptr.ToPointer(), numChannel, sampleRate, vectorSize, offsetSamples, numAxes, axes, (int *) types);
				}
				// Creation failure shows up only as a null handle.
				if (this.NativeHandle == null)
				{
					throw new Exception("gSCOPE - ERROR: Could not create the Scope Data Interface. Please check dongle.");
				}
			}
			finally
			{
				// Freed in finally, whether creation succeeds or throws, so the pointers passed
				// are invalid once the constructor returns.
				System.Runtime.InteropServices.Marshal.FreeHGlobal(subsys_ptr);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(uniqueIdentifier_ptr);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(workingDirectory_ptr);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(windowTitle_ptr);
			}
		}

		unsafe public void UpdateVectorScope_SDI(int numChannel, int sampleRate, int vectorSize, int numAxes, int offsetSamples, int[] channelAxesConfig, DataDisplayType[] channelDisplayTypes)
		{
			int result;
			fixed (int *axes = channelAxesConfig)
			fixed (DataDisplayType *types = channelDisplayTypes)
			{
				// numAxes comes before offsetSamples here, which is the reverse of the order in
				// the constructor's native call.
				result = ((VectorScope_SDI *) base.NativeHandle)->UpdateVectorScope(numChannel, sampleRate, vectorSize, numAxes, offsetSamples, axes, (int *) types);
			}
			// The result is examined after the fixed block, so the arrays are already unpinned
			// when an exception is thrown.
			switch (result)
			{
				case 0:
					return;
				case -1:
					throw new Exception("Error updating the Scope Data Interface - memory allocation failed!");
				default:
					throw new Exception("Unknown error while trying to update the Scope Data Interface!");
			}
		}

		/// <summary>
		/// The data hold one vector per channel, and updateChannel one flag per channel (1 = draw
		/// the channel's new vector).
		/// </summary>
		unsafe public void SetData(float time, float[,] data, int[] updateChannel)
		{
			fixed (float *values = data)
			fixed (int *update = updateChannel)
			{
				// The flag count is updateChannel.Length. For example, float[8, 256] passes 2048
				// values and 8 flags.
				CheckDataResult(((VectorScope_SDI *) base.NativeHandle)->SetData(time, values, data.LongLength, update, updateChannel.Length));
			}
		}

		unsafe public void SetData(float time, float[] data, int[] updateChannel)
		{
			fixed (float *values = data)
			fixed (int *update = updateChannel)
			{
				// The flat overloads pass no vector length; the native side receives only the
				// total value count and the flag count.
				CheckDataResult(((VectorScope_SDI *) base.NativeHandle)->SetData(time, values, data.LongLength, update, updateChannel.Length));
			}
		}

		unsafe public void SetData(float time, double[,] data, int[] updateChannel)
		{
			fixed (double *values = data)
			fixed (int *update = updateChannel)
			{
				CheckDataResult(((VectorScope_SDI *) base.NativeHandle)->SetData(time, values, data.LongLength, update, updateChannel.Length));
			}
		}

		unsafe public void SetData(float time, double[] data, int[] updateChannel)
		{
			fixed (double *values = data)
			fixed (int *update = updateChannel)
			{
				CheckDataResult(((VectorScope_SDI *) base.NativeHandle)->SetData(time, values, data.LongLength, update, updateChannel.Length));
			}
		}
	}
}
