/*
 * Describes a folder for NI DAQ resource files, with the licence checked once for the type.
 */
using SmartFrameWork;
using System.ComponentModel;


namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NIFolderInfo : FolderInfo
    {
        static NIFolderInfo()
        {
            // Runs once, on first use of the type; if validation fails it throws, and the type
            // cannot be used.
            LicenseManager.Validate(typeof(NIFolderInfo));
        }

        public NIFolderInfo()
        {
            this.Name = "NIDAQINFO";
            this.Text = "NI DAQ Resource files";
            this.Image = "{22000cf9-339c-4129-80a6-8d14615470d9}";
        }
    }
}
