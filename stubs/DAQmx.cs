// Stand-in for the NI-DAQmx driver (NationalInstruments, NationalInstruments.DAQmx) with a simulated
// device: the hardware and the channels' first values come from the text file named by NIDAQMX_SIMULATION
// (lines "device <name> <product type> [ai <min> <max>] [ao <min> <max>]" and "<physical channel> [<value>]");
// every write is appended to the file named by NIDAQMX_OUTPUT as "<channel>=<value> ..." on one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NationalInstruments.DAQmx;

namespace NationalInstruments
{
    /// <summary>
    /// The simulated hardware, shared by all tasks: its devices and the current value of each physical
    /// channel ("1.25", "True", "0.25/0.001" or ""). Members are used under Lock.
    /// </summary>
    public static class Simulation
    {
        internal static readonly object Lock = new object();
        internal static readonly List<Device> Devices = new List<Device>();
        internal static readonly List<string> Channels = new List<string>();
        internal static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        static readonly Dictionary<PhysicalChannelTypes, string> Kinds = new Dictionary<PhysicalChannelTypes, string>
        {
            { PhysicalChannelTypes.AI, "ai" }, { PhysicalChannelTypes.AO, "ao" },
            { PhysicalChannelTypes.CI, "ctr" }, { PhysicalChannelTypes.CO, "ctr" },
            { PhysicalChannelTypes.DILine, @"port\d+/line" }, { PhysicalChannelTypes.DOLine, @"port\d+/line" },
        };
        static string file;

        /// <summary>Reads the file named by NIDAQMX_SIMULATION when it is not the one read last.</summary>
        internal static void Load()
        {
            string path = Environment.GetEnvironmentVariable("NIDAQMX_SIMULATION");
            if (path == file) return;
            Devices.Clear(); Channels.Clear(); Values.Clear();
            foreach (string line in string.IsNullOrEmpty(path) ? new string[0] : File.ReadAllLines(path))
            {
                string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                if (w[0] == "device")
                {
                    var device = new Device { Name = w[1], ProductType = w[2] };
                    for (int i = 3; i + 2 < w.Length; i += 3)
                    {
                        double[] range = { Number(w[i + 1]), Number(w[i + 2]) };
                        if (w[i] == "ai") device.AIVoltageRanges = range; else device.AOVoltageRanges = range;
                    }
                    Devices.Add(device);
                }
                else
                {
                    Channels.Add(w[0]);
                    Values[w[0]] = w.Length > 1 ? w[1] : "";
                }
            }
            file = path;
        }

        internal static bool Is(string channel, PhysicalChannelTypes kind)
        {
            return Values.ContainsKey(channel) && Regex.IsMatch(channel, "^[^/]+/" + Kinds[kind] + @"\d+$");
        }

        /// <summary>The channel's value as count numbers: True/False give 1/0, "a/b" gives a and b, missing ones 0.</summary>
        internal static double[] Get(string channel, int count)
        {
            string value;
            bool on;
            Values.TryGetValue(channel, out value);
            double[] numbers = bool.TryParse(value, out on) ? new double[] { on ? 1 : 0 }
                : (value ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
            Array.Resize(ref numbers, count);
            return numbers;
        }

        internal static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}

namespace NationalInstruments.DAQmx
{
    public enum PhysicalChannelTypes { AI, AO, CI, CO, DILine, DOLine }
    public enum PhysicalChannelAccess { External }
    public enum AITerminalConfiguration { Differential, Rse, Nrse, Pseudodifferential }
    public enum AIVoltageUnits { Volts }
    public enum AICurrentUnits { Amps }
    public enum AOVoltageUnits { Volts }
    public enum AOCurrentUnits { Amps }
    public enum ChannelLineGrouping { OneChannelForEachLine, OneChannelForAllLines }
    public enum COPulseFrequencyUnits { Hertz }
    public enum COPulseIdleState { Low }
    public enum CIMeasurementType { Frequency, DutyCycle, Period }
    public enum CIDutyCycleStartingEdge { Rising }
    public enum CIFrequencyStartingEdge { Rising }
    public enum CIFrequencyMeasurementMethod { DynamicAveraging }
    public enum CIFrequencyUnits { Hertz }
    public enum TaskAction { Verify }
    public enum SampleClockActiveEdge { Rising }
    public enum SampleQuantityMode { FiniteSamples, ContinuousSamples }

    public class DaqException : Exception
    {
        public DaqException(string message) : base(message) { }
    }

    public class Device
    {
        internal string Name;
        public string ProductType { get; internal set; }
        public double[] AIVoltageRanges { get; internal set; } = new double[0];
        public double[] AOVoltageRanges { get; internal set; } = new double[0];
    }

    public class DaqSystem
    {
        public static DaqSystem Local { get; } = new DaqSystem();

        public string[] Devices
        {
            get { lock (Simulation.Lock) { Simulation.Load(); return Simulation.Devices.Select(d => d.Name).ToArray(); } }
        }

        public Device LoadDevice(string name)
        {
            lock (Simulation.Lock)
            {
                Simulation.Load();
                return Simulation.Devices.FirstOrDefault(d => d.Name == name) ?? throw new DaqException("Device " + name + " is not simulated.");
            }
        }

        public string[] GetPhysicalChannels(PhysicalChannelTypes kind, PhysicalChannelAccess access)
        {
            lock (Simulation.Lock)
            {
                Simulation.Load();
                return Simulation.Channels.Where(c => Simulation.Is(c, kind)).ToArray();
            }
        }
    }

    public class Task : IDisposable
    {
        readonly string name;
        internal readonly List<(string Name, PhysicalChannelTypes Kind, int Count)> channels = new List<(string, PhysicalChannelTypes, int)>();
        bool disposed;

        public Task() : this("") { }

        public Task(string name)
        {
            this.name = name;
            AIChannels = new ChannelCollection(this, PhysicalChannelTypes.AI);
            AOChannels = new ChannelCollection(this, PhysicalChannelTypes.AO);
            DIChannels = new ChannelCollection(this, PhysicalChannelTypes.DILine);
            DOChannels = new ChannelCollection(this, PhysicalChannelTypes.DOLine);
            CIChannels = new ChannelCollection(this, PhysicalChannelTypes.CI);
            COChannels = new ChannelCollection(this, PhysicalChannelTypes.CO);
            Timing = new Timing();
            Stream = new DaqStream(this);
        }

        public ChannelCollection AIChannels { get; }
        public ChannelCollection AOChannels { get; }
        public ChannelCollection DIChannels { get; }
        public ChannelCollection DOChannels { get; }
        public ChannelCollection CIChannels { get; }
        public ChannelCollection COChannels { get; }
        public Timing Timing { get; }
        public DaqStream Stream { get; }

        public void Control(TaskAction action)
        {
            lock (Simulation.Lock)
            {
                Check();
                foreach (var c in channels)
                    if (!Simulation.Is(c.Name, c.Kind)) throw new DaqException("Task " + name + ": " + c.Name + " is not a simulated " + c.Kind + " channel.");
            }
        }

        public void Start()
        {
            lock (Simulation.Lock) Check();
        }

        /// <summary>
        /// Does nothing in this stub; in NI-DAQmx, Stop stops a running task.
        /// </summary>
        public void Stop()
        {
        }

        public void Dispose()
        {
            lock (Simulation.Lock) disposed = true;
        }

        /// <summary>A finite task is done at once; a continuous one never is, so the wait times out and throws.</summary>
        public void WaitUntilDone(int timeout)
        {
            lock (Simulation.Lock) Check();
            if (Timing.SampleQuantityMode != SampleQuantityMode.ContinuousSamples) return;
            Thread.Sleep(timeout);
            throw new DaqException("Task " + name + ": WaitUntilDone timed out after " + timeout + " ms.");
        }

        void Check()
        {
            if (disposed) throw new DaqException("Task " + name + " has been disposed.");
            Simulation.Load();
        }

        internal double[] Read()
        {
            lock (Simulation.Lock) { Check(); return channels.SelectMany(c => Simulation.Get(c.Name, c.Count)).ToArray(); }
        }

        internal void Write(string[] values)
        {
            lock (Simulation.Lock)
            {
                Check();
                for (int i = 0; i < channels.Count; i++) Simulation.Values[channels[i].Name] = values[i];
                string output = Environment.GetEnvironmentVariable("NIDAQMX_OUTPUT");
                if (!string.IsNullOrEmpty(output))
                    File.AppendAllText(output, string.Join(" ", channels.Select((c, i) => c.Name + "=" + values[i])) + Environment.NewLine);
            }
        }
    }

    /// <summary>A task's channels of one kind; a duty-cycle channel reads as two values (duty and period).</summary>
    public class ChannelCollection
    {
        readonly Task task;
        readonly PhysicalChannelTypes kind;

        internal ChannelCollection(Task task, PhysicalChannelTypes kind)
        {
            this.task = task;
            this.kind = kind;
        }

        void Add(string channel, int count = 1)
        {
            lock (Simulation.Lock) task.channels.Add((channel, kind, count));
        }

        /// <summary>
        /// Name, range, terminal and units are ignored in this stub; NI-DAQmx configures the
        /// channel with them.
        /// </summary>
        public void CreateVoltageChannel(string channel, string name, AITerminalConfiguration terminal, double min, double max, AIVoltageUnits units) { Add(channel); }
        public void CreateCurrentChannel(string channel, string name, AITerminalConfiguration terminal, double min, double max, AICurrentUnits units) { Add(channel); }
        public void CreateVoltageChannel(string channel, string name, double min, double max, AOVoltageUnits units) { Add(channel); }
        public void CreateCurrentChannel(string channel, string name, double min, double max, AOCurrentUnits units) { Add(channel); }
        public void CreateChannel(string lines, string name, ChannelLineGrouping grouping) { Add(lines); }
        public void CreatePulseChannelFrequency(string counter, string name, COPulseFrequencyUnits units, COPulseIdleState idle, double delay, double frequency, double duty) { Add(counter); }
        public void CreateDutyCycleChannel(string counter, string name, double min, double max, CIDutyCycleStartingEdge edge, string terminal) { Add(counter, 2); }
        public void CreateFrequencyChannel(string counter, string name, double min, double max, CIFrequencyStartingEdge edge, CIFrequencyMeasurementMethod method, double time, int divisor, CIFrequencyUnits units) { Add(counter); }
    }

    public class Timing
    {
        public SampleQuantityMode SampleQuantityMode { get; private set; }

        /// <summary>
        /// Only the mode is kept here; source, rate and edge are ignored, whereas NI-DAQmx
        /// configures the sample clock with them.
        /// </summary>
        public void ConfigureSampleClock(string source, double rate, SampleClockActiveEdge edge, SampleQuantityMode mode)
        {
            SampleQuantityMode = mode;
        }

        public void ConfigureImplicit(SampleQuantityMode mode, long samples)
        {
            SampleQuantityMode = mode;
        }
    }

    public class DaqStream
    {
        internal readonly Task Task;

        internal DaqStream(Task task)
        {
            Task = task;
        }
    }

    public class AnalogMultiChannelReader
    {
        readonly Task task;
        public AnalogMultiChannelReader(DaqStream stream) { task = stream.Task; }

        public double[] ReadSingleSample()
        {
            return task.Read();
        }
    }

    public class DigitalMultiChannelReader
    {
        readonly Task task;
        public DigitalMultiChannelReader(DaqStream stream) { task = stream.Task; }

        public bool[,] ReadSingleSampleMultiLine()
        {
            double[] values = task.Read();
            var lines = new bool[values.Length, 1];
            for (int i = 0; i < values.Length; i++) lines[i, 0] = values[i] != 0;
            return lines;
        }
    }

    public class CounterMultiChannelReader
    {
        readonly Task task;
        public CounterMultiChannelReader(DaqStream stream) { task = stream.Task; }

        public double[] ReadSingleSampleDouble()
        {
            return task.Read();
        }
    }

    public class AnalogMultiChannelWriter
    {
        readonly Task task;
        public AnalogMultiChannelWriter(DaqStream stream) { task = stream.Task; }

        /// <summary>
        /// autoStart is ignored here, while in NI-DAQmx true starts the task before writing; this
        /// stub writes whether or not the task was started.
        /// </summary>
        public void WriteSingleSample(bool autoStart, double[] data)
        {
            task.Write(data.Select(v => v.ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }

    public class DigitalMultiChannelWriter
    {
        readonly Task task;
        public DigitalMultiChannelWriter(DaqStream stream) { task = stream.Task; }

        public void WriteSingleSampleMultiLine(bool autoStart, bool[,] data)
        {
            task.Write(Enumerable.Range(0, data.GetLength(0)).Select(i => data[i, 0].ToString()).ToArray());
        }

        /// <summary>Each row is one line's samples; the line's value becomes the count of its non-zero samples.</summary>
        public void WriteMultiSamplePort(bool autoStart, int[,] data)
        {
            int n = data.GetLength(1);
            task.Write(Enumerable.Range(0, data.GetLength(0)).Select(i => Enumerable.Range(0, n).Count(j => data[i, j] != 0).ToString()).ToArray());
        }
    }

    public class CounterMultiChannelWriter
    {
        public CounterMultiChannelWriter(DaqStream stream) { }
    }
}
