// Stand-in for DirectShow (DirectShowLib; outside code and a device that cannot be had here): the
// interfaces, values and helpers that VideoCapture calls, with the members it calls only.
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
	public enum FilterCategory { VideoInputDevice, AudioInputDevice }

	public enum PinCategory { Capture, Preview }

	public enum MediaType { Video, Audio }

	public enum MediaSubType { Asf }

	public enum EventCode { Complete = 1, UserAbort, ErrorAbort }

	public enum OABool { False = 0, True = -1 }

	[Flags]
	public enum WindowStyle { Child = 0x40000000, ClipChildren = 0x02000000 }

	public enum AMSeekingSeekingFlags { AbsolutePositioning = 1 }

	public enum VfwCompressDialogs { Config = 1 }

	/// <summary>
	/// A 64-bit time in 100 ns units, as the seeking calls take it.
	/// </summary>
	public class DsLong
	{
		public DsLong(long value) { Value = value; }

		public long Value { get; private set; }
	}

	public struct DsCAUUID
	{
		public int cElems;
		public IntPtr pElems;
	}

	public struct FilterInfo
	{
		public string achName;
		public IFilterGraph pGraph;
	}

	public struct PinInfo
	{
		public IBaseFilter filter;
		public string name;
	}

	public static class DsError
	{
		/// <summary>
		/// Throws the exception of a failure code (negative HRESULT); success codes pass.
		/// </summary>
		public static void ThrowExceptionForHR(int hr)
		{
			Marshal.ThrowExceptionForHR(hr);
		}
	}

	/// <summary>
	/// The entry of a graph in the running object table, where graph tools find it. No such tool
	/// runs here, so it is entered nowhere.
	/// </summary>
	public class DsROTEntry : IDisposable
	{
		public DsROTEntry(IFilterGraph graph) { }

		public void Dispose() { }
	}

	public interface IFilterGraph
	{
		int EnumFilters(out IEnumFilters enumerator);
	}

	public interface IGraphBuilder : IFilterGraph
	{
		int RenderFile(string fileName, string playList);
	}

	public interface IFilterGraph2 : IGraphBuilder
	{
		int AddSourceFilterForMoniker(Moniker moniker, object bindContext, string name, out IBaseFilter filter);
	}

	public interface IBaseFilter
	{
		int QueryFilterInfo(out FilterInfo info);
		int EnumPins(out IEnumPins enumerator);
	}

	public interface IPin
	{
		int QueryPinInfo(out PinInfo info);
	}

	public interface IEnumFilters
	{
		int Next(int count, IBaseFilter[] filters, IntPtr fetched);
	}

	public interface IEnumPins
	{
		int Next(int count, IPin[] pins, IntPtr fetched);
	}

	public interface ISpecifyPropertyPages
	{
		int GetPages(out DsCAUUID pages);
	}

	public interface IAMVfwCompressDialogs
	{
		int ShowDialog(VfwCompressDialogs dialog, IntPtr owner);
	}

	public interface IFileSinkFilter
	{
	}

	public interface IConfigAsfWriter
	{
		int ConfigureFilterUsingProfileGuid(Guid profile);
	}

	public interface ICaptureGraphBuilder2
	{
		int SetFiltergraph(IGraphBuilder graph);
		int SetOutputFileName(MediaSubType type, string fileName, out IBaseFilter multiplexer, out IFileSinkFilter sink);
		int RenderStream(PinCategory category, MediaType type, object source, IBaseFilter compressor, IBaseFilter renderer);
	}

	public interface IMediaControl
	{
		int Run();
		int Pause();
		int Stop();
		int StopWhenReady();
	}

	public interface IMediaEventEx
	{
		int SetNotifyWindow(IntPtr window, int message, IntPtr instanceData);
		int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout);
		int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2);
	}

	public interface IMediaSeeking
	{
		int GetCurrentPosition(out long position);
		int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags);
		int GetDuration(out long duration);
	}

	public interface IVideoWindow
	{
		int put_Visible(OABool visible);
		int put_Owner(IntPtr owner);
		int put_WindowStyle(WindowStyle style);
		int SetWindowPosition(int left, int top, int width, int height);
		int NotifyOwnerMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam);
		int get_Width(out int width);
		int get_Height(out int height);
	}
}
