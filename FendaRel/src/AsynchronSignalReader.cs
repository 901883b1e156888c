/*
 * Fetches asynchronous signals from an IoGComponent for a time range and works out which toggle
 * signals are active at a given time. Range reads replace the list exposed by ReadSignals. The
 * active-toggle queries read everything from time zero up to the target time and pass it to
 * AsynchronSignalQuery. Sample-number overloads convert to TimeSpan first, and an exception from
 * the component gives an empty result instead of propagating.
 */
using System;
using System.Collections.Generic;


namespace FendaRel
{
	public class AsynchronSignalReader
	{
		private List<AsynchronSignal> m_RecentlyReadSignals;

		public List<AsynchronSignal> ReadSignals
		{
			get
			{
				return m_RecentlyReadSignals;
			}
		}

		public AsynchronSignalReader()
		{
			m_RecentlyReadSignals = new List<AsynchronSignal>();
		}

		/// <summary>
		/// When the read fails, ReadSignals becomes an empty list rather than keeping the previous
		/// result.
		/// </summary>
		public void ReadAsynchronSignals(IoGComponent ioGComponent, TimeSpan startTime, TimeSpan toTime)
		{
			List<AsynchronSignal> signals = null;

			try
			{
				signals = ioGComponent.GetAsynchronSignals(startTime, toTime);
			}
			catch (System.Exception e)
			{
				signals = new List<AsynchronSignal>();
			}

			m_RecentlyReadSignals = signals;
		}

		/// <summary>
		/// Reads the signals of numberOfSamples samples from startSampleNumber on.
		/// </summary>
		public void ReadAsynchronSignals(IoGComponent ioGComponent, ulong startSampleNumber, int numberOfSamples, float samplingFrequency)
		{
			// Example: start sample 48000 at 48000 Hz is 1 s (10,000,000 ticks); with 4800
			// samples, toTime is 1.1 s.
			TimeSpan startTime = new TimeSpan((long)(startSampleNumber * (double)TimeSpan.TicksPerSecond / samplingFrequency));
			TimeSpan toTime = new TimeSpan((long)((startSampleNumber + (ulong)numberOfSamples) * (double)TimeSpan.TicksPerSecond / samplingFrequency));
			ReadAsynchronSignals(ioGComponent, startTime, toTime);
		}

		public LinkedList<AsynchronSignalDescription> GetActivatedToggleSignalDescriptions(IoGComponent ioGComponent, TimeSpan toTime)
		{
			List<AsynchronSignal> signals = null;
			
			try
			{
				// reset reader
				TimeSpan startTime = new TimeSpan(0);
				// The read starts at zero because toggle state depends on every activation and
				// reset before toTime.
				signals = ioGComponent.GetAsynchronSignals(startTime, toTime);
			}
			catch (System.Exception e)
			{
				return new LinkedList<AsynchronSignalDescription>();
			}

			return AsynchronSignalQuery.GetActiveToggleSignalDescriptions(signals, toTime);
		}

		public LinkedList<AsynchronSignalDescription> GetActivatedToggleSignalDescriptions(
			IoGComponent ioGComponent, 
			long toSampleNumber, 
			float samplingFrequency)
		{
			// 10000000 is the number of ticks per second; for example, sample 96000 at 48000 Hz
			// gives 2 s.
			TimeSpan toTime = new TimeSpan((long)((double)(float)(toSampleNumber * 10000000) / samplingFrequency));
			return GetActivatedToggleSignalDescriptions(ioGComponent, toTime);
		}

		public LinkedList<AsynchronSignal> GetActivatedToggleSignals(IoGComponent ioGComponent, TimeSpan toTime)
		{
			List<AsynchronSignal> signals = null;
			
			try
			{
				// reset reader
				TimeSpan startTime = new TimeSpan(0);
				signals = ioGComponent.GetAsynchronSignals(startTime, toTime);
			}
			catch (System.Exception e)
			{
				return new LinkedList<AsynchronSignal>();
			}

			return AsynchronSignalQuery.GetActiveToggleSignals(signals, toTime);
		}

		public LinkedList<AsynchronSignal> GetActivatedToggleSignals(
			IoGComponent ioGComponent, 
			long toSampleNumber, 
			float samplingFrequency)
		{
			TimeSpan toTime = new TimeSpan((long)((double)(float)(toSampleNumber * 10000000) / samplingFrequency));
			return GetActivatedToggleSignals(ioGComponent, toTime);
		}
	}
}
