// Example host: does the workbench's part for the NiDAQLib plug-in and no more.
// Usage: DaqHost.exe <configuration file> [<IronPython script>]
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using NiDAQLib;
using SmartFrameWork;

namespace DaqHost
{
    /// <summary>
    /// Stands in for the workbench just far enough for the NiDAQLib plug-in to open one
    /// configuration. args[0] is required; without it, Run throws and Main exits with 1.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                Run(args);
                return 0;
            }
            catch (Exception e)
            {
                // A failed licence check surfaces as a type initializer's inner exception.
                while (!(e is LicenseException) && e.InnerException != null) e = e.InnerException;
                // Only the message is printed, and the exit code 1 is the only other sign of
                // failure.
                System.Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        private static void Run(string[] args)
        {
            FrameWorkWindow window = new FrameWorkWindow { Text = "DaqHost", Width = 1000, Height = 600 };
            window.ShowView(DataElementView.NAME, new DataElementView());

            ProjectInfo project = new ProjectInfo { Name = "Project", Text = "Project" };
            foreach (ProjectNature nature in new NIProjectNaturePlugin().Natures)
                project.Add((ElementContainer)Activator.CreateInstance(nature.Type));
            window.Workspace.Active = project;
            ScriptContext.Window = window;

            NIDAQInfo info = (NIDAQInfo)project.GetElement(typeof(NIDAQInfo), "NiDAQ");
            // The path is made absolute now, so a relative argument is resolved against the
            // current directory at start-up.
            info.FullName = Path.GetFullPath(args[0]);
            info.Validate();

            ActionContext context = new ActionContext { Selection = info, Window = window };
            new NIDAQOpener().Open(context);
            FrameWorkView view = new NIViewCreator().CreateView(window);
            window.ShowView(NIView.NAME, view);
            view.ContextAction = new ActionGroup();

            NIDAQRunner runner = new NIDAQRunner();
            ToolStripMenuItem commands = new ToolStripMenuItem(info.Text);
            ToolStripItem run = commands.DropDownItems.Add("Run", null, (s, e) => runner.Run(context));
            ToolStripItem stop = commands.DropDownItems.Add("Stop", null, (s, e) => runner.Stop(context));
            commands.DropDownItems.Add("Refresh", null, (s, e) => info.Refresh());
            commands.DropDownItems.Add("Save", null, (s, e) =>
            {
                FrameWorkEditor editor = (FrameWorkEditor)window.FindEditorByTag(info);
                editor.Save(editor.FileName);
            });
            // Enabled states are refreshed each time the menu opens, so they follow the runner
            // without polling.
            commands.DropDownOpening += (s, e) =>
            {
                run.Enabled = runner.CanRun(context);
                stop.Enabled = runner.CanStop(context);
            };
            window.MainMenuStrip = new MenuStrip();
            window.MainMenuStrip.Items.Add(commands);
            // Setting MainMenuStrip alone does not show the menu; it must also be added to the
            // window's controls.
            window.Controls.Add(window.MainMenuStrip);

            // The script runs before the message loop starts. A script error reaches Main and
            // exits with 1, and the window is never shown.
            if (args.Length > 1)
            {
                ScriptEngine engine = Python.CreateEngine();
                engine.Runtime.IO.RedirectToConsole();
                ScriptScope scope = engine.CreateScope();
                new NIDAQAPIProvider().install(scope);
                engine.ExecuteFile(args[1], scope);
            }

            Application.Run(window);
        }
    }
}
