namespace Bravofen.Devices
{
    /// <summary>
    /// Represents the method that handles a change of the sample rate.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A SampleRateChangedEventArgs that contains the event data.</param>
    public delegate void SampleRateChangedEventHandler(object sender, SampleRateChangedEventArgs e);
}
