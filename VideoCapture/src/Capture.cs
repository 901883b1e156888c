/*
 * Drives one DirectShow filter graph at a time, either a camera preview or recording graph built
 * by setupRecord and setupGraph, or a file playback graph built by setupReplay. The setup method
 * stores the graph's control, event, window and seeking interfaces in fields, and start, pause,
 * stop, the position methods and the window methods then work on whichever graph was set up last.
 * The owning form has to pass its handle to setupVideoWindow2, forward WM_GRAPHNOTIFY to
 * handleGraphEventOfPreviewWindow, and forward window messages to
 * notifyOwnerOfVideoControlMessage. The property page helpers walk graph filters and pins to open
 * their dialogs. dispose, which IDisposable.Dispose reaches, stops the graph and releases
 * everything.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using DirectShowLib;


namespace VideoCapture
{
    public partial class Capture : IDisposable
    {
        /// <summary>
        /// Set by the constructor and replaced by setupRecord; showPropertyVideoCaptureSource finds
        /// the source filter by this device's Name.
        /// </summary>
        public DsDevice device_video_;
        /// <summary>
        /// Must be non-null before setupRecord is called with a file name, because setupGraph adds
        /// this device as the audio source of the recording.
        /// </summary>
        public DsDevice device_audio_;
        public ProfileAsf profile_;

        /// <summary>
        /// Graph built by setupReplay from a file; graph_builder_ holds the capture graph instead.
        /// </summary>
        private IGraphBuilder playback_graph_;
        private IFilterGraph2 graph_builder_;
        private IBaseFilter asf_writer_;
        /// <summary>
        /// After a recording setup this holds the audio source filter, because setupGraph reuses
        /// one local for both sources; after a preview-only setup it holds the video source.
        /// </summary>
        private IBaseFilter capture_filter_;
        private IVideoWindow video_window_;
        private IMediaEventEx media_event_ex_;
        private IMediaControl media_ctrl_;
        /// <summary>
        /// Only setupReplay sets this, so the position and duration methods, and the height trim in
        /// setVideoControlPos, apply only to playback graphs.
        /// </summary>
        private IMediaSeeking media_seeking_;

        /// <summary>
        /// True only between a successful Run and the next pause or stop; start and pause use it to
        /// skip redundant calls.
        /// </summary>
        private bool is_running_;
        /// <summary>
        /// Running Object Table registration of the capture graph; it is disposed in
        /// closeInterfaces.
        /// </summary>
        private DsROTEntry rot_;

        /// <summary>
        /// Releases the two filters first, then closeInterfaces stops the graph and releases it.
        /// Each field is set to null, so a second call skips the filters that were already
        /// released.
        /// </summary>
        public void dispose()
        {
            // Only COM objects are released, here and in setupGraph and closeInterfaces: where
            // DirectShow is missing, the graph's objects are the managed stand-in's.
            if (capture_filter_ != null)
            {
                if (Marshal.IsComObject(capture_filter_)) Marshal.ReleaseComObject(capture_filter_);
                capture_filter_ = null;
            }
            if (asf_writer_ != null)
            {
                if (Marshal.IsComObject(asf_writer_)) Marshal.ReleaseComObject(asf_writer_);
                asf_writer_ = null;
            }
            GC.SuppressFinalize(this);
            closeInterfaces();
        }

        /// <summary>
        /// Only forwards to dispose.
        /// </summary>
        private void gd()
        {
            dispose();
        }

        /// <summary>
        /// Only stores the devices and profile; no graph exists until setupReplay or setupRecord
        /// runs, so the control methods do nothing until then.
        /// </summary>
        public Capture(DsDevice video, DsDevice audio, ProfileAsf profile)
        {
            device_video_ = video;
            device_audio_ = audio;
            profile_ = profile;
        }

        /// <summary>
        /// Start capturing or replay.
        /// </summary>
		public void start()
        {
            // Run is called only if the flag is false and a graph has been set up. The flag is set
            // after Run, so if Run fails the flag stays false and a later start retries.
            if (!is_running_)
                if (media_ctrl_ != null)
                {
                    DsError.ThrowExceptionForHR(media_ctrl_.Run());
                    is_running_ = true;
                }

        }

        /// <summary>
        /// Pause capturing or replay.
        /// </summary>
        public void pause()
        {
            if (is_running_)
                if (media_ctrl_ != null)
                {
                    // The flag is cleared before Pause, so if Pause throws, the object still
                    // counts as not running and start will call Run again.
                    is_running_ = false;
                    DsError.ThrowExceptionForHR(media_ctrl_.Pause());
                }
        }

        /// <summary>
        /// Stop capturing or replay.
        /// </summary>
        public void stop()
        {
            // A paused graph is stopped too, so a recording paused before is ended.
            if (media_ctrl_ != null)
            {
                // The flag is cleared before Stop, matching pause.
                is_running_ = false;
                // Unlike start and pause, this ignores is_running_, so a graph that was already
                // stopped gets Stop again.
                DsError.ThrowExceptionForHR(media_ctrl_.Stop());
            }
        }

        /// <summary>
        /// Get the actual position in milliseconds.
        /// </summary>
        /// <returns><see langword="-2"/> if the playback position is not avaiable.</returns>
        public TimeSpan getPosition()
        {
            // The sentinel is -2 ticks, not -2 milliseconds, so callers must compare against
            // TimeSpan(-2).
            TimeSpan result = new TimeSpan(-2);
            IMediaSeeking media_seeking = media_seeking_;
            if (media_seeking is null)
            {
                return result;
            }
            long time = 0;
            // DirectShow reports the position in 100-nanosecond units.
            DsError.ThrowExceptionForHR(media_seeking.GetCurrentPosition(out time));
            // Multiplying by 0.0001 gives milliseconds, for example 50,000,000 units becomes 5,000
            // ms.
            return TimeSpan.FromMilliseconds(time * 0.0001);
        }

        /// <summary>
        /// Set the position of the media to the value given.
        /// </summary>
        /// <param name="time">The new position of the media.</param>
        public void setPosition(TimeSpan time)
        {
            if (media_seeking_ != null)
            {
                // A negative position is clamped to zero before it is converted.
                if (time.TotalMilliseconds < 0)
                {
                    time = new TimeSpan();
                }
                // Milliseconds times 10,000 gives 100-ns units, for example 2 s becomes 2,000 ms
                // and then 20,000,000.
                DsLong start = new DsLong((long)(time.TotalMilliseconds * 10000));
                // The stop position is set 500,000,000 ms past the start, which keeps playback
                // from ending at a nearby stop point; for a start of 0 the stop is
                // 5,000,000,000,000 units.
                DsLong end = new DsLong((long)((time.TotalMilliseconds + 500000000.0) * 10000));
                DsError.ThrowExceptionForHR(media_seeking_.SetPositions(start, AMSeekingSeekingFlags.AbsolutePositioning, end, AMSeekingSeekingFlags.AbsolutePositioning));
            }
        }

        /// <summary>
        /// Get the length of the any video in milliseconds.
        /// </summary>
        public TimeSpan getDuration()
        {
            IMediaSeeking media_seeking = media_seeking_;
            if (media_seeking is null)
            {
                return TimeSpan.FromSeconds(0.0);
            }

            long time;
            // The HRESULT is not checked; time is only used as returned.
            media_seeking.GetDuration(out time);
            // Dividing by 10,000 converts 100-ns units to milliseconds.
            return TimeSpan.FromMilliseconds(time / 10000.0);
        }

        /// <summary>
        /// Start property page of ASF writer
        /// </summary>
        public void showPropertyWriter()
        {
            // Checks the capture graph but passes asf_writer_. In a preview-only graph that is
            // null, and the call ends at the NODSPROPERTYPAGE message box.
            if (graph_builder_ != null)
            {
                displayPropertyPage(IntPtr.Zero, asf_writer_);
            }
        }

        /// <summary>
        /// Start property page of Camera pins
        /// </summary>
        public void showPropertyPageCameraPins()
        {
            // The pin pages are for the first enumerated camera, not device_video_. Afterwards the
            // graph is stopped, running or paused.
            displayPropertyPageCameraPins();
            // Stopping happens only when a capture graph has been built.
            if (capture_filter_ != null)
            {
                stop();
            }
        }

        /// <summary>
        /// Start property page for video source
        /// </summary>
        public void showPropertyVideoCaptureSource()
        {
            DsDevice device = device_video_;
            if (device != null)
            {
                // Matching is done by the friendly name that setupGraph gave the filter when
                // adding it, which is the device Name.
                displayPropertyPageFilters(graph_builder_, device.Name);
            }
        }

        /// <summary>
        /// Start property page of audio source
        /// </summary>
        public void showPropertyAudioCaptureSource()
        {
            DsDevice device = device_audio_;
            if (device != null)
            {
                displayPropertyPageFilters(graph_builder_, device.Name);
            }
        }

        public void showPropertyVideoRenderer()
        {
            IFilterGraph2 graph = graph_builder_;
            if (graph != null)
            {
                // The renderer is found by that exact filter name; if no filter in the graph has
                // it, nothing is shown.
                displayPropertyPageFilters(graph, "Video Renderer");
            }
        }

        public void showPropertyPins()
        {
            IFilterGraph2 graph = graph_builder_;
            if (graph != null)
            {
                // Opens a page, or logs that none exists, for every pin of every filter in the
                // capture graph.
                displayPropertyPagePins(graph);
            }
        }

        /// <summary>
        /// Set the size of the video window.
        /// </summary>
        public void setVideoControlPos(int left, int top, int width, int height)
        {
            IVideoWindow vw = video_window_;
            if (vw != null)
            {
                if (media_seeking_ != null)
                {
                    // In playback mode, 29 pixels are taken off the height; preview and recording
                    // graphs get the full height.
                    height -= 29;
                }
                // The height is clamped to at least 1, for example a 20-pixel height in playback
                // gives -9, which becomes 1.
                vw.SetWindowPosition(left, top, width, (height < 1 ? 1 : height));
            }
        }

        /// <summary>
        /// Set the playing in the developers form.
        /// </summary>
        public void setupVideoWindow2(Form window)
        {
            if (video_window_ != null && window != null)
            {
                IntPtr window_handle = window.Handle;
                // The video window becomes a child of the form, so it moves and clips with the
                // form's client area.
                DsError.ThrowExceptionForHR(video_window_.put_Owner(window_handle));
                DsError.ThrowExceptionForHR(video_window_.put_WindowStyle(((WindowStyle)(WindowStyle.Child | WindowStyle.ClipChildren))));

                // Use helper function to position video window in client rect 
                // of main application window
                window_handle = window.Handle;
                // From now on the graph posts WM_GRAPHNOTIFY to the form, and the form should
                // answer it by calling handleGraphEventOfPreviewWindow. This uses media_event_ex_
                // without a null check; it is set together with video_window_ by both setup
                // methods.
                int hir = media_event_ex_.SetNotifyWindow(window_handle, WM_GRAPHNOTIFY, IntPtr.Zero);
                DsError.ThrowExceptionForHR(hir);
                DsError.ThrowExceptionForHR(hir);

                Size client_size = window.ClientSize;

                // Fills the whole client area, with the playback trim applied by
                // setVideoControlPos.
                setVideoControlPos(0, 0, window.ClientSize.Width, client_size.Height);

                // Make the video window visible, now that it is properly positioned
                video_window_.put_Visible(OABool.True);

                // Give parent window the focus for keyboard actions
                if (window.Parent != null && !window.Parent.Focused)
                    window.Parent.Focus();
            }

        }

        /// <summary>
        /// Call this function when a graph event occurs.
        /// It checks what occured and perform actions, for example
        /// stop capturing if the recording stop
        /// </summary>
        public void handleGraphEventOfPreviewWindow()
        {
            // Drains the event queue without waiting (timeout 0). The loop exits on the first
            // GetEvent that returns non-zero, which means the queue is empty. Nothing is stopped
            // here; events are only logged.
            EventCode code = 0;
            IntPtr param;
            IntPtr param1;
            IMediaEventEx media_event_ex = media_event_ex_;
            if (media_event_ex != null && media_event_ex.GetEvent(out code, out param, out param1, 0) == 0)
            {
                while (true)
                {
                    // Each event's parameters are freed as it is taken, before its code is
                    // checked.
                    DsError.ThrowExceptionForHR(media_event_ex_.FreeEventParams(code, param, param1));
                    ConsoleColor color = Console.ForegroundColor;
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    // Only Complete, UserAbort and ErrorAbort are printed; other codes are removed
                    // from the queue silently.
                    switch (code)
                    {
                        case EventCode.Complete:
                            Console.WriteLine("Media event: Complete");
                            break;

                        case EventCode.UserAbort:
                            Console.WriteLine("Media event: User Abort");
                            break;

                        case EventCode.ErrorAbort:
                            Console.WriteLine("Media event: Error Abort");
                            break;
                    }
                    // The console color is restored after every event, whether or not it was
                    // printed.
                    Console.ForegroundColor = color;
                    if (media_event_ex_.GetEvent(out code, out param, out param1, 0) != 0)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// If you move your window, you must notify the video control object with this 
        /// function.
        /// </summary>
        public void notifyOwnerOfVideoControlMessage(ref Message message)
        {
            if (video_window_ != null)
            {
                IntPtr lparam;
                IntPtr wparam;
                lparam = message.LParam;
                wparam = message.WParam;
                IntPtr hwnd = message.HWnd;
                // Passes the form's message on unchanged so the child video window can react to
                // owner changes such as moves and palette changes.
                video_window_.NotifyOwnerMessage(hwnd, message.Msg, wparam, lparam);
            }
        }


        /// <summary>
        /// Set up the play window
        /// Create a filter graph for playback mode
        /// and query the interfaces needed for playback control
        /// </summary>
        /// <param name="file_name"></param>
        public void setupReplay(string file_name)
        {
            try
            {
                Console.Write("Setup Video PlaybackGraph ...");
                // RenderFile builds the whole decode and render chain for the file inside this new
                // graph.
                IGraphBuilder graph_builder = (IGraphBuilder)new FilterGraph();
                playback_graph_ = graph_builder;
                DsError.ThrowExceptionForHR(graph_builder.RenderFile(file_name, null));

                IGraphBuilder playback_graph = playback_graph_;

                // All four interfaces are casts on the same graph object.
                video_window_ = (IVideoWindow)playback_graph;
                media_event_ex_ = (IMediaEventEx)playback_graph;
                IMediaControl media_control = (IMediaControl)playback_graph;
                media_ctrl_ = media_control;
                media_seeking_ = (IMediaSeeking)playback_graph;
                // StopWhenReady and then Pause leave the graph paused on its first frame;
                // is_running_ stays false, so the next start runs it.
                media_control.StopWhenReady();
                media_ctrl_.Pause();
                is_running_ = false;
            }
            catch (Exception ex)
            {
                // A failure is logged but not rethrown. Fields that were set before the failure
                // are released, and the control methods then do nothing or act on what is left.
                dispose();
                Console.WriteLine("\nException " + ex.ToString());
            }
            finally
            {
                Console.WriteLine(" ...finished");
            }
        }

        /// <summary>
        /// Set up the capture window
        /// </summary>
        public void setupRecord(DsDevice device, string file_name)
        {
            Console.Write("Setup VideoRecord Graph ...");
            // device_video_ is replaced before the graph is built, so the property page lookups
            // use this device even if setup fails.
            device_video_ = device;
            try
            {
                // Passing a file name builds a recording graph; null builds a preview-only graph.
                IFilterGraph2 graph_builder = setupGraph(device, file_name);
                graph_builder_ = graph_builder;
                IVideoWindow video_window = (IVideoWindow)graph_builder;
                video_window_ = video_window;
                if (video_window != null)
                {
                    // The window stays hidden until setupVideoWindow2 places it and makes it
                    // visible.
                    video_window.put_Visible(0);
                }
                IFilterGraph2 graph_builder2 = graph_builder_;
                IMediaControl media_control = (IMediaControl)graph_builder2;
                media_ctrl_ = media_control;
                media_event_ex_ = (IMediaEventEx)graph_builder2;
                IMediaControl media_control2 = media_control;
                // The graph ends stopped and is_running_ is false, so start runs it.
                // media_seeking_ is left unset for capture.
                media_control2.StopWhenReady();
                is_running_ = false;

            }
            catch (Exception ex)
            {
                dispose();
                Console.WriteLine("\nException " + ex.ToString());
            }
            finally
            {
                Console.WriteLine(" ...finished");
            }
        }

        /// <summary>
        /// Set up a capture graph with the ability to preview and record.
        /// </summary>
        private IFilterGraph2 setupGraph(DsDevice device, string file_name)
        {
            // Both sources and the ASF writer are added to the new graph, and capture pins are
            // connected to the writer. The preview pin goes to a default renderer. If a step
            // throws, the graph is not returned and the filter fields are not updated, while rot_
            // is already set.
            ICaptureGraphBuilder2 capture_graph_builder = null;
            IBaseFilter source_base_filter = null;
            IBaseFilter asf_base_filter = null;
            IFilterGraph2 capture_filter = (IFilterGraph2)new FilterGraph();
            // Registering the graph in the Running Object Table lets external graph tools see it
            // while it exists.
            rot_ = new DsROTEntry(capture_filter);
            try
            {
                capture_graph_builder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
                DsError.ThrowExceptionForHR(capture_graph_builder.SetFiltergraph(capture_filter));
                // The video source is added under the device's Name, which
                // displayPropertyPageFilters later searches for.
                DsError.ThrowExceptionForHR(capture_filter.AddSourceFilterForMoniker(device.Mon, null, device.Name, out source_base_filter));
                if (file_name != null)
                {
                    Console.Write(" capture ");
                    asf_base_filter = setupAsf(capture_graph_builder, file_name);
                    Console.Write(" preview ");
                    // The returned HRESULT of the video capture connection is stored but not
                    // checked.
                    int hr = capture_graph_builder.RenderStream(PinCategory.Capture, MediaType.Video, source_base_filter, null, asf_base_filter);
                    DsError.ThrowExceptionForHR(capture_graph_builder.RenderStream(PinCategory.Preview, MediaType.Video, source_base_filter, null, null));
                    // The audio device is added by reusing source_base_filter, which from here on
                    // refers to the audio source; the HRESULT is not checked.
                    int ht = capture_filter.AddSourceFilterForMoniker(device_audio_.Mon, null, device_audio_.Name, out source_base_filter);
                    DsError.ThrowExceptionForHR(capture_graph_builder.RenderStream(PinCategory.Capture, MediaType.Audio, source_base_filter, null, asf_base_filter));
                }
                else
                {
                    Console.Write(" preview ");
                    // In preview-only mode there is no writer and no audio source.
                    DsError.ThrowExceptionForHR(capture_graph_builder.RenderStream(PinCategory.Preview, MediaType.Video, source_base_filter, null, null));
                }
            }
            finally
            {
                if (capture_graph_builder != null)
                {
                    // The builder is only needed while connecting, so it is released in all cases;
                    // the graph itself stays referenced by the returned value.
                    if (Marshal.IsComObject(capture_graph_builder)) Marshal.ReleaseComObject(capture_graph_builder);
                }
            }
            capture_filter_ = source_base_filter;
            asf_writer_ = asf_base_filter;
            return capture_filter;
        }

        /// <summary>
        ///  Release the open interfaces
        /// </summary>
        private void closeInterfaces()
        {
            try
            {
                IFilterGraph2 graph_builder = graph_builder_;
                if (graph_builder != null || playback_graph_ != null)
                {
                    // The graph is stopped before the window and notifications are detached and
                    // before the graphs are released.
                    media_ctrl_.Stop();
                    is_running_ = false;
                }

            }
            // Washes out errors that sometimes may occur, if capturing is stopped before it fully started.
            catch (Exception) { }

            IDisposable disposable = rot_;
            if (disposable != null)
            {
                // Removes the graph from the Running Object Table.
                disposable.Dispose();
                rot_ = null;
            }
            IVideoWindow video_window = video_window_;
            if (video_window != null)
            {
                // The window is hidden and its owner cleared before the graph goes away.
                video_window.put_Visible(0);
                video_window_.put_Owner(IntPtr.Zero);
            }
            IMediaEventEx media_event_ex = media_event_ex_;
            if (media_event_ex != null)
            {
                // Passing a zero handle stops the graph posting WM_GRAPHNOTIFY to the form.
                media_event_ex.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
            }
            IFilterGraph2 graph_builder2 = graph_builder_;
            if (graph_builder2 != null)
            {
                if (Marshal.IsComObject(graph_builder2)) Marshal.ReleaseComObject(graph_builder2);
                graph_builder_ = null;
                media_event_ex_ = null;
                video_window_ = null;
            }
            IGraphBuilder playback_graph = playback_graph_;
            if (playback_graph != null)
            {
                if (Marshal.IsComObject(playback_graph)) Marshal.ReleaseComObject(playback_graph);
                // These are the same fields the capture branch clears, plus media_seeking_, which
                // only playback uses.
                graph_builder_ = null;
                media_event_ex_ = null;
                video_window_ = null;
                media_seeking_ = null;
            }
        }

        /// <summary>
        /// 32769 is 0x8001, one above WM_APP, the start of the message range Windows leaves to
        /// applications.
        /// </summary>
        public const int WM_GRAPHNOTIFY = 32769;

        /// <summary>
        /// Raise the filter property page.
        /// </summary>
        private void displayPropertyPage(IntPtr owner, IBaseFilter filter)
        {
            int hr;
            // Filters without ISpecifyPropertyPages fall back to the Video for Windows
            // configuration dialog.
            ISpecifyPropertyPages specify_property_pages = filter as ISpecifyPropertyPages;
            if (specify_property_pages == null)
            {
                displayPropertyVfwCompress(owner, filter);
            }
            else
            {
                FilterInfo filter_info;
                filter_info = new FilterInfo();
                // The filter info supplies the name used as the frame caption, plus a graph
                // reference that is released below.
                hr = filter.QueryFilterInfo(out filter_info);
                DsError.ThrowExceptionForHR(hr);

                DsCAUUID caGuid = new DsCAUUID();

                // GetPages returns a CoTaskMem array of page CLSIDs, which is freed after the
                // frame closes.
                hr = specify_property_pages.GetPages(out caGuid);
                DsError.ThrowExceptionForHR(hr);
                object fp = filter;
                // The frame is modal, so the code after it runs once the user closes the dialog.
                DllWrapper.OlePro32Wrapper.OleCreatePropertyFrame(owner, 0, 0, filter_info.achName, 1, ref fp, caGuid.cElems, caGuid.pElems, 0, 0, (IntPtr)0);
                Marshal.FreeCoTaskMem(caGuid.pElems);
                Marshal.ReleaseComObject(specify_property_pages);

                IFilterGraph graph = filter_info.pGraph;
                if (graph != null)
                {
                    Marshal.ReleaseComObject(graph);
                }
            }

        }

        /// <summary>
        /// Raise the filter property page.
        /// </summary>
        private void displayPropertyVfwCompress(IntPtr owner, IBaseFilter filter)
        {

            Console.WriteLine("Alex /@):");
            int hr;
            //Retrieves the IAMVfwCompressDialogs interface
            IAMVfwCompressDialogs compress_dialog = (IAMVfwCompressDialogs)filter;
            if (compress_dialog != null)
            {
                hr = compress_dialog.ShowDialog(VfwCompressDialogs.Config, owner);
                // A negative HRESULT means the dialog could not be shown; its value is appended to
                // the localized message.
                if (hr < 0)
                {
                    MessageBox.Show(ResourceController.getStringResource("NOVFWPROPERTYPAGE") + " " + hr);
                }
            }
            else
            {
                MessageBox.Show(ResourceController.getStringResource("NODSPROPERTYPAGE"));
            }
        }

        /// <summary>
        /// Raise the filter property page.
        /// </summary>
        private void displayPropertyPageFilters(IFilterGraph graph, string name)
        {
            if (graph != null)
            {

                IEnumFilters enum_filters;
                IBaseFilter[] filters;
                filters = new IBaseFilter[1];
                int hr = (graph.EnumFilters(out enum_filters));
                DsError.ThrowExceptionForHR(hr);

                // A zero pointer means the count of fetched items is not returned; the loop ends
                // when Next no longer returns S_OK.
                IntPtr fetched = (IntPtr)0;
                // The page is shown for each filter of the graph that has the given name.
                while (enum_filters.Next(1, filters, fetched) == 0)
                {
                    FilterInfo filter_info;
                    DsError.ThrowExceptionForHR(filters[0].QueryFilterInfo(out filter_info));
                    // Every filter with a matching name gets a page, one after another.
                    if (filter_info.achName == name)
                    {
                        displayPropertyPage(IntPtr.Zero, filters[0]);
                    }
                }
            }
        }

        private static void displayPropertyPagePin(IPin pin)
        {
            ISpecifyPropertyPages specify_property_pages = pin as ISpecifyPropertyPages;
            object fp = null;

            PinInfo pin_info = new PinInfo();
            // The pin info is read first so its name can be logged whether or not a page exists.
            pin.QueryPinInfo(out pin_info);

            Console.Write("  Pin:" + pin_info.name);
            if (specify_property_pages != null)
            {
                Console.WriteLine(" showing property dialog");
                // Show the page.  
                DsCAUUID caGUID = new DsCAUUID();

                DsError.ThrowExceptionForHR(specify_property_pages.GetPages(out caGUID));
                fp = pin;

                // Opens a modal frame captioned with the pin name.
                DllWrapper.OlePro32Wrapper.OleCreatePropertyFrame(IntPtr.Zero, 0, 0, pin_info.name, 1, ref fp, caGUID.cElems, caGUID.pElems, 0, 0, IntPtr.Zero);
                Marshal.FreeCoTaskMem(caGUID.pElems);
                Marshal.ReleaseComObject(specify_property_pages);

                // QueryPinInfo added a reference to the owning filter, which is released here;
                // this happens only on this branch.
                IBaseFilter filter = pin_info.filter;
                if (filter != null)
                {
                    Marshal.ReleaseComObject(filter);
                }
            }
            else
            {
                Console.WriteLine(" has no property dialog");
            }

        }

        /// <summary>
        /// Raise the filter property page.
        /// </summary>
        private void displayPropertyPagePins(IFilterGraph graph)
        {
            IEnumFilters enum_filters;
            IBaseFilter[] filters;
            filters = new IBaseFilter[1];
            IPin[] pins = new IPin[1];
            DsError.ThrowExceptionForHR(graph.EnumFilters(out enum_filters));
            IntPtr fetched = (IntPtr)0;
            // For each filter, its pins are walked one at a time using the same one-element
            // buffer.
            while (enum_filters.Next(1, filters, fetched) == 0)
            {
                IEnumPins enum_pins;
                DsError.ThrowExceptionForHR(filters[0].EnumPins(out enum_pins));
                while (enum_pins.Next(1, pins, fetched) == 0)
                {
                    displayPropertyPagePin(pins[0]);
                }
            }
        }


        /// <summary>
        /// Display the property pages for camera pins
        /// </summary>
        public static void displayPropertyPageCameraPins()
        {

            IFilterGraph graph;
            FilterInfo filter_info;
            // Only the first video input device is used; with no camera attached, index 0 throws
            // before the try block.
            ArrayList filter_list = new ArrayList(DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice));

            object result = null;
            DsDevice device = (DsDevice)filter_list[0];
            result = null;
            Guid base_iid = typeof(IBaseFilter).GUID;
            // Binding the moniker creates a new filter instance outside any graph, separate from
            // the one in capture_filter_.
            device.Mon.BindToObject(null, null, ref base_iid, out result);
            IBaseFilter base_filter = (IBaseFilter)result;
            filter_info = new FilterInfo();

            base_filter.QueryFilterInfo(out filter_info);

            IPin[] pins;
            uint fetched;
            try
            {
                pins = new IPin[1];

                Console.WriteLine("Filter:" + filter_info.achName);
                IEnumPins enum_pins = null;

                base_filter.EnumPins(out enum_pins);

                IntPtr p_int = default;
                fetched = 0;

                // Each pin of this standalone filter gets a page or a log line; an exception ends
                // the walk and is only logged.
                while (enum_pins.Next(1, pins, p_int) == 0)
                {
                    displayPropertyPagePin(pins[0]);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.ToString());

            }

            // Any graph reference returned by QueryFilterInfo is released.
            graph = filter_info.pGraph;

            if (graph != null)
            {
                Marshal.ReleaseComObject(graph);
            }
        }

        /// <summary>
        /// If you need a listing of all device filters in the system
        /// </summary>
        public static DsDevice[] getAvailableVideoCaptureDevices()
        {
            // Returns a new array on each call; DsDevice.Name is the value the setup methods use
            // to add and later find the filter.
            return DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
        }

        /// <summary>
        /// If you need a listing of all device filters in the system
        /// </summary>
        public static DsDevice[] getAvailableAudioCaptureDevices()
        {
            return DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice);
        }

        /// <summary>
        /// Builds a new 15-entry array on each call, pairing a fixed profile GUID with a display
        /// label; entries 13 and 14 are labelled as having no audio.
        /// </summary>
        public static ProfileAsf[] getAvailableProfileAsf()
        {
            var list = new ProfileAsf[15];
            list[0] = new ProfileAsf(new Guid(0x3510a862, 0x5850, 0x4886, 0x83, 0x5f, 0xd7, 0x8e, 0xc6, 0xa6, 0x40, 0x42), "Variable Bitrate fair");
            list[1] = new ProfileAsf(new Guid(0x0f10d9d3, 0x3b04, 0x4fb0, 0xa3, 0xd3, 0x88, 0xd4, 0xac, 0x85, 0x4a, 0xcc), "Variable Bitrate good");
            list[2] = new ProfileAsf(new Guid(0x048439ba, 0x309c, 0x440e, 0x9c, 0xb4, 0x3d, 0xcc, 0xa3, 0x75, 0x64, 0x23), "Variable Bitrate best");
            list[3] = new ProfileAsf(new Guid(0x3df678d9, 0x1352, 0x4186, 0xbb, 0xf8, 0x74, 0xf0, 0xc1, 0x9b, 0x6a, 0xe2), " 28kBit");
            list[4] = new ProfileAsf(new Guid(0x254e8a96, 0x2612, 0x405c, 0x80, 0x39, 0xf0, 0xbf, 0x72, 0x5c, 0xed, 0x7d), " 56kBit");
            list[5] = new ProfileAsf(new Guid(0xa2e300b4, 0xc2d4, 0x4fc0, 0xb5, 0xdd, 0xec, 0xbd, 0x94, 0x8d, 0xc0, 0xdf), "100kBit");
            list[6] = new ProfileAsf(new Guid(0xbbc75500, 0x33d2, 0x4466, 0xb8, 0x6b, 0x12, 0x2b, 0x20, 0x1c, 0xc9, 0xae), "256kBit");
            list[7] = new ProfileAsf(new Guid(0x29b00c2b, 0x09a9, 0x48bd, 0xad, 0x09, 0xcd, 0xae, 0x11, 0x7d, 0x1d, 0xa7), "384kBit");
            list[8] = new ProfileAsf(new Guid(0x74d01102, 0xe71a, 0x4820, 0x8f, 0x0d, 0x13, 0xd2, 0xec, 0x1e, 0x48, 0x72), "768kBit");
            list[9] = new ProfileAsf(new Guid(0xec298949, 0x639b, 0x45e2, 0x96, 0xfd, 0x4a, 0xb3, 0x2d, 0x59, 0x19, 0xc2), "PAL 700kBit");
            list[10] = new ProfileAsf(new Guid(0x9227c692, 0xae62, 0x4f72, 0xa7, 0xea, 0x73, 0x60, 0x62, 0xd0, 0xe2, 0x1e), "PAL 384kBit");
            list[11] = new ProfileAsf(new Guid(0x931d1bee, 0x617a, 0x4bcd, 0x99, 0x05, 0xcc, 0xd0, 0x78, 0x66, 0x83, 0xee), "NTSC 1400kBit");
            list[12] = new ProfileAsf(new Guid(0xc8c2985f, 0xe5d9, 0x4538, 0x9e, 0x23, 0x9b, 0x21, 0xbf, 0x78, 0xf7, 0x45), "NTSC 700kBit");
            list[13] = new ProfileAsf(new Guid(0x8c45b4c7, 0x4aeb, 0x4f78, 0xa5, 0xec, 0x88, 0x42, 0x0b, 0x9d, 0xad, 0xef), "28kBit no audio");
            list[14] = new ProfileAsf(new Guid(0x6E2A6955, 0x81DF, 0x4943, 0xBA, 0x50, 0x68, 0xA9, 0x86, 0xA7, 0x08, 0xF6), "56kBit no audio");
            return list;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Both dispose paths run the same cleanup; when disposing is false, nothing is
                // released.
                dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
