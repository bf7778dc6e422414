/*
 * Describes an analog output channel whose Direction reads as AO and whose Type text is "AO". It
 * adds a channel type kept as a plain stored value.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using SmartFrameWork;
using SmartCore;

namespace NiDAQLib
{
    public class AODAQChannel : DAQChannel
    {
        private AIOChannelType channelType;

        [XmlAttribute]
        [Browsable(true)]
        [Group("Basic")]
        public override Direction Direction
        {
            // The getter ignores any stored base value and always returns AO.
            get
            {
                return Direction.AO;
            }
        }

        [Group("Basic")]
        public AIOChannelType ChannelType
        {
            get { return channelType; }
            set { channelType = value; }
        }

        public override string Type
        {
            get { return "AO"; }
        }
    }
}
