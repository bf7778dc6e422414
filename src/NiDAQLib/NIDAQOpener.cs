/*
 * Opens a selected NI DAQ configuration in an MDI child channel editor and, when the data element
 * view is open, adds a tree built from that configuration to it. Open first looks for an editor
 * already tagged with the same info object. If one exists, it is activated and the method returns,
 * so no second tree is added. Otherwise a new editor is created and shown, then the tree is built,
 * with its builder stored on the tree's Tag. Any exception is shown in an error dialog and logged
 * through Logger.
 */
using SmartCore;
using SmartFrameWork;
using SmartFrameWork.Utils;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NIDAQOpener : IFileInfoOpener
    {
        private log4net.ILog logger;
        [Browsable(false)]
        public log4net.ILog Logger
        {
            get { return this.logger; }
            set
            {
                this.logger = value;
            }
        }

        /// <summary>
        /// LicenseManager.Validate throws when no valid license is granted, so a failed check stops
        /// the type from initializing and no opener can be created.
        /// </summary>
        static NIDAQOpener()
        {
            LicenseManager.Validate(typeof(NIDAQOpener));
        }

        public NIDAQOpener()
        {
            // Names the logger after the declaring type, NIDAQOpener.
            logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        public Type InfoType
        {
            get { return typeof(NIDAQInfo); }
        }

        public string Extension
        {
            get { return "DAQ"; }
        }
        public void Add2AppRecord(ActionContext context, string record_name)
        {
        }

        public void GeneratePyLib(ActionContext context)
        {
        }

        public void Open(ActionContext context)
        {
            try
            {
                // A selection that is not an NIDAQInfo does nothing.
                var info = context.Selection as NIDAQInfo;
                if (info != null)
                {
                    // The lookup finds the editor through its Tag, which is set to this same info
                    // object below, so reopening a file reuses its editor.
                    NIDAQChannelsEditor editor = context.Window.FindEditorByTag(info) as NIDAQChannelsEditor;
                    if (editor == null)
                    {
                        editor = new NIDAQChannelsEditor();
                        editor.Config = info.Config;
                        editor.FileName = info.FullName;
                        editor.Tag = info;
                        editor.MdiParent = context.Window;
                        editor.Show();
                    }
                    else
                    {
                        // The tree was added when the editor was opened.
                        editor.Activate();
                        return;
                    }

                    // The tree is added with a new editor; with no data view open, only the
                    // editor is shown.
                    DataElementView open_view = context.Window.GetView(DataElementView.NAME) as DataElementView;
                    if (open_view != null)
                    {
                        NiDAQTreeBuilder builder = new NiDAQTreeBuilder();
                        TreeNode tree = builder.BuildTree(info.Config);
                        if (tree != null)
                        {
                            // Keeping the builder on the node leaves it reachable from the view
                            // through the tree.
                            tree.Tag = builder;
                            open_view.AddTree(tree);
                        }
                        else
                        {
                            DialogUtils.ShowError("NI DAQ配置树生成失败");
                        }
                    }
                }
            }
            catch (Exception err)
            {
                DialogUtils.ShowError("打开NI DAQ配置文件出错", err);
                Logger.Error("配置文件打开异常", err);
            }
        }
    }
}
