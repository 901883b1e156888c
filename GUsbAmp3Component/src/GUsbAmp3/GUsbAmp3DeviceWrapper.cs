using System;
using System.Collections.Generic;
using System.Linq;
using Bravofen.Devices;
using FendaRel;
using GUsbAmp3Library;
using DeviceException = FendaRel.DeviceException;

namespace GUsbAmp3Component.GUsbAmp3
{
    /// <summary>
    /// A g.USBamp 3.x. Its four trigger lines arrive in the data stream as one float per scan (bit
    /// n-1 = line n); it has no digital inputs besides them, and four digital outputs. The device is
    /// open from InitAcquisition to StopAcquisition; other calls open it for their own time when it
    /// is closed.
    /// </summary>
    public class GUsbAmp3DeviceWrapper : GUsbAmpDeviceWrapper
    {
        private readonly string _serialNumber;
        private int _deviceNumber;
        private bool _isSlave;
        private int _timeFrame;
        private ulong _currentSampleNumber;
        private DeviceSettings _settings;
        private byte[] _transferBuffer;
        private List<AsynchronSignalDescription> _digitalInputDescriptions = new List<AsynchronSignalDescription>();

        protected IntPtr Handle { get; private set; }
        protected float[] _triggerBufferSingleChannel;
        protected DigitalInputEdgeDetector _edgeDetector = new DigitalInputEdgeDetector();
        protected uint _sampleRate;
        protected List<AsynchronSignalDescription> _asynchronSignalDescriptionList = new List<AsynchronSignalDescription>();

        /// <summary>
        /// Touches no device, so an instance with an empty serial number describes the device type.
        /// </summary>
        public GUsbAmp3DeviceWrapper(string serialNumber)
        {
            _serialNumber = serialNumber;
        }

        public override DeviceTypes DeviceType
        {
            get { return DeviceTypes.gUSBamp; }
        }

        public override float DeviceVersion
        {
            get { return 3.0f; }
        }

        public override int NumberOfDigitalOutputs
        {
            get { return 4; }
        }

        public override int NumberOfDigitalInputs
        {
            get { return 0; }
        }

        public override int NumberOfTriggerLines
        {
            get { return 4; }
        }

        public override int NumberOfAcquireChannels
        {
            get { return _settings == null ? 0 : _settings.Channels.Length; }
        }

        public override int DeviceNumber
        {
            get { return _deviceNumber; }
            set { _deviceNumber = value; }
        }

        public override bool IsSlave
        {
            get { return _isSlave; }
        }

        public override string SerialNumber
        {
            get { return _serialNumber; }
        }

        public override int TimeFrame
        {
            set { _timeFrame = value; }
        }

        public override ulong CurrentSampleNumber
        {
            get { return _currentSampleNumber; }
            set { _currentSampleNumber = value; }
        }

        protected void Open()
        {
            Handle = Library.Open(_serialNumber);
        }

        public override void Close()
        {
            if (Handle != IntPtr.Zero)
            {
                Library.Close(Handle);
                Handle = IntPtr.Zero;
            }
        }

        protected override void Dispose(bool disposing)
        {
            Close();
        }

        /// <summary>
        /// The library's assembly resolves here; when it is missing the call throws.
        /// </summary>
        public override bool IsDeviceLibraryLoadable()
        {
            return GUsbAmp3LibraryWrapper.GetFilterSpec().Length > 0;
        }

        /// <summary>
        /// Runs the action on the open device, opening it for the action's time when it is closed.
        /// </summary>
        private T OnDevice<T>(Func<IntPtr, T> action, string what)
        {
            bool opened = Handle == IntPtr.Zero;
            try
            {
                if (opened)
                {
                    Open();
                }
                return action(Handle);
            }
            catch (Exception ex)
            {
                throw new DeviceException("gUSBamp: Could not " + what + " of device: " + SerialNumber, ex);
            }
            finally
            {
                if (opened)
                {
                    Close();
                }
            }
        }

        public override void SetConfiguration(GUsbAmpXDeviceConfiguration deviceConfiguration)
        {
            var configuration = (GUsbAmp3DeviceConfiguration)deviceConfiguration;
            _sampleRate = configuration.SampleRate;
            _isSlave = configuration.IsSlave;
            object bipolar = configuration.BipolarChannels;
            _settings = new DeviceSettings
            {
                SampleRate = configuration.SampleRate,
                Channels = configuration.AcquireChannels.ToArray(),
                BandpassFilters = configuration.BandpassSettings.Select(f => f.FilterIndex).ToArray(),
                NotchFilters = configuration.NotchSettings.Select(f => f.FilterIndex).ToArray(),
                BipolarChannels = bipolar.GetType().GetFields().Select(f => (byte)f.GetValue(bipolar)).ToArray(),
                Ground = new[] { configuration.CommonGround.Gnd1, configuration.CommonGround.Gnd2, configuration.CommonGround.Gnd3, configuration.CommonGround.Gnd4 },
                Reference = new[] { configuration.CommonReference.Ref1, configuration.CommonReference.Ref2, configuration.CommonReference.Ref3, configuration.CommonReference.Ref4 },
                Slave = configuration.IsSlave,
                ShortCut = configuration.EnableSC,
                Counter = configuration.Mode == GUsbAmp3LibraryWrapper.OperationModes.Counter,
                TestSignal = configuration.Mode == GUsbAmp3LibraryWrapper.OperationModes.Calibrate,
                WaveShape = (byte)configuration.Dac.WaveShape,
                Amplitude = configuration.Dac.Amplitude,
                Offset = configuration.Dac.Offset,
                Frequency = configuration.Dac.Frequency,
                TriggerChannel = configuration.TriggerLineEnabled
            };
            OnDevice(handle => { Library.SetSettings(handle, _settings); return true; }, "set the configuration");
        }

        /// <summary>
        /// Keeps the descriptions (trigger lines first, then digital inputs and outputs, as the
        /// default configuration lists them) for the edge detection and marks this device as
        /// their source.
        /// </summary>
        public override List<AsynchronSignalDescription> SetDigitalIOSettings(List<AsynchronSignalDescription> signalDescriptions, AsynchronSignalDescription combinedTriggerSettings)
        {
            var source = new AsynchronSignalSourceDescription { DeviceSerial = SerialNumber, SourceType = AsynchronSignalSourceType.Device };
            foreach (AsynchronSignalDescription description in signalDescriptions)
            {
                description.SourceDevice = source;
            }
            _asynchronSignalDescriptionList = signalDescriptions;
            _edgeDetector.SetTriggerLineDescriptions(signalDescriptions.GetRange(0, NumberOfTriggerLines));
            _digitalInputDescriptions = signalDescriptions.FindAll(d => d.IsEnabled && !d.IsTrigger && d.Direction == DigitalIODirection.In);
            _edgeDetector.SetDigitalInputLineDescriptions(_digitalInputDescriptions);
            return signalDescriptions;
        }

        public override void InitAcquisition()
        {
            int numberOfScans = CalculateBufferSizePerChannel((int)_sampleRate, _timeFrame) / sizeof(float);
            _transferBuffer = new byte[Library.HeaderSize + numberOfScans * (NumberOfAcquireChannels + (_settings.TriggerChannel ? 1 : 0)) * sizeof(float)];
            _triggerBufferSingleChannel = new float[numberOfScans];
            Open();
        }

        public override void StartAcquisition()
        {
            OnDevice(handle => { Library.Start(handle); return true; }, "start the acquisition");
        }

        public override void StopAcquisition()
        {
            try
            {
                OnDevice(handle => { Library.Stop(handle); return true; }, "stop the acquisition");
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Reads one block of the time frame and writes it to the buffer at this device's number.
        /// </summary>
        public override int WriteData(GUsbAmpDataBuffer dataBuffer)
        {
            int numberOfScans = OnDevice(handle => Library.GetData(handle, _transferBuffer, _triggerBufferSingleChannel.Length), "read the data");
            dataBuffer.Write(_transferBuffer, Library.HeaderSize, _transferBuffer.Length - Library.HeaderSize, DeviceNumber);
            if (_settings.TriggerChannel)
            {
                ProcessTriggerInput(_transferBuffer, numberOfScans);
            }
            if (_digitalInputDescriptions.Count > 0)
            {
                ProcessDigitalInput(numberOfScans);
            }
            return numberOfScans;
        }

        /// <summary>
        /// Takes each trigger line's bit from the trigger float of each scan and raises an event for
        /// each edge the edge detector finds.
        /// </summary>
        protected virtual void ProcessTriggerInput(byte[] dataBuffer, int numberOfScans)
        {
            int scanSize = (NumberOfAcquireChannels + 1) * sizeof(float);
            for (int line = 1; line <= NumberOfTriggerLines; line++)
            {
                for (int i = 0; i < numberOfScans; i++)
                {
                    uint lines = (uint)BitConverter.ToSingle(dataBuffer, Library.HeaderSize + i * scanSize + NumberOfAcquireChannels * sizeof(float));
                    _triggerBufferSingleChannel[i] = (lines >> (line - 1)) & 1;
                }
                if (_edgeDetector.DetectTrigger(_triggerBufferSingleChannel, line))
                {
                    foreach (int triggerSample in _edgeDetector.DetectedTriggerSignals)
                    {
                        ulong sampleNumber = CurrentSampleNumber + (ulong)triggerSample;
                        OnNewAsynchronSignal(new AsynchronSignal(_asynchronSignalDescriptionList[line - 1].ID,
                            new TimeSpan((long)(sampleNumber / (double)_sampleRate * 10000000.0)), sampleNumber, (int)_triggerBufferSingleChannel[triggerSample]));
                    }
                }
            }
        }

        /// <summary>
        /// The 3.x inputs all arrive as trigger lines, so there is nothing to poll.
        /// </summary>
        protected virtual void ProcessDigitalInput(int numberOfScans)
        {
        }

        public override DigitalIODescription[] GetDigitalInputs()
        {
            return new DigitalIODescription[0];
        }

        public override DigitalIODescription[] GetDigitalOutputs()
        {
            bool[] outputs = OnDevice(handle => Library.GetDigitalOutputs(handle), "get the digital IO");
            return outputs.Select(value => new DigitalIODescription(DigitalIODirection.Out, false, value)).ToArray();
        }

        /// <summary>
        /// Sets the outputs whose Set is true to their value.
        /// </summary>
        public override void SetDigitalOut(DigitalIODescription[] digitalOut)
        {
            OnDevice(handle =>
            {
                for (int i = 0; i < digitalOut.Length; i++)
                {
                    if (digitalOut[i].Set)
                    {
                        GUsbAmp3LibraryWrapper.SetDigitalOut(handle, (byte)(i + 1), digitalOut[i].Value);
                    }
                }
                return true;
            }, "set the digital IO");
        }

        public override void ResetDigitalOut(bool value)
        {
            SetDigitalOut(Enumerable.Repeat(new DigitalIODescription(DigitalIODirection.Out, true, value), NumberOfDigitalOutputs).ToArray());
        }

        /// <summary>
        /// Per channel, the factor and the offset (µV) the device applies to its samples.
        /// </summary>
        public void ReadCalibration(float[] factors, float[] offsets)
        {
            OnDevice(handle => { Library.GetScaling(handle, factors, offsets); return true; }, "read the calibration");
        }

        public void WriteCalibration(float[] factors, float[] offsets)
        {
            OnDevice(handle => { Library.SetScaling(handle, factors, offsets); return true; }, "set the calibration");
        }

        /// <summary>
        /// Lets the device calibrate its channels; ReadCalibration gives the outcome.
        /// </summary>
        public void Calibrate()
        {
            OnDevice(handle => { Library.Calibrate(handle); return true; }, "calibrate the channels");
        }
    }
}
