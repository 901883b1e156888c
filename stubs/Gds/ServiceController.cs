// Stand-in for the Windows service query (System.ServiceProcess.ServiceController; Mono does not
// implement it) as far as the g.Nautilus component asks it whether the device server's service is
// running. The services of this machine are the stand-in device server, which runs under its
// service name while this process does.
using System;
using Bravofen.Gds.Client.API.Wrapper;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Running = 4
	}

	public class ServiceController
	{
		private readonly string _serviceName;

		public ServiceController(string name)
		{
			_serviceName = name;
		}

		/// <summary>
		/// Throws, as Windows does, for a service that is not installed.
		/// </summary>
		public ServiceControllerStatus Status
		{
			get
			{
				if (!string.Equals(_serviceName, StandInDeviceServer.ServiceName, StringComparison.OrdinalIgnoreCase))
				{
					throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", _serviceName));
				}
				return ServiceControllerStatus.Running;
			}
		}

		public void Refresh()
		{
		}
	}
}
