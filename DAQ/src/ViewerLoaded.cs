namespace DAQ
{
    /// <summary>
    /// This delegate has to be used for an event like 'ViewerLoadedDelegate'
    /// </summary>
    /// <param name="viewer"> Specifies the viewer </param>
    public delegate void ViewerLoaded(FendaRel.ViewerGComponent viewer);
}
