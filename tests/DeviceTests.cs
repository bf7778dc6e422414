using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SmartCore;
using SmartFrameWork;
using Xunit;
using Console = System.Console;

namespace NiDAQLib.Tests
{
    [Collection("Plug-in")]
    public class DeviceTests
    {
        [Fact]
        public void PluginGivesTheFolderAndDeviceNatures()
        {
            // Assert.Equal on sequences checks order, so the folder nature must stay listed before
            // the device nature.
            var natures = new NIProjectNaturePlugin().Natures.Select(nature => nature.Type);

            Assert.Equal(new[] { typeof(NIFolderInfo), typeof(NIDAQInfo) }, natures);
            Assert.Equal("NI DAQ Resource files", new NIFolderInfo().Text);
        }

        [Fact]
        public void ValidateWithoutFileSearchesRegistersAndSaves()
        {
            Bench.Simulate();
            ProjectInfo project;
            NIDAQInfo info = Bench.NewDevice(out project);

            info.Validate();

            var manager = (NIDAQManager)project.Repository.Managers[NIDAQManager.TYPE];
            var keys = manager.Elements["Device"].Keys;
            // Model keys read "Device.<channel>.<kind>", where the kind is AI, AO, Input and so
            // on.
            Assert.Contains("Device.Dev1/ai0.AI", keys);
            Assert.Contains("Device.Dev1/ao0.AO", keys);
            Assert.Contains("Device.Dev1/port0/line0.Input", keys);
            // AO(1) + AI(3) + DI/DO lines(2 x 2) + CI/CO counters(2 x 2)
            Assert.Equal(12, keys.Count);
            // Validate also saves what it found, so reopening the file gives the same twelve
            // channels.
            Assert.Equal(12, new XMLParser<DAQConfig>().Open(info.FullName).Channels.Count);
            Assert.NotNull(info.Engine);
            DAQChannel ai0 = info.Config.Channels.Single(channel => channel.Name == "Dev1/ai0");
            // Board joins the product type and the device name with the literal "SEPARATOR".
            Assert.Equal("SimDAQSEPARATORDev1", ai0.Board);
            // Limits left at 0 take the device's input ranges on an input, its output ranges else.
            Assert.Equal(new[] { -10.0, 10 }, new[] { ai0.MinValue, ai0.MaxValue });
            DAQChannel ao0 = info.Config.Channels.Single(channel => channel.Name == "Dev1/ao0");
            Assert.Equal(new[] { -5.0, 5 }, new[] { ao0.MinValue, ao0.MaxValue });
        }

        [Fact]
        public void ValidateWithFileLoadsItAndKeepsSetLimits()
        {
            Bench.Simulate();
            // MinValue is set and MaxValue left at 0: the set limit stays at -1 and the unset one
            // takes the input maximum, 10.
            NIDAQInfo info = Bench.Validated(new AIDAQChannel { Name = "Dev1/ai1", Selected = true, MinValue = -1 });

            DAQChannel channel = info.Config.Channels.Single();
            Assert.True(channel.Selected);
            Assert.Equal(-1, channel.MinValue);
            Assert.Equal(10, channel.MaxValue);
            Assert.Equal("SimDAQSEPARATORDev1", channel.Board);
        }

        [Fact]
        public void ValidateRefusesAnElementOutsideAProjectAndASecondCall()
        {
            Bench.Simulate();
            var lone = new NIDAQInfo { FullName = Bench.Temp(".DAQ") };
            // Assert.Throws matches the exact type, so these must stay plain Exception.
            Assert.Equal("Project not found", Assert.Throws<Exception>(() => lone.Validate()).Message);

            NIDAQInfo info = Bench.Validated();
            // Validated has already called Validate once; the second call is refused.
            Assert.Equal("Device is already validated", Assert.Throws<Exception>(() => info.Validate()).Message);
        }

        [Fact]
        public void RefreshSearchesAgainOnlyOnYes()
        {
            Bench.Simulate();
            NIDAQInfo info = Bench.Validated(new AIDAQChannel { Name = "Dev1/ai0" });

            // On No the single saved channel stays; on Yes the search replaces it with all twelve
            // and saves them.
            Answer(DialogResult.No, info.Refresh);
            Assert.Single(info.Config.Channels);

            Answer(DialogResult.Yes, info.Refresh);
            Assert.Equal(12, info.Config.Channels.Count);
            Assert.Equal(12, new XMLParser<DAQConfig>().Open(info.FullName).Channels.Count);
        }

        [Fact]
        public void RemoveDropsTheModel()
        {
            Bench.Simulate();
            ProjectInfo project;
            NIDAQInfo info = Bench.NewDevice(out project);
            info.Validate();

            info.Remove();

            Assert.False(project.Repository.Managers[NIDAQManager.TYPE].Elements.ContainsKey("Device"));
        }

        [Fact]
        public void OpenerShowsOneEditorAndAddsTheTree()
        {
            Bench.Simulate();
            NIDAQInfo info = Bench.Validated(new AIDAQChannel { Name = "Dev1/ai0", Selected = true });
            using (var window = new FrameWorkWindow())
            {
                var view = new DataElementView();
                // The view is registered under DataElementView.NAME before opening so the opener
                // can add the tree to it.
                window.ShowView(DataElementView.NAME, view);
                var context = new ActionContext { Selection = info, Window = window };

                new NIDAQOpener().Open(context);
                // The second Open must not add a second editor; MdiChildren.Single fails
                // otherwise.
                new NIDAQOpener().Open(context);

                var editor = (NIDAQChannelsEditor)window.MdiChildren.Single();
                Assert.Same(info, editor.Tag);
                Assert.Same(info.Config, editor.Config);
                Assert.Equal(info.FullName, editor.FileName);
                TreeView tree = view.Controls.OfType<TreeView>().Single();
                Assert.Equal("NIDAQ Config", tree.Nodes.Cast<TreeNode>().Single().Text);
            }
        }

        [Fact]
        public void OpenerReportsAFailure()
        {
            Bench.Simulate();
            NIDAQInfo info = Bench.Validated();
            var error = new StringWriter();
            // Console.Error is swapped and restored in finally so later tests keep the real error
            // stream.
            TextWriter before = Console.Error;
            Console.SetError(error);
            try
            {
                // The context has no Window, so opening fails; the failure must reach the error
                // stream, not escape as an exception.
                new NIDAQOpener().Open(new ActionContext { Selection = info });
            }
            finally
            {
                Console.SetError(before);
            }
            Assert.NotEqual("", error.ToString());
        }

        [Fact]
        public void EditorTicksSavesOpensAndPublishesTheFocusedChannel()
        {
            var config = new DAQConfig();
            config.Channels.Add(new AIDAQChannel { Name = "Dev1/ai0", Description = "probe" });
            config.Channels.Add(new IODAQChannel { Name = "Dev1/port0/line0", Direction = Direction.Input });
            string file = Bench.Temp(".DAQ");
            using (var editor = new NIDAQChannelsEditor { Config = config })
            {
                editor.Show();
                DataGridView grid = Grid(editor);
                // Cells[5] below relies on Description being the sixth visible column.
                Assert.Equal(new[] { "Selected", "Board", "Name", "Type", "Direction", "Description" },
                    grid.Columns.Cast<DataGridViewColumn>().Where(column => column.Visible).Select(column => column.HeaderText));
                Assert.Equal("probe", grid.Rows[0].Cells[5].Value);

                // Making row 1 current and committing the edit both ticks the channel and
                // publishes it through SelectionManager.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                grid.CurrentCell.Value = true;
                grid.EndEdit();
                Assert.True(config.Channels[1].Selected);
                Assert.Same(config.Channels[1], SelectionManager.Selection);

                editor.Save(file);
                // Opening a file that does not exist leaves Config as the same object.
                editor.Open(Bench.Temp(".DAQ"));
                Assert.Same(config, editor.Config);
                editor.Open(file);
                Assert.True(editor.Config.Channels[1].Selected);
                Assert.Equal("probe", editor.Config.Channels[0].Description);
            }
        }

        [Fact]
        public void TreeListsSelectedChannelsByBoard()
        {
            var config = new DAQConfig();
            // Only selected channels appear, so board A gets one child and Dev1/ao0 is left out.
            config.Channels.Add(new AIDAQChannel { Name = "Dev1/ai0", Board = "A", Selected = true });
            config.Channels.Add(new AODAQChannel { Name = "Dev1/ao0", Board = "A" });
            config.Channels.Add(new AODAQChannel { Name = "Dev2/ao0", Board = "B", Selected = true });
            string file = Bench.Temp(".DAQ");
            new XMLParser<DAQConfig>().Save(file, config);

            TreeNode root = new NiDAQTreeBuilder().BuildTree(config);

            Assert.Equal("NIDAQ Config", root.Text);
            Assert.Equal(new[] { "A", "B" }, root.Nodes.Cast<TreeNode>().Select(node => node.Text));
            TreeNode channel = root.Nodes[0].Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Dev1/ai0 (Dir=AI)", channel.Text);
            Assert.Equal(new NiDAQTreeBuilder().GetID(channel, (IDataElement)channel.Tag), channel.Text);
            // Boards are not saved, so a tree from the file has one unnamed board.
            Assert.Equal(2, new NiDAQTreeBuilder().BuildTree(file).Nodes[0].Nodes.Count);
            // A missing file gives null rather than an exception.
            Assert.Null(new NiDAQTreeBuilder().BuildTree(Bench.Temp(".DAQ")));
        }

        [Fact]
        public void ViewListsTheHardwareAndExportsTheAnalogChannels()
        {
            Bench.Simulate();
            using (var view = (NIView)new NIViewCreator().CreateView(null))
            {
                TreeView tree = view.Controls.OfType<TreeView>().Single();
                Assert.Equal(new[] { "Analog Output", "Analog Input", "Counter Input", "Counter Output", "Digital Input", "Digital Output" },
                    tree.Nodes.Cast<TreeNode>().Select(node => node.Text));
                // Index 1 is Analog Input and index 5 Digital Output, which holds the two port
                // lines.
                Assert.Equal("Dev1/ai0 (in)", tree.Nodes[1].Nodes[0].Text);
                Assert.Equal(2, tree.Nodes[5].Nodes.Count);

                string file = Bench.Temp(".xml");
                view.ExportConfiguration(file);

                DAQBoard board = new XMLParser<ChannelMappingFile>().Open(file).Boards.Single();
                Assert.Equal("Dev1", board.Name);
                // Only analog channels are exported, output first as in the tree; counters and
                // digital lines are not.
                Assert.Equal(new[] { "Dev1/ao0", "Dev1/ai0", "Dev1/ai1", "Dev1/ai2" }, board.Mappings.Select(mapping => mapping.Channel));
            }
        }

        private static DataGridView Grid(Control control)
        {
            // Depth-first: the first DataGridView among nested controls, or null when there is
            // none.
            return control as DataGridView ?? control.Controls.Cast<Control>().Select(Grid).FirstOrDefault(grid => grid != null);
        }

        /// <summary>
        /// Runs an action that asks a question, answering the message box it shows.
        /// </summary>
        private static void Answer(DialogResult answer, Action action)
        {
            // A Windows Forms timer ticks on the UI thread, so it fires only while the action
            // pumps messages, as a modal dialog does.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToArray snapshots the list, since setting DialogResult closes a modal form
                    // and changes OpenForms mid-loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        form.DialogResult = answer;
                };
                timer.Start();
                // The using block disposes the timer once the action returns, so no answer is
                // given afterwards.
                action();
            }
        }
    }
}
