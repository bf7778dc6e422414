namespace NiDAQLib
{
	using System.ComponentModel;

	using SmartFrameWork;
	using NationalInstruments.DAQmx;
	using SmartCore;
	using System.Windows.Forms;
	using PythonLib;
	using DevExpress.XtraBars;

	/// <summary>
	/// Implements a view for configuring the hardware I/O.
	/// </summary>
	[LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
	public partial class NIView : FrameWorkView
	{
		/// <summary>
		/// Name identifier required by the framework.
		/// </summary>
		public static readonly string NAME = "NI_sf74_mPBS_&_ZPBS_customized";

		/// <summary>
		/// Identifier for the icon corresponding to the view.
		/// </summary>
		public static readonly string ICON = "img_08.ico";

		private ActionGroup doubleClicked;

		private System.ComponentModel.IContainer components;

		protected System.Windows.Forms.TreeView treeView;

		private DevExpress.XtraBars.BarButtonItem btnExport;

		static NIView()
		{
			// Runs once per type, before the first instance exists. If the licence check fails,
			// LicenseManager throws, type initialization fails, and no NIView can be created.
			LicenseManager.Validate(typeof(NIView));
		}

        /// <summary>
        /// Returns the icon identifier corresponding to the view.
        /// </summary>
        public override string Icon

		{

			get 
			{ 
				return NIView.ICON; 
			}
		}

		/// <summary>
		/// Method to specify the action group to execute if the user
		/// double-clicks on an element of this view.
		/// </summary>
		public ActionGroup DoubleClicked

		{

			get 
			{ 
				return doubleClicked; 
			}

			set 
			{ 
				doubleClicked = value; 
			}           
		}

		/// <summary>
		/// Gets the currently selected item, as determined by the <see cref="ISelectable"/> interface.
		/// </summary>
		public override ISelectable SelectedItem

		{

			get 
			{ 

				if(treeView.SelectedNode != null)
				{
					// Nodes built in the constructor get no Tag, so selecting one of them yields
					// null here.
					if(treeView.SelectedNode.Tag is ISelectable)
					{
						return treeView.SelectedNode.Tag as ISelectable;
					}
				}
			
				return null;

			}

		}

		/// <summary>
		/// Gets or sets the ActionGroup corresponding to the context menu. If the user
		/// has the right mouse button pressed down, the operating system raises the
		/// <see cref="FrameWorkView.ContextButtonDown"/> event. This event triggers the execution
		/// of those actions defined in the ActionGroup passed to the framework as a context menu. 
		/// If the user releases the right button outside the control and without moving the mouse,
		/// the operating system raises the <see cref="FrameWorkView.ContextButtonUp"/> event. This
		/// event forces the framework to show a context menu to the user, containing those actions defined in 
		/// the corresponding ActionGroup. All the actions that require some element (<see cref="SmartCore.DataElement"/>)
		/// as parameter generate context menus by invoking their <see cref="SmartCore.Action.GetContextMenu()"/> method.
		/// </summary>
		/// <remarks>
		/// Views must build this action group based on the user action and understanding which element
		/// is the current editing one in that moment.
		/// </remarks>
		public override ActionGroup ContextAction

		{

			get 
			{ 
				return base.ContextAction; 
			}

			set 
			{ 
				base.ContextAction = value; 
				// The context menu is rebuilt every time a new action group is assigned, so it
				// always matches the current ContextAction.
				BuildMenu(treeView); 
			}
		}
					
		/// <summary>
		/// Disposes the object and performs any cleanup involved.
		/// </summary>
		/// <param name="disposing"><b>true</b> if the object is disposed.</param>
		protected override void Dispose( bool disposing )
		{

			if(disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);

		}

		#region Designer Generated Code

		/// <summary>
		/// This code is script generated and should not be modified manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NIView));
			this.treeView = new System.Windows.Forms.TreeView();
			this.btnExport = new DevExpress.XtraBars.BarButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.ctxMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(168, 233);
			this.treeView.TabIndex = 5;
			this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
			// 
			// ctxMenu
			// 
			this.ctxMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExport)});
			// 
			// btnExport
			// 
			this.btnExport.Caption = "Export configuration";
			this.btnExport.Id = 5;
			this.btnExport.Name = "btnExport";
			this.btnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExport_ItemClick);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "files.ico");
			this.imageList.Images.SetKeyName(1, "board.ico");
			this.imageList.Images.SetKeyName(2, "AI.ico");
			this.imageList.Images.SetKeyName(3, "AO.ico");
			this.imageList.Images.SetKeyName(4, "DiIp.ico");
			this.imageList.Images.SetKeyName(5, "DiLp.ico");
			this.imageList.Images.SetKeyName(6, "DoIp.ico");
			this.imageList.Images.SetKeyName(7, "DoLp.ico");
			this.imageList.Images.SetKeyName(8, "torino.ico");
			this.imageList.Images.SetKeyName(9, "connected.ico");
			this.imageList.Images.SetKeyName(10, "image10.ico");
			// 
			// NIView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Name = "NIView";
			this.Size = new System.Drawing.Size(168, 233);
			this.Controls.Add(this.treeView);
			this.Controls.SetChildIndex(this.treeView, 0);
			((System.ComponentModel.ISupportInitialize)(this.ctxMenu)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Closes the view. Frees up any acquired system resources and unhooks from event handlers.
		/// </summary>
		public override void Close()
		{

            // Nodes are cleared before the base class closes the view.
            treeView.Nodes.Clear();

			base.Close();

		}

        /// <summary>
        /// Constructor for a new NIView.
        /// </summary>
        public NIView()
		{

			// InitializeComponent uses ctxMenu and imageList but never creates them, so they must
			// already exist when it runs. This call has to stay before it.
			InitializeView(this);

			this.InitializeComponent();

			// External access lists only the physical channels wired to connectors. An empty array
			// still leaves its group node in the tree, just with no children.
			string[] aiChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.AI, PhysicalChannelAccess.External);
			string[] aoChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.AO, PhysicalChannelAccess.External);
			string[] ciChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.CI, PhysicalChannelAccess.External);
			string[] coChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.CO, PhysicalChannelAccess.External);
			string[] diChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.DILine, PhysicalChannelAccess.External);
			string[] doChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.DOLine, PhysicalChannelAccess.External);

			#region Analog Output

			// Groups appear in the order they are added: analog output first, digital output last.
			TreeNode AONode = new TreeNode();
			treeView.Nodes.Add(AONode);
			AONode.Text = "Analog Output";
			foreach(string s in aoChannels)
			{
				// The direction suffix becomes part of the node text. The drag takes the path
				// without it and the direction from it: "Dev1/ao0" shows as "Dev1/ao0 (out)"
				// and drags as "/Dev1/ao0", an output.
				AONode.Nodes.Add(string.Concat(s, " (out)"));
			}

			#endregion

			#region Analog Input

			TreeNode AINode = new TreeNode();
			treeView.Nodes.Add(AINode);
			AINode.Text = "Analog Input";
			foreach(string s in aiChannels)
			{
				AINode.Nodes.Add(string.Concat(s, " (in)"));
			}

			#endregion

			#region Counter Input

			TreeNode CINode = new TreeNode();
			treeView.Nodes.Add(CINode);
			CINode.Text = "Counter Input";
			foreach(string s in ciChannels)
			{
				CINode.Nodes.Add(string.Concat(s, " (in)"));
			}

			#endregion

			#region Counter Output

			TreeNode CONode = new TreeNode();
			treeView.Nodes.Add(CONode);
			CONode.Text = "Counter Output";
			foreach(string s in coChannels)
			{
				CONode.Nodes.Add(string.Concat(s, " (out)"));
			}

			#endregion

			#region Digital Input

			TreeNode DigInTTLNode = new TreeNode();
			treeView.Nodes.Add(DigInTTLNode);
			DigInTTLNode.Text = "Digital Input";
			foreach(string s in diChannels)
			{
				DigInTTLNode.Nodes.Add(string.Concat(s, " (in)"));
			}

			#endregion

			#region Digital Output

			TreeNode DigOutTTLNode = new TreeNode();
			treeView.Nodes.Add(DigOutTTLNode);
			DigOutTTLNode.Text = "Digital Output";
			foreach(string s in doChannels)
			{
				DigOutTTLNode.Nodes.Add(string.Concat(s, " (out)"));
			}

			#endregion

		}

		private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Drags are started only for channel nodes; any other item, and a group node, which
			// has no parent, is ignored.
			TreeNode node = e.Item as TreeNode;
			if(node == null || node.Parent == null)
				return;

			// The leading slash goes in front of the channel, e.g. "Dev1/ai0 (in)" becomes
			// "/Dev1/ai0", an input.
			string channel = string.Format("/{0}", node.Text.Split(' ')[0]);
			DataElementIdentifier dataElementDrag = new DataElementIdentifier(channel, node.Text.EndsWith("(in)") ? Direction.Input : Direction.Output);
			// Copy is the only effect offered, so a drop target cannot treat the drag as a move.
			DoDragDrop(dataElementDrag, DragDropEffects.Copy);
		}

        private void btnExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ExportConfiguration(dialog.FileName);
            }
        }

        /// <summary>
        /// Saves the listed hardware as a ChannelMappingFile: one board per device, one mapping per
        /// analog channel.
        /// </summary>
        internal void ExportConfiguration(string fileName)
        {
            ChannelMappingFile file = new ChannelMappingFile();
            foreach (string device in DaqSystem.Local.Devices)
            {
                DAQBoard board = new DAQBoard();
                board.Name = device;
                file.Boards.Add(board);
            }
            foreach (PhysicalChannelTypes kind in new[] { PhysicalChannelTypes.AO, PhysicalChannelTypes.AI })
            {
                foreach (string channel in DaqSystem.Local.GetPhysicalChannels(kind, PhysicalChannelAccess.External))
                    file.Boards.Find(board => channel.StartsWith(board.Name + "/")).Mappings.Add(new ChannelMapping { Channel = channel });
            }
            new XMLParser<ChannelMappingFile>().Save(fileName, file);
        }
    }
}
