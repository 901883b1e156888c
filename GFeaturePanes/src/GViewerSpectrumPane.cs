/*
 * Draws a stacked, filled view of channel values. The constructor subscribes two handlers, one for
 * old values and one for new ones. The DrawValueColorPair override is empty, so the bands come
 * only from those handlers. Each channel's band is filled between the previous channel's y and its
 * own y at the same x. Brushes are built on demand from the pen colours and kept per colour map
 * entry until Config clears them.
 */
using FendaRel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GFeaturePanes
{
    public class GViewerSpectrumPane : GViewerValuesPane
    {
        public static int m_MaximumValue = Int32.MaxValue;

        /// <summary>
        /// Holds one y per sample index, written by the last channel that drew old values. The next
        /// channel reads it as the bottom of its band. The 2000 is only a starting capacity, and
        /// the list grows with Add.
        /// </summary>
        protected List<int> m_PreviousChannelYValue;
        protected int m_ChannelSampleNumber;

        protected int m_PreviousChannelNumber;
        protected int m_PreviousXPosition;
        protected int m_PreviousYPosition;
        protected int m_PreviousWidth;

        /// <summary>
        /// Created on the first GetBrush call rather than in the constructor, so Config may find it
        /// still null.
        /// </summary>
        protected SortedDictionary<int, Brush> m_HashMap = null;

        public GViewerSpectrumPane(GFeature theFeature) : base(theFeature)
        {
            m_StartDrawingFirstValue = true;
            m_PreviousChannelYValue = new List<int>(2000);
            OnDrawOldValue += new DrawValueColorPairDelegate(DrawOldValueColor);
            OnDrawValue += new DrawValueColorPairDelegate(DrawValueColor);
        }

        public override void Config(GViewerPaneConfig config)
        {
            base.Config(config);
            // Dropping the cached brushes makes the next GetBrush call build each one again from
            // GetPen.
            if (m_HashMap != null)
                m_HashMap.Clear();
        }

        public override void DisplayStarting()
        {
            // The first band drawn by DrawValueColor measures its height from this starting value.
            m_PreviousYPosition = (base.Width);
            m_PreviousChannelNumber = 0;
        }

        /// <summary>
        /// Left empty on purpose, because the DrawOldValueColor and DrawValueColor handlers do the
        /// drawing.
        /// </summary>
        protected override void DrawValueColorPair(pair<float, uint> valueColorPair, int channelNumber)
        {
        }

        protected override void DrawOldValues()
        {
            base.DrawOldValues();
        }

        protected virtual Brush GetBrush(int colorMapEntry)
        {
            if (m_HashMap == null)
                m_HashMap = new SortedDictionary<int, Brush>();

            Brush b;

            if (m_HashMap.ContainsKey(colorMapEntry))
                b = m_HashMap[colorMapEntry];
            else
            {
                Pen p = GetPen(colorMapEntry);

                b = new SolidBrush(p.Color);
                m_HashMap.Add(colorMapEntry, b);

            }

            return b;
        }

        protected override void GViewerPane_Resize(object sender, EventArgs e)
        {
            int outputWidth; int total;
            double rate = m_GViewerPaneConfig.SamplesPerSecond;
            total = (int)((m_GViewerPaneConfig.TimeOnScreen * 60) * rate);
            Size graphPanelSize = GetGraphPanelSize();
            outputWidth = total == 0 ? 0 : ((int)graphPanelSize.Width) / total;

            m_GViewerPaneConfig.OutputDrawWidth = (uint)outputWidth;
            base.GViewerPane_Resize(sender, e);
            // Once the base handler has run, the old-value drawing x is placed one output width
            // before m_OldX.
            m_PreviousXPosition = CalculateXValue((float)(m_OldX - outputWidth));
        }

        protected virtual void DrawOldValueColor(pair<float, uint> valueColorPair, int channelNumber)
        {
            // A new channel restarts at sample index 0 and x 0, so each channel redraws across the
            // full width. Repeated calls for the same channel step to the next index.
            if (channelNumber != m_PreviousChannelNumber)
            {
                m_PreviousChannelNumber = channelNumber;
                m_ChannelSampleNumber = 0;
                m_PreviousXPosition = 0;
            }
            else
            {
                ++m_ChannelSampleNumber;
            }

            int thisYPosition = CalculateYValue(valueColorPair.first);
            int previousYPosition;
            int width;
            width = CalculateXValue(m_GViewerPaneConfig.OutputDrawWidth + CurrentPosition) - CalculateXValue(CurrentPosition);
            previousYPosition = 0;
            // Channel 0 has nothing below it, so its band starts at y 0. Later channels use the y
            // that the previous channel stored at the same index, or 0 if nothing was stored there
            // yet.
            if (channelNumber > 0)
            {
                int index;
                index = m_ChannelSampleNumber;
                if (index < m_PreviousChannelYValue.Count)
                {
                    previousYPosition = m_PreviousChannelYValue[index];
                }
            }

            // Equal y values would give a zero-height band, so nothing is filled.
            if (previousYPosition != thisYPosition)
            {
                Brush b = GetBrush((int)valueColorPair.second);
                m_BackBuffer.FillRectangle(b, m_PreviousXPosition, thisYPosition, width, previousYPosition - thisYPosition);
            }

            {
                // Overwrites the previous channel's entry, or appends one, so the next channel can
                // read it. For example, channel 1 at index 3 reads channel 0's y at index 3 and
                // then replaces it.
                int index;
                index = m_ChannelSampleNumber;
                if (index < m_PreviousChannelYValue.Count)
                {
                    m_PreviousChannelYValue[index] = thisYPosition;
                }
                else
                {
                    m_PreviousChannelYValue.Add(thisYPosition);
                }
            }

            m_PreviousXPosition += width;
        }

        protected virtual void DrawValueColor(pair<float, uint> valueColorPair, int channelNumber)
        {
            int yPosition = CalculateYValue(valueColorPair.first);
            int width = CalculateXValue(m_GViewerPaneConfig.OutputDrawWidth + CurrentPosition) - CalculateXValue(CurrentPosition);

            // All channels at one position share the same x. When the channel number wraps from
            // nonzero back to 0, x moves on by the last width. For example, channels 0 to 2 drawn
            // at x 40 with width 4 put the next channel 0 at x 44.
            if (CurrentPosition == 0)
                m_PreviousXPosition = 0;
            else
                if (channelNumber == 0 && m_PreviousChannelNumber != 0)
                    m_PreviousXPosition += (m_PreviousWidth);

            // Height is measured from the previous call's y, which is the previous channel's y or,
            // for channel 0, the last channel of the position before.
            int height = m_PreviousYPosition - yPosition;
            if (height != 0)
            {
                Brush b = GetBrush((int)valueColorPair.second);
                m_BackBuffer.FillRectangle(b, m_PreviousXPosition, yPosition, width, height);
            }

            // Saved so the next call can stack its band on this one and advance x correctly.
            m_PreviousYPosition = yPosition;
            m_PreviousWidth = width;
            m_PreviousChannelNumber = channelNumber;
        }
    }
}
