using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bravofen.Filtering;
using FendaRel;
using SDInet;
using Tests.Framework;
using Xunit;
using Configuration = global::EPScope.EPScopeConfiguration;
using ScopeControl = Bravofen.GScope.WinForms.VectorScope;
using Viewer = global::EPScope.EPScopeComponent;

namespace Tests.EPScope
{
    /// <summary>
    /// The evoked potentials viewer behind the licence check, with the recorder, fed by a data
    /// buffer and a trigger source of the test: 2 channels at 256 Hz, frames of 100 ms before
    /// and 400 ms after each trigger (26 + 102 samples).
    /// </summary>
    public class EPScopeTests : IDisposable
    {
        private const int Rate = 256, PreTrigger = 26, FrameLength = 128;

        private readonly GComponentConfigurator _configurator;
        private readonly Viewer _viewer;
        private readonly Form _mainForm;
        private readonly ScopeControl _scope;
        private readonly TriggerSource _triggers = new TriggerSource();
        private readonly Random _noise = new Random(7);
        private DataBuffer _buffer;
        private long _fed;

        public EPScopeTests()
        {
            BehindLicence.ForgetEarlierViewers();
            _configurator = BehindLicence.Load(
                BehindLicence.Description("EPScope", "EPScope.dll", "EPScope.EPScopeComponent", GComponentClassification.Undefined),
                BehindLicence.Description("IoHdf5GComponent", "IoHdf5GComponent.dll", "IoHdf5GComponent.IoHdf5GComponent", GComponentClassification.IoGComponent));
            _viewer = (Viewer)_configurator.GetGComponent("EPScope");
            _viewer.SetConfigDirectory(AppDomain.CurrentDomain.BaseDirectory);
            _configurator.InitializeGComponent("EPScope");
            _configurator.InitializeGComponent("IoHdf5GComponent");
            _triggers.Register();

            _mainForm = new Form { IsMdiContainer = true };
            Form display = _viewer.GetDisplayForm();
            display.MdiParent = _mainForm;
            _mainForm.Show();
            display.Show();
            _scope = (ScopeControl)display.Controls.Find("epScope", true).Single();
        }

        public void Dispose()
        {
            _viewer.OperationMode = OperationModes.Idle;
            _viewer.PauseDisplayHandler();
            _mainForm.Close();
            BehindLicence.ForgetEarlierViewers();
        }

        private ScopeData Sdi
        {
            get { return ScopeDataRegistry.Find(_scope.SubsysId, _scope.UniqueId); }
        }

        /// <summary>
        /// The markers "Target" and "NonTarget" of a device.
        /// </summary>
        private class TriggerSource : IAsynchronSignalSource
        {
            public event AsynchronSignalDelegate NewAsynchronSignal;
            public readonly AsynchronSignalDescription Target = Trigger("Target", 1), NonTarget = Trigger("NonTarget", 2);

            private static AsynchronSignalDescription Trigger(string name, int channel)
            {
                return new AsynchronSignalDescription { Name = name, ChannelNumber = channel, IsEnabled = true, IsTrigger = true, Direction = DigitalIODirection.In, SourceDevice = new AsynchronSignalSourceDescription { DeviceSerial = "UR-1", SourceType = AsynchronSignalSourceType.DigitalIO } };
            }

            public void Register()
            {
                AsynchronSignalController.GetInstance().RegisterSignalSource(this);
                AsynchronSignalController.GetInstance().RegisterSignalDescription(this, new List<AsynchronSignalDescription> { Target, NonTarget });
            }

            public void Raise(AsynchronSignalDescription description, long sampleNumber)
            {
                NewAsynchronSignal(this, new AsynchronSignal(description.ID, TimeSpan.FromSeconds((double)sampleNumber / Rate), (ulong)sampleNumber, 1));
            }
        }

        /// <summary>
        /// A new live buffer of 2 channels at 256 Hz, announced as the acquisition does.
        /// </summary>
        private void NewBuffer()
        {
            var channels = Enumerable.Range(1, 2).Select(c => new ChannelProperties { DeviceNumber = 1, PhysicalChannelNumber = c, LogicalChannelNumber = c }).ToList();
            var task = new AcquisitionTaskDescription { SamplingFrequency = Rate, NumberOfAcquiredChannels = 2, ChannelProperties = channels };
            _buffer = new DataBuffer(task, new DAQDeviceDescription { Name = "Test device" }, new DAQDeviceCapabilities());
            _fed = 0;
            DataBufferController.SignalNewDataBufferReady(_buffer);
        }

        /// <summary>
        /// The EP settings made in the settings dialog of the menu, as the user does.
        /// </summary>
        private void Settings(Action<Form> set)
        {
            var dialog = (GComponentForm)ObjectFactory.LoadObject("EPScope.dll", "EPScope.EPScopeConfigurationDialog");
            dialog.TargetGComponent = _viewer;
            dialog.Init();
            dialog.PreShow();
            dialog.Show();
            set(dialog);
            ((Button)dialog.Controls.Find("OkButton", true).Single()).PerformClick();
            dialog.Close();
        }

        private static T Control<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Select(Form form, string name, Func<object, bool> match)
        {
            ComboBox box = Control<ComboBox>(form, name);
            box.SelectedItem = box.Items.Cast<object>().First(match);
        }

        /// <summary>
        /// Target EPs on the trigger "Target", non-target EPs on "NonTarget", with the given bandpass.
        /// </summary>
        private void TargetAndNonTarget(double lowerCutoff)
        {
            Settings(f =>
            {
                Control<CheckBox>(f, "Target EPs").Checked = true;
                Select(f, "Target trigger", x => ((AsynchronSignalDescription)x).Name == "Target");
                Control<CheckBox>(f, "Non-target EPs").Checked = true;
                Select(f, "Non-target trigger", x => ((AsynchronSignalDescription)x).Name == "NonTarget");
                Control<NumericUpDown>(f, "Pre-trigger [ms]").Value = 100;
                Control<NumericUpDown>(f, "Post-trigger [ms]").Value = 400;
                Select(f, "Bandpass", x => ((DigitalFilterDescription)x).LowerCutoffFrequency == lowerCutoff && ((DigitalFilterDescription)x).UpperCutoffFrequency == (lowerCutoff > 0 ? 30 : 0));
                Control<CheckBox>(f, "Baseline correction").Checked = true;
                Select(f, "Significance level", x => (decimal)x == 0.01m);
                Control<NumericUpDown>(f, "Required frames").Value = 10;
            });
        }

        /// <summary>
        /// Starts the display and, for each trigger, raises it and feeds the samples up to the end
        /// of its frame; value(channel, sample) gives the samples. Waits for each frame's result.
        /// </summary>
        private void Acquire(OperationModes mode, Func<int, long, double> value, params KeyValuePair<AsynchronSignalDescription, long>[] triggers)
        {
            _viewer.OperationMode = mode;
            _viewer.StartDisplayHandler();
            foreach (KeyValuePair<AsynchronSignalDescription, long> trigger in triggers)
            {
                _triggers.Raise(trigger.Key, trigger.Value);
                Feed(value, trigger.Value + FrameLength);
                Assert.True(SpinWait.SpinUntil(() => Sdi.Time == (float)trigger.Value / Rate, 5000), "no frame at " + trigger.Value);
            }
        }

        private void Feed(Func<int, long, double> value, long upTo)
        {
            int count = (int)(upTo - _fed);
            var samples = new float[2, count];
            for (int s = 0; s < count; s++)
                for (int c = 0; c < 2; c++)
                    samples[c, s] = (float)value(c, _fed + 1 + s);
            _buffer.Write(samples, _fed + 1, count);
            _buffer.SignalDataReady(_fed + 1, count);
            _fed = upTo;
        }

        private static KeyValuePair<AsynchronSignalDescription, long> At(AsynchronSignalDescription trigger, long sample)
        {
            return new KeyValuePair<AsynchronSignalDescription, long>(trigger, sample);
        }

        private double Gauss()
        {
            return Math.Sqrt(-2 * Math.Log(1 - _noise.NextDouble())) * Math.Cos(2 * Math.PI * _noise.NextDouble());
        }

        /// <summary>
        /// 10 uV at 300 ms after the trigger, 50 ms wide.
        /// </summary>
        private static double Response(long samplesAfterTrigger)
        {
            double t = (double)samplesAfterTrigger / Rate - 0.3;
            return 10 * Math.Exp(-t * t / (0.05 * 0.05));
        }

        private double[] Row(int row)
        {
            double[,] data = Sdi.Data;
            return Enumerable.Range(0, data.GetLength(1)).Select(s => data[row, s]).ToArray();
        }

        [Fact]
        public void LiveFramesAtTheTriggersAreBaselineCorrectedFilteredAndAveragedAndTheScopeGetsThem()
        {
            NewBuffer();
            TargetAndNonTarget(0.1);
            // Channel 1 responds to each target; both carry noise and a 100 Hz hum locked to the triggers.
            long[] targets = Enumerable.Range(2, 16).Select(s => (long)s * Rate).ToArray();
            Func<int, long, double> value = (c, s) =>
            {
                long last = targets.LastOrDefault(t => t <= s);
                return (c == 0 && last > 0 ? Response(s - last) : 0) + 20 * Math.Sin(2 * Math.PI * 100 * s / Rate) + 5 * Gauss();
            };

            Acquire(OperationModes.StreamRunning, value, targets.Select(t => At(_triggers.Target, t)).ToArray());

            // 3 rows a channel: target, non-target and significance average, at the last trigger's time
            Assert.Equal(6, Sdi.Data.GetLength(0));
            Assert.Equal(FrameLength, Sdi.Data.GetLength(1));
            Assert.Equal(17f, Sdi.Time);
            double[] target = Row(0);
            // baseline: the samples before the trigger average to zero
            Assert.Equal(0, target.Take(PreTrigger).Average(), 3);
            // filtered: the hum is gone (before the trigger, where there is no response)
            Assert.All(target.Take(PreTrigger), x => Assert.InRange(x, -2.5, 2.5));
            // averaged: the response stands out of the noise at about 300 ms
            int peak = Array.IndexOf(target, target.Max());
            Assert.InRange((peak - PreTrigger) * 1000.0 / Rate, 270, 340);
            Assert.InRange(target[peak], 8, 11.5);
            Assert.All(Row(3), x => Assert.InRange(x, -3, 3));
            // no non-targets yet: nothing averaged and no significance
            Assert.All(Row(1).Concat(Row(2)).Concat(Row(4)).Concat(Row(5)), x => Assert.Equal(0, x));
        }

        [Fact]
        public void TheSignificanceTraceMarksWhereTargetsDifferFromNonTargetsAndNotWhereTheyDoNot()
        {
            NewBuffer();
            TargetAndNonTarget(0);
            // 20 targets and 20 non-targets in turn; channel 1 responds to targets only, channel 2
            // to neither; white noise on both.
            var triggers = Enumerable.Range(1, 40).Select(i => At(i % 2 == 1 ? _triggers.Target : _triggers.NonTarget, i * Rate)).ToArray();
            Func<int, long, double> value = (c, s) =>
            {
                KeyValuePair<AsynchronSignalDescription, long> last = triggers.LastOrDefault(t => t.Value <= s);
                return (c == 0 && last.Key == _triggers.Target ? Response(s - last.Value) : 0) + 2 * Gauss();
            };

            Acquire(OperationModes.StreamRunning, value, triggers);

            double[] differing = Row(2), equal = Row(5);
            // where the response is 7 uV or more (270 to 330 ms) the difference is significant
            for (int s = PreTrigger + 70; s <= PreTrigger + 84; s++)
                Assert.Equal(1, differing[s]);
            // elsewhere, and on the channel without a response, only about the 1 % the level allows
            Assert.InRange(differing.Take(PreTrigger + 50).Count(x => x == 1), 0, 3);
            Assert.InRange(equal.Count(x => x == 1), 0, 5);
        }

        [Fact]
        public void TheAveragedFramesAreRecordedAndAReplayShowsThemWithTheRecordedSettings()
        {
            string directory = Path.GetDirectoryName(TestFiles.NewPath("x"));
            var io = (global::IoHdf5GComponent.IoHdf5GComponent)_configurator.GetGComponent("IoHdf5GComponent");
            io.Configure(new global::IoHdf5GComponent.IoConfiguration { DefaultPath = directory, DefaultFileName = "EP_" });
            string file = null;
            io.OnNewRecordingFile += name => file = name;
            NewBuffer();
            TargetAndNonTarget(0.1);

            // record, as the main window starts and stops it
            io.StartRecordingHandler();
            _viewer.StartRecordingHandler();
            Acquire(OperationModes.RecordRunning, (c, s) => c == 0 ? Response(s % Rate) : 0, At(_triggers.Target, 2 * Rate), At(_triggers.Target, 3 * Rate));
            double[,] recorded = Sdi.Data;
            _viewer.OperationMode = OperationModes.Idle;
            _viewer.StopRecordingHandler();
            io.StopRecordingHandler();
            Assert.InRange(recorded[0, PreTrigger + 77], 5, 11);

            // the file is opened: the recorded settings and average come back
            bool shown = false;
            _viewer.ReplayDataAvailable += (sender, e) => shown = true;
            io.SetReplayFilename(file);
            io.InitReplay();
            Assert.Equal(0, Sdi.Data[0, PreTrigger + 77]);
            _viewer.OperationMode = OperationModes.PlayPausedEndOfSource;

            Assert.True(shown);
            Assert.Equal(3f, Sdi.Time);
            Assert.Equal(recorded, Sdi.Data);
            var replayed = (Configuration)_viewer.GetConfiguration();
            Assert.True(replayed.TargetEPs.Calculate);
            Assert.Equal("Target", replayed.TargetEPs.TriggerChannel.Name);
            Assert.Equal(0.1, replayed.BandpassFilter.LowerCutoffFrequency);
        }
    }
}
