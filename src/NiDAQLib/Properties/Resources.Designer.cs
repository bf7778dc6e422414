using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace NiDAQLib.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources() {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("NiDAQLib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap BitmapResourceA {
            get { return (Bitmap)ResourceManager.GetObject(StringResources.StringLookup.iAGT7PZUW(2542), resourceCulture); }
        }

        internal static Bitmap refresh {
            get { return (Bitmap)ResourceManager.GetObject(StringResources.StringLookup.iAGT7PZUW(2560), resourceCulture); }
        }

        internal static Bitmap stop {
            get { return (Bitmap)ResourceManager.GetObject(StringResources.StringLookup.iAGT7PZUW(2578), resourceCulture); }
        }
    }
}
