/*
 * Serializable base class for data acquisition channels. The XmlInclude list lets a list typed as
 * this base class save and reload its five subclasses. Board and Device are worked out at run time
 * for the property grid and are kept out of XML. Device is the part of Name before the first
 * slash.
 */
using SmartCore;
using SmartFrameWork;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace NiDAQLib
{
    [XmlInclude(typeof(CODAQChannel))]
    [XmlInclude(typeof(IODAQChannel))]
    [XmlInclude(typeof(AIDAQChannel))]
    [XmlInclude(typeof(CIDAQChannel))]
    [XmlInclude(typeof(AODAQChannel))]
    public class DAQChannel : DataElement
    {
        private bool selected;
        [XmlIgnore]
        public Dictionary<string, string> Devices;
        private string board;

        [Group("Basic")]
        public bool Selected { get => selected; set => selected = value; }
        [Group("Basic")]
        [XmlIgnore]
        [ReadOnly(true)]
        public string Board { get => board; set => board = value; }

        [ReadOnly(true)]
        [Group("Basic")]
        [XmlIgnore]
        public String Device
        {
            get
            {
                // For a Name such as "Dev1/ai0" this returns "Dev1". A name without a slash
                // returns null, and DAQConfig.Validate then skips the channel.
                String[] names = Name.Split('/');
                if (names.Length > 1)
                    return names[0];
                else
                    return null;
            }
        }
        [Group("Basic")]
        [Browsable(true)]
        [XmlAttribute]
        public override Direction Direction { get => base.Direction; set => base.Direction = value; }

        [XmlAttribute]
        [Browsable(true)]
        [Group("Basic")]
        public override string Type => base.Type;

        public DAQChannel()
        {
            board = "";
            Devices = new Dictionary<string, string>();
        }
    }
}
