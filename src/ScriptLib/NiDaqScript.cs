using NiDAQLib;
using SmartCore;
using SmartFrameWork;
using System;
using System.ComponentModel;

namespace ScriptLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NiDaqScript : MarshalByRefObject, INIDAQScriptApi, IService
    {
        private NIDAQRunner runner;

        protected NIDAQInfo GetFileInfo(string name)
        {
            // The active workspace item may not be a project, and then no configuration can be
            // looked up by name.
            ProjectInfo project = ScriptContext.Window.Workspace.Active as ProjectInfo;
            if (project != null)
            {
                // This gives null when no configuration of that name exists, which Start and Stop
                // report as false.
                return ((ElementContainer)project).GetElement(typeof(NIDAQInfo), name) as NIDAQInfo;
            }
            return null;
        }

        public bool Start(string name)
        {
            // False covers both a missing configuration and a runner that refuses, so callers
            // cannot tell the two apart.
            NIDAQInfo file = GetFileInfo(name);
            if (file == null)
            {
                return false;
            }
            // Each call builds a fresh context holding only the selected configuration for the
            // runner to check.
            ActionContext actionContext = new ActionContext();
            actionContext.Selection = file;
            if (runner.CanRun(actionContext))
            {
                runner.Run(actionContext);
                return true;
            }
            return false;
        }

        public bool Stop(string name)
        {
            NIDAQInfo fileInfo = GetFileInfo(name);
            if (fileInfo == null)
            {
                return false;
            }
            ActionContext actionContext = new ActionContext();
            actionContext.Selection = fileInfo;
            if (runner.CanStop(actionContext))
            {
                runner.Stop(actionContext);
                return true;
            }
            return false;
        }

        public NiDaqScript()
        {
            // One runner serves every Start and Stop call made through this instance.
            runner = new NIDAQRunner();
        }

        static NiDaqScript()
        {
            // Validate throws when no license is granted, so the type then fails to initialise and
            // cannot be used at all.
            LicenseManager.Validate(typeof(NiDaqScript));
        }
    }
}
