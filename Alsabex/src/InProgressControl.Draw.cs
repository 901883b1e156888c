using System;
using System.Drawing;

namespace Alsabex
{
  // The drawing half of InProgressControl: the circles are prepared as bitmaps, so drawing is a copy.
  public partial class InProgressControl
  {
    void DrawCircleDelegate(Graphics  graphics,
      Point     point)
    {
      graphics.DrawImage(m_Circle, point);
    }

    void DrawHighlightedCircleDelegate(Graphics  graphics,
      Point     point)
    {
      graphics.DrawImage(m_HighlightedCircle, point);
    }
  }
}
