/*
 * Shows the brake inertia results grid and rebuilds its columns whenever the view model reports
 * new headers or widths. Each column binds to one index of a row's Cells list, so column i shows
 * Cells[i] of every row.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.QualaNia.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dorvodor.Hds.Plugin.QualaNia.View
{
    /// <summary>
    /// Interaction logic for InertiaBrakeDataTableView.xaml
    /// </summary>
    [PluginView(FormId.SPN422)]
    public partial class InertiaBrakeDataTableView : UserControl
    {
        public InertiaBrakeDataTableView()
        {
            InitializeComponent();

            // The handler is attached only if the DataContext already holds an
            // InertiaBrakeDataTableViewModel when the constructor runs.
            var viewModel = DataContext as InertiaBrakeDataTableViewModel;

            if (viewModel != null)
            {
                viewModel.TableColumnsUpdated += OnTableColumnsUpdated;
            }
        }

        private void OnTableColumnsUpdated(object sender, EventArgs e)
        {
            if (!(DataContext is InertiaBrakeDataTableViewModel viewModel))
            {
                return;
            }

            // Columns are rebuilt from scratch on each event. The header count decides how many
            // columns there are, and the widths only size them.
            ResultsDataGrid.Columns.Clear();

            for (int i = 0; i < viewModel.ColumnHeaders.Count; i++)
            {
                var column = new DataGridTextColumn();
                column.Header = viewModel.ColumnHeaders[i];
                column.Binding = new Binding($"Cells[{i}]");

                // A positive width at the same index is used as a pixel width, and a missing, zero
                // or negative width falls back to one star. For example, widths [120, 0] with
                // three headers give columns of 120, 1* and 1*.
                column.Width = viewModel.ColumnWidths.Count > i && viewModel.ColumnWidths[i] > 0
                    ? (DataGridLength)viewModel.ColumnWidths[i]
                    : new DataGridLength(1, DataGridLengthUnitType.Star);

                ResultsDataGrid.Columns.Add(column);
            }
        }
    }
}
