using System.Collections.Generic;

namespace NiDAQLib
{
    /// <summary>
    /// Root object saved as XML, holding every board and its mappings.
    /// </summary>
    public class ChannelMappingFile
    {
        private List<DAQBoard> boards;

        /// <summary>
        /// The list of boards with mappings
        /// </summary>
        public List<DAQBoard> Boards
        {
            get { return boards; }
            set { boards = value; }
        }

        /// <summary>
        /// Creates an empty ChannelMappingfile
        /// </summary>
        public ChannelMappingFile()
        {
            // Starts with an empty list so an empty file still serializes and Boards is never null
            // after construction.
            boards = new List<DAQBoard>();
        }
    }
}
