/*
 * A WinForms control that plots asynchronous signals along a time axis, drawing into an off-screen
 * bitmap and copying regions of it to the screen. Live signals reach NewAsynchronSignal, which may
 * be called from any thread; there they are queued under a lock and drawn at once. Update later
 * drains the queues into the back buffer, keeps toggle signals in a history and copies the updated
 * strip to the screen. Toggle signals tint the background with the colour of the most recently
 * activated toggle until a zero-valued signal removes it. ShowValuesFromFile and RedrawValues
 * repaint a time window from a file component or from that history, and Paint restores exposed
 * areas from the bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;



namespace FendaRel
{
	public class AsynchronSignalControl : UserControl
	{
		private delegate void NewAsynchronSignalDelegate(object source, AsynchronSignal signal);
		private delegate void DrawBackBufferDelegate(Rectangle drawingRectangle);

		private TimeSpan m_TimeResolution;
		public TimeSpan TimeResolution
		{
			set
			{
				m_TimeResolution = value;
			}
			get
			{
				return m_TimeResolution;
			}
		}

		private TimeSpan m_StartTime;
		public TimeSpan StartTime
		{
			set
			{
				m_StartTime = value;
			}
			get
			{
				return m_StartTime;
			}
		}

		private System.ComponentModel.Container components;

		private AsynchronSignalPainter m_AsynchronSignalPainter;
		private AsynchronSignalReader m_AsynchronSignalReader;

		private List<AsynchronSignal> m_ToggleSignalBuffer;
		private List<AsynchronSignal> m_NewSignals;
		private List<AsynchronSignal> m_NewToggleSignals;

		private int m_ToggleRectangleYOffset;
		private int m_ToggleRectangleHeight;
		private Graphics m_BackBuffer;
		private Bitmap m_BackBitMap;
		private object m_SignalMonitor;

		/// <summary>
		/// If any step throws, the finally block disposes the base control before the exception
		/// leaves the constructor.
		/// </summary>
		public AsynchronSignalControl()
		{
            bool noException = false;
            try
            {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_AsynchronSignalPainter = new AsynchronSignalPainter();

			Rectangle availableRectangle = new Rectangle(0, 0, Width, Height);
			Color backGroundColor = BackColor;
			m_AsynchronSignalPainter.Init(availableRectangle, backGroundColor);
			m_AsynchronSignalPainter.DrawLabels = false;
			m_AsynchronSignalReader = new AsynchronSignalReader();

			m_ToggleSignalBuffer = new List<AsynchronSignal>();
			m_NewSignals = new List<AsynchronSignal>();
			m_NewToggleSignals = new List<AsynchronSignal>();

			// default positions for toggle rectangles are the controls extremes
			m_ToggleRectangleHeight = Height;
			m_ToggleRectangleYOffset = 0;
			m_StartTime = new TimeSpan(0);
			m_SignalMonitor = new object();

			// The back buffer starts at the control's construction size; the Resize handler
			// replaces it whenever the size changes.
			Bitmap bitMap = new Bitmap(Width, Height);
			m_BackBitMap = bitMap;
			m_BackBuffer = Graphics.FromImage(bitMap);

			InitializeEvents();
                noException = true;
            }
            finally
            {
                if (!noException)
                    base.Dispose(true);
            }
		}

		public void ClearPanel()
		{
			Rectangle cleaningRectangle = new Rectangle(0, 0, Width, Height);
			ClearRegion(cleaningRectangle);
			Rectangle drawingRectangle = new Rectangle(0, 0, Width, Height);
			DrawBackBuffer(drawingRectangle);
		}

		/// <summary>
		/// Off the UI thread the method re-posts itself with BeginInvoke and returns at once. On
		/// the UI thread it files the signal into the toggle or plain queue, then draws it straight
		/// onto the screen surface rather than the back buffer, so it is visible before the next
		/// Update.
		/// </summary>
		public void NewAsynchronSignal(object source, AsynchronSignal signal)
		{
			if (InvokeRequired)
			{
				// invoke as often as needed
				NewAsynchronSignalDelegate newSignalDelegate = new NewAsynchronSignalDelegate(NewAsynchronSignal);
				this.BeginInvoke(newSignalDelegate, new Object[] {source, signal});
			}
			else
			{
				AsynchronSignalDescription signalDescription
					= AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(signal.DescriptionID);

				// This lock is shared with Update, which copies and clears the queues while this
				// method may be appending.
				Monitor.Enter(m_SignalMonitor);
				if (signalDescription.IsToggleSignal)
				{
					m_NewToggleSignals.Add(signal);
				}
				else
				{
					m_NewSignals.Add(signal);
				}
				Monitor.Exit(m_SignalMonitor);
				// get graphical object to draw
				Graphics graphics = CreateGraphics();
				DrawSignal(graphics, signal);
				if (graphics != null)
				{
					graphics.Dispose();
				}
			}
		}

		/// <summary>
		/// Repaints only toggle backgrounds for the window, using m_ToggleSignalBuffer. Stored
		/// signals whose occurrence lies between startTime and endTime inclusive are replayed over
		/// the toggles already active at startTime, from x 0 across drawingWidth, and the result is
		/// copied to the screen. Plain signals are not kept in that history, so they are not
		/// redrawn here.
		/// </summary>
		public void RedrawValues(
			TimeSpan startTime, 
			TimeSpan endTime, 
			int drawingWidth)
		{
			List<AsynchronSignal> signalsInRange = new List<AsynchronSignal>();
			int bufferSize = m_ToggleSignalBuffer.Count;

			for (int i = 0; i < bufferSize; ++i)
			{
				AsynchronSignal bufferedSignal = m_ToggleSignalBuffer[i];
				TimeSpan occurenceTime = bufferedSignal.TimeOfOccurence;

				if (occurenceTime.Ticks >= startTime.Ticks &&
					occurenceTime.Ticks <= endTime.Ticks)
				{
					signalsInRange.Add(m_ToggleSignalBuffer[i]);
				}
			}

			LinkedList<AsynchronSignalDescription> activeToggleSignals = AsynchronSignalQuery.GetActiveToggleSignalDescriptions(m_ToggleSignalBuffer, startTime);
			DrawToggleSignals(m_BackBuffer, activeToggleSignals, signalsInRange, 0, drawingWidth);

			Rectangle drawingRectangle = new Rectangle(0,0, drawingWidth, Height);
			DrawBackBuffer(drawingRectangle);
		}

		public void Reset()
		{
			ClearPanel();
			m_NewSignals.Clear();
			m_NewToggleSignals.Clear();
			m_ToggleSignalBuffer.Clear();
			TimeSpan startTime = new TimeSpan(0);
			StartTime = startTime;
		}

		/// <summary>
		/// Reads the window from startTime to startTime plus TimeResolution from the component, and
		/// takes the toggle state before the window from the reader. Toggle backgrounds are drawn
		/// first and all signals after them, so markers sit on top. With useBackBuffer the result
		/// goes into the bitmap and is then copied to graphics; otherwise it is drawn directly. Any
		/// exception is logged and not rethrown.
		/// </summary>
		public void ShowValuesFromFile(
			IoGComponent ioGComponent, 
			TimeSpan startTime,
			int drawingWidth,
			Graphics graphics,
			[MarshalAs(UnmanagedType.U1)] bool useBackBuffer)
		{
			try
			{
				LinkedList<AsynchronSignalDescription> activeToggleSignals 
					= m_AsynchronSignalReader.GetActivatedToggleSignalDescriptions(ioGComponent, startTime);

				TimeSpan timeResolution = TimeResolution;
				TimeSpan toTime = startTime + timeResolution;
				m_AsynchronSignalReader.ReadAsynchronSignals(ioGComponent, startTime, toTime);

				List<AsynchronSignal> signalsToRedraw = m_AsynchronSignalReader.ReadSignals;
				List<AsynchronSignal> toggleSignals = new List<AsynchronSignal>();
				foreach (AsynchronSignal signal in signalsToRedraw)
				{
					AsynchronSignal currentSignal = signal;
					AsynchronSignalController asynchronSignalController = AsynchronSignalController.GetInstance();
					AsynchronSignalDescription description 
						= asynchronSignalController.GetAsynchronSignalDescription(currentSignal.DescriptionID);

					if (description.IsToggleSignal)
					{
						toggleSignals.Add(signal);
					}
				}

				if (useBackBuffer)
				{
					DrawToggleSignals(m_BackBuffer, activeToggleSignals, toggleSignals, 0, drawingWidth);

					foreach (AsynchronSignal signal in signalsToRedraw)
					{
						DrawSignal(m_BackBuffer, signal);
					}

					Rectangle drawingRectangle = new Rectangle(0,0, drawingWidth, Height);
					DrawBackBuffer(drawingRectangle, graphics);
				}
				else // use no back buffer
				{
					DrawToggleSignals(graphics, activeToggleSignals, toggleSignals, 0, drawingWidth);

					foreach (AsynchronSignal signal in signalsToRedraw)
					{
						DrawSignal(graphics, signal);
					}
				}
			}
			catch (System.Exception exp)
			{
				Logger.GetInstance().LogMessage("Asynchron Signal Control: " + exp.Message);
			}
		}

		/// <summary>
		/// Draws through the back buffer onto the control's own surface and disposes that surface
		/// afterwards.
		/// </summary>
		public void ShowValuesFromFile(
			IoGComponent ioGComponent, 
			TimeSpan startTime, 
			int drawingWidth)
		{
			Graphics graphics = CreateGraphics();
			ShowValuesFromFile(ioGComponent, startTime, drawingWidth, graphics, true);
			if (graphics != null)
			{
				graphics.Dispose();
			}
		}

		/// <summary>
		/// Renders the strip starting at startXPosition with the given width for the signals
		/// received since the previous call, then copies the refreshed part of the bitmap to the
		/// screen.
		/// </summary>
		public void Update(
			int startXPosition,
			int width,
			TimeSpan toTime)
		{
			// Worked example: with Width 400, startXPosition 300 and width 60, 420 exceeds 400, so
			// everything from x 301 to the right edge is cleared. Otherwise a strip of width plus
			// 10 pixels is cleared from startXPosition.
			if ((width * 2 + startXPosition) > Width)
			{
				Rectangle clearRectangle = new Rectangle(startXPosition + 1, 0, Width - startXPosition, Height);
				ClearRegion(clearRectangle);
			}
			else
			{
				Rectangle clearRectangle = new Rectangle(startXPosition, 0, width + 10, Height);
				ClearRegion(clearRectangle);
			}

			LinkedList<AsynchronSignalDescription> activeToggleSignals 
				= AsynchronSignalQuery.GetActiveToggleSignalDescriptions(m_ToggleSignalBuffer, toTime);


			Monitor.Enter(m_SignalMonitor);
			// The queues are copied under the lock so that NewAsynchronSignal can keep appending
			// while drawing proceeds.
			List<AsynchronSignal> newToggleSignals = new List<AsynchronSignal>(m_NewToggleSignals);
			List<AsynchronSignal> newSignals = new List<AsynchronSignal>(m_NewSignals);
			m_NewToggleSignals.Clear();
			Monitor.Exit(m_SignalMonitor);

			// draw recently received toggle signals
			DrawToggleSignals(m_BackBuffer, activeToggleSignals, newToggleSignals, startXPosition, width);

			// Appending to the history lets RedrawValues and later active-toggle queries replay
			// these toggles.
			foreach (AsynchronSignal signal in newToggleSignals)
			{
				DrawSignal(m_BackBuffer, signal);

				// push toggle signal
				m_ToggleSignalBuffer.Add(signal);
			}

			foreach (AsynchronSignal signal in newSignals)
			{
				DrawSignal(m_BackBuffer, signal);

				// leave m_ToggleSignalBuffer unchanged
			}

			// A zero width still copies at least one column.
			int drawingWidth = width == 0 ? 1 : width;
			// The copy runs from x 0 to twice the width past the start, capped at the control
			// width.
			int showWidth = drawingWidth * 2 + startXPosition;

			if (showWidth > Width)
			{
				Rectangle rectangle = new Rectangle(0, 0, Width, Height);
				DrawBackBuffer(rectangle);
			}
			else
			{
				Rectangle rectangle = new Rectangle(0, 0, showWidth, Height);
				DrawBackBuffer(rectangle);
			}
		}

		/// <summary>
		/// Disposes the designer container before the base class; the base disposal sits in finally
		/// so it runs even if the container throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Container components = this.components;
					if (components != null)
					{
						components.Dispose();
					}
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
		/// Maps a time to an x pixel so that Width pixels span TimeResolution, counted from
		/// StartTime. Example: Width 500, TimeResolution 10 s, StartTime 0 and a signal at 2.5 s
		/// give 500 * 2.5 / 10 = 125. Times earlier than StartTime give negative x.
		/// </summary>
		private int CalculatePositionFromTime(TimeSpan timeSpan)
		{
			TimeSpan currentTimeResolution = TimeResolution;
			float timeResolutionInSeconds = (float)currentTimeResolution.TotalSeconds;
			TimeSpan startTime = StartTime;
			float currentResultionInSeconds = (float)(timeSpan - startTime).TotalSeconds;
			return (int)((double)Width * currentResultionInSeconds / timeResolutionInSeconds);
		}

		private void ClearRegion(Rectangle clearRectangle)
		{
			SolidBrush backGroundBrush = new SolidBrush(BackColor);
			m_BackBuffer.FillRectangle(backGroundBrush, clearRectangle);
			if (backGroundBrush != null)
			{
				backGroundBrush.Dispose();
			}
		}

		/// <summary>
		/// Empty rectangles draw nothing. The width is trimmed at the bitmap's right edge: for a
		/// 400-pixel bitmap, X 350 with width 100 becomes width 50. That region is cloned and drawn
		/// unscaled at the same position.
		/// </summary>
		private void DrawBackBuffer(Rectangle drawingRectangle, Graphics graphics)
		{
			if (drawingRectangle.Width > 0 && drawingRectangle.Height > 0)
			{
				if ((drawingRectangle.X + drawingRectangle.Width) > m_BackBitMap.Width)
				{
					drawingRectangle.Width = m_BackBitMap.Width - drawingRectangle.X;
				}

				// We get the image of the back buffer plus add the format
				using (Image BackBuffer = m_BackBitMap.Clone(drawingRectangle, m_BackBitMap.PixelFormat))
				{
					// draw the rectangular background
					graphics.DrawImageUnscaled(BackBuffer, drawingRectangle);
				}
			}
		}

		/// <summary>
		/// Does nothing while the control is hidden. From other threads it marshals with Invoke, so
		/// the caller waits until the copy has finished.
		/// </summary>
		private void DrawBackBuffer(Rectangle drawingRectangle)
		{
			if (Visible)
			{
				if (InvokeRequired)
				{
					// invoke as often as needed
					DrawBackBufferDelegate backBufferDelegate = new DrawBackBufferDelegate(DrawBackBuffer);
					this.Invoke(backBufferDelegate, new Object[] {drawingRectangle});
				}
				else
				{
					Graphics graphics = CreateGraphics();
					DrawBackBuffer(drawingRectangle, graphics);
					if (graphics != null)
					{
						graphics.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Only x depends on time; y is always 0 and the painter lays out the vertical extent.
		/// </summary>
		private void DrawSignal(Graphics graphics, AsynchronSignal signal)
		{
			Point drawingPosition;
			int positionX = CalculatePositionFromTime(signal.TimeOfOccurence);
			drawingPosition = new Point(positionX, 0);
			m_AsynchronSignalPainter.Draw(graphics, signal, drawingPosition);
		}

		private void DrawToggleRectangle(Graphics graphics, Rectangle rectangle, Color color)
		{
			SolidBrush backBrush = new SolidBrush(color);
			// Handle clipping
			Rectangle toggleRectangle = new Rectangle(rectangle.X - 1, rectangle.Y, rectangle.Width + 1, rectangle.Height);
			graphics.FillRectangle(backBrush, toggleRectangle);
			if (backBrush != null)
			{
				backBrush.Dispose();
			}
		}

		/// <summary>
		/// The head of activeToggleSignals is the toggle being shown, and the caller's list is
		/// modified. First the whole strip is painted in the head's colour, or as a single vertical
		/// line when width is 0. Then toggleSignals are walked in order: a zero value with an
		/// active toggle pops the head, and anything else pushes that signal's description. After
		/// each change the strip is repainted from just right of the signal to its end, in the new
		/// head's colour or in the back colour when the list is empty.
		/// </summary>
		private void DrawToggleSignals(
			Graphics graphics,
			LinkedList<AsynchronSignalDescription> activeToggleSignals, 
			List<AsynchronSignal> toggleSignals, 
			int startXPosition,
			int width)
		{
			AsynchronSignalDescription activeDescription = null;
			Color rectangleColor = this.BackColor;

			if (activeToggleSignals.Count > 0)
			{
				activeDescription = activeToggleSignals.First.Value;
				rectangleColor = Color.FromArgb(activeDescription.Color);
			}

			if (activeDescription != null)
			{
				if (width == 0)
				{
					Pen toggleLinePen = new Pen(rectangleColor);
					graphics.DrawLine(toggleLinePen, startXPosition, m_ToggleRectangleYOffset, startXPosition, m_ToggleRectangleHeight);
					if (toggleLinePen != null)
					{
						toggleLinePen.Dispose();
					}
				}
				else
				{
					Rectangle backGroundRectangle = new Rectangle(startXPosition, m_ToggleRectangleYOffset, width, m_ToggleRectangleHeight);
					DrawToggleRectangle(graphics, backGroundRectangle, rectangleColor);
				}
			}

			foreach (AsynchronSignal signal in toggleSignals)
			{
				int positionX = CalculatePositionFromTime(signal.TimeOfOccurence);
				if (signal.Value == 0 && activeToggleSignals.Count > 0)
				{
					// reset active toggle signal
					activeToggleSignals.RemoveFirst();
				}
				else
				{
					AsynchronSignalDescription description = AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(signal.DescriptionID);
					activeToggleSignals.AddFirst(description);
				}

				// set the rectangle colour again
				if (activeToggleSignals.Count > 0)
				{
					rectangleColor = Color.FromArgb(activeToggleSignals.First.Value.Color);
				}
				else
				{
					rectangleColor = this.BackColor;
				}
				// Example: startXPosition 100, width 50 and a signal at x 120 give X 121 and width
				// 100 - 120 + 50 = 30, ending at 151; DrawToggleRectangle then widens this to X
				// 120, width 31.
				Rectangle backGroundRectangle = new Rectangle(positionX + 1, m_ToggleRectangleYOffset, startXPosition - positionX + width, m_ToggleRectangleHeight);
				DrawToggleRectangle(graphics, backGroundRectangle, rectangleColor);
			}
		}

		private void InitializeComponent()
		{
			//
			// AsynchronSignalControl
			//
			this.SuspendLayout();
			SizeF sizef = new SizeF(6F, 13F);
			this.AutoScaleDimensions = sizef;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "AsynchronSignalControl";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The handlers are attached only after the painter and back buffer exist, because Resize
		/// uses both.
		/// </summary>
		private void InitializeEvents()
		{
			this.SuspendLayout();
			this.Resize += new EventHandler(this.AsynchronSignalControl_Resize);
			this.BackColorChanged += new EventHandler(this.AsynchronSignalControl_BackColorChanged);
			this.Paint += new PaintEventHandler(this.AsynchronSignalControl_Paint);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Zero sizes are skipped because a Bitmap cannot have zero dimensions. The new bitmap
		/// starts blank, so earlier drawing is lost until something repaints it, and the painter is
		/// re-initialised with the new area.
		/// </summary>
		private void AsynchronSignalControl_Resize(object sender, EventArgs e)
		{
			if (Width > 0 && Height > 0)
			{
				m_ToggleRectangleHeight = Height;
				m_ToggleRectangleYOffset = 0;

				if (m_BackBuffer != null)
				{
					m_BackBuffer.Dispose();
				}
				if (m_BackBitMap != null)
				{
					m_BackBitMap.Dispose();
				}
				Bitmap bitMap = new Bitmap(Width, Height);
				m_BackBitMap = bitMap;
				m_BackBuffer = Graphics.FromImage(bitMap);

				Rectangle availableRectangle = new Rectangle(0, 0, Width, Height);
				Color backGroundColor = BackColor;
				m_AsynchronSignalPainter.Init(availableRectangle, backGroundColor);
			}
		}

		private void AsynchronSignalControl_BackColorChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Paint only copies the exposed clip region from the bitmap; it does not redraw signals.
		/// </summary>
		private void AsynchronSignalControl_Paint(object sender, PaintEventArgs e)
		{
			Rectangle clippingRectangle = e.ClipRectangle;
			if (clippingRectangle.Width != 0 && clippingRectangle.Height != 0)
			{
				DrawBackBuffer(clippingRectangle, e.Graphics);
			}
		}
	}
}
