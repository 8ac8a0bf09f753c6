using Microsoft.Reporting.WinForms;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Input;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class ReportViewModel : ViewModelBase
    {
        /// <summary>
        /// Command to handle the view's Loaded Event and create a new report.
        /// </summary>
        public ICommand LoadWindowCommand { get; }

        /// <summary>
        /// Command to handle the view's Unloaded Event and clean up any resources.
        /// </summary>
        public ICommand UnloadWindowCommand { get; }

        /// <summary>
        /// Call to re-generate the report.
        /// </summary>
        public ICommand UpdateReportCommand { get; }

        /// <summary>
        /// EventHandler that detects a key being pressed down and updates the spreadsheet.
        /// </summary>
        public ICommand KeyDownCommand { get; }

        /// <summary>
        /// Saves the fault report spreadsheet as a CSV file.
        /// </summary>
        public ICommand SaveAsCsvCommand { get; }

        public bool CsvModeOn { get; set; } = false;
        
        /// <summary>
        /// Used in UpdateProgress() to prevent multiple refreshes at a single time.
        /// </summary>
        public bool RefreshingReport { get; set; } = false;

        /// <summary>
        /// User selected flag for whether or not to include all of the data in the report.
        /// </summary>
        public bool IncludeAllDataInReport
        {
            get => _includeAllDataInReport;
            set => _includeAllDataInReport = value;
        }

        /// <summary>
        /// User selected flag for whether or not to include calibrations in the report.
        /// </summary>
        public bool IncludeCalibrationsInReport
        {
            get => _includeCalibrationsInReport;
            set => _includeCalibrationsInReport = value;
        }

        /// <summary>
        /// User selected flag of whether or not to include faults in the report.
        /// </summary>
        public bool IncludeFaultsInReport
        {
            get => _includeFaultsInReport;
            set => _includeFaultsInReport = value;
        }

        /// <summary>
        /// User selected flag of whether or not to include live data in the report.
        /// </summary>
        public bool IncludeLiveDataInReport
        {
            get => _includeLiveDataInReport;
            set => _includeLiveDataInReport = value;
        }
        
        /// <summary>
        /// User selected flag of whether or not to include trip data in the report.
        /// </summary>
        public bool IncludeTripDataInReport
        {
            get => _includeTripDataInReport;
            set => _includeTripDataInReport = value;
        }

        /// <summary>
        /// The modules to include in the report
        /// </summary>
        public ReportDataSource ReportDataSourceModules
        {
            get => _reportDataSourceModules;
            set => _reportDataSourceModules = value;
        }

        /// <summary>
        /// The Trip modules to include in the report
        /// </summary>
        public ReportDataSource ReportDataSourceTripModules
        {
            get => _reportDataSourceTripModules;
            set => _reportDataSourceTripModules = value;
        }

        /// <summary>
        /// The report file embedded map.
        /// </summary>
        public string ReportEmbeddedResource
        {
            get => _reportEmbeddedResource;
            set => _reportEmbeddedResource = value;
        }

        /// <summary>
        /// The report parameters.
        /// </summary>
        public List<ReportParameter> Parameters
        {
            get => _parameters;
            set => _parameters = value;
        }

        /// <summary>
        /// Available to select modules to build the report with
        /// </summary>
        public ObservableCollection<ModuleModel> Modules
        {
            get => _modules;
            set => _modules = value;
        }

        #region Fields

        readonly IXvdsClient _xvdsClient;
        private readonly IModuleService _moduleService;
        private readonly ISettingsService _settingsService;
        private readonly IConnectionService _connectionService;
        private readonly IAccessLevelService _accessService;
        private readonly IVehicleHistoryStorageService _storageService;
        readonly List<ReportXvdsModule> _modulesToInclude;
        readonly List<ReportXvdsModule> _tripModulesToInclude;
        private readonly StringBuilder _logFileStringBuilder;

        //ICommands
        ICommand _loadWindowCommand;
        ICommand _unloadWindowCommand;
        ICommand _updateReportCommand;
        ICommand _keyDownCommand;
        ICommand _saveAsCsvCommand;

        /// <summary>
        /// The dialog used to check where save location.
        /// </summary>
        SaveFileDialog _saveFileDialog;

        /// <summary>
        /// User selected flag of data being passed to report generator.
        /// </summary>
        private bool _generateReport;

        /// <summary>
        /// User selected flag of whether or not to include all of the data in the report.
        /// </summary>
        private bool _includeAllDataInReport;

        /// <summary>
        /// User selected flag for whether or not to include calibrations in the report.
        /// </summary>
        private bool _includeCalibrationsInReport;

        /// <summary>
        /// User selected flag of whether or not to include faults in the report.
        /// </summary>
        private bool _includeFaultsInReport;

        /// <summary>
        /// User selected flag of whether or not to include live data in the report.
        /// </summary>
        private bool _includeLiveDataInReport;
        /// <summary>
        /// User selected flag of whether or not to include trip data in the report.
        /// </summary>
        private bool _includeTripDataInReport;

        /// <summary>
        /// The modules report data source.
        /// </summary>
        private ReportDataSource _reportDataSourceModules;

        /// <summary>
        /// The trip modules report data source.
        /// </summary>
        private ReportDataSource _reportDataSourceTripModules;

        /// <summary>
        /// The report embedded resource
        /// </summary>
        private string _reportEmbeddedResource;

        /// <summary>
        /// Report parameters
        /// </summary>
        private List<ReportParameter> _parameters;

        /// <summary>
        /// Modules available to the report
        /// </summary>
        private ObservableCollection<ModuleModel> _modules;

        /// <summary>
        /// Active boolean
        /// </summary>
        private bool _generateReportVar;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Vehicle's unit number.
        /// </summary>
        public string UnitNumber => _moduleService.UnitNumber;

        /// <summary>
        /// Vehicle's VIN.
        /// </summary>
        public string Vin => _moduleService.Vin;

        /// <summary>
        /// Vehicle's manufacturer.
        /// </summary>
        public string Make => DatapointIdentifiers.Make.GetDatapointValue();

        /// <summary>
        /// Vehicle's model year.
        /// </summary>
        public string ModelYear => VinYear(_moduleService.Vin);

        /// <summary>
        /// Counts are re-read from the client on every access rather than cached.
        /// </summary>
        public int TotalFaultCount => _xvdsClient.DiagnosticTroubleCodes.Count();

        /// <summary>
        /// Status below 128 counts as active and 128 or above as inactive, so the two counts always
        /// add up to the total.
        /// </summary>
        public int ActiveFaultCount => _xvdsClient.DiagnosticTroubleCodes.Count(d => d.Status < 128);

        public int InactiveFaultCount => _xvdsClient.DiagnosticTroubleCodes.Count(d => d.Status >= 128);

        public bool GenerateReport
        {
            get
            {
                // Reading resets the request flag, so a true set by the setter is reported once; a
                // report with no module data always asks for generation.
                var refreshReport = _generateReportVar || ReportDataSourceModules.Value == null;
                _generateReportVar = false;
                return refreshReport;
            }

            set
            {
                _generateReportVar = value;
                RaisePropertyChanged(nameof(GenerateReport));
            }
        }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Unlike the other view models here there is no design-mode check, so the services must be
        /// registered when this is built.
        /// </summary>
        public ReportViewModel()
        {
            _xvdsClient = ServiceLocator.GetService<IXvdsClient>();
            _connectionService = ServiceLocator.GetService<IConnectionService>();
            _moduleService = ServiceLocator.GetService<IModuleService>();
            _settingsService = ServiceLocator.GetService<ISettingsService>();
            _accessService = ServiceLocator.GetService<IAccessLevelService>();
            _storageService = ServiceLocator.GetService<IVehicleHistoryStorageService>();

            _modulesToInclude = new List<ReportXvdsModule>();
            _tripModulesToInclude = new List<ReportXvdsModule>();
            _logFileStringBuilder = new StringBuilder();

            var modules = _moduleService.GetNotRedundantModules();
            var xvdsModules = _xvdsClient.Modules;
            Modules = new ObservableCollection<ModuleModel>();
            LoadWindowCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => ImportValues());
            UpdateReportCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => UpdateReport());
            KeyDownCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => UpdateReport());
            UnloadWindowCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => { _modulesToInclude.Clear(); _tripModulesToInclude.Clear(); });
            SaveAsCsvCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => SaveAsCsv());

            try
            {
                foreach (var m in modules)
                {
                    // Only modules that are both not redundant and present on the client are
                    // listed.
                    var ib = xvdsModules.FirstOrDefault(ia => ia.Name == m.ModuleName);

                    if (ib == null) continue;

                    // A stored setting for the module marks it checked only when its name matches;
                    // without a stored setting the module is checked by default.
                    var include = _settingsService.GetIdatapoint(ib.Name);
                    if (include != null)
                    {
                        Modules.Add(new ModuleModel(ib, include.Name == ib.Name));
                    }
                    else
                    {
                        Modules.Add(new ModuleModel(ib, true));
                    }
                }

                // Trip data is collected for every system regardless of the module checkboxes.
                foreach (var m in _xvdsClient.Modules)
                {
                    var tripDataModuleToInclude = new ReportXvdsModule(m.Name, m.TripData, m.TripDataDisplayNames);
                    _tripModulesToInclude.Add(tripDataModuleToInclude);
                }

                CalculateReportGenerationInformation();
                UpdateReportSources();
                RaisePropertyChanged();
            }
            catch (Exception ex)
            {
                // Any failure here leaves the lists partly built and the report sources possibly
                // unset.
                Console.WriteLine(ex.Message);
            }
        }

        #endregion //Constructor

        #region Helper Functions

        /// <summary>
        /// Copies a table into one whose columns take each column caption and whose cells hold the
        /// string form of each value; null cells stay empty.
        /// </summary>
        System.Data.DataTable ConvertTableToData(System.Data.DataTable table)
        {
            var dataTable = new System.Data.DataTable();

            foreach (System.Data.DataColumn dataColumn in table.Columns)
            {
                if (dataColumn != null)
                    dataTable.Columns.Add(dataColumn.Caption);
            }

            foreach (System.Data.DataRow row in table.Rows)
            {
                var dataRow = dataTable.NewRow();

                var dataItemArray = row.ItemArray;
                for (var i = 0; i < dataItemArray.Length; i++)
                {
                    // Cells are only written when the new table has columns, which holds whenever
                    // the source had any.
                    if (dataItemArray[i] != null && dataRow.Table.Columns.Count > 0)
                        dataRow[i] = dataItemArray[i].ToString();
                }

                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }

        void CalculateReportGenerationInformation()
        {
            Parameters = new List<ReportParameter>();

            // Each filter is the category name plus the include-all flag, for example
            // "Active;True".
            var activeFaultFilter = FormatCommonMessages.Active + ";" + IncludeAllDataInReport;
            var inactiveFaultFilter = FormatCommonMessages.Inactive + ";" + IncludeAllDataInReport;
            var calibrationFilter = FormatCommonMessages.Calibration + ";" + IncludeAllDataInReport;

            // Only inactiveFaultCount is initialised; the other two are assigned only in the
            // non-CSV branch.
            int totalFaultCount, activeFaultCount, inactiveFaultCount = 0;

            StringBuilder sqlFilterBuilder;

            // CSV mode always emits a calibration entry and an empty fault entry, ignoring the
            // user's fault and calibration choices.
            if(CsvModeOn)
            {
                sqlFilterBuilder = new StringBuilder
    (
        "CAL;" + FormatCommonMessages.Calibration + ";" + calibrationFilter + "~" +
        "FLT;" + FormatCommonMessages.None + ";false~"
    );
            }
            else
            {
                totalFaultCount = _xvdsClient.DiagnosticTroubleCodes.Count();
                activeFaultCount = _xvdsClient.DiagnosticTroubleCodes.Count(d => d.Status < 128);
                inactiveFaultCount = _xvdsClient.DiagnosticTroubleCodes.Count(d => d.Status >= 128);

                // With no faults the fault filter is a single None entry; calibrations follow
                // when selected.
                if (TotalFaultCount == 0)
                {
                    sqlFilterBuilder = new StringBuilder(FormatCommonMessages.None + ";None;false~");
                }
                else
                {
                    // Build a filter for the report using the user's selections
                    sqlFilterBuilder = new StringBuilder();

                    if (IncludeFaultsInReport)
                    {
                        // No active faults gives only the inactive filter; all faults active gives
                        // only the active filter; a mix gives both, each ending in "~".
                        switch (ActiveFaultCount)
                        {
                            case 0:
                                sqlFilterBuilder.Append(inactiveFaultFilter.Replace("\"", string.Empty) + "~");
                                break;

                            case int c when c == totalFaultCount:
                                sqlFilterBuilder.Append(activeFaultFilter.Replace("\"", string.Empty) + "~");
                                break;

                            default:
                                sqlFilterBuilder.Append(activeFaultFilter.Replace("\"", string.Empty) + "~");
                                sqlFilterBuilder.Append(inactiveFaultFilter.Replace("\"", string.Empty) + "~");
                                break;
                        }
                    }
                }

                if (IncludeCalibrationsInReport)
                {
                    sqlFilterBuilder.Append(calibrationFilter.Replace("\"", string.Empty) + "~");
                }
            }

            var filterWhereUsed = new StringBuilder();

            if (IncludeFaultsInReport)
            {
                if (ActiveFaultCount != 0)
                    filterWhereUsed.Append(", " + FormatCommonMessages.Active);

                // Inactive is listed only when some but not all faults are inactive.
                if (InactiveFaultCount != 0 && (InactiveFaultCount != TotalFaultCount))
                    filterWhereUsed.Append(", " + FormatCommonMessages.Inactive);
            }

            if (_includeCalibrationsInReport)
            {
                filterWhereUsed.Append(", " + FormatCommonMessages.Calibration);
            }

            if (!_includeFaultsInReport && !_includeCalibrationsInReport)
            {
                filterWhereUsed.Append(", " + FormatCommonMessages.None.Replace("\"", string.Empty));
            }

            // Drops the leading separator, so ", Active, Calibration" becomes "Active,
            // Calibration" when RemoveComma is the separator length.
            if (filterWhereUsed.Length >= FormatCommonMessages.RemoveComma)
                filterWhereUsed = filterWhereUsed.Remove(0, FormatCommonMessages.RemoveComma);


            // Report title
            var regParameter = new ReportParameter(FormatCommonMessages.DateRange, EventStore.GetInstance().GetDateStringSelected());
            var displayFilters = string.Format
            (
                FormatCommonMessages.ReportFilterSource,
                FormatCommonMessages.Calibration,
                FormatCommonMessages.Fault,
                FormatCommonMessages.Live,
                FormatCommonMessages.Trip,
                FormatCommonMessages.Data
            );

            // Only with this setting on does the report list live and trip filters and carry a
            // data log highlight parameter; otherwise only calibration and fault filters are
            // shown.
            if (_settingsService.GetBooleanSetting(HdsCorePersistentIdentifiers.LogReportV2Access))
            {
                int i;
                var dataLogHighLight = string.Empty;

                // Log entries and highlight rows are added only when the date setting is 0;
                // otherwise the highlight stays empty.
                if (EventStore.GetInstance().GetDateSettting() == 0)
                {
                    // Add the accumulated data log count entry to the report
                    for (i = 0; i < _tripModulesToInclude.Count; i++)
                        _tripModulesToInclude[i].AddAccumulatedDataLogEntry();

                    for (i = 0; i < _modulesToInclude.Count; i++)
                        _modulesToInclude[i].CalculateAccumulatedDataLoggingHighlightRows(_xvdsClient.DataLogRange);

                    // Add log range dates to the spreadsheet
                    dataLogHighLight = _xvdsClient.DataLogRangeStart + "~" + _xvdsClient.DataLogRangeEnd;
                }

                // The highlight parameter exists only in this branch, so the report layout must
                // cope with it being absent.
                Parameters.Add
                (
                    new ReportParameter(FormatCommonMessages.DataLogHighlight, dataLogHighLight)
                );
            }
            else
            {
                displayFilters = string.Format
                (
                    FormatCommonMessages.TwoColumnLine,
                    FormatCommonMessages.Calibration,
                    FormatCommonMessages.Fault
                );
            }

            // Add the filters to the report
            Parameters.AddRange
            (
                new[]
                {
                    new ReportParameter(FormatCommonMessages.DisplayFilters, displayFilters),
                    regParameter,
                    new ReportParameter(FormatCommonMessages.UnitNumber, UnitNumber),
                    new ReportParameter(FormatCommonMessages.Vin, Vin),
                    new ReportParameter(FormatCommonMessages.Make, Make),
                    new ReportParameter(FormatCommonMessages.ModelYear, ModelYear),
                    new ReportParameter(FormatCommonMessages.ReportFilterWhereUsed, filterWhereUsed.ToString()),
                    new ReportParameter(FormatCommonMessages.ReportFilterSql, sqlFilterBuilder.ToString())
                }
            );
        }

        /// <summary>
        /// Rebuilds the included modules from the current selections; always returns true, even
        /// after a logged failure.
        /// </summary>
        bool ImportValues()
        {
            try
            {
                _modulesToInclude.Clear();
                _tripModulesToInclude.Clear();

                // Filter the modules that are be used in the report
                foreach (var module in _xvdsClient.Modules)
                {
                    var i = Modules.FirstOrDefault(m => m.Name == module.Name);
                    // A module is included when it is listed and either checked or include-all is
                    // set, and only if it yields data.
                    if (i != null && (IncludeAllDataInReport || i.Selected))
                    {
                        // Get the standard environmental data and generate the module report data table
                        var moduleToInclude = new ReportXvdsModule(module, _connectionService.ConnectVehicleState == ConnectVehicleState.Success);

                        if (moduleToInclude.DataCount > 0)
                            _modulesToInclude.Add(moduleToInclude);
                    }

                    // Add the trip data to the report
                    var tripDataModuleToInclude = new ReportXvdsModule(module.Name, module.TripData, module.TripDataDisplayNames);

                    if (tripDataModuleToInclude.DataCount > 0)
                        _tripModulesToInclude.Add(tripDataModuleToInclude);
                }

                CalculateReportGenerationInformation();
                UpdateReportSources();
            }
            catch (Exception ex)
            {
                ServiceLocator.GetService<ILogService>().WriteError(ex);
            }

            // Raised even after a failure so the view still refreshes.
            RaisePropertyChanged();

            return true;
        }

        void UpdateReportSources()
        {
            // With no module data the no-data layout is used, taking priority over CSV mode.
            if (_modulesToInclude.Count == 0)
            {
                ReportEmbeddedResource = "Dorvodor.Hds.Shell.Reports.HdsReportNoData.rdlc";
            }
            else if (CsvModeOn)
            {
                ReportEmbeddedResource = "Dorvodor.Hds.Shell.Reports.DiagnosticReport.Csv.rdlc";
            }
            else
            {
                ReportEmbeddedResource = "Dorvodor.Hds.Shell.Reports.DiagnosticReport.rdlc";
            }

            // Empty data sources are given an empty list so the report never binds to an empty
            // collection of included modules.
            if (_modulesToInclude.Count == 0)
            {
                ReportDataSourceModules = new ReportDataSource(FormatCommonMessages.Modules, EmptyReportObject.EmptyXvdsModuleList);
                ReportDataSourceTripModules = new ReportDataSource(FormatCommonMessages.TripModules, EmptyReportObject.EmptyXvdsModuleList);
            }
            else
            {
                ReportDataSourceModules = new ReportDataSource(FormatCommonMessages.Modules, _modulesToInclude);
                ReportDataSourceTripModules = new ReportDataSource(FormatCommonMessages.TripModules, _tripModulesToInclude);
            }           
        }

        #endregion //Helper Functions


        /// <summary>
        /// Used in UpdateReportCommand to change datasources.
        /// </summary>
        bool UpdateReport()
        {
            // Pairs Modules[i] with client modules and systems by position, so all three sequences
            // must be in the same order and of at least equal length.
            _modulesToInclude.Clear();
            _tripModulesToInclude.Clear();

            for (var i = 0; i < Modules.Count; i++)
            {
                // Unlike ImportValues, include-all is not considered here; only checked modules
                // are used.
                if (!Modules[i].Selected) continue;

                // Get the standard environmental data and generate the module report data table
                var moduleToInclude = new ReportXvdsModule
                (
                    _xvdsClient.Modules.ElementAt(i),
                    _connectionService.ConnectVehicleState == ConnectVehicleState.Success
                );

                if (moduleToInclude.DataCount > 0)
                    _modulesToInclude.Add(moduleToInclude);

                // Add the trip data to the report
                var tripDataModuleToInclude = new ReportXvdsModule
                (
                    _xvdsClient.Modules.ElementAt(i).Name,
                    _xvdsClient.Modules.ElementAt(i).TripData,
                    _xvdsClient.Modules.ElementAt(i).TripDataDisplayNames
                );

                if (tripDataModuleToInclude.DataCount > 0)
                    _tripModulesToInclude.Add(tripDataModuleToInclude);
            }

            // Parameters are recalculated before the sources so the filter text matches the data
            // being shown.
            CalculateReportGenerationInformation();
            UpdateReportSources();

            RaisePropertyChanged();

            return true;
        }

        /// <summary>
        /// Asks where to save the report and writes it there as CSV.
        /// </summary>
        void SaveAsCsv()
        {
            _saveFileDialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = "DiagnosticReport.csv" };
            if (_saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                WriteCsv(_saveFileDialog.FileName);
                ServiceLocator.GetService<IActivityLogService>().AddFullReportData(_saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Switches the report to its CSV layout and writes the rows of its module and trip data,
        /// one line per datapoint (module, description, value); faults are left out, as the CSV
        /// filter sets them to none.
        /// </summary>
        internal void WriteCsv(string fileName)
        {
            CsvModeOn = true;
            UpdateReport();

            _logFileStringBuilder.Clear();
            foreach (var module in new[] { ReportDataSourceModules, ReportDataSourceTripModules }.SelectMany(s => (IEnumerable<ReportXvdsModule>)s.Value))
            {
                var categories = new[] { module.Calibration1Categories, module.Calibration2Categories, module.LiveData1Categories, module.LiveData2Categories }
                    .Where(c => c != null).SelectMany(c => c.Select(x => x.Datapoints));

                foreach (var d in new[] { module.ModuleInfo, module.TripData }.Concat(categories).Where(l => l != null).SelectMany(l => l))
                    _logFileStringBuilder.AppendLine(string.Join(",", module.Name, d.Description, d.ValueWithUnit));
            }

            System.IO.File.WriteAllText(fileName, _logFileStringBuilder.ToString());
        }

        /// <summary>The model year the VIN tells, else empty.</summary>
        static string VinYear(string vin)
        {
            try { return Dorvodor.Vehicle.Vin.GetModelYear(vin).ToString(); }
            catch (Exception) { return string.Empty; }
        }
    }
}
