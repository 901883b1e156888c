/*
 * Draws asynchronous signal markers into a waveform area from bitmaps cached for each ID: a
 * one-pixel vertical line in the signal's color, vertical-text labels for the high and low states,
 * and a pen of the same color. The caches follow the controller's events. The constructor
 * subscribes to them, and Init sets the rectangle and builds entries for all currently registered
 * descriptions. Unregistered lists are only queued, and the queue is flushed at the start of the
 * next Registered event, before the new list is built. While the rectangle has zero width or
 * height, both events are ignored. Changing the rectangle or the back color redraws the bitmaps.
 */
using System.Collections.Generic;

namespace FendaRel
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

    public class AsynchronSignalPainter
    {
		#region private members
		/// <summary>
		/// Its height sizes every bitmap, and its X is the left edge used when placing labels.
		/// </summary>
		private Rectangle m_DrawingRectangle;
		private Color m_BackColor;

		/// <summary>
		/// Cached descriptions keyed by ID; the four dictionaries below share these keys.
		/// </summary>
		private Dictionary<int, AsynchronSignalDescription> m_AsynchronSignalDescriptions;
		/// <summary>
		/// Descriptions from Unregistered events, waiting to be removed at the next Registered
		/// event.
		/// </summary>
		private List<AsynchronSignalDescription> m_AsynchronSignalsDescriptionRemoveList;

		private Dictionary<int, Bitmap> m_LabelHighBitmaps;
		private Dictionary<int, Bitmap> m_LabelLowBitmaps;
		private Dictionary<int, Bitmap> m_LineBitmaps;

		private Dictionary<int, Pen> m_Pens;

		/// <summary>
		/// Pixel size of the label font; the default label bitmap is TextHeight + 2 pixels wide.
		/// </summary>
		private int TextHeight;
		
		#endregion

		#region public properties
		/// <summary>
		/// get/set for the current bounds of the drawing rectangle
		/// </summary>
		public Rectangle DrawingRectangle
		{
			get
			{
				return m_DrawingRectangle;
			}
			set
			{
				SetDrawingRectangle(value);
			}
		}

		/// <summary>
		/// get/set for the background color
		/// </summary>
		public Color BackColor
		{
			get
			{
				return m_BackColor;
			}
			set
			{
				SetBackColor(value);
			}
		}

        /// <summary>
        /// When false, Draw draws only the line.
        /// </summary>
        public bool DrawLabels
        {
            get;
            set;
        }

		#endregion

		#region constructors/destructors

		public AsynchronSignalPainter()
		{
            DrawLabels = true;

            TextHeight = 12;

			m_AsynchronSignalDescriptions = new Dictionary<int, AsynchronSignalDescription>();
			m_AsynchronSignalsDescriptionRemoveList = new List<AsynchronSignalDescription>();

			m_LabelHighBitmaps = new Dictionary<int, Bitmap>();
			m_LabelLowBitmaps = new Dictionary<int, Bitmap>();

			m_LineBitmaps = new Dictionary<int, Bitmap>();

			m_Pens = new Dictionary<int, Pen>();

			AsynchronSignalController controller = AsynchronSignalController.GetInstance();

			controller.SignalDescriptionsRegistered +=
				new AsynchronSignalDescriptionChangedDelegate(SignalDescriptionsRegisteredHandler);

			controller.SignalDescriptionsUnregistered +=
				new AsynchronSignalDescriptionChangedDelegate(SignalDescriptionsUnregisteredHandler);
		}
		#endregion

		#region public methods
		public virtual void Draw(Graphics graphics, AsynchronSignal signal, Point position)
		{
			// The ID must have been cached by a Registered event or by Init; an unknown ID makes
			// the dictionary throw KeyNotFoundException.
			AsynchronSignalDescription signalDescription = m_AsynchronSignalDescriptions[signal.DescriptionID];

			Bitmap labelBitmap;
			// Combined signals show their value in the label text, so their label is drawn anew on
			// each call and disposed at the end. Other signals use the cached high label for
			// values above zero and the low label otherwise.
			if (signalDescription.IsCombinedSignal)
			{
				labelBitmap = DrawLabelBitmapCombined(signalDescription, signal.Value);
			}
			else if (signal.Value > 0)
			{
				labelBitmap = m_LabelHighBitmaps[signal.DescriptionID];
			}
			else
			{
				labelBitmap = m_LabelLowBitmaps[signal.DescriptionID];
            }

			Bitmap lineBitmap = m_LineBitmaps[signal.DescriptionID];

			// sperren
			Monitor.Enter(this);

            // The line and the label are drawn from y 0, not from the rectangle's Y.
            Point lineTopLeft = new Point(position.X, 0);
            graphics.DrawImageUnscaled(lineBitmap, lineTopLeft);

            if ( DrawLabels )
            {
                // If a label placed left of the line would start past the rectangle's left edge,
                // it is placed right of the line instead. Example with 14-pixel labels and a
                // rectangle X of 0: at X 5, 5 − 14 = −9 is past the edge, so the label starts at
                // 6; at X 100 the offset is −15, so the label covers 85 to 98 and column 99 stays
                // free.
                if ((position.X - labelBitmap.Width) < m_DrawingRectangle.X)
                {
                    Point labelTopLeft = new Point(position.X + 1, 0);
                    graphics.DrawImageUnscaled(labelBitmap, labelTopLeft);
                }
                else
                {
                    int offset = -1 - labelBitmap.Width;
                    Point labelTopLeft = new Point(position.X + offset, 0);
                    graphics.DrawImageUnscaled(labelBitmap, labelTopLeft);
                }
            }

			// freigeben
			Monitor.Exit(this);

			// Only the per-call combined label is disposed; the cached bitmaps stay in use.
			if (signalDescription.IsCombinedSignal)
			{
				labelBitmap.Dispose();
			}
		}

		/// <summary>
		/// Must run with a non-empty rectangle before events can fill the caches, because the
		/// handlers ignore events while width or height is zero.
		/// </summary>
		public virtual void Init(Rectangle drawingRectangle, Color color)
		{
			AsynchronSignalController controller = AsynchronSignalController.GetInstance();

			m_DrawingRectangle = drawingRectangle;
			m_BackColor = color;

			// Reuses the Registered handler, with no sender, to build entries for every
			// description the controller already knows.
			SignalDescriptionsRegisteredHandler(null, controller.GetAllRegisteredSignalDescriptions());
		}

		public Pen GetSignalPen(int signalID)
		{
			// Throws KeyNotFoundException for an ID that is not cached.
			return m_Pens[signalID];
		}
		#endregion

		#region protected methods
        protected virtual Bitmap DrawLabelBitmap(string description, System.Drawing.Color color)
        {
            // The bitmap is as tall as the drawing rectangle and the text runs vertically from the
            // top; any text longer than that height is cut off at the bitmap's bounds.
            int bitmapWidth = TextHeight + 2;
			Bitmap bitmap = new Bitmap(bitmapWidth, m_DrawingRectangle.Height);
			StringFormat format = new StringFormat();
			format.FormatFlags = StringFormatFlags.DirectionVertical;
			format.Alignment = StringAlignment.Near;
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			SolidBrush brush = new SolidBrush(color);
			Font font = new Font(new FontFamily("Verdana"), TextHeight, FontStyle.Regular, GraphicsUnit.Pixel);
			graphics.DrawString(description, font, brush, new PointF(0, 0), format);
			// The caller owns the returned bitmap; the drawing objects are disposed here.
			if (graphics != null)
			{
				graphics.Dispose();
			}
			if (brush != null)
			{
				brush.Dispose();
			}
			if (font != null)
			{
				font.Dispose();
			}
			if (format != null)
			{
				format.Dispose();
			}
			return bitmap;
		}

        protected virtual Bitmap DrawLabelBitmapSingle(AsynchronSignalDescription description, bool high)
        {
			Color color = Color.FromArgb(description.Color);

			// Example: Name "N" and Description "D" give "N(H) D" for high and "N(L) D" for low.
			return DrawLabelBitmap(description.Name + ((high) ? "(H) " : "(L) ") + description.Description, color);
		}

		protected virtual Bitmap DrawLabelBitmapCombined(AsynchronSignalDescription description, int value)
		{
			Color color = Color.FromArgb(description.Color);

            // Example: Name "N", Description "D" and value 3 give "N D: 3".
            return DrawLabelBitmap(description.Name + " " + description.Description + ": " + value, color);
		}
        
		protected virtual Bitmap DrawLineBitmap(AsynchronSignalDescription description)
		{

			Graphics graphics;
			Pen pen;
			// One pixel wide, so Draw can place it directly at the signal's X; the line spans the
			// full height of the rectangle.
			Bitmap lineBitmap = new Bitmap(1, m_DrawingRectangle.Height);
            pen = new Pen(Color.FromArgb(description.Color));
            graphics = Graphics.FromImage(lineBitmap);
            graphics.DrawLine(pen, 0, 0, 0, m_DrawingRectangle.Height);

			if (pen != null)
			{
				pen.Dispose();
			}
			if (graphics != null)
			{
				graphics.Dispose();
			}

			return lineBitmap;
		}

		private void RemoveSignalDescription(AsynchronSignalDescription signalDescription)
		{
			// Removes the ID from all five dictionaries together, and only if it is cached.
			if (m_AsynchronSignalDescriptions.ContainsKey(signalDescription.ID))
			{
				m_AsynchronSignalDescriptions.Remove(signalDescription.ID);
				m_LineBitmaps.Remove(signalDescription.ID);
				m_LabelHighBitmaps.Remove(signalDescription.ID);
				m_LabelLowBitmaps.Remove(signalDescription.ID);
				m_Pens.Remove(signalDescription.ID);
			}
        }

		private void SignalDescriptionsRegisteredHandler(object sender, List<AsynchronSignalDescription> signalDescriptionList)
		{
			if ((m_DrawingRectangle.Width != 0) && (m_DrawingRectangle.Height != 0))
			{
				// Queued removals run first, so descriptions unregistered before this event are
				// gone before the new list is added; a description whose ID comes back is then
				// added fresh.
				foreach (AsynchronSignalDescription description in m_AsynchronSignalsDescriptionRemoveList)
				{
					RemoveSignalDescription(description);
				}

				foreach (AsynchronSignalDescription description in signalDescriptionList)
				{
					Bitmap lineBitmap = DrawLineBitmap(description);
					Bitmap labelHighBitmap = DrawLabelBitmapSingle(description, true);
					Bitmap labelLowBitmap = DrawLabelBitmapSingle(description, false);

					// An ID that is still cached gets its bitmaps and pen overwritten; calling Add
					// on it would throw.
					if (m_AsynchronSignalDescriptions.ContainsKey(description.ID))
					{
						m_AsynchronSignalDescriptions[description.ID] = description;
						m_LineBitmaps[description.ID] = lineBitmap;
						m_LabelHighBitmaps[description.ID] = labelHighBitmap;
						m_LabelLowBitmaps[description.ID] = labelLowBitmap;

						Color labelColor = Color.FromArgb(description.Color);
						m_Pens[description.ID] = new Pen(labelColor);
					}
					else
					{
						m_AsynchronSignalDescriptions.Add(description.ID, description);
						m_LineBitmaps.Add(description.ID, lineBitmap);
						m_LabelHighBitmaps.Add(description.ID, labelHighBitmap);
						m_LabelLowBitmaps.Add(description.ID, labelLowBitmap);
						Color labelColor = Color.FromArgb(description.Color);
						m_Pens.Add(description.ID, new Pen(labelColor));
					}
				}
				// The queue is emptied only inside the size check, so queued removals wait while
				// the rectangle is empty.
				m_AsynchronSignalsDescriptionRemoveList.Clear();
			}
		}

		private void SignalDescriptionsUnregisteredHandler(object sender, List<AsynchronSignalDescription> signalDescriptionList)
		{
			// Descriptions are only queued here, and removal waits for the next Registered event;
			// the controller's restore path raises Registered right after its Unregistered events.
			if (((m_DrawingRectangle.Width != 0) && (m_DrawingRectangle.Height != 0)) && (signalDescriptionList.Count > 0))
			{
				m_AsynchronSignalsDescriptionRemoveList.AddRange(signalDescriptionList);
			}
		}
		#endregion

		#region private methods
		private void SetBackColor(Color backColor)
		{
			m_BackColor = backColor;

			// Rebuilds the label and line bitmaps for every cached description; the pens are kept.
			foreach (AsynchronSignalDescription signalDescription in m_AsynchronSignalDescriptions.Values)
			{
				m_LabelHighBitmaps[signalDescription.ID] = DrawLabelBitmapSingle(signalDescription, true);
				m_LabelLowBitmaps[signalDescription.ID] = DrawLabelBitmapSingle(signalDescription, false);
				m_LineBitmaps[signalDescription.ID] = DrawLineBitmap(signalDescription);
			}
		}

		/// <summary>
		/// Rebuilds every bitmap, since both line and label heights depend on the rectangle height;
		/// a height of 0 keeps them.
		/// </summary>
		private void SetDrawingRectangle(Rectangle drawingRectangle)
		{
			m_DrawingRectangle = drawingRectangle;

			if (m_DrawingRectangle.Height == 0)
			{
				return;
			}

			// Pens are not rebuilt, since they do not depend on the rectangle's size.
			foreach (AsynchronSignalDescription signalDescription in m_AsynchronSignalDescriptions.Values)
			{
				m_LabelHighBitmaps[signalDescription.ID] = DrawLabelBitmapSingle(signalDescription, true);
				m_LabelLowBitmaps[signalDescription.ID] = DrawLabelBitmapSingle(signalDescription, false);
				m_LineBitmaps[signalDescription.ID] = DrawLineBitmap(signalDescription);
			}
		}
		#endregion

	}
}
