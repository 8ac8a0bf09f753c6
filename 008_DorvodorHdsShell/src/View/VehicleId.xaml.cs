using System.Windows;

namespace Dorvodor.Hds.Shell.View
{
    /// <summary>
    /// The vehicle lookup window shown on the vehicle id page.
    /// </summary>
    public partial class VehicleId : Window
    {
        public VehicleId()
        {
            InitializeComponent();
            Activated += (s, e) => (DataContext as ViewModel.VehicleLookupViewModel)?.ViewActivatedCommand.Execute(this);
            Deactivated += (s, e) => (DataContext as ViewModel.VehicleLookupViewModel)?.ViewDeactivatedCommand.Execute(this);
        }

        public PageKey? PageKey { get; set; } = Shell.PageKey.VehicleId;
    }
}
