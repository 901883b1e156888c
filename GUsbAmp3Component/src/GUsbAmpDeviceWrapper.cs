namespace GUsbAmp3Component
{
  using FendaRel;

  using Bravofen.Devices;

  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Base class for all GUsbAmpX wrappers.
  /// </summary>
  public abstract class GUsbAmpDeviceWrapper : IDisposable
  {
    /// <summary>
    /// device type. gUSBamp or gNautilus</summary>
    public abstract DeviceTypes DeviceType { get; }

    /// <summary>
    /// hardware version of the device</summary>
    public abstract float DeviceVersion { get; }

    /// <summary>
    /// number of digital outputs</summary>
    public abstract int NumberOfDigitalOutputs { get; }

    /// <summary>
    /// number of digital inputs</summary>
    public abstract int NumberOfDigitalInputs { get; }

    /// <summary>
    /// number of trigger lines</summary>
    public abstract int NumberOfTriggerLines { get; }

    /// <summary>
    /// number of acquire channels</summary>
    public abstract int NumberOfAcquireChannels { get; }

    /// <summary>
    /// hardware device number</summary>
    public abstract int DeviceNumber { get; set; }

    /// <summary>
    /// toggles between slave/master mode</summary>
    public abstract bool IsSlave { get; }

    public abstract string SerialNumber { get; }

    /// <summary>
    /// Write-only, so the base class gives no way to read the frame back.
    /// CalculateBufferSizePerChannel turns a frame into bytes per channel: 256 with a frame of 100
    /// gives round(25.6) = 26 samples, times 4 bytes = 104.
    /// </summary>
    public abstract int TimeFrame { set; }

    /// <summary>
    /// Unsigned, so the count can never go negative, and derived classes may also reset it through
    /// the setter.
    /// </summary>
    public abstract ulong CurrentSampleNumber { get; set; }

    /// <summary>
    /// event informs if there has happened a digital event
    /// </summary>
    public event AsynchronSignalDelegate NewAsynchronSignal;

    /// <summary>
    /// called by derived classes if a new digital event was emmitted
    /// </summary>
    /// <param name="asynchronSignal">the digital event</param>
    protected void OnNewAsynchronSignal(AsynchronSignal asynchronSignal)
    {
      // The event field is null while nothing is subscribed. Invoking it then would throw a
      // NullReferenceException.
      if (NewAsynchronSignal != null)
      {
        // Handlers run synchronously on the thread of the derived class that raised the signal. An
        // exception from a handler propagates back to that caller.
        NewAsynchronSignal(this, asynchronSignal);
      }
    }

    /// <summary>
    /// calculates the buffer size per channel for each gUSBamp
    /// </summary>
    /// <param name="samplingFrequency">sampling frequency of the amplifier</param>
    /// <param name="timeFrame">timeFrame of the frame</param>
    /// <returns>size in byte</returns>
    public static int CalculateBufferSizePerChannel(int samplingFrequency, int timeFrame)
    {
      // .4 --> 4 byte floats of each value
      return (int)Math.Round(samplingFrequency * timeFrame / (double)1000) * 4;
    }

    /// <summary>
    /// Destructor for proper cleanup.
    /// </summary>
    ~GUsbAmpDeviceWrapper()
    {
      // Passes false so derived classes free only unmanaged resources here. Other managed objects
      // may already have been finalized when this runs.
      this.Dispose(false);
    }

    /// <summary>
    /// Implement IDisposable.
    /// Do not make this method virual.
    /// A derived class should not be able to override this method.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // Runs only after Dispose(true) returns, so the finalizer does not dispose a second time. If
      // Dispose(true) throws, finalization is not suppressed and Dispose(false) can still run
      // later.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// dispose all data
    /// </summary>
    /// <param name="disposing">false if the destructor is called</param>
    protected abstract void Dispose(bool disposing);

    /// <summary>
    /// checks if all needed function can be loaded
    /// </summary>
    /// <returns>true = no error</returns>
    public abstract bool IsDeviceLibraryLoadable();

    /// <summary>
    /// Sets the bandpass filters for recording and their sensitivity.
    /// </summary>
    /// <param name="deviceConfiguration">device configuration</param>
    public abstract void SetConfiguration(GUsbAmpXDeviceConfiguration deviceConfiguration);

    /// <summary>
    /// Close library and do some cleanup.
    /// </summary>
    public abstract void Close();

    /// <summary>
    /// get status of digital outs
    /// </summary>
    public abstract DigitalIODescription[] GetDigitalOutputs();

    /// <summary>
    /// get status of digital inputs
    /// </summary>
    public abstract DigitalIODescription[] GetDigitalInputs();

    /// <summary>
    /// set digital channel 
    /// </summary>
    /// <param name="digitalOut">i = channel, true = high, false = low</param>
    public abstract void SetDigitalOut(DigitalIODescription[] digitalOut);

    /// <summary>
    /// resets the digital out
    /// </summary>
    public abstract void ResetDigitalOut(bool value);

    /// <summary>
    /// sets the signal descriptions (digital in channels, analog in channels)
    /// </summary>
    /// <param name="signalDescriptions">signal descriptions</param>
    /// <param name="combinedTriggerSettings">combines trigger inputs with or conjunction</param>
    public abstract List<AsynchronSignalDescription> SetDigitalIOSettings(List<AsynchronSignalDescription> signalDescriptions, AsynchronSignalDescription combinedTriggerSettings);

    /// <summary>
    /// Initializes data aqcuisition in general.
    /// </summary>
    public abstract void InitAcquisition();

    /// <summary>
    /// Start the actual data acquisition.
    /// </summary>
    public abstract void StartAcquisition();

    /// <summary>
    /// Stop data acquisition.
    /// </summary>
    public abstract void StopAcquisition();

    /// <summary>
    /// Is being called to fill buffer with new data. 
    /// Is called repetitively by timer based on EndOfBufferEvent or action buffer
    /// </summary>
    /// <param name="dataBuffer">buffer for the new data</param>
    /// <returns>number of read samples</returns>
    public abstract int WriteData(GUsbAmpDataBuffer dataBuffer);
  }
}
