// Stand-in for DirectShow's filter graph and capture graph builder (DirectShowLib; outside code
// that cannot be had here). The graph runs its filters, plays a companion file back with a
// duration and a position that runs with the clock, and shows its video window as a plain
// black child window of its owner; it decodes and draws no picture and raises no graph events.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace DirectShowLib
{
	public class FilterGraph : IFilterGraph2, IMediaControl, IMediaEventEx, IMediaSeeking, IVideoWindow
	{
		private const int E_ABORT = unchecked((int)0x80004004);

		private readonly List<Filter> m_Filters = new List<Filter>();
		private readonly Control m_Window = new Panel { Name = "VideoRendererWindow", BackColor = Color.Black, Visible = false };

		// playback: the file's length, the position at the last seek and the time played since
		private long m_Duration;
		private long m_Start;
		private readonly Stopwatch m_Played = new Stopwatch();

		internal void Add(Filter filter)
		{
			filter.Graph = this;
			m_Filters.Add(filter);
		}

		public int EnumFilters(out IEnumFilters enumerator)
		{
			enumerator = new FilterEnumerator(m_Filters.ToArray());
			return 0;
		}

		public int RenderFile(string fileName, string playList)
		{
			try
			{
				m_Duration = AsfWriter.ReadLength(fileName);
			}
			catch (Exception e)
			{
				return e.HResult;
			}
			return 0;
		}

		public int AddSourceFilterForMoniker(Moniker moniker, object bindContext, string name, out IBaseFilter filter)
		{
			Guid id = typeof(IBaseFilter).GUID;
			object source;
			int hr = moniker.BindToObject(bindContext, null, ref id, out source);
			Add((Filter)source);
			filter = (IBaseFilter)source;
			return hr;
		}

		public int Run()
		{
			m_Played.Start();
			m_Filters.ForEach(f => f.Run());
			return 0;
		}

		public int Pause()
		{
			m_Played.Stop();
			m_Filters.ForEach(f => f.Pause());
			return 0;
		}

		public int Stop()
		{
			return Pause();
		}

		public int StopWhenReady()
		{
			return Stop();
		}

		public int SetNotifyWindow(IntPtr window, int message, IntPtr instanceData)
		{
			return 0;
		}

		public int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout)
		{
			code = 0;
			param1 = param2 = IntPtr.Zero;
			return E_ABORT;
		}

		public int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2)
		{
			return 0;
		}

		public int GetCurrentPosition(out long position)
		{
			position = Math.Min(m_Start + m_Played.Elapsed.Ticks, m_Duration);
			return 0;
		}

		/// <summary>
		/// Moves the position, kept within the file; the stop position is not modelled.
		/// </summary>
		public int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags)
		{
			m_Start = Math.Max(0, Math.Min(current.Value, m_Duration));
			if (m_Played.IsRunning)
				m_Played.Restart();
			else
				m_Played.Reset();
			return 0;
		}

		public int GetDuration(out long duration)
		{
			duration = m_Duration;
			return 0;
		}

		public int put_Visible(OABool visible)
		{
			m_Window.Visible = visible == OABool.True;
			return 0;
		}

		public int put_Owner(IntPtr owner)
		{
			m_Window.Parent = Control.FromHandle(owner);
			return 0;
		}

		public int put_WindowStyle(WindowStyle style)
		{
			return 0;
		}

		public int SetWindowPosition(int left, int top, int width, int height)
		{
			m_Window.SetBounds(left, top, width, height);
			return 0;
		}

		public int NotifyOwnerMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam)
		{
			return 0;
		}

		public int get_Width(out int width)
		{
			width = m_Window.Width;
			return 0;
		}

		public int get_Height(out int height)
		{
			height = m_Window.Height;
			return 0;
		}
	}

	public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
	{
		private FilterGraph m_Graph;

		public int SetFiltergraph(IGraphBuilder graph)
		{
			m_Graph = (FilterGraph)graph;
			return 0;
		}

		public int SetOutputFileName(MediaSubType type, string fileName, out IBaseFilter multiplexer, out IFileSinkFilter sink)
		{
			var writer = new AsfWriter(fileName);
			m_Graph.Add(writer);
			multiplexer = writer;
			sink = writer;
			return 0;
		}

		/// <summary>
		/// Connects the source's stream to the renderer given (the file writer records it) or,
		/// with none, to the graph's video window.
		/// </summary>
		public int RenderStream(PinCategory category, MediaType type, object source, IBaseFilter compressor, IBaseFilter renderer)
		{
			var writer = renderer as AsfWriter;
			if (writer != null)
				writer.Streams.Add(((Filter)source).Name);
			return 0;
		}
	}
}
