/*
 * Turns the selected channels of the target's configuration into running NI-DAQmx tasks and tears
 * those tasks down again. prepare groups each selected channel under an NiBoard keyed by the
 * channel's Board string. It routes each channel by its runtime type into that board's channel
 * list and matching task, and only then verifies, attaches a reader or writer to, and starts each
 * task that received channels. The polling loop in run depends on those readers, writers and list
 * orders, so prepare has to succeed before it runs. Stop disposes every task, and a failing
 * prepare calls Stop itself before returning false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SmartFrameWork;
using SmartCore;
using NationalInstruments.DAQmx;

namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public partial class NIDAQEngine : BackgroundTask
    {
        /// <summary>
        /// Holds the configuration the engine reads: the channel list, the PWM line range and
        /// device, and the interval. Both the setter and the constructor set its Engine to this
        /// engine, so the info and the engine point at each other.
        /// </summary>
        private NIDAQInfo targetInfo;
        [Browsable (false)]
        public NIDAQInfo TargetInfo
        {
            set
            {
                // The field is stored first, so a null value is kept and then throws a
                // NullReferenceException on the next line.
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
        /// One NiBoard per distinct Board string among the selected channels. Within a board, each
        /// channel list keeps the order of Config.Channels, which is also the order channels are
        /// added to the tasks, so run can pair reader value i with list entry i.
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
        /// Returns true once every task that got channels has been started; any exception is
        /// logged, Stop disposes whatever was built, and false is returned. The first loop only
        /// adds channels and the second only starts tasks, because channels for one board can
        /// appear anywhere in the list.
        /// </summary>
        public override bool prepare()
        {
            try
            {
                // Starts from an empty map so each call rebuilds boards, channel lists and tasks
                // from the current configuration.
                DicNiBoards.Clear();

                NiBoard niBoard;

                foreach (DAQChannel ch in TargetInfo.Config.Channels)
                {
                    // Unselected channels are skipped before any board lookup, so a board whose
                    // channels are all unselected gets no entry.
                    if (!ch.Selected) continue;

                    // Later channels naming the same board reuse its NiBoard. The board is added
                    // before the type switch, so a channel whose type no case matches still
                    // creates an entry with empty lists.
                    if (DicNiBoards.ContainsKey(ch.Board)) niBoard = DicNiBoards[ch.Board];
                    else
                    {
                        niBoard = new NiBoard(ch.Board);
                        DicNiBoards.Add(ch.Board, niBoard);
                    }

                    switch (ch)
                    {
                        case AIDAQChannel aiCh:
                            {
                                niBoard.aichannels.Add(aiCh);

                                if (aiCh.ChannelType == AIOChannelType.Voltage)
                                {
                                    // The empty second argument leaves the DAQmx channel named
                                    // after its physical channel; terminal type and the Min/Max
                                    // range come from the channel. Any ChannelType other than
                                    // Voltage is set up as a current channel in amps, and the
                                    // analog outputs below follow the same rule.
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
                                niBoard.aochannels.Add(aoCh);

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
                                    string pwmDeviceLine = string.Format("{0}/line{1}", TargetInfo.PWM_Device_Line, line);
                                    if (doCh.Name == pwmDeviceLine && doCh.Direction == Direction.OUTPUT)
                                    {
                                        niBoard.pwmdochannels.Add(doCh);
                                        // One task channel per line, so each PWM channel owns one
                                        // row of the sample array that run writes, in
                                        // pwmdochannels order.
                                        niBoard.PwmDigitalOutputTask.DOChannels.CreateChannel(pwmDeviceLine, "", ChannelLineGrouping.OneChannelForEachLine);
                                        isPwmChannel = true;
                                        break;
                                    }
                                    line++;
                                }

                                if (isPwmChannel) break;

                                // Non-PWM digital channels split by direction;
                                // OneChannelForAllLines makes each name a single task channel,
                                // matching the one list entry run reads or writes for it.
                                if (doCh.Direction == Direction.OUTPUT)
                                {
                                    niBoard.dochannels.Add(doCh);
                                    niBoard.dotask.DOChannels.CreateChannel(doCh.Name, "", ChannelLineGrouping.OneChannelForAllLines);
                                }
                                else
                                {
                                    niBoard.dichannels.Add(doCh);
                                    niBoard.ditask.DIChannels.CreateChannel(doCh.Name, "", ChannelLineGrouping.OneChannelForAllLines);
                                }
                                break;
                            }
                        case CODAQChannel coCh:
                            {
                                niBoard.cochannels.Add(coCh);
                                // Only the name comes from the channel: every counter output runs
                                // at a fixed 1000 Hz with duty cycle 0.5, no initial delay and a
                                // low idle state.
                                niBoard.cotask.COChannels.CreatePulseChannelFrequency(coCh.Name, "", COPulseFrequencyUnits.Hertz, COPulseIdleState.Low, 0.0, 1000.0, 0.5);
                                break;
                            }
                        case CIDAQChannel ciCh:
                            {
                                niBoard.cichannels.Add(ciCh);

                                if (ciCh.MeasurementType == CIMeasurementType.DutyCycle)
                                {
                                    // Duty-cycle channels produce two values per sample, and run's
                                    // duty-cycle branch relies on that by reading values[v] and
                                    // values[v + 1].
                                    niBoard.citask.CIChannels.CreateDutyCycleChannel(ciCh.Name, "", 0.02, 1, CIDutyCycleStartingEdge.Rising, "");
                                }
                                else if (ciCh.MeasurementType == CIMeasurementType.Frequency)
                                {
                                    // Frequency channels measure 2 Hz to 1 MHz on rising edges
                                    // with dynamic averaging, a 0.001 s measurement time and a
                                    // divisor of 4.
                                    niBoard.citask.CIChannels.CreateFrequencyChannel(ciCh.Name, "", 2.0, 1000000, CIFrequencyStartingEdge.Rising, CIFrequencyMeasurementMethod.DynamicAveraging, 0.001, 4, CIFrequencyUnits.Hertz);
                                }
                                else
                                {
                                    // A counter input with any other measurement type gets no task
                                    // channel, so it leaves cichannels as well.
                                    SmartFrameWork.Console.WriteLine("Unknown error:", "");
                                    niBoard.cichannels.Remove(ciCh);
                                }
                                break;
                            }
                    }
                }

                foreach (var board in DicNiBoards.Values)
                {
                    if (board.aochannels.Count > 0)
                    {
                        // Verify raises configuration errors before a writer is attached, sending
                        // them to the catch below. This task gets no timing call, so each write in
                        // run is a single on-demand sample.
                        board.aotask.Control(TaskAction.Verify);
                        board.aowriter = new AnalogMultiChannelWriter(board.aotask.Stream);
                        board.aotask.Start();
                    }

                    if (board.aichannels.Count > 0)
                    {
                        board.aitask.Control(TaskAction.Verify);
                        board.aireader = new AnalogMultiChannelReader(board.aitask.Stream);
                        board.aitask.Start();
                    }

                    if (board.dochannels.Count > 0)
                    {
                        board.dotask.Control(TaskAction.Verify);
                        board.dowriter = new DigitalMultiChannelWriter(board.dotask.Stream);
                        board.dotask.Start();
                    }

                    if (board.pwmdochannels.Count > 0)
                    {
                        // The PWM task runs continuously on a sample clock at 100000 samples per
                        // second taken from the PWM_Device terminal, so the 100000-column buffer
                        // below lasts one second.
                        board.PwmDigitalOutputTask.Timing.ConfigureSampleClock(string.Format("/{0}", TargetInfo.PWM_Device), 100000, SampleClockActiveEdge.Rising, SampleQuantityMode.ContinuousSamples);
                        board.pwmdowriter = new DigitalMultiChannelWriter(board.PwmDigitalOutputTask.Stream);
                        board.PwmDigitalOutputTask.Control(TaskAction.Verify);

                        int pwmlen = 0;
                        // One row per PWM channel, 100000 samples each, filled with 0 so every PWM
                        // line starts low.
                        int[,] samples = new int[board.pwmdochannels.Count, 100000];

                        for (int i = 0; i < board.pwmdochannels.Count; i++)
                        {
                            pwmlen = 0;
                            while (pwmlen < 100000)
                            {
                                samples[i, pwmlen] = 0;
                                pwmlen++;
                            }
                        }

                        // The buffer is written with autoStart false and the task is started
                        // afterwards, so generation begins from these samples.
                        board.pwmdowriter.WriteMultiSamplePort(false, samples);
                        // Run changes only the rows of dirty channels in these samples.
                        board.pwmdodata = samples;
                        board.PwmDigitalOutputTask.Start();
                    }

                    if (board.dichannels.Count > 0)
                    {
                        board.ditask.Control(TaskAction.Verify);
                        board.direader = new DigitalMultiChannelReader(board.ditask.Stream);
                        board.ditask.Start();
                    }

                    if (board.cochannels.Count > 0)
                    {
                        board.cotask.Timing.ConfigureImplicit(SampleQuantityMode.ContinuousSamples, 1000);
                        board.cowriter = new CounterMultiChannelWriter(board.cotask.Stream);
                        board.cotask.Start();
                    }

                    if (board.cichannels.Count > 0)
                    {
                        board.citask.Control(TaskAction.Verify);
                        board.cireader = new CounterMultiChannelReader(board.citask.Stream);
                        board.citask.Start();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad channel name, ends here: Stop disposes the tasks of
                // every board created so far and prepare reports false.
                SmartFrameWork.Console.WriteLine(ex.Message, "");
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
        /// fields for null, and prepare has to build new boards after this.
        /// </summary>
        public override void Stop()
        {
            // The per-task null checks let a second call to Stop pass over tasks already cleared.
            // The boards stay in DicNiBoards until the next prepare clears them.
            foreach (var board in DicNiBoards.Values)
            {
                if (board.aotask != null)
                {
                    board.aotask.Stop();
                    board.aotask.Dispose();
                    board.aotask = null;
                }
                if (board.aitask != null)
                {
                    board.aitask.Stop();
                    board.aitask.Dispose();
                    board.aitask = null;
                }
                if (board.ditask != null)
                {
                    board.ditask.Stop();
                    board.ditask.Dispose();
                    board.ditask = null;
                }
                if (board.dotask != null)
                {
                    board.dotask.Stop();
                    board.dotask.Dispose();
                    board.dotask = null;
                }
                if (board.PwmDigitalOutputTask != null)
                {
                    board.PwmDigitalOutputTask.Stop();
                    board.PwmDigitalOutputTask.Dispose();
                    board.PwmDigitalOutputTask = null;
                }
                if (board.citask != null)
                {
                    board.citask.Stop();
                    board.citask.Dispose();
                    board.citask = null;
                }
                if (board.cotask != null)
                {
                    board.cotask.Stop();
                    board.cotask.Dispose();
                    board.cotask = null;
                }
            }
            base.Stop();
        }

        /// <summary>
        /// Runs once before the first use of NIDAQEngine; LicenseManager.Validate throws a
        /// LicenseException when the provider grants no license, and the failed type initializer
        /// then makes every later use of the type throw.
        /// </summary>
        static NIDAQEngine()
        {
            LicenseManager.Validate(typeof(NIDAQEngine));
        }

        /// <summary>
        /// Creates the board map before anything else, since prepare and Stop both use it, then
        /// sets the field and the Engine back-reference as the TargetInfo setter does. Interval is
        /// read from info only here.
        /// </summary>
        public NIDAQEngine(NIDAQInfo info)
        {
            DicNiBoards = new Dictionary<string, NiBoard>();

            this.targetInfo = info;
            TargetInfo.Engine = this;
            this.Interval = info.Interval;
        }
    }
}
