using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FendaRel;
using IoHdf5GComponent;

namespace Tests.Storage
{
    /// <summary>
    /// A temp folder, a live data buffer fed with known samples, a marker source, and the
    /// recording of a file through IoHdf5GComponent.
    /// </summary>
    public abstract class Storage : IDisposable
    {
        /// <summary>
        /// Unique per instance. Dispose removes the folder with everything in it.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid().ToString("N"));

        protected Storage() { Directory.CreateDirectory(Dir); }

        public virtual void Dispose() { Directory.Delete(Dir, true); }

        // Channel c of buffer sample number s holds 1000 * c + s.
        protected static float Value(int channel, long sampleNumber) { return 1000 * channel + sampleNumber; }

        /// <summary>
        /// Two channels with logical numbers 1 and 2. The buffer is announced through
        /// DataBufferController before it is returned.
        /// </summary>
        protected static DataBuffer LiveBuffer(int samplingFrequency)
        {
            var task = new AcquisitionTaskDescription
            {
                SamplingFrequency = samplingFrequency,
                NumberOfAcquiredChannels = 2,
                ChannelProperties = new List<ChannelProperties> { new ChannelProperties { LogicalChannelNumber = 1 }, new ChannelProperties { LogicalChannelNumber = 2 } },
            };
            var buffer = new DataBuffer(task, new DAQDeviceDescription { Name = "Test device" }, new DAQDeviceCapabilities());
            DataBufferController.SignalNewDataBufferReady(buffer);
            return buffer;
        }

        protected static void Feed(DataBuffer buffer, long start, int count)
        {
            var samples = new float[2, count];
            for (int i = 0; i < count; i++)
                for (int c = 0; c < 2; c++)
                    samples[c, i] = Value(c, start + i);
            // The data is written before it is signalled ready. start is the buffer sample number
            // of the first sample.
            buffer.Write(samples, start, count);
            buffer.SignalDataReady(start, count);
        }

        /// <summary>
        /// The source registers with the AsynchronSignalController singleton, so it must be
        /// unregistered or it outlives the test.
        /// </summary>
        protected class MarkerSource : IAsynchronSignalSource
        {
            public event AsynchronSignalDelegate NewAsynchronSignal;
            public readonly AsynchronSignalDescription Description = new AsynchronSignalDescription { Name = "Stimulus" };

            public MarkerSource()
            {
                AsynchronSignalController.GetInstance().RegisterSignalSource(this);
                AsynchronSignalController.GetInstance().RegisterSignalDescription(this, new List<AsynchronSignalDescription> { Description });
            }

            /// <summary>
            /// Each marker carries value 1 and a zero time span. Only the sample number places it.
            /// </summary>
            public void Raise(ulong sampleNumber) { NewAsynchronSignal(this, new AsynchronSignal(Description.ID, TimeSpan.Zero, sampleNumber, 1)); }

            public void Unregister() { AsynchronSignalController.GetInstance().UnregisterSignalSource(this); }
        }

        protected IoHdf5GComponent.IoHdf5GComponent NewComponent(float replaySpeed = 1)
        {
            var io = new IoHdf5GComponent.IoHdf5GComponent();
            // Init comes before Configure. Every component records into Dir under the prefix
            // "Rec_".
            io.Init();
            io.Configure(new IoConfiguration { DefaultPath = Dir, DefaultFileName = "Rec_", ReplaySpeed = replaySpeed });
            return io;
        }

        /// <summary>
        /// Records 200 samples at 100 Hz with a marker at buffer sample 101; returns the file.
        /// </summary>
        protected string Record(out int markerId)
        {
            // The marker source is registered before recording starts, and its ID is taken from
            // its description.
            var markers = new MarkerSource();
            markerId = markers.Description.ID;
            IoHdf5GComponent.IoHdf5GComponent io = NewComponent();
            var config = (IoConfiguration)io.GetConfiguration();
            config.SubjectDescription = new SubjectDescription { FirstName = "Anna", LastName = "Berg" };
            io.Configure(config);
            DataBuffer buffer = LiveBuffer(100);
            string file = null;
            io.OnNewRecordingFile += name => file = name;
            try
            {
                io.StartRecordingHandler();
                // 120 samples first, so the marker at 101 lies in data already fed, then 80 more
                // for 200 in all.
                Feed(buffer, 1, 120);
                markers.Raise(101);
                Feed(buffer, 121, 80);
                // Gives the recording time to take in the fed samples before the stop.
                Thread.Sleep(150);
                io.StopRecordingHandler();
            }
            finally
            {
                // Runs even on failure, so no source or component from this test is left
                // registered.
                markers.Unregister();
                io.Dispose();
            }
            return file;
        }

        /// <summary>
        /// Opens file for replay on io and runs test with the replay buffer it announces and an
        /// event set when the replay reaches the data end; then leaves replay and disposes io.
        /// </summary>
        protected static void Replay(IoHdf5GComponent.IoHdf5GComponent io, string file, Action<DataBuffer, ManualResetEventSlim> test)
        {
            DataBuffer replay = null;
            // Captures the replay buffer announced during InitReplay. It is removed in finally so
            // later announcements do not land here.
            NewDataBufferReady announced = buffer => replay = (DataBuffer)buffer;
            DataBufferController.OnNewDataBufferReady += announced;
            var end = new ManualResetEventSlim();
            // Only a stop with trigger DataEnd sets the event. A pause does not.
            io.OnStopReplay += (trigger, reason) => { if (trigger == GIoTrigger.DataEnd) end.Set(); };
            try
            {
                io.SetReplayFilename(file);
                io.InitReplay();
                test(replay, end);
            }
            finally
            {
                DataBufferController.OnNewDataBufferReady -= announced;
                // Leave replay before disposing the component.
                io.OperationMode = OperationModes.Idle;
                io.Dispose();
            }
        }

        /// <summary>
        /// While action runs (modal loops included), each open form that match accepts is handed
        /// to handle and closed.
        /// </summary>
        protected static void WithModal(Func<Form, bool> match, Action<Form> handle, Action action)
        {
            // A WinForms timer ticks through the message loop, so it also fires inside the modal
            // loops that action starts, such as ShowDialog and MessageBox.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Visible && match(form))
                    {
                        handle(form);
                        form.Close();
                        // At most one form is handled per tick.
                        return;
                    }
            };
            timer.Start();
            // The timer is disposed even when action throws.
            try { action(); }
            finally { timer.Dispose(); }
        }

        /// <summary>
        /// Matched by type name because the message box form's type is not public.
        /// </summary>
        protected static bool IsMessageBox(Form form) { return form.GetType().Name == "MessageBoxForm"; }

        // Mono's MessageBox form keeps its text in this field.
        protected static string MessageBoxText(Form form)
        {
            return (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        protected static T Field<T>(object owner, string name)
        {
            // Only fields visible on the runtime type are found. A private field of a base class
            // yields null here.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Pumps the message queue until done is true or the timeout passes.
        /// </summary>
        protected static bool PumpUntil(Func<bool> done, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Checked once more, so a condition met right at the timeout still counts.
            return done();
        }
    }
}
