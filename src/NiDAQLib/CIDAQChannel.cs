/*
 * Describes a counter input channel with Type text "CI". It adds a measurement type kept as a
 * plain stored value.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using SmartFrameWork;
using SmartCore;
using NationalInstruments.DAQmx;

namespace NiDAQLib
{
    public class CIDAQChannel : DAQChannel
    {
        private CIMeasurementType measurementType;

        [Browsable(true)]
        [XmlAttribute]
        [Group("Basic")]
        public override Direction Direction
        {
            // Counter inputs report the AI direction, the same as analog input channels, so Type
            // is what tells the two kinds apart.
            get
            {
                return Direction.AI;
            }
        }

        [Group("Basic")]
        public CIMeasurementType MeasurementType
        {
            get { return measurementType; }
            set { measurementType = value; }
        }

        public override string Type
        {
            get { return "CI"; }
        }
    }
}
