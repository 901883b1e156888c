using System;
using System.Runtime.ExceptionServices;
using System.IO;

namespace FendaRel
{
	/// <summary>
	/// Aims: To handle logging of events in the application
	/// </summary>
	public partial class Logger : IDisposable
	{
		#region Fields

		// Static respository instance of Logger
		private static Logger m_Instance = null;

		// Logging file size limit is set to 1MB
		public const int MaxLogFilesize = 1048576;

		public const string LogFilename = "gRecorder.log";

		private bool m_SessionStarted;
		private StreamWriter m_StreamWriter;
		private object m_WriterLock;
		
		#endregion
	
		#region "Construction & Destruction"

		// Initialize
		public Logger()
		{
			this.m_WriterLock = new System.Object();
			this.m_SessionStarted = false;
		}
		
		#endregion
	
		#region "Methods"

		public void EndLogSessiong()
		{
			// Cleared before Close, so the session counts as ended even if Close throws; a writer
			// must already be open.
			this.m_SessionStarted = false;
			this.m_StreamWriter.Close();
		}
		
		public static Logger GetInstance()
		{
			if ((m_Instance == null))
			{
				// Created on the first call; later calls return this same instance.
				m_Instance = new Logger();
			}
			return m_Instance;
		}
		
		[HandleProcessCorruptedStateExceptions()]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DoDispose(true);
			}
			else
			{
				DoDispose(false);
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			// Disposal already ran here, so the runtime skips finalization.
			GC.SuppressFinalize(this);
		}
		
		#endregion
	}
}
