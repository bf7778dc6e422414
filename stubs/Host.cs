// Stand-in for the host workbench that loads the plug-in (namespaces SmartFrameWork,
// SmartFrameWork.Utils, SmartFrameWork.SmartLicence, SmartCore, SmartCore.ScriptInterface,
// SmartCore.Auxiliary, PythonLib, and the script-service marker IService): the MDI main window and
// its views and editors, the project tree, data elements, the background task, and the module
// licence, which always refuses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using log4net;
using SmartCore;
using SmartFrameWork;

/// <summary>
/// Marks an object served to scripts and XML-RPC clients.
/// </summary>
public interface IService
{
}

namespace SmartFrameWork
{
    /// <summary>
    /// Property-grid category.
    /// </summary>
    public class GroupAttribute : CategoryAttribute
    {
        public GroupAttribute(string group) : base(group)
        {
        }
    }

    /// <summary>
    /// Property-grid display name.
    /// </summary>
    public class TextAttribute : DisplayNameAttribute
    {
        public TextAttribute(string text) : base(text)
        {
        }
    }

    /// <summary>
    /// An object that can be selected or shown in the property grid.
    /// </summary>
    public interface ISelectable
    {
    }

    public enum TaskStatus
    {
        Stopped,
        Running
    }

    /// <summary>
    /// The host's output pane: standard output.
    /// </summary>
    public static class Console
    {
        public static void WriteLine(string text, string category)
        {
            System.Console.WriteLine(text);
        }
    }

    public static class SelectionManager
    {
        public static object Selection { get; set; }
    }

    public static class ScriptContext
    {
        public static FrameWorkWindow Window { get; set; }
    }

    public static class SoftwareInfo
    {
        public static string SoftName { get; set; }
    }

    public class XMLParser<T>
    {
        public T Open(string fileName)
        {
            using (var stream = System.IO.File.OpenRead(fileName))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        public void Save(string fileName, T obj)
        {
            using (var stream = System.IO.File.Create(fileName))
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
        }
    }

    /// <summary>
    /// Argument of the opener and runner commands: the selected item and the main window.
    /// </summary>
    public class ActionContext
    {
        public object Selection { get; set; }
        public FrameWorkWindow Window { get; set; }
    }

    /// <summary>
    /// The actions of a view's context menu, set by the host.
    /// </summary>
    public class ActionGroup
    {
    }

    public interface IViewCreator
    {
        string Name { get; }
        string Icon { get; }
        FrameWorkView CreateView(FrameWorkWindow window);
    }

    public interface IFileInfoOpener
    {
        Type InfoType { get; }
        void Open(ActionContext context);
    }

    public interface IFileInfoRunner
    {
        Type InfoType { get; }
        bool CanRun(ActionContext context);
        bool CanStop(ActionContext context);
        void Run(ActionContext context);
        void Stop(ActionContext context);
    }

    public interface ITreeBuilder
    {
        TreeNode BuildTree(string fileName);
        string GetID(TreeNode node, IDataElement data);
    }

    /// <summary>
    /// The MDI main window. Views are docked in it under a name; editors are its MDI children.
    /// </summary>
    public class FrameWorkWindow : Form
    {
        public FrameWorkWindow()
        {
            IsMdiContainer = true;
        }

        public Workspace Workspace { get; } = new Workspace();

        public Form FindEditorByTag(object tag)
        {
            return Array.Find(MdiChildren, child => child.Tag == tag);
        }

        public FrameWorkView GetView(string name)
        {
            return Controls[name] as FrameWorkView;
        }

        public void ShowView(string name, FrameWorkView view)
        {
            view.Name = name;
            view.Dock = DockStyle.Left;
            Controls.Add(view);
        }
    }

    public class Workspace
    {
        public object Active { get; set; }
    }

    public class FrameWorkView : UserControl
    {
        protected PopupMenu ctxMenu;
        protected ImageList imageList;

        protected void InitializeView(FrameWorkView view)
        {
            view.ctxMenu = new PopupMenu();
            view.imageList = new ImageList();
        }

        protected void BuildMenu(Control control)
        {
            control.ContextMenuStrip = ctxMenu;
        }

        public virtual string Icon => null;

        public virtual ISelectable SelectedItem => null;

        public virtual ActionGroup ContextAction { get; set; }

        public virtual void Close()
        {
            Parent?.Controls.Remove(this);
            Dispose();
        }
    }

    /// <summary>
    /// The data-element tree.
    /// </summary>
    public class DataElementView : FrameWorkView
    {
        public static readonly string NAME = "DataElementView";

        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill };

        public DataElementView()
        {
            Controls.Add(tree);
        }

        public void AddTree(TreeNode node)
        {
            tree.Nodes.Add(node);
        }
    }

    public class FrameWorkEditor : Form
    {
        public string FileName { get; set; }

        public virtual void Save(string fileName)
        {
        }

        public virtual void Open(string fileName)
        {
        }
    }

    /// <summary>
    /// A node of the project tree holding child elements; Root is the project at the top.
    /// </summary>
    public class ElementContainer
    {
        private readonly List<ElementContainer> elements = new List<ElementContainer>();
        private ElementContainer parent;

        public string Name { get; set; }
        public string Text { get; set; }
        public string Image { get; set; }

        public ElementContainer Root => parent == null ? this : parent.Root;

        public void Add(ElementContainer element)
        {
            element.parent = this;
            elements.Add(element);
        }

        public ElementContainer GetElement(Type type, string name)
        {
            return elements.Find(element => type.IsInstanceOfType(element) && element.Name == name);
        }

        /// <summary>
        /// Takes the element out of its container; Root stays as it was.
        /// </summary>
        public virtual void Remove()
        {
            parent?.elements.Remove(this);
        }
    }

    public class FolderInfo : ElementContainer
    {
    }

    public class FileInfo : ElementContainer
    {
        public string FullName { get; set; }

        public virtual bool Removable => true;

        public virtual void Refresh()
        {
        }

        public virtual void Validate()
        {
        }
    }

    public class ProjectInfo : ElementContainer
    {
        public Repository Repository { get; } = new Repository();
    }

    public class Repository
    {
        public Dictionary<string, DataElementManager> Managers { get; } = new Dictionary<string, DataElementManager>();
    }

    public class ProjectNature
    {
        public ProjectNature(Type type)
        {
            Type = type;
        }

        /// <summary>
        /// An element type a project may contain.
        /// </summary>
        public Type Type { get; }
    }

    public class ProjectNaturePlugin
    {
        public List<ProjectNature> Natures { get; } = new List<ProjectNature>();
    }
}

namespace SmartFrameWork.Utils
{
    public static class DialogUtils
    {
        public static void ShowError(string message, Exception exception = null)
        {
            System.Console.Error.WriteLine(exception == null ? message : message + ": " + exception.Message);
        }
    }
}

namespace SmartFrameWork.SmartLicence
{
    public enum LicenseModule
    {
        NIDAQModule
    }

    /// <summary>
    /// No licence server here: every module is refused.
    /// </summary>
    public class ProductLicense
    {
        public bool GetModuleKeyValue(LicenseModule module)
        {
            return false;
        }
    }

    public static class ProductLicenseManager
    {
        public static ProductLicense LoadLicense(string softName)
        {
            return new ProductLicense();
        }
    }
}

namespace SmartCore
{
    public enum Direction
    {
        Input,
        /// <summary>
        /// Second name of Output; left out of XML so that XmlSerializer sees each value once. Declared
        /// first, so that the value prints as Output.
        /// </summary>
        [XmlIgnore]
        OUTPUT,
        Output = OUTPUT,
        AI,
        AO
    }

    public enum TimeOut
    {
        WaitCycle10s = 10000
    }

    public interface IDataElement
    {
        string Name { get; }
        Direction Direction { get; }
    }

    public class DataElement : IDataElement
    {
        private object value;

        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// XmlSerializer wants the same XML attributes here as on the plug-in's overrides.
        /// </summary>
        [XmlAttribute]
        public virtual Direction Direction { get; set; }

        public virtual string Type => GetType().Name;

        /// <summary>
        /// Setting a value marks it pending (Dirty) until the engine has written it.
        /// </summary>
        public object Value
        {
            get { return value; }
            set { this.value = value; Dirty = true; }
        }

        public bool Dirty { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        /// <summary>
        /// Bit number of a digital line, from a name ending in "lineN"; 0 for other names.
        /// </summary>
        public int Line
        {
            get
            {
                int at = Name == null ? -1 : Name.LastIndexOf("line");
                int line;
                return at >= 0 && int.TryParse(Name.Substring(at + 4), out line) ? line : 0;
            }
        }
    }

    /// <summary>
    /// Drag-and-drop payload naming a data element.
    /// </summary>
    public class DataElementIdentifier
    {
        public DataElementIdentifier(string name, Direction direction)
        {
            Name = name;
            Direction = direction;
        }

        public string Name { get; }
        public Direction Direction { get; }
    }

    /// <summary>
    /// The data elements of each model, by model name.
    /// </summary>
    public class DataElementManager
    {
        public Dictionary<string, Dictionary<string, IDataElement>> Elements { get; } = new Dictionary<string, Dictionary<string, IDataElement>>();

        public void Remove(string name)
        {
            Elements.Remove(name);
        }
    }

    /// <summary>
    /// Start runs prepare() and, when it succeeds, run() on a worker thread. Stop may come from any
    /// thread, the worker included, before Start or more than once; it aborts the worker.
    /// </summary>
    public class BackgroundTask
    {
        private volatile TaskStatus status;
        private Thread worker;

        public BackgroundTask()
        {
            Logger = LogManager.GetLogger(GetType());
        }

        public ILog Logger { get; }
        public TaskStatus Status => status;
        public int Interval { get; set; }
        public int ElapsedMilliseconds { get; set; }

        public virtual bool prepare()
        {
            return true;
        }

        public virtual void run()
        {
        }

        public virtual void Start()
        {
            if (!prepare())
                return;
            Thread thread = new Thread(Work) { IsBackground = true };
            worker = thread;
            status = TaskStatus.Running;
            thread.Start();
        }

        public virtual void Stop()
        {
            Thread thread = worker;
            worker = null;
            status = TaskStatus.Stopped;
            if (thread != null && thread != Thread.CurrentThread)
                thread.Abort();
        }

        private void Work()
        {
            try
            {
                run();
            }
            finally
            {
                if (worker == Thread.CurrentThread)
                {
                    worker = null;
                    status = TaskStatus.Stopped;
                }
            }
        }
    }
}

namespace SmartCore.ScriptInterface
{
    /// <summary>
    /// Only imported by the plug-in; this type makes the namespace exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace SmartCore.Auxiliary
{
    /// <summary>
    /// Only imported by the plug-in; this type makes the namespace exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace PythonLib
{
    /// <summary>
    /// Installs a plug-in's functions into each script scope.
    /// </summary>
    public interface IAPIProvider
    {
        void install(Microsoft.Scripting.Hosting.ScriptScope scope);
    }
}
