/*
 * Starts and stops the acquisition engine of the selected NIDAQInfo for .NiDAQ files. A static
 * constructor checks the class license once. Each instance then loads a product license and a
 * logger. CanRun requires the NIDAQ module key and an engine that is not running, while CanStop
 * requires a running engine. Run and Stop report any exception in a dialog and in the log.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using log4net;
using SmartFrameWork;
using SmartFrameWork.SmartLicence;
using Console = SmartFrameWork.Console;

namespace NiDAQLib
{
    /// <summary>
    /// LicenseManager.Validate in the static constructor uses this provider.
    /// </summary>
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NIDAQRunner : IFileInfoRunner
    {
        private ProductLicense license;

        private ILog logger;

        [Browsable(false)]
        public ILog Logger
        {
            get
            {
                return this.logger;
            }
            set
            {
                this.logger = value;
            }
        }

        public Type InfoType
        {
            get
            {
                return typeof(NIDAQInfo);
            }
        }

        public string Extension
        {
            get
            {
                return ".NiDAQ";
            }
        }

        public bool CanRun(ActionContext context)
        {
            // Without the NIDAQ module key, CanRun returns false whatever is selected.
            if (!this.license.GetModuleKeyValue(LicenseModule.NIDAQModule))
            {
                return false;
            }
            NIDAQInfo info = context.Selection as NIDAQInfo;
            // A null selection, one that is not a NIDAQInfo, or one without an engine gives false.
            return info != null && info.Engine != null && info.Engine.Status != TaskStatus.Running;
        }

        public bool CanStop(ActionContext context)
        {
            NIDAQInfo info = context.Selection as NIDAQInfo;
            return info != null && info.Engine != null && info.Engine.Status == TaskStatus.Running;
        }

        public void Run(ActionContext context)
        {
            try
            {
                NIDAQInfo info = context.Selection as NIDAQInfo;
                // Run does not check the license or the running status itself; only CanRun does.
                if (info != null && info.Engine != null)
                {
                    info.Engine.Start();
                    Console.WriteLine(info.Text + ":", "");
                }
            }
            catch (Exception ex)
            {
                SmartFrameWork.Utils.DialogUtils.ShowError("Erreur à l'exécution de NiDAQLib", ex);
                this.Logger.Error("Erreur à l'exécution de NiDAQLib", ex);
            }
        }

        public void Stop(ActionContext context)
        {
            try
            {
                NIDAQInfo info = context.Selection as NIDAQInfo;
                if (info != null && info.Engine != null)
                {
                    info.Engine.Stop();
                    Console.WriteLine(info.Text + ": terminated", "");
                }
            }
            catch (Exception ex)
            {
                SmartFrameWork.Utils.DialogUtils.ShowError("Erreur à l'arrêt de NiDAQLib", ex);
                this.Logger.Error("Erreur à l'arrêt de NiDAQLib");
            }
        }

        static NIDAQRunner()
        {
            // Validate throws if no valid license is granted, so the type fails to initialize and
            // no instance can be built.
            LicenseManager.Validate(typeof(NIDAQRunner));
        }

        public NIDAQRunner()
        {
            // CanRun reads this license on every call.
            this.license = ProductLicenseManager.LoadLicense(SoftwareInfo.SoftName);
            this.logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }
    }
}
