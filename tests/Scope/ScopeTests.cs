using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AxgSCOPE_qtLib;
using Bravofen.GScope.Common;
using Bravofen.GScope.Common.VectorScope;
using Bravofen.GScope.WinForms;
using gSCOPE_qtLib;
using SDInet;
using Xunit;
using AutoScaleMode = Bravofen.GScope.Common.SampledScope.AutoScaleMode;
using Marker = Bravofen.GScope.Common.SampledScope.Marker;
using SampledScope = Bravofen.GScope.WinForms.SampledScope;
using VectorScope = Bravofen.GScope.WinForms.VectorScope;

namespace Tests.Scope
{
  public class ScopeTests
  {
    /// <summary>
    /// Ids are set before Initialize, and the Sdi is then found under subsysId and subsysId +
    /// "_uid". DoEvents lets pending window messages run before the test goes on.
    /// </summary>
    private static T Show<T>(T scope, string subsysId) where T : GScopeControl
    {
      var form = new Form();
      scope.SubsysId = subsysId;
      scope.UniqueId = subsysId + "_uid";
      scope.Dock = DockStyle.Fill;
      form.Controls.Add(scope);
      form.Show();
      scope.Initialize();
      Application.DoEvents();
      return scope;
    }

    // The renderer item the scope's drawing module shows.
    private static object RootItem(GScopeControl scope)
    {
      // Single: the scope must hold exactly one drawing module.
      return scope.Controls.OfType<AxScopeDrawingModuleImpl>().Single().RootItem;
    }

    [Fact]
    public void SampledScopeSendsSamplesAndMarkersToTheSdi()
    {
      var scope = Show(new SampledScope { ChannelCount = 2, SamplingRate = 256, FrameSize = 4 }, "ss_data");
      scope.SetChannelNames(new Dictionary<uint, string[]> { { 0, new[] { "Fz" } }, { 1, new[] { "Cz" } } });
      var data = new float[,] { { 1, 2, 3, 9 }, { 4, 5, 6, 9 } };
      // Only the first 3 of the 4 columns are passed on, so the 9s never reach the Sdi.
      scope.SetData(1.5, data, 3, 3600, new[] { new Marker(1, 2, 7) });

      ScopeData sdi = ScopeDataRegistry.Find("ss_data", "ss_data_uid");
      Assert.Equal(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } }, sdi.Data);
      Assert.Equal(1.5, sdi.RelativeTime);
      Assert.Equal(3600, sdi.TimeOfDay);
      Assert.Equal(new[] { new Marker(1, 2, 7) }, sdi.Markers);
      Assert.Equal(new[] { "Cz" }, scope.GetChannelNames(1)[1]);
      Assert.IsType<SampledScopeStandIn>(RootItem(scope));
      scope.FindForm().Close();
    }

    [Fact]
    public void DisplaySettingsReadBackFromTheRenderer()
    {
      var scope = Show(new SampledScope { ChannelCount = 4 }, "ss_display");
      var renderer = (SampledScopeStandIn)RootItem(scope);

      Assert.Equal(5.0, scope.SetDisplayedTime(5.0));
      Assert.Equal(5.0, scope.GetDisplayedTime());
      scope.SetZoomFactors(new Dictionary<uint, double> { { 2, 0.5 } });
      scope.AutoScale(AutoScaleMode.OffsetOnly);
      scope.AutoScaleContinuous(true);
      scope.ChannelCount = 6;
      Assert.Equal(3u, scope.SetDisplayedChannelsCount(3));
      scope.SetDrawMarkers(false);

      Assert.Equal(0.5, renderer.ZoomFactors[2]);
      Assert.Equal("Offset", renderer.Autoscale);
      Assert.True(renderer.ContinuousAutoscale);
      Assert.Equal(6, ScopeDataRegistry.Find("ss_display", "ss_display_uid").ChannelCount);
      Assert.Equal(3u, scope.GetDisplayedChannelsCount());
      Assert.False(scope.GetDrawMarkers());
      scope.FindForm().Close();
    }

    [Fact]
    public void VectorScopeIsUpdatedAndGivenFrames()
    {
      var scope = Show(new VectorScope(), "vs_frames");
      var plots = new List<PlotConfiguration>
      {
        new PlotConfiguration { Channels = new List<ChannelConfiguration> { new ChannelConfiguration(0, DataDisplayType.DataMinMax), new ChannelConfiguration(1, DataDisplayType.SignificanceMinMax) } },
        new PlotConfiguration { Channels = new List<ChannelConfiguration> { new ChannelConfiguration(2, DataDisplayType.DataMinMax) } },
      };
      scope.Update(128, 2, -1, plots);
      scope.SetPlotName(1, "C3");
      scope.SetData(0.25f, new float[,] { { 1, 2 }, { 3, 4 }, { 5, 6 } }, new[] { 1, 0, 1 });

      ScopeData sdi = ScopeDataRegistry.Find("vs_frames", "vs_frames_uid");
      // Per channel, the index of its plot: channels 0 and 1 are in plot 0, channel 2 in plot 1.
      Assert.Equal(new[] { 0, 0, 1 }, sdi.ChannelAxesConfig);
      // Display type per channel: DataMinMax gives 1 and SignificanceMinMax gives 2.
      Assert.Equal(new[] { 1, 2, 1 }, sdi.ChannelDisplayTypes);
      Assert.Equal(new double[,] { { 1, 2 }, { 3, 4 }, { 5, 6 } }, sdi.Data);
      // The flags as passed: channel 1 was not updated in this frame.
      Assert.Equal(new[] { 1, 0, 1 }, sdi.UpdatedChannels);
      Assert.Equal(0.25f, sdi.Time);
      Assert.Equal(new[] { "C3" }, scope.GetPlotNames(1)[1]);
      Assert.IsType<VectorScopeStandIn>(RootItem(scope));
      scope.FindForm().Close();
    }

    [Fact]
    public void ParsedMontageIsHandedToTheScope()
    {
      var scope = Show(new SampledScope(), "ss_montage");
      const string definition = "<montage><channel name=\"Fp1\" /></montage>";
      scope.SetMontage(Montage.Parse(definition));

      var montage = ((SampledScopeStandIn)RootItem(scope)).Montage;
      Assert.Equal(definition, montage.COMgetSerializedMontageInformation());
      scope.FindForm().Close();
    }

    [Fact]
    public void MontageThatIsNoXmlIsAFormatError()
    {
      Assert.Throws<FormatException>(() => Montage.Parse("Fp1;Fp2"));
    }

    [Fact]
    public void VectorFrameOfTheWrongShapeIsRejected()
    {
      var scope = Show(new VectorScope { VectorSize = 4 }, "vs_shape");
      // A 24×3 frame does not fit a vector size of 4 and is refused with ArgumentException.
      Assert.Throws<ArgumentException>(() => scope.SetData(0f, new float[24, 3], new int[24]));
      scope.FindForm().Close();
    }

    [Fact]
    public void UninitializeReleasesTheSdi()
    {
      var scope = Show(new SampledScope(), "ss_release");
      Assert.NotNull(ScopeDataRegistry.Find("ss_release", "ss_release_uid"));
      scope.Uninitialize();
      // Uninitialize takes the Sdi out of the registry.
      Assert.Null(ScopeDataRegistry.Find("ss_release", "ss_release_uid"));
      Assert.False(scope.Initialized);
      scope.FindForm().Close();
    }
  }
}
