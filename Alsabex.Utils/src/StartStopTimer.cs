/*
 * Measures elapsed wall-clock time on a low-priority background thread. When built with a control,
 * it also writes the time into that control's Text as hours:minutes:seconds. Start resets the
 * value and launches the loop, which recomputes the span from the start time about once a second
 * and passes each display update to the control's thread through Invoke. Stop aborts the thread
 * and copies the running value into the last-value field.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Alsabex.Utils
{
	/// <summary>
	/// Description of StartStopTimer.
	/// </summary>
	public class StartStopTimer : IDisposable
	{
		protected bool m_TimerRunning;
		protected Control m_Control;
		protected ToolStripItem m_ToolStripItem;
		protected int m_RefreshRate;
		protected TimeSpan m_CurrentTimerValue;
		protected TimeSpan m_LastTimerValue;
		protected DateTime m_StartTime;
		protected Thread m_TimerThread;

		public virtual TimeSpan CurrentTimerValue
		{
			get {
				return(m_CurrentTimerValue);
			}
		}

		public virtual TimeSpan GetLastTimerValue
		{
			get {
				return(m_LastTimerValue);
			}
		}

		public virtual bool TimerRunning
		{
			get {
				return(m_TimerRunning);
			}
		}

		public StartStopTimer(int refreshRate, Control control) : this(refreshRate)
		{
			m_Control = control;
		}

		public StartStopTimer(int refreshRate)
		{
			m_RefreshRate = refreshRate;
			m_RefreshRate = 1000;

			m_TimerRunning = false;
			m_CurrentTimerValue = new TimeSpan(0);
			m_LastTimerValue = new TimeSpan(0);
		}

		public virtual void Start()
		{
			m_TimerThread = new Thread(new ThreadStart(Timer));
			m_TimerThread.IsBackground = true;
			m_TimerThread.Priority = ThreadPriority.Lowest;
			m_StartTime = DateTime.Now;
			m_CurrentTimerValue = new TimeSpan(0);
			m_TimerRunning = true;

			m_TimerThread.Start();
		}

		public virtual void Stop()
		{
			if(m_TimerRunning)
			{
				m_TimerThread.Abort();
				m_LastTimerValue = m_CurrentTimerValue;
				m_TimerRunning = false;
			}
		}

		private void Timer()
		{
			if(m_TimerRunning == true)
			{
				do
				{
					TimeSpan span = DateTime.Now - m_StartTime;
					m_CurrentTimerValue = span;

					if(m_Control != null && !m_Control.IsDisposed)
					{
						try
						{
							// Invoke runs the update on the thread that owns the control; the two
							// caught exceptions cover a control that is closed, or has no handle,
							// between the check above and this call, so they do not escape the
							// background loop.
							m_Control.Invoke(new UpdateTimerDelegate(UpdateTimerHandler));
						}
						catch(ObjectDisposedException)
						{
						}
						catch(InvalidOperationException)
						{
						}
					}
					Thread.Sleep(1000);
				}
				while(m_TimerRunning);
			}
		}

		private void UpdateTimerHandler()
		{
			// The "###00" format gives hours at least two digits, e.g. 1h 2m 3s shows 01:02:03;
			// Hours excludes whole days, so 25 elapsed hours shows as 01.
			string currentTimerValue = m_CurrentTimerValue.Hours.ToString("###00") + ":" + m_CurrentTimerValue.Minutes.ToString("00") + ":" + m_CurrentTimerValue.Seconds.ToString("00");

			Control ctrl = m_Control;

			if(ctrl != null)
			{
				ctrl.Text = currentTimerValue;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}//StartStopTimer

	internal delegate void UpdateTimerDelegate();
}
