using System;
using System.IO;
using Licensing;
using SmartFrameWork;
using Xunit;

// The licence flag and the simulated device are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NiDAQLib.Tests
{
    /// <summary>
    /// Tests begin behind the licence check: this marks the licence registered once, before the
    /// first plug-in type is touched.
    /// </summary>
    public class Licensed
    {
        public Licensed()
        {
            LicenseManager2.IsRegistered = true;
        }
    }

    [CollectionDefinition("Plug-in")]
    public class PluginCollection : ICollectionFixture<Licensed>
    {
    }

    /// <summary>
    /// A simulated device and a project holding one NIDAQInfo, as the host builds them.
    /// </summary>
    internal static class Bench
    {
        public const string Device =
            "device Dev1 SimDAQ ai -10 10 ao -5 5\n" +
            "Dev1/ai0 1.25\nDev1/ai1 20\nDev1/ai2 NaN\nDev1/ao0\n" +
            "Dev1/port0/line0 True\nDev1/port0/line3\nDev1/ctr0 1000\nDev1/ctr1 0.25/0.001\n";

        public static string Temp(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
        }

        /// <summary>
        /// Points the driver at a new simulation file and a new output file, returning the latter.
        /// </summary>
        public static string Simulate(string hardware = Device)
        {
            string file = Temp(".sim");
            File.WriteAllText(file, hardware);
            Environment.SetEnvironmentVariable("NIDAQMX_SIMULATION", file);
            string output = Temp(".out");
            Environment.SetEnvironmentVariable("NIDAQMX_OUTPUT", output);
            return output;
        }

        public static NIDAQInfo NewDevice(out ProjectInfo project)
        {
            project = new ProjectInfo();
            NIDAQInfo info = new NIDAQInfo();
            info.FullName = Temp(".DAQ");
            project.Add(info);
            return info;
        }

        /// <summary>
        /// A validated device whose saved configuration holds just these channels.
        /// </summary>
        public static NIDAQInfo Validated(params DAQChannel[] channels)
        {
            ProjectInfo project;
            NIDAQInfo info = NewDevice(out project);
            DAQConfig config = new DAQConfig();
            config.Channels.AddRange(channels);
            new XMLParser<DAQConfig>().Save(info.FullName, config);
            info.Validate();
            return info;
        }
    }
}
