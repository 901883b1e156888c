/*
 * Callback signatures for discovery: one receives a DeviceEntry, one a port name string, and one
 * takes no arguments.
 */
namespace GMobiLabPlus
{
  using FendaRel;

  internal delegate void MobiLabFoundDelegate(DeviceEntry deviceEntry);

  internal delegate void ComPortScanDelegate(string port);

  internal delegate void PortScanCompleteDelegate();
}
