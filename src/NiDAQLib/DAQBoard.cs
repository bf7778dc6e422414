using System.ComponentModel;
using SmartFrameWork;
using System.Collections.Generic;

namespace NiDAQLib
{
    /// <summary>
    /// Board holding a shared sampling rate and its channel mappings.
    /// </summary>
    public class DAQBoard:ISelectable
    {
        private string name;
        /// <summary>
        /// The sampling frequency for all tasks of this board
        /// </summary>
        private int frequency;
        /// <summary>
        /// The list of all mapped channels
        /// </summary>
        private List<ChannelMapping> mappings;

        /// <summary>
        /// Read-only in the property grid but still settable in code and by XML loading.
        /// </summary>
        [ReadOnly(true)]
        [Group("Basic")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the sampling frequency of all tasks on this board
        /// </summary>
        [Group("Basic")]
        public int Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Gets or sets the list of all mapped channels
        /// </summary>
        [Browsable(false)]
        public List<ChannelMapping> Mappings
        {
            get { return mappings; }
            set { mappings = value; }
        }

        /// <summary>
        /// Default rate is 1000; the mappings list starts empty rather than null.
        /// </summary>
        public DAQBoard()
        {
            mappings = new List<ChannelMapping>();
            frequency = 1000;
        }
    }
}
