/*
 * Lists vehicles from stored history and the sessions of the vehicle chosen among them, built on
 * the session loading in VehicleHistoryViewModelBase. InitializeProperties starts a load with no
 * filter by VIN. Choosing a vehicle sets Vin, and Sessions then filters the base class's loaded
 * summaries by that VIN, newest first as RefreshSessionList builds them. A session can open its
 * activity log through navigation or be deleted, after which the list reloads through the base
 * ViewActivated.
 */
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class VehicleHistoryVehicleViewModel : VehicleHistoryViewModelBase
    {
        private readonly IConnectionService _connectionService;

        // Commands
        private RelayCommand<object> _viewActivityLogCommand;
        /// <summary>
        /// Both commands are created on first read and then reused.
        /// </summary>
        private RelayCommand<object> _deleteReportCommand;

        public RelayCommand<object> ViewActivityLogCommand => _viewActivityLogCommand ?? (_viewActivityLogCommand =
                                                                  new RelayCommand<object>(ViewActivityLogClick));
        /// <summary>
        /// The command parameter must be a VehicleHistorySessionSummaryModel, since the click
        /// handlers cast it directly.
        /// </summary>
        public ICommand DeleteReportCommand => _deleteReportCommand ?? (_deleteReportCommand =
                                                   new RelayCommand<object>(DeleteReportClick));

        public string Vin { get; set; }

        private VehicleHistorySessionSummaryModel _selectedVehicleHistorySessionSummaryModel;

        private bool _loadingSessions;
        public bool LoadingSessions
        {
            get => _loadingSessions;
            set
            {
                _loadingSessions = value;
                // Sends the new value with the "LoadingSessions" token through the current
                // thread's dispatcher, so listeners can show or hide a loading state.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    MessengerInstance.Send(new NotificationMessage<object>(this, value, "LoadingSessions"));
                });
            }
        }

        public VehicleHistoryVehicleViewModel()
        {
            _connectionService = ServiceLocator.GetService<IConnectionService>();
        }

        public void InitializeProperties()
        {
            // A null filter with the Vin mode asks storage for sessions without narrowing by any
            // one vehicle.
            GetSessionListAsync(null, VehicleHistoryFilterBy.Vin);
        }

        /// <summary>
        /// The chosen vehicle; its sessions, newest first, show in Sessions.
        /// </summary>
        public VehicleHistorySessionSummaryModel SelectedVehicle
        {
            get => _selectedVehicleHistorySessionSummaryModel;
            set
            {
                _selectedVehicleHistorySessionSummaryModel = value;
                // A null choice also sets Vin to null.
                Vin = value?.Vin;
                // Sessions is computed on read, so raising its change is what makes the view
                // rebuild the list for the new VIN.
                RaisePropertyChanged(nameof(Sessions));
            }
        }

        /// <summary>
        /// Rebuilt on every read by matching Vin exactly. With no summaries loaded yet it returns
        /// an empty list.
        /// </summary>
        public System.Collections.Generic.List<VehicleHistorySessionSummaryModel> Sessions =>
            System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(vehicleHistorySessionSummaryModels ?? new System.Collections.Generic.List<VehicleHistorySessionSummaryModel>(), s => s.Vin == Vin));

        /// <summary>
        /// Opens a session's activity log.
        /// </summary>
        private void ViewActivityLogClick(object session) =>
            ServiceLocator.GetService<INavigationService>().NavigateTo<VehicleHistorySessionViewModel>().VehicleHistorySessionSummaryModel = (VehicleHistorySessionSummaryModel)session;

        /// <summary>
        /// Deletes a session and loads the list again.
        /// </summary>
        private void DeleteReportClick(object session)
        {
            // Deletes through the storage service using the session the summary model carries.
            vehicleHistoryStorageService.DeleteSession(((VehicleHistorySessionSummaryModel)session).Session);
            // Clearing the selection also clears Vin, so Sessions no longer shows the deleted
            // vehicle's old list.
            SelectedVehicle = null;
            // Reloads with the current date filter, or by VIN when none is chosen, so the deleted
            // session drops out.
            ViewActivated();
        }
    }
}
