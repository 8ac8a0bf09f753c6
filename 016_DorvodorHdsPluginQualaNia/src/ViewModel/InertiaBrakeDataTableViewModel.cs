/*
 * Adds a results table, driven by host messages, to the procedural test. The header, row, clear
 * and width commands fill ColumnHeaders, Rows and ColumnWidths on the UI thread and raise
 * TableColumnsUpdated so the view rebuilds its columns, while other messages fall through to the
 * base handler. A vehicle history result is created once a datapoint is known, at start or at
 * cleanup. On cleanup, the accumulated test description is saved before the rows are cleared and
 * the base releases the subscriptions.
 */
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.QualaNia.Model;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Plugin.QualaNia.ViewModel
{
    public class InertiaBrakeDataTableViewModel : ProceduralTestViewModel
    {
        /// <summary>
        /// Created lazily from the datapoint's long description, and set back to null after it has
        /// been saved.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Column widths in header order, filled only by the width command and read by the view
        /// when it rebuilds columns.
        /// </summary>
        public IList<int> ColumnWidths { get; } = new List<int>();

        public InertiaBrakeDataTableViewModel()
        {
            ColumnHeaders = new ObservableCollection<string>();
            Rows = new ObservableCollection<InertiaBrakeTableRowModel>();
        }
        public event EventHandler TableColumnsUpdated;
        public ObservableCollection<string> ColumnHeaders { get; }

        /// <summary>
        /// True once a header message has supplied at least one column.
        /// </summary>
        public bool HasTableData { get; private set; }

        public ObservableCollection<InertiaBrakeTableRowModel> Rows { get; }
        protected override void OnStart()
        {
            // Preconditions are hidden and the history result prepared before the base start sends
            // the start command to the host.
            OnHidePreconditions();
            EnsureVehicleHistoryTestResult();
            base.OnStart();
        }

        public override void ParseMessage(string[] fields)
        {
            // Null, empty or non-numeric command fields stop here instead of reaching the base
            // parser, whose short.Parse would throw on them.
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            if (!int.TryParse(fields[0], out int commandCode))
            {
                return;
            }

            switch (commandCode)
            {
                case (short)IpcCommand.TableSetHeader:
                    HandleSetTableHeaders(fields);
                    // Each table command is acknowledged right after its handler returns, so when
                    // called off the UI thread the collection update may still be queued.
                    Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(short)CommandResult.Success}");
                    break;
                case (short)IpcCommand.TableSetRow:
                    HandleAddTableRow(fields);
                    Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(short)CommandResult.Success}");
                    break;
                case (short)IpcCommand.TableClearRows:
                    HandleClearTableRows();
                    Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(short)CommandResult.Success}");
                    break;
                case (short)IpcCommand.TableSetColumnsWidth:
                    HandleSetTableColumnsWidth(fields);
                    Module.SendMessageResponse((short)IpcCommand.NotUsed, $"{(short)CommandResult.Success}");
                    break;
                default:
                    base.ParseMessage(fields);
                    break;
            }
        }

        public override void Cleanup()
        {
            // The result is saved first, using the current progress text and accumulated
            // description. The rows are then cleared and the base releases the datapoint
            // subscriptions.
            AddTestResultToVehicleHistory();
            HandleClearTableRows();

            base.Cleanup();
        }

        private void EnsureVehicleHistoryTestResult()
        {
            // Needs the Datapoint that the start special test message sets, and creates no result
            // object before that.
            if (testResult == null &&
                Datapoint != null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        private void AddTestResultToVehicleHistory()
        {
            EnsureVehicleHistoryTestResult();

            // Nothing is saved when there is no datapoint or when the description is blank.
            if (testResult == null)
            {
                return;
            }

            string resultDescription = BuildResultDescription();

            if (string.IsNullOrWhiteSpace(resultDescription))
            {
                return;
            }

            testResult.ResultDescription = resultDescription;
            var vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
            vehicleHistoryStorage.AddTestResult(testResult);
            // Clearing the reference means a later call builds a new result object.
            testResult = null;
        }

        private string BuildResultDescription()
        {
            // The accumulated description is used only while some progress text is showing.
            // Otherwise the empty string makes the caller skip saving.
            if (!string.IsNullOrWhiteSpace(ProgressText))
            {
                return testResultsDescription;
            }

            return string.Empty;
        }

        private void HandleSetTableHeaders(string[] fields)
        {
            // Format: 302§Plug-in's Datapoint Unique ID§Total Column Headers§Header 1§Header 2§Header 3 ...
            if (fields.Length < 3 || !int.TryParse(fields[2], out int columnCount))
            {
                // For example, fields 302§7§3§Speed§Torque give a count of 3 but only two headers,
                // because the loop stops at the end of the fields. A negative count makes the List
                // constructor throw.
                return;
            }

            var headers = new List<string>(columnCount);

            for (int i = 0; i < columnCount && 3 + i < fields.Length; i++)
            {
                headers.Add(fields[3 + i]);
            }

            // The collections are changed on the UI thread because the DataGrid is bound to them.
            // The event fires after the headers are replaced, so the view reads the new list.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ColumnHeaders.Clear();

                foreach (var header in headers)
                {
                    ColumnHeaders.Add(header);
                }

                TableColumnsUpdated?.Invoke(this, EventArgs.Empty);
                HasTableData = ColumnHeaders.Count > 0;
                RaisePropertyChanged(nameof(HasTableData));
            });
        }

        private void HandleAddTableRow(string[] fields)
        {
            // Format: 303§Plug-in's Datapoint Unique ID§Total Column Count§Column 1§Column 2§Column 3 ...
            if (fields.Length < 3 || !int.TryParse(fields[2], out int columnCount))
            {
                return;
            }

            var row = new InertiaBrakeTableRowModel();

            // i walks the fields from index 3 while j counts cells, so a short message yields a
            // row with fewer cells than columns.
            for (int i = 3, j = 0; j < columnCount && i < fields.Length; j++)
            {
                row.Cells.Add(fields[i++]);
            }

            DispatcherHelper.CheckBeginInvokeOnUI(() => Rows.Add(row));
        }

        private void HandleClearTableRows()
        {
            // Format: 304§Plug-in's Datapoint Unique ID
            DispatcherHelper.CheckBeginInvokeOnUI(() => Rows.Clear());
        }

        private void HandleSetTableColumnsWidth(string[] fields)
        {
            // Format: 305§Plug-in's Datapoint Unique ID§Total Column Headers§Width 1§Width 2§Width 3 ...
            if (fields.Length < 3 || !int.TryParse(fields[2], out int columnCount))
            {
                return;
            }

            var widths = new List<int>(columnCount);

            for (int i = 0; i < columnCount && 3 + i < fields.Length; i++)
            {
                // A non-numeric width entry is kept as 0 (the view's default width), so later widths
                // stay on their own columns.
                int.TryParse(fields[3 + i], out int width);
                widths.Add(width);
            }

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ColumnWidths.Clear();

                foreach (var width in widths)
                {
                    ColumnWidths.Add(width);
                }

                // Raising the same event as the header command makes the view rebuild its columns
                // with the new widths.
                TableColumnsUpdated?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
