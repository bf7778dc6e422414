/*
 * Registers the NI folder type and the DAQ info type as project natures, once the licence check in
 * the static constructor has passed.
 */
using SmartFrameWork;
using System.ComponentModel;

namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NIProjectNaturePlugin : ProjectNaturePlugin
    {
        static NIProjectNaturePlugin()
        {
            LicenseManager.Validate(typeof(NIProjectNaturePlugin));
        }

        public NIProjectNaturePlugin()
        {
            // Natures are added in this order, so the folder nature comes before the DAQ info
            // nature.
            Natures.Add(new ProjectNature(typeof(NIFolderInfo)));
            Natures.Add(new ProjectNature(typeof(NIDAQInfo)));
        }
    }
}
