/*
 * Draws each sample as a bar running from its value down to the configured minimum, so the pane
 * reads as a bar chart rather than a line. The resize handler sets the pixel width of one sample
 * from the panel width and the number of samples on screen, then calls the base handler. The draw
 * step reads that width back. The other overrides only call the base class.
 */
using FendaRel;
using System;
using System.Drawing;
namespace GFeaturePanes
{
    public class GViewerBarPane : GViewerPane
    {
        public GViewerBarPane(GFeature theFeature) : base(theFeature)
        {
            m_StartDrawingFirstValue = true;
        }

        protected override void DrawValueColorPair(pair<float, uint> valueColorPair, int channelNumber)
        {
            // Integer division in the resize handler gives 0 whenever the panel is narrower than
            // the sample count, for example 600 pixels over 1200 samples. Clamping to 1 keeps each
            // bar advancing by at least one sample width.
            if (m_GViewerPaneConfig.OutputDrawWidth < 1) m_GViewerPaneConfig.OutputDrawWidth = 1;

            int barX, barWidth;
            barX = CalculateXValue(m_OldX);
            double width = (m_GViewerPaneConfig.OutputDrawWidth);
            // The bar's pixel width: the screen x one OutputDrawWidth further on, minus the bar's x.
            barWidth = CalculateXValue((float)(m_OldX + width)) - barX;
            // The outline runs from the sample's y down to the y of MinValue, so its height is
            // their pixel difference. This outline alone is the whole bar when the bar is one
            // pixel wide.
            m_BackBuffer.DrawRectangle(GetPen((int)valueColorPair.second), barX, CalculateYValue(valueColorPair.first), barWidth, CalculateYValue((float)m_GViewerPaneConfig.MinValue) - CalculateYValue(valueColorPair.first));

            // Only bars wider than one pixel get filled.
            if (barWidth > 1)
                m_BackBuffer.FillRectangle(GetPen((int)valueColorPair.second).Brush, barX, CalculateYValue(valueColorPair.first), barWidth, CalculateYValue((float)m_GViewerPaneConfig.MinValue) - CalculateYValue(valueColorPair.first));


        }

        protected override void DrawOldValues()
        {
            base.DrawOldValues();
        }

        protected override void GViewerPane_Resize(object sender, EventArgs e)
        {
            int outputWidth; int total;
            double rate = m_GViewerPaneConfig.SamplesPerSecond;
            // Samples on screen are TimeOnScreen times 60 times the rate. For example, 2 at 10 per
            // second gives 1200. A total of 0 leaves the output width at 0.
            total = (int)((m_GViewerPaneConfig.TimeOnScreen * 60) * rate);
            Size graphPanelSize = GetGraphPanelSize();
            // Integer division drops any remainder, for example 1000 pixels over 300 samples gives
            // 3.
            outputWidth = total == 0 ? 0 : ((int)graphPanelSize.Width) / total;

            m_GViewerPaneConfig.OutputDrawWidth = (uint)outputWidth;
            base.GViewerPane_Resize(sender, e);
        }

        protected override void UpdateGrid(int xPosition, ulong sampleNumber)
        {
            base.UpdateGrid(xPosition, sampleNumber);
        }

        protected override void Reset()
        {
            base.Reset();
        }
    }
}
