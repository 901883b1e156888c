using System;
using System.IO;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
    public partial class ApplicationConfigurator
    {
        /// <summary>
        /// Sets the directories, the handler for unhandled exceptions and the GComponent
        /// configurator, loads the GComponents named in the description file and wires them to
        /// the application configuration.
        /// </summary>
        public static void Init()
        {
            // Program data (component descriptions, factory settings) lies beside the executable,
            // the user's data under Documents\gRecorder.
            s_ConfigDirectory = AppDomain.CurrentDomain.BaseDirectory;
            s_FactorySettingsDirectory = s_ConfigDirectory;
            string userDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationName);
            s_DefaultSettingsDirectory = Path.Combine(userDirectory, "Settings");
            s_DefaultRecordingDirectory = Path.Combine(userDirectory, "Recordings");
            s_DefaultElectrodeMontageDirectory = Path.Combine(userDirectory, "ElectrodeMontages");

            m_UnhandledExceptionHandler = new UnhandledExceptionHandler();
            Application.ThreadException += m_UnhandledExceptionHandler.OnThreadException;

            m_GComponentConfigurator = GComponentConfigurator.GetInstance(Path.Combine(s_ConfigDirectory, GComponentDescriptionFileName));
            m_GComponentConfigurator.LoadGComponents();

            // Every loaded component reports configuration changes into the application
            // configuration, and the application hears of it.
            foreach (GComponent gComponent in m_GComponentConfigurator.GetLoadedComponents())
            {
                gComponent.ConfigurationChanged += ConfigurationChanged;
                gComponent.SetConfigDirectory(s_ConfigDirectory);
                gComponent.SetDataDirectory(s_DefaultRecordingDirectory);
                GComponentLoadHandler(gComponent);
            }

            DAQBoardController.OnDaqBoardSelectionChanged += DaqBoardSelectionChangedHandler;
        }
    }
}
