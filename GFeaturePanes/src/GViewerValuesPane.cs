/*
 * Draws each sample as a line segment in the pen for its colour entry. The segment runs from the
 * previous point, m_OldX and this channel's stored y, to one OutputDrawWidth past CurrentPosition
 * at the sample's y. The other overrides only call the base class.
 */
using FendaRel;
using System;

namespace GFeaturePanes
{
    public class GViewerValuesPane : GViewerPane
    {
        public GViewerValuesPane(GFeature theFeature) : base(theFeature)
        {
        }

        protected override void DrawValueColorPair(pair<float, uint> valueColorPair, int channelNumber)
        {
            // m_OldY is indexed by channel number, so the channel must fall within that array.
            m_BackBuffer.DrawLine(GetPen((int)valueColorPair.second), CalculateXValue(m_OldX), m_OldY[channelNumber], CalculateXValue(m_GViewerPaneConfig.OutputDrawWidth + CurrentPosition), CalculateYValue(valueColorPair.first));
        }

        protected override void DrawOldValues()
        {
            base.DrawOldValues();
        }

        protected override void GViewerPane_Resize(object sender, EventArgs e)
        {
            base.GViewerPane_Resize(sender, e);
        }

        protected override void Reset()
        {
            base.Reset();
        }
    }
}
