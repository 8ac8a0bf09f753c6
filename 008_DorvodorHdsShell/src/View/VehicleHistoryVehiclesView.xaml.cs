using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Shell.View
{
    public class VehicleHistoryVehiclesView : UserControl
    {
        internal System.Windows.Controls.Grid mainGrid;
        internal System.Windows.Controls.ComboBox ComboBoxDateFilters;
        /// <summary>
        /// The start and end pickers bound a custom date range beside the preset date filters.
        /// </summary>
        internal System.Windows.Controls.DatePicker DatePickerStart;
        internal System.Windows.Controls.DatePicker DatePickerEnd;
        internal System.Windows.Controls.ComboBox ComboBoxCollection;
        /// <summary>
        /// Each watermark box shows hint text for the input box that follows it.
        /// </summary>
        internal System.Windows.Controls.TextBox TextBoxWaterMarkVin;
        internal System.Windows.Controls.TextBox TextBoxVin;
        internal System.Windows.Controls.Button SearchVinButton;
        internal System.Windows.Controls.TextBox TextBoxWaterMarkUnitNumber;
        internal System.Windows.Controls.TextBox TextBoxUnitNumber;
        internal System.Windows.Controls.Button SearchUnitNumberButton;
        /// <summary>
        /// Chooses the order of the rows shown in SavedReportDataGrid.
        /// </summary>
        internal System.Windows.Controls.ComboBox ComboBoxSortingTypes;
        internal System.Windows.Controls.DataGrid SavedReportDataGrid;
        /// <summary>
        /// Set once the XAML has been loaded, so the content loads only once.
        /// </summary>
        private bool _contentLoaded;
    }
}
