using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FendaRel;
using SDInet;
using Tests.Framework;
using Xunit;
using ScopeControl = Bravofen.GScope.WinForms.SampledScope;
using Viewer = global::RawDataScope.RawDataScopeComponent;

namespace Tests.RawDataScope
{
    /// <summary>
    /// xUnit makes a new instance, and so a new viewer and main window, for each test and disposes
    /// it after that test.
    /// </summary>
    public class RawDataScopeTests : IDisposable
    {
        /// <summary>
        /// Lets reflection reach members whatever their visibility, such as GetScopeModule and
        /// ScrollBar.OnScroll.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly GComponentConfigurator _configurator;
        private readonly Viewer _viewer;
        private readonly ReplaySource _replay;
        private readonly Form _mainForm;
        private readonly ScopeControl _scope;

        /// <summary>
        /// Loads the simulator, the viewer and a replay source behind the licence check and hosts
        /// the viewer as the main program does: its window a child of the main window, its tool
        /// strip on the main window.
        /// </summary>
        public RawDataScopeTests()
        {
            // This is also done in Dispose, so each test begins and ends with it whatever ran
            // before.
            BehindLicence.ForgetEarlierViewers();
            _configurator = BehindLicence.Load(
                BehindLicence.Description("DAQSimulator", "DAQSimulator.dll", "DAQSimulator.DAQSimulatorComponent", GComponentClassification.DataConnector),
                BehindLicence.Description("RawDataScope", "RawDataScope.dll", "RawDataScope.RawDataScopeComponent", GComponentClassification.Undefined),
                BehindLicence.Description("Replay", System.IO.Path.GetFileName(typeof(ReplaySource).Assembly.Location), typeof(ReplaySource).FullName, GComponentClassification.IoGComponent));
            _viewer = (Viewer)_configurator.GetGComponent("RawDataScope");
            _replay = (ReplaySource)_configurator.GetGComponent("Replay");
            _viewer.SetConfigDirectory(AppDomain.CurrentDomain.BaseDirectory);
            _configurator.InitializeGComponent("RawDataScope");
            _configurator.InitializeGComponent("DAQSimulator");

            // Wide enough for the whole tool strip: under Mono a combo box in the overflow gets no data binding.
            _mainForm = new Form { IsMdiContainer = true, MainMenuStrip = new MenuStrip(), Width = 1000 };
            _mainForm.Controls.Add(_mainForm.MainMenuStrip);
            _mainForm.Controls.Add(_viewer.GetToolStrip());
            Form display = _viewer.GetDisplayForm();
            // MdiParent only accepts a form with IsMdiContainer set, which is why the main window
            // is made one.
            display.MdiParent = _mainForm;
            _mainForm.Show();
            display.Show();
            // Single fails unless exactly one control of that name exists anywhere below the
            // display form.
            _scope = (ScopeControl)display.Controls.Find("rawDataScope", true).Single();
            // Every test starts from Idle; the replay tests switch mode in OpenReplay.
            _viewer.OperationMode = OperationModes.Idle;
        }

        public void Dispose()
        {
            // The viewer is set back to Idle before its windows are disposed.
            _viewer.OperationMode = OperationModes.Idle;
            // Disposed, not only closed: a form left to the finalizer reaches GDI+ after the test
            // domain has shut it down.
            _mainForm.Dispose();
            BehindLicence.ForgetEarlierViewers();
        }

        /// <summary>
        /// Looked up anew on each read, so it gives whatever the scope last handed over.
        /// </summary>
        private ScopeData Sdi
        {
            get { return ScopeDataRegistry.Find(_scope.SubsysId, _scope.UniqueId); }
        }

        /// <summary>
        /// The cast throws if the module is of another type.
        /// </summary>
        private gSCOPE_qtLib.SampledScopeStandIn Renderer
        {
            get { return (gSCOPE_qtLib.SampledScopeStandIn)typeof(global::Bravofen.GScope.WinForms.GScopeControl).GetMethod("GetScopeModule", Any).Invoke(_scope, null); }
        }

        /// <summary>
        /// Opens a replay of 4 s at 100 Hz of 2 channels holding value(channel, sample), paged by 1 s.
        /// </summary>
        private ReplayBuffer OpenReplay(Func<int, long, float> value)
        {
            // 400 samples at 100 Hz make 4 s, numbered 0..399.
            var buffer = new ReplayBuffer(100, 2, 400, value);
            _replay.Buffer = buffer;
            DataBufferController.SignalNewDataBufferReady(buffer);
            // A page of 1 s is 100 samples at 100 Hz.
            _viewer.XAxisScalingChangedHandler(1f);
            _viewer.OperationMode = OperationModes.PlayPausedEndOfSource;
            return buffer;
        }

        [Fact]
        public void LiveSamplesOfTheSimulatorReachTheScopeAndPauseAndGoOn()
        {
            var simulator = (DAQDeviceGComponent)_configurator.GetGComponent("DAQSimulator");
            DeviceInfo device = simulator.ScanDevices();
            device.DeviceNames = new List<string> { "Serial Number 1" };
            simulator.SelectedDevices(device);

            _viewer.OperationMode = OperationModes.StreamRunning;
            _viewer.StartDisplayHandler();
            simulator.StartSynchronDataAcquisition();
            // The sleep after stopping gives the last samples time to reach the scope before they
            // are read.
            Thread.Sleep(500);
            simulator.StopSynchronDataAcquisition();
            Thread.Sleep(200);

            // 16 channels of 1 uV, 1 Hz at 128 Hz from the start of the display.
            ScopeData sdi = Sdi;
            Assert.Equal(16, sdi.Data.GetLength(0));
            // The frame start as a sample number: a relative time of 0.5 s gives 64 at 128 Hz.
            long position = (long)Math.Round(sdi.RelativeTime * 128);
            Assert.True(position > 0);
            // Sample s of the frame is sample position + s of a 1 Hz sine, so its phase is
            // 2π(position + s)/128. It is checked to 3 decimals on channel 15, the last of 16.
            for (int s = 0; s < sdi.Data.GetLength(1); s++)
                Assert.Equal(Math.Sin(2 * Math.PI * (position + s) / 128), sdi.Data[15, s], 3);

            _viewer.OperationMode = OperationModes.Idle;
            _viewer.PauseDisplayHandler();
            // Pausing while Idle leaves the scope with no samples.
            Assert.Null(Sdi.Data);

            _viewer.OperationMode = OperationModes.StreamRunning;
            _viewer.StartDisplayHandler();
            simulator.StartSynchronDataAcquisition();
            Thread.Sleep(300);
            simulator.StopSynchronDataAcquisition();
            Thread.Sleep(200);
            _viewer.OperationMode = OperationModes.Idle;
            // After going on, samples reach the scope again.
            Assert.NotNull(Sdi.Data);
        }

        [Fact]
        public void AReplayIsPagedJumpedInAndItsMarkersListed()
        {
            var description = new AsynchronSignalDescription { Name = "Stimulus", Description = "Light flash", Color = 0x00FF00 };
            AsynchronSignalController.GetInstance().RegisterSignalDescription(this, new List<AsynchronSignalDescription> { description });
            // At 100 Hz, 2.5 s is sample 250.
            _replay.Signals.Add(new AsynchronSignal(description.ID, TimeSpan.FromSeconds(2.5), 250, 1));
            // Each value encodes channel and sample as 1000 × channel + sample: 1099 is channel 1,
            // sample 99.
            OpenReplay((c, s) => 1000 * c + s);

            // The first page holds samples 0..99.
            Assert.Equal(100, Sdi.Data.GetLength(1));
            Assert.Equal(0, Sdi.Data[0, 0]);
            Assert.Equal(1099, Sdi.Data[1, 99]);

            // Scrolling to the next page.
            ScrollBar scrollBar = (ScrollBar)_viewer.GetDisplayForm().Controls.Find("horizontalScrollBar", true).Single();
            // OnScroll raises Scroll as a user's scroll would. Ending the scroll at 10 shows the
            // second page, from sample 100.
            typeof(ScrollBar).GetMethod("OnScroll", Any).Invoke(scrollBar, new object[] { new ScrollEventArgs(ScrollEventType.EndScroll, 10) });
            Assert.Equal(100, Sdi.Data[0, 0]);
            Assert.Equal(1.0, Sdi.RelativeTime, 6);

            // Jumping to 3.2 s shows a page that holds it.
            _viewer.SetPosition(TimeSpan.FromSeconds(3.2));
            // A 100-sample page holding sample 320 starts no later than 320. It also ends no later
            // than 399, the buffer's last sample.
            Assert.InRange(Sdi.Data[0, 0], 220, 320);
            Assert.InRange(Sdi.Data[0, 99], 320, 399);
            // The marker at 2.5 s (sample 250) comes with that page's samples.
            Assert.Equal(250 - (uint)Sdi.Data[0, 0], Sdi.Markers.Single().RelativeSampleIndexInFrame);

            ListView markers = (ListView)_viewer.GetDisplayForm().Controls.Find("lvAsynchronSignals", true).Single();
            // The name is in the second column; the first holds the time as hh:mm:ss.fff.
            Assert.Equal("Stimulus", markers.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
            Assert.Equal("00:00:02.500", markers.Items[0].Text);
        }

        [Fact]
        public void AVisualizationFilterChosenOnTheToolStripChangesTheSamplesHandedToTheScope()
        {
            OpenReplay((c, s) => 50f);
            Assert.Equal(50, Sdi.Data[0, 50]);

            var highpass = (ToolStripComboBox)_viewer.GetToolStrip().Items["highpassToolStripComboBox"];
            // First fails unless the combo box offers a filter with a lower cutoff of 1 Hz.
            highpass.SelectedItem = highpass.Items.Cast<global::Bravofen.Filtering.DigitalFilterDescription>().First(x => x.LowerCutoffFrequency == 1);

            // A 1 Hz high pass removes a constant, so by sample 50 the value has fallen from 50 to
            // within ±1.
            Assert.InRange(Sdi.Data[0, 50], -1, 1);
        }

        [Fact]
        public void TimeScaleZoomAutoscaleAndChannelsToDisplayReachTheScope()
        {
            OpenReplay((c, s) => s);

            var change = new System.ComponentModel.CancelEventArgs();
            // The changing handler can veto through Cancel; for 2 s it must not.
            _viewer.XAxisScalingChangingHandler(2f, change);
            // 2 s at 100 Hz gives frames of 200 samples.
            _viewer.XAxisScalingChangedHandler(2f);
            // Zoom is given in percent: 250 becomes a factor of 2.5 on each channel.
            _viewer.ZoomFactorChangedHandler(250f);
            _viewer.AutoScaleModeChangedHandler(true);
            _viewer.AutoScaleIndividualHandler();
            _viewer.ChannelsToDisplayChangedHandler(1);
            // Hiding digital in/out turns off marker drawing in the scope.
            _viewer.ShowDigitalInOutChangedHandler(false);

            Assert.False(change.Cancel);
            Assert.Equal(2.0, _scope.GetDisplayedTime());
            Assert.Equal(200, Sdi.Data.GetLength(1));
            Assert.Equal(2.5, Renderer.ZoomFactors[0]);
            Assert.Equal(2.5, Renderer.ZoomFactors[1]);
            Assert.True(Renderer.ContinuousAutoscale);
            Assert.Equal("Individual", Renderer.Autoscale);
            Assert.Equal(1u, _scope.GetDisplayedChannelsCount());
            Assert.False(_scope.GetDrawMarkers());
        }

        [Fact]
        public void TheAppearanceIsSavedInTheConfigurationAndAppliedAgain()
        {
            const string saved = "<gSCOPEConfiguration><Scopes /></gSCOPEConfiguration>";
            _viewer.Configure(new global::RawDataScope.RawDataScopeConfiguration { Name = "RawDataScope", AppearanceSettings = saved, ChannelCount = 3 });
            string file = TestFiles.NewPath("Configuration.xml");
            ConfigurationStore.SaveConfiguration(file, new ConfigurationCollection { _viewer.GetConfiguration() });
            // Changed after saving, so only loading the file can bring back 3 channels and the
            // saved appearance.
            _viewer.Configure(new global::RawDataScope.RawDataScopeConfiguration { Name = "RawDataScope", AppearanceSettings = "<gSCOPEConfiguration />", ChannelCount = 5 });

            // The file holds only the viewer's configuration.
            _viewer.Configure(ConfigurationStore.LoadConfiguration(file)[0]);

            Assert.Equal(saved, _scope.GetConfigurationXml());
            Assert.Equal(3u, _scope.ChannelCount);
        }

        [Fact]
        public void AnOldConfigurationFileIsConvertedToTheRawDataScope()
        {
            string file = TestFiles.NewPath("Old.xml");
            // The application's viewer list names RawDataViewer, whose configuration the converter
            // must replace.
            System.IO.File.WriteAllText(file,
                "<ConfigurationCollection xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<ConfigurationDataBase xsi:type=\"ApplicationConfiguration\"><Viewers><DaqViewerConfiguration><Name>RawDataViewer</Name></DaqViewerConfiguration></Viewers></ConfigurationDataBase>" +
                "<ConfigurationDataBase xsi:type=\"RawDataViewerConfiguration\"><Name>RawDataViewer</Name></ConfigurationDataBase>" +
                // scope configurations without a file format version
                "<ConfigurationDataBase xsi:type=\"RawDataScopeConfiguration\"><Name>RawDataScope</Name></ConfigurationDataBase>" +
                "<ConfigurationDataBase xsi:type=\"EPScopeConfiguration\"><Name>EPScope</Name></ConfigurationDataBase>" +
                "</ConfigurationCollection>");
            // The type info file beside the configuration names the old viewer's assembly. After
            // conversion it must name RawDataScope.dll.
            System.IO.File.WriteAllText(file + ConfigurationStore.TypeInfoFileNameSuffix,
                "<ArrayOfTypeInfo><TypeInfo><AssemblyName>RawDataViewer.dll</AssemblyName><ClassName>RawDataViewer.RawDataViewerConfiguration</ClassName></TypeInfo></ArrayOfTypeInfo>");

            string converted = ConfigurationFileConverter.ConfigurationFileConverter.GetInstance().ConvertIfNecessary(file, new FendaRel.Version(1, 10, 1, 0), true);

            string configuration = System.IO.File.ReadAllText(converted);
            Assert.Contains("<Name>RawDataScope</Name>", configuration);
            Assert.DoesNotContain("RawDataViewerConfiguration", configuration);
            Assert.Contains("<AssemblyName>RawDataScope.dll</AssemblyName>", System.IO.File.ReadAllText(converted + ConfigurationStore.TypeInfoFileNameSuffix));
        }

        [Fact]
        public void TheMenusChannelAndDataViewerDialogsOpenTheScopesDialogsAndReturn()
        {
            // Created as the main program's menu creates them, from the menu description.
            foreach (string form in new[] { "RawDataScope.ChannelConfigurationDialogProxy", "RawDataScope.DataViewerConfigurationDialogProxy" })
                using (var dialog = (GComponentForm)ObjectFactory.LoadObject("RawDataScope.dll", form))
                {
                    dialog.TargetGComponent = _viewer;
                    dialog.Init();
                    dialog.PreShow();
                    // ShowDialog returns only once the dialog has closed, so the proxy has to
                    // close itself, or the test waits here.
                    dialog.ShowDialog();
                    Assert.False(dialog.Visible);
                    // The main window, disabled while the dialog was modal, is usable again.
                    Assert.True(_mainForm.Enabled);
                }
        }

        [Fact]
        public void AnElectrodeMontageReachesTheScope()
        {
            OpenReplay((c, s) => s);
            const string montage = "<Montage><Electrode Name=\"Cz\" /></Montage>";

            _viewer.SetElectrodeMontage(new ElectrodeMontageDefinition { ElectrodeMontage = montage });

            // The montage text comes back from the renderer unchanged.
            Assert.Equal(montage, Renderer.Montage.COMgetSerializedMontageInformation());
        }
    }
}
