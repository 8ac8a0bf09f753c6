using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The calibrations of each module, with the command that programs the changed ones.
    /// </summary>
    public partial class CalibrationsView : UserControl
    {
        public CalibrationsView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as CalibrationsViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as CalibrationsViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
