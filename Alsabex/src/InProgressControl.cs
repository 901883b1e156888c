/*
 * Animates a row of 20 dots in which one marked position moves back and forth, driven by a
 * background thread. Start launches the thread, which calls Step in a loop until Stop clears
 * m_Running; each step moves the index one place, redraws the left and the new dot through a
 * Graphics from CreateGraphics, and sleeps UpdateFrequency milliseconds. Drawing from the worker
 * is sent to the control's thread with Invoke. Reset only raises a flag the worker reads at its
 * next step, and Paint calls DrawCircle for every dot.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

using Alsabex;

namespace Alsabex
{
  /// <summary>
  /// Summary description for InProgressControl.
  /// </summary>
  public partial class InProgressControl : System.Windows.Forms.UserControl
  {
    private Color circleColor;
    private Color highlightedCircleColor;
    /// <summary>
    /// Default 50, so one sweep across the 19 gaps takes roughly a second.
    /// </summary>
    private Int32 updateFrequency;

    private const Int32 CIRCLE_SIZE = 6;
    private const Int32 HIGHLIGHTED_CIRCLE_SIZE = 8;
    private const Int32 CIRCLE_DISTANCE = 6;
    private const Int32 NUMBER_OF_CIRCLES = 20;

    Bitmap m_Circle;
    Bitmap m_HighlightedCircle;

    private System.ComponentModel.Container components = null;

    private Thread      m_InProgressThread;
    /// <summary>
    /// Index of the marked dot, 0 to 19, moved only by Step once the worker runs.
    /// </summary>
    private Int32       m_CirclePosition;
    /// <summary>
    /// Direction of travel; Step flips it at either end.
    /// </summary>
    private Boolean     m_LeftToRightMode;
    private Boolean     m_Running;
    /// <summary>
    /// Volatile because Reset sets it on the caller's thread while the worker reads and clears it.
    /// </summary>
    private volatile Boolean m_ResetPending;
    /// <summary>
    /// Top-left corner of each dot, one per circle.
    /// </summary>
    private Point[]     m_CirclePoints;
    private delegate void DrawDelegate(Graphics  graphics, 
      Point     point);

    public Color CircleColor
    {
      get { return circleColor; }
      set { circleColor = value; }
    }

    public Color HighlightedCircleColor
    {
      get { return highlightedCircleColor; }
      set { highlightedCircleColor = value; }
    }

    public Int32 UpdateFrequency
    {
      get { return updateFrequency; }
      set { updateFrequency = value; }
    }

    public InProgressControl()
    {
      try
      {

        // This call is required by the Windows.Forms Designer.
        InitializeComponent();

        UpdateFrequency       = 50;              
        CircleColor           = Color.Gray;
        HighlightedCircleColor = Color.Red;
        m_CirclePosition      = 0;
        m_LeftToRightMode     = false;
        m_Running             = false;
        m_CirclePoints        = new Point[NUMBER_OF_CIRCLES];

        // Dots are 14 pixels apart (8 wide plus 6 gap): x runs 0, 14 … 266 and stops before 280,
        // giving exactly 20 points. With the designer height of 10 each sits at y 1, and the last
        // 8-pixel dot ends at 274, the control's width.
        Int32 x = 0;
        Int32 i = 0;

        do
        {
          m_CirclePoints[i++] = new Point(x,
                                          Size.Height / 2 - 4); 
          x += (HIGHLIGHTED_CIRCLE_SIZE + CIRCLE_DISTANCE);

        } while (x < (HIGHLIGHTED_CIRCLE_SIZE + CIRCLE_DISTANCE) * NUMBER_OF_CIRCLES);

        // Both images are built once here, with the colours and BackColor current at this point.
        m_Circle = CreateCircleBitmap();
        m_HighlightedCircle = CreateHighlightedCircleBitmap();

      }
      catch( Exception )
      {
        Dispose(true);

        throw;
      }
    }

    /// <summary>
    /// 8 by 8 image: BackColor fill, then a full-size ellipse in HighlightedCircleColor.
    /// </summary>
    Bitmap CreateHighlightedCircleBitmap()
    {
      Rectangle		bitmapRectangle		= new Rectangle( 0, 
        0, 
        HIGHLIGHTED_CIRCLE_SIZE, 
        HIGHLIGHTED_CIRCLE_SIZE);
      
      Bitmap			bitmap						= new Bitmap	(bitmapRectangle.Width, 
        bitmapRectangle.Height);

      Graphics		graphics					=	Graphics.FromImage(bitmap);

      graphics.SmoothingMode			=	System.Drawing.Drawing2D.SmoothingMode.Default;

      Brush bgColorBrush	=	new	SolidBrush(BackColor);
      
      graphics.FillRectangle(bgColorBrush,
                             bitmapRectangle);

      Brush circleColorBrush	=	new	SolidBrush(HighlightedCircleColor);

      graphics.FillEllipse	 (circleColorBrush,
                             bitmapRectangle);

      return bitmap;
    }

    Bitmap CreateCircleBitmap()
    {
      Rectangle		bitmapRectangle     = new Rectangle( 0, 
        0, 
        HIGHLIGHTED_CIRCLE_SIZE, 
        HIGHLIGHTED_CIRCLE_SIZE);

      // The plain dot is inset by one pixel inside the same 8 by 8 image, so it is smaller than
      // the highlighted one.
      Rectangle		circleRectangle     =	new	Rectangle(
        1,
        1,
        bitmapRectangle.Width	 -	1,
        bitmapRectangle.Height -	1);
      
      Bitmap			bitmap						= new Bitmap	(bitmapRectangle.Width, 
        bitmapRectangle.Height);

      Brush bgColorBrush	=	new	SolidBrush(BackColor);
      Graphics		graphics					=	Graphics.FromImage(bitmap);

      graphics.SmoothingMode			=	System.Drawing.Drawing2D.SmoothingMode.Default;
      graphics.FillRectangle(bgColorBrush,
        bitmapRectangle);

      Brush circleColorBrush	=	new	SolidBrush(CircleColor);

      graphics.FillEllipse	(circleColorBrush,
        circleRectangle);

      return bitmap;
    }

    void DrawCircle(Graphics  graphics, 
      Point     point)
    {
      // Called from the worker, so the drawing goes to the control's thread with Invoke, which
      // waits until it is done; that wait is why Stop pumps messages.
      if (InvokeRequired)
      {
        Object[] arguments = new Object[2] {graphics, point};
        Invoke(new DrawDelegate(DrawCircleDelegate),
          arguments);
      }
      else
      {
        DrawCircleDelegate(graphics, point);
      }
    }

    void DrawHighlightedCircle(Graphics  graphics, 
      Point     point)
    {
      if (InvokeRequired)
      {
        Object[] arguments = new Object[2] {graphics, point};
        Invoke(new DrawDelegate(DrawHighlightedCircleDelegate),
          arguments);
      }
      else
      {
        DrawHighlightedCircleDelegate(graphics, point);
      }
    }

    /// <summary>
    /// Every point gets DrawCircle; the marked dot is drawn again only at the next step.
    /// </summary>
    void DrawCircles(PaintEventArgs e)
    {
      Graphics graphics = e.Graphics;

      Int32 i = 0;

      do
      {
        DrawCircle(graphics,
          m_CirclePoints[i++]); 
      } while (i < NUMBER_OF_CIRCLES);
    }

    void Increment()
    {
      // Past the last index the mark wraps to 0 and the last dot is redrawn plain.
      m_CirclePosition++;

      // A fresh Graphics per step, disposed at the end.
      Graphics graphics = CreateGraphics();

      if (m_CirclePosition < NUMBER_OF_CIRCLES)
      {
        DrawCircle (graphics,
          m_CirclePoints[m_CirclePosition - 1]);
        DrawHighlightedCircle (graphics,
          m_CirclePoints[m_CirclePosition]);
      }
      else
      {
        m_CirclePosition = 0;
        DrawCircle (graphics,
          m_CirclePoints[NUMBER_OF_CIRCLES - 1]);
        DrawHighlightedCircle (graphics,
          m_CirclePoints[m_CirclePosition]);
      }
      graphics.Dispose();
    }

    void Decrement()
    {
      // Mirror of Increment: below 0 the mark wraps to the last dot.
      m_CirclePosition--;

      Graphics graphics = CreateGraphics();

      if (m_CirclePosition >= 0)
      {
        DrawHighlightedCircle (graphics,
          m_CirclePoints[m_CirclePosition]);
        DrawCircle (graphics,
          m_CirclePoints[m_CirclePosition + 1]);
      }
      else
      {
        m_CirclePosition = NUMBER_OF_CIRCLES - 1;
        DrawHighlightedCircle (graphics,
          m_CirclePoints[m_CirclePosition]);
        DrawCircle (graphics,
          m_CirclePoints[0]);
      }
      graphics.Dispose();
    }

    void Step()
    {
      if (m_ResetPending)
      {
        m_ResetPending = false;
        m_CirclePosition = 0;
      }
      // Bounces at the ends: at 19 moving right the direction flips and the mark steps back to 18;
      // at 0 moving left it flips and steps to 1. From the initial state (0, moving left) the
      // first step therefore marks dot 1.
      if (m_LeftToRightMode)
      {
        if (m_CirclePosition < NUMBER_OF_CIRCLES - 1)
          Increment();
        else
        {
          m_LeftToRightMode = false;
          Decrement();
        }
      }
      else
      {
        if (m_CirclePosition > 0)
          Decrement();
        else
        {
          m_LeftToRightMode = true;
          Increment();
        }
      }
      Thread.Sleep(UpdateFrequency);
    }

    void InProgress()
    {
      // m_Running is checked once per step, after the sleep, so stopping can take up to one
      // UpdateFrequency.
      if (m_Running)
      {
        do
        {
          Step();
        } while (m_Running);
      }
    }

    public void Start()
    {
      // A background thread does not keep the process running once the foreground threads end.
      m_InProgressThread				=	new Thread(new ThreadStart(InProgress));
      m_InProgressThread.Name		=	"InProgress";
      m_InProgressThread.IsBackground   =	true;
      // Set before the thread starts so InProgress does not see false and exit at once.
      m_Running  		        =	true;

      m_InProgressThread.Start();
      
    }
    /// <summary>
    /// Start must have run first, as the thread field is used without a null check.
    /// </summary>
    public void Stop()
    {
      // Join waits for the current step to finish; on the control's own thread messages are
      // pumped meanwhile so a step waiting in Invoke can complete.
      m_Running = false;
      while (!m_InProgressThread.Join(10))
        if (!InvokeRequired)
          Application.DoEvents();
    }
    public void Reset()
    {
      // Only the index is reset, by the worker at its next step; the dots already drawn are not repainted.
      m_ResetPending = true;
    }

    private void InitializeComponent() 
    {
      this.SuspendLayout();
      // 
      // InProgressControlControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "InProgressControlControl";
      this.Size = new System.Drawing.Size(274, 10);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.InProgressControl_Paint);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        // The worker is stopped before the images are released, so its last step has finished.
        if (m_InProgressThread != null)
          Stop();
        if (m_Circle != null)
          m_Circle.Dispose();
        if (m_HighlightedCircle != null)
          m_HighlightedCircle.Dispose();
      }

      // Rendern Sie die Basisklasse frei.
      base.Dispose(disposing);
    }

    private void InProgressControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      DrawCircles(e);
    }
  }
}
