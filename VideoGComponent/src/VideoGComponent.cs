using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DAQ;
using DirectShowLib;
using FendaRel;
using VideoCapture;

namespace VideoGComponent
{
    /// <summary>
    /// The video viewer. While the main window's video mode is Display or Record its window shows
    /// the camera; in Record mode a recording of the data file is accompanied by a video file
    /// beside it (the data file's name and ".asf"), which is replayed with the file, following
    /// the other viewers' position and moving it from its seek bar.
    /// </summary>
    public class VideoGComponent : ViewerGComponent
    {
        private readonly VideoGComponentForm2 m_Form;
        private VideoGComponentConfiguration m_Configuration;
        private VideoModes m_VideoMode;
        private IoGComponent m_IoGComponent;
        private Capture m_Capture;

        public VideoGComponent()
        {
            m_Form = new VideoGComponentForm2();
            m_Form.TargetGComponent = this;
            // the form becomes a child of the main window, whose video mode it then follows
            m_Form.ParentChanged += FormParentChangedHandler;
            m_Configuration = new VideoGComponentConfiguration();
        }

        public override void Init()
        {
            m_Configuration.Name = Name;
            m_Form.Init();
            m_IoGComponent = GetIoGComponent();
            m_IoGComponent.OnStartRecording += IoStartRecordingHandler;
            m_IoGComponent.OnStopRecording += IoStopRecordingHandler;
        }

        public override GComponentForm GetDisplayForm()
        {
            return m_Form;
        }

        public override ConfigurationDataBase GetConfiguration()
        {
            return m_Configuration;
        }

        public override void Configure(ConfigurationDataBase configuration)
        {
            m_Configuration = (VideoGComponentConfiguration)configuration;
            m_Configuration.Name = Name;
            OnConfigurationChanged(this);
        }

        /// <summary>
        /// A data file opened for replay brings its video, if it has one; closing it returns to
        /// the camera. Play runs the video, every other replay mode pauses it.
        /// </summary>
        public override OperationModes OperationMode
        {
            get { return base.OperationMode; }
            set
            {
                bool wasReplaying = IsReplay(base.OperationMode);
                base.OperationMode = value;
                if (IsReplay(value) && !wasReplaying)
                {
                    OpenVideoOfReplayFile();
                }
                else if (!IsReplay(value) && wasReplaying)
                {
                    StopCapture();
                    ShowCamera();
                }

                if (value == OperationModes.PlayRunning)
                    m_Capture?.start();
                else if (IsReplay(value))
                    m_Capture?.pause();
            }
        }

        public override void SetPosition(TimeSpan time)
        {
            m_Capture?.setPosition(time);
        }

        public TimeSpan GetPosition()
        {
            return m_Capture.getPosition();
        }

        /// <summary>
        /// The user moved the video: the other viewers, and with them the replay, follow.
        /// </summary>
        public void VideoPositionChanged(TimeSpan position)
        {
            raise_OnNewPosition(this, position);
        }

        public void SetPreviewWindow(Form window)
        {
            m_Capture?.setupVideoWindow2(window);
        }

        public void SetVideoControlPosInPreviewWindow(int left, int top, int width, int height)
        {
            m_Capture?.setVideoControlPos(left, top, width, height);
        }

        public void HandleGraphEventOnPreviewWindow()
        {
            m_Capture?.handleGraphEventOfPreviewWindow();
        }

        public void NotifyOwnerOfVideoControlMessage(ref Message message)
        {
            m_Capture?.notifyOwnerOfVideoControlMessage(ref message);
        }

        private static bool IsReplay(OperationModes mode)
        {
            return mode == OperationModes.PlayPausedEndOfSource || mode == OperationModes.PlayRunning || mode == OperationModes.PlayPaused;
        }

        private void FormParentChangedHandler(object sender, EventArgs e)
        {
            MainForm mainForm = m_Form.MdiParent as MainForm;
            if (mainForm != null)
                mainForm.VideoModeChanged += VideoModeChangedHandler;
        }

        private void VideoModeChangedHandler(VideoModes videoMode)
        {
            m_VideoMode = videoMode;
            if (videoMode == VideoModes.Off)
                StopCapture();
            // the camera is shown unless a file's video is
            if (m_Capture == null)
                ShowCamera();
        }

        private void IoStartRecordingHandler(GIoTrigger trigger)
        {
            if (m_VideoMode == VideoModes.Record)
                StartCamera(m_IoGComponent.GetFileName() + ".asf");
        }

        private void IoStopRecordingHandler(GIoTrigger trigger, string detailedReason)
        {
            // the time limit stops a recording from the recording thread
            if (m_Form.InvokeRequired)
                m_Form.Invoke(new GIoStopRecording(IoStopRecordingHandler), trigger, detailedReason);
            else if (m_VideoMode == VideoModes.Record)
                StartCamera(null);
        }

        /// <summary>
        /// The camera's picture in the window while video is on; the window is hidden while it is
        /// off.
        /// </summary>
        private void ShowCamera()
        {
            if (m_VideoMode == VideoModes.Off)
                m_Form.Hide();
            else
            {
                StartCamera(null);
                m_Form.Show();
            }
        }

        /// <summary>
        /// The camera chosen in the configuration, previewed and, given a file name, recorded to
        /// that file.
        /// </summary>
        private void StartCamera(string fileName)
        {
            StopCapture();
            DsDevice video = Choose(Capture.getAvailableVideoCaptureDevices(), m_Configuration.VideoDevice);
            DsDevice audio = Choose(Capture.getAvailableAudioCaptureDevices(), m_Configuration.AudioDevice);
            ProfileAsf[] profiles = Capture.getAvailableProfileAsf();
            var capture = new Capture(video, audio, profiles.FirstOrDefault(p => p.Guid == m_Configuration.Profile) ?? profiles[0]);
            capture.setupRecord(video, fileName);
            Attach(capture);
            capture.start();
        }

        private static DsDevice Choose(DsDevice[] devices, string name)
        {
            return devices.FirstOrDefault(d => d.Name == name) ?? devices.FirstOrDefault();
        }

        private void OpenVideoOfReplayFile()
        {
            StopCapture();
            string fileName = m_IoGComponent.GetFileName() + ".asf";
            if (File.Exists(fileName))
            {
                var capture = new Capture(null, null, null);
                capture.setupReplay(fileName);
                Attach(capture);
                raise_ReplayDataAvailable(this, EventArgs.Empty);
            }
            else
            {
                m_Form.Hide();
            }
        }

        private void Attach(Capture capture)
        {
            m_Capture = capture;
            m_Form.SetupSeekBar(capture.getDuration());
            capture.setupVideoWindow2(m_Form);
        }

        private void StopCapture()
        {
            if (m_Capture != null)
            {
                m_Form.EnableSeekBarAndTimer(false);
                m_Capture.Dispose();
                m_Capture = null;
            }
        }
    }
}
