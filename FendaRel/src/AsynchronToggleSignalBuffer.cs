/*
 * Tracks which toggle signals are currently active, keyed by DescriptionID. Adding a signal whose
 * ID is already held removes the held entry instead, so a second occurrence switches the toggle
 * off. Signals can be queried in full or by an inclusive time window.
 */
using System;






using System.Collections.Generic;


using System.Resources;





namespace FendaRel
{
	public class AsynchronToggleSignalBuffer
	{
		private List<AsynchronSignal> m_ActiveToggleSignals;

		public AsynchronToggleSignalBuffer()
		 {
			m_ActiveToggleSignals = new List<AsynchronSignal>();
		}

		/// <summary>
		/// Example: adding a signal with ID 5 to an empty buffer stores it. Adding another signal
		/// with ID 5 removes the first one, and the new signal is not stored.
		/// </summary>
		public void Add(AsynchronSignal signal)
		 {
			bool flag = false;

			AsynchronSignal item = null;

			foreach (AsynchronSignal current in m_ActiveToggleSignals)
			 {
				AsynchronSignal asynchronSignal = current;

				bool flag2 = asynchronSignal.DescriptionID == signal.DescriptionID;

				if (flag2)
				 {
					flag = true;

					item = asynchronSignal;

					break;
				}

			}

			bool flag3 = flag;

			if (flag3)
			 {
				m_ActiveToggleSignals.Remove(item);
			}
			 
			else
			 {
				m_ActiveToggleSignals.Add(signal);
			} 
		}

		public List<AsynchronSignal> GetActiveToggleSignals(TimeSpan from, TimeSpan to)
		 {
			List<AsynchronSignal> list = new List<AsynchronSignal>();

			foreach (AsynchronSignal current in m_ActiveToggleSignals)
			 {
				AsynchronSignal asynchronSignal = current;

				// The window is inclusive at both ends, from <= time <= to. If from is later than
				// to, only an exact match on either bound is kept.
				bool flag = asynchronSignal.TimeOfOccurence.CompareTo(from) == 0 || asynchronSignal.TimeOfOccurence.CompareTo(to) == 0 || (asynchronSignal.TimeOfOccurence.CompareTo(from) > 0 && asynchronSignal.TimeOfOccurence.CompareTo(to) < 0);

				if (flag)
				 {
					list.Add(asynchronSignal);
				}
				 
			}

			return list;
		}

		public List<AsynchronSignal> GetActiveToggleSignals()
		 {
			// This returns the internal list itself, so changes made by callers alter the buffer.
			return m_ActiveToggleSignals;
		}

	}

}
