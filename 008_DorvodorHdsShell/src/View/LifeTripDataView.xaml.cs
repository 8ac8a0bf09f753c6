using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The life and trip data of each module, read while shown.
    /// </summary>
    public partial class LifeTripDataView : UserControl
    {
        public LifeTripDataView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as LifeTripDataViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as LifeTripDataViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
