namespace GMobiLabPlus
{
  using FendaRel;

  /// <summary>
  /// Raised when a digital output toolbar button is clicked, passing the button together with the
  /// asynchronous signal it controls.
  /// </summary>
  internal delegate void DigitalOutButtonClickedDelegate(System.Windows.Forms.ToolStripButton sender, AsynchronSignalDescription signalDescription);

  internal delegate void MobiLabFoundDelegate(DeviceEntry deviceEntry);

  internal delegate void ComPortScanDelegate(string port);

  internal delegate void GMobiLabToolStripChangedDelegate(System.Windows.Forms.ToolStrip toolStrip);

  internal delegate void PortScanCompleteDelegate();
}
