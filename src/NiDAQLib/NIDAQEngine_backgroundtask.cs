using IronPython.Runtime;
using log4net;
using log4net.Appender;
using NationalInstruments;
using NationalInstruments.DAQmx;
using SmartCore;
using SmartFrameWork;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;

namespace NiDAQLib
{
    public partial class NIDAQEngine : BackgroundTask
    {
        /// <summary>
        /// Worker loop: each cycle reads inputs and writes pending outputs for every board, then
        /// sleeps for Interval. Any exception logs the error, stops all tasks and ends the thread,
        /// so one failed read or write stops the whole engine.
        /// </summary>
        public override void run()
        {
            ulong upSpan = 0;

            DateTime lastTimeStamp = DateTime.Now;
            DateTime prevTimeStamp = new DateTime();
            TimeSpan diffTimeSpan = new TimeSpan();

            while (true)
            {
                try
                {
                    // Reports the span computed on an earlier cycle; until a counter or PWM board
                    // sets diffTimeSpan it stays zero.
                    ElapsedMilliseconds = (int)diffTimeSpan.TotalMilliseconds;

                    foreach (var niBoad in DicNiBoards.Values)
                    {
                        if (niBoad.aitask != null && niBoad.aichannels.Count > 0)
                        {
                            int len = niBoad.aichannels.Count;

                            double[] values;

                            values = niBoad.aireader.ReadSingleSample();

                            for (int i = 0; i < len; i++)
                            {
                                // If the reader returned fewer values than there are channels, the
                                // whole board is skipped, because that one check is repeated for
                                // every index.
                                if (values.Length < len) continue;
                                // NaN samples keep the channel's previous value instead of
                                // overwriting it.
                                if (values[i].ToString().ToUpper().CompareTo("NAN") == 0) continue;
                                // Both bounds are strict, so a reading exactly at MinValue or
                                // MaxValue is dropped and the previous value is kept.
                                if (values[i] > niBoad.aichannels[i].MinValue && values[i] < niBoad.aichannels[i].MaxValue)
                                    niBoad.aichannels[i].Value = String.Format("{0:f4}", Convert.ToDouble(values[i]));
                            }
                        }
                        if (niBoad.ditask != null && niBoad.dichannels.Count > 0)
                        {
                            bool[,] values;
                            int len = niBoad.dichannels.Count;
                            values = niBoad.direader.ReadSingleSampleMultiLine();
                            for (int i = 0; i < len; i++)
                            {
                                if (values.GetLength(0) < len) continue;
                                // Only line 0 of each channel's row is published. Row i is taken
                                // to be channel i, following the order channels were added in
                                // prepare.
                                niBoad.dichannels[i].Value = "" + values[i, 0];
                            }
                        }

                        if (niBoad.citask != null && niBoad.cichannels.Count > 0)
                        {
                            // upSpan is shared by all boards and by the PWM block, so counter
                            // reads start only after its count passes 1, and it is incremented
                            // even when nothing is read.
                            if ((upSpan++) > 1)
                            {
                                // diffTimeSpan is the time since the previous measurement.
                                prevTimeStamp = lastTimeStamp;
                                lastTimeStamp = DateTime.Now;
                                diffTimeSpan = lastTimeStamp - prevTimeStamp;

                                int len = niBoad.cichannels.Count;
                                double[] values;

                                values = niBoad.cireader.ReadSingleSampleDouble();

                                for (int i = 0, v = 0; i < len; i++, v++)
                                {
                                    if (values.Length < len)
                                        continue;

                                    CIDAQChannel chanel = niBoad.cichannels[i] as CIDAQChannel;

                                    if (chanel.MeasurementType == CIMeasurementType.DutyCycle)
                                    {
                                        // The previous "a/b" pair is the fallback when the hardware
                                        // returns an over-range value; a fresh channel starts at 0/0.
                                        string[] str = (chanel.Value ?? "0/0").ToString().Split('/');
                                        double val0;
                                        // A value above 1.4e+300 is treated as no valid
                                        // measurement, and the previous duty value is kept. A
                                        // valid duty value is clamped to at most 1.
                                        if (values[v] > 1.4e+300)
                                        {
                                            val0 = Convert.ToDouble(str[0]);
                                        }
                                        else
                                        {
                                            val0 = values[v];

                                            if (val0 > 1)
                                                val0 = 1;
                                        }

                                        double val1;
                                        if (values[v + 1] > 1.4e+300)
                                        {
                                            val1 = Convert.ToDouble(str[1]);
                                        }
                                        else
                                            val1 = (1.0 / values[v + 1]);

                                        chanel.Value = string.Format("{0:f4}/{1:f4}", val0, val1);
                                        // A duty-cycle channel takes two values.
                                        v++;
                                    }
                                    else
                                    {
                                        if (values[v] > chanel.MinValue && values[v] < chanel.MaxValue)
                                            chanel.Value = String.Format("{0:f4}", Convert.ToDouble(values[v]));
                                        else chanel.Value = String.Format("{0:f4}", Convert.ToDouble(values[v]));
                                    }
                                }
                            }
                        }
                        if (niBoad.PwmDigitalOutputTask != null && niBoad.pwmdochannels.Count > 0)
                        {
                            if ((upSpan++) > 1)
                            {
                                prevTimeStamp = lastTimeStamp;
                                lastTimeStamp = DateTime.Now;
                                diffTimeSpan = lastTimeStamp - prevTimeStamp;
                                // A continuous PWM task is never done, so only a finite one is
                                // waited for; the next write waits for room in the buffer.
                                if (niBoad.PwmDigitalOutputTask.Timing.SampleQuantityMode != SampleQuantityMode.ContinuousSamples)
                                    niBoad.PwmDigitalOutputTask.WaitUntilDone((int)SmartCore.TimeOut.WaitCycle10s);
                            }
                        }

                        if (niBoad.dotask != null && niBoad.dochannels.Count > 0 && niBoad.dochannels[0].Direction == Direction.OUTPUT)
                        {
                            // Every line with a value is written with it, so untouched static
                            // output lines keep their level.
                            bool[,] olddata = new bool[niBoad.dochannels.Count, 1];

                            for (int i = 0; i < niBoad.dochannels.Count; i++)
                            {
                                if (niBoad.dochannels[i] == null)
                                    continue;

                                if (niBoad.dochannels[i].Value == null)
                                    continue;

                                int p = (int)(niBoad.dochannels[i].Line);
                                // A line value of 32 or more writes low; a smaller one writes
                                // the channel's value.
                                olddata[i, 0] = p >= 32 ? false : Convert.ToBoolean(niBoad.dochannels[i].Value);

                                niBoad.dochannels[i].Dirty = false;
                            }

                            niBoad.dowriter.WriteSingleSampleMultiLine(false, olddata);
                        }

                        if (niBoad.aotask != null && niBoad.aochannels.Count > 0)
                        {
                            // Every channel with a value is written with it, so untouched analog
                            // outputs keep their level.
                            double[] values = new double[niBoad.aochannels.Count];

                            for (int i = 0; i < niBoad.aochannels.Count; i++)
                            {
                                if (niBoad.aochannels[i] == null)
                                    continue;

                                if (niBoad.aochannels[i].Value == null)
                                    continue;

                                values[i] = Convert.ToDouble(niBoad.aochannels[i].Value);
                                niBoad.aochannels[i].Dirty = false;
                            }
                            niBoad.aowriter.WriteSingleSample(false, values);
                        }

                        if (niBoad.PwmDigitalOutputTask != null && niBoad.pwmdochannels.Count > 0)
                        {
                            int pwmlen = 0;

                            if (niBoad.pwmdochannels.Count > 0)
                            {
                                // One second of samples, 100000 at the 100000 Hz clock. Rows that
                                // are not dirty keep the samples last written, so their lines go
                                // on as before.
                                int[,] olddata = niBoad.pwmdodata;

                                for (int i = 0; i < niBoad.pwmdochannels.Count; i++)
                                {
                                    if (niBoad.pwmdochannels[i] == null)
                                        continue;

                                    if (niBoad.pwmdochannels[i].Dirty == false)
                                        continue;

                                    pwmlen = 0;
                                    Array.Clear(olddata, i * 100000, 100000);

                                    if (niBoad.pwmdochannels[i].Value == null)
                                    {
                                        // A dirty channel with a null Value holds its bit, 1 <<
                                        // (Line + PWM_Start), for the whole second, or writes 0
                                        // when that sum is 32 or more.
                                        while (pwmlen < 100000)
                                        {
                                            int p = (int)(niBoad.pwmdochannels[i].Line + TargetInfo.PWM_Start);

                                            // The cast applies to the literal before the shift, so
                                            // the result is an int bit mask.
                                            olddata[i, pwmlen] = p >= 32 ? 0 : (byte)(1) << p;
                                            pwmlen++;
                                        }
                                    }
                                    else
                                    {
                                        string value = niBoad.pwmdochannels[i].Value.ToString();

                                        // The comma form is read as pairs of frequency and length;
                                        // an odd count of items throws on values[k + 1].
                                        if (value.Contains(","))
                                        {
                                            char[] delimiterChars = { ',' };
                                            string[] values = value.Split(delimiterChars);

                                            for (int k = 0; k < values.Length; k += 2)
                                            {
                                                double freq = Convert.ToDouble(values[k]);
                                                long len = Convert.ToInt64(values[k + 1]);

                                                // TimingLen is 100 and deviceTicks is 1000. onTicks
                                                // is freq times 100, so a freq of 0.5 gives 50.
                                                int TimingLen = 100000 / 1000;
                                                int deviceTicks = 100000 / TimingLen;
                                                int onTicks = (int)(freq * TimingLen);

                                                // freqOnTime is 1000 times freq times len times
                                                // 1000; freq 0.5 and len 2 give 1000000. Writing
                                                // stops at the 100000 columns.
                                                int freqOnTime = (int)deviceTicks * (int)(freq * len * 1000);

                                                long val;

                                                while (pwmlen < freqOnTime && pwmlen < 100000 && onTicks > 0)
                                                {
                                                    for (int j = 0; j < 100; j++)
                                                    {
                                                        for (int i1 = 0; i1 < onTicks; i1++)
                                                        {
                                                            val = 0;
                                                            int p = (int)(niBoad.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                            val |= (byte)(1) << p;

                                                            int len1 = TimingLen;

                                                            // Pre-decrement writes 99 samples per pass of
                                                            // TimingLen 100, not 100.
                                                            while (--len1 > 0 && pwmlen < 100000)
                                                            {
                                                                olddata[i, pwmlen] = (int)val;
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
                                                    int p = (int)(niBoad.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                    val |= (byte)(1) << p;
                                                    olddata[i, pwmlen] = (int)val;
                                                    pwmlen++;
                                                }

                                                // OR-ing a zero shift leaves val at 0, so this fill
                                                // writes the line low for the rest of the buffer.
                                                while (pwmlen < 100000)
                                                {
                                                    val = 0;
                                                    int p = (int)(niBoad.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                    val |= (byte)(0) << p;
                                                    olddata[i, pwmlen] = (int)val;
                                                    pwmlen++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A single value is parsed as freq. Values above 0
                                            // give onTicks = freq * 100 runs of 99 high samples;
                                            // zero or negative values hold the bit high for the
                                            // whole second.
                                            double freq = Convert.ToDouble(value);

                                            if (freq > 0)
                                            {
                                                int TimingLen = 100000 / 1000;
                                                int deviceTicks = 100000 / TimingLen;
                                                int onTicks = (int)(freq * TimingLen);

                                                long val;

                                                // A freq below 0.01 gives onTicks 0 and leaves the
                                                // row low.
                                                while (pwmlen < 100000 && onTicks > 0)
                                                {
                                                    for (int i1 = 0; i1 < onTicks; i1++)
                                                    {
                                                        val = 0;
                                                        int p = (int)(niBoad.pwmdochannels[i].Line + TargetInfo.PWM_Start);
                                                        val |= (byte)(1) << p;

                                                        int len = TimingLen;

                                                        while (--len > 0 && pwmlen < 100000)
                                                        {
                                                            olddata[i, pwmlen] = (int)val;
                                                            pwmlen++;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                while (pwmlen < 100000)
                                                {
                                                    int p = (int)(niBoad.pwmdochannels[i].Line + TargetInfo.PWM_Start);

                                                    olddata[i, pwmlen] = p >= 32 ? 0 : (byte)(1) << p;
                                                    pwmlen++;
                                                }
                                            }
                                        }
                                    }

                                    niBoad.pwmdochannels[i].Dirty = false;
                                }

                                // The write is not auto-started and the task is already running,
                                // so this queues another second of samples on the continuous
                                // stream.
                                niBoad.pwmdowriter.WriteMultiSamplePort(false, olddata);
                            }
                        }
                    }

                    // Logs an error every cycle while the configuration has no channels, but the
                    // loop keeps running.
                    if (((DAQConfig)TargetInfo.Config).Channels.Count == 0) Logger.Error("No Channels");

                    Thread.Sleep((int)Interval);
                }
                catch (Exception ex)
                {
                    SmartFrameWork.Console.WriteLine(ex.Message, "");
                    // After Stop sets every task to null, returning here keeps the loop from
                    // touching disposed tasks.
                    Logger.Error(ex); Stop(); return;
                }
            }
        }
    }
}
