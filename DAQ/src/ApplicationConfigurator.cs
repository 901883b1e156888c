using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;

using FendaRel;
using ConfigurationFileConverter;

namespace DAQ
{
    /// <summary>
    /// This class is the one who configures the GComponents in the FendaRel enviroment. 
    /// It holds the application configuration and the resource controllers in static members.
    /// </summary>
    public partial class ApplicationConfigurator : IDisposable
    {
        /// <summary>
        /// This object holds all the GComponents and their configurations
        /// </summary>
        private static GComponentConfigurator m_GComponentConfigurator;

        /// <summary>
        /// This object holds the configuration for the application DAQ
        /// </summary>
        private static ConfigurationCollection m_Configuration;

        /// <summary>
        /// This object is made for getting the messages from the messages batch file
        /// depending on the language.
        /// </summary>
        private static ResourceController m_MessageResourceController;

        /// <summary>
        /// This object is made for getting the messages from the bitmab batch file
        /// depending on the language.
        /// </summary>
        private static ResourceController m_BitmapResourceController;

        /// <summary>
        /// Error handler for stack trace
        /// </summary>
        private static UnhandledExceptionHandler m_UnhandledExceptionHandler;

        /// <summary>
        /// The directory where the default setting(s) will be saved
        /// </summary>
        private static string s_DefaultSettingsDirectory;

        /// <summary>
        /// The configuration directory
        /// </summary>
        private static string s_ConfigDirectory;

        /// <summary>
        /// The directory where the electode montage(s) will be saved
        /// </summary>
        private static string s_DefaultElectrodeMontageDirectory;

        /// <summary>
        /// The directory where the recording(s) will be saved
        /// </summary>
        private static string s_DefaultRecordingDirectory;

        /// <summary>
        /// The directory where the factory settings are stored.
        /// </summary>
        private static string s_FactorySettingsDirectory;

        /// <summary>
        /// These events are static, so every subscriber stays referenced for the life of the
        /// program unless it unsubscribes.
        /// </summary>
        public static event ConfigurationLoaded OnConfigurationLoaded = null;

        public static event PreConfigurationSave OnPreConfigurationSave = null;

        public static event GComponentStateChangedHandler OnGComponentLoaded = null;

        /// <summary>
        /// Return the application configuration
        /// </summary>
        public static ApplicationConfiguration Configuration
        {
            get
            {
                // This throws NullReferenceException until one of the load methods has set
                // m_Configuration. It returns null if the collection has no "gRecorder" entry or
                // that entry is not an ApplicationConfiguration.
                return m_Configuration.Get("gRecorder") as ApplicationConfiguration;
            }
        }

        /// <summary>
        /// Returns the name the user gets to see in the program
        /// </summary>
        public static string ApplicationNiceName
        {
            get { return "g.Recorder"; }
        }

        /// <summary>
        /// Returns the name of the application, should always be the executeable name without .exe - extension
        /// </summary>
        public static string ApplicationName
        {
            get { return "gRecorder"; }
        }

        /// <summary>
        /// Returns the ConfigurationCollection containing all the informations in the actual GComponentConfigurationInfo
        /// </summary>
        public static ConfigurationCollection GComponentConfiguration
        {
            get { return m_Configuration; }
        }

        /// <summary>
        /// Name of the GComponent configuration description file.
        /// </summary>
        public static string GComponentDescriptionFileName
        {
            get { return "GComponentDescription.xml"; }
        }

        /// <summary>
        /// Name of the default settings file, relative to the settings directory
        /// </summary>
        public static string DefaultSettingsFileName
        {
            get { return "gRecorderSaveSettings.xml"; }
        }

        /// <summary>
        /// Name filter used when in the FileDialog box
        /// </summary>
        public static string SettingsFileNameFilter
        {
            get
            {
                return "xml Files (*.xml)|*.xml|All Files (*.*)|*.*";
            }
        }

        /// <summary>
        /// Name the electrode montages are saved under
        /// </summary>
        public static string ElectrodeMontageFileNameFilter
        {
            get
            {
                return "xml Files (*.xml)|*.xml|All Files (*.*)|*.*";
            }
        }

        /// <summary>
        /// Name the standard recordings are saved under
        /// </summary>
        public static string RecordingFileNameFilter
        {
            get
            {
                // The filter is made of description|pattern pairs, and their order fixes the
                // FilterIndex a file dialog reports.
                return "HDF5 Files (*.hdf5)|*.hdf5| gMOBIlab+ Files (*.BIN)|*.BIN| All Files (*.*) |*.*";
            }
        }

        /// <summary>
        /// Name of the factory settings file, relative to the settings directory
        /// </summary>
        public static string FactorySettingsFileName
        {
            get { return "FactorySettings.xml"; }
        }

        /// <summary>
        /// Name of the message resource file.
        /// </summary>
        public static string MesssageResourceFileBaseName
        {
            get { return "DAQ.messages"; }
        }

        /// <summary>
        /// Name of the bitmap resource file.
        /// </summary>
        public static string BitmapResourceFileBaseName
        {
            get { return "DAQ.Bitmaps"; }
        }

        public static FendaRel.Version ConfigurationFileVersion
        {
            get { return new FendaRel.Version(1, 10, 1, 0); }
        }

        public static string DefaultSettingsDirectory
        {
            get { return s_DefaultSettingsDirectory; }
            set { s_DefaultSettingsDirectory = value; }
        }

        public static string ConfigDirectory
        {
            get { return s_ConfigDirectory; }
            set { s_ConfigDirectory = value; }
        }

        public static string DefaultElectrodeMontageDirectory
        {
            get { return s_DefaultElectrodeMontageDirectory; }
            set { s_DefaultElectrodeMontageDirectory = value; }
        }

        public static string FactorySettingsDirectory
        {
            get { return s_FactorySettingsDirectory; }
            set { s_FactorySettingsDirectory = value; }
        }

        public static string DefaultRecordingDirectory
        {
            get { return s_DefaultRecordingDirectory; }
            set { s_DefaultRecordingDirectory = value; }
        }

        protected static void raise_OnConfigurationLoaded(ConfigurationCollection configuration)
        {
            // The delegate is copied first so a handler that unsubscribes between the check and
            // the call cannot cause a null invocation.
            ConfigurationLoaded ev = OnConfigurationLoaded;
            if (null != ev)
            {
                ev(configuration);
            }
        }

        protected static void raise_OnPreConfigurationSave(ConfigurationCollection configuration)
        {
            PreConfigurationSave ev = OnPreConfigurationSave;
            if (null != ev)
            {
                ev(configuration);
            }
        }

        protected static void raise_OnGComponentLoaded(GComponent gComponent)
        {
            GComponentStateChangedHandler ev = OnGComponentLoaded;
            if (ev != null)
            {
                ev(gComponent);
            }
        }

        /// <summary>
        /// Initializes the static members and the resource controllers.
        /// </summary>
        static ApplicationConfigurator()
        {
            /// Dont' create the GConfigurator and GComponenetconfigurator object applies to now
            m_GComponentConfigurator = null;
            // This stays null until LoadCodedConfiguration or a successful LoadConfiguration runs.
            // Configuration, ConfigurationChanged and the save methods depend on it.
            m_Configuration = null;
            /// Initialize errror trace
            m_MessageResourceController = null;
            m_BitmapResourceController = null;
            m_UnhandledExceptionHandler = null;

            // These are fetched in the static constructor, so the warning dialogs in
            // CreateDirectory and LoadInitialConfiguration can use them before any load has run.
            m_MessageResourceController = ResourceController.GetInstance(MesssageResourceFileBaseName);
            m_BitmapResourceController = ResourceController.GetInstance(BitmapResourceFileBaseName);
        }

        /// <summary>
        /// Implementation for the async version of the GComponent changed event.
        /// Processes the events on the GUI thread instead of in the GComponents thread.
        /// This method is called by the corresponding eventhandler on GUI level.
        /// </summary>
        /// <param name="gComponent">The updated GComponent</param>
        public static void ConfigurationChanged(GComponent gComponent)
        {
            // if an old configuration is still there, remove it
            if (m_Configuration.Get(gComponent.Name) != null)
            {
                // The entry is removed first so the collection keeps exactly one configuration per
                // component name.
                m_Configuration.Remove(gComponent.Name);
            }
            // add the new configuration
            m_Configuration.Add(gComponent.GetConfiguration());
        }

        /// <summary>
        /// Returns a configuration from file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static ConfigurationCollection GetConfigurationFromFile(string fileName)
        {
            //loads the configuration from the file
            return ConfigurationStore.LoadConfiguration(fileName);
        }

        /// <summary>
        /// Gets the g-component-configurator from the instance.
        /// </summary>
        /// <returns>
        /// The g-component-configurator.
        /// </returns>
        public static GComponentConfigurator GetGComponentConfigurator()
        {
            return m_GComponentConfigurator;
        }

        /// <summary>
        /// Gets the message resource controller from the instance.
        /// </summary>
        /// <returns>
        /// The message resource controller.
        /// </returns>
        public static ResourceController GetMessageResourceController()
        {
            return m_MessageResourceController;
        }

        /// <summary>
        /// Gets a reference to the BitmapResourceController
        /// </summary>
        /// <returns></returns>
        public static ResourceController GetBitmapResourceController()
        {
            return m_BitmapResourceController;
        }

        /// <summary>
        /// This method checks if the default settings directory in the configuration
        /// exists and if not it creates it.
        /// It just needs to be created if no configuration loading was done before.
        /// </summary>
        public static void InitializeDirectories()
        {
            // The shown code sets these paths only through the static properties, so those must be
            // assigned before this is called.
            CreateDirectory(s_DefaultSettingsDirectory);
            CreateDirectory(s_DefaultRecordingDirectory);
        }

        /// <summary>
        /// This method creates default configuration from within the application
        /// </summary>
        public static void LoadCodedConfiguration()
        {
            ApplicationConfiguration config;
            // create a configuration collection
            ConfigurationCollection startConfiguration = new ConfigurationCollection();

            /// Create the Application configuration (from defaults)
            config = new ApplicationConfiguration();
            // A new DeviceInfo is used as the board until a real one is selected.
            config.ConfiguredBoard = new DeviceInfo();
            config.CurrentSettingsDirectoryName = s_DefaultSettingsDirectory;
            config.CurrentRecordingDirectoryName = s_DefaultRecordingDirectory;
            config.CurrentElectrodeMontageDirectoryName = s_DefaultElectrodeMontageDirectory;
            config.CurrentSettingsFileName = DefaultSettingsFileName;
            // An empty name means no recording file has been chosen yet.
            config.CurrentRecordingFileName = "";

            /// Create empty viewer collection
            config.Viewers = null;
            // The name must be "gRecorder", otherwise the Configuration property cannot find this
            // entry.
            config.Name = "gRecorder";
            startConfiguration.Add(config);
            m_Configuration = startConfiguration;
        }

        /// <summary>
        /// Loads the configuration and converts it to a new configuration model if necessary
        /// </summary>
        /// <param name="fileName">Configuration filename</param>
        public static void LoadConfiguration(string fileName, bool silentlyReplaceOriginalConfigurationFileOnConversion)
        {
            //gets an instance
            ConfigurationFileConverter.ConfigurationFileConverter configFileConverter = null;

            // local vars
            string convertedConfigFileName = null;
            Exception exception = null;

            convertedConfigFileName = null;

            try
            {
                // create a singelton obejct
                configFileConverter = ConfigurationFileConverter.ConfigurationFileConverter.GetInstance();
                // This filter is set on a shared converter instance and stays set for any later
                // users of that instance.
                configFileConverter.ConfigurationFilenameFilter = ApplicationConfigurator.SettingsFileNameFilter;
                // convert the file if necessary
                convertedConfigFileName = configFileConverter.ConvertIfNecessary(fileName, ApplicationConfigurator.ConfigurationFileVersion, silentlyReplaceOriginalConfigurationFileOnConversion);
                // A null result is treated as nothing to load. The method returns without
                // throwing, keeps the previous configuration and raises no event. Callers that
                // fall back only on exceptions will not fall back here.
                if (convertedConfigFileName == null)
                    return;
            }
            catch (Exception ex)
            {
                // error handling
                exception = ex;
                Logger.GetInstance().LogMessage("Error Loading Application Configuration: configuration file couldn't be converted");
                // The original exception is kept as InnerException so the cause of the conversion
                // failure is not lost.
                throw new Exception("Error Loading Configuration: configuration file couldn't be converted", exception);
            }

            // load the configuration from the file
            ConfigurationCollection configFromFile = ConfigurationStore.LoadConfiguration(convertedConfigFileName);
            // The file must contain an entry named "gRecorder" of type ApplicationConfiguration.
            // Any other content is rejected.
            if (null == configFromFile.Get("gRecorder") as ApplicationConfiguration)
            {
                Logger.GetInstance().LogMessage("Error Loading Application Configuration: nullptr to ApplicationConfiguration");
                throw new Exception("Error Loading Configuration: nullptr to ApplicationConfiguration");
            }
            // This is assigned only after the check above, so a file without a usable "gRecorder"
            // entry leaves the previous configuration in place.
            m_Configuration = configFromFile;
            ConfigurationCollection loadedconfiguration = m_Configuration;

            // This is raised after the assignment, so handlers that read Configuration already see
            // the newly loaded collection.
            ConfigurationLoaded ev = ApplicationConfigurator.OnConfigurationLoaded;
            if (ev != null)
            {
                ev(loadedconfiguration);
            }
        }

        /// <summary>
        /// Loads the factory configuration
        /// </summary>
        public static void LoadFactoryConfiguration()
        {
            //local var
            string factoryConfigFile = FactorySettingsFileName;

            // Passing true lets a converted factory file replace the original without asking.
            LoadConfiguration(Path.Combine(s_FactorySettingsDirectory, factoryConfigFile), true);
        }

        /// <summary>
        /// Loads the default (user) configuration
        /// </summary>
        public static void LoadDefaultConfiguration()
        {
            //local var
            string defaultConfigFile = DefaultSettingsFileName;

            // Passing true lets a converted user file replace the original without asking.
            LoadConfiguration(Path.Combine(s_DefaultSettingsDirectory, defaultConfigFile), true);
        }

        /// <summary>
        /// Loads the intial configuration
        /// </summary>
        public static void LoadInitialConfiguration()
        {
            // local vars
            string settingsFile = DefaultSettingsFileName;
            string defaultConfigFile = Path.Combine(s_DefaultSettingsDirectory, settingsFile);
            // This stays true until the user settings file has loaded: the factory fallback below
            // still has to run.
            bool loadFactorySettings = true;
            Exception ex1 = null;
            Exception ex2 = null;
            string sDefaultSettingsDirectory;
            string factoryConfigFile;
            string sFactorySettingsDirectory;

            //test if file exists
            if (File.Exists(defaultConfigFile))
            {
                try
                {
                    // use the default directory
                    LoadDefaultConfiguration();
                    // This is cleared only after a load that did not throw, so any failure falls
                    // through to the factory settings.
                    loadFactorySettings = false;
                }
                catch (Exception ex)
                {
                    ex1 = ex;
                    System.Console.WriteLine("Exception on loading Configuration - " + ex1.Message);
                    System.Console.WriteLine(ex1.StackTrace);
                    Logger.GetInstance().LogMessage("Error Loading Application Configuration: " + ex1.Message + " Stacktrace :" + ex1.StackTrace);
                    // display warning dialog
                    MessageBoxes.DisplayWarningMessageBox(
                        m_MessageResourceController.GetStringResource("ErrorLoadingConfiguration") +
                        defaultConfigFile + "\n\r" +
                        m_MessageResourceController.GetStringResource("PressOkLoadFactorySettings") +
                        "\n\rReason:" + ex1.Message
                        );
                }
            }

            // if we haven't found a way to load interesting
            // values from disk - try to load the factory settings
            if (loadFactorySettings)
            {
                try
                {
                    LoadFactoryConfiguration();
                }
                catch (Exception ex)
                {
                    ex2 = ex;
                    Logger.GetInstance().LogMessage("Error Configuration Loading: " + ex2.Message + "stack trace: " + ex2.StackTrace);
                    factoryConfigFile = FactorySettingsFileName;
                    sFactorySettingsDirectory = s_FactorySettingsDirectory;
                    // display warning dialog
                    MessageBoxes.DisplayWarningMessageBox(m_MessageResourceController.GetStringResource("ErrorLoadingFactoryConfiguration") +
                    sFactorySettingsDirectory + "\\" + factoryConfigFile + "\n\r" +
                    m_MessageResourceController.GetStringResource("PressOkToContinue") +
                    "\n\rReason:" + ex2.Message
                    );
                    // usual factory settings should exist. if no one exists, create a new coded factory configuration
                    LoadCodedConfiguration();
                }
            }


            // Whichever source was loaded, the current settings directory is reset to the default
            // directory. The file name is reset to "MygRecorderSettings", which has no extension.
            sDefaultSettingsDirectory = s_DefaultSettingsDirectory;
            Configuration.CurrentSettingsDirectoryName = sDefaultSettingsDirectory;
            Configuration.CurrentSettingsFileName = "MygRecorderSettings";
        }

        /// <summary>
        /// Saves the default configuration
        /// </summary>
        public static void SaveDefaultConfiguration()
        {
            //temp var
            string defaultConfigFile = DefaultSettingsFileName;

            // save configuration
            SaveConfiguration(Path.Combine(s_DefaultSettingsDirectory, defaultConfigFile));
        }

        /// <summary>
        /// Saves the configuration information
        /// </summary>
        /// <param name="fileName">The filename to save as.</param>
        public static void SaveConfiguration(string fileName, ConfigurationCollection configuration)
        {
            // set the file version
            FendaRel.Version version = ConfigurationFileVersion;
            // The version is stamped on the current application configuration, while the
            // collection that was passed in is written as given. This overload raises no pre-save
            // event and takes no lock.
            Configuration.FileVersion = version;

            // save configuration
            ConfigurationStore.SaveConfiguration(fileName, configuration);
        }

        /// <summary>
        /// Saves the configuration information
        /// </summary>
        /// <param name="fileName">The filename to save as.</param>
        public static void SaveConfiguration(string fileName)
        {
            // set the file version
            FendaRel.Version version = ConfigurationFileVersion;
            // The version is stamped before the event so that pre-save handlers already see the
            // current file version.
            Configuration.FileVersion = version;

            ConfigurationCollection saveConfiguration = m_Configuration;

            // raise event
            PreConfigurationSave ev = ApplicationConfigurator.OnPreConfigurationSave;
            // Handlers can still change the collection's contents before it is written. They run
            // before the lock is taken.
            if (ev != null)
            {
                ev(saveConfiguration);
            }

            // save configuration
            // lock the configuration for thread safety
            Monitor.Enter(m_Configuration);
            ConfigurationStore.SaveConfiguration(fileName, m_Configuration);
            Monitor.Exit(m_Configuration);
        }

        /// <summary>
        /// Creation failures are reported in a warning box and not rethrown, so callers continue
        /// even if the directory is missing. Exceptions that are not caught here, such as those for
        /// a null or empty path, propagate.
        /// </summary>
        private static void CreateDirectory(string directory)
        {
            // UnauthorizedAccessException is thrown if the user has not access the create the directory 
            UnauthorizedAccessException unauthorizedAccessException = null;
            // DirectoryNotFoundException is thrown if there is no parent directory which doesn't exist,  
            DirectoryNotFoundException directoryNotFoundException = null;
            // IOException is a more generally exception and should always a bit later be cached
            IOException ioException = null;
            // create output and cache directory if it's doesn't exist
            if (!Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (UnauthorizedAccessException ex)
                {
                    unauthorizedAccessException = ex;
                    MessageBoxes.DisplayWarningMessageBox(
                        m_MessageResourceController.GetStringResource("NoPermissionToCreateDirectory")
                        + "\n" + unauthorizedAccessException.Message);
                }
                catch (DirectoryNotFoundException ex)
                {
                    directoryNotFoundException = ex;
                    MessageBoxes.DisplayWarningMessageBox(
                        m_MessageResourceController.GetStringResource("InvalidDirectoryName")
                        + "\n" + directoryNotFoundException.Message);
                }
                catch (IOException ex)
                {
                    ioException = ex;
                    MessageBoxes.DisplayWarningMessageBox(
                        m_MessageResourceController.GetStringResource("ErrorCreatingDirectory")
                        + "\n" + ioException.Message);
                }
            }
        }

        /// <summary>
        /// This method creates a directory if it's not already existing.
        /// </summary>
        private static void InitializeSettingsDirectory()
        {
            //create it
            CreateDirectory(s_DefaultSettingsDirectory);
        }

        /// <summary>
        /// This method creates a directory if it's not already existing.
        /// </summary>
        private static void InitializeRecordingDirectory()
        {
            //creatte it
            CreateDirectory(s_DefaultRecordingDirectory);
        }

        /// <summary>
        /// This method handles the board selection event from the daq manager
        /// </summary>
        /// <param name="newBoard"></param>
        /// <param name="oldBoard"></param>
        private static void DaqBoardSelectionChangedHandler(DeviceInfo newBoard, DeviceInfo oldBoard)
        {
            // This requires a loaded configuration, otherwise the Configuration property throws.
            ApplicationConfigurator.Configuration.ConfiguredBoard = newBoard;
        }

        private static void GComponentLoadHandler(GComponent gComponent)
        {
            GComponentStateChangedHandler handler = ApplicationConfigurator.OnGComponentLoaded;
            if (null != handler)
            {
                handler(gComponent);
            }
        }

        public ApplicationConfigurator()
        {

        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// No resources are held, and the static state is not touched by disposal.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
