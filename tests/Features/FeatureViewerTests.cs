using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DAQ;
using FendaRel;
using GFeaturePanes;
using GFeatureViewer;
using Tests.Main;
using Xunit;

namespace Tests.Features
{
    public class FeatureViewerTests : FeatureViewerSetup
    {
        [Fact]
        public void FeaturesComputedLiveAreDrawnInTheirValuesSpectrumAndBarPanes()
        {
            // Positions 0 and 2 become CFM panes and position 1 a CSA pane, as the pane types
            // asserted below show.
            ShowFeatures("0 NORSAVIKComponent", "1 VALBEBEXComponent", "2 NORSAVIKComponent");
            // the CFMs show a minute, the second one as bars
            Feature(0).GetConfiguration().DoubleProperty("TimeOnScreen", 1);
            Feature(2).GetConfiguration().DoubleProperty("TimeOnScreen", 1);
            Feature(2).GetConfiguration().ViewerPaneName = "GViewerBarPane";
            // Hands the edited configuration objects to the viewer before streaming starts.
            Viewer.Configure(Viewer.GetConfiguration());
            DataBuffer buffer = SignalBuffer();
            Viewer.OperationMode = OperationModes.StreamRunning;
            Viewer.StartDisplayHandler();
            Stream(buffer, 6, n => Sine(10, 50, n));
            Viewer.StopReplayHandler();

            GViewerPane[] panes = Viewer.AvailableFeatures.Select(f => f.GetViewerPane()).ToArray();
            Assert.Equal(new[] { typeof(GViewerValuesPane), typeof(GViewerSpectrumPane), typeof(GViewerBarPane) }, panes.Select(p => p.GetType()));
            // The display form holds the panes in feature order.
            Assert.Equal(panes, Viewer.GetDisplayForm().Controls[0].Controls.Cast<GViewerPane>());
            // one CFM output per second once the first two-second block is filtered, a CSA column per two seconds
            Assert.InRange(PageValues(panes[0]).Count, 4, 6);
            Assert.Equal(3, PageValues(panes[1]).Count);
            Assert.NotEmpty(RowsOf(panes[0], Color.Black));
            Assert.NotEmpty(RowsOf(panes[2], Color.Black));
            // the 10 Hz band of the CSA columns has the colour of the highest amplitude, the rest the lowest
            List<float> band = panes[1].TranslateToGraphicsCoordinates(new List<float> { 10.5f, 9.5f });
            Assert.All(RowsOf(panes[1], Color.Red), y => Assert.InRange(y, band[0], band[1]));
            Assert.NotEmpty(RowsOf(panes[1], Color.Red));
            Assert.NotEmpty(RowsOf(panes[1], Color.Blue));
        }

        [Fact]
        public void FeaturesSavedWithARecordingAreListedAndReplayedFromTheFile()
        {
            List<List<List<pair<float, uint>>>> drawn;
            // drawn holds each feature's page outputs as they were drawn live, for comparison with
            // the replay.
            string file = RecordFeatures(6, out drawn);
            List<GFeature> live = Viewer.AvailableFeatures.ToList();

            Io.SetReplayFilename(file);
            Io.InitReplay();

            // the file's features replace the shown ones and their pages show the stored outputs
            Assert.Equal(new[] { "CFM", "CSA" }, Viewer.AvailableFeatures.Select(f => f.Name));
            for (int feature = 0; feature < 2; feature++)
            {
                List<List<pair<float, uint>>> replayed = PageValues(Feature(feature).GetViewerPane());
                Assert.NotEmpty(drawn[feature]);
                // Each pair is compared as "first/second" text, so the comparison does not rely on
                // pair equality.
                Assert.Equal(drawn[feature].Select(o => o.Select(v => v.first + "/" + v.second)), replayed.Select(o => o.Select(v => v.first + "/" + v.second)));
            }
            Assert.NotEmpty(RowsOf(Feature(1).GetViewerPane(), Color.Red));

            // closing the file gives back the features shown before
            Viewer.OperationMode = OperationModes.PlayPausedEndOfSource;
            Viewer.OperationMode = OperationModes.Idle;
            // These are the same feature instances as before the replay, and their panes are back
            // on the form.
            Assert.Equal(live, Viewer.AvailableFeatures);
            Assert.Equal(live.Select(f => f.GetViewerPane()), Viewer.GetDisplayForm().Controls[0].Controls.Cast<GViewerPane>());
        }

        [Fact]
        public void AFileRecordedWithoutFeaturesReplaysWithNone()
        {
            int markerId;
            // This file holds no features, so the feature shown afterwards must not survive the
            // replay.
            string file = Record(out markerId);
            ShowFeatures("0 NORSAVIKComponent");

            Io.SetReplayFilename(file);
            Io.InitReplay();

            Assert.Empty(Viewer.AvailableFeatures);
            Assert.Empty(Viewer.GetDisplayForm().Controls[0].Controls);
        }

        [Fact]
        public void FeaturesChosenInTheSettingsMenuAreComputedKeptInTheSetupAndRemoved()
        {
            string setup = Path.Combine(Dir, "setup.xml");
            using (var window = new MainWindow())
            {
                SelectTheSimulatorsSine(window);
                // the CFM on channel 1, the CSA on channel 2
                window.Answer("Feature Viewer Configuration", f =>
                {
                    foreach (string feature in new[] { "CFM", "CSA" })
                    {
                        MainWindow.Find<ListBox>(f, "m_AvailableChannelsListBox").SelectedIndex = feature == "CFM" ? 0 : 1;
                        ComboBox features = MainWindow.Find<ComboBox>(f, "m_FeatureComboBox");
                        features.SelectedIndex = features.FindStringExact(feature);
                        MainWindow.Find<Button>(f, "m_AddButton").PerformClick();
                    }
                    MainWindow.Find<Button>(f, "m_OkButton").PerformClick();
                });
                window.Click("Features...");
                var viewer = (Viewer)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("GFeatureViewer");
                GViewerPane[] panes = viewer.AvailableFeatures.Select(f => f.GetViewerPane()).ToArray();
                Assert.Equal(new[] { typeof(GViewerValuesPane), typeof(GViewerSpectrumPane) }, panes.Select(p => p.GetType()));

                window.Click("PlayToolStripMenuItem");
                // Polls for up to 10 s until every pane has at least two outputs. Panes are read
                // through window.Get.
                Assert.True(SpinWait.SpinUntil(() => window.Get(() => panes.All(p => PageValues(p).Count >= 2)), 10000));
                window.Click("PauseToolStripMenuItem");
                List<List<pair<float, uint>>>[] values = window.Get(() => panes.Select(p => PageValues(p).ToList()).ToArray());
                // a 10 Hz sine of 50 uV: the CFM margins near sin(9 deg) and sin(81 deg) of it, the CSA's 10 Hz bin at the top of the map
                Assert.All(values[0], o => Assert.InRange(o[0].first, 7, 8.5));
                Assert.All(values[0], o => Assert.InRange(o[1].first, 49.5, 51.5));
                // The CSA column has 31 bins, 0 to 30 Hz. Only bin 10 is at the top value 255 and
                // every other bin is 0.
                Assert.Equal(Enumerable.Range(0, 31).Select(k => k == 10 ? 255u : 0u), values[1][1].Select(v => v.second));

                // Set up before Save Setup As, which asks for the file name.
                window.ChooseFile(setup);
                window.Click("SaveSetupAsToolStripMenuItem");
                // The CFM is removed only after the setup is saved, so the file still holds both
                // features.
                window.Answer("Feature Viewer Configuration", f =>
                {
                    MainWindow.Find<ListBox>(f, "m_SelectedFeaturesListBox").SelectedIndex = 0;
                    MainWindow.Find<Button>(f, "m_RemoveButton").PerformClick();
                    MainWindow.Find<Button>(f, "m_OkButton").PerformClick();
                });
                window.Click("Features...");

                window.AssertAnswered();
                Assert.Equal(new[] { panes[1] }, window.Get(() => viewer.GetDisplayForm().Controls[0].Controls.Cast<GViewerPane>().ToArray()));
            }
            // Read after the window is closed. Channel 1 carries the CFM component and channel 2
            // the CSA component.
            Assert.Matches(@"<first>1</first>\s*<second>0 NORSAVIKComponent</second>\s*</\w+>\s*<\w+>\s*<first>2</first>\s*<second>1 VALBEBEXComponent</second>", File.ReadAllText(setup));
        }
    }
}
