using System;
using System.IO;

namespace FendaRel
{
	/// <summary>
	/// Writing half of Logger: appends time-stamped lines to LogFilename in the application's
	/// folder; a file grown past MaxLogFilesize is moved to LogFilename + ".bak" and a new one begun.
	/// </summary>
	public partial class Logger
	{
		public void LogMessage(string message)
		{
			lock (m_WriterLock)
			{
				try
				{
					if (m_SessionStarted && m_StreamWriter.BaseStream.Length > MaxLogFilesize)
						EndLogSessiong();
					if (!m_SessionStarted)
					{
						string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LogFilename);
						FileInfo file = new FileInfo(fileName);
						if (file.Exists && file.Length > MaxLogFilesize)
						{
							File.Copy(fileName, fileName + ".bak", true);
							File.Delete(fileName);
						}
						m_StreamWriter = new StreamWriter(fileName, true);
						m_StreamWriter.AutoFlush = true;
						m_SessionStarted = true;
					}
					m_StreamWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
				}
				catch (IOException)
				{
					// Logging must never stop the application.
				}
			}
		}

		private void DoDispose(bool disposing)
		{
			lock (m_WriterLock)
			{
				if (m_SessionStarted)
					EndLogSessiong();
			}
		}
	}
}
