/*
 * Adapts the gUSBamp 3 wrapper to the 2.x device, reporting fixed counts of two digital inputs,
 * two digital outputs and one trigger line, and reading or writing the digital lines through
 * GUsbAmp3LibraryWrapper. Each digital IO call uses the open Handle if there is one, and otherwise
 * opens the device for that single call and closes it again. During acquisition,
 * ProcessTriggerInput pulls the trigger value out of each raw scan and ProcessDigitalInput polls
 * the inputs once per block. Both feed the shared _edgeDetector and raise OnNewAsynchronSignal for
 * each detected change, timing it from CurrentSampleNumber and _sampleRate.
 */
using System;
using System.Collections.Generic;

using FendaRel;
using GUsbAmp3Component.GUsbAmp3;

namespace GUsbAmp3Component.GUsbAmp2
{
    /// <summary>
    /// A wrapper class for using the gUSBamp 2.x.
    /// </summary>
    public class GUsbAmp2DeviceWrapper : GUsbAmp3DeviceWrapper
    {
        /// <summary>
        /// Holds the current states of the enabled, non-trigger input lines in the order of
        /// _asynchronSignalDescriptionList; it is cleared and refilled on each ProcessDigitalInput
        /// call and read by position against the edge detector's results.
        /// </summary>
        private List<bool> _digitalInBuffer;

        /// <summary>
        /// Returns the version of the device.
        /// </summary>
        public override float DeviceVersion
        {
            get { return 2.0f; }
        }

        /// <summary>
        /// Returns the number of digital inputs of the device.
        /// </summary>
        public override int NumberOfDigitalInputs
        {
            get { return 2; }
        }

        /// <summary>
        /// Returns the number of digital outputs of the device.
        /// </summary>
        public override int NumberOfDigitalOutputs
        {
            get { return 2; }
        }

        /// <summary>
        /// Returns the number of trigger lines of the device.
        /// </summary>
        public override int NumberOfTriggerLines
        {
            get { return 1; }
        }

        /// <summary>
        /// Creates an instance of a GUsbAmp2DeviceWrapper.
        /// </summary>
        /// <param name="serialNumber">Serialnumber of the device.</param>
        public GUsbAmp2DeviceWrapper(string serialNumber)
            : base(serialNumber)
        {
            _digitalInBuffer = new List<bool>();
        }

        /// <summary>
        /// Gets the digital output descriptions.
        /// </summary>
        /// <returns>Array of output descriptions.</returns>
        public override DigitalIODescription[] GetDigitalOutputs()
        {
            try
            {
                GUsbAmp3LibraryWrapper.DigitalIO digitalIOs = new GUsbAmp3LibraryWrapper.DigitalIO();

                // A zero handle means the device is not open, so it is opened only for this read
                // and closed afterwards; an already open device stays open.
                if (Handle == IntPtr.Zero)
                {
                    Open();
                    digitalIOs = GUsbAmp3LibraryWrapper.GetDigitalIO(Handle);
                    Close();
                }
                else
                {
                    digitalIOs = GUsbAmp3LibraryWrapper.GetDigitalIO(Handle);
                }

                // The array length comes from NumberOfDigitalOutputs, which is 2, so slots 0 and 1
                // are filled from DOut1 and DOut2.
                DigitalIODescription[] digOut = new DigitalIODescription[NumberOfDigitalOutputs];
                digOut[0] = new DigitalIODescription(DigitalIODirection.Out, false, digitalIOs.DOut1);
                digOut[1] = new DigitalIODescription(DigitalIODirection.Out, false, digitalIOs.DOut2);

                return digOut;
            }
            catch (Exception ex)
            {
                // Any failure, including one from Open or Close, is rethrown as a DeviceException
                // carrying the serial number and the original exception.
                throw new DeviceException("gUSBamp: Could not get digital IO of device: " + SerialNumber, ex);
            }
        }

        /// <summary>
        /// Gets the digital input descriptions.
        /// </summary>
        /// <returns>Array of input descriptions.</returns>
        public override DigitalIODescription[] GetDigitalInputs()
        {
            try
            {
                GUsbAmp3LibraryWrapper.DigitalIO digitalIOs = new GUsbAmp3LibraryWrapper.DigitalIO();

                if (Handle == IntPtr.Zero)
                {
                    Open();
                    digitalIOs = GUsbAmp3LibraryWrapper.GetDigitalIO(Handle);
                    Close();
                }
                else
                {
                    digitalIOs = GUsbAmp3LibraryWrapper.GetDigitalIO(Handle);
                }

                DigitalIODescription[] digIn = new DigitalIODescription[NumberOfDigitalInputs];
                digIn[0] = new DigitalIODescription(DigitalIODirection.In, false, digitalIOs.DIn1);
                digIn[1] = new DigitalIODescription(DigitalIODirection.In, false, digitalIOs.DIn2);

                return digIn;
            }
            catch (Exception ex)
            {
                throw new DeviceException("gUSBamp: Could not get digital IO of device: " + SerialNumber, ex);
            }
        }

        /// <summary>
        /// Sets the digital output.
        /// </summary>
        /// <param name="digitalOut">Array of digital output descriptions.</param>
        public override void SetDigitalOut(DigitalIODescription[] digitalOut)
        {
            // Checked before the device is touched: the array must have exactly two entries, one
            // per output, or nothing is written.
            if (digitalOut.Length != NumberOfDigitalOutputs)
            {
                throw new DeviceException("gUSBamp: number of given digital output channels doesn't equal number of provided digital output channels of device: " + SerialNumber);
            }

            try
            {
                if (Handle == IntPtr.Zero)
                {
                    Open();

                    // The library numbers outputs from 1, so output i takes its value from
                    // digitalOut[i - 1].
                    for (byte i = 1; i <= NumberOfDigitalOutputs; ++i)
                    {
                        GUsbAmp3LibraryWrapper.SetDigitalOut(Handle, i, digitalOut[i - 1].Value);
                    }

                    Close();
                }
                else
                {
                    for (byte i = 1; i <= NumberOfDigitalOutputs; ++i)
                    {
                        GUsbAmp3LibraryWrapper.SetDigitalOut(Handle, i, digitalOut[i - 1].Value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new DeviceException("gUSBamp: Could not set digital IO on device: " + SerialNumber, ex);
            }
        }

        /// <summary>
        /// Resets all digital output descriptions.
        /// </summary>
        /// <param name="value">State of the digital outpus.</param>
        public override void ResetDigitalOut(bool value)
        {
            // Builds one description per output, all with the same value and marked as set, then
            // passes them through SetDigitalOut so its length check and open/close handling apply.
            DigitalIODescription[] digOut = new DigitalIODescription[NumberOfDigitalOutputs];
            for (int i = 0; i < digOut.Length; ++i)
            {
                digOut[i] = new DigitalIODescription();
                digOut[i].Direction = DigitalIODirection.Out;
                digOut[i].Set = true;
                digOut[i].Value = value;
            }

            SetDigitalOut(digOut);
        }

        protected override void ProcessTriggerInput(byte[] dataBuffer, int numberOfScans)
        {
            // Each scan holds one float per acquired channel plus one more float for the trigger,
            // placed after the acquired channels; with 16 acquired channels a scan is (16 + 1) * 4
            // = 68 bytes and the trigger float starts 64 bytes into it.
            int sampleBytesSize = ((int)NumberOfAcquireChannels + 1) * sizeof(float);
            int triggerSignalOffset = (int)NumberOfAcquireChannels * sizeof(float);
            for (int i = 0; i < numberOfScans; ++i)
            {
                // Offsets start after a fixed 38-byte lead-in, so scan i = 2 with 16 channels
                // reads at 38 + 2 * 68 + 64 = 238; any nonzero float becomes 1 and zero becomes 0.
                int currentOffset = 38 + i * sampleBytesSize + triggerSignalOffset;
                _triggerBufferSingleChannel[i] = Convert.ToUInt32(BitConverter.ToSingle(dataBuffer, currentOffset) != 0.0f);
            }

            // There is only one trigger line
            for (int triggerNumber = 0; triggerNumber < NumberOfTriggerLines; ++triggerNumber)
            {
                // The edge detector takes a 1-based trigger number, while the description list is
                // indexed by the 0-based triggerNumber, so the trigger description must sit at the
                // front of _asynchronSignalDescriptionList.
                if (_edgeDetector.DetectTrigger(_triggerBufferSingleChannel, triggerNumber + 1))
                {
                    foreach (int triggerSample in _edgeDetector.DetectedTriggerSignals)
                    {
                        var signal = new AsynchronSignal();
                        signal.Value = (int)_triggerBufferSingleChannel[triggerSample];
                        // TimeSpan ticks are 100 ns, so seconds are multiplied by 10,000,000; at
                        // 1200 Hz with CurrentSampleNumber 1200 and a trigger at sample 30 this
                        // gives 1230 / 1200 = 1.025 s, or 10,250,000 ticks.
                        signal.TimeOfOccurence = new TimeSpan((long)(
                            ((double)((long)CurrentSampleNumber + triggerSample) / (double)_sampleRate * 10000000.0)));
                        signal.SampleNumberOfOccurence = CurrentSampleNumber + (ulong)triggerSample;
                        signal.DescriptionID = _asynchronSignalDescriptionList[triggerNumber].ID;
                        this.OnNewAsynchronSignal(signal);
                    }
                }
            }
        }

        protected override void ProcessDigitalInput(int numberOfScans)
        {
            _digitalInBuffer.Clear();

            // The inputs are read once per block, not per scan; this read opens and closes the
            // device itself if no handle is held.
            DigitalIODescription[] digInCollection = GetDigitalInputs();

            for (int i = 0; i < _asynchronSignalDescriptionList.Count; ++i)
            {
                if (_asynchronSignalDescriptionList[i].IsEnabled &&
                    !_asynchronSignalDescriptionList[i].IsTrigger && _asynchronSignalDescriptionList[i].Direction == DigitalIODirection.In)
                {
                    // ChannelNumber is 1-based, so it is shifted down by one to index the
                    // two-entry input array.
                    _digitalInBuffer.Add(digInCollection[_asynchronSignalDescriptionList[i].ChannelNumber - 1].Value);
                }
            }

            if (_edgeDetector.DetectDigitalIO(_digitalInBuffer))
            {
                int index = 0;
                // index walks _digitalInBuffer in step with DetectedSignals; negative ids are
                // skipped but still advance index, keeping the two aligned.
                foreach (int id in _edgeDetector.DetectedSignals)
                {
                    if (id >= 0)
                    {
                        var signal = new AsynchronSignal();
                        signal.Value = Convert.ToInt32(_digitalInBuffer[index]);
                        // Digital input events are stamped at the end of the block,
                        // CurrentSampleNumber + numberOfScans, because the scan at which the
                        // change happened is not known.
                        signal.TimeOfOccurence = new TimeSpan((long)(
                            ((double)((long)CurrentSampleNumber + numberOfScans) / (double)_sampleRate * 10000000.0)));
                        signal.SampleNumberOfOccurence = CurrentSampleNumber + (ulong)numberOfScans;
                        signal.DescriptionID = id;
                        this.OnNewAsynchronSignal(signal);
                    }
                    ++index;
                }
            }
        }
    }
}
