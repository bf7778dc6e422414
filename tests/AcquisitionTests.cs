using System;
using System.IO;
using System.Linq;
using System.Threading;
using NationalInstruments.DAQmx;
using SmartCore;
using SmartFrameWork;
using Xunit;
using Console = System.Console;

namespace NiDAQLib.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. Console.SetOut and TaskManager.Tasks
    /// are shared by the whole process.
    /// </summary>
    [Collection("Plug-in")]
    public class AcquisitionTests
    {
        [Fact]
        public void RunnerRunsAndStopsTheEngineBehindItsLicenceCheck()
        {
            Bench.Simulate();
            NIDAQInfo info = Bench.Validated(new AIDAQChannel { Name = "Dev1/ai0", Selected = true });
            var runner = new NIDAQRunner();
            var context = new ActionContext { Selection = info };
            var output = new StringWriter();
            // Console here is System.Console. The host's Console stub writes to standard output,
            // so the engine's messages end up in this writer.
            TextWriter before = Console.Out;
            Console.SetOut(output);
            try
            {
                // The host's module licence refuses, so the host would offer no Run.
                Assert.False(runner.CanRun(context));

                // Run is called although CanRun refused. Run still starts the engine, as CanStop
                // shows.
                runner.Run(context);
                Assert.True(runner.CanStop(context));
                runner.Stop(context);
                Assert.False(runner.CanStop(context));
            }
            finally
            {
                Console.SetOut(before);
            }
            Assert.Contains("Device:", output.ToString());
            Assert.Contains("Device: terminated", output.ToString());
        }

        [Fact]
        public void EachCycleReadsInputsAndWritesDirtyOutputs()
        {
            // Output writes reach the returned file as "name=value" lines.
            string output = Bench.Simulate();
            var ai = new AIDAQChannel { Name = "Dev1/ai0", Selected = true };
            var over = new AIDAQChannel { Name = "Dev1/ai1", Selected = true };
            var nan = new AIDAQChannel { Name = "Dev1/ai2", Selected = true };
            var ao = new AODAQChannel { Name = "Dev1/ao0", Selected = true };
            var di = new IODAQChannel { Name = "Dev1/port0/line0", Direction = Direction.Input, Selected = true };
            var dout = new IODAQChannel { Name = "Dev1/port0/line3", Direction = Direction.Output, Selected = true };
            var frequency = new CIDAQChannel { Name = "Dev1/ctr0", Selected = true };
            var duty = new CIDAQChannel { Name = "Dev1/ctr1", MeasurementType = CIMeasurementType.DutyCycle, Selected = true };
            NIDAQInfo info = Bench.Validated(ai, over, nan, ao, di, dout, frequency, duty);
            // Indexes follow the order given to Validated: 3 is ao0 and 5 is line3, the two
            // outputs.
            info.Config.Channels[3].Value = "2.5";
            info.Config.Channels[5].Value = "True";

            info.Engine.Start();
            try
            {
                // The duty-cycle counter is the last channel. Once it has a value, all the asserts
                // below are expected to hold.
                WaitFor(() => info.Config.Channels[7].Value != null);
            }
            finally
            {
                info.Engine.Stop();
            }

            // Only ai0 gets a value, formatted with four decimals. ai1 and ai2 stay null.
            Assert.Equal(new object[] { "1.2500", null, null }, info.Config.Channels.Take(3).Select(channel => channel.Value));
            Assert.Equal("True", info.Config.Channels[4].Value);
            Assert.Equal("1000.0000", info.Config.Channels[6].Value);
            // Duty cycle, then frequency, joined by a slash.
            Assert.Equal("0.2500/1000.0000", info.Config.Channels[7].Value);
            // Written outputs are no longer pending.
            Assert.False(info.Config.Channels[3].Dirty || info.Config.Channels[5].Dirty);
            string[] writes = File.ReadAllLines(output);
            Assert.Contains("Dev1/ao0=2.5", writes);
            Assert.Contains("Dev1/port0/line3=True", writes);
        }

        [Fact]
        public void PwmLinesGetOneSecondOfSamplesEachCycle()
        {
            string output = Bench.Simulate("device Dev1 SimDAQ\nDev1/port0/line0\nDev1/port0/line1\nDev1/port0/line2\n");
            NIDAQInfo info = Bench.Validated(
                new IODAQChannel { Name = "Dev1/port0/line0", Direction = Direction.Output, Selected = true },
                new IODAQChannel { Name = "Dev1/port0/line1", Direction = Direction.Output, Selected = true },
                new IODAQChannel { Name = "Dev1/port0/line2", Direction = Direction.Output, Selected = true });
            // With 0 and 3, the PWM range covers all three lines.
            info.PWM_Start = 0;
            info.PWM_End = 3;
            // Expected below: 0.5 and "0.5,2" each give 100000, and 0.001 gives 0.
            info.Config.Channels[0].Value = "0.5";
            info.Config.Channels[1].Value = "0.001";
            info.Config.Channels[2].Value = "0.5,2";

            info.Engine.Start();
            try
            {
                // Past the third cycle, which first times the PWM block and does not wait on
                // the continuous task.
                WaitFor(() => File.Exists(output) && File.ReadAllLines(output).Length >= 5);
                Assert.Equal(TaskStatus.Running, info.Engine.Status);
                // The timed cycle took between 1 ms and 10 s.
                Assert.InRange(info.Engine.ElapsedMilliseconds, 1, 10000);
            }
            finally
            {
                info.Engine.Stop();
            }

            string[] writes = File.ReadAllLines(output);
            // Preloaded silence, then one second computed from each line's value, written again
            // while no line is dirty.
            Assert.Equal("Dev1/port0/line0=0 Dev1/port0/line1=0 Dev1/port0/line2=0", writes[0]);
            Assert.Equal(new[] { "Dev1/port0/line0=100000 Dev1/port0/line1=0 Dev1/port0/line2=100000" }, writes.Skip(1).Distinct());
        }

        [Fact]
        public void OutputsKeepTheirValuesOnLaterCycles()
        {
            string output = Bench.Simulate("device Dev1 SimDAQ ao -5 5\nDev1/ao0\nDev1/port0/line0\nDev1/port0/line1\n");
            NIDAQInfo info = Bench.Validated(
                new AODAQChannel { Name = "Dev1/ao0", Selected = true },
                new IODAQChannel { Name = "Dev1/port0/line0", Direction = Direction.Output, Selected = true },
                new IODAQChannel { Name = "Dev1/port0/line1", Direction = Direction.Output, Selected = true });
            info.Config.Channels[0].Value = "2.5";
            info.Config.Channels[1].Value = "True";
            info.Config.Channels[2].Value = "False";

            info.Engine.Start();
            try
            {
                // Six lines are at least three cycles of two writes each.
                WaitFor(() => File.Exists(output) && File.ReadAllLines(output).Length >= 6);
            }
            finally
            {
                info.Engine.Stop();
            }

            // Set once, each output is written with its own value on every cycle.
            Assert.Equal(new[] { "Dev1/port0/line0=True Dev1/port0/line1=False", "Dev1/ao0=2.5" }, File.ReadAllLines(output).Distinct());
        }

        [Fact]
        public void PrepareFailsOnAChannelTheDeviceLacks()
        {
            Bench.Simulate();
            NIDAQInfo info = Bench.Validated(new AIDAQChannel { Name = "Dev1/ai7", Selected = true });

            // Because prepare fails, Start returns before creating a thread, so the status never
            // becomes Running.
            Assert.False(info.Engine.prepare());
            info.Engine.Start();
            Assert.NotEqual(TaskStatus.Running, info.Engine.Status);
        }

        [Fact]
        public void NewTaskReplacesAndDisposesTheTaskOfThatName()
        {
            Task first = TaskManager.NewTask("pwm");
            Task second = TaskManager.NewTask("pwm");

            Assert.NotSame(first, second);
            Assert.Same(second, TaskManager.Tasks["pwm"]);
            // Starting the replaced task throws because it has been disposed.
            Assert.Throws<DaqException>(() => first.Start());
        }

        /// <summary>
        /// Polls up to 100 times, 100 ms apart (about 10 s). The final assert makes a timeout fail
        /// the test.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }
    }
}
