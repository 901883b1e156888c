namespace DAQ
{
/// <summary>
/// This delegate has to be used for an event like 'ZoomFactorChanged'
/// </summary>
/// <param name="newValue"> Holds the new zoom factor </param>
	public delegate void ZoomFactorChangedDelegate(float newValue);
}
