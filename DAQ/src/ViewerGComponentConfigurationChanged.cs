using FendaRel;

namespace DAQ
{
    /// <summary>
    /// This delegate has to be used for an event like 'ViewerGComponentConfigurationChanged'
    /// </summary>
    /// <param name="viewer"> Specifies the viewer </param>
    /// <param name="configuration"> Specifies the configuraion </param>
    public delegate void ViewerGComponentConfigurationChanged(ViewerGComponent viewer, DaqViewerConfiguration configuration);
}
