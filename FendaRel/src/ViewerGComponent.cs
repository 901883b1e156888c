using System;
using System.ComponentModel;

namespace FendaRel
{
	/// <summary>
	/// Base of the components that show data in a window of the main form. The main program
	/// calls the handlers below when the user acts on the tool strip; each viewer overrides those
	/// it needs.
	/// </summary>
	public abstract class ViewerGComponent : GComponent
	{
		/// <summary>
		/// Raised when the viewer moves to another position in a replayed file.
		/// </summary>
		public event NewPositionDelegate OnNewPosition;
		public event EventHandler ReplayDataAvailable;
		public event EventHandler TimeScaleAbsoluteChanged;

		protected void raise_OnNewPosition(GComponent sender, TimeSpan time)
		{
			if (OnNewPosition != null)
				OnNewPosition(sender, time);
		}

		protected void raise_ReplayDataAvailable(object sender, EventArgs e)
		{
			if (ReplayDataAvailable != null)
				ReplayDataAvailable(sender, e);
		}

		protected void raise_TimeScaleAbsoluteChanged(object sender, EventArgs e)
		{
			if (TimeScaleAbsoluteChanged != null)
				TimeScaleAbsoluteChanged(sender, e);
		}

		public abstract GComponentForm GetDisplayForm();

		/// <summary>
		/// True shows the time axis as time of day, false as time since the start.
		/// </summary>
		public virtual bool TimeScaleAbsolute { get; set; }

		public virtual void StartDisplayHandler() {}
		public virtual void PauseDisplayHandler() {}
		public virtual void StartRecordingHandler() {}
		public virtual void StopRecordingHandler() {}
		public virtual void StartReplayHandler() {}
		public virtual void StopReplayHandler() {}
		public virtual void SetPosition(TimeSpan time) {}

		public virtual void AutoScaleModeChangedHandler(bool on) {}
		public virtual void AutoScaleGlobalHandler() {}
		public virtual void AutoScaleIndividualHandler() {}
		public virtual void AutoScaleOffsetOnlyHandler() {}
		public virtual void ChannelsToDisplayChangedHandler(int newValue) {}
		public virtual void ShowDigitalInOutChangedHandler(bool show) {}
		public virtual void XAxisScalingChangingHandler(float newValue, CancelEventArgs e) {}
		public virtual void XAxisScalingChangedHandler(float newValue) {}
		public virtual void ZoomFactorChangedHandler(float newValue) {}

		/// <summary>
		/// The loaded component that records and replays data files, or null.
		/// </summary>
		protected IoGComponent GetIoGComponent()
		{
			foreach (GComponent gComponent in m_GComponentConfigurator.GetLoadedComponents())
			{
				if (gComponent is IoGComponent)
					return (IoGComponent)gComponent;
			}
			return null;
		}
	}
}
