using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using GFeatureViewer;
using Tests.Main;
using VALBEBEX;
using Xunit;

namespace Tests.Features
{
    /// <summary>
    /// What the CFM (NORSAVIK) and CSA (VALBEBEX) features compute from a test signal under their settings,
    /// and their dialogs. The features are made by their components, as the viewer makes them,
    /// and take the samples as the viewer hands them on.
    /// </summary>
    public class FeatureSettingsTests : FeatureViewerSetup
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private int m_FeatureNumber;

        private GFeature NewFeature(string component)
        {
            var feature = (GFeature)((GFeatureComponent)Configurator.GetGComponent(component)).CreateFeature(1, m_FeatureNumber++);
            feature.SetAcquisitionTaskDescription(Task());
            return feature;
        }

        /// <summary>
        /// The outputs of seconds of a sine of 50 uV at the frequency, handed on in blocks of 64.
        /// </summary>
        private static List<List<pair<float, uint>>> Outputs(GFeature feature, double frequency, double seconds)
        {
            int before = PageValues(feature.GetViewerPane()).Count;
            for (int start = 0; start < seconds * Rate; start += 64)
            {
                var block = new float[1, 64];
                for (int i = 0; i < 64; i++)
                    block[0, i] = Sine(frequency, 50, start + i);
                feature.AcceptValues(block, 64);
            }
            return PageValues(feature.GetViewerPane()).Skip(before).ToList();
        }

        private static void Apply(GFeature feature, Action<GFeatureConfig> settings)
        {
            settings(feature.GetConfiguration());
            feature.Configure(feature.GetConfiguration());
        }

        [Fact]
        public void TheCfmGivesTheMarginsItsPercentileEpochBandAndPatternsAskFor()
        {
            // 10 Hz of 50 uV, gained by the filter to about 51 uV; rectified, its 10th and 90th
            // percentile lie near sin(9 deg) and sin(81 deg) of that; one output per second
            List<List<pair<float, uint>>> outputs = Outputs(NewFeature("NORSAVIKComponent"), 10, 4);
            Assert.Equal(4, outputs.Count);
            Assert.All(outputs, o => Assert.InRange(o[0].first, 7, 8.5));
            Assert.All(outputs, o => Assert.InRange(o[1].first, 49.5, 51.5));

            // the 25th percentile, two-second epochs
            GFeature cfm = NewFeature("NORSAVIKComponent");
            Apply(cfm, c => { c.IntProperty("Percentile", 25); c.FloatProperty("EpochDuration", 2); });
            outputs = Outputs(cfm, 10, 4);
            Assert.Equal(2, outputs.Count);
            Assert.All(outputs, o => Assert.InRange(o[0].first, 18, 21));
            Assert.All(outputs, o => Assert.InRange(o[1].first, 45.5, 48.5));
            Assert.Equal(0.5, cfm.GetConfiguration().PaneConfiguration.SamplesPerSecond);

            // a band from 12 Hz leaves nothing of 10 Hz
            cfm = NewFeature("NORSAVIKComponent");
            Apply(cfm, c => { c.FloatProperty("LowestFrequency", 12); c.FloatProperty("HighestFrequency", 30); });
            Assert.All(Outputs(cfm, 10, 2), o => Assert.True(o[1].first < 0.5));

            // classified, the margins take the colour of the first visible pattern they meet
            cfm = NewFeature("NORSAVIKComponent");
            Apply(cfm, c =>
            {
                c.IntProperty("ClassifyCFMPattern", 1);
                c.StringListProperty("CL_PatternName").AddRange(new[] { "Hidden", "Low", "Continuous" });
                c.FloatListProperty("CL_LowerLevelFrom").AddRange(new[] { 5f, 0f, 5f });
                c.StringListProperty("CL_LowerLevelFromOperator").AddRange(new[] { ">", ">=", ">" });
                c.FloatListProperty("CL_LowerLevelTo").AddRange(new[] { 10f, 5f, 10f });
                c.StringListProperty("CL_LowerLevelToOperator").AddRange(new[] { "<", "<", "<" });
                c.FloatListProperty("CL_UpperLevelFrom").AddRange(new[] { 10f, 0f, 10f });
                c.StringListProperty("CL_UpperLevelFromOperator").AddRange(new[] { ">", ">=", ">" });
                c.FloatListProperty("CL_UpperLevelTo").AddRange(new[] { 100f, 10f, 100f });
                c.StringListProperty("CL_UpperLevelToOperator").AddRange(new[] { "<=", "<=", "<=" });
                c.IntListProperty("CL_ColormapIndex").AddRange(new[] { 100, 101, 102 });
                c.IntListProperty("CL_Visible").AddRange(new[] { 0, 1, 1 });
            });
            Assert.All(Outputs(cfm, 10, 2), o => Assert.Equal(new uint[] { 102, 102 }, o.Select(v => v.second)));
        }

        [Fact]
        public void TheCsaColumnShowsTheAmplitudeOfEachBinOfItsRangeInTheColourMap()
        {
            // 1 Hz bins from 1 to 30 Hz: the 10 Hz bin at the top of the map (50 uV), the others at its bottom
            List<List<pair<float, uint>>> columns = Outputs(NewFeature("VALBEBEXComponent"), 10, 4);
            Assert.Equal(2, columns.Count);
            Assert.Equal(new[] { 1f }.Concat(Enumerable.Range(1, 29).Select(k => k + 0.5f)).Concat(new[] { 30f }), columns[0].Select(v => v.first));
            Assert.Equal(Enumerable.Range(0, 31).Select(k => k == 10 ? 255u : 0u), columns[1].Select(v => v.second));

            // 2 Hz bins (NFFT 128) from 4 to 20 Hz, one-second epochs, up to 100 uV on the map
            GFeature csa = NewFeature("VALBEBEXComponent");
            Apply(csa, c =>
            {
                c.IntProperty("NFFT", 128);
                c.IntProperty("Overlap", 0);
                c.DoubleProperty("StartFrequency", 4);
                c.DoubleProperty("EndFrequency", 20);
                c.IntProperty("MaxAmplitude", 100);
                c.FloatProperty("Epoch", 1);
            });
            columns = Outputs(csa, 10, 4);
            Assert.Equal(4, columns.Count);
            Assert.Equal(new[] { 4f, 5, 7, 9, 11, 13, 15, 17, 19, 20 }, columns[0].Select(v => v.first));
            // log(50 / 0.5) / log(100 / 0.5) of the 255 steps
            Assert.Equal(new uint[] { 0, 0, 0, 0, 222, 0, 0, 0, 0, 0 }, columns[3].Select(v => v.second));
        }

        [Fact]
        public void TheCfmDialogAppliesItsSettingsWidensATooNarrowBandAndIsReadOnlyForUsers()
        {
            GFeature cfm = NewFeature("NORSAVIKComponent");
            cfm.UserRole = UserRoles.Administrator;
            var dialog = (Form)cfm.GetConfigurationDialog();
            dialog.Show();
            Assert.Equal(10, MainWindow.Find<NumericUpDown>(dialog, "num_Percentice").Value);
            MainWindow.Find<NumericUpDown>(dialog, "num_Percentice").Value = 25;
            MainWindow.Find<NumericUpDown>(dialog, "num_Epoch").Value = 2;
            MainWindow.Find<NumericUpDown>(dialog, "numTimeOnScreen").Value = 10;
            MainWindow.Find<Button>(dialog, "b_Apply").PerformClick();

            Assert.Equal(25, cfm.GetConfiguration().IntProperty("Percentile"));
            Assert.Equal(10, cfm.GetViewerPane().GetConfiguration().TimeOnScreen);
            List<List<pair<float, uint>>> outputs = Outputs(cfm, 10, 4);
            Assert.Equal(2, outputs.Count);
            Assert.InRange(outputs[0][0].first, 18, 21);

            // the band must be more than 4 Hz wide: a lowest frequency too close to the highest is lowered
            NumericUpDown lowest = MainWindow.Find<NumericUpDown>(dialog, "num_fu");
            MainWindow.Find<NumericUpDown>(dialog, "num_fo").Value = 10;
            lowest.Value = 8;
            string message = null;
            WithModal(IsMessageBox, f => message = MessageBoxText(f), () => typeof(Control).GetMethod("OnValidating", Any).Invoke(lowest, new object[] { new CancelEventArgs() }));
            Assert.Equal("Distance between Highest frequency and Lowest frequency must be greater than 4 Hz.", message);
            Assert.Equal(6, lowest.Value);

            dialog.Hide();
            cfm.UserRole = UserRoles.User;
            dialog.Show();
            Assert.False(MainWindow.Find<Button>(dialog, "b_Apply").Enabled);
            Assert.False(lowest.Enabled);
            dialog.Dispose();
        }

        [Fact]
        public void TheCsaDialogKeepsTheRangeBelowHalfTheRateAndTheStartBelowTheEndAndSetsTheColourMap()
        {
            var csa = (VALBEBEX.VALBEBEX)NewFeature("VALBEBEXComponent");
            var dialog = (Form)csa.GetConfigurationDialog();
            dialog.Show();
            NumericUpDown start = MainWindow.Find<NumericUpDown>(dialog, "numericStartFrequency");
            NumericUpDown end = MainWindow.Find<NumericUpDown>(dialog, "numericStopFrequency");
            MethodInfo validate = typeof(NumericUpDown).GetMethod("ValidateEditText", Any);
            end.Text = "200";
            validate.Invoke(end, null);
            Assert.Equal(127, end.Value);
            end.Value = 20;
            start.Text = "25";
            validate.Invoke(start, null);
            Assert.Equal(19, start.Value);
            MainWindow.Find<NumericUpDown>(dialog, "numericNFFT").Value = 128;

            // 64 colours instead of 256, confirmed in the colour map dialog
            MainWindow.Find<ComboBox>(dialog, "numericColor").SelectedItem = "64";
            WithModal(f => f is ColormapConfigDialog, f => MainWindow.Find<Button>(f, "m_OkButton").PerformClick(),
                      () => MainWindow.Find<Button>(dialog, "Colormap").PerformClick());
            MainWindow.Find<Button>(dialog, "buttonOK").PerformClick();

            GFeatureConfig config = csa.GetConfiguration();
            Assert.Equal(new[] { 19.0, 20.0 }, new[] { config.DoubleProperty("StartFrequency"), config.DoubleProperty("EndFrequency") });
            List<int> colors = config.IntListProperty("CSA_Colors");
            Assert.Equal(64, colors.Count);
            Assert.Equal(new[] { Color.Blue.ToArgb(), Color.Red.ToArgb() }, new[] { colors[0], colors[63] });
            Assert.Equal(64, csa.GetViewerPane().GetConfiguration().GetColorMap().Count);
            // the 20 Hz bin of 2 Hz holds nothing of a 10 Hz sine
            Assert.Equal(new[] { 19f, 20f }, Outputs(csa, 10, 2)[0].Select(v => v.first));
            dialog.Dispose();
        }

        [Fact]
        public void TheCsaDialogShowsAStoredEpochOfTwoSecondsWithItsNfftAndBlockOverlap()
        {
            var csa = (VALBEBEX.VALBEBEX)NewFeature("VALBEBEXComponent");
            Apply(csa, c => { c.FloatProperty("Epoch", 2); c.IntProperty("NFFT", 512); c.IntProperty("Blockoverlap", 200); });
            var dialog = (Form)csa.GetConfigurationDialog();
            dialog.Show();
            Assert.Equal(new decimal[] { 2, 512, 200 }, new[] { "numericEpoch", "numericNFFT", "numericBlockOverlap" }.Select(n => MainWindow.Find<NumericUpDown>(dialog, n).Value));
            dialog.Dispose();
        }

        /// <summary>
        /// Play, Pause and Play on the main tool strip with the simulator's 10 Hz sine of 50 uV at
        /// 256 Hz: Pause stops the viewer's transfer, and after Play the viewer's CFM on channel 1
        /// gives the margins a CFM computes from that sine.
        /// </summary>
        [Fact]
        public void AfterPauseAndPlayTheViewersCfmGivesTheMarginsComputedFromTheSignal()
        {
            float[] expected = Outputs(NewFeature("NORSAVIKComponent"), 10, 4).Last().Select(v => v.first).ToArray();
            using (var window = new MainWindow())
            {
                SelectTheSimulatorsSine(window);
                var viewer = (Viewer)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GFeatureViewer");
                window.Do(() => viewer.Configure(new ViewerConfiguration { SelectedFeatures = { new pair<int, string>(1, "0 NORSAVIKComponent") } }));
                GViewerPane pane = viewer.AvailableFeatures.Single().GetViewerPane();
                ToolStripItem play = window.ToolItem("PlayToolStripButton"), pause = window.ToolItem("PauseToolStripButton");

                window.Do(play.PerformClick);
                Thread.Sleep(2500);
                window.Do(pause.PerformClick);
                Assert.True(SpinWait.SpinUntil(() => !Field<DataTransfer>(viewer, "m_DataTransfer").IsBusy, 5000));
                int before = window.Get(() => PageValues(pane).Count);
                window.Do(play.PerformClick);
                Assert.True(SpinWait.SpinUntil(() => window.Get(() => PageValues(pane).Count) >= before + 6, 10000));
                window.Do(pause.PerformClick);

                window.AssertAnswered();
                Assert.All(window.Get(() => PageValues(pane).Skip(before).ToList()), o => Assert.Equal(expected, o.Select(v => v.first), (a, b) => Math.Abs(a - b) < 1e-3));
            }
        }

        /// <summary>
        /// Opens the settings of the viewer's CFM from its pane's context menu, sets the
        /// percentile (if given) and confirms; returns the percentile the dialog showed.
        /// </summary>
        private static decimal CfmPercentile(MainWindow window, Viewer viewer, decimal? percentile = null)
        {
            decimal shown = 0;
            window.Answer("Cerebral Function Monitor Configuration", f =>
            {
                NumericUpDown value = MainWindow.Find<NumericUpDown>(f, "num_Percentice");
                shown = value.Value;
                value.Value = percentile ?? shown;
                MainWindow.Find<Button>(f, "b_OK").PerformClick();
            });
            window.Do(() => viewer.AvailableFeatures.Single().GetViewerPane().ContextMenuStrip.Items[0].PerformClick());
            return shown;
        }

        /// <summary>
        /// Setups saved with the CFM at the 25th and at the 45th percentile, the CFM then set to
        /// 40: after a single Load Setup each, the viewer's CFM has that setup's percentile in its
        /// configuration and its dialog.
        /// </summary>
        [Fact]
        public void ASingleLoadSetupGivesTheViewersCfmTheSettingsOfTheLoadedSetup()
        {
            string first = Path.Combine(Dir, "first.xml"), second = Path.Combine(Dir, "second.xml");
            using (var window = new MainWindow())
            {
                window.EnterAdministratorMode();
                var viewer = (Viewer)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GFeatureViewer");
                window.Do(() => viewer.Configure(new ViewerConfiguration { SelectedFeatures = { new pair<int, string>(1, "0 NORSAVIKComponent") } }));
                CfmPercentile(window, viewer, 25);
                window.ChooseFile(first);
                window.Click("SaveSetupAsToolStripMenuItem");
                CfmPercentile(window, viewer, 45);
                window.ChooseFile(second);
                window.Click("SaveSetupAsToolStripMenuItem");
                CfmPercentile(window, viewer, 40);

                foreach (var setup in new[] { Tuple.Create(first, 25), Tuple.Create(second, 45) })
                {
                    window.ChooseFile(setup.Item1);
                    window.Click("LoadSetupToolStripMenuItem");
                    Assert.Equal(setup.Item2, window.Get(() => viewer.AvailableFeatures.Single().GetConfiguration().IntProperty("Percentile")));
                    Assert.Equal(setup.Item2, CfmPercentile(window, viewer));
                }
                window.AssertAnswered();
            }
        }
    }
}
