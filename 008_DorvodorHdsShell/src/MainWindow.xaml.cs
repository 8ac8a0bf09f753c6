/*
 * Sets up the main window: builds its XAML content, takes a MainViewModel from ViewModelLocator
 * and sets it as the DataContext so the window's bindings resolve against it.
 */
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell
{
public partial class MainWindow : GenericWindow
    {
        #region fields

        private View.FindDatapointView _findDatapointView;
        private View.Faults.SvgView svgView;

        #endregion



        public MainWindow()
        {
            InitializeComponent();
            // Vm is get-only, so this constructor is the only place it can be assigned.
            Vm = ViewModelLocator.ViewModel<MainViewModel>();
            DataContext = Vm;
        }

        #region Properties

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public MainViewModel Vm { get; }

        #endregion
    }
}
