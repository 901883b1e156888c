using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FendaRel;
using GFeatureViewer;
using IoHdf5GComponent;
using Tests.Framework;
using Tests.Main;
using Xunit;

namespace Tests.Features
{
    /// <summary>
    /// The recorder, the feature viewer and the CFM and CSA components of the shipped description
    /// file, loaded behind the licence check; the viewer's window shown. Live data come from a
    /// buffer of one channel (logical channel 1) at 256 Hz that the test feeds.
    /// </summary>
    public abstract class FeatureViewerSetup : Storage.Storage
    {
        protected const int Rate = 256;
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        protected readonly GComponentConfigurator Configurator;
        protected readonly Viewer Viewer;
        protected readonly IoHdf5GComponent.IoHdf5GComponent Io;
        private long m_NextSample = 1;

        protected FeatureViewerSetup()
        {
            BehindLicence.ForgetEarlierViewers();
            var shipped = ConfigurationStore.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GComponentDescription.xml"));
            Configurator = BehindLicence.Load(shipped.Cast<GComponentDescription>()
                .Where(description => new[] { "IoHdf5GComponent", "GFeatureViewer", "NORSAVIKComponent", "VALBEBEXComponent" }.Contains(description.Name)).ToArray());
            Io = (IoHdf5GComponent.IoHdf5GComponent)Configurator.GetGComponent("IoHdf5GComponent");
            Configurator.InitializeGComponent("IoHdf5GComponent");
            Io.Configure(new IoConfiguration { DefaultPath = Dir, DefaultFileName = "Rec_" });
            Viewer = (Viewer)Configurator.GetGComponent("GFeatureViewer");
            Configurator.InitializeGComponent("GFeatureViewer");
            Viewer.GetDisplayForm().Show();
        }

        public override void Dispose()
        {
            Viewer.StopReplayHandler();
            Viewer.GetDisplayForm().Dispose();
            Io.OperationMode = OperationModes.Idle;
            Io.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The viewer shows the features ("number component") on channel 1.
        /// </summary>
        protected void ShowFeatures(params string[] features)
        {
            var configuration = new ViewerConfiguration();
            foreach (string feature in features)
                configuration.SelectedFeatures.Add(new pair<int, string>(1, feature));
            Viewer.Configure(configuration);
        }

        /// <summary>
        /// In the main window, the DAQ Simulator chosen and set to a 10 Hz sine of 50 uV at 256 Hz.
        /// </summary>
        protected static void SelectTheSimulatorsSine(MainWindow window)
        {
            window.EnterAdministratorMode();
            window.SelectHardware("DAQSimulator", "Serial Number 1");
            window.Answer("DAQ Simulator Configuration", f =>
            {
                MainWindow.Find<ComboBox>(f, "SampleRateComboBox").Text = "256";
                MainWindow.Find<ComboBox>(f, "AmplitudeComboBox").Text = "50";
                MainWindow.Find<ComboBox>(f, "SignalFrequencyComboBox").Text = "10";
                MainWindow.Find<Button>(f, "OkButton").PerformClick();
            });
            window.Click("DAQ Simulator...");
        }

        protected GFeature Feature(int index)
        {
            return Viewer.AvailableFeatures.ElementAt(index);
        }

        /// <summary>
        /// A new live buffer of one channel at 256 Hz, announced as the devices announce theirs.
        /// </summary>
        protected DataBuffer SignalBuffer()
        {
            var buffer = new DataBuffer(Task(), new DAQDeviceDescription { Name = "Test device" }, new DAQDeviceCapabilities());
            DataBufferController.SignalNewDataBufferReady(buffer);
            m_NextSample = 1;
            return buffer;
        }

        protected static AcquisitionTaskDescription Task()
        {
            return new AcquisitionTaskDescription
            {
                SamplingFrequency = Rate,
                NumberOfAcquiredChannels = 1,
                ChannelProperties = new List<ChannelProperties> { new ChannelProperties { LogicalChannelNumber = 1 } },
            };
        }

        /// <summary>
        /// A sine of the given frequency [Hz] and amplitude [uV] at sample n.
        /// </summary>
        protected static float Sine(double frequency, double amplitude, long n)
        {
            return (float)(amplitude * Math.Sin(2 * Math.PI * frequency * n / Rate));
        }

        /// <summary>
        /// Feeds seconds of signal in quarter seconds, each taken by the viewer before the next.
        /// </summary>
        protected void Stream(DataBuffer buffer, double seconds, Func<long, float> signal)
        {
            var transfer = Field<DataTransfer>(Viewer, "m_DataTransfer");
            const int block = Rate / 4;
            for (int n = 0; n < seconds * 4; n++)
            {
                var samples = new float[1, block];
                for (int i = 0; i < block; i++)
                    samples[0, i] = signal(m_NextSample + i);
                buffer.Write(samples, m_NextSample, block);
                buffer.SignalDataReady(m_NextSample, block);
                m_NextSample += block;
                long written = m_NextSample - 1;
                Assert.True(PumpUntil(() => transfer.HighestSampleNumber >= written));
            }
        }

        /// <summary>
        /// The outputs of the pane's current page.
        /// </summary>
        protected static List<List<pair<float, uint>>> PageValues(GViewerPane pane)
        {
            return (List<List<pair<float, uint>>>)typeof(GViewerPane).GetField("m_PageValues", Any).GetValue(pane);
        }

        /// <summary>
        /// The rows of the pane's graph that hold a pixel of the colour.
        /// </summary>
        protected static List<int> RowsOf(GViewerPane pane, Color color)
        {
            var bitmap = (Bitmap)typeof(GViewerPane).GetField("m_BackBitmap", Any).GetValue(pane);
            var rows = new List<int>();
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                    {
                        rows.Add(y);
                        break;
                    }
            return rows;
        }

        /// <summary>
        /// Records seconds of a 10 Hz sine of 50 uV with the CFM and CSA features shown; returns
        /// the file and the outputs each pane drew.
        /// </summary>
        protected string RecordFeatures(double seconds, out List<List<List<pair<float, uint>>>> drawn)
        {
            ShowFeatures("0 NORSAVIKComponent", "1 VALBEBEXComponent");
            DataBuffer buffer = SignalBuffer();
            string file = null;
            Io.OnNewRecordingFile += name => file = name;
            Viewer.OperationMode = OperationModes.RecordRunning;
            Io.StartRecordingHandler();
            Viewer.StartDisplayHandler();
            Stream(buffer, seconds, n => Sine(10, 50, n));
            Io.StopRecordingHandler();
            Viewer.StopRecordingHandler();
            Viewer.OperationMode = OperationModes.Idle;
            drawn = Viewer.AvailableFeatures.Select(f => PageValues(f.GetViewerPane()).ToList()).ToList();
            return file;
        }
    }
}
