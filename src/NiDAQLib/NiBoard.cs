using NationalInstruments.DAQmx;
using System.Collections.Generic;
using System.ComponentModel;

namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NiBoard
    {
        /// <summary>
        /// This counter is shared by every board and only ever grows, so each new board gets the
        /// next number.
        /// </summary>
        public static int ID = 0;

        private string name;
        public Task aotask;
        public Task aitask;
        public Task dotask;
        public Task ditask;
        public Task cotask;
        public Task citask;
        public Task PwmDigitalOutputTask;


        public AnalogMultiChannelWriter aowriter;
        public AnalogMultiChannelReader aireader;
        public DigitalMultiChannelWriter dowriter;
        public DigitalMultiChannelReader direader;
        public CounterMultiChannelWriter cowriter;
        public CounterMultiChannelReader cireader;
        public DigitalMultiChannelWriter pwmdowriter;


        public List<AODAQChannel> aochannels;
        public List<AIDAQChannel> aichannels;
        public List<IODAQChannel> dochannels;
        public List<IODAQChannel> dichannels;
        public List<CODAQChannel> cochannels;
        public List<CIDAQChannel> cichannels;
        public List<IODAQChannel> pwmdochannels;
        /// <summary>
        /// The PWM samples last written, one row of 100000 per PWM channel.
        /// </summary>
        public int[,] pwmdodata;


        public NiBoard(string name)
        {
            this.name = "";
            // Task names use the counter before it is incremented, so the first board's tasks are
            // Device0/AO, Device0/AI and so on.
            aotask = new Task("Device" + ID + "/AO");
            aitask = new Task("Device" + ID + "/AI");
            dotask = new Task("Device" + ID + "/DO");
            ditask = new Task("Device" + ID + "/DI");
            cotask = new Task("Device" + ID + "/CO");
            citask = new Task("Device" + ID + "/CI");
            PwmDigitalOutputTask = new Task("Device" + ID + "/PWMDO");
            // The channel lists start empty, and each one pairs with the task of the same kind
            // above.
            aochannels = new List<AODAQChannel>();
            aichannels = new List<AIDAQChannel>();
            dochannels = new List<IODAQChannel>();
            dichannels = new List<IODAQChannel>();
            cochannels = new List<CODAQChannel>();
            cichannels = new List<CIDAQChannel>();
            pwmdochannels = new List<IODAQChannel>();
            // The increment comes between the task names and the display name, so they differ by
            // one.
            ID++;
            // The board name uses the counter after the increment, so the first board made with
            // "Dev" is named Dev1 while its tasks use Device0.
            Name = string.Format("{0}{1}", name, ID);
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        static NiBoard()
        {
            // Validate throws when no license is granted, so no board can be created without one.
            LicenseManager.Validate(typeof(NiBoard));
        }
    }
}
