using System;
using System.Collections.Generic;
using System.Linq;

using FendaRel;


namespace EPScope
{
	/// <summary>
	/// Writes and reads I/O sections holding one-dimensional arrays of data associated with a trigger.
	/// </summary>
	internal class FramedDataReaderWriter
	{
		// Describes a frame, which is a tuple of a data array with its associated frame trigger
		public class FrameData<T>
		{
			public ulong FrameTrigger
			{
				get;
				set;
			}

			public T[,] Frame
			{
				get;
				set;
			}

			public FrameData(ulong frameTrigger, T[,] frame)
			{
				FrameTrigger = frameTrigger;
				Frame = frame;
			}
		}

		private const string ConfigKey = "Config";

		public const string AveragedFramesKey = "AveragedFrames";

		public const string TimeSuffixKey = "Time";

		private IoGComponent _ioComponent;

		private int _transferRateHint;

		private bool _recordingEnabled;

		private GComponent _sourceComponent;

		// The key of the section in the associated I/O component under which all container sections are nested
		private readonly string _recordingSectionKey;

		// Section that holds all the samples for one recording session
		private IOElementCLI _recordingSection;

		private Dictionary<string, UInt64> _recordedFramesCount;  // Counters for number of written frames per section

		public event EventHandler RecordingSectionClosing;

		/// <summary>
		/// Sets the I/O component to use.
		/// </summary>
		public IoGComponent IoComponent
		{
			set
			{
				// Event handlers are removed from the old component so that recording events from
				// it no longer reach this instance.
				if(_ioComponent != null)  // release the old one first
				{
					_ioComponent.OnStartRecording -= IoComponent_OnStartRecording;
					_ioComponent.OnStopRecording -= IoComponent_OnStopRecording;
				}

				_ioComponent = value;
				// Frame counters restart with a new component because the offsets apply per
				// component.
				_recordedFramesCount.Clear();
				if(value != null)  // acquire the new one
				{
					_ioComponent.OnStartRecording += IoComponent_OnStartRecording;
					_ioComponent.OnStopRecording += IoComponent_OnStopRecording;
				}
			}
		}

		/// <summary>
		/// Sets the transfer rate hint to use for all sections.
		/// </summary>
		public Int32 TransferRateHint
		{
			set 
			{ 
				_transferRateHint = value;

				if(_recordingSection != null)
				{
					_recordingSection.giveTransferRateHint(value);  // try to update the current section already
				}
			}
		}

		/// <summary>
		/// Sets a value indicating whether samples and triggers should be recorded to the I/O component.
		/// </summary>
		/// <remarks>
		/// No data is read from or written to the I/O component as long as this value is 
		/// false. This does not effect the reading and writing of metadata.
		/// </remarks>
		public Boolean RecordingEnabled
		{
			set { _recordingEnabled = value; }
		}

		// Invokes the recording section closing event
		protected void OnRecordingSectionClosing()
		{
			EventHandler handler = RecordingSectionClosing;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public FramedDataReaderWriter(GComponent sourceComponent)
		{
			_sourceComponent = sourceComponent;
			_recordingSectionKey = sourceComponent.Description.NiceName;

			_ioComponent = null;
			_recordingSection = null;
			_recordedFramesCount = new Dictionary<string, ulong>();

			_transferRateHint = 0;
			_recordingEnabled = true;
		}

		/// <summary>
		/// Write frames associated with an acquisition session.
		/// </summary>
		/// <param name="dataSection">The descriptor of the type of data that should be written.</param>
		/// <param name="frames">The frames to write.</param>
		public void WriteFrames(string dataSection, params FrameData<float>[] frames)
		{
			if(_ioComponent == null || !_recordingEnabled) 
			{
				return;
			}
			// Frames can only be written between the start and stop recording events of the
			// component.
			if(_recordingSection == null) 
			{
				throw new InvalidOperationException("No recording section has been written yet.");
			}
			if(frames == null || frames.Length == 0)
			{
				return;
			}

			float[][,] framesArr = new float[frames.Length][,];
			UInt64[,] triggersArr = new UInt64[1, frames.Length];
			for(int frameIndex = 0; frameIndex < frames.Length; ++frameIndex)
			{
				framesArr[frameIndex] = frames[frameIndex].Frame;
				triggersArr[0, frameIndex] = frames[frameIndex].FrameTrigger;
			}

			if(!_recordedFramesCount.ContainsKey(dataSection))
			{
				_recordedFramesCount[dataSection] = 0;
			}
			// Frames are stored at the current per-section frame count, and triggers are stored in
			// a parallel section named with the Time suffix at the same frame offset.
			_recordingSection.write(dataSection, framesArr, 0, _recordedFramesCount[dataSection]);
			_recordingSection.write(dataSection + TimeSuffixKey, triggersArr, _recordedFramesCount[dataSection], (ulong)triggersArr.Length);

			// The counter is advanced only after both writes return, so an exception leaves the
			// offset unchanged.
			_recordedFramesCount[dataSection] += (ulong)frames.Length;
		}

		/// <summary>
		/// Reads all frames available in the specified data section at the specified offset.
		/// </summary>
		/// <param name="dataSection">The key of the data section from which the samples shall be read.</param>
		/// <param name="frameOffset">The offset of the first frame read among all available frames in the specified data section in frames.</param>
		/// <returns>The read frames</returns>
		public FrameData<float>[] ReadFrames(string dataSection, UInt64 frameOffset = 0)
		{
			var framesAvailable = GetFrameCount(dataSection);
			if(frameOffset > framesAvailable)
			{
				throw new ArgumentOutOfRangeException("frameOffset", frameOffset, "An offset was specified that exceeds the number of frames available in the specified data section.");
			}

			// An offset equal to the frame count is valid and yields an empty result.
			if(framesAvailable == 0 || frameOffset == framesAvailable)
			{
				return new FrameData<float>[0];
			}

			return ReadFrames(dataSection, frameOffset, framesAvailable - frameOffset);
		}

		/// <summary>
		/// Reads the specified number of frames from the specified data section. 
		/// </summary>
		/// <param name="dataSection">The key of the data section from which the samples shall be read.</param>
		/// <param name="frameOffset">The offset of the first frame read among all available frames in the specified data section in frames.</param>
		/// <param name="frameCount">The number of frames to read in frames.</param>
		/// <returns>The read frames</returns>
		public FrameData<float>[] ReadFrames(string dataSection, UInt64 frameOffset, UInt64 frameCount)
		{
			if(_ioComponent == null)
			{
				throw new InvalidOperationException("No I/O component is set.");
			}

			UInt64 channelCount, sampleCount, framesAvailable;
			float[][,] framesContent = null;
			UInt64[,] framesTriggers = null;

			GetDimensions(dataSection, out channelCount, out sampleCount, out framesAvailable);
			if(frameOffset + frameCount > framesAvailable)
			{
				throw new ArgumentOutOfRangeException("The number of frames to read exceeds the number of frames available in the specified data section.");
			}
			if(frameCount == 0)
			{
				return new FrameData<float>[0];
			}

			try
			{
				IOElementCLI data = _ioComponent.OpenReplayIOSection(_recordingSectionKey);
				try
				{
					data.readByRef(dataSection, ref framesContent, 0ul, sampleCount, frameOffset, frameCount);
					data.readByRef(dataSection + TimeSuffixKey, ref framesTriggers, frameOffset, frameCount);

					var framesRead = new FrameData<float>[framesContent.Length];
					for(int iframe = 0; iframe < framesContent.Length; ++iframe)
					{
						framesRead[iframe] = new FrameData<float>(framesTriggers[0, iframe], framesContent[iframe]);
					}
					return framesRead;
				}
				finally
				{
					data.close();
				}
			}
			catch
			{
				// Any failure while reading, including a missing section, produces an empty array
				// instead of an exception.
				return new FrameData<float>[0];
			}
		}

		/// <summary>
		/// Gets the number of available frames in the specified data section.
		/// </summary>
		/// <param name="dataSection">The key of the data section.</param>
		/// <returns>The number of available frames in the specified data section.</returns>
		public UInt64 GetFrameCount(string dataSection)
		{
			UInt64 channelCount, sampleCount, framesAvailable;

			GetDimensions(dataSection, out channelCount, out sampleCount, out framesAvailable);

			return framesAvailable;
		}

		/// <summary>
		/// Gets the dimensions of an EP averaging section, i.e. the number of samples per frame,
		/// the number of channels and the number of frames.
		/// </summary>
		/// <param name="dataSection">The key of the data section of which the dimensions shall be retrieved.</param>
		/// <param name="channelCount">Output parameter for the number of channels.</param>
		/// <param name="sampleCount">Output parameter for the number of samples per frame for each channel.</param>
		/// <param name="frameCount">Output parameter for the number of available frames.</param>
		public void GetDimensions(string dataSection, out UInt64 channelCount, out UInt64 sampleCount, out UInt64 frameCount)
		{
			if(_ioComponent == null)
			{
				throw new InvalidOperationException("No I/O component is set.");
			}

			channelCount = sampleCount = frameCount = 0;

			try
			{
				IOElementCLI data = _ioComponent.OpenReplayIOSection(_recordingSectionKey);
				try
				{
					var dimensions = data.size(dataSection);

					// Dimensions are ordered as samples, channels, frames. Any other shape leaves
					// all three at 0.
					if(dimensions != null && dimensions.Length == 3)
					{
						sampleCount = dimensions[0];
						channelCount = dimensions[1];
						frameCount = dimensions[2];
					}
				}
				finally
				{
					data.close();
				}
			}
			catch
			{
				// ignore
			}
		}

		/// <summary>
		/// Reads the configuration from the I/O component.
		/// </summary>
		public ConfigurationDataBase ReadConfiguration()
		{
			if(_ioComponent == null)
			{
				throw new InvalidOperationException("No I/O component is set.");
			}

			var data = _ioComponent.OpenReplayIOSection(_recordingSectionKey);
			try
			{
				// The stored configuration is deserialized as the same runtime type as the source
				// component's current configuration.
				var config = (ConfigurationDataBase)data.read(ConfigKey, _sourceComponent.GetConfiguration().GetType());
				return config;
			}
			finally
			{
				data.close();
			}
		}

		private void IoComponent_OnStartRecording(GIoTrigger reason)
		{
			if(_ioComponent == null || !_recordingEnabled)
			{
				return;
			}

			// Each recording session opens a new section under the source component's name, and
			// the configuration is written into it first.
			_recordingSection = _ioComponent.OpenRecordIOSection(_recordingSectionKey);
			_recordingSection.giveTransferRateHint(_transferRateHint);  // try to update the new section
			_recordingSection.write(ConfigKey, _sourceComponent.GetConfiguration());
		}

		private void IoComponent_OnStopRecording(GIoTrigger reason, String detailedReason)
		{
			if(_recordingSection != null)
			{
				// Subscribers are notified before close, so they can still write final data into
				// the section.
				OnRecordingSectionClosing();
				_recordingSection.close();
				_recordingSection = null;
			}
			_recordedFramesCount.Clear();
		}
	}
}
