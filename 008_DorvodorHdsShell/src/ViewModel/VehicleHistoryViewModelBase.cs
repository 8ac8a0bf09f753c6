using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Enum = System.Enum;
using Dorvodor.Hds.Common;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class VehicleHistoryViewModelBase : ViewModelBase
    {
        protected readonly IVehicleHistoryStorageService vehicleHistoryStorageService;
        protected List<VehicleHistorySessionSummaryModel> vehicleHistorySessionSummaryModels;

        public RelayCommand ViewActivatedCommand { get; }
        public RelayCommand ViewDeactivatedCommand { get; }

        /// <summary>
        /// Currently selected date filter
        /// </summary>
        private string _dateFilter;
        public ObservableCollection<string> DateFilters { get; }

        public string DateFilter
        {
            get => _dateFilter;
            set
            {
                _dateFilter = value;
                GetSessionListAsync(DateFilter, VehicleHistoryFilterBy.Date);

                if (_dateFilter == HdsConstants.Custom)
                {
                    ShowStartDate = true;
                    ShowEndDate = true;
                }
                else
                {
                    ShowStartDate = false;
                    ShowEndDate = false;
                }
            }
        }

        public bool ShowStartDate { get; private set; }
        public bool ShowEndDate { get; private set; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        private bool _startSelected;
        private bool _endSelected;

        public ObservableCollection<VehicleHistorySessionSummaryModel> VehicleHistorySessionSummaryModels { get; }

        /// <summary>
        /// Refreshes the vehicle history session list
        /// </summary>
        /// <param name="filter">The item to filter by</param>
        /// <param name="filterBy">The type of filter i.e. date/vin</param>
        internal async void GetSessionListAsync(string filter, VehicleHistoryFilterBy filterBy)
        {
            VehicleHistorySessionSummaryModels.Clear();
            vehicleHistorySessionSummaryModels =
                await Task.Run(() => RefreshSessionList(filter, filterBy, false));

            if (vehicleHistorySessionSummaryModels == null)
                return;
            
            var groupedByVins = vehicleHistorySessionSummaryModels.GroupBy(c => c.Vin);
            VehicleHistorySessionSummaryModels.Clear(); // vehicleHistorySessionSummaryModels is updated in background thread, above function might take long to finish and throw exception.
            foreach (var vin in groupedByVins)
            {
                var vehicleHistorySessionSummaryModel = vin.FirstOrDefault();
                var vehicleData = vehicleHistoryStorageService.GetVehicleInformation(vehicleHistorySessionSummaryModel?.Id, vehicleHistorySessionSummaryModel?.Vin);
                var vehicleHistorySessionSummaryModelWithDate = vin.FirstOrDefault(c => c.StartDateTimeUtc != null);

                VehicleHistorySessionSummaryModels.Add(new VehicleHistorySessionSummaryModel
                {
                    Id = vehicleHistorySessionSummaryModel?.Id ?? 0,
                    Vin = vin.Key,
                    VehicleYear = vehicleData.name?.year,
                    VehicleMake = vehicleData.name?.make,
                    VehicleModel = vehicleData.name?.model,
                    StartDateTimeUtc = vehicleHistorySessionSummaryModelWithDate?.StartDateTimeUtc,
                    EndDateTimeUtc = vehicleHistorySessionSummaryModelWithDate?.EndDateTimeUtc
                });
            }
        }

        /// <summary>
        /// Sets the start and end date from the dates parameter
        /// </summary>
        /// <param name="dates">A list of filter dates</param>
        internal void ConvertStartAndEndDatesFromList(List<string> dates)
        {
            _dateFilter = dates[0].FormatNullableString();
            ShowStartDate = !(dates[1] is null);
            ShowEndDate = !(dates[2] is null);

            if (ShowStartDate && DateTime.TryParse(dates[1], out var tempStartDate))
            {
                StartDate = tempStartDate;
                _startSelected = true;
            }

            if (ShowEndDate && DateTime.TryParse(dates[2], out var tempEndDate))
            {
                EndDate = tempEndDate;
                _endSelected = true;
            }
        }

        internal async Task<List<VehicleHistorySessionSummaryModel>> RefreshSessionList(string filter, VehicleHistoryFilterBy filterBy, bool forceLoad)
        {
            vehicleHistoryStorageService.DataSyncInProgress = true;
            var convertedStartDate = ConvertFilterDate(StartDate, _startSelected);
            var convertedEndDate = ConvertFilterDate(EndDate, _endSelected);

#if !FINAL
            ServiceLocator.GetService<Services.ILogService>().WriteLine("{0}: {1}", App.LogWriter.RPT_TAG, "VehicleHistoryViewModel.GetSessionListAsync()");
#endif

            if (vehicleHistoryStorageService.LoadVehicleSummaryGroups(filter, filterBy, convertedStartDate, convertedEndDate) == false)
            {
                Dispatcher.CurrentDispatcher.Invoke((Delegate)(Action)(() => { vehicleHistoryStorageService.DataSyncInProgress = false; })); // the Delegate form: the one Mono has as well
                return null;
            }

            var summaries = new List<VehicleHistorySessionSummaryModel>();
            for (var i = vehicleHistoryStorageService.SessionSummaries.Count - 1; i >= 0; i--)
            {
                var group = vehicleHistoryStorageService.SessionSummaries[i];
                var item = @group.LastOrDefault() ?? @group.FirstOrDefault();

                var sessionModel = new VehicleHistorySessionSummaryModel(item, VehicleHistorySync.Sharing.SessionPresence.LocalStorage)
                {
                    Id = item.id,
                    Vin = item.vin,
                    StartDateTimeUtc = item.start_time_utc?.NullableDateTimeUtcFromString(),
                    EndDateTimeUtc = item.end_time_utc?.NullableDateTimeUtcFromString(),
                    Duration = CalculateDuration(item.start_time_utc?.NullableDateTimeUtcFromString(), item.end_time_utc?.NullableDateTimeUtcFromString()),
                    TripDistance = new[]
                    {
                        Distance(item.DistMetric) > Distance(item.DistImperial) ? @group.MaxBy(c => c.DistMetric) : @group.MaxBy(c => c.DistImperial),
                        Distance(item.DistMetric) > Distance(item.DistImperial) ? @group.MinBy(c => c.DistMetric) : @group.MinBy(c => c.DistImperial)
                    },
                    TelltaleStatus = @group.Any(c => c.TelltaleStatus != null && c.TelltaleStatus == "1") ? "1" : "0",
                    DTCStatus = @group.Any(c => c.DTCStatus != null && c.DTCStatus == "1") ? "1" : @group.Any(c => c.DTCStatus == "2") ? "2" : "0",
                    NumberOfFaults = @group.Sum(c => c.DtcCount)
                };

                if (string.IsNullOrWhiteSpace(sessionModel.TripDistance[0]?.DistMetric))
                {
                    sessionModel.TripDistance[0].DistMetric = @group.MaxBy(c => c.DistMetric)?.DistMetric;
                }

                if (string.IsNullOrWhiteSpace(sessionModel.TripDistance[0]?.DistImperial))
                {
                    sessionModel.TripDistance[0].DistImperial = @group.MaxBy(c => c.DistImperial)?.DistImperial;
                }

                if (string.IsNullOrWhiteSpace(sessionModel.TripDistance[1]?.DistMetric))
                {
                    sessionModel.TripDistance[1].DistMetric = @group.MinBy(c => c.DistMetric)?.DistMetric;
                }

                if (string.IsNullOrWhiteSpace(sessionModel.TripDistance[1]?.DistImperial))
                {
                    sessionModel.TripDistance[1].DistImperial = @group.MinBy(c => c.DistImperial)?.DistImperial;
                }

                summaries.Add(sessionModel);
            }

            return summaries;
        }

        #region Constructor

        public VehicleHistoryViewModelBase()
        {
            vehicleHistoryStorageService = ServiceLocator.GetService<IVehicleHistoryStorageService>();

            ViewActivatedCommand = new RelayCommand(ViewActivated);
            ViewDeactivatedCommand = new RelayCommand(ViewDeactivated);

            VehicleHistorySessionSummaryModels = new ObservableCollection<VehicleHistorySessionSummaryModel>();

            DateFilters = new ObservableCollection<string>
            {
                HdsConstants.ThisWeek,
                HdsConstants.LastWeek,
                HdsConstants.Calendar,
                HdsConstants.Last30Days,
                HdsConstants.Last90Days,
                HdsConstants.ThisYear,
                HdsConstants.LastYear,
                HdsConstants.Custom
            };
        }
        
        #endregion

        /// <summary>
        /// Loads the list with the chosen date filter, or every session while none is chosen.
        /// </summary>
        protected virtual void ViewActivated() => GetSessionListAsync(_dateFilter, _dateFilter == null ? VehicleHistoryFilterBy.Vin : VehicleHistoryFilterBy.Date);

        protected virtual void ViewDeactivated() => VehicleHistorySessionSummaryModels.Clear();

        /// <summary>
        /// A picked date; null while none was picked.
        /// </summary>
        private static DateTime? ConvertFilterDate(DateTime date, bool selected) => selected || date != default(DateTime) ? date : (DateTime?)null;

        private static TimeSpan? CalculateDuration(DateTime? start, DateTime? end) => end - start;

        private static double Distance(string distance) => double.TryParse(distance, out var value) ? value : 0;
    }
}
