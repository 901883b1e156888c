/*
 * Wraps the one IoGComponent fetched from the configurator by a fixed name and connects it to the
 * main form. Form events for recording, replay, pause and file load or save become calls on the
 * component. The component's stop and new-file events are raised again as this controller's own
 * events. Init must run first, because every forwarding member reads the component field that Init
 * sets. Configuration that ApplicationConfigurator loads later is passed to the component under
 * its name.
 */
using System;
using FendaRel;

namespace DAQ
{
    internal partial class IoController : IDisposable
    {
        /// <summary>
        /// Name passed to the configurator in Init to obtain the component, which is then cast with
        /// `as` to IoGComponent.
        /// </summary>
        const string m_SupportedIoGComponentName = "IoHdf5GComponent"; 

        GComponentConfigurator m_GComponentConfigurator;
        MainForm m_MainForm;

        string m_DefaultRecordingDirectory = null;

        IoGComponent m_IoGComponent;

        public event IoGComponentLoaded OnIoGComponentLoaded; 
        public event GIoStopRecording OnRecordingStopped;
        public event GIoStopReplay OnReplayStopped;
        public event NewRecordingFileDelegate OnNewRecordFile; 


        public OperationModes OperationMode
        {
            set { m_IoGComponent.OperationMode = value; }
        }

        /// <summary>
        /// The replay filename is set before InitReplay so that replay is prepared for the newly
        /// loaded file.
        /// </summary>
        public void FileLoadedHandler(string fileName)
        {
            m_IoGComponent.SetReplayFilename(fileName);
            m_IoGComponent.InitReplay();
        }  

        public void FileSavedHandler(string fileName)
        {
            m_IoGComponent.SetRecordFilename(fileName);
        }          

        public string GetIoConfigurationDialogName()
        {
            // Returns the name of the first menu description, or an empty string when the list is
            // null or has no entries.
            return (m_IoGComponent.Description.MenuDescriptionList != null && m_IoGComponent.Description.MenuDescriptionList.Count > 0) ? m_IoGComponent.Description.MenuDescriptionList[0].Name : String.Empty;
        }

        /// <summary>
        /// Raises OnRecordingStopped again with the same trigger and reason; the null check skips
        /// it when nothing subscribes.
        /// </summary>
        public void GIoRecoringStoppedHandler(GIoTrigger trigger, string detailedReason)
        {
            if (OnRecordingStopped != null)
            {
                OnRecordingStopped(trigger, detailedReason);
            }
        }

        public void GIoReplayStoppedHandler(GIoTrigger trigger, string detailedReason)
        {
            if (OnReplayStopped != null)
            {
                OnReplayStopped(trigger, detailedReason);
            }
        }

        /// <summary>
        /// Component handlers are attached before InitializeGComponent, so events the component
        /// raises from then on reach this controller's subscribers. OnIoGComponentLoaded fires
        /// after all wiring is done but before the default directory is set and the component is
        /// activated. The same recording directory serves as both config and default directory.
        /// </summary>
        public void Init(MainForm mainForm)
        {       
            m_MainForm = mainForm;
            m_GComponentConfigurator = ApplicationConfigurator.GetGComponentConfigurator();
            m_DefaultRecordingDirectory = ApplicationConfigurator.DefaultRecordingDirectory;

            m_IoGComponent = m_GComponentConfigurator.GetGComponent(m_SupportedIoGComponentName) as IoGComponent;
            RegisterIoGComponentHandlers();

            m_IoGComponent.SetConfigDirectory(m_DefaultRecordingDirectory);            
            m_GComponentConfigurator.InitializeGComponent(m_IoGComponent.Name);

            // Each call to Init adds this handler and the form handlers again, so calling Init
            // twice would forward every event twice.
            ApplicationConfigurator.OnConfigurationLoaded += new ConfigurationLoaded(ConfigurationLoadedHandler);  
            
            RegisterHandlers();

            if (OnIoGComponentLoaded != null)
            {
                OnIoGComponentLoaded(m_IoGComponent);
            }
            m_IoGComponent.SetDefaultDirectory(m_DefaultRecordingDirectory);            
            
            m_GComponentConfigurator.ActivateGComponent(m_IoGComponent.Name);         
        }

        public void StopRecordingHandler()
        {
            m_IoGComponent.StopRecordingHandler();
        }
        

        public void StartReplayHandler()
        {
            m_IoGComponent.StartReplayHandler();
        }

        public void PauseReplayHandler()
        {            
            m_IoGComponent.PauseReplayHandler();
        }

        public void StopReplayHandler()
        {            
            m_IoGComponent.StopReplayHandler();
        }

        /// <summary>
        /// Same effect as the OperationMode setter, offered as a method.
        /// </summary>
        public void SetOperationMode(OperationModes operationMode)
        {
            m_IoGComponent.OperationMode = operationMode;
        }

        public IoGComponent GetIoGComponent()
        {
            return m_IoGComponent;
        }       

        #region Private Methods

        void RegisterHandlers()
        {
            m_MainForm.OnStartRecording += StartRecordingHandler;
            m_MainForm.OnStopRecording += StopRecordingHandler;
            m_MainForm.OnStartReplay += StartReplayHandler;
            m_MainForm.OnStopReplay += StopReplayHandler;
            m_MainForm.OnPauseDisplay += PauseReplayHandler;

            m_MainForm.OnNewFileLoaded += FileLoadedHandler;
            m_MainForm.OnNewFileSaved += FileSavedHandler;

        }

        void RegisterIoGComponentHandlers()
        {
            m_IoGComponent.OnStopReplay += GIoReplayStoppedHandler;
            m_IoGComponent.OnStopRecording += GIoRecoringStoppedHandler;
            m_IoGComponent.OnNewRecordingFile += NewRecordFileHandler;
        }

        /// <summary>
        /// Picks the component's own section out of the loaded configuration by component name and
        /// hands it to the component.
        /// </summary>
        void ConfigurationLoadedHandler(ConfigurationCollection configuration)
        {
            ConfigurationDataBase configurationElement = null;

            configurationElement = configuration.Get(m_IoGComponent.Name);            
            m_IoGComponent.Configure(configurationElement);
        }


        /// <summary>
        /// Raises OnNewRecordFile again with the file name the component reported, only when there
        /// is a subscriber.
        /// </summary>
        void NewRecordFileHandler(string fileName)
        {
            if (OnNewRecordFile != null)
            {
                OnNewRecordFile(fileName);
            }
        }



        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Holds nothing to release. Dispose() calls it with true and then suppresses finalization,
        /// following the standard dispose pattern.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
