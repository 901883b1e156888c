/*
 * Defines the abstract, XML-serializable base for per-amplifier configurations, holding the file
 * format version, hardware version and serial number shared by every amplifier type. Subclasses
 * supply the device type, the sample rate and a default channel setup. The static Create factory
 * picks the subclass from a DeviceTypes value, checks the hardware version for gUSBamp, and
 * assigns that version to the new object. Clone passes the object to Cloner.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Bravofen.Devices.GHiAmp;
using Bravofen.Devices.GNautilus;
using Bravofen.Devices.GUsbAmp;

namespace Bravofen.Devices
{
	/// <summary>
	/// The XmlInclude attributes let XmlSerializer read and write these subclasses through a
	/// DeviceConfiguration-typed reference, so a new subclass needs its own entry here.
	/// </summary>
	[Serializable]
	[XmlInclude( typeof( GHiAmpDeviceConfiguration ) )]
	[XmlInclude( typeof( GUsbAmpDeviceConfiguration ) )]
	[XmlInclude( typeof( GNautilusDeviceConfiguration ) )]
	public abstract class DeviceConfiguration : ICloneable
	{
		#region Abstract members

		public abstract DeviceTypes DeviceType
		{
			get;
		}

		public abstract uint SampleRate
		{
			get;
			set;
		}

		public abstract void LoadDefaultConfiguration( IList<ushort> availableAnalogChannels );

		#endregion

		/// <summary>
		/// Builds a new Version 1.0 on each call, and the constructor stores it as the
		/// FileFormatVersion of every new object.
		/// </summary>
		public static Version ClassFormatVersion
		{
			get
			{
				return new Version( 1, 0 );
			}
		}

		private Version _fileFormatVersion;

		public Version FileFormatVersion
		{
			get
			{
				return _fileFormatVersion;
			}

			set
			{
				if ( value == null )
				{
					throw new ArgumentNullException( "ClassFormatVersion" );
				}

				_fileFormatVersion = value;
			}
		}

		private Version _hardwareVersion;

		public Version HardwareVersion
		{
			get
			{
				return _hardwareVersion;
			}

			set
			{
				if ( value == null )
				{
					throw new ArgumentNullException( "HardwareVersion" );
				}

				_hardwareVersion = value;
			}
		}

		private string _serialNumber;

		public string SerialNumber
		{
			get
			{
				return _serialNumber;
			}

			set
			{
				if ( value == null )
				{
					throw new ArgumentNullException( "DeviceSerialNumber" );
				}
				// Only the exact empty string is rejected here, so a serial number made only of
				// whitespace is still accepted.
				if ( value == string.Empty )
				{
					throw new ArgumentException( $"An empty string was set as the device's serial number.", "DeviceSerialNumber" );
				}

				_serialNumber = value;
			}
		}

		/// <summary>
		/// Starts with the current class format and a hardware version of 0.0. SerialNumber stays
		/// null until it is set, because the constructor does not go through its setter.
		/// </summary>
		public DeviceConfiguration()
		{
			_fileFormatVersion = ClassFormatVersion;
			_hardwareVersion = new Version();
		}

		public object Clone()
		{
			return Cloner.Clone( this );
		}

		public static DeviceConfiguration Create( DeviceTypes deviceType, Version hardwareVersion )
		{
			DeviceConfiguration deviceConfiguration = null;
			switch ( deviceType )
			{
				case DeviceTypes.gHIamp:
					deviceConfiguration = new GHiAmpDeviceConfiguration();
					break;

				case DeviceTypes.gUSBamp:
					// Only gUSBamp hardware versions with major number 2 or 3 are accepted; for
					// example, 3.0 passes and 4.1 throws. The other device types accept any
					// version.
					if ( ( hardwareVersion.Major != 3 )
						&& ( hardwareVersion.Major != 2 ) )
					{
						throw new ArgumentException( $"Version '{hardwareVersion}' of device type '{deviceType}' not supported.", "hardwareVersion" );
					}
					deviceConfiguration = new GUsbAmpDeviceConfiguration();
					break;

				case DeviceTypes.gNautilus:
					deviceConfiguration = new GNautilusDeviceConfiguration();
					break;

				default:
					throw new ArgumentException( $"Device type '{deviceType}' not supported.", "deviceType" );
			}

			// The version is assigned after the switch, so every supported type goes through the
			// setter's null check.
			deviceConfiguration.HardwareVersion = hardwareVersion;

			return deviceConfiguration;
		}
	}
}
