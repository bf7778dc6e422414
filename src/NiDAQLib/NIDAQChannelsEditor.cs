/*
 * Editor window that lists a DAQConfig's channels in a grid and saves or loads that config as XML.
 * Setting Config rebinds the grid to the config's Channels, and each change of the current row is
 * published as the framework selection. Opening a path that does not exist leaves the current
 * config in place.
 */
using System;
using System.ComponentModel;
using SmartFrameWork;

namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public partial class NIDAQChannelsEditor : FrameWorkEditor
    {
        static NIDAQChannelsEditor()
        {
            // The static constructor runs before the first instance is built, so a failed license
            // check throws and no editor can be created.
            LicenseManager.Validate(typeof(NIDAQChannelsEditor));
        }

        public NIDAQChannelsEditor()
        {
            InitializeComponent();
        }

        public override void Save(string fileName)
        {
            XMLParser<DAQConfig> parser = new XMLParser<DAQConfig>();
            parser.Save(fileName, this.Config);
        }

    public override void Open(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                XMLParser<DAQConfig> parser = new XMLParser<DAQConfig>();
                this.Config = parser.Open(fileName);
            }


        }
        DAQConfig config;
        public DAQConfig Config
        {
            set
            {
                this.config = value;
                // A null config empties the grid instead of reading Channels from null.
                if (this.config == null)
                {
                    this.bindingSourceDAQChannels.DataSource = null;
                    return;
                }
                this.bindingSourceDAQChannels.DataSource = this.config.Channels;
            }
            get
            {
                return this.config;

            }
        }
        private void gridControlDAQChannels_Click(object sender, EventArgs e)
        {
        }
        private void bindingSourceDAQChannels_CurrentChanged(object sender, EventArgs e)
        {
            // Current is null when the channel list is empty, so the selection can be set to null.
            SelectionManager.Selection = this.bindingSourceDAQChannels.Current;
        }    }
}
