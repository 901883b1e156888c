/*
 * Builds a top-docked toolbar panel for data acquisition: one main strip with file, transport,
 * zoom, auto-scale, channel count, time window, video, marker and jump-to-time controls, plus
 * extra strips merged in from activated components. User actions are validated here and reported
 * outward through events, while the host pushes state back through properties and
 * SetOperationMode, which decides which buttons are enabled. Setting GComponentConfigurator
 * subscribes to component activation and places each component's strip beside or below the main
 * one. A dictionary tracks each placed strip so it can later be replaced or removed.
 * InitializeComponents runs from the constructor and must precede most other members, since they
 * touch the controls it creates.
 */
using FendaRel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DAQ
{
	/// <summary>
	/// Hosts the toolbar rows: the main strip sits in row 0, and component strips join the right
	/// end of the first other row or go below the main strip.
	/// </summary>
	internal class DaqToolStrip : ToolStripPanel
	{
		/// <summary>
		/// Whether digital I/O and keyboard markers are shown; only ShowDigitalInOutButton_Click
		/// also swaps the button image and raises the event.
		/// </summary>
		private bool m_ShowDigitalInOut;

		/// <summary>
		/// Time window last chosen in the modes where sub-second windows are refused, or set
		/// through XAxisScaling; edits made in playback modes leave it unchanged.
		/// </summary>
		private float m_OnlineXAxisScaling = 0.0f;

		/// <summary>
		/// Zoom bounds are percentages, matching the "%" label; typed values outside 1..10000000
		/// are rejected, and halving or doubling stops at these bounds.
		/// </summary>
		public float ZoomMinValue = 1.0f;

		public float ZoomMaxValue = 10000000.0f;

		/// <summary>
		/// Read once, when the channel up-down is built, to set its Maximum, and again on each
		/// SetChannelsToDisplayMaxValue as the upper clamp.
		/// </summary>
		public int MaxChannelsToDisplay = 64;

		private ResourceController m_BitmapResourceController;
		private ResourceController m_MessageResourceController;

		/// <summary>
		/// Last mode passed to SetOperationMode; the time-window handler uses it to decide whether
		/// windows under one second are allowed.
		/// </summary>
		private OperationModes m_OperationMode;

		private bool m_AutoScaleMode;
		private bool m_IsStandaloneRecording;
		/// <summary>
		/// False until RecordingAllowed(true) is called, so until then SetOperationMode always
		/// leaves Record disabled.
		/// </summary>
		private bool m_RecordingAllowed;
		/// <summary>
		/// Record and Stop enabled states computed by the last SetOperationMode before the
		/// standalone override; SetStandaloneRecording(false) restores them.
		/// </summary>
		private bool m_RercordButtonEnabledBackup;
		private bool m_StopButtonEnabledBackup;

		/// <summary>
		/// Zoom percentage last accepted; it can hold a fraction such as 1.5 while the text box
		/// shows the truncated integer.
		/// </summary>
		private float m_ZoomFactor;
		private float m_XAxisScaling;

		private int m_ChannelsToDisplay;
		/// <summary>
		/// Starts at 0 until ChannelsToDisplayMaxValue is assigned; the channel handler drops any
		/// value above it.
		/// </summary>
		private int m_ChannelsToDisplayMaxValue;

		private GComponentConfigurator m_GComponentConfigurator;
		/// <summary>
		/// Maps each component, as its IToolStripProvider, to the strip it contributed, so a later
		/// change or deactivation can find and remove that strip.
		/// </summary>
		private Dictionary<object, ToolStrip> m_GComponentToolStrips;

		private VideoModes m_VideoMode;

		private ToolStrip m_MainToolStrip;
		private ToolStripButton m_PauseToolStripButton;
		private ToolStripButton m_OpenToolStripButton;
		private ToolStripButton m_SaveToolStripButton;
		private ToolStripButton m_PrintToolStripButton;
		private ToolStripButton m_PlayToolStripButton;
		private ToolStripButton m_RecordToolStripButton;
		private ToolStripButton m_StopToolStripButton;
		private ToolStripTextBox m_RecordingTimeToolStripTextBox;
		private ToolStripButton m_ZoomOutToolStripButton;
		private ToolStripTextBox m_ZoomToolStripTextBox;
		private ToolStripButton m_ZoomInToolStripButton;
		private ToolStripButton m_AutoScaleToolStripButton;
		private ToolStripButton m_AutoScaleGlobalToolStripButton;
		private ToolStripButton m_AutoScaleIndividualToolStripButton;
		private ToolStripButton m_AutoScaleOffsetOnlyToolStripButton;
		private ToolStripComboBox m_VideoToolStripComboBox;
		private ToolStripNumericUpDown m_ChannelsToDisplayToolStripNumericUpDown;
		private ToolStripNumericUpDown m_XAxisScalingNumericUpDown;
		private ToolStripButton m_ShowDigitalInOutButton;
		private ToolStripButton m_JumpToButton;
		private ToolStripTextBox m_HoursTextBox;
		private ToolStripTextBox m_MinutesTextBox;
		private ToolStripTextBox m_SecondsTextBox;
		private ToolStripLabel m_MinutesLabel;
		private ToolStripLabel m_HoursLabel;
		private ToolStripLabel m_SecondsLabel;

		#region events

		public delegate void AutoScaleModeChangedDelegate([MarshalAs(UnmanagedType.U1)] bool value);
		public event AutoScaleModeChangedDelegate AutoScaleModeChanged;

		public delegate void ChannelsToDisplayChangedDelegate(int value);
		public event ChannelsToDisplayChangedDelegate ChannelsToDisplayChanged;

		public delegate void UserSetNewPositionDelegate(TimeSpan value);
		public event UserSetNewPositionDelegate UserSetNewPosition;

		public delegate void DaqEventDelegate();
		public event DaqEventDelegate OpenButtonClicked;
		public event DaqEventDelegate PauseButtonClicked;
		public event DaqEventDelegate PlayButtonClicked;
		public event DaqEventDelegate PrintButtonClicked;
		public event DaqEventDelegate RecordButtonClicked;
		public event DaqEventDelegate SaveButtonClicked;
		public event DaqEventDelegate AutoScaleGlobalButtonClicked;
		public event DaqEventDelegate AutoScaleIndividualButtonClicked;
		public event DaqEventDelegate AutoScaleOffsetOnlyButtonClicked;
		public event DaqEventDelegate StopButtonClicked;

		public delegate void DaqBooleanEventDelegate([MarshalAs(UnmanagedType.U1)] bool value);
		public event DaqBooleanEventDelegate ShowDigitalInOutButtonClicked;

		public delegate void VideoModeChangedDelegate(VideoModes value);
		public event VideoModeChangedDelegate VideoModeChanged;

		/// <summary>
		/// Raised before a new time window is applied; a handler sets Cancel to veto it, and the
		/// control then reverts to m_XAxisScaling.
		/// </summary>
		public delegate void XAxisScalingChangingDelegate(float value, CancelEventArgs e);
		public event XAxisScalingChangingDelegate XAxisScalingChanging;

		public delegate void XAxisScalingChangedDelegate(float value);
		public event XAxisScalingChangedDelegate XAxisScalingChanged;

		public delegate void ZoomFactorChangedDelegate(float value);
		public event ZoomFactorChangedDelegate ZoomFactorChanged;

		/// <summary>
		/// Each raise_ method copies the event to a local first, so a handler unsubscribed by
		/// another thread between the null check and the call cannot cause a
		/// NullReferenceException; with no subscribers nothing happens.
		/// </summary>
		protected void raise_AutoScaleModeChanged([MarshalAs(UnmanagedType.U1)] bool value)
		{
			AutoScaleModeChangedDelegate handler = AutoScaleModeChanged;
			if (handler != null)
			{
				handler(value);
			}
		}

		protected void raise_ChannelsToDisplayChanged(int value)
		{
			ChannelsToDisplayChangedDelegate handler = ChannelsToDisplayChanged;
			if (handler != null)
			{
				handler(value);
			}
		}

		protected void raise_UserSetNewPosition(TimeSpan value)
		{
			UserSetNewPositionDelegate handler = UserSetNewPosition;
			if (handler != null)
			{
				handler(value);
			}
		}

		protected void raise_OpenButtonClicked()
		{
			DaqEventDelegate handler = OpenButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_PauseButtonClicked()
		{
			DaqEventDelegate handler = PauseButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_PlayButtonClicked()
		{
			DaqEventDelegate handler = PlayButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_PrintButtonClicked()
		{
			DaqEventDelegate handler = PrintButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_RecordButtonClicked()
		{
			DaqEventDelegate handler = RecordButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_SaveButtonClicked()
		{
			DaqEventDelegate handler = SaveButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_AutoScaleGlobalButtonClicked()
		{
			DaqEventDelegate handler = AutoScaleGlobalButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_AutoScaleIndividualButtonClicked()
		{
			DaqEventDelegate handler = AutoScaleIndividualButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_AutoScaleOffsetOnlyButtonClicked()
		{
			DaqEventDelegate handler = AutoScaleOffsetOnlyButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_ShowDigitalInOutButtonClicked([MarshalAs(UnmanagedType.U1)] bool value)
		{
			DaqBooleanEventDelegate handler = ShowDigitalInOutButtonClicked;
			if (handler != null)
			{
				handler(value);
			}
		}

		protected void raise_StopButtonClicked()
		{
			DaqEventDelegate handler = StopButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_VideoModeChanged(VideoModes value)
		{
			VideoModeChangedDelegate handler = VideoModeChanged;
			if (handler != null)
			{
				handler(value);
			}
		}

		protected void raise_XAxisScalingChanging(float value, CancelEventArgs e)
		{
			XAxisScalingChangingDelegate handler = XAxisScalingChanging;
			if (handler != null)
			{
				handler(value, e);
			}
		}

		protected void raise_XAxisScalingChanged(float value)
		{
			XAxisScalingChangedDelegate handler = XAxisScalingChanged;
			if (handler != null)
			{
				handler(value);
			}
		}

		protected void raise_ZoomFactorChanged(float value)
		{
			ZoomFactorChangedDelegate handler = ZoomFactorChanged;
			if (handler != null)
			{
				handler(value);
			}
		}

		#endregion

		public DaqToolStrip()
			: base()
		{
			// Stays false if anything below throws, and the finally block then disposes the panel
			// so a half-built control does not linger.
			bool componentsInitialized = false;
			try
			{
				InitializeComponents();

				// Created after InitializeComponents; this works only because nothing in
				// InitializeComponents merges component strips.
				m_GComponentToolStrips = new Dictionary<object, ToolStrip>();

				m_IsStandaloneRecording = false;

				// The setter only stores the flag, which matches the enabled pencil image chosen
				// in InitializeComponents; no event is raised.
				ShowDigitalInOut = true;
				// Unchecks the auto-scale button without raising AutoScaleModeChanged.
				AutoScaleMode = false;

				componentsInitialized = true;
			}
			finally
			{
				if (!componentsInitialized)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// Assigning updates the button's Checked state and the field but raises no event; only a
		/// user click raises AutoScaleModeChanged.
		/// </summary>
		public bool AutoScaleMode
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_AutoScaleMode;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				SetAutoScaleMode(value);
			}
		}

		/// <summary>
		/// Assigning writes the count into the up-down's text; this path does not raise
		/// ChannelsToDisplayChanged.
		/// </summary>
		public int ChannelsToDisplay
		{
			get
			{
				return m_ChannelsToDisplay;
			}
			set
			{
				SetChannelsToDisplay(value);
			}
		}

		/// <summary>
		/// Assigned values are clamped to 1..MaxChannelsToDisplay and may lower ChannelsToDisplay;
		/// see SetChannelsToDisplayMaxValue.
		/// </summary>
		public int ChannelsToDisplayMaxValue
		{
			get
			{
				return m_ChannelsToDisplayMaxValue;
			}
			set
			{
				SetChannelsToDisplayMaxValue(value);
			}
		}

		/// <summary>
		/// Write-only: assigning subscribes to component activation and merges the strips of
		/// components that are already active.
		/// </summary>
		public GComponentConfigurator GComponentConfigurator
		{
			set
			{
				SetGComponentConfigurator(value);
			}
		}

		public OperationModes OperationMode
		{
			set
			{
				SetOperationMode(value);
			}
		}

		/// <summary>
		/// Hands out the hosted control of the read-only recording time box so the caller can write
		/// elapsed time into it; this class never updates it after creation.
		/// </summary>
		public Control RecordingTimeControl
		{
			get
			{
				return m_RecordingTimeToolStripTextBox.Control;
			}
		}

		public bool ShowDigitalInOut
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_ShowDigitalInOut;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_ShowDigitalInOut = value;
			}
		}

		public VideoModes VideoMode
		{
			get
			{
				return m_VideoMode;
			}
			set
			{
				SetVideoMode(value);
			}
		}

		/// <summary>
		/// Assigning sets both XAxisScaling and OnlineXAxisScaling and the control's text, without
		/// raising XAxisScalingChanging or XAxisScalingChanged.
		/// </summary>
		public float XAxisScaling
		{
			get
			{
				return m_XAxisScaling;
			}
			set
			{
				SetXAxisScaling(value);
			}
		}

		/// <summary>
		/// Converted through decimal(float), which keeps at most seven significant digits, so 0.1f
		/// becomes exactly 0.1.
		/// </summary>
		public float XAxisScalingMaxValue
		{
			set
			{
				decimal maxvalueDecimal = new decimal(value);
				m_XAxisScalingNumericUpDown.Maximum = maxvalueDecimal;
			}
		}

		public float XAxisScalingMinValue
		{
			set
			{
				decimal minvalueDecimal = new decimal(value);
				m_XAxisScalingNumericUpDown.Minimum = minvalueDecimal;
			}
		}

		public float OnlineXAxisScaling
		{
			get
			{
				return m_OnlineXAxisScaling;
			}
			set
			{
				m_OnlineXAxisScaling = value;
			}
		}

		/// <summary>
		/// Percentage: assigning stores it and shows it in full (150.5 stays "150.5"), without
		/// raising ZoomFactorChanged.
		/// </summary>
		public float ZoomValue
		{
			get
			{
				return m_ZoomFactor;
			}
			set
			{
				SetZoomValue(value);
			}
		}

		private void Dispose()
		{
		}

		/// <summary>
		/// When disposing, the base disposal sits in a finally so it still runs if the
		/// parameterless Dispose throws; finalizer calls go straight to the base.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Dispose();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Builds every item, wires its handler and joins the main strip to row 0 inside a
		/// SuspendLayout/ResumeLayout pair, so layout runs once at the end. The resource
		/// controllers are fetched first because every image lookup below, and every later message
		/// lookup, goes through them.
		/// </summary>
		public void InitializeComponents()
		{
			this.SuspendLayout();

			// Bitmaps
			this.m_BitmapResourceController = ApplicationConfigurator.GetBitmapResourceController();

			// Strings
			this.m_MessageResourceController = ApplicationConfigurator.GetMessageResourceController();

			// OpenFile
			m_OpenToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("FileOpen.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "openToolStripButton",
				Size = new Size(23, 22),
				Text = "Open File"
			};
			m_OpenToolStripButton.Click += new EventHandler(OpenToolStripButton_Click);

			// SaveFile
			m_SaveToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("FileSave.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "SaveToolStripButton",
				Size = new Size(23, 22),
				Text = "Save File",
				Visible = false
			};
			// Save starts hidden; SetOperationMode only toggles Enabled, so nothing in this class
			// makes it visible.
			m_SaveToolStripButton.Click += new EventHandler(SaveToolStripButton_Click);

			// Print
			m_PrintToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("Print.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "printToolStripButton",
				Size = new Size(23, 22),
				Text = "Print"
			};
			m_PrintToolStripButton.Click += new EventHandler(PrintToolStripButton_Click);

			// Play
			m_PlayToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Enabled = false,
				Image = (Image)this.m_BitmapResourceController.GetObject("Play.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "PlayToolStripButton",
				Size = new Size(23, 22),
				Text = "Start Data Viewing"
			};
			// Play, Pause, Record and Stop start disabled; the first SetOperationMode call decides
			// their state.
			m_PlayToolStripButton.Click += new EventHandler(PlayToolStripButton_Click);

			// Pause
			m_PauseToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Enabled = false,
				Image = (Image)this.m_BitmapResourceController.GetObject("Pause.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "PauseToolStripButton",
				Size = new Size(23, 22),
				Text = "Pause Data Viewing"
			};
			m_PauseToolStripButton.Click += new EventHandler(PauseToolStripButton_Click);

			// Record
			m_RecordToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Enabled = false,
				Image = (Image)this.m_BitmapResourceController.GetObject("Record.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "RecordToolStripButton",
				Size = new Size(23, 22),
				Text = "Record"
			};
			m_RecordToolStripButton.Click += new EventHandler(RecordToolStripButton_Click);

			// Stop
			m_StopToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Enabled = false,
				Image = (Image)this.m_BitmapResourceController.GetObject("Stop.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "StopToolStripButton",
				Size = new Size(23, 22),
				Text = "Stop"
			};
			m_StopToolStripButton.Click += new EventHandler(StopRecordToolStripButton_Click);

			// Recording time textbox
			m_RecordingTimeToolStripTextBox = new ToolStripTextBox
			{
				BorderStyle = BorderStyle.None,
				Name = "RecordingTimeToolStripTextBox",
				ReadOnly = true,
				Size = new Size(60, 25),
				Text = "00:00:00",
				TextBoxTextAlign = HorizontalAlignment.Center
			};

			// Zoom Out
			m_ZoomOutToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				ForeColor = System.Drawing.SystemColors.ControlText,
				Image = (Image)this.m_BitmapResourceController.GetObject("ZoomOut.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "ZoomOutToolStripButton",
				Size = new Size(23, 22),
				Text = "Zoom Out",
				ToolTipText = "Zoom Out"
			};
			m_ZoomOutToolStripButton.Click += new EventHandler(ZoomOutToolStripButton_Click);

			// Zoom textbox
			m_ZoomToolStripTextBox = new ToolStripTextBox
			{
				AutoToolTip = true,
				BorderStyle = BorderStyle.None,
				MaxLength = 10,
				Name = "ZoomToolStripTextBox",
				Size = new Size(40, 25),
				Text = "100",
				TextBoxTextAlign = HorizontalAlignment.Center,
				ToolTipText = "Zoom"
			};
			// Zoom text is applied only when focus leaves the box or Enter is pressed; typing
			// alone changes nothing.
			m_ZoomToolStripTextBox.Leave += new EventHandler(ZoomToolStripTextBox_Leave);
			m_ZoomToolStripTextBox.KeyPress += new KeyPressEventHandler(ZoomToolStripTextBox_KeyPress);

			// Zoom Label
			ToolStripLabel percentageToolStripLabel = new ToolStripLabel()
			{
				Name = "PercentageLabel",
				Size = new Size(18, 22),
				Text = "%"
			};

			// Zoom In
			m_ZoomInToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("ZoomIn.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "ZoomInToolStripButton",
				Size = new Size(23, 22),
				Text = "Zoom In",
				ToolTipText = "Zoom In"
			};
			m_ZoomInToolStripButton.Click += new EventHandler(ZoomInToolStripButton_Click);

			// AutoScale
			m_AutoScaleToolStripButton = new ToolStripButton
			{
				CheckOnClick = true,
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("Zoom.bmp"),
				ImageTransparentColor = Color.Magenta,
				Name = "AutoScaleToolStripButton",
				Size = new Size(23, 22),
				Text = "Auto Scale"
			};
			// CheckOnClick flips Checked before Click fires, so the handler reads the new state.
			m_AutoScaleToolStripButton.Click += new EventHandler(AutoScaleToolStripButton_Click);

			// AutoScaleIndividual
			m_AutoScaleIndividualToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("AutoScaleIndividual.png"),
				ImageTransparentColor = Color.Transparent,
				Name = "autoScaleIndividualToolStripButton",
				Size = new Size(23, 22),
				ToolTipText = "Autoscale each channel to its individual min/max amplitude"
			};
			m_AutoScaleIndividualToolStripButton.Click += new EventHandler(AutoScaleIndividualToolStripButton_Click);

			// AutoScaleGlobal
			m_AutoScaleGlobalToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("AutoScaleGlobal.png"),
				ImageTransparentColor = Color.Transparent,
				Name = "autoScaleGlobalToolStripButton",
				Size = new Size(23, 22),
				ToolTipText = "Autoscale each channel to the global min/max amplitude of all channels"
			};
			m_AutoScaleGlobalToolStripButton.Click += new EventHandler(AutoScaleGlobalToolStripButton_Click);

			// AutoScaleOffsetOnly
			m_AutoScaleOffsetOnlyToolStripButton = new ToolStripButton
			{
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				Image = (Image)this.m_BitmapResourceController.GetObject("AutoScaleOffset.png"),
				ImageTransparentColor = Color.Transparent,
				Name = "autoScaleOffsetOnlyToolStripButton",
				Size = new Size(23, 22),
				ToolTipText = "Autoscale each channel to its individual offset, preserving its amplitude range"
			};
			m_AutoScaleOffsetOnlyToolStripButton.Click += new EventHandler(AutoScaleOffsetOnlyToolStripButton_Click);

			// Channels Label
			ToolStripLabel channelsToolStripLabel = new ToolStripLabel()
			{
				Name = "ChannelToolStripLabel",
				Size = new Size(55, 22),
				Text = "Channels:"
			};

			// Channels Button
			m_ChannelsToDisplayToolStripNumericUpDown = new ToolStripNumericUpDown()
			{
				DecimalPlaces = 0,
				Maximum = new decimal(new int[] { MaxChannelsToDisplay, 0, 0, 0 }),
				Minimum = new decimal(new int[] { 0, 0, 0, 0 }),
				Name = "ChannelValueToolStripNumericUpDown",
				Size = new Size(41, 10),
				Text = "1",
				TextAlign = System.Drawing.ContentAlignment.BottomCenter,
				Value = new decimal(new int[] { 1, 0, 0, 0 })
			};
			// The up-down allows 0, but the handler pushes values under 1 back to 1.
			m_ChannelsToDisplayToolStripNumericUpDown.ValueChanged += new EventHandler(ChannelsToDisplayToolStripNumericUpDown_ValueChange);

			//  Seconds Label
			var secondsToolStripLabel = new ToolStripLabel()
			{
				Name = "SecondsToolStripLabel",
				Padding = new Padding(10, 0, 0, 0),
				Size = new Size(61, 22),
				Text = "Seconds:"
			};

			//  Seconds Button
			m_XAxisScalingNumericUpDown = new ToolStripNumericUpDown()
			{
				Maximum = new decimal(new int[] { 3600, 0, 0, 0 }),
				Minimum = new decimal(0.1),
				Name = "SecondsToolStripNumericUpDown",
				Size = new Size(41, this.Size.Height - 4),
				Text = "5",
				DecimalPlaces = 2,
				Value = new decimal(new int[] { 5, 0, 0, 0 })
			};
			// Minimum 0.1 and two decimal places permit sub-second windows, which the handler then
			// refuses outside playback modes.
			m_XAxisScalingNumericUpDown.ValueChanged += new EventHandler(XAxisScalingToolStripNumericUpDown_ValueChange);

			// Video Label
			var videoToolStripLabel = new ToolStripLabel()
			{
				Name = "videoToolStripLabel",
				Padding = new Padding(10, 0, 0, 0),
				Size = new Size(47, 22),
				Text = "Video:"
			};

			// Video ComboBox
			m_VideoToolStripComboBox = new ToolStripComboBox()
			{
				AutoSize = false,
				AutoToolTip = true,
				DropDownWidth = 70,
				Items =
							{
								"Off",
								"Display",
								"Record",
							},
				Name = "m_VideoToolStripComboBox",
				Size = new Size(70, 22)
			};
			m_VideoToolStripComboBox.SelectedIndexChanged += new EventHandler(VideoToolStripComboBox_SelectedIndexChanged);
			// DropDownList forbids typed text, so SelectedItem is always one of the three strings
			// the handler maps; no item is selected until SetVideoMode runs.
			m_VideoToolStripComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			// Show Digital I/O & Keyboards
			m_ShowDigitalInOutButton = new ToolStripButton();
			m_StopToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			m_ShowDigitalInOutButton.Image = (Image)this.m_BitmapResourceController.GetObject("PencilEnabled32bit.bmp");
			m_ShowDigitalInOutButton.ImageTransparentColor = Color.White;
			m_ShowDigitalInOutButton.Name = "DIOEnableDisable";
			m_ShowDigitalInOutButton.Size = new Size(48, 48);
			m_ShowDigitalInOutButton.ToolTipText = "Show/hide digital I/O and keyboard markers";
			// The button starts with the enabled pencil image, matching ShowDigitalInOut = true
			// set in the constructor.
			m_ShowDigitalInOutButton.Click += new EventHandler(ShowDigitalInOutButton_Click);

			// Jump buttons.
			m_JumpToButton = new ToolStripButton();
			m_JumpToButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			m_JumpToButton.Name = "jumpToButton";
			m_JumpToButton.Text = "Jump to";
			m_JumpToButton.BackColor = System.Drawing.Color.LightBlue;
			m_JumpToButton.ToolTipText = "Click to jump to the defined time.";
			m_JumpToButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			m_JumpToButton.Click += new System.EventHandler(JumpToButton_Click);

			// Hours label.
			m_HoursLabel = new ToolStripLabel("hhhh:");
			m_HoursLabel.Alignment = ToolStripItemAlignment.Right;

			// Minutes label.
			m_MinutesLabel = new ToolStripLabel("mm:");
			m_MinutesLabel.Alignment = ToolStripItemAlignment.Right;

			// Seconds label
			m_SecondsLabel = new ToolStripLabel("ss:");
			m_SecondsLabel.Alignment = ToolStripItemAlignment.Right;

			// Hours input.
			m_HoursTextBox = new ToolStripTextBox();
			m_HoursTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			m_HoursTextBox.Name = "m_HoursTextBox";
			m_HoursTextBox.Text = "0000";
			m_HoursTextBox.MaxLength = 4;
			m_HoursTextBox.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			m_HoursTextBox.Size = new System.Drawing.Size(30, 25);
			m_HoursTextBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			// Hours take up to four digits, 0..9999, which keeps the total seconds computed in
			// JumpToButton_Click within int.
			m_HoursTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(HoursTextBox_KeyPress);

			// Minutes input.
			m_MinutesTextBox = new ToolStripTextBox();
			m_MinutesTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			m_MinutesTextBox.Name = "m_MinutesTextBox";
			m_MinutesTextBox.Text = "00";
			m_MinutesTextBox.MaxLength = 2;
			m_MinutesTextBox.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			m_MinutesTextBox.Size = new System.Drawing.Size(20, 25);
			m_MinutesTextBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			m_MinutesTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(MinutesTextBox_KeyPress);

			// Seconds input.
			m_SecondsTextBox = new ToolStripTextBox();
			m_SecondsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			m_SecondsTextBox.Name = "m_SecondsTextBox";
			m_SecondsTextBox.Text = "00";
			m_SecondsTextBox.MaxLength = 2;
			m_SecondsTextBox.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			m_SecondsTextBox.Size = new System.Drawing.Size(20, 25);
			m_SecondsTextBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			m_SecondsTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(SecondsTextBox_KeyPress);

			// Separator
			var toolStripSeparator1 = new ToolStripSeparator()
			{
				Name = "toolStripSeparator1",
				Size = new Size(176, 6)
			};

			// Separator
			var toolStripSeparator2 = new ToolStripSeparator()
			{
				Name = "toolStripSeparator2",
				Size = new Size(176, 6)
			};

			// Separator
			var toolStripSeparator3 = new ToolStripSeparator()
			{
				Name = "toolStripSeparator2",
				Size = new Size(176, 6)
			};

			// Separator
			var toolStripSeparator4 = new ToolStripSeparator()
			{
				Name = "toolStripSeparator2",
				Size = new Size(176, 6)
			};

			// Separator
			var toolStripSeparator5 = new ToolStripSeparator()
			{
				Name = "toolStripSeparator2",
				Size = new Size(176, 6)
			};

			var toolStripSeparator6 = new ToolStripSeparator()
			{
				Name = "toolStripSeparator2",
				Size = new Size(176, 6)
			};

			// Item order is display order for left-aligned items. Right-aligned items are laid out
			// from the right edge in collection order, so listing seconds first puts them at the
			// far right and the right end reads Jump to, hhhh:, hours, mm:, minutes, ss:, seconds.
			m_MainToolStrip = new ToolStrip(
				m_OpenToolStripButton,
				m_SaveToolStripButton,
				m_PrintToolStripButton,
				toolStripSeparator1,
				m_PlayToolStripButton,
				m_PauseToolStripButton,
				m_RecordToolStripButton,
				m_StopToolStripButton,
				m_RecordingTimeToolStripTextBox,
				toolStripSeparator2,
				m_ZoomOutToolStripButton,
				m_ZoomToolStripTextBox,
				percentageToolStripLabel,
				m_ZoomInToolStripButton,
				m_AutoScaleToolStripButton,
				m_AutoScaleIndividualToolStripButton,
				m_AutoScaleGlobalToolStripButton,
				m_AutoScaleOffsetOnlyToolStripButton,
				toolStripSeparator6,
				channelsToolStripLabel,
				m_ChannelsToDisplayToolStripNumericUpDown,
				toolStripSeparator3,
				secondsToolStripLabel,
				m_XAxisScalingNumericUpDown,
				toolStripSeparator4,
				videoToolStripLabel,
				m_VideoToolStripComboBox,
				toolStripSeparator5,
				m_ShowDigitalInOutButton,
				m_SecondsTextBox,
				m_SecondsLabel,
				m_MinutesTextBox,
				m_MinutesLabel,
				m_HoursTextBox,
				m_HoursLabel,
				m_JumpToButton)
			{
				Stretch = true
			};

			// Row 0 holds the main strip; MergeToolStrip skips whichever row contains it when
			// looking for space.
			Join(m_MainToolStrip, 0);

			this.Dock = DockStyle.Top;

			this.ResumeLayout();
			this.PerformLayout();
		}

		/// <summary>
		/// The flag is also consulted at the end of every SetOperationMode. Turning it off restores
		/// Record and Stop from the backups taken by the last SetOperationMode, not from the
		/// current button state; before any SetOperationMode call those backups are false.
		/// </summary>
		public void SetStandaloneRecording([MarshalAs(UnmanagedType.U1)]bool isStandaloneRecording)
		{
			m_IsStandaloneRecording = isStandaloneRecording;
			if (isStandaloneRecording)
			{
				m_RecordToolStripButton.Enabled = false;
				m_StopToolStripButton.Enabled = false;
			}
			else
			{
				m_RecordToolStripButton.Enabled = m_RercordButtonEnabledBackup;
				m_StopToolStripButton.Enabled = m_StopButtonEnabledBackup;
			}
		}

		/// <summary>
		/// Stores the flag for later SetOperationMode calls and sets Record's enabled state at
		/// once; it looks at neither the current mode nor m_IsStandaloneRecording, and leaves
		/// m_RercordButtonEnabledBackup as it was.
		/// </summary>
		public void RecordingAllowed([MarshalAs(UnmanagedType.U1)] bool allowed)
		{
			m_RecordingAllowed = allowed;
			if (allowed)
			{
				m_RecordToolStripButton.Enabled = true;
			}
			else
			{
				m_RecordToolStripButton.Enabled = false;
			}
		}

		#region internal helper methods

		/// <summary>
		/// Doubles the value currently shown, not m_ZoomFactor. For example, 150 becomes 300. The
		/// step is skipped when the result would exceed ZoomMaxValue. A non-numeric text shows an
		/// error and changes nothing.
		/// </summary>
		public void IncrementZoomValue()
		{
			float newZoomfactor;
			{
				float currentZoomValue;
				if (!float.TryParse(m_ZoomToolStripTextBox.Text, out currentZoomValue))
				{
					MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidZoomFactor"));
					return;
				}
				newZoomfactor = currentZoomValue * 2;
			}
			if (newZoomfactor <= ZoomMaxValue)
			{
				int intValue = (int)newZoomfactor;
				m_ZoomToolStripTextBox.Text = intValue.ToString();
				m_ZoomFactor = newZoomfactor;
				raise_ZoomFactorChanged(newZoomfactor);
			}
		}

		/// <summary>
		/// Halves the value shown in the text box, truncates it for display and skips the step when
		/// the result falls below ZoomMinValue. Example: text "3" gives 1.5, the box shows "1" and
		/// m_ZoomFactor becomes 1.5; a second halving reads "1", gets 0.5 and stops. Because the
		/// text is the base, a following IncrementZoomValue doubles 1 to 2, not 1.5 to 3.
		/// </summary>
		public void DecrementZoomValue()
		{
			float newZoomfactor;
			{
				float currentZoomValue;
				if (!float.TryParse(m_ZoomToolStripTextBox.Text, out currentZoomValue))
				{
					MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidZoomFactor"));
					return;
				}
				newZoomfactor = currentZoomValue * 0.5f;
			}
			if (newZoomfactor >= ZoomMinValue)
			{
				int intValue = (int)newZoomfactor;
				m_ZoomToolStripTextBox.Text = intValue.ToString();
				m_ZoomFactor = newZoomfactor;
				raise_ZoomFactorChanged(newZoomfactor);
			}
		}

		/// <summary>
		/// Steps the underlying NumericUpDown by its Increment as if its arrow were clicked, so a
		/// changed value goes through XAxisScalingToolStripNumericUpDown_ValueChange and its
		/// checks.
		/// </summary>
		public void IncrementXAxisScaling()
		{
			m_XAxisScalingNumericUpDown.NumericUpDownControl.UpButton();
		}

		public void DecrementXAxisScaling()
		{
			m_XAxisScalingNumericUpDown.NumericUpDownControl.DownButton();
		}

		#endregion
		#region private helper methods

		/// <summary>
		/// Places a provider's strip in the panel and records it, ignoring null providers. Called
		/// for each activated component and again whenever a provider reports a new strip.
		/// </summary>
		private void MergeToolStrip(IToolStripProvider toolStripProvider)
		{
			if (toolStripProvider != null)
			{
				this.SuspendLayout();
				// find rightmost control and stick toolstrip behind if found
				// Rows is empty until the panel is first shown (Mono), so row 0 is read only when it exists.
				Point nextToolStripLocation = new Point(0, this.Rows.Length >= 1 ? this.Rows[0].Bounds.Height : 0);
				if (this.Rows.Length >= 1)
				{
					// Only the first row that does not contain the main strip is examined; the
					// right edge of its rightmost control becomes the new X, on that row's top.
					// Example: controls ending at 120 and 250 give (250, row top). Without such a
					// row the strip goes to (0, height of row 0), below the main strip.
					foreach (ToolStripPanelRow row in this.Rows)
					{
						// don't check row 1, since that's where the m_MainToolStrip currently lives
						if (row.Controls.Contains(m_MainToolStrip))
							continue;

						foreach (Control ctrl in row.Controls)
						{
							if (ctrl.Right > nextToolStripLocation.X)
								nextToolStripLocation = new Point(ctrl.Right, row.Bounds.Top);
						}
						break;
					}
				}

				// remove toolbar if it has been previously used for/by this component
				RemoveToolStrip(toolStripProvider, ref nextToolStripLocation);

				// add toolbar, keep track, activate changed event
				toolStripProvider.ToolStripChanged += GComponentToolStripChangedHandler;

				// RemoveToolStrip above must run first. If the provider already had a strip, that
				// strip is removed and its old location replaces the computed one, so the
				// replacement lands in the same spot, and the dictionary Add below cannot throw on
				// a duplicate key. When GetToolStrip returns null the change handler stays
				// subscribed, but the provider is not recorded.
				ToolStrip toolStrip = toolStripProvider.GetToolStrip();
				if (toolStrip != null) // need to check, since not all classes have toolstrip
				{
					m_GComponentToolStrips.Add(toolStripProvider, toolStrip);
					// Mono's Join ignores the point, and its row resizes a strip still at (0,0) before
					// moving it, which leaves the strip's window at (0,0): it is put at the point first.
					toolStrip.Location = nextToolStripLocation;
					Join(toolStrip, nextToolStripLocation);
				}
				this.ResumeLayout();
				this.PerformLayout();
			}
		}

		/// <summary>
		/// Returns true only when a tracked, non-null strip was taken out of Controls, and false
		/// for a null or untracked provider. For a tracked provider it drops the dictionary entry
		/// and the ToolStripChanged subscription. When the stored strip is non-null, it also writes
		/// that strip's location into removedFromLocation; otherwise that argument is left
		/// unchanged.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool RemoveToolStrip(IToolStripProvider toolStripProvider, ref Point removedFromLocation)
		{
			if (toolStripProvider == null)
				return false;

			// remove toolstrip and fire (ToolStripChanged -= GComponentToolStripChangedHandler) if exists
			if (!m_GComponentToolStrips.ContainsKey(toolStripProvider))
				return false;

			ToolStrip toolStrip = m_GComponentToolStrips[toolStripProvider];

			m_GComponentToolStrips.Remove(toolStripProvider);
			toolStripProvider.ToolStripChanged -= GComponentToolStripChangedHandler;

			if (toolStrip == null)
				return false;

			// need to cache location before changing "Controls" object, 
			// since "set" of "Controls" changes the location property of the latest control...
			Point location = toolStrip.Location;
			removedFromLocation = location;
			Controls.Remove(toolStrip);
			return true;
		}

		/// <summary>
		/// Forces markers on in streaming and recording modes by running the button's click
		/// handler, which toggles the flag, swaps the image and raises
		/// ShowDigitalInOutButtonClicked. It never turns markers off, and other modes leave them as
		/// they are.
		/// </summary>
		private void AdaptShowDigitalSignals(OperationModes operationMode)
		{
			switch (operationMode)
			{
				case OperationModes.StreamRunning:
				case OperationModes.RecordRunning:
				case OperationModes.RecordStarting:
					if (ShowDigitalInOut == false)
					{
						ShowDigitalInOutButton_Click(this, System.EventArgs.Empty);
					}
					break;
			}

		}

		/// <summary>
		/// Turns off the jump-to-time button, its three inputs and their labels together.
		/// </summary>
		private void DisablePositionControls()
		{
			m_JumpToButton.Enabled = false;
			m_HoursTextBox.Enabled = false;
			m_MinutesTextBox.Enabled = false;
			m_SecondsTextBox.Enabled = false;
			m_MinutesLabel.Enabled = false;
			m_SecondsLabel.Enabled = false;
			m_HoursLabel.Enabled = false;
		}


		private void EnablePositionControls()
		{
			m_JumpToButton.Enabled = true;
			m_HoursTextBox.Enabled = true;
			m_MinutesTextBox.Enabled = true;
			m_SecondsTextBox.Enabled = true;
			m_MinutesLabel.Enabled = true;
			m_SecondsLabel.Enabled = true;
			m_HoursLabel.Enabled = true;
		}

		#endregion
		#region setter functions

		private void SetAutoScaleMode([MarshalAs(UnmanagedType.U1)]bool isOn)
		{
			this.m_AutoScaleToolStripButton.Checked = isOn;
			this.m_AutoScaleMode = isOn;
		}

		/// <summary>
		/// Sets the field and the up-down's text directly; no range check is done here, and this
		/// method does not raise ChannelsToDisplayChanged.
		/// </summary>
		private void SetChannelsToDisplay(int channelsToDisplay)
		{
			m_ChannelsToDisplay = channelsToDisplay;

			int intValue = channelsToDisplay;
			this.m_ChannelsToDisplayToolStripNumericUpDown.Text = intValue.ToString();
		}

		private void SetChannelsToDisplayMaxValue(int maxValue)
		{
			// Clamps to 1..MaxChannelsToDisplay: 100 becomes 64, and 0 or -5 become 1.
			int newMaxValue = Math.Max(1, Math.Min(maxValue, MaxChannelsToDisplay));
			m_ChannelsToDisplayMaxValue = newMaxValue;

			decimal decimalValue = (decimal)newMaxValue;
			this.m_ChannelsToDisplayToolStripNumericUpDown.Maximum = decimalValue;

			// decrement current value, if needed
			int currentValue = m_ChannelsToDisplayMaxValue;
			// Example: with 32 channels shown, setting the maximum to 16 lowers ChannelsToDisplay
			// to 16, without an event.
			if (currentValue < m_ChannelsToDisplay)
			{
				SetChannelsToDisplay(currentValue);
			}
		}

		/// <summary>
		/// Subscribes to activation and deactivation, empties the tracking dictionary, then merges
		/// the strip of every component already active, so strips appear for components activated
		/// before the configurator was assigned.
		/// </summary>
		private void SetGComponentConfigurator(GComponentConfigurator componentConfigurator)
		{
			m_GComponentConfigurator = componentConfigurator;
			m_GComponentConfigurator.OnGComponentActivated += GComponentActivatedHandler;
			m_GComponentConfigurator.OnGComponentDeactivated += GComponentDeactivatedHandler;

			// cleanup
			m_GComponentToolStrips.Clear();
			// Components that are not IToolStripProvider become null, and MergeToolStrip ignores
			// them.
			foreach (GComponent gComponent in m_GComponentConfigurator.GetActivatedGComponents())
			{
				MergeToolStrip(gComponent as IToolStripProvider);
			}
		}

		/// <summary>
		/// Enabled states are built in layers: defaults, per-mode overrides, the recording
		/// permission, then the standalone override. The backups are taken after the permission
		/// check but before the standalone override, so SetStandaloneRecording(false) can restore
		/// the mode's own Record and Stop state.
		/// </summary>
		private void SetOperationMode(OperationModes operationModes)
		{
			// update member
			m_OperationMode = operationModes;

			// set default button layouts
			m_PlayToolStripButton.Enabled = true;
			m_RecordToolStripButton.Enabled = true;
			m_PauseToolStripButton.Enabled = true;
			m_StopToolStripButton.Enabled = true;
			// File, print, video and marker controls default to disabled; any mode not listed in
			// the switch below keeps these defaults, with all transport buttons enabled.
			m_OpenToolStripButton.Enabled = false;
			m_PrintToolStripButton.Enabled = false;
			m_SaveToolStripButton.Enabled = false;
			m_VideoToolStripComboBox.Enabled = false;
			m_ShowDigitalInOutButton.Enabled = false;

			// Runs before the per-mode switch. In StreamRunning, RecordRunning and RecordStarting it
			// forces the digital markers on, toggling the button image and raising
			// ShowDigitalInOutButtonClicked.
			AdaptShowDigitalSignals(m_OperationMode);

			// Position controls stay disabled unless the mode is PlayPausedEndOfSource or
			// PlayPaused, which re-enable them below.
			DisablePositionControls();

			// adapt available controls
			switch (operationModes)
			{
				// With no device, only Open, Save and the video choice are usable.
				case OperationModes.NoDevice:
					m_PlayToolStripButton.Enabled = false;
					m_RecordToolStripButton.Enabled = false;
					m_PauseToolStripButton.Enabled = false;
					m_StopToolStripButton.Enabled = false;
					m_OpenToolStripButton.Enabled = true;
					m_SaveToolStripButton.Enabled = true;
					m_VideoToolStripComboBox.Enabled = true;

					DisablePositionControls();
					break;

				// Idle allows Play and Record to start, plus the file and video controls.
				case OperationModes.Idle:
					m_PauseToolStripButton.Enabled = false;
					m_StopToolStripButton.Enabled = false;
					m_OpenToolStripButton.Enabled = true;
					m_SaveToolStripButton.Enabled = true;
					m_VideoToolStripComboBox.Enabled = true;
					DisablePositionControls();
					break;

				case OperationModes.StreamRunning:
					m_PlayToolStripButton.Enabled = false;
					m_StopToolStripButton.Enabled = false;
					DisablePositionControls();
					break;

				case OperationModes.RecordPaused:
					m_RecordToolStripButton.Enabled = false;
					m_PauseToolStripButton.Enabled = false;
					DisablePositionControls();
					break;

				case OperationModes.RecordRunning:
					m_PlayToolStripButton.Enabled = false;
					m_RecordToolStripButton.Enabled = false;
					DisablePositionControls();
					break;

				case OperationModes.RecordStarting:
					m_PlayToolStripButton.Enabled = false;
					m_RecordToolStripButton.Enabled = false;
					DisablePositionControls();
					break;

				// End of source is the only mode that enables Print; otherwise it matches
				// PlayPaused.
				case OperationModes.PlayPausedEndOfSource:
					m_RecordToolStripButton.Enabled = false;
					m_PauseToolStripButton.Enabled = false;
					m_StopToolStripButton.Enabled = false;
					m_PrintToolStripButton.Enabled = true;
					m_ShowDigitalInOutButton.Enabled = true;
					EnablePositionControls();
					break;

				case OperationModes.PlayRunning:
					m_PlayToolStripButton.Enabled = false;
					m_RecordToolStripButton.Enabled = false;
					m_StopToolStripButton.Enabled = false;
					DisablePositionControls();
					break;

				case OperationModes.PlayPaused:
					m_RecordToolStripButton.Enabled = false;
					m_PauseToolStripButton.Enabled = false;
					m_StopToolStripButton.Enabled = false;
					m_ShowDigitalInOutButton.Enabled = true;
					EnablePositionControls();
					break;
			}

			// Applied after the switch so that no mode can re-enable Record while recording is not
			// allowed.
			if (!m_RecordingAllowed)
			{
				m_RecordToolStripButton.Enabled = false;
			}

			m_StopButtonEnabledBackup = m_StopToolStripButton.Enabled;
			m_RercordButtonEnabledBackup = m_RecordToolStripButton.Enabled;

			if (m_IsStandaloneRecording)
			{
				m_RecordToolStripButton.Enabled = false;
				m_StopToolStripButton.Enabled = false;
			}
		}

		/// <summary>
		/// Only selects the combo item; the resulting SelectedIndexChanged updates m_VideoMode and
		/// raises VideoModeChanged. If that item is already selected no event fires, and values
		/// outside the three modes change nothing.
		/// </summary>
		private void SetVideoMode(VideoModes mode)
		{
			switch (mode)
			{
				case VideoModes.Off:
					this.m_VideoToolStripComboBox.SelectedIndex = 0;
					break;
				case VideoModes.Display:
					this.m_VideoToolStripComboBox.SelectedIndex = 1;
					break;
				case VideoModes.Record:
					this.m_VideoToolStripComboBox.SelectedIndex = 2;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Stores the percentage and shows it with float.ToString, the same culture rules that
		/// float.TryParse uses when the box is read back.
		/// </summary>
		private void SetZoomValue(float percentage)
		{
			m_ZoomFactor = percentage;

			float floatValue = percentage;
			this.m_ZoomToolStripTextBox.Text = floatValue.ToString();
		}

		private void SetXAxisScaling(float seconds)
		{
			m_XAxisScaling = seconds;
			// Unlike the user path, a programmatic set also updates OnlineXAxisScaling in any
			// mode.
			OnlineXAxisScaling = seconds;

			float floatValue = seconds;
			m_XAxisScalingNumericUpDown.Text = floatValue.ToString();
		}

		#endregion
		#region eventhandler

		/// <summary>
		/// A provider reporting a new strip is merged again; MergeToolStrip removes the old strip
		/// first and puts the new one at its location.
		/// </summary>
		private void GComponentToolStripChangedHandler(IToolStripProvider sender, ToolStrip toolStrip)
		{
			MergeToolStrip(sender);
		}

		private void GComponentActivatedHandler(GComponent gComponent)
		{
			// when toolstrip already exists (for selfrecording)
			if (!m_GComponentToolStrips.ContainsKey(gComponent))
			{
				MergeToolStrip(gComponent as IToolStripProvider);
			}
		}

		private void GComponentDeactivatedHandler(GComponent gComponent)
		{
			// The returned location and result are not used; an untracked component is ignored.
			Point removedFromLocation = new Point(0);
			RemoveToolStrip(gComponent as IToolStripProvider, ref removedFromLocation);
		}

		private void AutoScaleToolStripButton_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already flipped Checked, so the field follows the button and the
			// event carries the new state.
			m_AutoScaleMode = m_AutoScaleToolStripButton.Checked;
			raise_AutoScaleModeChanged(AutoScaleMode);
		}

		private void AutoScaleGlobalToolStripButton_Click(object sender, EventArgs e)
		{
			// The button event is raised first; then the zoom is reset to 100 percent and
			// ZoomFactorChanged is raised with 100, because the ZoomValue setter itself raises
			// nothing.
			raise_AutoScaleGlobalButtonClicked();

			ZoomValue = 100.0f;
			raise_ZoomFactorChanged(ZoomValue);
		}

		private void AutoScaleIndividualToolStripButton_Click(object sender, EventArgs e)
		{
			raise_AutoScaleIndividualButtonClicked();

			ZoomValue = 100.0f;
			raise_ZoomFactorChanged(ZoomValue);
		}

		private void AutoScaleOffsetOnlyToolStripButton_Click(object sender, EventArgs e)
		{
			raise_AutoScaleOffsetOnlyButtonClicked(); // ZoomValue should not be reset by this as this is AutoScale keeping Zoom
		}

		/// <summary>
		/// Values under 1 are set back to 1 with focus returned to the control, and no event is
		/// raised for the rejected value. Values above ChannelsToDisplayMaxValue are dropped
		/// silently, leaving m_ChannelsToDisplay unchanged; since that maximum starts at 0, every
		/// change is dropped until ChannelsToDisplayMaxValue is assigned.
		/// </summary>
		private void ChannelsToDisplayToolStripNumericUpDown_ValueChange(object sender, EventArgs e)
		{
			int minNbrOfChannels = 1;

			decimal value = m_ChannelsToDisplayToolStripNumericUpDown.Value;

			int channelValue = decimal.ToInt32(value);
			if (channelValue < minNbrOfChannels)
			{
				decimal newValue = new decimal(minNbrOfChannels);
				m_ChannelsToDisplayToolStripNumericUpDown.Value = newValue;

				m_ChannelsToDisplayToolStripNumericUpDown.Focus();

				return;
			}

			if (channelValue > ChannelsToDisplayMaxValue)
			{
				// shouldn't happen. but if it does, no event should be raised
				return;
			}

			m_ChannelsToDisplay = channelValue;
			raise_ChannelsToDisplayChanged(channelValue);
		}

		/// <summary>
		/// Blocks any printable key that is not a digit, while control keys such as Backspace still
		/// pass. Pasted text is not filtered here, so JumpToButton_Click still parses and
		/// range-checks it.
		/// </summary>
		private void HoursTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Fields are checked seconds first, then minutes, then hours; the first failure shows its
		/// message, focuses that box and stops. An empty box fails to parse.
		/// </summary>
		private void JumpToButton_Click(object sender, System.EventArgs e)
		{
			int seconds;
			if (!int.TryParse(m_SecondsTextBox.Text, out seconds))
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidSeconds"));
				m_SecondsTextBox.Focus();
				return;
			}
			if ((seconds < 0) || (seconds >= 60))
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidSeconds"));
				m_SecondsTextBox.Focus();
				return;
			}

			int minutes;
			if (!int.TryParse(m_MinutesTextBox.Text, out minutes))
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidMinutes"));
				m_MinutesTextBox.Focus();
				return;
			}
			if ((minutes < 0) || (minutes >= 60))
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidMinutes"));
				m_MinutesTextBox.Focus();
				return;
			}

			int hours;
			if (!int.TryParse(m_HoursTextBox.Text, out hours))
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidHours"));
				m_HoursTextBox.Focus();
				return;
			}
			if (hours < 0)
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidHours"));
				m_HoursTextBox.Focus();
				return;
			}


			// Example: 0001:02:03 gives 1*3600 + 2*60 + 3 = 3723 s. Four-digit hours stay at most
			// 9999, so the int sum stays under 36,000,000; it is widened to long when multiplied
			// by TicksPerSecond.
			TimeSpan totalTimeSpan = new TimeSpan((hours * 3600 + minutes * 60 + seconds) * TimeSpan.TicksPerSecond);

			raise_UserSetNewPosition(totalTimeSpan);
		}

		/// <summary>
		/// Same digit-only filter as the hours box.
		/// </summary>
		private void MinutesTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void OpenToolStripButton_Click(object sender, EventArgs e)
		{
			raise_OpenButtonClicked();
		}

		private void SaveToolStripButton_Click(object sender, System.EventArgs e)
		{
			raise_SaveButtonClicked();
		}

		private void PrintToolStripButton_Click(object sender, System.EventArgs e)
		{
			raise_PrintButtonClicked();
		}

		private void PlayToolStripButton_Click(object sender, System.EventArgs e)
		{
			raise_PlayButtonClicked();
		}

		private void PauseToolStripButton_Click(object sender, System.EventArgs e)
		{
			raise_PauseButtonClicked();
		}

		private void RecordToolStripButton_Click(object sender, System.EventArgs e)
		{
			raise_RecordButtonClicked();
		}

		/// <summary>
		/// Same digit-only filter as the hours box.
		/// </summary>
		private void SecondsTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Toggles the flag, swaps the pencil image to match, then raises the event with the new
		/// value; AdaptShowDigitalSignals also calls this directly to force markers on.
		/// </summary>
		private void ShowDigitalInOutButton_Click(object sender, EventArgs e)
		{
			ShowDigitalInOut = !ShowDigitalInOut;

			string bitmapId;
			if (ShowDigitalInOut)
			{
				bitmapId = "PencilEnabled32bit.bmp";
			}
			else
			{
				bitmapId = "PencilDisabled32bit.bmp";
			}
			m_ShowDigitalInOutButton.Image = (Image)this.m_BitmapResourceController.GetObject(bitmapId);

			raise_ShowDigitalInOutButtonClicked(ShowDigitalInOut);
		}

		private void StopRecordToolStripButton_Click(object sender, System.EventArgs e)
		{
			raise_StopButtonClicked();
		}

		private void VideoToolStripComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			var comboBox = sender as ToolStripComboBox;
			string newMode = comboBox.SelectedItem as string;
			// Maps by item text: anything other than "Record" or "Display" is treated as Off.
			if (newMode.Equals("Record"))
				m_VideoMode = VideoModes.Record;
			else if (newMode.Equals("Display"))
				m_VideoMode = VideoModes.Display;
			else
				m_VideoMode = VideoModes.Off;

			raise_VideoModeChanged(m_VideoMode);
		}

		private void XAxisScalingToolStripNumericUpDown_ValueChange(object sender, EventArgs e)
		{
			// Order matters: non-positive values are refused, short windows are raised to one
			// second in the listed modes, listeners may then veto, and only an accepted value
			// updates the fields and raises XAxisScalingChanged.
			int minimumXAxisScaling = 1;
			float seconds = decimal.ToSingle(m_XAxisScalingNumericUpDown.Value);

			if (seconds <= 0.0f)
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("XAxisScalingOutOfRange"));

				m_XAxisScalingNumericUpDown.Focus();
				return;
			}
			
			// These are the modes where a window under 1 s is refused. In PlayPausedEndOfSource,
			// PlayRunning and PlayPaused the value can go down to the control minimum of 0.1.
			bool userMode = (m_OperationMode == OperationModes.StreamRunning) || (m_OperationMode == OperationModes.RecordPaused) || (m_OperationMode == OperationModes.RecordRunning)
				|| (m_OperationMode == OperationModes.RecordStarting) || (m_OperationMode == OperationModes.NoDevice) || (m_OperationMode == OperationModes.Idle);

			// Unlike the check above, this one does not return: the value is forced to 1 and
			// processing continues, so XAxisScalingChanging is raised with 1. Example: 0.5 entered
			// while Idle becomes 1, while the same 0.5 in PlayPaused is passed on unchanged.
			if (userMode && seconds < minimumXAxisScaling)
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("XAxisScalingUserModeOutOfRange"));
				m_XAxisScalingNumericUpDown.Focus();
				decimal oldValue = minimumXAxisScaling;
				m_XAxisScalingNumericUpDown.Value = oldValue;
				seconds = minimumXAxisScaling;
			}
			
			// ask if it's ok to change the scaling now
			var myEvent = new System.ComponentModel.CancelEventArgs();
			raise_XAxisScalingChanging(seconds, myEvent);
			// On veto the control reverts to the last accepted m_XAxisScaling, and no field
			// changes.
			if (myEvent.Cancel)
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("XAxisScalingRejected"));
				m_XAxisScalingNumericUpDown.Focus();
				decimal oldValue = new decimal(m_XAxisScaling);
				m_XAxisScalingNumericUpDown.Value = oldValue;
				return;
			}

			// OnlineXAxisScaling follows only edits made in the listed modes; windows chosen in
			// playback modes change XAxisScaling alone.
			if (userMode)
			{
				OnlineXAxisScaling = seconds;
			}

			m_XAxisScaling = seconds;
			raise_XAxisScalingChanged(seconds);
		}

		/// <summary>
		/// Accepts 1..10000000 inclusive. Outside that range, or on text that does not parse, it
		/// shows an error and puts focus back in the box, leaving m_ZoomFactor unchanged. Accepted
		/// text is kept as typed, for example "150.5".
		/// </summary>
		private void ZoomToolStripTextBox_Leave(object sender, EventArgs e)
		{
			float percentage;
			if (!float.TryParse(m_ZoomToolStripTextBox.Text, out percentage))
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("InvalidZoomFactor"));
				m_ZoomToolStripTextBox.Focus();
				return;
			}
			else if ((percentage >= ZoomMinValue) && (percentage <= ZoomMaxValue))
			{
				m_ZoomFactor = percentage;
				raise_ZoomFactorChanged(percentage);
			}
			else
			{
				MessageBoxes.DisplayErrorMessageBox(m_MessageResourceController.GetStringResource("ZoomFactorOutOfRange"));

				m_ZoomToolStripTextBox.Focus();
				return;
			}
		}

		private void ZoomToolStripTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			const char returnKey = '\r';

			// Enter applies the zoom by calling the leave handler directly; focus stays in the
			// box.
			if (e.KeyChar == returnKey)
			{
				ZoomToolStripTextBox_Leave(sender, e);
			}
		}

		/// <summary>
		/// Zoom out halves and zoom in doubles the shown value; see DecrementZoomValue and
		/// IncrementZoomValue.
		/// </summary>
		private void ZoomOutToolStripButton_Click(object sender, EventArgs e)
		{
			DecrementZoomValue();
		}

		private void ZoomInToolStripButton_Click(object sender, EventArgs e)
		{
			IncrementZoomValue();
		}

		#endregion
	}
}
