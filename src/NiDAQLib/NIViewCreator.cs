using SmartFrameWork;

namespace NiDAQLib
{
    /// <summary>
    /// Registers the NI view with the host, reusing the view's own name and icon.
    /// </summary>
    public class NIViewCreator : IViewCreator {
        /// <inheritdoc cref="IViewCreator.Name"/>
        public string Name => NIView.NAME;

        /// <inheritdoc cref="IViewCreator.Icon"/>
        public string Icon => NIView.ICON;

        /// <summary>
        /// Creates the <see cref="NIView"/>
        /// </summary>
        /// <param name="window"></param>
        /// <returns>The created view</returns>
        public FrameWorkView CreateView(FrameWorkWindow window) {
            // The window argument is ignored; each call returns a new view.
            return new NIView();
        }
    }
}
