/*
 * Digital I/O channel that reports its type as "DigitalIO" and shows Direction as an XML attribute
 * in the Basic group.
 */
using SmartCore;
using SmartFrameWork;
using System.ComponentModel;
using System.Xml.Serialization;

namespace NiDAQLib
{
    public class IODAQChannel : DAQChannel
    {
        [XmlAttribute]
        [Browsable(true)]
        [Group("Basic")]
        public override Direction Direction { get => base.Direction; set => base.Direction = value; }

        public override string Type => "DigitalIO";
    }

}
