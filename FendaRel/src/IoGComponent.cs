/*
 * Abstract component that records and replays data files. Subclasses implement the recording and
 * replay handlers, file naming, IO sections and the IRandomAccess members, and report through six
 * events. Each protected raise_ method fires its event only when a handler is attached, so
 * subclasses can call it without checking. The stop events pass the file name along with the
 * trigger, and OnNewRecordingFile passes only a file name.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
	public abstract class IoGComponent : GComponent, IRandomAccess
	{
		#region Declartion of methods
		public event GIoStopRecording OnStopRecording;
		protected void raise_OnStopRecording(GIoTrigger ioTrigger, string fileName)
		{
			if (OnStopRecording != null)
				OnStopRecording(ioTrigger, fileName);
		}

		public event GIoStartRecording OnStartRecording;
		protected void raise_OnStartRecording(GIoTrigger ioTrigger)
		{
			if (OnStartRecording != null)
				OnStartRecording(ioTrigger);
		}

		public event GIoStartReplay OnStartReplay;
		protected void raise_OnStartReplay(GIoTrigger ioTrigger)
		{
			if (OnStartReplay != null)
				OnStartReplay(ioTrigger);
		}

		public event GIoPauseReplay OnPauseReplay;
		protected void raise_OnPauseReplay(GIoTrigger ioTrigger)
		{
			if (OnPauseReplay != null)
				OnPauseReplay(ioTrigger);
		}

		public event GIoStopReplay OnStopReplay;
		protected void raise_OnStopReplay(GIoTrigger ioTrigger, string fileName)
		{
			if (OnStopReplay != null)
				OnStopReplay(ioTrigger, fileName);
		}

		public event NewRecordingFileDelegate OnNewRecordingFile;
		protected void raise_OnNewRecordingFile(string fileName)
		{
			if (OnNewRecordingFile != null)
				OnNewRecordingFile(fileName);
		}
		#endregion

		// Interface

		// Meta information of raw data
		public abstract DataFileMetaInfo MetaInfo { get; }
		public abstract string GetFileName();

		// Control of IO
		public abstract void StartRecordingHandler();
		public abstract void StopRecordingHandler();

		/// <summary>
		/// Kept apart from StartReplayHandler; this base class enforces no order between the two.
		/// </summary>
		public abstract void InitReplay();
		public abstract void StartReplayHandler();
		public abstract void PauseReplayHandler();
		public abstract void StopReplayHandler();

		public abstract void SetRecordFilename(string file_name);
		public abstract void SetReplayFilename(string file_name);
		public abstract void SetDefaultDirectory(string dir_name);

		public abstract long GetFileSize();
		public abstract IOElementCLI OpenRecordIOSection(string section);
		public abstract IOElementCLI OpenReplayIOSection(string section);

		// Interface for file io
		// for read write file operations
		public abstract IDataBuffer GetRandomAccessDataBuffer();
		public abstract void ContinueReplayAt(long position);

		public abstract List<AsynchronSignalDescription> GetAsynchronSignalDescriptions();
		public abstract List<AsynchronSignal> GetAsynchronSignals(TimeSpan startTime, TimeSpan endTime);
	}
}
