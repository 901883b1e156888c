using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FendaRel;
using GFeaturePanes;

namespace NORSAVIK
{
    /// <summary>
    /// The CFM feature of one channel: per epoch the lower and upper margin of the filtered,
    /// rectified signal (CFMcalculator), drawn as two lines on a logarithmic scale. With pattern
    /// classification on, both take the colour of the first pattern whose levels they meet.
    /// </summary>
    public class NORSAVIK : GFeature
    {
        private CFMcalculator m_Calculator;
        private NORSAVIKDialog m_Dialog;
        private int m_ChannelIndex;
        private int m_EpochSamples;

        public NORSAVIK(GFeatureComponent component) : base(component)
        {
            Name = "CFM";
            m_Config = CreateDefaultConfiguration();
            m_ContextMenu = new ContextMenuStrip();
            m_ContextMenu.Items.Add("Settings...", null, (sender, e) => GetConfigurationDialog().ShowDialog());
            CreatePane(m_Config.ViewerPaneName);
            m_ViewerPane.Config(m_Config.PaneConfiguration);
        }

        /// <summary>
        /// The pane the configuration names, e.g. bars instead of lines.
        /// </summary>
        private void CreatePane(string viewerPaneName)
        {
            m_ViewerPane = GViewerPaneFactory.GetPaneByName(viewerPaneName, this);
            m_ViewerPane.ContextMenuStrip = m_ContextMenu;
        }

        /// <summary>
        /// A feature with the same settings, shared as the component shares them (a cloned
        /// GFeatureConfig lacks the list settings).
        /// </summary>
        public override object Clone()
        {
            NORSAVIK clone = new NORSAVIK(m_Component);
            clone.Configure(m_Config);
            return clone;
        }

        public override GComponentForm GetConfigurationDialog()
        {
            if (m_Dialog == null)
            {
                m_Dialog = new NORSAVIKDialog(this);
            }
            return m_Dialog;
        }

        /// <summary>
        /// Takes the settings, shows them on the pane they name and starts the calculation anew.
        /// </summary>
        public override void Configure(GFeatureConfig config)
        {
            if (config.ViewerPaneName != m_ViewerPane.GetType().Name)
            {
                CreatePane(config.ViewerPaneName);
            }
            base.Configure(config);
            float epoch = m_Config.FloatProperty("EpochDuration");
            m_Config.OutSamplesPerSecond = 1 / epoch;
            m_Config.PaneConfiguration.SamplesPerSecond = 1.0 / epoch;
            m_Config.PaneConfiguration.TimeOnScreen = (int)Math.Ceiling(m_Config.DoubleProperty("TimeOnScreen"));
            m_ViewerPane.Config(m_Config.PaneConfiguration);
            InitializeCalculation();
        }

        public override void SetAcquisitionTaskDescription(AcquisitionTaskDescription taskDescription)
        {
            base.SetAcquisitionTaskDescription(taskDescription);
            InitializeCalculation();
        }

        /// <summary>
        /// A new calculator for the channel's rate and the settings; none while the rate is not
        /// known yet.
        /// </summary>
        public void InitializeCalculation()
        {
            if (m_Calculator != null)
            {
                m_Calculator.Dispose();
                m_Calculator = null;
            }
            AcquisitionTaskDescription task = m_Config.GetAcquisitionTaskDescription();
            if (task == null)
            {
                return;
            }
            m_ChannelIndex = task.ChannelProperties.FindIndex(properties => properties.LogicalChannelNumber == m_Config.ChannelToObserve);
            m_EpochSamples = (int)Math.Round(m_Config.FloatProperty("EpochDuration") * task.SamplingFrequency);
            m_Calculator = new CFMcalculator();
            m_Calculator.percentile = (short)m_Config.IntProperty("Percentile");
            m_Calculator.init(task.SamplingFrequency, m_Config.FloatProperty("LowestFrequency"), m_Config.FloatProperty("HighestFrequency"));
            if (m_Config.IntProperty("ClassifyCFMPattern") != 0)
            {
                List<string> names = m_Config.StringListProperty("CL_PatternName");
                for (int i = 0; i < names.Count; i++)
                {
                    _CFM_PATTERN pattern = new _CFM_PATTERN();
                    pattern.PatternName = names[i];
                    pattern.LowerLevelFrom = m_Config.FloatListProperty("CL_LowerLevelFrom")[i];
                    pattern.LowerLevelFromOperator = m_Config.StringListProperty("CL_LowerLevelFromOperator")[i];
                    pattern.LowerLevelTo = m_Config.FloatListProperty("CL_LowerLevelTo")[i];
                    pattern.LowerLevelToOperator = m_Config.StringListProperty("CL_LowerLevelToOperator")[i];
                    pattern.UpperLevelFrom = m_Config.FloatListProperty("CL_UpperLevelFrom")[i];
                    pattern.UpperLevelFromOperator = m_Config.StringListProperty("CL_UpperLevelFromOperator")[i];
                    pattern.UpperLevelTo = m_Config.FloatListProperty("CL_UpperLevelTo")[i];
                    pattern.UpperLevelToOperator = m_Config.StringListProperty("CL_UpperLevelToOperator")[i];
                    pattern.ColormapIndex = m_Config.IntListProperty("CL_ColormapIndex")[i];
                    pattern.Visible = m_Config.IntListProperty("CL_Visible")[i] == 1;
                    m_Calculator.AddPatternToClassifier(pattern);
                }
            }
        }

        /// <summary>
        /// Each completed epoch of the observed channel goes to the pane as its two margins.
        /// </summary>
        public override void AcceptValues(float[,] values, int numberOfSamples)
        {
            if (m_Calculator == null || m_ChannelIndex < 0)
            {
                return;
            }
            List<double> samples = new List<double>(numberOfSamples);
            for (int i = 0; i < numberOfSamples; i++)
            {
                samples.Add(values[m_ChannelIndex, i]);
            }
            List<double> margins = new List<double>();
            m_Calculator.calculate(samples, m_EpochSamples, margins);
            for (int i = 0; i < margins.Count; i += 2)
            {
                int colorMapEntry = m_Config.IntProperty("ClassifyCFMPattern") != 0 ? m_Calculator.classify(margins[i], margins[i + 1]) : -1;
                uint color = colorMapEntry < 0 ? 0u : (uint)colorMapEntry;
                m_ViewerPane.AddValues(new List<pair<float, uint>> { new pair<float, uint>((float)margins[i], color), new pair<float, uint>((float)margins[i + 1], color) });
                CurrentOutSampleNumber++;
            }
        }

        /// <summary>
        /// A restarted output count (a new display or recording) starts the calculation anew.
        /// </summary>
        protected override void NewOperationModeCallBack()
        {
            if (CurrentOutSampleNumber == 0)
            {
                InitializeCalculation();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_Calculator != null)
            {
                m_Calculator.Dispose();
            }
        }

        /// <summary>
        /// One-second epochs, the 10th and 90th percentile, 2 to 15 Hz, no pattern classification,
        /// an hour on screen from 1 to 100 uV.
        /// </summary>
        private GFeatureConfig CreateDefaultConfiguration()
        {
            GFeatureConfig config = new GFeatureConfig();
            config.name = Name;
            config.description = "CFM";
            config.ViewerPaneName = "GViewerValuesPane";
            config.IntProperty("Percentile", 10);
            config.FloatProperty("EpochDuration", 1);
            config.FloatProperty("LowestFrequency", 2);
            config.FloatProperty("HighestFrequency", 15);
            config.IntProperty("ClassifyCFMPattern", 0);
            config.DoubleProperty("TimeOnScreen", 60);
            foreach (string key in new[] { "CL_PatternName", "CL_LowerLevelFromOperator", "CL_LowerLevelToOperator", "CL_UpperLevelFromOperator", "CL_UpperLevelToOperator" })
            {
                config.StringListProperty(key, new List<string>());
            }
            foreach (string key in new[] { "CL_LowerLevelFrom", "CL_LowerLevelTo", "CL_UpperLevelFrom", "CL_UpperLevelTo" })
            {
                config.FloatListProperty(key, new List<float>());
            }
            config.IntListProperty("CL_ColormapIndex", new List<int>());
            config.IntListProperty("CL_Visible", new List<int>());
            config.OutSamplesPerSecond = 1;

            GViewerPaneConfig pane = config.PaneConfiguration;
            pane.ChannelName = "CFM";
            pane.LogarithmicDisplay = true;
            pane.MinValue = 1;
            pane.MaxValue = 100;
            pane.LabelYValues = new List<float> { 1, 10, 100 };
            pane.GridYValues = new List<float> { 5, 10, 25, 50 };
            pane.SamplesPerSecond = 1;
            pane.TimeOnScreen = 60;
            return config;
        }
    }
}
