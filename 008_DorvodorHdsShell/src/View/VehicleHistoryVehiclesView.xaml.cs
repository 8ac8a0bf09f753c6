/*
 * Code-behind for the vehicle history vehicles view. It tells the view model when the view is
 * shown or removed, and switches the date filter to Custom when a date is picked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    public partial class VehicleHistoryVehiclesView : UserControl
    {
        public VehicleHistoryVehiclesView()
        {
            InitializeComponent();
            // The as-cast with ?. skips the command when DataContext is null or not this view
            // model; Execute is called without checking CanExecute.
            Loaded += (s, e) => (DataContext as Dorvodor.Hds.Shell.ViewModel.VehicleHistoryVehicleViewModel)?.ViewActivatedCommand.Execute(null);
            Unloaded += (s, e) => (DataContext as Dorvodor.Hds.Shell.ViewModel.VehicleHistoryVehicleViewModel)?.ViewDeactivatedCommand.Execute(null);
        }

        /// <summary>
        /// A picked start or end date lists the sessions of the custom range.
        /// </summary>
        private void DateChanged(object sender, SelectionChangedEventArgs e) =>
            ((Dorvodor.Hds.Shell.ViewModel.VehicleHistoryVehicleViewModel)DataContext).DateFilter = Dorvodor.Hds.Common.HdsConstants.Custom;

        /// <summary>
        /// Controls named in the view's XAML, reachable from this code-behind.
        /// </summary>
        internal System.Windows.Controls.ComboBox ComboBoxCollection;
        internal System.Windows.Controls.TextBox TextBoxWaterMarkVin;
        internal System.Windows.Controls.TextBox TextBoxVin;
        internal System.Windows.Controls.Button SearchVinButton;
        internal System.Windows.Controls.TextBox TextBoxWaterMarkUnitNumber;
        internal System.Windows.Controls.TextBox TextBoxUnitNumber;
        internal System.Windows.Controls.Button SearchUnitNumberButton;
        internal System.Windows.Controls.ComboBox ComboBoxSortingTypes;
    }
}
