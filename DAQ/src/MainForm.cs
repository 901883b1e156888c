/*
 * Acts as the application's main MDI window: it connects the tool strip, main menu and status
 * strip to the controllers that run acquisition, recording, replay and configuration. The
 * constructor builds the strips, bootstraps the controllers and subscribes to their events, then
 * loads a configuration chosen from the command line. A user action becomes an
 * OperationModeChangeAction on the OperationModeController, and ApplyOperationMode then pushes the
 * resulting mode to every strip, the viewers, the keyboard marker and the IO controller. The
 * form's public events tell subscribed components to start or stop display, recording or replay.
 * Handlers that can run off the UI thread marshal back through Invoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Alsabex.Utils;
using FendaRel;
using GMobiLabPlusToHdf5Converter;

namespace DAQ
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Computed on every read, so it follows the current client size and strip heights rather
        /// than a cached value.
        /// </summary>
        public Size MaxChildWindosSize
        {
            // The name is kept exactly as spelled; any change must also be made wherever the
            // property is read.
            get { return GetMaxChildWindowSize(); }
        }

        #region events and delegates

        /// <summary>
        /// Each public event has zero or more subscribers, so every raise uses the null-conditional
        /// form. Most events relay tool strip or menu clicks unchanged; the start and stop events
        /// are raised as part of mode changes in the handlers below.
        /// </summary>
        public event AutoScaleModeChangedDelegate OnAutoScaleModeChanged;

        public event VideoModeChangedDelegate VideoModeChanged;

        public event DaqFileEventDelegate OnNewFileLoaded;

        public event DaqFileEventDelegate OnNewFileSaved;

        public event DaqEventDelegate OnAutoScaleGlobal;

        public event DaqEventDelegate OnAutoScaleIndividual;

        public event DaqEventDelegate OnAutoScaleOffsetOnly;

        /// <summary>
        /// Raised by PlayHandler for live display and by RecordHandler when recording starts from a
        /// mode other than live display.
        /// </summary>
        public event DaqEventDelegate OnStartDisplay;

        public event DaqEventDelegate OnPauseDisplay;

        /// <summary>
        /// Raised on an abnormal acquisition stop during any record mode and when starting a
        /// recording throws.
        /// </summary>
        public event DaqEventDelegate OnStopRecording;

        public event DaqEventDelegate OnStartRecording;

        public event DaqEventDelegate OnStartReplay;

        public event DaqEventDelegate OnPauseReplay;

        /// <summary>
        /// Raised by CloseDataFileHandler, so closing a file always resets replay state in the
        /// subscribers.
        /// </summary>
        public event DaqEventDelegate OnStopReplay;

        public event DaqBooleanEventDelegate ShowDigitalInOutChanged;

        public event ChannelsToDisplayChangedDelegate OnChannelsToDisplayChanged;

        public event UserSetNewPositionDelegate OnUserSetNewPosition;

        /// <summary>
        /// Subscribers can veto a new time scale by setting Cancel on the passed CancelEventArgs;
        /// UpdateXAxisScaling then shows an error and leaves the tool strip value unchanged.
        /// </summary>
        public event XAxisScalingChangingDelegate OnXAxisScalingChanging;

        /// <summary>
        /// Raised only after no subscriber vetoed the matching changing event.
        /// </summary>
        public event XAxisScalingChangedDelegate OnXAxisScalingChanged;

        public event ZoomFactorChangedDelegate OnZoomFactorChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes g.Recorder
        /// </summary>                
        public MainForm(Form splashScreen, string[] args)
        {
            // Any exception during construction disposes the partly built form and is rethrown to
            // the caller.
            try
            {
                // Startup message boxes are parented to the splash screen until configuration is
                // loaded; the parent is cleared again at the end of the try block.
                MessageBoxes.BackForm = splashScreen;

                // Both controllers must exist before Bootstrap runs, because Bootstrap binds the
                // recently used file list to the menu and handlers rely on the mode controller.
                m_OperationModeController = new OperationModeController();
                m_RecentlyUsedFilesController = new RecentlyUsedFilesController();
                
                // Only the form itself is set up here; the strips are made in
                // CustomInitialization.
                InitializeComponent();

                // The strips must exist before Bootstrap, which hands them the GComponent
                // configurator and builds the MenuController on the main menu strip.
                CustomInitialization();

                // Bootstrap subscribes ConfigurationLoadedHandler, so it runs before any of the
                // configuration loads below.
                Bootstrap();
                // A leading backslash-d followed by exactly one path loads that setup file; a
                // backslash-question mark shows usage. Every other case, including a wrong
                // argument count, a missing file or an unknown flag, shows a message and falls
                // back to LoadInitialConfiguration. Example: arguments backslash-d and an existing
                // "setup.xml" reach LoadConfiguration with "setup.xml".
                if (args.Length > 0)
                    try
                    {
                        if (args[0].Equals("\\d"))
                        {
                            // The path argument is missing or extra arguments follow, so usage is
                            // shown and the last configuration is loaded.
                            if (args.Length != 2)
                            {
                                MessageBoxes.DisplayInfoMessageBox(m_ResourceController.GetStringResource("NoConfigFile") +
                                                                   "\n" +
                                                                   m_ResourceController.GetStringResource("Usage") +
                                                                   "\n" +
                                                                   m_ResourceController.GetStringResource(
                                                                       "LoadingLastConfiguration"));
                                ApplicationConfigurator.LoadInitialConfiguration();
                            }
                            else
                        if (new FileInfo(args[1]).Exists)
                            {
                                // The second argument is false here, as it is in LoadSetupHandler.
                                ApplicationConfigurator.LoadConfiguration(args[1], false);
                                // A conversion the user cancelled loads nothing; the last configuration is used then.
                                if (ApplicationConfigurator.GComponentConfiguration == null)
                                    ApplicationConfigurator.LoadInitialConfiguration();
                            }
                            else
                            {
                                // The named file does not exist, so its path is shown and the last
                                // configuration is loaded instead.
                                MessageBoxes.DisplayInfoMessageBox(m_ResourceController.GetStringResource("ConfigNotExist") +
                                                                   args[1] + "\n" +
                                                                   m_ResourceController.GetStringResource(
                                                                       "LoadingLastConfiguration"));
                                ApplicationConfigurator.LoadInitialConfiguration();
                            }
                        }
                        else
                            if (args[0].Equals("\\?"))
                        {
                            // Usage is shown and startup carries on with the last configuration.
                            MessageBoxes.DisplayInfoMessageBox(m_ResourceController.GetStringResource("Usage") + "\n");
                            ApplicationConfigurator.LoadInitialConfiguration();
                        }
                        else
                        {
                            // Any other first argument is treated as unknown.
                            MessageBoxes.DisplayInfoMessageBox(m_ResourceController.GetStringResource("UnkownParameter") +
                                                               "\n" +
                                                               m_ResourceController.GetStringResource("Usage") + "\n" +
                                                               m_ResourceController.GetStringResource(
                                                                   "LoadingLastConfiguration"));
                            ApplicationConfigurator.LoadInitialConfiguration();
                        }
                    }
                    catch (Exception except)
                    {
                        // Any exception while parsing or loading ends here. The file name is
                        // appended only when a second argument exists, and the last configuration
                        // is loaded after the message.
                        MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource(
                            "ErrorLoadingStartConfiguration") + (args.Length > 1 ? args[1] : "") +
                                                            "\n\rReason:" + except.Message + "\n\r" +
                                                            m_ResourceController.GetStringResource(
                                                                "PressOkLoadLastConfiguration"));
                        // This call sits outside the inner try, so an exception from it reaches
                        // the outer catch and disposes the form.
                        ApplicationConfigurator.LoadInitialConfiguration();
                    }
                else
                {
                    // No arguments: the last configuration is loaded directly.
                    ApplicationConfigurator.LoadInitialConfiguration();
                }
                // The recently used list comes from whichever configuration ended up loaded on the
                // paths above.
                m_RecentlyUsedFilesController.SetFileList(ApplicationConfigurator.Configuration.RecentlyUsedFiles);
                // Window placement is applied only after the configuration it reads has been
                // loaded.
                SetMainWindowProperties();

                // Later message boxes are no longer tied to the splash screen.
                MessageBoxes.BackForm = null;
            }
            catch
            {
                // Dispose runs before the rethrow so the controls and strips built so far are
                // released.
                Dispose();
                // The original exception and stack trace reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Intercepts a keydown event
        /// </summary>
        /// <param name="msg">the window message</param>
        /// <param name="keyData">the key that was pressed</param>
        /// <returns>true if we handled the key</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The keyboard marker sees every command key first; when it reports the key as
            // handled, nothing else sees it.
            if (null != m_KeyboardMarkerGComponent && m_KeyboardMarkerGComponent.KeyPressed(keyData))
                return true;
           
            // Arrow keys change the time scale only when the main menu is not active and focus is
            // outside the tool strip, so they still move through menus and tool strip controls.
            if (!m_MainMenuToolStrip.Activated && !m_ToolStrip.ContainsFocus)
            {
                switch (keyData)
                {
                    case Keys.Left:
                        // Left shrinks the time scale.
                        m_ToolStrip.DecrementXAxisScaling();
                        return true;

                    case Keys.Right:
                        // Right grows the time scale.
                        m_ToolStrip.IncrementXAxisScaling();
                        return true;
                }
            }

            // Other keys, and arrows while the menu or tool strip has focus, follow normal form
            // handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When FeatureTest.Failed is set, the form closes with no prompt and without checking
            // the mode.
            if (FeatureTest.Failed)
                return;

            // Idle and no-device modes ask for confirmation; live display and every record mode
            // block closing; paused replay asks and closes the data file on OK. Modes not listed,
            // such as PlayRunning, fall through, and the close goes ahead without a prompt.
            switch (m_OperationModeController.CurrentMode)
            {
                case OperationModes.NoDevice:
                case OperationModes.Idle:
                {
                    // Button2 is Cancel, so pressing Enter keeps the application open.
                    if (
                        MessageBox.Show(m_ResourceController.GetStringResource("PressOkToClose"), "Info",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) ==
                        DialogResult.Cancel)
                    {
                        // Cancelling here also skips FormClosed, so ShutDown does not save the
                        // configuration.
                        e.Cancel = true;
                    }
                    break;
                }
                // Live display must be stopped first; closing is always refused in this mode.
                case OperationModes.StreamRunning:
                    {
                        MessageBox.Show(m_ResourceController.GetStringResource("StopDisplayingBeforeClosing"),
                                        "Stop",
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // Closing is refused without a choice.
                        e.Cancel = true;
                        break;
                    }
                // Any active recording state must be stopped first.
                case OperationModes.RecordPaused:
                case OperationModes.RecordRunning:
                case OperationModes.RecordStarting:
                {
                    MessageBox.Show(m_ResourceController.GetStringResource("StopRecordingBeforClosing"), "Stop",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Closing is refused without a choice.
                    e.Cancel = true;
                    break;
                }
                // Both paused replay states, including the end of the source, are handled the same
                // way.
                case OperationModes.PlayPausedEndOfSource:
                case OperationModes.PlayPaused:
                    {
                        if ( MessageBox.Show(m_ResourceController.GetStringResource("PressOkToClose"), "Info",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) ==
                            DialogResult.Cancel)
                        {
                            // Cancel keeps the form open and leaves the data file open.
                            e.Cancel = true;
                        }
                        else
                        {
                            // The data file is closed through the normal handler, so the replay
                            // subscribers are reset before the form goes away.
                            CloseDataFileHandler();
                        }                       
                        break;
                    }
            }
        }
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs only when no FormClosing handler cancelled the close, so the configuration is
            // saved once, on a real close.
            ShutDown();
        }

        private void MainForm_MdiChildActivate(object sender, EventArgs e)
        {
            // The guard covers activation events raised before CustomInitialization has created
            // the menu strip.
            if (m_MainMenuToolStrip != null)
            {
                // Lets the main menu rebuild its entries for the newly active child window.
                m_MainMenuToolStrip.MdiChildActivated(this);
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Brings the main window to the front once it is first shown, after the splash screen.
            Activate();
        }

        /// <summary>
        /// Applys the operation mode, this will affect many g.Recorder controls
        /// </summary>
        /// <param name="mode"></param>
        private void ApplyOperationMode(OperationModes mode)
        {
            // Called after every NewAction on the mode controller; it is the one place where all
            // controls are told the current mode.
            UpdateWindowTitle(mode);

            // Used without a null check, so this method runs only after the keyboard marker
            // component has loaded.
            m_KeyboardMarkerGComponent.OperationMode = mode;
            // Viewers switch mode together with the strips; RecordHandler also calls this step
            // early on its own.
            m_ViewerController.SetMode(mode);
            m_StatusStrip.OperationMode = mode;
            m_ToolStrip.OperationMode = mode;
            m_MainMenuToolStrip.OperationMode = mode;

            // The IO controller is told last, after the GUI has switched.
            m_IoController.SetOperationMode(mode);

            // Only Idle triggers the time scale check; the other modes keep the current tool strip
            // value.
            if (mode == OperationModes.Idle)
            {
                double realXAxisScaling = m_ToolStrip.XAxisScaling;
                // Leaving for Idle restores the online time scale when the tool strip still shows a
                // different value, such as one set during replay.
                if (realXAxisScaling != m_ToolStrip.OnlineXAxisScaling)
                {
                    // Example: a replay left the scale at 10 seconds while the online scale is 5;
                    // on reaching Idle the scale is set to 5. Subscribers can still veto this
                    // through the changing event.
                    UpdateXAxisScaling(m_ToolStrip.OnlineXAxisScaling);
                }
            }
        }

        /// <summary>
        /// this boot straps the whole GUI and initializes everything that was defined in the
        /// designer
        /// </summary>
        private void Bootstrap()
        {
            // init as very first thing MenuController so all GComponents can register their menu items here later
            m_ViewerController = new ViewerController();
            // Needs the main menu strip from CustomInitialization and the viewer controller
            // created just before it.
            m_MenuController = new MenuController(m_MainMenuToolStrip, m_ViewerController);
            // prepare the app config system
            ApplicationConfigurator.OnPreConfigurationSave += PreConfigurationSaveHandler;
            // Both configurator handlers are subscribed before ApplicationConfigurator.Init, so
            // they are already attached when Init runs.
            ApplicationConfigurator.OnGComponentLoaded += GComponentLoadedHandler;
            // load the default configuration
            ApplicationConfigurator.Init();
            // Directory setup follows Init, which loads the default configuration.
            ApplicationConfigurator.InitializeDirectories();
            // prepare the hardware selection dialog
            m_HardwareSelectionDialog = new HardwareSelectionDialog();
            // now wire up with the GComponent configurator
            #region Init GComponentConfigurator
            m_GComponentConfigurator = ApplicationConfigurator.GetGComponentConfigurator();
            // Load errors are reported as warnings and do not stop startup.
            m_GComponentConfigurator.OnGComponentLoadError += GComponentLoadErrorHandler;
            // The status strip, main menu and tool strip all share the same configurator instance.
            m_StatusStrip.SetGComponentConfigurator(m_GComponentConfigurator);
            m_MainMenuToolStrip.GComponentConfigurator = m_GComponentConfigurator;
            m_ToolStrip.GComponentConfigurator = m_GComponentConfigurator;
            #endregion
            // next in line is the message resource controller
            m_ResourceController = ApplicationConfigurator.GetMessageResourceController();
            // bootstrap fuse and license system; the feature components hear a loaded setup
            // before the viewers, whose features take their settings from them
            FeatureGComponentController.Init();
            // next is the viewer, we need a reference to the application main 
            // window here!
            m_ViewerController.OnViewerLoaded += ViewerLoadedHandler;
            // ViewerLoadedHandler is attached before Init, so the handler is in place for viewers
            // reported during Init.
            m_ViewerController.Init(this);

            // next is the data file handler GComponent
            m_IoController = new IoController();
            // All IO handlers are attached before Init, in the same way as for the viewer
            // controller.
            m_IoController.OnIoGComponentLoaded += IoGComponentLoadedHandler;
            // Recording and replay stops come back through these two handlers, which update the
            // operation mode.
            m_IoController.OnRecordingStopped += RecordingStoppedHandler;
            m_IoController.OnReplayStopped += ReplayStoppedHandler;
            // Each new recording file is added to the recently used list.
            m_IoController.OnNewRecordFile += NewRecordingFileHandler;
            m_IoController.Init(this);
            // The montage controller is initialised after IO and before the DAQ board subsystem.
            m_ElectrodeMontageController = new ElectrodeMontageController();
            m_ElectrodeMontageController.Init();
            // init the DAQ Board subsystem
            DAQBoardController.OnDaqBoardSelectionChanged += DaqBoardSelectionChangedHandler;
            // Abnormal stops and board selection changes can arrive off the UI thread; their
            // handlers marshal with Invoke.
            DAQBoardController.AbnormalAcquisitionStop += AbnormalAcquisitionStopHandler;
            DAQBoardController.StandaloneRecordingChanged += StandaloneRecordingChangedHandler;
            DAQBoardController.RecordingAllowedPropertyChanged += RecordingAllowedHandler;
            // The board subsystem starts last, after all four of its handlers are attached.
            DAQBoardController.Init(this);
            // once a configuration is loaded the final bind up takes place
            ApplicationConfigurator.OnConfigurationLoaded += ConfigurationLoadedHandler;
            // register for new data buffers, so the channel count and montage are reset accordingly
            DataBufferController.OnNewDataBufferReady += NewDataBufferReadyHandler;

            // bind recently used file list management
            m_RecentlyUsedFilesController.FileListChanged += m_MainMenuToolStrip.RecentlyUsedFilesChangedHandler;

            // Every start is in the User role. ConfigurationLoadedHandler raises it to
            // Administrator when the configuration says so.
            UserRoleChangedHandler(UserRoles.User); // set the user role to "user"
            // The role display on the menu strip is set separately because UserRoleChangedHandler
            // does not touch the menu strip.
            m_MainMenuToolStrip.UserRole = UserRoles.User; // sync the gui user roles status display
        }

        private void CustomInitialization()
        {
            // Layout is suspended while the three strips are built and added, and resumed at the
            // end.
            SuspendLayout();
            // The find dialog is created once and reused, so it keeps its database directory
            // between uses.
            m_FindFileDialog = new Hdf5Database.FindFileDialog();

            //status strip
            m_StatusStrip = new DaqStatusStrip();
            m_StatusStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            // Fits the 1014 by 574 client size from the designer: a 23-pixel strip at y 551 ends
            // at the bottom edge (551 + 23 = 574).
            m_StatusStrip.Location = new Point(0, 551);
            m_StatusStrip.Name = "StatusStrip";
            m_StatusStrip.Size = new Size(1014, 23);
            m_StatusStrip.TabIndex = 1;
            m_StatusStrip.Text = "StatusStrip";
            //tool strip
            m_ToolStrip = new DaqToolStrip();
            // Placed 24 pixels down, below the main menu strip, at the full client width.
            m_ToolStrip.Location = new Point(0, 24);
            m_ToolStrip.Size = new Size(1014, 25);
            m_ToolStrip.TabIndex = 2;
            // Time scale bounds in seconds, from 0.1 to 3600; ReadConfiguration uses the same 0.1
            // lower bound.
            m_ToolStrip.XAxisScalingMaxValue = 3600;
            m_ToolStrip.XAxisScalingMinValue = 0.1f;
            // Video starts off, and ReadConfiguration sets it off again on every configuration
            // load.
            m_ToolStrip.VideoMode = VideoModes.Off;
            // Tool strip buttons and main menu items share the same handlers, so both routes
            // behave the same.
            m_ToolStrip.OpenButtonClicked += OpenDataFileHandler;
            m_ToolStrip.PlayButtonClicked += PlayHandler;
            m_ToolStrip.PauseButtonClicked += PauseHandler;
            m_ToolStrip.RecordButtonClicked += RecordHandler;
            m_ToolStrip.StopButtonClicked += StopHandler;
            m_ToolStrip.PrintButtonClicked += PrintHandler;
            m_ToolStrip.ShowDigitalInOutButtonClicked += ShowDigitalInOutHandler;
            // Time scale, channel count, position, auto-scale and zoom changes are passed on
            // through the form's public events.
            m_ToolStrip.XAxisScalingChanging += XAxisScalingChangingHandler;
            m_ToolStrip.XAxisScalingChanged += XAxisScalingChangedHandler;
            m_ToolStrip.ChannelsToDisplayChanged += ChannelsToDisplayChangedHandler;
            m_ToolStrip.UserSetNewPosition += UserSetNewPositionHandler;
            m_ToolStrip.AutoScaleModeChanged += AutoScaleModeChangedHandler;
            m_ToolStrip.AutoScaleGlobalButtonClicked += AutoScaleGlobalHandler;
            m_ToolStrip.AutoScaleIndividualButtonClicked += AutoScaleIndividualHandler;
            m_ToolStrip.AutoScaleOffsetOnlyButtonClicked += AutoScaleOffsetOnlyHandler;
            m_ToolStrip.ZoomFactorChanged += ZoomFactorChangedHander;
            // VideoModeChangedHandler also keeps the main menu's video mode in sync.
            m_ToolStrip.VideoModeChanged += VideoModeChangedHandler;

            //main menu
            m_MainMenuToolStrip = new DaqMainMenuToolStrip();
            // Only the menu strip docks; the tool strip and status strip keep the fixed positions
            // set above.
            m_MainMenuToolStrip.Dock = DockStyle.Top;            
            m_MainMenuToolStrip.AboutClicked += AboutWindowHandler;

            // Transport and file commands from the menu reach the same handlers as the tool strip
            // buttons.
            m_MainMenuToolStrip.PlayClicked += PlayHandler;
            m_MainMenuToolStrip.PauseClicked += PauseHandler;
            m_MainMenuToolStrip.RecordClicked += RecordHandler;
            m_MainMenuToolStrip.StopClicked += StopHandler;
            m_MainMenuToolStrip.CloseDataFileClicked += CloseDataFileHandler;
            m_MainMenuToolStrip.OpenDataFileClicked += OpenDataFileHandler;
            m_MainMenuToolStrip.SaveDataFileClicked += SaveDataFileHandler;
            m_MainMenuToolStrip.LoadElectrodeMontageClicked += LoadElectrodeMontageHandler;
            m_MainMenuToolStrip.LoadSetupClicked += LoadSetupHandler;
            m_MainMenuToolStrip.SaveSetupClicked += SaveSetupHandler;
            m_MainMenuToolStrip.PrintClicked += PrintHandler;            
            m_MainMenuToolStrip.PageSetupClicked += PageSetupHandler;
            m_MainMenuToolStrip.PrintPreviewClicked += PrintPreviewHandler;
            m_MainMenuToolStrip.ExitClicked += ExitHandler;
            m_MainMenuToolStrip.SelectHardwareClicked += SelectHardwareHandler;
            m_MainMenuToolStrip.ArrangeWindowsClicked += ArrangeWindowsHandler;
            m_MainMenuToolStrip.RecentlyUsedFilesClicked += RecentlyUsedFileOpeneHandler;
            m_MainMenuToolStrip.CopyActiveWindowClicked += CopyActiveWindowToClipBoardHandler;
            m_MainMenuToolStrip.PrintActiveWindowClicked += PrintActiveWindowHandler;
            // A role change from the menu is passed to every loaded GComponent and to the hardware
            // dialog.
            m_MainMenuToolStrip.UserRoleChanged += UserRoleChangedHandler;
            m_MainMenuToolStrip.FileInfoClicked += FileInfoClickedHandler;
            m_MainMenuToolStrip.FindClicked += FindClickedHandler;
            // Drives the tool strip's recording time display; RecordHandler starts it and
            // RecordingStoppedHandler stops it.
            m_RecordingTimer = new StartStopTimer(1000, m_ToolStrip.RecordingTimeControl);
            // Registers the menu strip as the form's main menu.
            MainMenuStrip = m_MainMenuToolStrip;
            Controls.Add(m_StatusStrip);
            Controls.Add(m_ToolStrip);
            Controls.Add(m_MainMenuToolStrip);

            // initialize the file dialogs
            m_LoadFileDialog = new OpenFileDialog();
            m_SaveFileDialog = new SaveFileDialog();

            ResumeLayout(false);
            // PerformLayout applies the pending layout at once after ResumeLayout(false).
            PerformLayout();
        }

        /// <summary>
        /// this returns the maximum size any of our child window may get
        /// </summary>
        /// <returns>max size</returns>
        private Size GetMaxChildWindowSize()
        {
            // Client height minus the status, tool and menu strip heights and twice one more than
            // the border height. Example: client 574, status 23, tool 25, a 24-pixel menu and
            // border 1 give 574 - 23 - 4 - 25 - 24 = 498.
            int height = ClientSize.Height + (-m_StatusStrip.Height - ( SystemInformation.BorderSize.Height +1) * 2 - m_ToolStrip.Height - m_MainMenuToolStrip.Height);
            
            // Client width minus twice one more than the border width; with border 1, 1014 - 4 =
            // 1010.
            int width = ClientSize.Width + (-1 - SystemInformation.BorderSize.Width) * 2;

            return new Size(width, height);
        }

        /// <summary>
        /// Opens an data file
        /// </summary>
        /// <param name="fileName"></param>
        private void OpenDataFile(String fileName)
        {
            // Any exception while opening closes the file again, shows a corrupt-file message and
            // writes the stack trace to the console; nothing is rethrown.
            try
            {
                // this will trigger view reset and ToolStrip update
                m_OperationModeController.NewAction(OperationModeChangeAction.FileOpened);
                // Subscribers do the actual loading; an exception from any of them lands in the
                // catch below.
                OnNewFileLoaded?.Invoke(fileName);

                // Applied after the subscribers have loaded the file, so menus and tool strip
                // reflect the open file.
                ApplyOperationMode(m_OperationModeController.CurrentMode); // to update the menus
                m_ViewerController.SetReplayFileName(fileName);
                // Added to the recently used list only when every step above succeeded.
                m_RecentlyUsedFilesController.Add(fileName);
            }
            catch (Exception except)
            {
                // Closes through the normal handler, so mode, replay subscribers and menus are
                // reset.
                CloseDataFileHandler();
                MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource("CorruptDataFile"));
                Console.WriteLine(except.StackTrace);
                
            }
        }

        /// <summary>
        /// Stores the current GUI settings in the application configuration
        /// </summary>
        private void SetConfiguration()
        {
            // Called from PreConfigurationSaveHandler just before a configuration is saved; it
            // only copies values and does not save.
            ApplicationConfiguration config = ApplicationConfigurator.Configuration;
            config.ChannelsToDisplay = m_ToolStrip.ChannelsToDisplay;
            // The online scale is stored, not the current one, so a scale set during replay is not
            // saved.
            config.XAxisScaling = m_ToolStrip.OnlineXAxisScaling;
            config.ZoomValue = m_ToolStrip.ZoomValue;
            // Automatic zoom is always saved as off.
            config.AutoZoom = false;
            // A maximized window is saved as full screen; SetMainWindowProperties restores the
            // saved size and location only when this is false.
            config.IsFullScreen = (WindowState == FormWindowState.Maximized);
            config.MainFormLocation = Location;
            config.MainFormSize = Size;
            config.VideoMode = m_ToolStrip.VideoMode;
            config.ShowDigitalInOut = m_ToolStrip.ShowDigitalInOut;
        }

        /// <summary>
        /// Applys a new configuration on g.Recorder
        /// </summary>
        private void ReadConfiguration()
        {
            // Only lower bounds are checked here. Channels at 0 or below become 1, a scale under
            // 0.1 becomes 5 and a zoom under 1 becomes 100. Example: a saved XAxisScaling of 0 is
            // applied as 5.
            ApplicationConfiguration config = ApplicationConfigurator.Configuration;
            float newXAxisScaling;
            float newZoomValue;
            int newChannelsToDisplay;

            // check values and apply
            if (config.ChannelsToDisplay > 0)
            {
                newChannelsToDisplay = config.ChannelsToDisplay;
            }
            else
            {
                newChannelsToDisplay = 1;
            }
            m_ToolStrip.ChannelsToDisplay = newChannelsToDisplay;

            // The same 0.1 lower bound the tool strip gets in CustomInitialization.
            if (config.XAxisScaling >= 0.1)
            {
                newXAxisScaling = config.XAxisScaling;
            }
            else
            {
                newXAxisScaling = 5;
            }
            // Example: a saved zoom of 0.5 is applied as 100.
            if (config.ZoomValue >= 1)
            {
                newZoomValue = config.ZoomValue;
            }
            else
            {
                newZoomValue = 100f;
            }
            // Zoom and channel count go straight to the tool strip; the time scale instead goes
            // through UpdateXAxisScaling below.
            m_ToolStrip.ZoomValue = newZoomValue;

            // A loaded configuration never turns video on, whatever VideoMode was saved in it.
            m_ToolStrip.VideoMode = VideoModes.Off;

            // set it, if there is some data even if the display stopped
            OnZoomFactorChanged?.Invoke(m_ToolStrip.ZoomValue);
            // Subscribers get the values the tool strip now holds.
            OnChannelsToDisplayChanged?.Invoke(m_ToolStrip.ChannelsToDisplay);
            // Subscribers can reject the time scale; the zoom and channel values above are kept
            // even when the scale is rejected.
            UpdateXAxisScaling(newXAxisScaling);
        }

        private void SetMainWindowProperties()
        {
            ApplicationConfiguration config = ApplicationConfigurator.Configuration;

            // With no configuration the window keeps its designer settings: maximized and centred.
            if (null != config)
            {
                if (config.IsFullScreen)
                {
                    WindowState = FormWindowState.Maximized;
                }
                else
                {
                    // A zero size means no size was saved, so the window stays maximized.
                    Size emptySize = new Size(0, 0);

                    if (config.MainFormSize != emptySize)
                    {
                        WindowState = FormWindowState.Normal;
                        // Location and size apply only in Normal state, which is set first.
                        Location = config.MainFormLocation;
                        Size = config.MainFormSize;
                    }
                }
            }
        }

        /// <summary>
        /// Stores any required config value prior app shut down
        /// </summary>
        private void ShutDown()
        {
            // The recently used list is copied into the configuration just before it is saved as
            // the default.
            ApplicationConfigurator.Configuration.RecentlyUsedFiles = m_RecentlyUsedFilesController.GetFileList();

            ApplicationConfigurator.SaveDefaultConfiguration();            
        }

        /// <summary>
        /// Alternative text takes precedence over the mode; otherwise live display adds a
        /// not-recorded warning and every other mode shows the plain application name. Because
        /// ApplyOperationMode calls this without alternative text, a custom title lasts only until
        /// the next mode change.
        /// </summary>
        private void UpdateWindowTitle(OperationModes mode, String alternativeText = null)
        {
            if (alternativeText != null)
            {
                Text = ApplicationConfigurator.ApplicationNiceName + " " + alternativeText;
                return;
            }

            if (mode == OperationModes.StreamRunning)
            {
                Text = ApplicationConfigurator.ApplicationNiceName +
                       " Display Mode: Data are not Recorded!";
                return;
            }

            Text = ApplicationConfigurator.ApplicationNiceName; // default
        }

        private void UpdateXAxisScaling(float newValue)
        {          
            // A new CancelEventArgs for each call, so an earlier veto never carries over.
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            
            // Every subscriber sees the same arguments, so any of them can set Cancel.
            OnXAxisScalingChanging?.Invoke(newValue, cancelEventArgs);

            if (cancelEventArgs.Cancel)
            {
                // On a veto the tool strip is not updated and no changed event is raised.
                MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource("XAxisScalingRejected"));
                return;
            }

            // Set only after no subscriber vetoed, and then announced through the changed event.
            m_ToolStrip.XAxisScaling = newValue;

            OnXAxisScalingChanged?.Invoke(newValue);
        }

        #endregion

        #region Event Handler
        private void AboutWindowHandler()
        {           
            // Shown modally; the main window waits until it closes.
            AboutDialog frm = new AboutDialog();
            frm.ShowDialog();            
        }

        private void AbnormalAcquisitionStopHandler(String reason)
        {
            // Called from the acquisition side, possibly on another thread; Invoke runs the same
            // method on the UI thread and waits for it.
            if (InvokeRequired)
            {
                Invoke(new StringParameterDelegate(AbnormalAcquisitionStopHandler), new Object[] {reason});
            }
            else
            {
                // The mode is switched and applied first; the activity to stop is then chosen from
                // the mode held before the error.
                m_OperationModeController.NewAction(OperationModeChangeAction.AcquisitionError);
                ApplyOperationMode(m_OperationModeController.CurrentMode);

                // Live display is paused; any of the three record states stops recording; other
                // earlier modes need no further action.
                switch (m_OperationModeController.PreviousMode)
                {
                    case OperationModes.StreamRunning:
                        {
                            OnPauseDisplay?.Invoke();
                            break;
                        }
                    case OperationModes.RecordPaused:
                        {
                            OnStopRecording?.Invoke();
                            break;
                        }
                    case OperationModes.RecordRunning:
                        {
                            OnStopRecording?.Invoke();
                            break;
                        }
                    case OperationModes.RecordStarting:
                        {
                            OnStopRecording?.Invoke();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Tool strip auto-scale changes and clicks are passed unchanged to subscribers of the
        /// matching public events.
        /// </summary>
        private void AutoScaleModeChangedHandler(Boolean IsOn)
        {
            OnAutoScaleModeChanged?.Invoke(IsOn);
        }

        private void AutoScaleGlobalHandler()
        {
            OnAutoScaleGlobal?.Invoke();
        }

        private void AutoScaleIndividualHandler()
        {
            OnAutoScaleIndividual?.Invoke();
        }

        private void AutoScaleOffsetOnlyHandler()
        {
            OnAutoScaleOffsetOnly?.Invoke();
        }

        private void ArrangeWindowsHandler()
        {
            // Window arrangement is left to the viewer controller, which owns the child windows.
            m_ViewerController.ArrangeWindows();
        }

        private void CloseDataFileHandler()
        {
            // The mode changes first, then the replay subscribers reset, then the controls are
            // updated to the new mode.
            m_OperationModeController.NewAction(OperationModeChangeAction.FileClosed);
            // this should reset all windows that are connected to data file
            OnStopReplay?.Invoke(); // replaying state is also reset
            ApplyOperationMode(m_OperationModeController.CurrentMode); // to update the menus
        }

        private void ChannelsToDisplayChangedHandler(Int32 numberOfChannels)
        {
           OnChannelsToDisplayChanged?.Invoke(numberOfChannels);
        }

        #region Beta Converter

        /// <summary>
        /// The converter may call back off the UI thread; the call is marshalled, and the converted
        /// file is then opened like any other data file.
        /// </summary>
        private void ConversionFinishedHandler(String sourcePath, String targetPath)
        {
            if (InvokeRequired)
            {
                // Invoke waits until OpenDataFile has finished on the UI thread.
                Invoke(new UIBinToHdf5Converter.ConversionFinishedDelegate(ConversionFinishedHandler), new Object[] { sourcePath, targetPath });
            }
            else
            {
                OpenDataFile(targetPath);
            }
        }

        #endregion

        /// <summary>
        /// Runs after any configuration load. The keyboard marker is reinitialised and activated if
        /// it is not ACTIVATED, then given its own section of the loaded collection.
        /// </summary>
        private void ConfigurationLoadedHandler(ConfigurationCollection configuration)
        {
            // if we just loaded a device wide default set the keyboard marker is in limbo...
            if (m_KeyboardMarkerGComponent != null)
            {
                if (m_KeyboardMarkerGComponent.State != GComponentState.ACTIVATED)
                {
                    // Initialise comes before Activate, both by the component's name.
                    m_GComponentConfigurator.InitializeGComponent(m_KeyboardMarkerGComponent.Name);
                    m_GComponentConfigurator.ActivateGComponent(m_KeyboardMarkerGComponent.Name);
                }

                // The marker reads the section stored under its own name.
                m_KeyboardMarkerGComponent.Configure(configuration.Get(m_KeyboardMarkerGComponent.Name));
                m_KeyboardMarkerGComponent.ComponentConfigurator = m_GComponentConfigurator;
            }
            // Tool strip values are refreshed from the newly loaded configuration.
            ReadConfiguration();

            // Only raises the role: a loaded configuration with the User role does not lower a
            // current Administrator role.
            if (ApplicationConfigurator.Configuration.UserRole == UserRoles.Administrator)
            {
                UserRoleChangedHandler(UserRoles.Administrator);
                // The menu strip's role display is set separately because the handler does not
                // touch it.
                m_MainMenuToolStrip.UserRole = UserRoles.Administrator;
            }
            
        }

        private void CopyActiveWindowToClipBoardHandler()
        {         
            // Captures the active MDI child through Gdi32 and puts the image on the clipboard.
            Clipboard.SetImage(Gdi32.CaptureWindow(ActiveMdiChild.Handle));
        }

        private void DaqBoardSelectionChangedHandler(DeviceInfo newBoardInfo, DeviceInfo oldBoardInfo)
        {
            if (InvokeRequired)
            {
                // The selection can change off the UI thread; Invoke runs the same method on the
                // UI thread with both arguments.
                Invoke(new DaqBoardSelectionChanged(DaqBoardSelectionChangedHandler),
                       new Object[] { newBoardInfo, oldBoardInfo });
            }
            else
            {
                FendaRel.GComponent gComponent;

                if (null != oldBoardInfo)
                {
                    // The old board's menu items are removed before any new ones are added.
                    gComponent = m_GComponentConfigurator.GetGComponent(oldBoardInfo.CategoryName);
                    m_MenuController.RemoveGComponentMenuItems(gComponent);
                }

                // No new board: the mode becomes no-device and no menu items are added.
                if (null == newBoardInfo)
                {
                    m_OperationModeController.NewAction(OperationModeChangeAction.NoDaqDevice);
                }
                else
                {
                    // A new board: the mode changes and its GComponent's menu items are added by
                    // category name.
                    m_OperationModeController.NewAction(OperationModeChangeAction.NewDeviceSelected);
                    gComponent = m_GComponentConfigurator.GetGComponent(newBoardInfo.CategoryName);
                    m_MenuController.AddGComponentMenuItems(gComponent);
                }

                // Controls pick up the no-device or new-device mode.
                ApplyOperationMode(m_OperationModeController.CurrentMode);
            }
        }

        private void ExitHandler()
        {
            // Paused replay states close the data file first; every other mode goes straight to
            // Close.
            switch (m_OperationModeController.CurrentMode)
            {
                case OperationModes.PlayPausedEndOfSource:
                case OperationModes.PlayPaused:
                    {
                        CloseDataFileHandler();
                        break;
                    }
            }
            // Close raises FormClosing, which still decides by the mode at that moment and may
            // refuse or ask.
            Close();
        }

        private void FileInfoClickedHandler()
        {
            // Each click makes a new dialog, initialised with the shared GComponent configurator.
            FileInfoDialog fileInfoDialog = new FileInfoDialog();
            fileInfoDialog.Init(m_GComponentConfigurator);
            fileInfoDialog.ShowDialog();
        }
        
        private void FindClickedHandler()
        {
            // Opening data files is gated by the same feature check as OpenDataFileHandler and the
            // recently used files.
            if (FeatureTest.IsFeatureAvailable("OpenDataFile"))
            {
                ApplicationConfiguration c = ApplicationConfigurator.Configuration;
                // With no database directory saved, the search starts in the default recording
                // directory.
                if (c.CurrentDatabaseDirectory == null)
                {
                    m_FindFileDialog.DatabaseDirectory = new DirectoryInfo(ApplicationConfigurator.DefaultRecordingDirectory);
                }
                else
                {
                    m_FindFileDialog.DatabaseDirectory = new DirectoryInfo(c.CurrentDatabaseDirectory);
                }
                if (m_FindFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The chosen directory is remembered only when the dialog returns OK.
                    c.CurrentDatabaseDirectory = m_FindFileDialog.DatabaseDirectory.FullName;
                    // The selected file goes through OpenDataFile, so it is added to the recently
                    // used list as well.
                    OpenDataFile(m_FindFileDialog.SelectedFile.FullName);
                }
            }
            else
            {
                MessageBox.Show(m_ResourceController.GetStringResource("ReviewNotAllowed"), "Info",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        private void GComponentLoadedHandler(FendaRel.GComponent gComponent)
        {
            // The keyboard marker is recognised by name; the as-cast leaves the field null if the
            // component has another type.
            if (gComponent.Name.Equals("KeyboardMarker"))
            {
                m_KeyboardMarkerGComponent = gComponent as KeyboardMarkerGComponent;

                // Its menu items are added only for this component; other loaded components are
                // ignored here.
                m_MenuController.AddGComponentMenuItems(gComponent);
            }
        }

        private void GComponentLoadErrorHandler(String categoryName, Exception exception)
        {
            // A warning names the category and the exception message; loading continues.
            MessageBoxes.DisplayWarningMessageBox("Error while loading GComponent: " + categoryName +
                                                "Error: " + exception.Message);
        }

        private void IoGComponentLoadedHandler(IoGComponent ioGComponent)
        {
            // IO menu items are added only when the component's description has a menu list.
            if (ioGComponent.Description.MenuDescriptionList != null)
            {
                m_MenuController.AddGComponentMenuItems(ioGComponent);
            }
        }

        private void LoadElectrodeMontageHandler()
        {
            // The saved montage directory is used only when it is set and exists; otherwise the
            // default montage directory is used.
            String fileName, montageDir;
            Exception ex = null;

            FileInfo electrodeMontageFileInfo = null;

            montageDir = ApplicationConfigurator.Configuration.CurrentElectrodeMontageDirectoryName;
            if (String.IsNullOrWhiteSpace(montageDir) || !Directory.Exists(montageDir))
            {
                montageDir = ApplicationConfigurator.DefaultElectrodeMontageDirectory;
            }
            m_LoadFileDialog.InitialDirectory = montageDir;
            // The file name is cleared, so no earlier name is preselected.
            m_LoadFileDialog.FileName = string.Empty;
            m_LoadFileDialog.Filter = ApplicationConfigurator.ElectrodeMontageFileNameFilter;
            // Cancelling the dialog changes nothing.
            if (m_LoadFileDialog.ShowDialog() == DialogResult.OK)
            {
                // try to load
                try
                {
                    fileName = m_LoadFileDialog.FileName;
                    // On success the file's directory becomes the next starting directory.
                    m_ElectrodeMontageController.LoadElectrodeMontage(fileName);
                    electrodeMontageFileInfo = new FileInfo(fileName);
                    ApplicationConfigurator.Configuration.CurrentElectrodeMontageDirectoryName =
                        electrodeMontageFileInfo.DirectoryName;
                }
                catch (Exception e)
                {
                    ex = e;
                    // On failure the montage is cleared and the error shown; the saved directory
                    // is left unchanged.
                    m_ElectrodeMontageController.ClearElectrodeMontage();
                    MessageBoxes.DisplayErrorMessageBox(String.Format("Could not load montage definition from file '{0}'. {1}",m_LoadFileDialog.FileName, ex.Message));
                }
            }
        }

        private void LoadSetupHandler()
        {
            // Starts from the last settings directory and file name stored in the configuration.
            m_LoadFileDialog.InitialDirectory = ApplicationConfigurator.Configuration.CurrentSettingsDirectoryName;
            m_LoadFileDialog.FileName = ApplicationConfigurator.Configuration.CurrentSettingsFileName;
            m_LoadFileDialog.Filter = ApplicationConfigurator.SettingsFileNameFilter;

            if (m_LoadFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The directory and file name are stored only when loading did not throw.
                    ApplicationConfigurator.LoadConfiguration(m_LoadFileDialog.FileName, false);
                    FileInfo fileInfo = new FileInfo(m_LoadFileDialog.FileName);
                    ApplicationConfigurator.Configuration.CurrentSettingsDirectoryName = fileInfo.DirectoryName;
                    ApplicationConfigurator.Configuration.CurrentSettingsFileName = fileInfo.Name;
                }
                catch (Exception ex)
                {
                    // Any load failure is shown and the saved settings location is left unchanged.
                    MessageBoxes.DisplayErrorMessageBox("Could not load settings!", ex);
                }
            }
        }

        private void NewDataBufferReadyHandler(IDataBuffer dataBuffer)
        {
            // The channel limit on the tool strip follows each non-null buffer's acquired channel
            // count.
            if (null != dataBuffer)
                m_ToolStrip.ChannelsToDisplayMaxValue = dataBuffer.TaskDescription.NumberOfAcquiredChannels;
            // The montage is cleared when there was no earlier buffer, when the new one is null,
            // or when the acquired channels differ. Example: the first buffer after start always
            // clears it.
            if (null == m_DataBuffer || null == dataBuffer || ElectrodeMontageController.AcquiredChannelsChanged(m_DataBuffer.TaskDescription, dataBuffer.TaskDescription))
            {
                m_ElectrodeMontageController.ClearElectrodeMontage();
            }
            // Kept so the next buffer can be compared with this one.
            m_DataBuffer = dataBuffer;
        }

        private void NewRecordingFileHandler(String fileName)
        {
            // Recordings join the recently used list as soon as the IO controller names the file.
            m_RecentlyUsedFilesController.Add(fileName);
        }

        private void OpenDataFileHandler()
        {
            // Without the OpenDataFile feature only an information message is shown.
            if (FeatureTest.IsFeatureAvailable("OpenDataFile"))
            {
            String lastRecordingDirectory = ApplicationConfigurator.Configuration.CurrentRecordingDirectoryName;

            // A blank or missing directory falls back to the default recording directory.
            if (String.IsNullOrWhiteSpace(lastRecordingDirectory))
            {
                lastRecordingDirectory = ApplicationConfigurator.DefaultRecordingDirectory;
            }

            m_LoadFileDialog.InitialDirectory = lastRecordingDirectory;
            m_LoadFileDialog.FileName = ApplicationConfigurator.Configuration.CurrentRecordingFileName;
            m_LoadFileDialog.Filter = ApplicationConfigurator.RecordingFileNameFilter;

            // Cancelling the dialog changes nothing.
            if (m_LoadFileDialog.ShowDialog() == DialogResult.OK)
            {
                // is it mobilab?
                UIBinToHdf5Converter converter = new UIBinToHdf5Converter((IoHdf5GComponent.IoHdf5GComponent)m_IoController.GetIoGComponent());
                converter.FileFormatExceptionText = m_ResourceController.GetStringResource("HDF5ConvertionFailedFileFormatException");
                converter.ExceptionText = m_ResourceController.GetStringResource("HDF5ConvertionFailedIOError");
                String filename = m_LoadFileDialog.FileName;
                // The extension check ignores case. A matching file is converted into the default
                // recording directory under the same base name with ".hdf5"; for example "session"
                // plus the source extension becomes "session.hdf5".
                if (filename.ToUpper().EndsWith(converter.SourceFileExtension.ToUpper()))
                {
                    GMobiLabPlusFileConvertDialog dialog = new GMobiLabPlusFileConvertDialog();
                    dialog.SourceFilename = filename;
                    dialog.TargetFilename = Path.Combine(ApplicationConfigurator.DefaultRecordingDirectory,  Path.GetFileNameWithoutExtension(filename) + ".hdf5");
                    // Conversion runs only if the user confirms; the converted file opens later,
                    // in ConversionFinishedHandler.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The handler is attached just before Convert, so it is in place when
                        // conversion finishes.
                        converter.ConversionFinished += ConversionFinishedHandler;
                        converter.Convert(dialog.SourceFilename, dialog.TargetFilename);                        
                    }
                }
                else
                {
                    
                    // OpenDataFile handles its own errors, so the lines below run whether or not
                    // the file opened.
                    OpenDataFile(filename);
                    FileInfo fileInfo = new FileInfo(m_LoadFileDialog.FileName);
                    // The remembered directory and name are used as the starting point for the
                    // next open and save dialogs.
                    ApplicationConfigurator.Configuration.CurrentRecordingDirectoryName = fileInfo.DirectoryName;
                    ApplicationConfigurator.Configuration.CurrentRecordingFileName = fileInfo.Name;
                }
            }
            }
            else
            {
                MessageBox.Show(m_ResourceController.GetStringResource("ReviewNotAllowed"), "Info",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        private void RecordingAllowedHandler(Boolean alllowed)
        {
            // Enables or disables recording on the tool strip as the board controller reports it.
            m_ToolStrip.RecordingAllowed(alllowed);
        }

        private void SaveDataFileHandler()
        {
            // Unlike the open handler, only a null directory falls back to the default here; a
            // blank one is passed on.
            string currentRecDirectoryName = ApplicationConfigurator.Configuration.CurrentRecordingDirectoryName;

            if (null == currentRecDirectoryName)
            {
                currentRecDirectoryName = ApplicationConfigurator.DefaultRecordingDirectory;
            }

            m_SaveFileDialog.InitialDirectory = currentRecDirectoryName;
            m_SaveFileDialog.FileName = ApplicationConfigurator.Configuration.CurrentRecordingFileName;
            m_SaveFileDialog.Filter = ApplicationConfigurator.RecordingFileNameFilter;

            if (m_SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The saving is done by the event's subscribers; this handler only supplies the
                // chosen path.
                OnNewFileSaved?.Invoke(m_SaveFileDialog.FileName);
            }
        }

        private void PageSetupHandler()
        {
            // Print, page setup and print preview are handed to MiscPrint.
            MiscPrint.pageSetup();
        }

        private void PlayHandler()
        {
            // The action is applied first; what follows depends on the resulting mode. Live
            // display and running recording start display, and running replay starts replay.
            m_OperationModeController.NewAction(OperationModeChangeAction.Play);
            ApplyOperationMode(m_OperationModeController.CurrentMode); // to update the menu and tool strip
            Form displayStartDialog;
            Cursor oldCursor;
            switch (m_OperationModeController.CurrentMode)
            {
                case OperationModes.StreamRunning:
                case OperationModes.RecordRunning:
                {
                    // Saved so the cursor can be restored on both the success and the error path.
                    oldCursor = Cursor;
                    OnStartDisplay?.Invoke();
                    try
                    {
                        // Only live display asks the board for a start dialog; RecordRunning skips it. A
                        // null dialog means the board has nothing to ask.
                        if (m_OperationModeController.CurrentMode == OperationModes.StreamRunning)
                        {
                            // The wait cursor shows only while the board builds its start dialog.
                            Cursor = System.Windows.Forms.Cursors.WaitCursor;
                            displayStartDialog =
                                DAQBoardController.SelectedDaqBoardGComponent.GetStartAcquisitionDialog();
                            Cursor = oldCursor;
                            if (null != displayStartDialog)
                            {
                                displayStartDialog.ShowDialog();
                                // With standalone recording the title says data are recorded on
                                // the device; the next mode change resets it.
                                if (DAQBoardController.SelectedDaqBoardGComponent.StandaloneRecording)
                                {
                                    UpdateWindowTitle(m_OperationModeController.CurrentMode,
                                                      "Data are Recorded on device!");
                                }
                            }
                        }
                        // Display starts after the optional dialog; an exception here or above
                        // lands in the catch.
                        DAQBoardController.StartDisplay();
                    }
                    catch (Exception eStartDisplay)
                    {
                        // The mode becomes an acquisition error, the message is shown, the
                        // controls are updated and display subscribers are paused.
                        Cursor = oldCursor;
                        m_OperationModeController.NewAction(OperationModeChangeAction.AcquisitionError);
                        MessageBox.Show(
                            m_ResourceController.GetStringResource("ErrorStartAcquistion") + "\n\n" +
                            eStartDisplay.Message,
                            "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        ApplyOperationMode(m_OperationModeController.CurrentMode);
                        OnPauseDisplay?.Invoke();
                    }
                    break;
                }
                case OperationModes.PlayRunning:
                {
                    // Replay needs no board; subscribers start it.
                    OnStartReplay?.Invoke();
                    break;
                }
            }
        }

        private void PrintActiveWindowHandler()
        {
            System.Windows.Forms.Form activeChild = ActiveMdiChild;

            // This Graphics is used only to read the window's resolution and is disposed at the
            // end.
            Graphics memoryGraphics = activeChild.CreateGraphics();         
            // A bitmap made from a Graphics crashes libgdiplus when it is rotated for printing: a plain
            // one takes the window's resolution instead.
            Bitmap bmp = new Bitmap(activeChild.ClientRectangle.Width, activeChild.ClientRectangle.Height);
            // Example: on a 96 DPI window the bitmap is marked 96 by 96, so printing keeps the
            // window's scale.
            bmp.SetResolution(memoryGraphics.DpiX, memoryGraphics.DpiY);
            Graphics graphics = Graphics.FromImage(bmp);
            Point topLeftPoint = new Point(0,0);
            Point zeroPoint = new Point(0, 0);
            Point sourcePoint = activeChild.PointToScreen(zeroPoint);
            // Copies the screen pixels under the client area, so whatever is drawn on top of the
            // window at that moment is captured too.
            graphics.CopyFromScreen(sourcePoint, topLeftPoint, activeChild.ClientSize);
            ImagePrinter p = new ImagePrinter();
            // The printer receives the bitmap at the client area's size.
            p.PrintImage(bmp);
            // Both Graphics objects are disposed after printing.
            if(memoryGraphics != null)
                memoryGraphics.Dispose();
            if(graphics != null)
                graphics.Dispose();
        }

        private void PrintHandler()
        {
            MiscPrint.print();
        }

        private void PrintPreviewHandler()
        {
            MiscPrint.printPreview();
        }

        private void PreConfigurationSaveHandler(ConfigurationCollection configuration)
        {
            // Copies the GUI state into the configuration just before it is saved.
            SetConfiguration();
        }

        private void RecordingStoppedHandler(GIoTrigger reason, String detailedReason)
        {
            // The recording timer stops for every stop reason.
            m_RecordingTimer.Stop();

            // Unless the stop came from a GComponent command, the board and viewers are also told
            // to stop recording.
            if (reason != GIoTrigger.GComponentCommand)
            {
                DAQBoardController.StopRecording();
                m_ViewerController.StopRecordingHandler();
            }
            // I/O errors, low disk space and reaching the maximum recording time move the mode to
            // Stop and show a message; other reasons leave the mode as it is.
            switch (reason)
            {
                case GIoTrigger.IoError:
                {
                    m_OperationModeController.NewAction(OperationModeChangeAction.Stop);
                    MessageBoxes.DisplayErrorMessageBox(
                        m_ResourceController.GetStringResource("IOErrorWhileRecording") + "\n\n  " + detailedReason);
                    break;
                }
                case GIoTrigger.LowDiskSpace:
                {
                    m_OperationModeController.NewAction(OperationModeChangeAction.Stop);
                    MessageBoxes.DisplayErrorMessageBox(
                        m_ResourceController.GetStringResource("LowDiskSpaceWhileRecording") + "\n\n  " + detailedReason);
                    break;
                }
                    case GIoTrigger.MaxRecTimeReached:
                    {
                        m_OperationModeController.NewAction(OperationModeChangeAction.Stop);
                        MessageBoxes.DisplayInfoMessageBox(
                            m_ResourceController.GetStringResource("MaxRecordingTimeReached") + "\n\n  " + detailedReason);
                        break;
                    }
            }

            // Invoke moves the mode update onto the UI thread, since this handler can be called
            // from the IO side.
            Invoke(new OperationModeDelegate(ApplyOperationMode), m_OperationModeController.CurrentMode);
        }

        private void ReplayStoppedHandler(GIoTrigger reason, String detailedReason)
        {
            // The end of the data moves to the end-of-file state and stops the viewers' replay; an
            // I/O error shows a message and moves to the file-error state; other reasons leave the
            // mode unchanged.
            switch (reason)
            {
                case GIoTrigger.DataEnd:
                {
                    m_OperationModeController.NewAction(OperationModeChangeAction.EndOfFile);
                    m_ViewerController.StopReplayHandler();
                    break;
                }
                case GIoTrigger.IoError:
                {
                    MessageBoxes.DisplayErrorMessageBox(
                        m_ResourceController.GetStringResource("IOErrorWhileReplaying") + "\n\n  " + detailedReason);
                    m_OperationModeController.NewAction(OperationModeChangeAction.FileIOError);
                    break;
                }
            }
            // The mode is applied on the UI thread through Invoke, as in the recording case.
            Invoke(new OperationModeDelegate(ApplyOperationMode), m_OperationModeController.CurrentMode);
        }

        private void RecentlyUsedFileOpeneHandler(String fileName)
        {
            // Recently used files pass the same feature check as the open dialog.
            if (FeatureTest.IsFeatureAvailable("OpenDataFile"))
            {
            // A file removed since it was listed shows a message and is not opened.
            if (File.Exists(fileName))
            {
                OpenDataFile(fileName);
            }
            else
            {
                MessageBox.Show(m_ResourceController.GetStringResource("RecentlyUsedFileNotExists"), "Stop",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
            else
            {
                MessageBox.Show(m_ResourceController.GetStringResource("ReviewNotAllowed"), "Info",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        private void RecordHandler()
        {
            String guiInterface;
            Exception exception = null;

            // Recording is gated by the SaveAs feature; without it only an information message is
            // shown.
            if (FeatureTest.IsFeatureAvailable("SaveAs"))
            {
            // An empty name means the IO component has no configuration dialog; otherwise the
            // dialog must return OK before recording starts.
            guiInterface = m_IoController.GetIoConfigurationDialogName();

            // if the IO GComponent provides a config dialog first let the user configure the IO parameters
            if ((guiInterface == String.Empty) ||
                (m_MenuController.GetForm(guiInterface).ShowDialog() == DialogResult.OK))
                    {
                        // The record action is taken before branching on the mode it replaced.
                        m_OperationModeController.NewAction(OperationModeChangeAction.Record);

                        // we are displaying, we only want to start recording ...
                        if (m_OperationModeController.PreviousMode == OperationModes.StreamRunning)
                        {
                            // ApplyOperationMode switches to RecordRunning mode. In that mode, some actions are disabled while still displaying.
                            // Call ApplyOperationMode after StopDisplay to avoid problems because the drawing connection is closed already.
                            m_ViewerController.SetMode(m_OperationModeController.CurrentMode); // set viewer to record mode
                            // From live display, board display is paused, subscribers are told
                            // recording starts, the board records, and only then are the controls
                            // switched.
                            DAQBoardController.PauseDisplay();
                            OnStartRecording?.Invoke();
                            DAQBoardController.StartRecording();
                            // The timer starts after the board, and RecordingStoppedHandler stops
                            // it again.
                            m_RecordingTimer.Start();
                            ApplyOperationMode(m_OperationModeController.CurrentMode); // to update the tool strip and menu
                        }
                        else
                        {
                            try
                            {
                                // From other modes the controls switch first; subscribers then
                                // start recording and display, then the board starts recording and
                                // display.
                                ApplyOperationMode(m_OperationModeController.CurrentMode);

                                OnStartRecording?.Invoke();
                                OnStartDisplay?.Invoke();

                                DAQBoardController.StartRecording();
                                DAQBoardController.StartDisplay();
                                m_RecordingTimer.Start();
                            }
                            catch (Exception sae)
                            {
                                // On failure recording subscribers are stopped, the mode becomes
                                // an acquisition error, the viewers switch, the error is shown and
                                // the controls are updated.
                                exception = sae;
                                OnStopRecording?.Invoke();
                                m_OperationModeController.NewAction(OperationModeChangeAction.AcquisitionError);
                                m_ViewerController.SetMode(m_OperationModeController.CurrentMode);
                                MessageBoxes.DisplayErrorMessageBox(
                                    m_ResourceController.GetStringResource("ErrorStartAcquistion") + "\n\n" +
                                    exception.Message);
                                ApplyOperationMode(m_OperationModeController.CurrentMode);
                            }
                        }
            }
        }
            else
            {
                MessageBox.Show(m_ResourceController.GetStringResource("RecordingNotAllowed"), "Info",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        private void SaveSetupHandler()
        {
            // Starts from the last settings directory and file name stored in the configuration.
            m_SaveFileDialog.InitialDirectory = ApplicationConfigurator.Configuration.CurrentSettingsDirectoryName;
            m_SaveFileDialog.FileName = ApplicationConfigurator.Configuration.CurrentSettingsFileName;
            m_SaveFileDialog.Filter = ApplicationConfigurator.SettingsFileNameFilter;

            if (m_SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The directory and file name are stored only when saving did not throw.
                    ApplicationConfigurator.SaveConfiguration(m_SaveFileDialog.FileName);
                    FileInfo fileInfo = new FileInfo(m_SaveFileDialog.FileName);
                    ApplicationConfigurator.Configuration.CurrentSettingsDirectoryName = fileInfo.DirectoryName;
                    ApplicationConfigurator.Configuration.CurrentSettingsFileName = fileInfo.Name;
                }
                catch (Exception ex)
                {
                    // Any save failure is shown and the stored settings location stays unchanged.
                    MessageBoxes.DisplayErrorMessageBox("Could not Save Settings!", ex);
                }
            }
        }

        private void SelectHardwareHandler()
        {
            // Users cannot change the hardware; only other roles reach the dialog.
            if (m_HardwareSelectionDialog.UserRole == UserRoles.User)
            {
                MessageBoxes.DisplayInfoMessageBox("Please switch to administrator mode to change hardware selection!");
                return;
            }
            // The wait cursor covers opening the dialog and applying the selection, and is
            // restored whether or not OK was pressed.
            Cursor oldCursor = Cursor;
            Cursor = System.Windows.Forms.Cursors.WaitCursor;
            if (m_HardwareSelectionDialog.ShowDialog() == DialogResult.OK)
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The board controller is given the dialog's selected board; the menus and mode
                // follow through DaqBoardSelectionChangedHandler.
                DAQBoardController.DaqBoardSelectionChanged(m_HardwareSelectionDialog.SelectedDaqBoard);
            }
            Cursor = oldCursor;
        }

        private void ShowDigitalInOutHandler(Boolean show)
        {
            ShowDigitalInOutChanged?.Invoke(show);
        }

        private void StandaloneRecordingChangedHandler(Boolean isStandaloneRecording)
        {
            // The tool strip, main menu and status strip all get the same standalone flag.
            m_ToolStrip.SetStandaloneRecording(isStandaloneRecording);
            m_MainMenuToolStrip.SetStandaloneRecording(isStandaloneRecording);
            m_StatusStrip.SetStandaloneRecording(isStandaloneRecording);
        }

        private void UserRoleChangedHandler(UserRoles newUserRole)
        {
            // The role is set on every currently loaded GComponent and on the hardware dialog;
            // callers set the menu strip's role themselves.
            foreach (FendaRel.GComponent gComponent in m_GComponentConfigurator.GetLoadedComponents())
            {
                gComponent.UserRole = newUserRole;
            }
            m_HardwareSelectionDialog.UserRole = newUserRole;
        }

        private void UserSetNewPositionHandler(TimeSpan newPosition)
        {
            // A position set by the user is passed to subscribers unchanged.
            OnUserSetNewPosition?.Invoke(newPosition);
        }

        private void VideoModeChangedHandler(VideoModes videoMode)
        {
            // The menu is synced before subscribers hear of the new video mode.
            m_MainMenuToolStrip.VideoMode = videoMode;
            VideoModeChanged?.Invoke(videoMode);
        }

        private void ViewerLoadedHandler(ViewerGComponent viewer)
        {
            // Each loaded viewer adds its menu items through the menu controller.
            m_MenuController.AddGComponentMenuItems(viewer);
        }

        private void XAxisScalingChangingHandler(Single seconds, CancelEventArgs e)
        {
            // The same CancelEventArgs reaches the subscribers, so a veto from any of them is
            // visible to the tool strip.
            OnXAxisScalingChanging?.Invoke(seconds, e);
        }

        private void XAxisScalingChangedHandler(Single seconds)
        {
            OnXAxisScalingChanged?.Invoke(seconds);
        }

        private void ZoomFactorChangedHander(Single percentage)
        {
            // Zoom percentages are passed to subscribers unchanged.
            OnZoomFactorChanged?.Invoke(percentage);
        }
        #endregion

        #region controller
        // initialize the GUI controller 
        private MenuController m_MenuController;

        // initialize the area where we stick all the viewer controls
        private ViewerController m_ViewerController;

        /// <summary>
        /// Holds CurrentMode and PreviousMode; every state change goes through NewAction and is
        /// then applied with ApplyOperationMode.
        /// </summary>
        private OperationModeController m_OperationModeController;

        /// <summary>
        /// Owns the IO component that records and replays files; it reports recording and replay
        /// stops back to this form.
        /// </summary>
        private IoController m_IoController;

        /// <summary>
        /// Loads and clears montages; NewDataBufferReadyHandler clears them when the acquired
        /// channels change.
        /// </summary>
        private ElectrodeMontageController m_ElectrodeMontageController;

        #endregion       

        /// <summary>
        /// Used FendaRel components
        /// </summary>
        private GComponentConfigurator m_GComponentConfigurator;

        /// <summary>
        /// The keyboard marker component
        /// </summary>
        private KeyboardMarkerGComponent m_KeyboardMarkerGComponent;

        /// <summary>
        /// Hardware selection dialog
        /// </summary>
        private HardwareSelectionDialog m_HardwareSelectionDialog;

        /// <summary>
        /// Main menu tool strip
        /// </summary>
        private DaqMainMenuToolStrip m_MainMenuToolStrip;

        /// <summary>
        /// tool strip
        /// </summary>
        private DaqToolStrip m_ToolStrip;

        /// <summary>
        /// status strip
        /// </summary>
        private DaqStatusStrip m_StatusStrip;

        /// <summary>
        /// Created in CustomInitialization with 1000 and bound to the tool strip's recording time
        /// control.
        /// </summary>
        private StartStopTimer m_RecordingTimer;
        
        /// <summary>
        /// resource controller contains information about localization and messages
        /// </summary>
        private ResourceController m_ResourceController;

        /// <summary>
        /// The last buffer seen; null until the first buffer arrives.
        /// </summary>
        private IDataBuffer m_DataBuffer;

        #region Dialog references

        /// <summary>
        /// Load file dialog
        /// </summary>
        private OpenFileDialog m_LoadFileDialog;

        /// <summary>
        /// Save file dialog
        /// </summary>
        private SaveFileDialog m_SaveFileDialog;

        /// <summary>
        /// Recently used files
        /// </summary>
        private RecentlyUsedFilesController m_RecentlyUsedFilesController;

        /// <summary>
        /// One instance for the form's lifetime, so its database directory carries over between
        /// searches.
        /// </summary>
        private Hdf5Database.FindFileDialog m_FindFileDialog;

        #endregion
    } // *EOF* class MainForm
} // *EOF* namespace DAQ
