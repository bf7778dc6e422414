/*
 * Describes a counter output channel with Type text "CO".
 */
using System.ComponentModel;
using System.Xml.Serialization;
using SmartFrameWork;
using SmartCore;

namespace NiDAQLib
{
    public class CODAQChannel: DAQChannel
    {

        /// <summary>
        /// Unlike the other channel classes, Direction stays settable here, and both get and set
        /// pass straight through to the base.
        /// </summary>
        [Browsable(true)]
        [XmlAttribute]
        [Group("Basic")]
        public override Direction Direction
        {
            get
            {
                return base.Direction;
            }
            set
            {
                base.Direction = value;
            }
        }

        public override string Type
        {
            get { return "CO"; }
        }
    }
}
