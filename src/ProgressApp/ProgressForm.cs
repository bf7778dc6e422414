using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
namespace ProgressApp
{
    internal partial class ProgressForm : System.Windows.Forms.Form
    {
        private object components;
        /// <summary>
        /// Holds the form's ProgressBar. SetProgressValue casts it to ProgressBar, so any other
        /// object there throws InvalidCastException.
        /// </summary>
        public object progressBar1;

        public ProgressForm()
        {
            // These steps run before InitializeComponent, so they happen before any control exists
            // on this form.
            RunStartup();
            PrepareInstance(this);
            InitializeComponent();
        }

        /// <summary>
        /// components can be null, and is then skipped. A non-null value must be a
        /// System.ComponentModel.Container, or the cast in DisposeContainer throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DisposeContainer(components);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended first so the dock, size and location settings below apply together
        /// when layout resumes. The bar's 123x10 size matches the client size, though Dock.Fill
        /// stretches it to fill the client area anyway.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(ToType(typeof(ProgressForm).TypeHandle));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            SuspendControlLayout(this);
            SetDock(this.progressBar1, DockStyle.Fill);
            SetLocation(this.progressBar1, new Point(0, 0));
            SetControlName(this.progressBar1, StringResources.StringLookup.iAGT7PZUW(15806));
            SetSize(this.progressBar1, new Size(123, 10));
            SetTabIndex(this.progressBar1, 0);
            SetProgressValue(this.progressBar1, 65);
            SetAutoScaleBaseSize(this, new Size(5, 13));
            SetClientSize(this, new Size(123, 10));
            AddControl(GetControls(this), this.progressBar1);
            SetFormBorderStyle(this, FormBorderStyle.FixedToolWindow);
            SetIcon(this, (System.Drawing.Icon)GetResourceObject(resources, StringResources.StringLookup.iAGT7PZUW(15834)));
            SetFormName(this, StringResources.StringLookup.iAGT7PZUW(15858));
            SetStartPosition(this, FormStartPosition.CenterScreen);
            SetText(this, StringResources.StringLookup.iAGT7PZUW(15884));
            SetTopMost(this, true);
            ResumeControlLayout(this, false);
        }

        internal static void RunStartup()
        {
            Core.Bootstrap.Bootstrapper.Warmup();
        }

        internal static void DisposeContainer(object container)
        {
            ((System.ComponentModel.Container)container).Dispose();
        }

        internal static Type ToType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        internal static void SuspendControlLayout(object control)
        {
            ((System.Windows.Forms.Control)control).SuspendLayout();
        }

        internal static void SetDock(object control, DockStyle dock)
        {
            ((System.Windows.Forms.Control)control).Dock = dock;
        }

        internal static void SetLocation(object control, Point location)
        {
            ((System.Windows.Forms.Control)control).Location = location;
        }

        /// <summary>
        /// The name must be a string or null. Any other type fails the cast.
        /// </summary>
        internal static void SetControlName(object control, object name)
        {
            ((System.Windows.Forms.Control)control).Name = (string)name;
        }

        internal static void SetSize(object control, Size size)
        {
            ((System.Windows.Forms.Control)control).Size = size;
        }

        internal static void SetTabIndex(object control, int tabIndex)
        {
            ((System.Windows.Forms.Control)control).TabIndex = tabIndex;
        }

        /// <summary>
        /// Value must lie between the bar's Minimum and Maximum, 0 to 100 by default, or
        /// ProgressBar throws ArgumentOutOfRangeException. The 65 set in InitializeComponent is
        /// within that range.
        /// </summary>
        internal static void SetProgressValue(object progressBar, int value)
        {
            ((System.Windows.Forms.ProgressBar)progressBar).Value = value;
        }

        internal static void SetAutoScaleBaseSize(object form, Size size)
        {
            ((System.Windows.Forms.Form)form).AutoScaleBaseSize = size;
        }

        internal static void SetClientSize(object form, Size size)
        {
            ((System.Windows.Forms.Form)form).ClientSize = size;
        }

        internal static object GetControls(object control)
        {
            return ((System.Windows.Forms.Control)control).Controls;
        }

        internal static void AddControl(object controls, object control)
        {
            ((System.Windows.Forms.Control.ControlCollection)controls).Add((System.Windows.Forms.Control)control);
        }

        internal static void SetFormBorderStyle(object form, FormBorderStyle style)
        {
            ((System.Windows.Forms.Form)form).FormBorderStyle = style;
        }

        /// <summary>
        /// Returns null when the resource name is not found. The caller casts the result to Icon.
        /// </summary>
        internal static object GetResourceObject(object resources, object name)
        {
            return ((System.Resources.ResourceManager)resources).GetObject((string)name);
        }

        internal static void SetIcon(object form, object icon)
        {
            ((System.Windows.Forms.Form)form).Icon = (System.Drawing.Icon)icon;
        }

        internal static void SetFormName(object control, object name)
        {
            ((System.Windows.Forms.Control)control).Name = (string)name;
        }

        internal static void SetStartPosition(object form, FormStartPosition position)
        {
            ((System.Windows.Forms.Form)form).StartPosition = position;
        }

        internal static void SetText(object control, object text)
        {
            ((System.Windows.Forms.Control)control).Text = (string)text;
        }

        internal static void SetTopMost(object form, bool topMost)
        {
            ((System.Windows.Forms.Form)form).TopMost = topMost;
        }

        /// <summary>
        /// Passing false skips an immediate layout pass, so the docked bar is arranged on the next
        /// layout, such as when the form is shown.
        /// </summary>
        internal static void ResumeControlLayout(object control, bool performLayout)
        {
            ((System.Windows.Forms.Control)control).ResumeLayout(performLayout);
        }
    }
}
