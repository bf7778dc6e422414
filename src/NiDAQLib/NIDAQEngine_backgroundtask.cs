/*
 * Runs the engine's polling loop. Each pass reads every board's analog, digital and counter inputs
 * into their channels' Value strings, then writes the static digital, analog and PWM outputs from
 * those strings, and then sleeps Interval milliseconds. It needs prepare to have created the
 * readers, writers and the pwmdodata buffer first. The counter and PWM blocks share one pass
 * counter and the timestamps behind ElapsedMilliseconds. Static outputs are rewritten from Value
 * on every pass, while Dirty only decides which PWM rows are regenerated. The first exception
 * logs, calls Stop and returns, ending the loop.
 */
using NationalInstruments.DAQmx;
using SmartCore;
using SmartFrameWork;
using System;
using System.Threading;

namespace NiDAQLib
{
    public partial class NIDAQEngine : BackgroundTask
    {
        public override void run()
        {
            // Shared by the counter and PWM blocks of every board; each checks the value before
            // incrementing, so the first two checks overall (0 and 1) do nothing. With one board
            // holding both, the first pass gives counters 0 and PWM 1, and counters are first read
            // on the second pass at 2.
            ulong upSpan = 0;

            // diffTimeSpan stays zero until a counter or PWM block first takes a timestamp, so
            // ElapsedMilliseconds starts at 0.
            DateTime lastTimeStamp = DateTime.Now;
            DateTime prevTimeStamp = new DateTime();
            TimeSpan diffTimeSpan = new TimeSpan();

            while (true)
            {
                try
                {
                    // Reports the span set during the previous pass; whichever of the counter or
                    // PWM blocks updated the timestamps last decides it.
                    ElapsedMilliseconds = (int)diffTimeSpan.TotalMilliseconds;

                    foreach (var board in DicNiBoards.Values)
                    {
                        if (board.aitask != null && board.aichannels.Count > 0)
                        {
                            int len = board.aichannels.Count;

                            // One value per analog channel in the order the channels were added,
                            // which is aichannels order.
                            double[] values = board.aireader.ReadSingleSample();

                            for (int i = 0; i < len; i++)
                            {
                                // An array shorter than the channel list skips every channel,
                                // leaving all previous Values in place.
                                if (values.Length < len) continue;
                                // A NaN reading leaves the channel's previous Value in place.
                                if (values[i].ToString().ToUpper().CompareTo("NAN") == 0) continue;
                                // The range test is strict, so with MinValue -10 and MaxValue 10 a
                                // reading of exactly 10 is dropped; a kept 1.23456 becomes
                                // "1.2346".
                                if (values[i] > board.aichannels[i].MinValue && values[i] < board.aichannels[i].MaxValue)
                                    board.aichannels[i].Value = String.Format("{0:f4}", values[i]);
                            }
                        }
                        if (board.ditask != null && board.dichannels.Count > 0)
                        {
                            int len = board.dichannels.Count;
                            // Rows are channels and columns are lines; only column 0 is used, and
                            // the bool is stored as the text True or False.
                            bool[,] values = board.direader.ReadSingleSampleMultiLine();
                            for (int i = 0; i < len; i++)
                            {
                                if (values.GetLength(0) < len) continue;
                                board.dichannels[i].Value = "" + values[i, 0];
                            }
                        }

                        if (board.citask != null && board.cichannels.Count > 0)
                        {
                            // Counters are read only once the shared counter has passed 1.
                            if ((upSpan++) > 1)
                            {
                                // diffTimeSpan is the time since the previous measurement.
                                prevTimeStamp = lastTimeStamp;
                                lastTimeStamp = DateTime.Now;
                                diffTimeSpan = lastTimeStamp - prevTimeStamp;

                                int len = board.cichannels.Count;
                                double[] values = board.cireader.ReadSingleSampleDouble();

                                // i walks cichannels while v walks the value array, and v moves
                                // one further ahead after each duty-cycle channel. With channels
                                // [duty, frequency], the duty channel reads values[0] and
                                // values[1] and the frequency channel reads values[2].
                                for (int i = 0, v = 0; i < len; i++, v++)
                                {
                                    if (values.Length < len)
                                        continue;

                                    CIDAQChannel channel = board.cichannels[i];

                                    if (channel.MeasurementType == CIMeasurementType.DutyCycle)
                                    {
                                        // The previous "a/b" pair is the fallback when the hardware
                                        // returns an over-range value; a fresh channel starts at 0/0.
                                        string[] str = (channel.Value ?? "0/0").ToString().Split('/');
                                        double val0;
                                        if (values[v] > 1.4e+300)
                                        {
                                            val0 = Convert.ToDouble(str[0]);
                                        }
                                        else
                                        {
                                            // The first value is capped at 1, so a reading of 1.2
                                            // is stored as 1.0000.
                                            val0 = values[v];

                                            if (val0 > 1)
                                                val0 = 1;
                                        }

                                        double val1;
                                        // The second value is stored as its reciprocal: 0.02
                                        // becomes 50.0000, and with a first value of 0.25 the
                                        // Value reads "0.2500/50.0000".
                                        if (values[v + 1] > 1.4e+300)
                                        {
                                            val1 = Convert.ToDouble(str[1]);
                                        }
                                        else
                                            val1 = 1.0 / values[v + 1];

                                        channel.Value = string.Format("{0:f4}/{1:f4}", val0, val1);
                                        // A duty-cycle channel takes two values.
                                        v++;
                                    }
                                    else
                                    {
                                        // The reading is formatted and stored whether or not it
                                        // lies between MinValue and MaxValue.
                                        if (values[v] > channel.MinValue && values[v] < channel.MaxValue)
                                            channel.Value = String.Format("{0:f4}", values[v]);
                                        else channel.Value = String.Format("{0:f4}", values[v]);
                                    }
                                }
                            }
                        }
                        if (board.PwmDigitalOutputTask != null && board.pwmdochannels.Count > 0)
                        {
                            // This uses the same shared counter as the counter-input block, so it
                            // also advances the counter on every pass that has PWM channels.
                            if ((upSpan++) > 1)
                            {
                                prevTimeStamp = lastTimeStamp;
                                lastTimeStamp = DateTime.Now;
                                diffTimeSpan = lastTimeStamp - prevTimeStamp;
                                // A continuous PWM task is never done, so only a finite one is
                                // waited for; the next write waits for room in the buffer.
                                if (board.PwmDigitalOutputTask.Timing.SampleQuantityMode != SampleQuantityMode.ContinuousSamples)
                                    board.PwmDigitalOutputTask.WaitUntilDone((int)SmartCore.TimeOut.WaitCycle10s);
                            }
                        }

                        // prepare only puts output channels in dochannels, so the test on the
                        // first entry admits the block whenever the list is non-empty.
                        if (board.dotask != null && board.dochannels.Count > 0 && board.dochannels[0].Direction == Direction.OUTPUT)
                        {
                            // Every line with a value is written with it, so untouched static
                            // output lines keep their level.
                            bool[,] data = new bool[board.dochannels.Count, 1];

                            for (int i = 0; i < board.dochannels.Count; i++)
                            {
                                // A null channel or a null Value leaves its slot at the default
                                // false, so that line is written low.
                                if (board.dochannels[i] == null)
                                    continue;

                                if (board.dochannels[i].Value == null)
                                    continue;

                                // Convert.ToBoolean accepts only True or False text, in any case;
                                // other text such as 1 throws and stops the engine through the
                                // catch below.
                                int p = (int)(board.dochannels[i].Line);
                                // A line value of 32 or more writes low; a smaller one writes
                                // the channel's value.
                                data[i, 0] = p >= 32 ? false : Convert.ToBoolean(board.dochannels[i].Value);

                                // Dirty is cleared, but the line is written on every pass whether
                                // or not it was set.
                                board.dochannels[i].Dirty = false;
                            }

                            // autoStart is false because prepare already started the task; this
                            // writes one on-demand sample for all lines.
                            board.dowriter.WriteSingleSampleMultiLine(false, data);
                        }

                        if (board.aotask != null && board.aochannels.Count > 0)
                        {
                            // Every channel with a value is written with it, so untouched analog
                            // outputs keep their level.
                            double[] values = new double[board.aochannels.Count];

                            for (int i = 0; i < board.aochannels.Count; i++)
                            {
                                if (board.aochannels[i] == null)
                                    continue;

                                if (board.aochannels[i].Value == null)
                                    continue;

                                // Value has to parse as a double; a null Value leaves 0 in its
                                // slot, so that output is driven to 0.
                                values[i] = Convert.ToDouble(board.aochannels[i].Value);
                                board.aochannels[i].Dirty = false;
                            }
                            board.aowriter.WriteSingleSample(false, values);
                        }

                        if (board.PwmDigitalOutputTask != null && board.pwmdochannels.Count > 0)
                        {
                            int pwmlen = 0;

                            if (board.pwmdochannels.Count > 0)
                            {
                                // One second of samples, 100000 at the 100000 Hz clock. Rows that
                                // are not dirty keep the samples last written, so their lines go
                                // on as before.
                                int[,] samples = board.pwmdodata;

                                for (int i = 0; i < board.pwmdochannels.Count; i++)
                                {
                                    if (board.pwmdochannels[i] == null)
                                        continue;

                                    // Rows whose channel is not dirty are left as they are; a
                                    // dirty row is rebuilt completely from Value.
                                    if (!board.pwmdochannels[i].Dirty)
                                        continue;

                                    pwmlen = 0;
                                    // Array.Clear indexes a multi-dimensional array row after row,
                                    // so offset i * 100000 clears exactly row i.
                                    Array.Clear(samples, i * 100000, 100000);

                                    if (board.pwmdochannels[i].Value == null)
                                    {
                                        while (pwmlen < 100000)
                                        {
                                            int p = (int)(board.pwmdochannels[i].Line + TargetInfo.PWM_Start);

                                            samples[i, pwmlen] = p >= 32 ? 0 : 1 << p;
                                            pwmlen++;
                                        }
                                    }
                                    else
                                    {
                                        string value = board.pwmdochannels[i].Value.ToString();

                                        // Comma text is read as freq,len pairs, so "0.5,2" is one
                                        // pair, and an odd count of items makes values[k + 1]
                                        // throw. pwmlen carries over from pair to pair, and the
                                        // fills after each pair run it to 100000.
                                        if (value.Contains(","))
                                        {
                                            string[] values = value.Split(',');

                                            for (int k = 0; k < values.Length; k += 2)
                                            {
                                                double freq = Convert.ToDouble(values[k]);
                                                long len = Convert.ToInt64(values[k + 1]);

                                                // timingLen is 100 and deviceTicks is 1000. onTicks
                                                // is freq times 100, so a freq of 0.5 gives 50.
                                                int timingLen = 100000 / 1000;
                                                int deviceTicks = 100000 / timingLen;
                                                int onTicks = (int)(freq * timingLen);

                                                // freqOnTime is 1000 times freq times len times
                                                // 1000; freq 0.5 and len 2 give 1000000. Writing
                                                // stops at the 100000 columns.
                                                int freqOnTime = deviceTicks * (int)(freq * len * 1000);

                                                long val;

                                                // Each pass of the outer loop writes 100 times
                                                // onTicks times 99 high samples; for onTicks 50 that
                                                // is 495000, so the first pass already reaches the
                                                // 100000 limit.
                                                while (pwmlen < freqOnTime && pwmlen < 100000 && onTicks > 0)
                                                {
                                                    for (int j = 0; j < 100; j++)
                                                    {
                                                        for (int i1 = 0; i1 < onTicks; i1++)
                                                        {
                                                            val = 0;
                                                            int p = (int)(board.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                            val |= 1 << p;

                                                            int len1 = timingLen;

                                                            // Pre-decrement writes 99 samples per pass of
                                                            // timingLen 100, not 100.
                                                            while (--len1 > 0 && pwmlen < 100000)
                                                            {
                                                                samples[i, pwmlen] = (int)val;
                                                                pwmlen++;
                                                            }
                                                        }
                                                    }
                                                }

                                                // Bit-high fill runs until freqOnTime + 100000,
                                                // so it fills the rest of the buffer.
                                                while (pwmlen < freqOnTime + 100000 && pwmlen < 100000)
                                                {
                                                    val = 0;
                                                    int p = (int)(board.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                    val |= 1 << p;
                                                    samples[i, pwmlen] = (int)val;
                                                    pwmlen++;
                                                }

                                                // This zero fill writes only columns that the loops
                                                // above left unwritten.
                                                while (pwmlen < 100000)
                                                {
                                                    val = 0;
                                                    int p = (int)(board.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                    val |= 0 << p;
                                                    samples[i, pwmlen] = (int)val;
                                                    pwmlen++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a comma, Value is a single frequency; a
                                            // value of 0 or below fills the row with the line's
                                            // bit, just as a null Value does.
                                            double freq = Convert.ToDouble(value);

                                            if (freq > 0)
                                            {
                                                int timingLen = 100000 / 1000;
                                                int deviceTicks = 100000 / timingLen;
                                                int onTicks = (int)(freq * timingLen);

                                                long val;

                                                // A freq below 0.01 gives onTicks 0 and leaves the
                                                // row low.
                                                while (pwmlen < 100000 && onTicks > 0)
                                                {
                                                    // Each pass writes onTicks times 99 samples of the
                                                    // line's bit; freq 0.5 gives 50 times 99, or 4950,
                                                    // so the loop repeats until all 100000 columns hold
                                                    // it.
                                                    for (int i1 = 0; i1 < onTicks; i1++)
                                                    {
                                                        val = 0;
                                                        int p = (int)(board.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                        val |= 1 << p;

                                                        int len = timingLen;

                                                        while (--len > 0 && pwmlen < 100000)
                                                        {
                                                            samples[i, pwmlen] = (int)val;
                                                            pwmlen++;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                while (pwmlen < 100000)
                                                {
                                                    int p = (int)(board.pwmdochannels[i].Line + TargetInfo.PWM_Start);

                                                    samples[i, pwmlen] = p >= 32 ? 0 : 1 << p;
                                                    pwmlen++;
                                                }
                                            }
                                        }
                                    }

                                    // Clearing Dirty keeps later passes from rebuilding the row
                                    // until Dirty is set again.
                                    board.pwmdochannels[i].Dirty = false;
                                }

                                // The whole buffer, untouched rows included, is written on each
                                // pass with autoStart false, since the task has been running since
                                // prepare.
                                board.pwmdowriter.WriteMultiSamplePort(false, samples);
                            }
                        }
                    }

                    // An empty channel list logs an error on every pass, and the loop keeps going.
                    if (TargetInfo.Config.Channels.Count == 0) Logger.Error("No Channels");

                    // Interval is cast to int and taken as milliseconds.
                    Thread.Sleep((int)Interval);
                }
                catch (Exception ex)
                {
                    // An exception from any board's block ends up here: every task is stopped and
                    // disposed, and run returns, so no further pass runs.
                    SmartFrameWork.Console.WriteLine(ex.Message, "");
                    Logger.Error(ex); Stop(); return;
                }
            }
        }
    }
}
