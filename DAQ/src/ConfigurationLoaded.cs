namespace DAQ
{
    /// <summary>
    /// This delegate has to be used for an event like 'ConfigurationUpdateDelegate'
    /// </summary>
    /// <param name="configuration"> Specifies the configuration </param>
    public delegate void ConfigurationLoaded(FendaRel.ConfigurationCollection configuration);

}
