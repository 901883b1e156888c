using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FendaRel
{
	public delegate void DrawValueColorPairDelegate(pair<float, uint> valueColorPair, int channelNumber);
	public delegate void GViewerPaneNewPositionDelegate(GViewerPane sourcePane, TimeSpan startTime, TimeSpan rulerTime);

	/// <summary>
	/// Pane on which a GFeature draws its output: a channel label on the left, the graph (a back
	/// buffer swept from left to right, one page of TimeOnScreen at a time) and, in replay, a
	/// scroll bar. Positions on the page are in drawing units; each output value moves the
	/// position by OutputDrawWidth, and CalculateXValue scales units to pixels. While recording the
	/// pane stores each output in its IO element; in replay it reads its pages back from there.
	/// </summary>
	public class GViewerPane : UserControl
	{
		private const string ValuesKey = "Values";
		private const string ColorsKey = "Colors";
		private const string NumberOfValuesKey = "NumberOfValues";

		protected GViewerPaneConfig m_GViewerPaneConfig;
		protected Graphics m_BackBuffer;
		protected float m_OldX;
		protected int[] m_OldY;
		protected bool m_StartDrawingFirstValue;
		protected float CurrentPosition;

		public event DrawValueColorPairDelegate OnDrawValue;
		public event DrawValueColorPairDelegate OnDrawOldValue;
		public event GViewerPaneNewPositionDelegate OnNewPosition;
		public event EventHandler PageFinished;
		public event EventHandler PreviousOutputLabelClicked;

		private Bitmap m_BackBitmap;
		private GViewerPaneLabel m_Label;
		private GViewerPaneScrollBar m_ScrollBar;
		private LinkLabel m_PreviousOutputLink;
		private VerticalGrid m_Grid;
		private Dictionary<int, Pen> m_Pens = new Dictionary<int, Pen>();
		// values of the current page, one list entry per output value
		private List<List<pair<float, uint>>> m_PageValues = new List<List<pair<float, uint>>>();
		private TimeSpan m_PageStartTime;
		private IOElementCLI m_IOElement;
		private IoGComponent m_IoGComponent;
		private long m_StoredValues;
		private bool m_EnablePreviousOutputLink;

		public GViewerPane(GFeature feature)
		{
			m_GViewerPaneConfig = new GViewerPaneConfig();
			m_OldY = new int[0];
			m_Grid = new VerticalGrid();
			m_Grid.GridPen = new Pen(Color.LightGray);
			DoubleBuffered = true;
			BackColor = Color.White;

			m_Label = new GViewerPaneLabel();
			m_Label.Dock = DockStyle.Left;
			m_Label.Width = 50;
			m_ScrollBar = new GViewerPaneScrollBar();
			m_ScrollBar.Dock = DockStyle.Bottom;
			m_ScrollBar.Visible = false;
			m_ScrollBar.Scroll += ScrollBarScroll;
			m_PreviousOutputLink = new LinkLabel();
			m_PreviousOutputLink.Text = "previous output";
			m_PreviousOutputLink.AutoSize = true;
			m_PreviousOutputLink.Visible = false;
			m_PreviousOutputLink.LinkClicked += (sender, e) => { if (PreviousOutputLabelClicked != null) PreviousOutputLabelClicked(this, e); };
			Controls.Add(m_PreviousOutputLink);
			Controls.Add(m_ScrollBar);
			Controls.Add(m_Label);

			Resize += GViewerPane_Resize;
			Paint += GViewerPanePaint;
		}

		#region Properties

		/// <summary>
		/// X of the graph inside the pane (the width of the channel label).
		/// </summary>
		public int XOffset { get { return m_Label.Width; } }

		public virtual OperationModes OperationMode { get; set; }

		/// <summary>
		/// True shows times as time of day from StartTimeUTC, false as time since the start.
		/// </summary>
		public bool TimeScaleAbsolute { get; set; }
		public DateTime StartTimeUTC { get; set; }

		/// <summary>
		/// Shows the link to the output of the previous page.
		/// </summary>
		public bool EnablePreviousOutputLink
		{
			get { return m_EnablePreviousOutputLink; }
			set { m_EnablePreviousOutputLink = value; m_PreviousOutputLink.Visible = value; }
		}

		#endregion

		#region Configuration

		public virtual GViewerPaneConfig GetConfiguration()
		{
			return m_GViewerPaneConfig;
		}

		public virtual void Config(GViewerPaneConfig config)
		{
			m_GViewerPaneConfig = config;
			foreach (Pen pen in m_Pens.Values)
				pen.Dispose();
			m_Pens.Clear();
			m_Label.Description = config.ChannelName;
			m_Label.ChannelNumber = config.ChannelNumber;
			m_Label.YScalingValues = config.LabelYValues;
			GViewerPane_Resize(this, EventArgs.Empty);
		}

		/// <summary>
		/// While recording, the element the pane stores its outputs in; null ends the recording,
		/// writes the number of outputs and closes the element. In replay, the element the pane's
		/// pages are read from.
		/// </summary>
		public void SetIOElement(IOElementCLI ioElement)
		{
			if (m_IOElement != null && ioElement == null && m_IoGComponent == null)
			{
				m_IOElement.write(NumberOfValuesKey, m_StoredValues);
				m_IOElement.close();
			}
			m_IOElement = ioElement;
			m_StoredValues = 0;
		}

		/// <summary>
		/// Replay: the pane shows the pages stored in its IO element.
		/// </summary>
		public void SetIOGComponent(IoGComponent ioGComponent)
		{
			m_IoGComponent = ioGComponent;
			m_ScrollBar.Visible = ioGComponent != null;
		}

		#endregion

		#region Display

		public virtual void DisplayStarting()
		{
			Reset();
		}

		public virtual void DisplayStopped()
		{
		}

		/// <summary>
		/// Draws the feature's next output, a value and colour map entry per channel. When the page
		/// is full, PageFinished tells its times and the output starts the next page. While
		/// recording, the output is also stored. In replay the pane shows the stored outputs
		/// instead.
		/// </summary>
		public void AddValues(List<pair<float, uint>> valueColorPairs)
		{
			if (m_IoGComponent != null)
				return;
			if (m_PageValues.Count >= OutputsPerPage())
			{
				TimeSpan pageStart = m_PageStartTime;
				m_PageStartTime += PageLength();
				m_PageValues.Clear();
				m_Grid.Reset();
				DrawOldValues();
				if (PageFinished != null)
					PageFinished(this, new PageEventArgs(pageStart, m_PageStartTime));
			}
			m_PageValues.Add(valueColorPairs);
			if (m_BackBuffer != null)
			{
				DrawValuesAtCurrentPosition(valueColorPairs, OnDrawValue);
				Invalidate();
			}
			if (m_IOElement != null)
			{
				float[,] values = new float[valueColorPairs.Count, 1];
				int[,] colors = new int[valueColorPairs.Count, 1];
				for (int channel = 0; channel < valueColorPairs.Count; channel++)
				{
					values[channel, 0] = valueColorPairs[channel].first;
					colors[channel, 0] = (int)valueColorPairs[channel].second;
				}
				m_IOElement.write(ValuesKey, values, (ulong)m_StoredValues, 1);
				m_IOElement.write(ColorsKey, colors, (ulong)m_StoredValues, 1);
				m_StoredValues++;
			}
		}

		public void NewAsynchronSignal(object source, AsynchronSignal signal)
		{
			AsynchronSignalDescription description = AsynchronSignalController.GetInstance().GetAsynchronSignalDescription(signal.DescriptionID);
			if (m_BackBuffer == null || description == null)
				return;
			using (Pen pen = new Pen(Color.FromArgb(description.Color)))
			{
				int x = CalculateXValue(CurrentPosition);
				m_BackBuffer.DrawLine(pen, x, 0, x, GetGraphPanelSize().Height);
			}
			Invalidate();
		}

		/// <summary>
		/// Replay: shows the page that holds the given time.
		/// </summary>
		public void SetPosition(TimeSpan time)
		{
			TimeSpan pageLength = PageLength();
			long page = pageLength.Ticks > 0 ? time.Ticks / pageLength.Ticks : 0;
			ShowPage(new TimeSpan(page * pageLength.Ticks));
		}

		/// <summary>
		/// Replay: shows the page that starts at the given time.
		/// </summary>
		public void SetStartPosition(TimeSpan startTime)
		{
			ShowPage(startTime);
		}

		/// <summary>
		/// The y coordinates of the given values on the graph.
		/// </summary>
		public List<float> TranslateToGraphicsCoordinates(List<float> values)
		{
			List<float> coordinates = new List<float>();
			foreach (float value in values)
				coordinates.Add(CalculateYValue(value));
			return coordinates;
		}

		#endregion

		#region Drawing, for the derived panes

		protected int CalculateXValue(float position)
		{
			return (int)(position * m_GViewerPaneConfig.getCurrentScaleX());
		}

		protected int CalculateYValue(float value)
		{
			float min = m_GViewerPaneConfig.MinValue;
			float max = m_GViewerPaneConfig.MaxValue;
			if (m_GViewerPaneConfig.LogarithmicDisplay)
			{
				value = (float)Math.Log10(Math.Max(value, 1e-6f));
				min = (float)Math.Log10(Math.Max(min, 1e-6f));
				max = (float)Math.Log10(Math.Max(max, 1e-6f));
			}
			int height = GetGraphPanelSize().Height;
			float relative = max > min ? (value - min) / (max - min) : 0;
			return (int)(height - relative * height * m_GViewerPaneConfig.ScaleY);
		}

		/// <summary>
		/// Pen of a colour map entry; entries not in the map use PenColorValue.
		/// </summary>
		protected Pen GetPen(int colorMapEntry)
		{
			Pen pen;
			if (!m_Pens.TryGetValue(colorMapEntry, out pen))
			{
				Color color = Color.FromArgb(m_GViewerPaneConfig.PenColorValue | unchecked((int)0xFF000000));
				if (m_GViewerPaneConfig.Colors != null)
					foreach (pair<int, GColor> entry in m_GViewerPaneConfig.Colors)
						if (entry.first == colorMapEntry)
							color = entry.second.toSystemColor();
				pen = new Pen(color);
				m_Pens.Add(colorMapEntry, pen);
			}
			return pen;
		}

		protected Size GetGraphPanelSize()
		{
			int height = Height - (m_ScrollBar.Visible ? m_ScrollBar.Height : 0);
			return new Size(Math.Max(1, Width - XOffset), Math.Max(1, height));
		}

		protected virtual void DrawValueColorPair(pair<float, uint> valueColorPair, int channelNumber)
		{
		}

		/// <summary>
		/// Redraws the values of the current page, e.g. after a resize: OnDrawOldValue gets them
		/// channel by channel, each channel from the page start, and DrawValueColorPair output by
		/// output.
		/// </summary>
		protected virtual void DrawOldValues()
		{
			CurrentPosition = 0;
			m_OldX = 0;
			if (m_BackBuffer == null)
				return;
			ClearBackBuffer();
			if (OnDrawOldValue != null && m_PageValues.Count > 0)
				for (int channel = 0; channel < m_PageValues[0].Count; channel++)
				{
					CurrentPosition = 0;
					foreach (List<pair<float, uint>> values in m_PageValues)
					{
						OnDrawOldValue(values[channel], channel);
						CurrentPosition += m_GViewerPaneConfig.OutputDrawWidth;
					}
				}
			CurrentPosition = 0;
			m_OldX = 0;
			foreach (List<pair<float, uint>> values in m_PageValues)
				DrawValuesAtCurrentPosition(values, null);
			Invalidate();
		}

		/// <summary>
		/// Fits one page (TimeOnScreen * 60 * SamplesPerSecond output values) into the graph width;
		/// a draw width below 1 counts as 1, as the bar pane draws it.
		/// </summary>
		protected virtual void GViewerPane_Resize(object sender, EventArgs e)
		{
			Size size = GetGraphPanelSize();
			m_GViewerPaneConfig.setCurrentScaleX(size.Width / (float)Math.Max(1, OutputsPerPage() * Math.Max(1u, m_GViewerPaneConfig.OutputDrawWidth)));
			if (m_BackBuffer != null)
				m_BackBuffer.Dispose();
			if (m_BackBitmap != null)
				m_BackBitmap.Dispose();
			m_BackBitmap = new Bitmap(size.Width, size.Height);
			m_BackBuffer = Graphics.FromImage(m_BackBitmap);
			m_Grid.VerticalGridPositions = GridPositions();
			m_Grid.Reset();
			List<int> labelPositions = new List<int>();
			foreach (float y in TranslateToGraphicsCoordinates(m_GViewerPaneConfig.LabelYValues))
				labelPositions.Add((int)y);
			m_Label.YScalingPositions = labelPositions;
			m_PreviousOutputLink.Location = new Point(Math.Max(XOffset, Width - m_PreviousOutputLink.Width), 0);
			DrawOldValues();
		}

		/// <summary>
		/// Draws the vertical grid line the sweep has just passed.
		/// </summary>
		protected virtual void UpdateGrid(int xPosition, ulong sampleNumber)
		{
			if (m_Grid.VerticalGridPositions.Count > 1 && m_Grid.NewPoint(xPosition))
			{
				int x = m_Grid.VerticalGridPositions[m_Grid.PassedGridPositionIndex];
				m_BackBuffer.DrawLine(m_Grid.GridPen, x, 0, x, m_BackBitmap.Height);
			}
		}

		protected virtual void Reset()
		{
			m_PageValues.Clear();
			m_PageStartTime = TimeSpan.Zero;
			m_Grid.Reset();
			DrawOldValues();
		}

		#endregion

		#region Private

		private double OutputsPerPage()
		{
			return m_GViewerPaneConfig.TimeOnScreen * 60 * m_GViewerPaneConfig.SamplesPerSecond;
		}

		private TimeSpan PageLength()
		{
			return TimeSpan.FromMinutes(m_GViewerPaneConfig.TimeOnScreen);
		}

		private List<int> GridPositions()
		{
			List<int> positions = new List<int>();
			double seconds = m_GViewerPaneConfig.GridXSeconds;
			if (seconds > 0)
				for (double s = 0; s <= PageLength().TotalSeconds; s += seconds)
					positions.Add(CalculateXValue((float)(s * m_GViewerPaneConfig.SamplesPerSecond * m_GViewerPaneConfig.OutputDrawWidth)));
			return positions;
		}

		private void DrawValuesAtCurrentPosition(List<pair<float, uint>> valueColorPairs, DrawValueColorPairDelegate drawValue)
		{
			if (m_OldY.Length < valueColorPairs.Count)
				Array.Resize(ref m_OldY, valueColorPairs.Count);
			for (int channel = 0; channel < valueColorPairs.Count; channel++)
			{
				// the first value of a page has no predecessor to join
				if (CurrentPosition == 0 && !m_StartDrawingFirstValue)
					m_OldY[channel] = CalculateYValue(valueColorPairs[channel].first);
				if (drawValue != null)
					drawValue(valueColorPairs[channel], channel);
				DrawValueColorPair(valueColorPairs[channel], channel);
				m_OldY[channel] = CalculateYValue(valueColorPairs[channel].first);
			}
			CurrentPosition += m_GViewerPaneConfig.OutputDrawWidth;
			m_OldX = CurrentPosition;
			UpdateGrid(CalculateXValue(CurrentPosition), 0);
		}

		private void ShowPage(TimeSpan pageStart)
		{
			if (m_IOElement == null)
				return;
			long stored;
			m_IOElement.read(NumberOfValuesKey, out stored);
			int channels = m_OldY.Length > 0 ? m_OldY.Length : 1;
			long first = (long)(pageStart.TotalSeconds * m_GViewerPaneConfig.SamplesPerSecond);
			long count = Math.Min((long)OutputsPerPage(), stored - first);
			m_PageValues.Clear();
			if (first >= 0 && count > 0)
			{
				float[,] values = new float[channels, count];
				int[,] colors = new int[channels, count];
				m_IOElement.readByRef(ValuesKey, ref values, (ulong)first, (ulong)count);
				m_IOElement.readByRef(ColorsKey, ref colors, (ulong)first, (ulong)count);
				for (int i = 0; i < count; i++)
				{
					List<pair<float, uint>> output = new List<pair<float, uint>>();
					for (int channel = 0; channel < values.GetLength(0); channel++)
						output.Add(new pair<float, uint>(values[channel, i], (uint)colors[channel, i]));
					m_PageValues.Add(output);
				}
			}
			m_PageStartTime = pageStart;
			m_ScrollBar.SamplingFrequency = (float)m_GViewerPaneConfig.SamplesPerSecond;
			m_ScrollBar.SetScrollBarParameters((float)Math.Ceiling(stored / Math.Max(1, OutputsPerPage())), (float)PageLength().TotalSeconds, 0);
			m_ScrollBar.TimePosition = (float)pageStart.TotalSeconds;
			DrawOldValues();
		}

		private void ScrollBarScroll(object sender, ScrollEventArgs e)
		{
			if (e.Type != ScrollEventType.EndScroll)
				return;
			TimeSpan time = TimeSpan.FromSeconds(m_ScrollBar.TimePosition);
			SetPosition(time);
			if (OnNewPosition != null)
				OnNewPosition(this, m_PageStartTime, time);
		}

		private void ClearBackBuffer()
		{
			if (m_BackBuffer == null)
				return;
			m_BackBuffer.Clear(BackColor);
			foreach (int x in m_Grid.VerticalGridPositions)
				m_BackBuffer.DrawLine(m_Grid.GridPen, x, 0, x, m_BackBitmap.Height);
			foreach (float y in TranslateToGraphicsCoordinates(m_GViewerPaneConfig.GridYValues))
				m_BackBuffer.DrawLine(m_Grid.GridPen, 0, y, m_BackBitmap.Width, y);
		}

		private void GViewerPanePaint(object sender, PaintEventArgs e)
		{
			if (m_BackBitmap != null)
				e.Graphics.DrawImageUnscaled(m_BackBitmap, XOffset, 0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_BackBuffer != null)
					m_BackBuffer.Dispose();
				if (m_BackBitmap != null)
					m_BackBitmap.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
