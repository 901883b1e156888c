using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FendaRel;
using GFeaturePanes;
using Xunit;

namespace Tests.Features
{
    public class FeatureViewerTests : FeatureViewerSetup
    {
        [Fact]
        public void FeaturesComputedLiveAreDrawnInTheirValuesSpectrumAndBarPanes()
        {
            ShowFeatures("0 NORSAVIKComponent", "1 VALBEBEXComponent", "2 NORSAVIKComponent");
            // the CFMs show a minute, the second one as bars
            Feature(0).GetConfiguration().DoubleProperty("TimeOnScreen", 1);
            Feature(2).GetConfiguration().DoubleProperty("TimeOnScreen", 1);
            Feature(2).GetConfiguration().ViewerPaneName = "GViewerBarPane";
            Viewer.Configure(Viewer.GetConfiguration());
            DataBuffer buffer = SignalBuffer();
            Viewer.OperationMode = OperationModes.StreamRunning;
            Viewer.StartDisplayHandler();
            Stream(buffer, 6, n => Sine(10, 50, n));
            Viewer.StopReplayHandler();

            GViewerPane[] panes = Viewer.AvailableFeatures.Select(f => f.GetViewerPane()).ToArray();
            Assert.Equal(new[] { typeof(GViewerValuesPane), typeof(GViewerSpectrumPane), typeof(GViewerBarPane) }, panes.Select(p => p.GetType()));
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
                Assert.Equal(drawn[feature].Select(o => o.Select(v => v.first + "/" + v.second)), replayed.Select(o => o.Select(v => v.first + "/" + v.second)));
            }
            Assert.NotEmpty(RowsOf(Feature(1).GetViewerPane(), Color.Red));

            // closing the file gives back the features shown before
            Viewer.OperationMode = OperationModes.PlayPausedEndOfSource;
            Viewer.OperationMode = OperationModes.Idle;
            Assert.Equal(live, Viewer.AvailableFeatures);
            Assert.Equal(live.Select(f => f.GetViewerPane()), Viewer.GetDisplayForm().Controls[0].Controls.Cast<GViewerPane>());
        }

        [Fact]
        public void AFileRecordedWithoutFeaturesReplaysWithNone()
        {
            int markerId;
            string file = Record(out markerId);
            ShowFeatures("0 NORSAVIKComponent");

            Io.SetReplayFilename(file);
            Io.InitReplay();

            Assert.Empty(Viewer.AvailableFeatures);
            Assert.Empty(Viewer.GetDisplayForm().Controls[0].Controls);
        }
    }
}
