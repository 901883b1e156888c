// Stand-in for the National Instruments DAQmx .NET library (a device driver that cannot be had here).
// A task's analog inputs deliver a test signal, a 1 V sine of 10 Hz on every channel, in real time
// at the configured sample clock; its digital channels read and write the levels of the card's ports.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace NationalInstruments.DAQmx
{
    public enum TaskAction { Verify, Unreserve }

    public enum AITerminalConfiguration { Differential }

    public enum AIVoltageUnits { Volts }

    public enum SampleClockActiveEdge { Rising }

    public enum SampleQuantityMode { ContinuousSamples }

    public enum ChannelLineGrouping { OneChannelForAllLines }

    public class Task : IDisposable
    {
        internal const double TestSignalAmplitude = 1.0;
        internal const double TestSignalFrequency = 10.0;

        internal readonly List<AnalogInput> AnalogInputs = new List<AnalogInput>();
        internal readonly List<string> Ports = new List<string>();
        private Stopwatch m_Clock;
        private long m_SamplesRead;

        public Task(string taskName)
        {
            AIChannels = new AIChannelCollection(this);
            DIChannels = new DigitalChannelCollection(this);
            DOChannels = new DigitalChannelCollection(this);
            Timing = new Timing(this);
            Stream = new DaqStream(this);
        }

        public AIChannelCollection AIChannels { get; }
        public DigitalChannelCollection DIChannels { get; }
        public DigitalChannelCollection DOChannels { get; }
        public Timing Timing { get; }
        public DaqStream Stream { get; }

        /// <summary>
        /// Verify checks every channel against the cards: the name, and the range of an analog
        /// input (at most +/-10 V). Unreserve releases the task's resources; here it has none.
        /// </summary>
        public void Control(TaskAction action)
        {
            if (action != TaskAction.Verify)
                return;
            foreach (AnalogInput input in AnalogInputs)
            {
                if (!DaqSystem.Local.FindDevice(input.PhysicalChannel).AIPhysicalChannels.Contains(input.PhysicalChannel))
                    throw new DaqException("Physical channel does not exist: " + input.PhysicalChannel);
                if (input.Minimum < -10 || input.Maximum > 10 || input.Minimum >= input.Maximum)
                    throw new DaqException("Range not supported by the device: " + input.Minimum + " to " + input.Maximum + " V");
            }
            foreach (string port in Ports)
                if (!DaqSystem.Local.FindDevice(port).DIPorts.Contains(port))
                    throw new DaqException("Physical channel does not exist: " + port);
        }

        /// <summary>
        /// Verifies the task and starts its sample clock.
        /// </summary>
        public void Start()
        {
            Control(TaskAction.Verify);
            if (AnalogInputs.Count > 0 && (Timing.Rate <= 0 || Timing.Rate > Timing.SampleClockMaximumRate))
                throw new DaqException("Sample clock rate not supported by the device: " + Timing.Rate);
            m_Clock = Stopwatch.StartNew();
            m_SamplesRead = 0;
        }

        public void Dispose()
        {
            m_Clock = null;
        }

        /// <summary>
        /// The next samples of every analog input, waiting until the sample clock has produced
        /// them. Values outside a channel's range are clipped to it.
        /// </summary>
        internal double[,] ReadAnalog(int samplesPerChannel)
        {
            if (m_Clock == null)
                Start();
            double due = (m_SamplesRead + samplesPerChannel) / Timing.Rate;
            int wait = (int)((due - m_Clock.Elapsed.TotalSeconds) * 1000);
            if (wait > 0)
                Thread.Sleep(wait);
            var samples = new double[AnalogInputs.Count, samplesPerChannel];
            for (int s = 0; s < samplesPerChannel; s++)
            {
                double value = TestSignalAmplitude * Math.Sin(2 * Math.PI * TestSignalFrequency * (m_SamplesRead + s) / Timing.Rate);
                for (int channel = 0; channel < AnalogInputs.Count; channel++)
                    samples[channel, s] = Math.Max(AnalogInputs[channel].Minimum, Math.Min(AnalogInputs[channel].Maximum, value));
            }
            m_SamplesRead += samplesPerChannel;
            return samples;
        }

        internal Dictionary<string, int> PortLevels
        {
            get
            {
                Control(TaskAction.Verify);
                return DaqSystem.Local.FindDevice(Ports[0]).PortLevels;
            }
        }
    }

    internal class AnalogInput
    {
        public string PhysicalChannel;
        public double Minimum;
        public double Maximum;
    }

    public class AIChannelCollection
    {
        private readonly Task m_Task;

        internal AIChannelCollection(Task task)
        {
            m_Task = task;
        }

        public void CreateVoltageChannel(string physicalChannelName, string nameToAssignChannel, AITerminalConfiguration terminalConfiguration, double minimumValue, double maximumValue, AIVoltageUnits units)
        {
            m_Task.AnalogInputs.Add(new AnalogInput { PhysicalChannel = physicalChannelName, Minimum = minimumValue, Maximum = maximumValue });
        }
    }

    public class DigitalChannelCollection
    {
        private readonly Task m_Task;

        internal DigitalChannelCollection(Task task)
        {
            m_Task = task;
        }

        /// <summary>
        /// A channel of a whole port ("card/portN").
        /// </summary>
        public void CreateChannel(string lines, string nameToAssignChannel, ChannelLineGrouping lineGrouping)
        {
            m_Task.Ports.Add(lines);
        }
    }

    public class Timing
    {
        private readonly Task m_Task;

        internal Timing(Task task)
        {
            m_Task = task;
        }

        internal double Rate { get; private set; }

        public void ConfigureSampleClock(string signalSource, double rate, SampleClockActiveEdge activeEdge, SampleQuantityMode sampleMode, int samplesPerChannel)
        {
            Rate = rate;
        }

        /// <summary>
        /// The card's converter is shared by the task's channels.
        /// </summary>
        public double SampleClockMaximumRate
        {
            get { return Device.AggregateMaximumRate / Math.Max(1, m_Task.AnalogInputs.Count); }
        }
    }

    public class DaqStream
    {
        internal DaqStream(Task task)
        {
            Task = task;
        }

        internal Task Task { get; }
    }

    public class AnalogMultiChannelReader
    {
        private readonly DaqStream m_Stream;

        public AnalogMultiChannelReader(DaqStream stream)
        {
            m_Stream = stream;
        }

        /// <summary>
        /// [channel, sample] in volts.
        /// </summary>
        public double[,] ReadMultiSample(int samplesPerChannel)
        {
            return m_Stream.Task.ReadAnalog(samplesPerChannel);
        }
    }

    public class DigitalSingleChannelReader
    {
        private readonly DaqStream m_Stream;

        public DigitalSingleChannelReader(DaqStream stream)
        {
            m_Stream = stream;
        }

        public int ReadSingleSamplePortInt32()
        {
            return m_Stream.Task.PortLevels[m_Stream.Task.Ports[0]];
        }
    }

    public class DigitalSingleChannelWriter
    {
        private readonly DaqStream m_Stream;

        public DigitalSingleChannelWriter(DaqStream stream)
        {
            m_Stream = stream;
        }

        public void WriteSingleSamplePort(bool autoStart, int value)
        {
            m_Stream.Task.PortLevels[m_Stream.Task.Ports[0]] = value;
        }
    }
}
