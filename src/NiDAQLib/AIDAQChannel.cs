/*
 * Describes an analog input channel whose Direction reads as AI and whose Type text is "AI". It
 * adds a channel type and a terminal configuration, both kept as plain stored values.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using SmartFrameWork;
using SmartCore;
using NationalInstruments.DAQmx;

namespace NiDAQLib
{
    public class AIDAQChannel : DAQChannel
    {
        private AIOChannelType channelType;
        private AITerminalConfiguration terminalType;

        [XmlAttribute]
        [Browsable(true)]
        [Group("Basic")]
        public override Direction Direction
        {
            // Only the getter is overridden, so reading Direction yields AI whatever value the
            // base may hold.
            get
            {
                return Direction.AI;
            }
        }

        [Group("Basic")]
        public AIOChannelType ChannelType
        {
            get { return channelType; }
            set { channelType = value; }
        }

        [Group("Basic")]
        public AITerminalConfiguration TerminalType
        {
            get { return terminalType; }
            set { terminalType = value; }
        }

        public override string Type
        {
            get { return "AI"; }
        }
    }
}
