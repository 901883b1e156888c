using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using FendaRel;

namespace DAQ
{
    public partial class MiscPrint
    {
        // keys of a feature's section as the feature viewer and its panes record them
        private const string FEATURECONFIGKEY = "Config";
        private const string FEATUREPANECONFIGKEY = "ConfigPane";
        private const string FEATUREVALUESKEY = "Values";
        private const string FEATURECOLORSKEY = "Colors";
        private const string FEATURENUMBEROFVALUESKEY = "NumberOfValues";

        /// <summary>
        /// Start, end and output rate of the recorded feature; the page counter starts at its
        /// beginning.
        /// </summary>
        private void loadFeatureDateTime(IoGComponent ioc, string feature_key)
        {
            IOElementCLI io_element = ioc.OpenReplayIOSection(feature_key);
            GFeatureConfig config = (GFeatureConfig)io_element.read(FEATURECONFIGKEY, typeof(GFeatureConfig));
            long number_of_values;
            io_element.read(FEATURENUMBEROFVALUESKEY, out number_of_values);

            sample_rate_ = config.OutSamplesPerSecond;
            date_document_start_ = config.StartTime;
            date_document_end_ = date_document_start_ + TimeSpan.FromSeconds(number_of_values / sample_rate_);
            date_counter_ = date_document_start_;
        }

        private void loadMetaInfo(IoGComponent ioc)
        {
            subject_description_ = ioc.MetaInfo.SubjectDescription;
            session_description_ = ioc.MetaInfo.SessionDescription;
        }

        /// <summary>
        /// Draws one recorded feature from time_start to time_end: channel label, axes and the
        /// stored output values. Time runs along x (down the page), the values across it over
        /// feature_length.
        /// </summary>
        private void drawFeaturePane(Graphics graphics, string feature_key, IoGComponent ioc, TimeSpan time_start, TimeSpan time_end, int feature_length, float height_channel_annotation)
        {
            IOElementCLI io_element = ioc.OpenReplayIOSection(feature_key);
            GFeatureConfig config = (GFeatureConfig)io_element.read(FEATURECONFIGKEY, typeof(GFeatureConfig));
            GViewerPaneConfig pane_config = (GViewerPaneConfig)io_element.read(FEATUREPANECONFIGKEY, typeof(GViewerPaneConfig));

            // A pane of the printed height places values and labels as the viewer does.
            using (GViewerPane pane = new GViewerPane(null))
            {
                pane.Config(pane_config);
                pane.Size = new Size(pane.XOffset + 1, feature_length);

                Matrix position = graphics.Transform;
                drawChannelLabel(graphics, position.Clone(), feature_length, height_channel_annotation, config.ChannelToObserve, pane);
                graphics.Transform = position;

                // one cm (HEIGHTYAXISANNOTATION) per 1/cm_per_hour_ hours, as drawXAxis
                double units_per_second = HEIGHTYAXISANNOTATION * cm_per_hour_ / 3600.0;
                drawAxis(graphics, (int)((time_end - time_start).TotalSeconds * units_per_second), feature_length, 1.0f);
                drawXAxis(graphics, time_start, time_end, feature_length);

                long stored;
                io_element.read(FEATURENUMBEROFVALUESKEY, out stored);
                long first = (long)(time_start.TotalSeconds * sample_rate_);
                long count = Math.Min((long)((time_end - time_start).TotalSeconds * sample_rate_), stored - first);
                if (count < 2)
                    return;

                float[,] values = null;
                int[,] colors = null;
                io_element.readByRef(FEATUREVALUESKEY, ref values, (ulong)first, (ulong)count);
                io_element.readByRef(FEATURECOLORSKEY, ref colors, (ulong)first, (ulong)count);

                for (int channel = 0; channel < values.GetLength(0); channel++)
                {
                    List<float> channel_values = new List<float>();
                    for (int i = 0; i < count; i++)
                        channel_values.Add(values[channel, i]);
                    List<float> y = pane.TranslateToGraphicsCoordinates(channel_values);

                    for (int i = 1; i < count; i++)
                    {
                        using (Pen pen = new Pen(getColor(pane_config, colors[channel, i])))
                        {
                            graphics.DrawLine(pen,
                                (float)((i - 1) / sample_rate_ * units_per_second), -(feature_length - y[i - 1]),
                                (float)(i / sample_rate_ * units_per_second), -(feature_length - y[i]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Colour of a colour map entry; entries not in the map use the pane's pen colour.
        /// </summary>
        private static Color getColor(GViewerPaneConfig pane_config, int color_map_entry)
        {
            if (pane_config.Colors != null)
            {
                foreach (pair<int, GColor> entry in pane_config.Colors)
                {
                    if (entry.first == color_map_entry)
                        return entry.second.toSystemColor();
                }
            }
            return Color.FromArgb(pane_config.PenColorValue | unchecked((int)0xFF000000));
        }
    }
}
