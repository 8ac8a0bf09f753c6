using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell
{
/// <summary>
/// Holds the main view model and the open find and diagram views, so they can be reached again
/// while open.
/// </summary>
public class MainWindow : GenericWindow
    {
        #region fields

        private View.FindDatapointView _findDatapointView;
        private View.Faults.SvgView svgView;

        #endregion



        #region Properties

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public MainViewModel Vm { get; }

        #endregion
    }
}
