/*
 * Defines the abstract WinForms base for a device-specific impedance view, giving access to each
 * channel's ImpedanceChannelControl, threshold tables per electrode type, and channel selection
 * and highlighting. The static Create factory maps a configuration's DeviceType to the matching
 * subclass and casts the configuration to that subclass's type. OnUsedElectrodeTypesChanged lets
 * subclasses raise their event, and BeepAsynchronously plays a tone without blocking the calling
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Bravofen.Devices.GHiAmp;
using Bravofen.Devices.GNautilus;
using Bravofen.Devices.GUsbAmp;

namespace Bravofen.Devices
{
	public abstract class ImpedanceControl : UserControl
	{
		public delegate void MeasureImpedancesDelegate( string deviceSerialNumber );
		/// <summary>
		/// This is a public delegate field rather than an event, so any holder can replace or clear
		/// it.
		/// </summary>
		public MeasureImpedancesDelegate MeasureImpedance;

		/// <summary>
		/// This lock is shared by all beep threads of one control, so only one beep plays at a
		/// time, and requests that arrive during a beep are dropped rather than queued.
		/// </summary>
		private volatile object _asynchronousBeepLock = new object();

		public abstract uint MaxDevicesPerTab
		{
			get;
			set;
		}
		public abstract ElectrodeTypes[] UsedElectrodeTypes
		{
			get;
		}
		public abstract DeviceConfiguration DeviceConfiguration
		{
			get;
			set;
		}
		public abstract IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> ImpedanceThresholds
		{
			get;
			set;
		}
		public abstract bool AcousticFeedback
		{
			get;
			set;
		}
		public abstract Color HighlightingColor
		{
			get;
			set;
		}
		public abstract ImpedanceChannelControl this[ ushort channel ]
		{
			get;
		}

		public event EventHandler UsedElectrodeTypesChanged;

		protected void OnUsedElectrodeTypesChanged()
		{
			EventHandler handler = UsedElectrodeTypesChanged;
			if ( handler != null )
			{
				handler( this, EventArgs.Empty );
			}
		}

		public virtual ImpedanceChannelControl.DisplayModes DisplayMode
		{
			get;
			set;
		}

		/// <summary>
		/// A null configuration throws ArgumentNullException, and an unlisted DeviceType throws
		/// ArgumentException. Each cast assumes that the reported DeviceType matches the
		/// configuration's runtime class. The thresholds are passed on without any check.
		/// </summary>
		public static ImpedanceControl Create( DeviceConfiguration deviceConfiguration, IDictionary<ElectrodeTypes, SortedDictionary<double, ImpedanceThresholdProperties>> impedanceThresholds )
		{
			if ( deviceConfiguration == null )
			{
				throw new ArgumentNullException( "deviceConfiguration" );
			}

			if ( deviceConfiguration.DeviceType == DeviceTypes.gHIamp )
			{
				return new GHiAmpImpedanceControl( (GHiAmpDeviceConfiguration) deviceConfiguration, impedanceThresholds );
			}
			else if ( deviceConfiguration.DeviceType == DeviceTypes.gUSBamp )
			{
				return new GUsbAmpImpedanceControl( (GUsbAmpDeviceConfiguration) deviceConfiguration, impedanceThresholds );
			}
			else if ( deviceConfiguration.DeviceType == DeviceTypes.gNautilus )
			{
				return new GNautilusImpedanceControl( (GNautilusDeviceConfiguration) deviceConfiguration, impedanceThresholds );
			}
			else
			{
				throw new ArgumentException( $"Device type ({deviceConfiguration.DeviceType}) or version ({deviceConfiguration.HardwareVersion}) not supported." );
			}
		}

		public abstract void SetImpedance( ushort channel, double impedance, bool isActiveElectrode );
		public abstract void HighlightChannels( bool highlight, params ushort[] channels );
		public abstract void SelectChannels( bool select, params ushort[] channels );
		public abstract bool IsSelected( ushort channel );
		public abstract void Reset();

		protected void BeepAsynchronously( int frequency, int duration )
		{
			// Each call starts a new thread that tries the lock without waiting, and the thread
			// returns at once if another beep holds it. Console.Beep blocks only that thread for
			// the given duration in milliseconds, and the finally block releases the lock even if
			// Beep throws.
			new System.Threading.Thread( ( object asynchronousBeepLock ) =>
			{
				if ( !Monitor.TryEnter( asynchronousBeepLock ) )
				{
					return;
				}
				try
				{
					Console.Beep( frequency, duration );
				}
				finally
				{
					Monitor.Exit( asynchronousBeepLock );
				}
			} ).Start( _asynchronousBeepLock );
		}
	}
}
