using System;
using System.Collections.Generic;
using System.ComponentModel;
using SmartFrameWork;
using SmartCore;
using IronPython.Runtime;
using System.Windows.Forms;
using NationalInstruments;
using NationalInstruments.DAQmx;
using DevExpress.XtraEditors;
using System.Drawing.Printing;
using System.IO;
using log4net;
using log4net.Appender;
using System.Collections.Concurrent;

namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public partial class NIDAQEngine : BackgroundTask
    {
        /// <summary>
        /// Backing field for TargetInfo; the constructor assigns it directly, so Engine is set
        /// there by hand as well.
        /// </summary>
        private NIDAQInfo targetInfo;
        [Browsable (false)]
        public NIDAQInfo TargetInfo
        {
            // Setting the info also points its Engine back at this engine, so a null value throws
            // after the field has already been assigned.
            set
            {
                targetInfo = value;
                value.Engine = this;
            }
            get
            {
                return targetInfo;
            }
        }

        private bool refresh;

        /// <summary>
        /// Maps a board name to the tasks and channel lists built for that board; created once in
        /// the constructor and cleared on every prepare.
        /// </summary>
        Dictionary<String, NiBoard> DicNiBoards;
        [Browsable(false)]
        public bool Refresh
        {
            get
            {
                return refresh;
            }
            set
            {
                refresh = value;
            }
        }

        /// <summary>
        /// Builds one NiBoard per distinct board among the selected channels, adds each channel to
        /// the matching DAQmx task, then verifies and starts only the tasks that received channels.
        /// Returns false after logging and calling Stop if any DAQmx call throws.
        /// </summary>
        public override bool prepare()
        {
            try
            {
                // Clears boards from a previous prepare; tasks already disposed by Stop were set
                // to null, so reusing an old NiBoard would fail.
                DicNiBoards.Clear();

                NiBoard niBoard;

                foreach (DAQChannel ch in ((DAQConfig)TargetInfo.Config).Channels)
                {
                    // Unselected channels get no board entry and no task channel, so run never
                    // reads or writes them.
                    if (ch.Selected == false) continue;

                    if (DicNiBoards.ContainsKey(ch.Board) == true) niBoard = DicNiBoards[ch.Board];
                    else
                    {
                        niBoard = new NiBoard(ch.Board);
                        DicNiBoards.Add(ch.Board, niBoard);
                    }

                    // Channel order in each board list matches the order channels were added to
                    // the task, which is what lets run index reader results by list position.
                    switch (ch)
                    {
                        case AIDAQChannel aiCh:
                            {
                                niBoard.aichannels.Add(ch as AIDAQChannel);

                                if (aiCh.ChannelType == AIOChannelType.Voltage)
                                {
                                    niBoard.aitask.AIChannels.CreateVoltageChannel(aiCh.Name, "", aiCh.TerminalType, aiCh.MinValue, aiCh.MaxValue, AIVoltageUnits.Volts);
                                }
                                else
                                {
                                    niBoard.aitask.AIChannels.CreateCurrentChannel(aiCh.Name, "", aiCh.TerminalType, aiCh.MinValue, aiCh.MaxValue, AICurrentUnits.Amps);
                                }
                                break;
                            }
                        case AODAQChannel aoCh:
                            {
                                niBoard.aochannels.Add(ch as AODAQChannel);

                                if (aoCh.ChannelType == AIOChannelType.Voltage)
                                {
                                    niBoard.aotask.AOChannels.CreateVoltageChannel(aoCh.Name, "", aoCh.MinValue, aoCh.MaxValue, AOVoltageUnits.Volts);
                                }
                                else
                                {
                                    niBoard.aotask.AOChannels.CreateCurrentChannel(aoCh.Name, "", aoCh.MinValue, aoCh.MaxValue, AOCurrentUnits.Amps);
                                }
                                break;
                            }
                        // A digital output whose name matches PWM_Device_Line/line<n> for n in
                        // [PWM_Start, PWM_End) goes to the clocked PWM task instead of the static
                        // output task. PWM_End itself is excluded, and digital inputs never take
                        // this path.
                        case IODAQChannel doCh:
                            {
                                bool isPwmChannel = false;
                                int line = TargetInfo.PWM_Start;
                                while (line < TargetInfo.PWM_End)
                                {
                                    string PWMDeviceLine = string.Format("{0}/line{1}", TargetInfo.PWM_Device_Line, line);
                                    if (doCh.Name == PWMDeviceLine && doCh.Direction == Direction.OUTPUT)
                                    {
                                        niBoard.pwmdochannels.Add(doCh as IODAQChannel);
                                        niBoard.PwmDigitalOutputTask.DOChannels.CreateChannel(PWMDeviceLine, "", ChannelLineGrouping.OneChannelForEachLine);
                                        isPwmChannel = true;
                                        break;
                                    }
                                    line++;
                                }

                                // Stops a PWM line from also being added to the static digital
                                // output task.
                                if (isPwmChannel == true) break;

                                if (doCh.Direction == Direction.OUTPUT)
                                {
                                    niBoard.dochannels.Add(doCh as IODAQChannel);
                                    niBoard.dotask.DOChannels.CreateChannel(doCh.Name, "", ChannelLineGrouping.OneChannelForAllLines);
                                }
                                else
                                {
                                    niBoard.dichannels.Add(doCh as IODAQChannel);
                                    niBoard.ditask.DIChannels.CreateChannel(doCh.Name, "", ChannelLineGrouping.OneChannelForAllLines);
                                }
                                break;
                            }
                        case CODAQChannel pwmCh:
                            {
                                niBoard.cochannels.Add(ch as CODAQChannel);
                                // Every counter output uses the same 1000 Hz, 0.5 duty-cycle pulse
                                // with idle low and zero initial delay; the channel's own values
                                // are not used here.
                                niBoard.cotask.COChannels.CreatePulseChannelFrequency(pwmCh.Name, "", COPulseFrequencyUnits.Hertz, COPulseIdleState.Low, 0.0, 1000.0, 0.5);
                                break;
                            }
                        case CIDAQChannel frDqCh:
                            {
                                niBoard.cichannels.Add(ch as CIDAQChannel);

                                if (frDqCh.MeasurementType == CIMeasurementType.DutyCycle)
                                {
                                    // Duty-cycle channels produce two values per sample, and run's
                                    // duty-cycle branch relies on that by reading values[v] and
                                    // values[v + 1].
                                    niBoard.citask.CIChannels.CreateDutyCycleChannel(frDqCh.Name, "", 0.02, 1, CIDutyCycleStartingEdge.Rising, "");
                                }
                                else if (frDqCh.MeasurementType == CIMeasurementType.Frequency)
                                {
                                    niBoard.citask.CIChannels.CreateFrequencyChannel(frDqCh.Name, "", 2.0, 1000000, CIFrequencyStartingEdge.Rising, CIFrequencyMeasurementMethod.DynamicAveraging, 0.001, 4, CIFrequencyUnits.Hertz);
                                }
                                else
                                {
                                    // A counter input with any other measurement type gets no task
                                    // channel, so it leaves cichannels as well.
                                    SmartFrameWork.Console.WriteLine("Unknown error:", "");
                                    niBoard.cichannels.Remove(frDqCh);
                                }
                                break;
                            }
                    }
                }

                // Tasks are started per board in a fixed order: analog out, analog in, static
                // digital out, PWM out, digital in, counter out, counter in. A failure partway
                // leaves earlier tasks running until Stop runs from the catch.
                foreach (var niBoad in DicNiBoards.Values)
                {
                    if (niBoad.aochannels.Count > 0)
                    {
                        niBoad.aotask.Control(TaskAction.Verify);
                        niBoad.aowriter = new AnalogMultiChannelWriter(niBoad.aotask.Stream);
                        niBoad.aotask.Start();
                    }

                    if (niBoad.aichannels.Count > 0)
                    {
                        niBoad.aitask.Control(TaskAction.Verify);
                        niBoad.aireader = new AnalogMultiChannelReader(niBoad.aitask.Stream);
                        niBoad.aitask.Start();
                    }

                    if (niBoad.dochannels.Count > 0)
                    {
                        niBoad.dotask.Control(TaskAction.Verify);
                        niBoad.dowriter = new DigitalMultiChannelWriter(niBoad.dotask.Stream);
                        niBoad.dotask.Start();
                    }

                    if (niBoad.pwmdochannels.Count > 0)
                    {
                        // The PWM task is clocked at 100000 samples per second and runs
                        // continuously, so each buffer of 100000 samples below covers one second.
                        niBoad.PwmDigitalOutputTask.Timing.ConfigureSampleClock(string.Format("/{0}", TargetInfo.PWM_Device), 100000, SampleClockActiveEdge.Rising, SampleQuantityMode.ContinuousSamples);
                        niBoad.pwmdowriter = new DigitalMultiChannelWriter(niBoad.PwmDigitalOutputTask.Stream);
                        niBoad.PwmDigitalOutputTask.Control(TaskAction.Verify);

                        // Preloads one second of all-zero samples per line before Start; a
                        // continuous output task needs data in its buffer before it can start.
                        int pwmlen = 0;
                        int[,] olddata = new int[niBoad.pwmdochannels.Count, 100000];

                        for (int i = 0; i < niBoad.pwmdochannels.Count; i++)
                        {
                            pwmlen = 0;
                            while (pwmlen < 100000)
                            {
                                olddata[i, pwmlen] = 0;
                                pwmlen++;
                            }
                        }

                        niBoad.pwmdowriter.WriteMultiSamplePort(false, olddata);
                        // Run changes only the rows of dirty channels in these samples.
                        niBoad.pwmdodata = olddata;
                        niBoad.PwmDigitalOutputTask.Start();
                    }

                    if (niBoad.dichannels.Count > 0)
                    {
                        niBoad.ditask.Control(TaskAction.Verify);
                        niBoad.direader = new DigitalMultiChannelReader(niBoad.ditask.Stream);
                        niBoad.ditask.Start();
                    }

                    if (niBoad.cochannels.Count > 0)
                    {
                        // Counter output generates continuously on implicit timing; the 1000 is a
                        // buffer size and does not set the pulse frequency.
                        niBoad.cotask.Timing.ConfigureImplicit(SampleQuantityMode.ContinuousSamples, 1000);
                        niBoad.cowriter = new CounterMultiChannelWriter(niBoad.cotask.Stream);
                        niBoad.cotask.Start();
                    }

                    if (niBoad.cichannels.Count > 0)
                    {
                        niBoad.citask.Control(TaskAction.Verify);
                        niBoad.cireader = new CounterMultiChannelReader(niBoad.citask.Stream);
                        niBoad.citask.Start();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SmartFrameWork.Console.WriteLine(ex.Message, "");
                // Stop releases every task created so far, including ones whose channels were
                // added but were never started.
                Logger.Error(ex); Stop();

                return false;
            }
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Stops and disposes every task on every board and sets it to null. Run checks these
        /// fields for null, and prepare has to build new boards after this. foundChannels is
        /// assigned but never read.
        /// </summary>
        public override void Stop()
        {
            foreach (var niBoad in DicNiBoards.Values)
            {
                bool foundChannels = false;

                if ((foundChannels = (niBoad.aotask != null)) == true)
                {
                    niBoad.aotask.Stop();
                    niBoad.aotask.Dispose();
                    niBoad.aotask = null;
                }
                if ((foundChannels = (niBoad.aitask != null)) == true)
                {
                    niBoad.aitask.Stop();
                    niBoad.aitask.Dispose();
                    niBoad.aitask = null;
                }
                if ((foundChannels = (niBoad.ditask != null)) == true)
                {
                    niBoad.ditask.Stop();
                    niBoad.ditask.Dispose();
                    niBoad.ditask = null;
                }
                if ((foundChannels = (niBoad.dotask != null)) == true)
                {
                    niBoad.dotask.Stop();
                    niBoad.dotask.Dispose();
                    niBoad.dotask = null;
                }
                if ((foundChannels = (niBoad.PwmDigitalOutputTask != null)) == true)
                {
                    niBoad.PwmDigitalOutputTask.Stop();
                    niBoad.PwmDigitalOutputTask.Dispose();
                    niBoad.PwmDigitalOutputTask = null;
                }
                if ((foundChannels = (niBoad.citask != null)) == true)
                {
                    niBoad.citask.Stop();
                    niBoad.citask.Dispose();
                    niBoad.citask = null;
                }
                if ((foundChannels = (niBoad.cotask != null)) == true)
                {
                    niBoad.cotask.Stop();
                    niBoad.cotask.Dispose();
                    niBoad.cotask = null;
                }
            }
            base.Stop();
        }

        /// <summary>
        /// License validation runs once per type, before the first instance is constructed.
        /// </summary>
        static NIDAQEngine()
        {
            LicenseManager.Validate(typeof(NIDAQEngine));
        }

        public NIDAQEngine(NIDAQInfo info)
        {
            DicNiBoards = new Dictionary<string, NiBoard>();

            this.targetInfo = info;
            TargetInfo.Engine = this;
            // The loop in run sleeps for this interval between cycles.
            this.Interval = info.Interval;
        }
    }
}
