// Stand-in for the calibration type of the g.Nautilus device library (outside code that cannot be
// had here), which the g.Nautilus component fills from the device server's scaling.
namespace Bravofen.Gds.Client.API.Wrapper
{
	public class GNautilusLibraryWrapper
	{
		/// <summary>
		/// Per analog channel: value = Factor × measured value + Offset.
		/// </summary>
		public struct GtNautilusCalibration
		{
			public float[] Factor { get; set; }
			public float[] Offset { get; set; }
		}
	}
}
