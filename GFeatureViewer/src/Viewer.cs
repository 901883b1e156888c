/*
 * Hosts a set of GFeature objects in a GFeatureViewerForm. It builds features either from
 * configuration pairs or from recorded IO sections, lays their viewer panes out on the form, and
 * forwards each incoming sample block from a DataTransfer to every feature. Operation-mode
 * handlers start and stop that transfer, while the IO-recording handlers write each feature's
 * configuration into IO sections and attach those sections to the panes. The feature list in
 * m_Configuration is the shared state that nearly every method iterates. Page events from the
 * top-most pane store screenshots of the form through a BitmapHandler for later display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using FendaRel;
using System.Drawing;
using System.Collections;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace GFeatureViewer
{
    public partial class Viewer : ViewerGComponent
    {
        #region Constant variables

        /// <summary>
        /// Name of the index section opened when IO recording starts; it receives one entry per
        /// feature plus the feature count.
        /// </summary>
        public const string SAVEDFEATURESKEY = "SavedFeatues";
        /// <summary>
        /// Key under which the index section stores how many features were written, after all
        /// per-feature entries.
        /// </summary>
        public const string NRFEATURESKEY = "NumberOfFeatures";
        /// <summary>
        /// Prefix for index entries: the entry for feature n uses this text followed by n, e.g.
        /// NameOfFeatureNr0 for the first feature.
        /// </summary>
        public const string FEATUREUNIQUENAME = "NameOfFeatureNr";

        #endregion

        #region Private member: Communication with Framework

        /// <summary>
        /// Holds the feature list that handlers iterate; it is replaced as a whole by Configure and
        /// by InitFeaturesFromFile.
        /// </summary>
        private ViewerConfiguration m_Configuration;
        protected OperationModes m_PreviousOperationMode;
        protected OperationModes m_OperationMode;
        protected bool m_DisplayPaused;
        protected bool FirstRun;
        private ViewerConfiguration m_BackupConfiguration;
        /// <summary>
        /// Every null check shown copies this field into a local first; when it is null, channel
        /// numbers and task descriptions are not applied.
        /// </summary>
        private IDataBuffer m_DataBuffer;

        #endregion

        #region Private members: Form and IO component

        private GFeatureViewerForm m_Form;
        private IoGComponent m_IoComponent;
        private Boolean m_IoGComponentRegistered;

        #endregion

        #region Private members: Intermediate storage of feature configurations upon IO-replay

        /// <summary>
        /// Non-null while an IO recording section is open; the start and stop IO handlers test it
        /// to ignore calls made in the wrong state.
        /// </summary>
        private IOElementCLI m_ioElement;

        #endregion

        #region private members: Handling DataTransfer

        /// <summary>
        /// Delivers sample blocks to GetData; the mode handlers start and stop it.
        /// </summary>
        private DataTransfer m_DataTransfer;

        #endregion

        #region Private members: exception handling / communication with user

        private System.Resources.ResourceManager m_ResourceManager;
        
        #endregion

        #region Private members: Storing feature plots

        BitmapHandler m_BitmapHandler;
        System.IO.DirectoryInfo m_DataDirectory;
        /// <summary>
        /// Recomputed by ShowFeaturePanes; NewPageStartedHandler stores screenshots only while it
        /// is true.
        /// </summary>
        bool m_EnablePreviousOutputLink;
        private bool m_RemoveFeatures;
        #endregion

        #region IGComponent related

        public override OperationModes OperationMode
        {
            get
            {
                return m_OperationMode;
            }
            set
            {
                SetOperationMode(value);
            }
        }

        public virtual OperationModes PreviousOperationMode
        {
            get
            {
                return m_PreviousOperationMode;
            }
            set
            {
                m_PreviousOperationMode = value;
            }
        }

        public override UserRoles UserRole
        {
            get
            {
                return m_UserRole;
            }
            set
            {
                // The new role is pushed to every feature already in the configuration; features
                // created later receive it in CreateFeature.
                m_UserRole = value;
                foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
                {
                    feature.UserRole = value;
                }
            }
        }

        #endregion 

        #region public methods

        public ICollection<GFeature> AvailableFeatures
        {
            get
            {
                return m_Configuration.GetAvailableGFeatures();
            }
        }

        /// <summary>
        /// The value is stored on the form, not here; Configure and InitFeaturesFromFile copy it
        /// into each feature pane.
        /// </summary>
        public override bool TimeScaleAbsolute
        {
            get
            {
                return m_Form.TimeScaleAbsolute;
            }
            set
            {
                m_Form.TimeScaleAbsolute = value;
            }
        }

        public Viewer()
            : base()
        {
            m_Form = new GFeatureViewerForm();
            m_Form.TargetGComponent = this;
            m_Configuration = new ViewerConfiguration();
            XAxisScalingChangedHandler(5.0f);
            ChannelsToDisplayChangedHandler(1);
            // At this point m_DataBuffer has never been assigned, so the default configuration
            // starts with no available channel numbers.
            m_Configuration = CreateDefaultConfiguration();
            m_IoComponent = null;
            m_ioElement = null;
            m_DataTransfer = new DataTransfer();
            m_DataTransfer.ClientName = "Feature Viewer";
            // GetData becomes the receiver of sample blocks, and the form acts as the
            // synchronization object for delivery.
            m_DataTransfer.RegisterTargetMethod(GetData);
            m_DataTransfer.SetSynchronizationObject(m_Form);
            // Asynchronous signals from the shared controller are fanned out to the feature panes
            // by NewAsynchronSignalHandler.
            AsynchronSignalController.GetInstance().NewAsynchronSignal += NewAsynchronSignalHandler;
            m_IoGComponentRegistered = false;

            // Looks up the resource set named GFeatureViewer.messages inside the assembly that
            // defines this type.
            m_ResourceManager = new System.Resources.ResourceManager("GFeatureViewer.messages", this.GetType().Assembly);
            m_BitmapHandler = new BitmapHandler();
        }

        #region API implementations

        public override void Configure(ConfigurationDataBase configuration)
        {
            ViewerConfiguration featureConfiguration = configuration as ViewerConfiguration;
            // Any configuration that is not a ViewerConfiguration, or a null one, is rejected with
            // an exception before any state changes.
            if(featureConfiguration == null)
            {
                throw new Exception("Error: nullptr!");
            }

            m_Configuration = featureConfiguration;

            // An empty feature list means only the SelectedFeatures pairs of channel and
            // configuration name are known, so features are built from them; a name with no
            // matching loaded component is skipped.
            if (featureConfiguration.GetAvailableGFeatures().Count == 0) //this is probably during the conf from file
            {
                foreach (pair<int, string> itPair in m_Configuration.SelectedFeatures) //initialize features
                {
                    GFeature feature = CreateFeature(itPair.second, itPair.first);
                    if (feature != null)
                    {
                        m_Configuration.GetAvailableGFeatures().Add(feature);
                    }
                }
            }

            foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
            {
                GFeatureConfig config = feature.GetConfiguration();
                IDataBuffer dataBuffer = m_DataBuffer;
                if (dataBuffer != null)
                {
                    config.SetAcquisitionTaskDescription(dataBuffer.TaskDescription);
                }
                // A feature with no stored pane configuration takes its pane's current one, so
                // ShowFeaturePanes has a configuration to apply for it.
                if (config.PaneConfiguration == null)
                {
                    config.PaneConfiguration = feature.GetViewerPane().GetConfiguration();
                }
                // Each call to Configure restamps every pane with the current UTC time, and the
                // clock is read once per feature, so panes can differ by a few ticks.
                DateTime currentTime = DateTime.UtcNow;
                feature.GetViewerPane().StartTimeUTC = currentTime;


                feature.GetViewerPane().TimeScaleAbsolute = m_Form.TimeScaleAbsolute;
                feature.Configure(config);
            }

            // The panel is rebuilt from the final list before listeners are notified by
            // OnConfigurationChanged.
            ShowFeaturePanes(m_Configuration.GetAvailableGFeatures());

            OnConfigurationChanged(this);
        }

        public override ConfigurationDataBase GetConfiguration()
        {
            return m_Configuration;
        }

        public override GComponentForm GetDisplayForm()
        {
            return this.m_Form;
        }

        public override void Init()
        {
            DataBufferController.OnNewDataBufferReady += NewDataBufferReadyHandler;           
        }

        public override void AutoScaleModeChangedHandler(bool on)
        {
        }

        public override void AutoScaleGlobalHandler()
        {
        }

        public override void AutoScaleIndividualHandler()
        {
        }

        public override void AutoScaleOffsetOnlyHandler()
        {
        }

        public override void SetDataDirectory(string directory)
        {
            // The directory is not checked or created here; the BitmapHandler receives the same
            // DirectoryInfo instance.
            DirectoryInfo newDir = new DirectoryInfo(directory);
            m_DataDirectory = newDir;

            m_BitmapHandler.BitmapDirectory = newDir;
        }

        public override void SetPosition(TimeSpan time)
        {
            // A call from another thread is re-invoked on the form's thread through
            // Control.Invoke, which blocks the caller until the form has applied the position.
            if (m_Form.InvokeRequired)
            {
                m_Form.Invoke(new SetPositionDelegate(this.SetPosition), time);
            }
            else
            {
                m_Form.SetPosition(time);
            }
        }
        public override void StartDisplayHandler()
        {
            // Does nothing when no features exist. When the previous mode was PlayRunning,
            // RecordRunning or RecordPaused, only the pause flag is cleared and the transfer is
            // left as it was. Otherwise features are told the display is starting, and then the
            // form and the transfer are started.
            if (m_Configuration.GetAvailableGFeatures().Count != 0)
            {
                m_DisplayPaused = false;
                if (PreviousOperationMode != OperationModes.PlayRunning && PreviousOperationMode != OperationModes.RecordRunning && PreviousOperationMode != OperationModes.RecordPaused)
                {
                    foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
                    {
                        feature.DisplayStarting();
                    }

                    m_Form.StartDisplay();
                    m_DataTransfer.Start();
                }
            }
        }

        /// <summary>
        /// Pause of the live display or of a replay stops the transfer that the next Play starts
        /// again; a paused recording keeps it, since Play does not restart it then.
        /// </summary>
        public override void PauseDisplayHandler()
        {
            // In RecordPaused, neither the transfer nor m_DisplayPaused changes.
            if (OperationMode != OperationModes.RecordPaused)
            {
                m_DataTransfer.Stop();
                m_DisplayPaused = true;
            }
        }

        public override void StartReplayHandler()
        {
            // Unlike StartDisplayHandler, features are not told DisplayStarting and the form
            // display is not started; only the transfer is started again.
            if (m_Configuration.GetAvailableGFeatures().Count != 0)
            {
                m_DisplayPaused = false;
                m_DataTransfer.Start();
            }
        }

        public override void StartRecordingHandler()
        {
            // Acts only on the move from NoDevice into RecordRunning. Stop before Start restarts
            // the transfer even if it was already running.
            if (OperationMode == OperationModes.RecordRunning && PreviousOperationMode == OperationModes.NoDevice)
            {
                m_Form.StartDisplay();
                m_DataTransfer.Stop();
                m_DataTransfer.Start();
            }
        }

        public virtual void StartIORecordingHandler(GIoTrigger reason)
        {
            // An open section means a recording is already in progress, so the call is logged and
            // ignored.
            if (m_ioElement != null)
            {
                Console.WriteLine("FeatureViewer StartIORecording FALSELY called");
                return;
            }

            Console.WriteLine("FeatureViewer StartIORecording called");

            // Index section for this recording; per-feature entries are written into it inside the
            // loop and the count after the loop.
            m_ioElement = m_IoComponent.OpenRecordIOSection(SAVEDFEATURESKEY);
            int numFeatures = 0;
            foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
            {
                GFeatureConfig config = feature.GetConfiguration();

                // StartTime uses local time, unlike the UTC pane times set in Configure, and it is
                // saved with the config below.
                DateTime now = DateTime.Now;
                config.StartTime = now;
                GViewerPaneConfig paneConfig = feature.GetViewerPane().GetConfiguration();
                // The section name is the index, then NiceName, then channel; e.g. index 0,
                // NiceName "Band" and channel 3 give "0Band3". The leading index keeps two
                // identical feature and channel pairs apart.
                string channel = feature.FeatureComponent.Description.NiceName + feature.ChannelToObserve();
                string completeFeatureName = numFeatures + channel;
                m_ioElement.write(FEATUREUNIQUENAME + numFeatures, completeFeatureName);

                IOElementCLI ioElement = m_IoComponent.OpenRecordIOSection(completeFeatureName);
                // The rate hint is given before any values are written to the section.
                ioElement.giveTransferRateHint(config.OutSamplesPerSecond);
                ioElement.write("Name", feature.Name);
                ioElement.write("Channel", feature.ChannelToObserve());
                ioElement.write("Config", config);
                ioElement.write("ConfigPane", paneConfig);
                ioElement.write("NiceName", feature.FeatureComponent.Description.NiceName);
                // The pane keeps writing to this section until StopIORecordingHandler sets it back
                // to null.
                feature.GetViewerPane().SetIOElement(ioElement);
                numFeatures++;

                Console.WriteLine("Feature config written.");
            }

            // The count equals the number of NameOfFeatureNr entries written above.
            m_ioElement.write(NRFEATURESKEY, numFeatures);
        }

        public override void StopReplayHandler()
        {
            m_DataTransfer.Stop();
            m_DisplayPaused = true;
            m_Form.StopReplay();
        }

        public override void StopRecordingHandler()
        {
            // The link to previous output on the top pane is switched off; ShowFeaturePanes and
            // NewPageStartedHandler can turn it on again.
            m_DataTransfer.Stop();
            m_DisplayPaused = true;
            GViewerPane topMostPane = m_Form.GetTopMostGViewerPane();
            if(topMostPane != null)
            {
                topMostPane.EnablePreviousOutputLink = false;
            }
        }

        public virtual void StopIORecordingHandler(GIoTrigger reason, string detailedReason)
        {
            // Without an open section, the call is logged and ignored, so a second stop has no
            // effect.
            if (m_ioElement == null)
            {
                Console.WriteLine("FeatureViewer StopIORecording FALSELY called");
                return;
            }

            Console.WriteLine("FeatureViewer StopIORecording called");

            // Panes are detached from their sections before the index section is closed.
            foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
            {
                feature.GetViewerPane().SetIOElement(null);
            }

            m_ioElement.close();
            m_ioElement = null;
            // Stored screenshots are deleted only on this path, when an IO recording ends.
            m_BitmapHandler.DeleteBitmaps();
        }


        public override void XAxisScalingChangedHandler(float newValue)
        {
        }

        public override void ChannelsToDisplayChangedHandler(Int32 newValue)
        {
        }

        public override void ZoomFactorChangedHandler(float newValue)
        {
        }

        public virtual List<GFeatureComponent> GetFeatureGComponents()
        {
            List<GFeatureComponent> featureComponents = new List<GFeatureComponent>();
            // Filters the loaded components by type; each call builds a new list, and
            // CreateFeature calls it on every invocation.
            foreach (GComponent component in m_GComponentConfigurator.GetLoadedComponents())
            {
                if (component as GFeatureComponent != null)
                {
                    featureComponents.Add(component as GFeatureComponent);
                }
            }
            return featureComponents;
        }

        #endregion

        public virtual IDataBuffer GetDataBuffer()
        {
            return m_DataBuffer;
        }

        #endregion

        #region private members

        protected void NewAsynchronSignalHandler(object source, AsynchronSignal signal)
        {
            // Follows the same rule as GetData: while the mode is PlayPausedEndOfSource, signals
            // are dropped instead of being passed to the panes.
            if (m_OperationMode != OperationModes.PlayPausedEndOfSource)
            {
                foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
                {
                    feature.GetViewerPane().NewAsynchronSignal(source, signal);
                }
            }
        }

        internal GFeature CreateFeature(string configurationName, int channelToObserve)
        {
            GFeature feature;
            // The first loaded component whose Name equals the name part of configurationName
            // builds the feature, using the optional number part; if none matches, the method
            // returns null.
            foreach (GFeatureComponent featureComponent in GetFeatureGComponents())
            {
                if (GFeatureConfig.ExtractFeatureName(configurationName) == featureComponent.Name)
                {
                    Console.WriteLine("Creating Feature with configuration: " + configurationName);
                    int? number = GFeatureConfig.ExtractFeatureNumber(configurationName);
                    feature = (GFeature)featureComponent.CreateFeature(channelToObserve, number);

                    IDataBuffer dataBuffer = m_DataBuffer;
                    if (dataBuffer != null)
                    {
                        feature.SetAcquisitionTaskDescription(dataBuffer.TaskDescription);
                    }

                    // The channel passed to the component is also set on the feature directly.
                    feature.ChannelToObserve(channelToObserve);
                    // A new feature takes the viewer's current role and starts out enabled.
                    feature.UserRole = UserRole;
                    feature.Enabled = true;
                    
                    return feature;
                }
            }
            return null;
        }

        private ViewerConfiguration CreateDefaultConfiguration()
        {
            ViewerConfiguration configuration = new ViewerConfiguration();
            configuration.Name = "GFeatureViewer";
            IDataBuffer dataBuffer = m_DataBuffer;
            if (dataBuffer != null)
            {
                AddChannelNumbers(configuration, dataBuffer);
            }
            return configuration;
        }

        private void AddChannelNumbers(ViewerConfiguration configuration, IDataBuffer dataBuffer)
        {
            // Adds each logical channel number in the order of the task's channel properties.
            foreach (ChannelProperties properties in dataBuffer.TaskDescription.ChannelProperties)
            {
                int logicalChannelNumber = properties.LogicalChannelNumber;
                configuration.AvailableChannelNumbers.Add(logicalChannelNumber);
            }
        }

        private void ShowFeaturePanes(List<GFeature> features)
        {
            // Linking is assumed to be allowed until a pane with a different TimeOnScreen is
            // found.
            m_EnablePreviousOutputLink = true;
            // Clearing the panel first makes a repeated call replace the panes instead of stacking
            // them.
            m_Form.Panel1.Controls.Clear();
            foreach (GFeature feature in features)
            {
                GFeatureConfig featureConfig = feature.GetConfiguration();
                GViewerPane newPane = feature.GetViewerPane();
                GViewerPaneConfig paneConfig = featureConfig.PaneConfiguration;
                if(paneConfig != null)
                {
                    // The pane's channel is overwritten from the feature, so the pane shows the
                    // feature's current channel whatever the stored config holds.
                    paneConfig.ChannelNumber = feature.ChannelToObserve();
                    newPane.Config(paneConfig);
                }
                
                m_Form.Panel1.Controls.Add(newPane);
                // Removing the handler before adding it keeps exactly one InnerSetPosition
                // subscription per pane across repeated calls.
                newPane.OnNewPosition -= InnerSetPosition;
                newPane.OnNewPosition += InnerSetPosition;

                // features[0] is read only inside the loop, so an empty list never reaches it. For
                // example, a TimeOnScreen of 10 on the first feature and 30 on another clears the
                // flag.
                if(paneConfig != null && features[0].GetConfiguration().PaneConfiguration != null && featureConfig.PaneConfiguration.TimeOnScreen != features[0].GetConfiguration().PaneConfiguration.TimeOnScreen)
                {
                    // a feature plot covering a different time interval than others forbids linking
                    m_EnablePreviousOutputLink = false;
                }
            }
            // The layout is placed once, after all panes have been added.
            m_Form.PlaceFeatures();

            GViewerPane topMostPane = m_Form.GetTopMostGViewerPane();
            if(topMostPane != null)
            {
                // The same remove-then-add pattern applies here; only the top-most pane reports
                // page ends and link clicks to this viewer.
                topMostPane.PreviousOutputLabelClicked -= ShowPreviousOutputClickHandler;
                topMostPane.PageFinished -= NewPageStartedHandler;

                topMostPane.PreviousOutputLabelClicked += ShowPreviousOutputClickHandler;
                topMostPane.PageFinished += NewPageStartedHandler;
            }
        }

        private bool IsChannelAvailable(int logicalChannelNumber)
        {
            // This is a linear search over the task's channels; with no data buffer, every channel
            // counts as unavailable.
            IDataBuffer dataBuffer = m_DataBuffer;
            if (dataBuffer != null)
            {
                foreach (ChannelProperties properties in dataBuffer.TaskDescription.ChannelProperties)
                {
                    if (properties.LogicalChannelNumber == logicalChannelNumber)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Runs on the form's thread through the DataTransfer synchronization object. While an
        /// open file is at rest (PlayPausedEndOfSource), incoming samples are dropped.
        /// </summary>
        private void GetData(float[,] data, int numberOfSamples)
        {
            if (OperationMode != OperationModes.PlayPausedEndOfSource)
            {
                // Every feature receives the same array and sample count.
                foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
                {
                    feature.AcceptValues(data, numberOfSamples);
                }
            }
        }
        
        private void InnerSetPosition(GViewerPane sourcePane, TimeSpan startTime, TimeSpan rulerTime)
        {
            // The pane that moved sets the form's start position; the ruler time is then applied
            // to the form and raised to outside listeners through OnNewPosition.
            m_Form.SetStartPosition(sourcePane, startTime);

            SetPosition(rulerTime);
            
            base.raise_OnNewPosition(this, rulerTime);
        }

        private void InitFeaturesFromFile()
        {
            List<string> listOfFeatures = null;

            // Without an IO component, the panes of the current configuration are only laid out
            // again.
            if (m_IoComponent != null)
            {
                listOfFeatures = new List<string>();
                // The keys filled in by GetListFromIO are the section names opened below.
                GetListFromIO(ref listOfFeatures);

                // The current configuration is discarded; SelectedFeatures and the feature list
                // are rebuilt from the recording.
                m_Configuration = new ViewerConfiguration();
                foreach (string key in listOfFeatures)
                {
                    IOElementCLI ioElement = m_IoComponent.OpenReplayIOSection(key);

                    Console.WriteLine("GFeatureViewer:NewDataBufferReadyHandler Feature found " + key);
                    
                    GViewerPaneConfig paneConfig = (GViewerPaneConfig)ioElement.read("ConfigPane", typeof(GViewerPaneConfig));

                    GFeatureConfig config = (GFeatureConfig)ioElement.read("Config", typeof(GFeatureConfig));


                    pair<int, string> namePair = new pair<int, string>();
                    namePair.first = config.ChannelToObserve;
                    namePair.second = config.name;
                    // The pair is added even when CreateFeature returns null, so SelectedFeatures
                    // can hold entries that have no feature object.
                    m_Configuration.SelectedFeatures.Add(namePair);

                    GFeature feature = CreateFeature(config.name, config.ChannelToObserve);

                    if (feature != null)
                    {
                        m_Configuration.GetAvailableGFeatures().Add(feature);

                        GViewerPane featurePane = feature.GetViewerPane();
                        // The pane receives its IO section and component before the feature and
                        // pane configurations are applied.
                        featurePane.SetIOElement(ioElement);
                        featurePane.SetIOGComponent(m_IoComponent);
                        
                        feature.Configure(config);

                        featurePane.Config(paneConfig);

                        featurePane.TimeScaleAbsolute = TimeScaleAbsolute;

                        // The pane start time here is the recording's begin time, unlike
                        // Configure, which uses the current UTC time.
                        DateTime sessionStartTimeUTC = m_DataBuffer.TaskDescription.RecordingDateBegin;
                        featurePane.StartTimeUTC = sessionStartTimeUTC;

                        featurePane.GetConfiguration().SetColorMap(config.Colors);
 
                        feature.SetAcquisitionTaskDescription(m_DataBuffer.TaskDescription);
                        feature.InitialConfgDone(true);
                    }
                }

                // The test counts keys found, not features created; the event is raised only while
                // the form is hidden.
                if ((listOfFeatures.Count > 0) && !m_Form.Visible)
                {
                    raise_ReplayDataAvailable(this, EventArgs.Empty);
                }
            }

            ShowFeaturePanes(m_Configuration.GetAvailableGFeatures());
        }

        /// <summary>
        /// Takes a screenshot of the form and stores the content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void NewPageStartedHandler(object sender, EventArgs args)
        {
            GViewerPane featurePane = m_Form.GetTopMostGViewerPane();
            
            // When panes cover different intervals, no screenshot is taken and the link on the top
            // pane is switched off.
            if (m_EnablePreviousOutputLink)
            {
                // args must be a PageEventArgs; the page's start and end times label the stored
                // bitmap along with the recording file name.
                PageEventArgs pageArgs = (PageEventArgs)args;
                BitmapInfo info = new BitmapInfo();
                info.StartTime = pageArgs.PageStartTime;
                info.EndTime = pageArgs.PageEndTime;
                info.Filename = m_IoComponent.GetFileName();

                // Subject name and date of birth are added only when the meta info and its subject
                // description both exist.
                if (m_IoComponent.MetaInfo != null && m_IoComponent.MetaInfo.SubjectDescription != null)
                {
                    info.SubjectInfo = m_IoComponent.MetaInfo.SubjectDescription.FirstName + " " + m_IoComponent.MetaInfo.SubjectDescription.LastName;
                    info.DateOfBirth = m_IoComponent.MetaInfo.SubjectDescription.DayOfBirth;
                }
                try
                {
                    // The whole form, not only the pane, is drawn into a bitmap of the form's
                    // current size, which is disposed right after it is stored.
                    Bitmap pageContentBitmap = new Bitmap(m_Form.Width, m_Form.Height);
                    Rectangle rect = new Rectangle(0, 0, m_Form.Width, m_Form.Height);
                    m_Form.DrawToBitmap(pageContentBitmap, rect);
                    m_BitmapHandler.StoreFormContent(pageContentBitmap, info);
                    pageContentBitmap.Dispose();
                    // The link is shown only after the bitmap has been stored; on failure the
                    // message is logged and the link state is left unchanged.
                    featurePane.EnablePreviousOutputLink = true;
                }
                catch(Exception e)
                {
                    Logger.GetInstance().LogMessage("Feature Viewer: Could not save Bitmaps: " + e.Message);
                }
            }
            else
            {
                featurePane.EnablePreviousOutputLink = false;
            }
        }

        /// <summary>
        /// Opens up a new window and displays the last stored form content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void ShowPreviousOutputClickHandler(object sender, EventArgs args)
        {
            PreviousOutputWindow outputs = new PreviousOutputWindow(m_BitmapHandler);
            Bitmap bmp = m_BitmapHandler.GetLastBitmap();
            if(bmp != null)
            {
                // The client area is sized to the last bitmap plus 40 pixels of height, e.g.
                // 800x600 gives 800x640; without a bitmap the window keeps its default size.
                Size newSize = new Size(bmp.Width, bmp.Height + 40);
                outputs.ClientSize = newSize;
            }
            // ShowDialog blocks until the window closes, and a form shown modally is not disposed
            // on close, hence the explicit Dispose.
            outputs.ShowDialog();
            outputs.Dispose();
        }
        #endregion
    }
}
