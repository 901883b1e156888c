/*
 * Computes evoked potentials (EPs) from live or replayed acquisition data and shows them in an
 * EPScopeForm. Raw samples arrive through a DataTransfer bound to the buffer that
 * DataBufferController announces, and triggers arrive from AsynchronSignalController; both are fed
 * into EPProcessing, whose format and result events update the form. The OperationMode setter
 * drives session start and stop, backs up the live configuration before replay and restores it
 * afterwards, and loads a replay's saved configuration and averaged frame through a
 * FramedDataReaderWriter. SetConfigDirectory should run before Init so the filter file name is
 * set, and Init must run before any Configure call, because ConfigureProcessing uses the
 * reader/writer that Init creates.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using FendaRel;
using Bravofen.Filtering;
using System.ComponentModel;

namespace EPScope
{
  #region EPScopeComponent
  /// <summary>
  /// Also receives electrode montage changes, which it passes to the form only while EP calculation
  /// is active.
  /// </summary>
  public class EPScopeComponent : ViewerGComponent, IElectrodeMontageSupport
  {
    #region data members
    /// <summary>
    /// SetOperationMode writes both mode fields on every change, and the handlers compare the pair
    /// to tell transitions apart; for example, leaving RecordPaused skips reconfiguration.
    /// </summary>
    private OperationModes _operationMode = OperationModes.Idle;
    private PreprocessingFilterDescriptionProvider _preprocessingFilterDescriptions;
    private OperationModes _previousOperationMode = OperationModes.Idle;

    private EPScopeForm _epScopeForm;

    /// <summary>
    /// Collects signal registrations and unregistrations and later raises
    /// SignalDescriptionsUnregistered, upon which trigger channels are matched again.
    /// </summary>
    private AsynchronSignalUnregistrationDelayer _delayedAsynchronSignalsRegistration;
    /// <summary>
    /// Is initialized or reset by ConfigureProcessing; most handlers ignore data until it reports
    /// Initialized.
    /// </summary>
    private EPProcessing<float> _epProcessing;
    private FramedDataReaderWriter _epReaderWriter;

    /// <summary>
    /// Starts out as the same instance as the backup; BackupConfiguration replaces the backup with
    /// a new manager built from this one before replay, and RestoreBackupConfiguration swaps it
    /// back.
    /// </summary>
    private ConfigurationManager _configurationManager;
    private ConfigurationManager _backupConfigurationManager;

    /// <summary>
    /// Stays null until DataBufferController announces a buffer; its sampling frequency is needed
    /// by the missed-data message.
    /// </summary>
    private IDataBuffer _dataBuffer;
    private DataTransfer _dataTransfer;

    /// <summary>
    /// Latch so that only the first missed-data report of a session shows a message;
    /// StartSession(true) clears it.
    /// </summary>
    private Boolean _samplesMissed;
    #endregion

    #region GComponent Methods
    public override OperationModes OperationMode
    {
      get
      {
        return _operationMode;
      }
      set
      {
        this.SetOperationMode(value);
      }
    }

    internal PreprocessingFilterDescriptionProvider PreprocessingFilterDescriptions
    {
      get
      {
        return _preprocessingFilterDescriptions;
      }
    }

    /// <summary>
    /// Filled by SetConfigDirectory and read by Init; if Init runs first, the value is null.
    /// </summary>
    protected String PreprocessingFilterDescriptionsFileName
    {
      get;
      set;
    }
    #endregion

    #region constructors
    /// <summary>
    /// Wires only object-local events; the reader/writer and the subscriptions to global
    /// controllers are created in Init.
    /// </summary>
    public EPScopeComponent()
    {
      _preprocessingFilterDescriptions = new PreprocessingFilterDescriptionProvider();

      _delayedAsynchronSignalsRegistration = new AsynchronSignalUnregistrationDelayer();
      _delayedAsynchronSignalsRegistration.SignalDescriptionsUnregistered += this.DelayedAsynchronSignalsRegistration_DelayedSignalDescriptionsUnregistered;

      _epProcessing = new EPProcessing<float>();
      _epProcessing.ClearDrawingAreaSampleValue = Single.NaN;
      _epProcessing.ResultFormatChanged += this.EPProcessing_ResultFormatChanged;
      _epProcessing.ResultChanged += this.EPProcessing_ResultChanged;

      _epScopeForm = new EPScopeForm();
      _epScopeForm.TargetGComponent = this;
      _epScopeForm.FormClosing += this.EPScopeForm_FormClosing;

      _configurationManager = new ConfigurationManager();
      _backupConfigurationManager = _configurationManager;

      _dataTransfer = new DataTransfer();
      _dataTransfer.ClientName = "EP Scope";
      _dataTransfer.RegisterTargetMethod(this.DataTransfer_NewDataAvailable);
      _dataTransfer.OnDataMissed += this.DataTransfer_OnDataMissed;
      _dataBuffer = null;

      _samplesMissed = false;
    }
    #endregion

    #region methods
    #region helper methods
    /// <summary>
    /// A failure to load preprocessing filters is only logged, so the component still starts, using
    /// the filter provider as it stands.
    /// </summary>
    public override void Init()
    {
      try
      {
        _preprocessingFilterDescriptions.LoadFilterDescriptionsFromFile(this.PreprocessingFilterDescriptionsFileName);
      }
      catch (Exception ex)
      {
        Logger.GetInstance().LogMessage(String.Format("{0}: Couldn't load preprocessing filters from file '{1}'. {2}", this.Name, this.PreprocessingFilterDescriptionsFileName, ex.Message));
      }

      // A default configuration exists from here on, so IsEPCalculationEnabled and
      // GetConfiguration have a configuration object to read before any replay or buffer arrives.
      _configurationManager.CreateDefaultEPScopeConfiguration(this.Name);

      _epScopeForm.Init();

      _epReaderWriter = new FramedDataReaderWriter(this);
      _epReaderWriter.TransferRateHint = 0;
      _epReaderWriter.RecordingSectionClosing += this.EPReaderWriter_RecordingSectionClosing;

      ConfigurationFileConverter.ConfigurationFileConverter.GetInstance().AddConverter(new ConfigurationFileConverterTargeting1_10_1_0());

      // These subscriptions to global controllers live here rather than in the constructor, so no
      // data or trigger reaches the component before the reader/writer exists.
      DataBufferController.OnNewDataBufferReady += this.DataBufferController_NewDataBufferReady;
      AsynchronSignalController.GetInstance().NewAsynchronSignal += this.AsynchronSignalController_NewAsynchronSignal;
      AsynchronSignalController.GetInstance().SignalDescriptionsRegistered += this.AsynchronSignalController_SignalDescriptionsRegistered;
      AsynchronSignalController.GetInstance().SignalDescriptionsUnregistered += this.AsynchronSignalController_SignalDescriptionsUnregistered;
    }

    public override GComponentForm GetDisplayForm()
    {
      return _epScopeForm;
    }

    /// <summary>
    /// Converts a sample index into elapsed time for the warning; for example, sample 2,500,000 at
    /// 1000 Hz is 2500 s, formatted as "00:41:40.000".
    /// </summary>
    private void ShowDataMissedMessage(long missedSample, double samplingFrequency)
    {
      TimeSpan t = TimeSpan.FromSeconds(missedSample / samplingFrequency);
      String strSampleTime = String.Format("{0:###00}:{1:00}:{2:00}.{3:000}", (int)t.TotalHours, t.Minutes, t.Seconds, t.Milliseconds);

      const String message = "Calculation of evoked potentials missed samples because processing of frames took too long. Reduce sampling rate, trigger input rate, EP window or number of channels to reduce workload.";
      String messageDetail = String.Format("First sample number missed: {0} (at time {1})", missedSample, strSampleTime);

      // BeginInvoke posts the message box to the form's thread and returns at once, so the caller
      // is not blocked while the box is open.
      _epScopeForm.BeginInvoke(new MethodInvoker(() =>
        {
          MessageBox.Show(_epScopeForm, message + "\n\n" + messageDetail, this.Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }));
    }
    #endregion

    #region GComponent
    /// <summary>
    /// Resuming from RecordPaused skips trigger matching and the session restart, because
    /// PauseDisplayHandler leaves the session running in recording modes.
    /// </summary>
    public override void StartDisplayHandler()
    {
      if (_previousOperationMode != OperationModes.RecordPaused)
      {
        // Returns false when a saved trigger channel is no longer registered (that EP type is then
        // disabled) or when applying the configuration threw.
        if (this.ConfigureDigitalInputs() == false)
        {
          MessageBox.Show(_epScopeForm, "Calculation of at least one selected evoked potential has been disabled because the corresponding trigger channel has been disabled.", this.Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }


        // A session starts only if acquisition is already streaming or recording; the true
        // argument clears previous averages and the missed-data latch.
        if (_operationMode == OperationModes.StreamRunning || _operationMode == OperationModes.RecordRunning)
        {
          this.StartSession(true);
        }
      }

      _epScopeForm.DisplayActive = true;
    }

    /// <summary>
    /// While recording, the session keeps running so EP averages go on accumulating for the file;
    /// the display is switched off only in RecordPaused.
    /// </summary>
    public override void PauseDisplayHandler()
    {
      if ((_operationMode != OperationModes.RecordStarting) && (_operationMode != OperationModes.RecordRunning) && (_operationMode != OperationModes.RecordPaused))
      {
        this.StopSession();
      }

      if (_operationMode == OperationModes.RecordPaused)
      {
        _epScopeForm.DisplayActive = false;
      }
    }

    /// <summary>
    /// Only a switch from streaming to recording restarts the session; EndInvoke waits for the
    /// posted progress dialog to finish, which happens after the pending transfer has been joined,
    /// and the reset makes the recorded averages start from zero.
    /// </summary>
    public override void StartRecordingHandler()
    {
      if ((_previousOperationMode == OperationModes.StreamRunning) && (_operationMode == OperationModes.RecordRunning))
      {
        IAsyncResult r = this.StopSession();

        if (r != null)
        {
          _epScopeForm.EndInvoke(r);
        }

        this.StartSession(true);
      }
    }

    public override void StopRecordingHandler()
    {
      this.StopSession();
    }

    private void StartSession(Boolean reset)
    {
      if (reset == true)
      {
        _epProcessing.Reset(true);
        _samplesMissed = false;
      }
      _dataTransfer.Start();
    }

    /// <summary>
    /// With calculation active, posts a modal progress dialog whose work joins the data transfer,
    /// and returns its IAsyncResult so a caller can wait; it returns null when calculation is off.
    /// Stop is called after the dialog is posted, so the join waits for this stop.
    /// </summary>
    private IAsyncResult StopSession()
    {
      IAsyncResult result = null;

      if (this.IsEPCalculationEnabled() == true)
      {
        Action<System.Threading.CancellationToken> waitForCompletion = (System.Threading.CancellationToken cancellationToken) =>
        {
          _dataTransfer.Join();
        };

        result = _epScopeForm.BeginInvoke(new MethodInvoker(() =>
        {
          Alsabex.CustomControls.CancelableProgressBar.ShowDialog(_epScopeForm, waitForCompletion, null, false, "Please wait while pending EP calculations complete...", 10);
        }));
      }

      _dataTransfer.Stop();
      return result;
    }

    /// <summary>
    /// Applies the configuration stored in the replay file, then shows the last saved averaged
    /// frame with every row 0..n-1 marked as updated; for example, an 8-row frame gives indices 0
    /// to 7.
    /// </summary>
    private void InitReplay()
    {
      try
      {
        _configurationManager.Configure((EPScopeConfiguration)_epReaderWriter.ReadConfiguration());

        this.Configure(_configurationManager.EPScopeConfiguration);

        FramedDataReaderWriter.FrameData<float>[] frames = _epReaderWriter.ReadFrames(FramedDataReaderWriter.AveragedFramesKey);

        if (frames.Length > 0)
        {
          FramedDataReaderWriter.FrameData<float> frame = frames.Last();
          ((EPScopeForm)GetDisplayForm()).SetData(frame.FrameTrigger, frame.Frame, Enumerable.Range(0, frame.Frame.GetLength(0)).ToList());

          this.raise_ReplayDataAvailable(this, EventArgs.Empty);
        }
      }
      catch
      {
        _epScopeForm.DisplayVisible = false;
        _epReaderWriter.RecordingEnabled = false;

        Console.WriteLine(String.Format("{0}: No {0} content for replay in file.", this.Description.Name));
      }
    }

    /// <summary>
    /// Switching to NoDevice always resets processing and hides the display; from a replay mode it
    /// first restores the live configuration. Idle restores and resets only after replay. Entering
    /// replay from Idle or NoDevice backs up the live configuration, loads a default and lets
    /// InitReplay replace it with the file's configuration.
    /// </summary>
    private void SetOperationMode(OperationModes operationMode)
    {
      _previousOperationMode = _operationMode;
      _operationMode = operationMode;

      switch (operationMode)
      {
        case OperationModes.NoDevice:
          if ((_previousOperationMode == OperationModes.PlayPausedEndOfSource) || (_previousOperationMode == OperationModes.PlayRunning) || (_previousOperationMode == OperationModes.PlayPaused))
          {
            this.RestoreBackupConfiguration();
          }

          _epProcessing.Reset(true);
          _epScopeForm.DisplayVisible = false;

          break;

        case OperationModes.Idle:
          if ((_previousOperationMode == OperationModes.PlayPausedEndOfSource) || (_previousOperationMode == OperationModes.PlayRunning) || (_previousOperationMode == OperationModes.PlayPaused))
          {
            this.RestoreBackupConfiguration();
            _epProcessing.Reset(true);
          }

          break;

        case OperationModes.PlayPausedEndOfSource:
          if ((_previousOperationMode == OperationModes.Idle) || (_previousOperationMode == OperationModes.NoDevice))
          {
            this.BackupConfiguration();
            _configurationManager.CreateDefaultEPScopeConfiguration(this.Name);
            _epProcessing.Reset(true);
            this.InitReplay();
          }

          break;

        // When acquisition starts from Idle or NoDevice with calculation active but the window
        // hidden, the user is asked; Yes raises ReplayDataAvailable, and No resets processing.
        case OperationModes.StreamRunning:
        case OperationModes.RecordStarting:
        case OperationModes.RecordRunning:
          if ((_previousOperationMode == OperationModes.Idle) || (_previousOperationMode == OperationModes.NoDevice))
          {
            if ((this.IsEPCalculationEnabled() == true) && (_epScopeForm.Visible == false))
            {
              if (MessageBox.Show(String.Format("Evoked potentials will not be calculated while {0} window is closed. Do you want to open it now?", this.Description.NiceName), this.Description.NiceName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
              {
                this.raise_ReplayDataAvailable(this, EventArgs.Empty);
              }
              else
              {
                _epProcessing.Reset(true);
              }
            }
          }
          break;
      }
    }

    public override void SetConfigDirectory(string directory)
    {
      const string fileName = "EPScopePreprocessingFilterDescriptions.txt";
      PreprocessingFilterDescriptionsFileName = Path.Combine(directory, fileName);
    }

    /// <summary>
    /// Throws ArgumentException for a configuration of the wrong type; ConfigureProcessing can
    /// throw one as well when processing setup fails.
    /// </summary>
    public override void Configure(ConfigurationDataBase configuration)
    {
      var epConfiguration = configuration as EPScopeConfiguration;

      if (epConfiguration == null)
      {
        throw new ArgumentException(String.Format("{0}: The configuration could not be set. Invalid configuration type.", this.Description.NiceName));
      }

      _configurationManager.Configure(epConfiguration);
      _epScopeForm.AppearanceSettings = (String)epConfiguration.AppearanceSettings;

      this.ConfigureProcessing();
    }

    /// <summary>
    /// Binds the trigger channels of the current configuration to the signals registered right now,
    /// then reapplies it; Match may clear Calculate flags on targetEPs before Configure runs.
    /// </summary>
    private Boolean ConfigureDigitalInputs()
    {
      IList<AsynchronSignalDescription> availableTriggerChannels = DetectAvailableTriggerChannels();

      var targetEPs = this.GetConfiguration() as EPScopeConfiguration;

      Boolean ret = Match(ref targetEPs, availableTriggerChannels);

      try
      {
        this.Configure(targetEPs);
      }
      catch
      {
        return false;
      }

      return ret;
    }

    /// <summary>
    /// Collects every channel not flagged as a trigger as an EP input; for example, channel kinds
    /// [EEG, EEG, Trigger, EEG] yield indices [0, 1, 3].
    /// </summary>
    private void ConfigureProcessing()
    {
      AcquisitionTaskDescription atd = _configurationManager.AcquisitionTaskDescription;
      EPScopeConfiguration epsc = _configurationManager.EPScopeConfiguration;
      IList<int> inputChannelIndices = new List<int>();
      
      // get all non-trigger channels
      if (atd != null && atd.ChannelProperties != null)
      {
        for (int i = 0; i < atd.ChannelProperties.Count; i++)
        {
          if (atd.ChannelProperties[i].IsTriggerChannel == false)
          {
            inputChannelIndices.Add(i);
          }
        }
      }

      try
      {
        // Passes false because processing is not initialized yet at this point; the check then
        // only asks whether any EP type is set to calculate.
        if (this.IsEPCalculationEnabled(false) && (atd != null) && (epsc != null))
        {
          _epProcessing.Initialize(atd.NumberOfAcquiredChannels, inputChannelIndices, atd.SamplingFrequency, epsc, false);
        }
        else
        {
          _epProcessing.Reset(false);
        }
      }
      catch (Exception ex)
      {
        // The original exception is kept as the inner exception, and its message is prefixed with
        // the component name.
        throw new ArgumentException(String.Format("{0}: {1} Evoked potentials will not be calculated.", Description.NiceName, ex.Message), ex);
      }
      finally
      {
        Boolean calculateEPs = this.IsEPCalculationEnabled();
        _epScopeForm.DisplayVisible = calculateEPs;
        _epReaderWriter.RecordingEnabled = calculateEPs;

        this.OnConfigurationChanged(this);

        GC.Collect();
      }
    }

    /// <summary>
    /// Copies the form's current appearance into the configuration before returning it, so callers
    /// get the latest layout.
    /// </summary>
    public override ConfigurationDataBase GetConfiguration()
    {
      EPScopeConfiguration ret = _configurationManager.EPScopeConfiguration;
      ret.AppearanceSettings = (XmlString)_epScopeForm.AppearanceSettings;
      return ret;
    }

    private void BackupConfiguration()
    {
      _backupConfigurationManager = new ConfigurationManager(_configurationManager);
    }

    /// <summary>
    /// Falls back to a fresh default configuration if no backup exists; Configure then rebuilds
    /// processing for the restored settings.
    /// </summary>
    private void RestoreBackupConfiguration()
    {
      _configurationManager = _backupConfigurationManager;

      if (_configurationManager == null)
      {
        _configurationManager = new ConfigurationManager();
        _configurationManager.CreateDefaultEPScopeConfiguration(this.Name);
      }

      this.Configure(_configurationManager.EPScopeConfiguration);
    }

    /// <summary>
    /// A trigger counts when its type calculates and the signal comes from the configured channel
    /// ID; for combined signals the value must also equal TriggerValue. For example, with
    /// TriggerValue 4, a value of 4 matches and a value of 2 does not.
    /// </summary>
    private static Boolean IsEPTrigger(AsynchronSignal trigger, FrameTypeConfiguration frameTypeConfiguration)
    {
      return (frameTypeConfiguration != null) && (frameTypeConfiguration.Calculate == true) &&
        (frameTypeConfiguration.TriggerChannel != null) &&
        (frameTypeConfiguration.TriggerChannel.ID == trigger.DescriptionID) &&
        ((frameTypeConfiguration.TriggerChannel.IsCombinedSignal == false) || (frameTypeConfiguration.TriggerValue == trigger.Value));
    }

    /// <summary>
    /// True when at least one of target or non-target EPs is set to calculate; with the default
    /// argument it also requires processing to be initialized.
    /// </summary>
    private Boolean IsEPCalculationEnabled(Boolean onlyIfAlreadyInitialized = true)
    {
      if (onlyIfAlreadyInitialized == true)
      {
        if ((_epProcessing == null) || (_epProcessing.Initialized == false))
        {
          return false;
        }
      }

      EPScopeConfiguration cfg = _configurationManager.EPScopeConfiguration;
      return (cfg != null) && (((cfg.TargetEPs != null) && (cfg.TargetEPs.Calculate == true)) || ((cfg.NonTargetEPs != null) && (cfg.NonTargetEPs.Calculate == true)));
    }
    #endregion

    /// <summary>
    /// Searches the trigger channel in availableTriggerChannels according to the description in targetEPs
    /// and registers it in targetEPs, using the matching element in availableTriggerChannels. Elements are
    /// only matched if they are the same as the element in availableTriggerChannels which has been
    /// serialized to trigger channel configuration in targetEPs before.
    /// If matching of a trigger channel fails, the return value will be false and the corresponding
    /// configuration will be disabled.
    /// </summary>
    public static Boolean Match(ref EPScopeConfiguration epScopeConfiguration, IList<AsynchronSignalDescription> availableTriggerChannels)
    {
      // A null list is treated as empty, so every calculated EP type then fails to match and gets
      // disabled.
      if (availableTriggerChannels == null)
      {
        availableTriggerChannels = new List<AsynchronSignalDescription>();
      }

      var frameTypeConfigurations = new FrameTypeConfiguration[2];
      frameTypeConfigurations[0] = epScopeConfiguration.TargetEPs;
      frameTypeConfigurations[1] = epScopeConfiguration.NonTargetEPs;
      Boolean allTriggersMatched = true;

      foreach (FrameTypeConfiguration frameTypeConfiguration in frameTypeConfigurations)
      {
        // Find throws when the saved channel is null or has no match; any exception here switches
        // off only that EP type and marks the overall result false, and types not set to calculate
        // are skipped.
        try
        {
          if ((frameTypeConfiguration != null) && (frameTypeConfiguration.Calculate == true))
          {
            frameTypeConfiguration.TriggerChannel = Find(frameTypeConfiguration.TriggerChannel, availableTriggerChannels);
          }
        }
        catch
        {
          if (frameTypeConfiguration != null)
          {
            frameTypeConfiguration.Calculate = false;
          }
          allTriggersMatched = false;
        }
      }

      return allTriggersMatched;
    }

    /// <summary>
    /// Returns the first element equal to the template on all compared fields; IsEnabled is
    /// compared too, so a channel whose enabled state changed no longer matches its saved
    /// description.
    /// </summary>
    private static AsynchronSignalDescription Find(AsynchronSignalDescription signalDescriptionTemplate, IList<AsynchronSignalDescription> signalDescriptions)
    {
      if (signalDescriptionTemplate == null)
      {
        throw new ArgumentNullException("signalDescriptionTemplate");
      }
      else if (signalDescriptions == null)
      {
        throw new ArgumentNullException("signalDescriptions");
      }

      foreach (AsynchronSignalDescription signalDescription in signalDescriptions)
      {
        if ((signalDescription.SourceDevice.DeviceSerial == signalDescriptionTemplate.SourceDevice.DeviceSerial) &&
          (signalDescription.SourceDevice.SourceType == signalDescriptionTemplate.SourceDevice.SourceType) &&
          (signalDescription.Name == signalDescriptionTemplate.Name) &&
          (signalDescription.ChannelNumber == signalDescriptionTemplate.ChannelNumber) &&
          (signalDescription.IsTrigger == signalDescriptionTemplate.IsTrigger) &&
          (signalDescription.IsEnabled == signalDescriptionTemplate.IsEnabled) &&
          (signalDescription.IsCombinedSignal == signalDescriptionTemplate.IsCombinedSignal) &&
          (signalDescription.IsToggleSignal == signalDescriptionTemplate.IsToggleSignal))
        {
          return signalDescription;
        }
      }

      throw new ArgumentException("The signal description template does not match any of the elements in the signal description list.");
    }

    /// <summary>
    /// Returns a list with every element which may be considered to be an input trigger channel.
    /// </summary>
    public static IList<AsynchronSignalDescription> DetectAvailableTriggerChannels()
    {
      // Keeps enabled, non-toggle signals whose direction is anything but Out.
      var availableTriggerChannels = (from desc in AsynchronSignalController.GetInstance().GetAllRegisteredSignalDescriptions()
                                      where desc.IsEnabled == true && desc.IsToggleSignal == false && desc.Direction != DigitalIODirection.Out
                                      select desc).ToList();
      return availableTriggerChannels;
    }

    #region IElectrodeMontageSupport
    /// <summary>
    /// Does nothing unless calculation is active; afterwards the configuration, including the
    /// form's appearance, is written back to the manager.
    /// </summary>
    public void SetElectrodeMontage(ElectrodeMontageDefinition electrodeMontage)
    {
      if(this.IsEPCalculationEnabled() == true)
      {
        _epScopeForm.SetElectrodeMontage(electrodeMontage);
        _configurationManager.Configure(this.GetConfiguration() as EPScopeConfiguration);
      }
    }
    #endregion
    #endregion

    #region event handlers
    #region GCommon
    /// <summary>
    /// The order matters: the buffer and source are set and the manager learns the new task
    /// description before ConfigureProcessing reads it. Errors are shown as a warning and not
    /// rethrown.
    /// </summary>
    private void DataBufferController_NewDataBufferReady(IDataBuffer dataBuffer)
    {
      try
      {
        _dataBuffer = dataBuffer;

        _epReaderWriter.IoComponent = this.GetIoGComponent();
        _dataTransfer.SetSourceBuffer(dataBuffer);
        _configurationManager.Configure(dataBuffer.TaskDescription, dataBuffer.DaqDeviceCapabilities, dataBuffer.DaqDeviceDescription);

        this.ConfigureProcessing();
      }
      catch (Exception ex)
      {
        MessageBox.Show(_epScopeForm, ex.Message, this.Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Passes the block from offset 0; empty blocks and blocks arriving while calculation is off
    /// are dropped.
    /// </summary>
    private void DataTransfer_NewDataAvailable(float[,] targetBuffer, int numberOfSamples)
    {
      if ((this.IsEPCalculationEnabled() == true) && (numberOfSamples > 0))
      {
        _epProcessing.NewRawData(targetBuffer, 0, numberOfSamples);
      }
    }

    /// <summary>
    /// Only the first report per session reaches the user; later reports return early until
    /// StartSession(true) clears the latch.
    /// </summary>
    private void DataTransfer_OnDataMissed(long missedSample)
    {
      if (_samplesMissed == true)
      {
        return;
      }

      _samplesMissed = true;
      this.ShowDataMissedMessage(missedSample, _dataBuffer.TaskDescription.SamplingFrequency);
    }

    /// <summary>
    /// Both checks run independently, so a signal configured for both target and non-target EPs
    /// starts a frame of each type.
    /// </summary>
    private void AsynchronSignalController_NewAsynchronSignal(object source, AsynchronSignal signal)
    {
      var epConfiguration = _configurationManager.EPScopeConfiguration;

      if ((epConfiguration != null) && (this.IsEPCalculationEnabled() == true))
      {
        try
        {
          if (IsEPTrigger(signal, epConfiguration.TargetEPs) == true)
          {
            _epProcessing.NewTrigger(signal.SampleNumberOfOccurence, FrameType.TargetEP);
          }

          if (IsEPTrigger(signal, epConfiguration.NonTargetEPs) == true)
          {
            _epProcessing.NewTrigger(signal.SampleNumberOfOccurence, FrameType.NonTargetEP);
          }
        }
        catch (ArgumentOutOfRangeException ex)
        {
          Logger.GetInstance().LogMessage(String.Format("{0}: trigger at sample number {1} not processed because {2}.", this.Name, signal.SampleNumberOfOccurence, ex.Message.ToLowerInvariant()));
        }
      }
    }

    private void AsynchronSignalController_SignalDescriptionsRegistered(object source, List<AsynchronSignalDescription> asynchronSignalDescriptionList)
    {
      _delayedAsynchronSignalsRegistration.RegisterSignalDescriptions(source, asynchronSignalDescriptionList);
    }

    private void AsynchronSignalController_SignalDescriptionsUnregistered(object source, List<AsynchronSignalDescription> asynchronSignalDescriptionList)
    {
      _delayedAsynchronSignalsRegistration.UnregisterSignalDescriptions(source, asynchronSignalDescriptionList);
    }

    /// <summary>
    /// In replay modes the configuration comes from the file, so trigger channels are matched again
    /// only outside them.
    /// </summary>
    private void DelayedAsynchronSignalsRegistration_DelayedSignalDescriptionsUnregistered(object sender, EventArgs e)
    {
      if ((_operationMode != OperationModes.PlayPausedEndOfSource) && (_operationMode != OperationModes.PlayRunning) && (_operationMode != OperationModes.PlayPaused) && (this.ConfigureDigitalInputs() == false))
      {
        MessageBox.Show(_epScopeForm, "Calculation of at least one selected evoked potential has been disabled because the corresponding trigger channel has been disabled.", this.Description.NiceName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Forwards the new result layout to the form together with the acquisition description and the
    /// input channels processing actually uses.
    /// </summary>
    private void EPProcessing_ResultFormatChanged(Object sender, double sampleRate, IList<IList<Tuple<uint, FrameType>>> plotChannels, uint frameLength, int frameOffset)
    {
      ((EPScopeForm)this.GetDisplayForm()).Configure(_configurationManager.AcquisitionTaskDescription, plotChannels, _epProcessing.UsedInputChannelIndices, frameLength, frameOffset);
    }

    private void EPProcessing_ResultChanged(Object sender, UInt64 triggerPosition, float[,] result, IList<int> updatedChannels)
    {
      ((EPScopeForm)GetDisplayForm()).SetData(triggerPosition, result, updatedChannels);
    }

    /// <summary>
    /// Saves the currently displayed averaged frame as the single entry under AveragedFramesKey,
    /// which InitReplay reads back; a frame position of 0 writes nothing, and write errors are only
    /// logged.
    /// </summary>
    private void EPReaderWriter_RecordingSectionClosing(object sender, EventArgs e)
    {
      try
      {
        if (this.IsEPCalculationEnabled() == true)
        {
          if (_epScopeForm.CurrentFramePosition != 0UL)
          {
            var frames = new FramedDataReaderWriter.FrameData<float>[1];
            frames[0] = new FramedDataReaderWriter.FrameData<float>(_epScopeForm.CurrentFramePosition, _epScopeForm.CurrentFrame);
            _epReaderWriter.WriteFrames(FramedDataReaderWriter.AveragedFramesKey, frames);
          }
        }
      }
      catch
      {
        Logger.GetInstance().LogMessage(String.Format("{0}: could not save EP data to file.", this.Name));
      }
    }
    #endregion

    #region GUI
    /// <summary>
    /// Closing is blocked while streaming, recording, paused in recording or replaying.
    /// </summary>
    private void EPScopeForm_FormClosing(Object sender, FormClosingEventArgs e)
    {
      if ((_operationMode == OperationModes.StreamRunning) || (_operationMode == OperationModes.RecordRunning) || (_operationMode == OperationModes.RecordPaused) || (_operationMode == OperationModes.PlayRunning))
      {
        e.Cancel = true;
      }
    }
    #endregion

    #region not used methods
    /// <summary>
    /// These base-class handlers, like the others in this region, have empty bodies; scaling, zoom,
    /// channel count, replay start/stop and positioning have no effect on this component.
    /// </summary>
    public override void AutoScaleModeChangedHandler(Boolean on)
    {
      // unused      
    }

    public override void AutoScaleGlobalHandler()
    {
      // unused
    }

    public override void AutoScaleIndividualHandler()
    {
      // unused
    }

    public override void AutoScaleOffsetOnlyHandler()
    {
      // unused
    }

    public override void ChannelsToDisplayChangedHandler(Int32 newValue)
    {
      // unused
    }

    public override void StartReplayHandler()
    {
      // unused
    }

    public override void StopReplayHandler()
    {
      // unused
    }

    public override void SetPosition(TimeSpan time)
    {
    }

    public override void XAxisScalingChangedHandler(Single newValue)
    {
      // unused
    }

    public override void ZoomFactorChangedHandler(Single newValue)
    {
      // unused
    }
    #endregion
    #endregion
  }
  #endregion

  #region FrameTypeConfiguration
  /// <summary>
  /// Settings for one EP type; defaults are off, no trigger channel and a TriggerValue of 1, which
  /// IsEPTrigger checks only for combined signals. Clone also copies the trigger channel
  /// description.
  /// </summary>
  [Serializable]
  public class FrameTypeConfiguration : ICloneable
  {
    #region constructors
    public FrameTypeConfiguration()
    {
      this.Calculate = false;
      this.TriggerChannel = null;
      this.TriggerValue = 1;
    }
    #endregion

    #region properties
    public bool Calculate { get; set; }
    public AsynchronSignalDescription TriggerChannel { get; set; }
    public double TriggerValue { get; set; }
    #endregion

    #region ICloneable
    public object Clone()
    {
      FrameTypeConfiguration clone = new FrameTypeConfiguration()
      {
        Calculate = this.Calculate,
        TriggerChannel = this.TriggerChannel != null ? (AsynchronSignalDescription)this.TriggerChannel.Clone() : null,
        TriggerValue = this.TriggerValue
      };

      return clone;
    }
    #endregion
  }
  #endregion

  #region EPScopeConfiguration
  /// <summary>
  /// EP settings; defaults use a window of 100 ms before to 700 ms after the trigger, with baseline
  /// correction and significance calculation on.
  /// </summary>
  [Serializable]
  public class EPScopeConfiguration : ConfigurationDataBase
  {
    #region data members
    private XmlString _AppearanceSettings;
    #endregion

    #region constructors
    public EPScopeConfiguration()
      : base()
    {
      // fill with standard parameters
      this.TargetEPs = new FrameTypeConfiguration();
      this.NonTargetEPs = new FrameTypeConfiguration();
      this.SeparateTargetsAndNonTargetsByOddAndEvenTrials = false;
      this.PreTriggerWindowMilliseconds = 100;
      this.PostTriggerWindowMilliseconds = 700;
      this.PostTriggerOffsetMilliseconds = 0;
      this.BandpassFilter = DigitalFilterDescription.NoFilter;
      this.BaselineCorrection = true;
      this.FramesToAverage = 0;
      this.CalculateSignificance = true;
      this.SignificanceLevel = 0.01m;
      this.RequiredSignificanceFrames = 10;
      this.AppearanceSettings = null;
    }
    #endregion

    #region properties
    public FrameTypeConfiguration TargetEPs { get; set; }
    public FrameTypeConfiguration NonTargetEPs { get; set; }
    public Boolean SeparateTargetsAndNonTargetsByOddAndEvenTrials { get; set; }
    public UInt32 PreTriggerWindowMilliseconds { get; set; }
    public UInt32 PostTriggerWindowMilliseconds { get; set; }
    public UInt32 PostTriggerOffsetMilliseconds { get; set; }
    public DigitalFilterDescription BandpassFilter { get; set; }
    public Boolean BaselineCorrection { get; set; }
    public UInt32 FramesToAverage { get; set; }
    public Boolean CalculateSignificance { get; set; }
    public Decimal SignificanceLevel { get; set; }
    public UInt32 RequiredSignificanceFrames { get; set; }

    /// <summary>
    /// Moves the Serializing subscription from the old XmlString to the new one, so only the
    /// current object triggers a refresh; null just unsubscribes.
    /// </summary>
    public XmlString AppearanceSettings
    {
      get
      {
        return _AppearanceSettings;
      }
      set
      {
        if (_AppearanceSettings != null)
        {
          _AppearanceSettings.Serializing -= this.AppearanceSettings_Serializing;
        }
        _AppearanceSettings = value;
        if (value != null)
        {
          value.Serializing += this.AppearanceSettings_Serializing;
        }
      }
    }
    #endregion

    #region methods
    public override Object Clone()
    {
      EPScopeConfiguration clone = new EPScopeConfiguration();
      clone.From(this);
      return clone;
    }

    /// <summary>
    /// Nested parts (name, EP type settings, appearance) are cloned when present, so later edits to
    /// the copy do not reach these through the source.
    /// </summary>
    public void From(EPScopeConfiguration configuration)
    {
      if (configuration == null)
      {
        throw new ArgumentNullException("configuration");
      }

      this.Name = configuration.Name != null ? (String)configuration.Name.Clone() : null;
      this.TargetEPs = configuration.TargetEPs != null ? (FrameTypeConfiguration)configuration.TargetEPs.Clone() : null;
      this.SeparateTargetsAndNonTargetsByOddAndEvenTrials = configuration.SeparateTargetsAndNonTargetsByOddAndEvenTrials;
      this.NonTargetEPs = configuration.NonTargetEPs != null ? (FrameTypeConfiguration)configuration.NonTargetEPs.Clone() : null;
      this.PreTriggerWindowMilliseconds = configuration.PreTriggerWindowMilliseconds;
      this.PostTriggerWindowMilliseconds = configuration.PostTriggerWindowMilliseconds;
      this.PostTriggerOffsetMilliseconds = configuration.PostTriggerOffsetMilliseconds;
      this.BandpassFilter = configuration.BandpassFilter;
      this.BaselineCorrection = configuration.BaselineCorrection;
      this.FramesToAverage = configuration.FramesToAverage;
      this.CalculateSignificance = configuration.CalculateSignificance;
      this.SignificanceLevel = configuration.SignificanceLevel;
      this.RequiredSignificanceFrames = configuration.RequiredSignificanceFrames;
      this.AppearanceSettings = configuration.AppearanceSettings != null ? (XmlString)configuration.AppearanceSettings.Clone() : null;
    }

    /// <summary>
    /// Ignores events from an XmlString that is no longer current; otherwise it finds the component
    /// registered under this configuration's Name and copies the form's live appearance into the
    /// string being serialized, logging any failure.
    /// </summary>
    private void AppearanceSettings_Serializing(object sender, EventArgs e)
    {
      if (sender != this.AppearanceSettings)
      {
        return;
      }

      try
      {
        var epScopeComponent = GComponentConfigurator.GetInstance(String.Empty).GetGComponent(this.Name) as EPScopeComponent;

        if (epScopeComponent != null)
        {
          ((XmlString)sender).From(((EPScopeConfiguration)epScopeComponent.GetConfiguration()).AppearanceSettings);
        }
      }
      catch
      {
        Logger.GetInstance().LogMessage(String.Format("{0}: Could not update configuration (an error occurred while fetching designated component from component configurator).", this.Name));
      }
    }
    #endregion
  }
  #endregion
}
