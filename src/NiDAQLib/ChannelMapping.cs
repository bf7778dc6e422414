/*
 * Pairs a channel name with a stimulus name, and adds a measurement type and a MinValue to
 * MaxValue range. Both constructors start with type Voltage, MinValue -10 and MaxValue 10. The
 * stimulus name is also its text form.
 */
using SmartFrameWork;

namespace NiDAQLib
{
    public class ChannelMapping:ISelectable
    {
        private bool selected;
        private string channel;
        private string stimulus;
        private AIOChannelType type;
        private double maxValue;
        private double minValue;

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        [Group("Basic")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        [Group("Basic")]
        public string Stimulus
        {
            get { return stimulus; }
            set { stimulus = value; }
        }

        [Group("Basic")]
        public AIOChannelType Type
        {
            get { return type; }
            set { type = value; }
        }

        [Group("Basic")]
        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        [Group("Basic")]
        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public ChannelMapping()
        {
            type = AIOChannelType.Voltage;
            maxValue = 10;
            minValue = -10;
        }

        /// <summary>
        /// The given name becomes the Stimulus, not the Channel, so Channel stays null until it is
        /// set separately.
        /// </summary>
        public ChannelMapping(string name)
        {
            type = AIOChannelType.Voltage;
            maxValue = 10;
            minValue = -10;

            Stimulus = name;
        }

        /// <summary>
        /// Returns Stimulus, so a mapping made with the parameterless constructor gives null text
        /// until a stimulus is assigned.
        /// </summary>
        public override string ToString()
        {
            return Stimulus;
        }
    }
}
