/*
 * Serves as the base for a per-channel feature that takes sample blocks through AcceptValues and
 * shows them in a viewer pane. A feature gets its GFeatureConfig through Configure, which also
 * pushes the pane's color map into it. Later accessors such as ChannelToObserve and
 * GetOutSamplesPerSecond read through that config. Each change of OperationMode is passed to the
 * pane, may restart the output sample counter, and ends in the subclass callback.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace FendaRel
{
	public abstract class GFeature : IDisposable
	{
		public bool Enabled
		{
			[return : MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.enable;
			}
			[param : MarshalAs(UnmanagedType.U1)]
			set
			{
				this.enable = value;
			}
		}
		public abstract object Clone();
		public abstract void AcceptValues(float[,] values, int numberOfSamples);
		/// <summary>
		/// Leaves the viewer pane and config unset: a subclass must assign m_ViewerPane before
		/// Configure is called, and Configure must run before any method that reads m_Config.
		/// </summary>
		public GFeature(GFeatureComponent component)
		{
			this.m_Component = component;
			this.m_DialogShown = false;
			this.mName = "Name";
			this.CurrentOutSampleNumber = 0UL;
			this.m_initialConfigDone = false;
		}
		public virtual void Init()
		{
		}
		/// <summary>
		/// Keeps the reference, not a copy, so writing Colors here also changes the entry held in
		/// the component's FeatureConfigs list when CreateFeature passes one in. A null color map
		/// leaves the config's own colors in place.
		/// </summary>
		public virtual void Configure(GFeatureConfig config)
		{
			this.m_Config = config;
			if (this.m_ViewerPane.GetConfiguration().GetColorMap() != null)
			{
				this.m_Config.Colors = this.m_ViewerPane.GetConfiguration().GetColorMap();
			}
		}
		public virtual GFeatureConfig GetConfiguration()
		{
			return this.m_Config;
		}
		public virtual GViewerPane GetViewerPane()
		{
			return this.m_ViewerPane;
		}
		public virtual ContextMenuStrip GetContextMenu()
		{
			return this.m_ContextMenu;
		}
		public virtual OperationModes OperationMode
		{
			get
			{
				return this.m_OperationMode;
			}
			set
			{
				// The old mode is saved before the new one is written so the reset checks below
				// can compare both; the pane learns of the change before the counter is touched.
				this.m_PreviousOperationMode = this.m_OperationMode;
				this.m_OperationMode = value;
				this.m_ViewerPane.OperationMode = value;
				// The counter restarts when entering a recording mode from a non-recording one,
				// e.g. StreamRunning to RecordRunning. It does not restart on
				// RecordRunning to RecordPaused.
				if (PreviousOperationMode != OperationModes.RecordStarting && PreviousOperationMode != OperationModes.RecordRunning && PreviousOperationMode != OperationModes.RecordPaused)
				{
					if (this.OperationMode == OperationModes.RecordStarting || this.OperationMode == OperationModes.RecordRunning || this.OperationMode == OperationModes.RecordPaused)
					{
						this.CurrentOutSampleNumber = 0UL;
					}
				}
				// It also restarts when entering a displaying mode from Undefined,
				// PlayPausedEndOfSource or Idle, e.g. PlayPausedEndOfSource to PlayRunning.
				if (PreviousOperationMode == OperationModes.Undefined || PreviousOperationMode == OperationModes.PlayPausedEndOfSource || PreviousOperationMode == OperationModes.Idle)
				{
					if (this.OperationMode == OperationModes.StreamRunning || this.OperationMode == OperationModes.RecordRunning || this.OperationMode == OperationModes.PlayRunning)
					{
						this.CurrentOutSampleNumber = 0UL;
					}
				}
				// Runs last, so a subclass sees the new mode, the saved previous mode and any
				// reset counter.
				NewOperationModeCallBack();
			}
		}
		public virtual OperationModes PreviousOperationMode
		{
			get
			{
				return this.m_PreviousOperationMode;
			}
			set
			{
				this.m_PreviousOperationMode = value;
			}
		}
		public virtual UserRoles UserRole
		{
			get
			{
				return this.m_UserRole;
			}
			set
			{
				this.m_UserRole = value;
			}
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public virtual bool ConfigApplicable()
		{
			return true;
		}
		/// <summary>
		/// The default reports no failure reason, and the protected setter discards its value, so a
		/// subclass that needs a reason must override the getter.
		/// </summary>
		public virtual string ConfigFailReason
		{
			get
			{
				return null;
			}
			protected set
			{
			}
		}
		public virtual void DisplayStarting()
		{
			this.m_ViewerPane.DisplayStarting();
		}
		public virtual void DisplayStopped()
		{
			this.m_ViewerPane.DisplayStopped();
		}
		public virtual void SetAcquisitionTaskDescription(AcquisitionTaskDescription taskDescription)
		{
			this.m_Config.SetAcquisitionTaskDescription(taskDescription);
		}
		public double GetOutSamplesPerSecond()
		{
			return this.m_Config.OutSamplesPerSecond;
		}
		public string Name
		{
			get
			{
				return this.mName;
			}
			set
			{
				this.mName = value;
			}
		}
		public abstract GComponentForm GetConfigurationDialog();
		protected abstract void NewOperationModeCallBack();
		public GFeatureComponent FeatureComponent
		{
			get
			{
				return this.mFeatureComponent;
			}
			set
			{
				this.mFeatureComponent = value;
			}
		}
		/// <summary>
		/// Writes straight into the current config, so the channel is shared with anyone else
		/// holding that config object; with no config set this throws a NullReferenceException.
		/// </summary>
		public void ChannelToObserve(int channelToObserve)
		{
			this.m_Config.ChannelToObserve = channelToObserve;
		}
		public int ChannelToObserve()
		{
			return this.m_Config.ChannelToObserve;
		}
		public void InitialConfgDone([MarshalAs(UnmanagedType.U1)] bool initialConfigDone)
		{
			this.m_initialConfigDone = initialConfigDone;
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public bool InitialConfgDone()
		{
			return this.m_initialConfigDone;
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		//-------------------------------------
		protected UserRoles m_UserRole;
		protected OperationModes m_PreviousOperationMode;
		private bool enable;
		protected OperationModes m_OperationMode;
		protected GViewerPane m_ViewerPane;
		protected GFeatureConfig m_Config;
		protected GFeatureComponent m_Component;
		protected ContextMenuStrip m_ContextMenu;
		protected bool m_DialogShown;
		private string mName;
		private GFeatureComponent mFeatureComponent;
		protected bool m_initialConfigDone;
		/// <summary>
		/// Set back to zero by the OperationMode setter on the transitions described there, and not
		/// advanced anywhere in this class.
		/// </summary>
		protected ulong CurrentOutSampleNumber;
	}
}
