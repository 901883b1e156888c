using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using System.Windows.Forms;
using FendaRel;
using GFeaturePanes;
using MathNet.Numerics.IntegralTransforms;

namespace VALBEBEX
{
    /// <summary>
    /// The compressed spectral array of one channel: per epoch the amplitude spectrum from the
    /// start to the end frequency, drawn as one column of a spectrum pane. Each frequency bin is a
    /// band of the column in the colour of its amplitude, on a logarithmic scale from the minimum
    /// to the maximum amplitude over the colour map CSA_Colors.
    /// </summary>
    public class VALBEBEX : GFeature
    {
        private ConfigurationDialog m_Dialog;
        private int m_ChannelIndex;
        private int m_SamplingFrequency;
        private int m_EpochSamples;
        // the observed channel's samples since the last epoch, after Blockoverlap samples of the one before
        private readonly List<double> m_Samples = new List<double>();

        public VALBEBEX(GFeatureComponent component) : base(component)
        {
            Name = "CSA";
            m_Config = CreateDefaultConfiguration();
            m_ViewerPane = GViewerPaneFactory.GetPaneByName(m_Config.ViewerPaneName, this);
            m_ContextMenu = new ContextMenuStrip();
            m_ContextMenu.Items.Add("Settings...", null, (sender, e) => GetConfigurationDialog().ShowDialog());
            m_ViewerPane.ContextMenuStrip = m_ContextMenu;
            InitFeature();
        }

        /// <summary>
        /// A feature with the same settings, shared as the component shares them (a cloned
        /// GFeatureConfig lacks the list settings).
        /// </summary>
        public override object Clone()
        {
            VALBEBEX clone = new VALBEBEX(m_Component);
            clone.Configure(m_Config);
            return clone;
        }

        public override GComponentForm GetConfigurationDialog()
        {
            if (m_Dialog == null)
            {
                m_Dialog = new ConfigurationDialog(this);
            }
            return m_Dialog;
        }

        public override void Configure(GFeatureConfig config)
        {
            base.Configure(config);
            InitFeature();
        }

        public override void SetAcquisitionTaskDescription(AcquisitionTaskDescription taskDescription)
        {
            base.SetAcquisitionTaskDescription(taskDescription);
            InitFeature();
        }

        /// <summary>
        /// Takes the settings: the pane shows the frequency range in the colours of CSA_Colors,
        /// and the calculation starts anew.
        /// </summary>
        public void InitFeature()
        {
            float epoch = m_Config.FloatProperty("Epoch");
            m_Config.OutSamplesPerSecond = 1 / epoch;
            GViewerPaneConfig pane = m_Config.PaneConfiguration;
            pane.SamplesPerSecond = 1.0 / epoch;
            pane.TimeOnScreen = (int)Math.Ceiling(m_Config.DoubleProperty("TimeOnScreen"));
            pane.MinValue = (int)m_Config.DoubleProperty("StartFrequency");
            pane.MaxValue = (int)Math.Ceiling(m_Config.DoubleProperty("EndFrequency"));
            List<pair<int, GColor>> colorMap = new List<pair<int, GColor>>();
            List<int> colors = m_Config.IntListProperty("CSA_Colors");
            for (int i = 0; i < colors.Count; i++)
            {
                GColor color = new GColor();
                color.FromSystemColor(Color.FromArgb(colors[i]));
                colorMap.Add(new pair<int, GColor>(i, color));
            }
            pane.SetColorMap(colorMap);
            m_ViewerPane.Config(pane);

            m_Samples.Clear();
            AcquisitionTaskDescription task = m_Config.GetAcquisitionTaskDescription();
            m_SamplingFrequency = task == null ? 0 : task.SamplingFrequency;
            if (task != null)
            {
                m_ChannelIndex = task.ChannelProperties.FindIndex(properties => properties.LogicalChannelNumber == m_Config.ChannelToObserve);
                m_EpochSamples = (int)Math.Round(epoch * m_SamplingFrequency);
            }
        }

        /// <summary>
        /// Fills colors with numberOfColors colours from blue over green and yellow to red.
        /// </summary>
        public void CalculateCSAColorMap(List<int> colors, int numberOfColors)
        {
            for (int i = 0; i < numberOfColors; i++)
            {
                // from blue (4) down to red (0) over cyan (3), green (2) and yellow (1)
                double hue = 4.0 * (numberOfColors - 1 - i) / Math.Max(1, numberOfColors - 1);
                int sector = Math.Min((int)hue, 3);
                int rising = (int)Math.Round(255 * (hue - sector));
                int falling = 255 - rising;
                Color[] sectors = { Color.FromArgb(255, rising, 0), Color.FromArgb(falling, 255, 0), Color.FromArgb(0, 255, rising), Color.FromArgb(0, falling, 255) };
                colors.Add(sectors[sector].ToArgb());
            }
        }

        /// <summary>
        /// Each complete epoch of the observed channel gives one column: the start frequency, then
        /// per frequency bin its upper edge and colour.
        /// </summary>
        public override void AcceptValues(float[,] values, int numberOfSamples)
        {
            if (m_SamplingFrequency == 0 || m_ChannelIndex < 0)
            {
                return;
            }
            int blockOverlap = m_Config.IntProperty("Blockoverlap");
            for (int i = 0; i < numberOfSamples; i++)
            {
                m_Samples.Add(values[m_ChannelIndex, i]);
                if (m_Samples.Count == blockOverlap + m_EpochSamples)
                {
                    m_ViewerPane.AddValues(Spectrum(m_Samples));
                    CurrentOutSampleNumber++;
                    m_Samples.RemoveRange(0, m_Samples.Count - blockOverlap);
                }
            }
        }

        /// <summary>
        /// The column of an epoch: the mean amplitude spectrum of its segments of NFFT samples,
        /// each Overlap samples into the one before.
        /// </summary>
        private List<pair<float, uint>> Spectrum(List<double> samples)
        {
            int nfft = m_Config.IntProperty("NFFT");
            int step = nfft - m_Config.IntProperty("Overlap");
            double[] amplitudes = new double[nfft / 2 + 1];
            int segments = 0;
            for (int start = 0; start + nfft <= samples.Count; start += step)
            {
                Complex[] segment = new Complex[nfft];
                for (int n = 0; n < nfft; n++)
                {
                    segment[n] = new Complex(samples[start + n], 0);
                }
                Fourier.Forward(segment, FourierOptions.Matlab);
                for (int k = 0; k < amplitudes.Length; k++)
                {
                    amplitudes[k] += 2 * segment[k].Magnitude / nfft;
                }
                segments++;
            }

            double startFrequency = m_Config.DoubleProperty("StartFrequency");
            double endFrequency = m_Config.DoubleProperty("EndFrequency");
            double binWidth = (double)m_SamplingFrequency / nfft;
            double minimum = Math.Log(m_Config.DoubleProperty("MinAmplitude"));
            double maximum = Math.Log(m_Config.IntProperty("MaxAmplitude"));
            int lastColor = m_Config.IntListProperty("CSA_Colors").Count - 1;
            List<pair<float, uint>> column = new List<pair<float, uint>> { new pair<float, uint>((float)startFrequency, 0) };
            for (int k = (int)Math.Ceiling(startFrequency / binWidth); k < amplitudes.Length && k * binWidth <= endFrequency; k++)
            {
                double level = (Math.Log(amplitudes[k] / segments) - minimum) / (maximum - minimum);
                uint color = (uint)Math.Round(Math.Max(0, Math.Min(1, level)) * lastColor);
                column.Add(new pair<float, uint>((float)Math.Min(endFrequency, (k + 0.5) * binWidth), color));
            }
            return column;
        }

        /// <summary>
        /// A restarted output count (a new display or recording) starts the calculation anew.
        /// </summary>
        protected override void NewOperationModeCallBack()
        {
            if (CurrentOutSampleNumber == 0)
            {
                m_Samples.Clear();
            }
        }

        /// <summary>
        /// Two-second epochs of 256-point spectra overlapping by half, 1 to 30 Hz, 0.5 to 50 uV in
        /// 256 colours, a minute on screen.
        /// </summary>
        private GFeatureConfig CreateDefaultConfiguration()
        {
            GFeatureConfig config = new GFeatureConfig();
            config.name = Name;
            config.description = "CSA";
            config.ViewerPaneName = "GViewerSpectrumPane";
            config.IntProperty("NFFT", 256);
            config.IntProperty("Blockoverlap", 0);
            config.IntProperty("Overlap", 128);
            config.FloatProperty("Epoch", 2);
            config.DoubleProperty("StartFrequency", 1);
            config.DoubleProperty("EndFrequency", 30);
            config.DoubleProperty("TimeOnScreen", 1);
            config.IntProperty("MaxAmplitude", 50);
            config.DoubleProperty("MinAmplitude", 0.5);
            config.StringProperty("DrawColors", "256");
            List<int> colors = new List<int>();
            CalculateCSAColorMap(colors, 256);
            config.IntListProperty("CSA_Colors", colors);
            config.PaneConfiguration.ChannelName = "CSA";
            config.PaneConfiguration.LabelYValues = new List<float> { 1, 10, 20, 30 };
            return config;
        }
    }
}
