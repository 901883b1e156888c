/*
 * Turns each enabled signal description into a toolbar button and a keyboard shortcut, and emits
 * an AsynchronSignal through NewAsynchronSignal when one is triggered in a streaming or recording
 * mode. Configure must run first: it builds the tool strip, registers the enabled descriptions
 * with the AsynchronSignalController singleton and seeds the toggle states. Setting OperationMode
 * on entering a running mode picks the active DAQ device and restarts the wall clock.
 * GenerateEvent stamps each signal with a time taken from that device's sample count, or from the
 * wall clock when no device was found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
	public class KeyboardMarkerGComponent : GComponent, IToolStripProvider, IAsynchronSignalSource, IDisposable
	{
		private GComponentConfigurator m_ComponentConfigurator;
		private KeyboardMarkerConfiguration m_Configuration;
		/// <summary>
		/// Keyed by the ID of each enabled toggle signal; the value is the state last emitted,
		/// flipped on every event for that ID.
		/// </summary>
		private Dictionary<Int32, Boolean> m_ToggleSignals;
		private ToolStripLabel m_ToolStripLabel;
		private ToolStrip m_ToolStrip;
		private Font m_ToolStripButtonFont;
		/// <summary>
		/// Used for event timing only when m_CurrentDaqDevice is null.
		/// </summary>
		private DateTime m_StartTime;
		private OperationModes m_OperationMode;
		private DAQDeviceGComponent m_CurrentDaqDevice;

		public GComponentConfigurator ComponentConfigurator
		{
			get { return m_ComponentConfigurator; }
			set { m_ComponentConfigurator = value; }
		}

		public override OperationModes OperationMode
		{
			set { SetOperationMode(value); }
		}
        #region IAsynchronSignalSource implementation

		public virtual event AsynchronSignalDelegate NewAsynchronSignal = null;

        #endregion

        #region IToolStrip implementation

		public virtual event ToolStripChangedDelegate ToolStripChanged = null;

        #endregion

		public KeyboardMarkerGComponent()
		{
			m_ToggleSignals = new Dictionary<int, bool>();

			m_Configuration = new KeyboardMarkerConfiguration();

			m_ToolStripLabel = new ToolStripLabel();
			m_ToolStripLabel.Text = "Marker:";

			m_ToolStripButtonFont = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold, GraphicsUnit.Pixel);
		}

		public override void Init()
		{
		}

		public override void Configure(ConfigurationDataBase configuration)
		{
			if (configuration != null)
			{
				// When the argument is not a KeyboardMarkerConfiguration the cast leaves
				// m_Configuration null and the method returns without raising
				// OnConfigurationChanged; a null argument keeps the current configuration and
				// still raises it.
				m_Configuration = configuration as KeyboardMarkerConfiguration;
				if (m_Configuration != null)
				{
					m_Configuration.Name = Name;
					var toolStrip = CreateToolStrip(m_Configuration);
					m_ToolStrip = toolStrip;
					RaiseToolStripChangedEvent(toolStrip);
					RegisterSignals(m_Configuration);
				}
				else
				{
					return;
				}
			}
			OnConfigurationChanged(this);
		}

		public override ConfigurationDataBase GetConfiguration()
		{
			return m_Configuration;
		}

		public virtual ToolStrip GetToolStrip()
		{
			return m_ToolStrip;
		}

		/// <summary>
		/// Keys act only in StreamRunning, RecordRunning and RecordPaused; buttons also act in
		/// RecordStarting. Returns true for the first enabled signal whose key matches.
		/// </summary>
		public Boolean KeyPressed(Keys keyData)
		{
            if(m_OperationMode == OperationModes.StreamRunning || m_OperationMode == OperationModes.RecordRunning || m_OperationMode == OperationModes.RecordPaused)
            {
			    foreach(var signalDescription in m_Configuration.AsynchronSignalDescriptionList)
			    {
				    if(signalDescription.IsEnabled)
				    {
					    // The first character picks the mapping, e.g. "a" becomes Keys.A, "A"
					    // becomes Keys.A | Keys.Shift and "5" becomes Keys.D5; any other first
					    // character leaves Keys.None.
					    var key = signalDescription.Name.ToCharArray()[0];
					    var shortcutKey = Keys.None;
					    if(Char.IsLetter(key))
					    {
						    if(Char.IsLower(key))
						    {
							    shortcutKey = (Keys) (Enum.Parse(typeof (Keys), signalDescription.Name.ToUpper()));
						    }
						    else
						    {
							    shortcutKey = (Keys) Enum.Parse(typeof (Keys), signalDescription.Name) | Keys.Shift;
						    }
					    }
					    else if(Char.IsDigit(key))
					    {
						    shortcutKey = (Keys) Enum.Parse(typeof (Keys), "D" + signalDescription.Name);
					    }

					    // The first matching description wins, so a later description with the
					    // same key is never fired from the keyboard.
					    if(shortcutKey == keyData)
					    {
						    GenerateEvent(signalDescription);
						    return true;
					    }
				    }
			    }
            }
			return false;
		}

		private ToolStrip CreateToolStrip(KeyboardMarkerConfiguration configuration)
		{
			// Returns null when the list is empty, and Configure still passes that null to
			// ToolStripChanged; the one label instance is added to every strip built.
			if(configuration.AsynchronSignalDescriptionList.Count > 0)
			{
				var toolStrip = new ToolStrip();
				toolStrip.Items.Add(m_ToolStripLabel);

				foreach(var signalDescription in configuration.AsynchronSignalDescriptionList)
				{
					if(signalDescription.IsEnabled)
					{
						var button = new MarkerToolStripButton();
						var color = Color.FromArgb(signalDescription.Color);
						button.BackColor = color;
						button.SignalDescription = signalDescription;
						button.DisplayStyle = ToolStripItemDisplayStyle.Text;
						button.Font = m_ToolStripButtonFont;
						button.Text = signalDescription.Name;
						// The click handler repeats the operation-mode check, so buttons stay
						// visible but do nothing outside the running modes.
						button.Click += MarkerButtonClickedHandler;
						button.AutoToolTip = false;
						button.ToolTipText = "Press button to generate marker of key " + signalDescription.Name;
						toolStrip.Items.Add(button);
					}
				}
				return toolStrip;
			}
			return null;
		}

		private void GenerateEvent(AsynchronSignalDescription signalDescription)
		{
			var elapsedTime = new TimeSpan();
			var now = DateTime.Now;
			if(m_CurrentDaqDevice != null)
			{
				var sampleNumber = (Double) m_CurrentDaqDevice.CurrentSampleNumber;
				// Elapsed seconds are samples divided by the sampling frequency, then scaled to
				// 100 ns ticks: 5000 samples at 1000 Hz give 5 s, or 50,000,000 ticks.
				var elapsedTimeSpan = new TimeSpan((Int64) ((sampleNumber/m_CurrentDaqDevice.AcquisitionTaskInfo.SamplingFrequency)*10000000));
				elapsedTime = elapsedTimeSpan;
                Console.WriteLine("Generating Event: signal Time: " + elapsedTimeSpan.TotalMilliseconds +" Sample: " + m_CurrentDaqDevice.CurrentSampleNumber);
			}
			else
			{
				var newTime = (now - m_StartTime);
				// E.g. 2.5 s since m_StartTime yields 2.4 s; under 100 ms yields a negative span.
				newTime = new TimeSpan(newTime.Ticks - 1000000); //subtract 100ms
				elapsedTime = newTime;
			}

			// Without a device the sample number is 0, so only the time locates the marker.
			var currentSampleNumber = m_CurrentDaqDevice != null ? m_CurrentDaqDevice.CurrentSampleNumber : 0;

			// After a reset the first event of a toggle signal emits 1, the next 0, and so on; a
			// plain signal always emits 1.
			if(m_ToggleSignals.ContainsKey(signalDescription.ID))
			{
				var toggleState = !m_ToggleSignals[signalDescription.ID];
				
				var value = (toggleState) ? 1 : 0;
				var signal = new AsynchronSignal(signalDescription.ID, elapsedTime, currentSampleNumber, value);
				
				m_ToggleSignals[signalDescription.ID] = toggleState; //toggle the state
				RaiseAsynchronSignalEvent(signal);
			}
			else
			{
				var signal = new AsynchronSignal(signalDescription.ID, elapsedTime, currentSampleNumber, 1);
				RaiseAsynchronSignalEvent(signal);
			}
		}

		/// <summary>
		/// Needs ComponentConfigurator set. Takes the first ACTIVATED DataConnector; if none is
		/// activated the previous m_CurrentDaqDevice is returned unchanged, and a
		/// non-DAQDeviceGComponent match sets it to null.
		/// </summary>
		private DAQDeviceGComponent GetCurrentDaqDevice()
		{
			var daqDevices = ComponentConfigurator.GetGComponentsByClassification(GComponentClassification.DataConnector);
			foreach(var daqDevice in daqDevices)
			{
				if(daqDevice.State == GComponentState.ACTIVATED)
				{
					m_CurrentDaqDevice = daqDevice as DAQDeviceGComponent;
					break;
				}
			}
			return m_CurrentDaqDevice;
		}

		private void MarkerButtonClickedHandler(Object sender, EventArgs e)
		{
			if(m_OperationMode == OperationModes.StreamRunning || m_OperationMode == OperationModes.RecordStarting ||
			   m_OperationMode == OperationModes.RecordPaused || m_OperationMode == OperationModes.RecordRunning)
			{
				// The handler is attached only in CreateToolStrip, so the sender is a
				// MarkerToolStripButton.
				var signalDescription = (sender as MarkerToolStripButton).SignalDescription;
				GenerateEvent(signalDescription);
			}
		}

		private void RaiseAsynchronSignalEvent(AsynchronSignal signal)
		{
			if(NewAsynchronSignal != null)
			{
				NewAsynchronSignal(this, signal);
			}
		}

		private void RaiseToolStripChangedEvent(ToolStrip toolStrip)
		{
			if(ToolStripChanged != null)
			{
				ToolStripChanged(this, toolStrip);
			}
		}

		private void RegisterSignals(KeyboardMarkerConfiguration configuration)
		{
			// Unregistering first keeps a repeated Configure from registering this source twice.
			UnregisterSignals();

			var controller = AsynchronSignalController.GetInstance();
			if(configuration.AsynchronSignalDescriptionList != null && configuration.AsynchronSignalDescriptionList.Count > 0)
			{
				var signalDescriptions = new List<AsynchronSignalDescription>();
				foreach(var description in configuration.AsynchronSignalDescriptionList)
				{
					if(description.IsEnabled)
						signalDescriptions.Add(description);
				}
				// The source is registered only if at least one description is enabled.
				if(signalDescriptions.Count > 0)
				{
					controller.RegisterSignalSource(this);
					controller.RegisterSignalDescription(this, signalDescriptions);
				}
			}

			m_ToggleSignals.Clear();
			// Every toggle starts at false, so its first event emits 1.
			foreach(var description in m_Configuration.AsynchronSignalDescriptionList)
			{
				if(description.IsToggleSignal && description.IsEnabled)
				{
					m_ToggleSignals.Add(description.ID, false);
				}
			}
		}

		private void ResetToggleSignals()
		{
			// Builds a new dictionary rather than writing to m_ToggleSignals while enumerating its
			// keys.
			var dict = new Dictionary<Int32, Boolean>();
			foreach(var id in m_ToggleSignals.Keys)
			{
				dict.Add(id, false);
			}
			m_ToggleSignals = dict;
		}

		/// <summary>
		/// StreamRunning to RecordRunning only resets toggles. Leaving StreamRunning or RecordPaused
		/// for another mode keeps the device, clock and toggle states.
		/// </summary>
		private void SetOperationMode(OperationModes operationMode)
		{
			var oldOperationMode = m_OperationMode;
			m_OperationMode = operationMode;
			if(oldOperationMode == OperationModes.StreamRunning)
			{
				if(operationMode == OperationModes.RecordRunning)
				{
					ResetToggleSignals();
				}
			}
			else if(oldOperationMode != OperationModes.RecordPaused)
			{
				if(operationMode == OperationModes.StreamRunning || operationMode == OperationModes.RecordRunning || 
	                operationMode == OperationModes.RecordStarting)
				{
					m_CurrentDaqDevice = GetCurrentDaqDevice();
					ResetToggleSignals();
					m_StartTime = DateTime.Now;
				}
			}
		}

		private void UnregisterSignals()
		{
			var controller = AsynchronSignalController.GetInstance();
			controller.UnregisterSignalSource(this);
		}

        /// <summary>
        /// Carries its description so the shared click handler knows which signal to emit.
        /// </summary>
        private class MarkerToolStripButton : ToolStripButton
        {
            public AsynchronSignalDescription SignalDescription { get; set; }
        }

		protected virtual void Dispose(Boolean disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
    }
}
