/*
 * Reports a device failure with a numeric error code alongside the message. The constructors that
 * take no code store 0xFF. The constructors that take a code first chain to the matching message
 * constructor and then overwrite the code.
 */
using System;

namespace Bravofen.Devices
{
	public class DeviceException : Exception
	{
		private const ushort UnknownError = 0xFF;

		private readonly ushort _errorCode;

		public ushort ErrorCode
		{
			get
			{
				return _errorCode;
			}
		}

		public DeviceException()
		{
			_errorCode = UnknownError;
		}

		public DeviceException( string message )
			: base( message )
		{
			_errorCode = UnknownError;
		}

		public DeviceException( string message, Exception innerException )
			: base( message, innerException )
		{
			_errorCode = UnknownError;
		}

		public DeviceException( ushort errorCode, string message )
			: this( message )
		{
			_errorCode = errorCode;
		}

		public DeviceException( ushort errorCode, string message, Exception innerException )
			: this( message, innerException )
		{
			_errorCode = errorCode;
		}
	}
}
