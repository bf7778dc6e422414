/*
 * Reads a .nidaq XML file into a DAQConfig and turns its selected channels into a Windows Forms
 * tree. The tree has one root node, one child node per board, and each channel node sits under its
 * board. The config that was read is kept in a field and returned by Context. GetID builds the
 * same name-and-direction label that the channel nodes show.
 */
namespace NiDAQLib
{
    using SmartCore;
    using SmartFrameWork;
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using log4net;
    using System.Collections.Generic;
    using System.Reflection;

    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NiDAQTreeBuilder: ITreeBuilder, ISelectable
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private DAQConfig config;

        static NiDAQTreeBuilder()
        {
            LicenseManager.Validate(typeof(NiDAQTreeBuilder));
        }

        [Group("Basic"), Text("Extension")]
        public string Extension
        {
            get
            {
                return ".nidaq";
            }
        }

        public string GetID(TreeNode node, IDataElement data)
        {
            if (data != null)
            {
                // Same format as the channel node text. For example, a channel named AI0 with
                // Direction In gives "AI0 (Dir=In)".
                return string.Format("{0} (Dir={1})", data.Name, data.Direction);
            }
            else
            {
                return null;
            }
        }

        [Group("Basic"), Text("File Type")]
        public string Name
        {
            get
            {
                return "NI DAQ File";
            }
        }

        [Browsable(false)]
        public string Template
        {
            get
            {
                return null;
            }
        }

        public TreeNode BuildTree(string fileName)
        {
            try
            {
                XMLParser<DAQConfig> parser = new XMLParser<DAQConfig>();
                // The field is set before the tree is built, so Context keeps the config even if
                // building fails. A parse that throws leaves the previous config in place.
                config = parser.Open(fileName);
                return BuildTree(config) ;     
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so callers get null instead of an
                // exception.
                logger.Error(e);
            }

            return null;
        }

        public TreeNode BuildTree(DAQConfig config)
        {
            TreeNode root = new TreeNode();
            root.Text = "NIDAQ Config";
            root.ImageKey = "{22000cf9-339c-4129-80a6-8d14615470d9}";
            root.SelectedImageKey = "{22000cf9-339c-4129-80a6-8d14615470d9}";
            // Maps each board name to its node, so channels on the same board share one node.
            // Boards appear in the order they are first seen.
            Dictionary<string, TreeNode> map = new Dictionary<string, TreeNode>();

            foreach (DAQChannel channel in config.Channels)
            {
                // Unselected channels get no node. A board whose channels are all unselected gets
                // no node either.
                if (!channel.Selected)
                    continue;

                if (!map.ContainsKey(channel.Board))
                {
                    TreeNode item = new TreeNode();
                    item.Text = channel.Board ;
                    item.ImageKey = "{board-image-key}";
                    item.SelectedImageKey = "{board-image-key}";
                    map.Add(channel.Board, item);
                    root.Nodes.Add(item);
                }

                TreeNode node = new TreeNode();
                // The channel object stays attached, so it can be read back from the node.
                node.Tag = channel;

                node.Text =  channel.Name + " (Dir=" + channel.Direction.ToString() + ")";
                map[channel.Board].Nodes.Add(node);

                node.ImageKey = "{22000cf9-339c-4129-80a6-8d14615470d9}";
                node.SelectedImageKey = "{22000cf9-339c-4129-80a6-8d14615470d9}";
            }
            return root;
        }

        [Browsable(false)]
        public object Context
        {
            get
            {
                // Null until BuildTree(string) has read a file. BuildTree(DAQConfig) does not set
                // it, because its parameter hides the field.
                return config;
            }
        }
    }
}
