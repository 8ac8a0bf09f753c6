using System.Windows.Controls;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// One vehicle history session: its entries and what each one opens.
    /// </summary>
    public partial class VehicleHistorySessionView : UserControl
    {
        public VehicleHistorySessionView()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as VehicleHistorySessionViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as VehicleHistorySessionViewModel)?.ViewDeactivatedCommand.Execute(null);
        }
    }
}
