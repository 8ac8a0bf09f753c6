/*
 * Saved reports page with one line per VIN. The base class filters the activity log's session
 * models by date. RefreshFilter here narrows them to the searched VIN text, keeps the newest model
 * of each VIN with its count, and sorts them by the chosen option. VINs lists every distinct VIN
 * for the search drop-down, whatever the date filter. The commands delete all reports of the
 * selected VINs, or navigate to the newest log or to all reports of one VIN. The list refreshes on
 * construction, on sorting, searching and deleting, and when the base class sees the index file
 * change.
 */
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Vehicle;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Shows the saved vehicle reports available to view
    /// </summary>
    public partial class SavedReportsViewModel : SavedReportsViewModelBase
    {
        /// <summary>
        /// Result of RefreshFilter; VehicleHistoryModels hands out a copy of it.
        /// </summary>
        private List<VehicleHistoryModel> vehicleHistoryModelList;

        private ObservableCollection<string> _vins;

        private string _vin;

        /// <summary>
        /// Make and model are cleared whenever the search text changes.
        /// </summary>
        private string _make;

        private string _model;

        private List<string> filteredVins;

        private RelayCommand<object> _deleteReportsCommand;
        private RelayCommand<object> _viewMostRecentReportsCommand;
        private RelayCommand<object> _viewAllReportsCommand;
        private RelayCommand _searchByVINCommand;

        private string _sortBy;
        private ObservableCollection<string> _sortingCollection;

        private string _selectedVIN;

        private bool _isVinDropDownOpen;

        public SavedReportsViewModel()
        {
            // Defaults to the first option, date recorded, which falls to the final branch of
            // RefreshFilter.
            _sortBy = SortingCollection[0];
            RefreshVehicleHistoryModelDetails();
            RefreshFilter();
        }

        /// <summary>
        /// The view commands can run only while at least one line is listed; a null list counts as
        /// none.
        /// </summary>
        private bool CanViewActivityLog => vehicleHistoryModelList?.Count > 0;

        private void RefreshVehicleHistoryModelDetails()
        {
            // Every distinct VIN of all sessions, sorted and ignoring the date filter; null models
            // give an empty list.
            VINs = new ObservableCollection<string>((ActivityLogService.VehicleHistoryModels ?? new List<VehicleHistoryModel>()).Select(m => m.Vin).Distinct().OrderBy(v => v));
        }

        /// <summary>
        /// One line per VIN (its most recent report, with the count of its reports in the dates), sorted as chosen.
        /// </summary>
        protected override void RefreshFilter()
        {
            // The base call first sets VehicleHistoryModelItemList to the sessions inside the date
            // range.
            base.RefreshFilter();
            var unitNumbers = ServiceLocator.GetService<IUnitNumberService>();
            // Sort key for unit numbers. A VIN without one sorts as an empty string, ahead of the
            // rest.
            var unit = new System.Func<VehicleHistoryModel, string>(m => unitNumbers.GetUnitNumber(m.Vin) ?? "");
            // The search matches anywhere in the VIN and ignores case, so searching "abc" keeps a
            // VIN containing "ABC"; null VINs drop out while a search is active. Each group keeps
            // its newest model and writes the group's size into that model's Count. That model is
            // the same object held by the activity log service.
            var latest = VehicleHistoryModelItemList.Where(m => string.IsNullOrEmpty(SelectedSearchedVin) || m.Vin?.IndexOf(SelectedSearchedVin, System.StringComparison.OrdinalIgnoreCase) >= 0)
                .GroupBy(m => m.Vin).Select(g => { var m = g.OrderByDescending(x => x.CreationDate).First(); m.Count = g.Count(); return m; });
            // Date and VIN compares days only, so sessions of the same day sort by VIN. Any option
            // not listed here, including the first, sorts by newest time.
            if (_sortBy == Strings.Vehicle_History_Window_Sort_Date_Vin_Recorded) latest = latest.OrderByDescending(m => m.CreationDate.Date).ThenBy(m => m.Vin);
            else if (_sortBy == Strings.Vehicle_History_Window_Sort_Vin_Date_Recorded) latest = latest.OrderBy(m => m.Vin).ThenByDescending(m => m.CreationDate);
            else if (_sortBy == Strings.Vehicle_History_Window_Sort_Unit_Number_Date_Recorded) latest = latest.OrderBy(unit).ThenByDescending(m => m.CreationDate);
            else if (_sortBy == Strings.Vehicle_History_Window_Sort_Unit_Number_Vin_Date_Recorded) latest = latest.OrderBy(unit).ThenBy(m => m.Vin).ThenByDescending(m => m.CreationDate);
            else if (_sortBy == Strings.Vehicle_History_Window_Sort_Vin_Unit_Number_Date_Recorded) latest = latest.OrderBy(m => m.Vin).ThenBy(unit).ThenByDescending(m => m.CreationDate);
            else latest = latest.OrderByDescending(m => m.CreationDate);
            // Built once, so the command checks and the property read the same list.
            vehicleHistoryModelList = latest.ToList();
            // Announces the new list; the property builds a fresh collection on each read.
            RaisePropertyChanged("VehicleHistoryModels");
        }

        private void SearchByVINCommandExecute()
        {
            // An empty search clears the VIN filter.
            SelectedSearchedVin = string.IsNullOrEmpty(SearchVin) ? null : SearchVin;
            RefreshFilter();
        }

        /// <summary>
        /// Deletes every saved report of each VIN selected.
        /// </summary>
        private void DeleteReportsCommandExecute(object param)
        {
            // The parameter is the selected items. Anything that is not a model is skipped, null
            // counts as no selection, and the selection is copied before deleting. Deletion goes
            // by VIN, so every report of that VIN is removed, not only the line shown.
            foreach (var m in (param as System.Collections.IEnumerable ?? new object[0]).OfType<VehicleHistoryModel>().ToList())
                ActivityLogService.DeleteAllActivityLog(m.Vin);
            // The VIN list and the lines are rebuilt after deleting.
            RefreshVehicleHistoryModelDetails();
            RefreshFilter();
        }

        private void ViewMostRecentActivityLogCommandExecute(object param)
        {
            // Opens the activity log view and hands it the chosen model; other parameter types do
            // nothing.
            if (param is VehicleHistoryModel m)
                ServiceLocator.GetService<INavigationService>().NavigateTo<ActivityLogViewModel>().VehicleHistoryModel = m;
        }

        private void ViewAllReportsCommandExecute(object param)
        {
            // Opens the per-VIN list and gives it the chosen model's VIN.
            if (param is VehicleHistoryModel m)
                ServiceLocator.GetService<INavigationService>().NavigateTo<SavedReportsVinViewModel>().Vin = m.Vin;
        }

        /// <summary>
        /// Command to search by VIN, changes all to show VIN selected
        /// </summary>
        public RelayCommand SearchByVINCommand
        {
            get
            {
                // Built on first read and reused.
                if (_searchByVINCommand == null)
                    _searchByVINCommand = new RelayCommand(this.SearchByVINCommandExecute, () => true);

                return _searchByVINCommand;
            }
        }

        /// <summary>
        /// Command to delete the list of vehicle reports selected
        /// </summary>
        public RelayCommand<object> DeleteReportsCommand
        {
            get
            {
                if (_deleteReportsCommand == null)
                    _deleteReportsCommand = new RelayCommand<object>(this.DeleteReportsCommandExecute, (param) => true);

                return _deleteReportsCommand;
            }
        }

        /// <summary>
        /// Command to view the most recent logs available
        /// </summary>
        public RelayCommand<object> ViewMostRecentActivityLogCommand
        {
            get
            {
                // Can execute only while lines are listed.
                if (this._viewMostRecentReportsCommand == null)
                    this._viewMostRecentReportsCommand = new RelayCommand<object>(this.ViewMostRecentActivityLogCommandExecute, p => CanViewActivityLog);

                return _viewMostRecentReportsCommand;
            }
        }

        /// <summary>
        /// Command to view the reports selected
        /// </summary>
        public RelayCommand<object> ViewAllReportsCommand
        {
            get
            {
                if (this._viewAllReportsCommand == null)
                    this._viewAllReportsCommand = new RelayCommand<object>(this.ViewAllReportsCommandExecute, (p) => CanViewActivityLog);

                return _viewAllReportsCommand;
            }
        }

        /// <summary>
        /// List of VINs
        /// </summary>
        public ObservableCollection<string> VINs
        {
            get
            {
                return _vins;
            }
            set
            {
                _vins = value;
                RaisePropertyChanged("VINs");
            }
        }

        /// <summary>
        /// Decides whether the drop down that displays VINs matching what you have typed in the search box is shown or not. 
        /// </summary>
        public bool IsVinDropDownOpen
        {
            // this property is set to true when the user has typed in a few characters,
            // so we can show the user the matching VINs in a dropdown
            get
            {
                return _isVinDropDownOpen;
            }
            set
            {
                _isVinDropDownOpen = value;
            }
        }

        /// <summary>
        /// Sorting type that is currently selected
        /// </summary>
        public string SelectedSortingType
        {
            get
            {
                return _sortBy;
            }
            set
            {
                // Choosing the same option again does nothing. A new one rebuilds the VIN list and
                // the lines before the change is announced.
                if (_sortBy == value)
                    return;

                _sortBy = value;
                RefreshVehicleHistoryModelDetails();
                this.RefreshFilter();
                RaisePropertyChanged("SelectedSortingType");
            }
        }

        /// <summary>
        /// Sorting collection available
        /// </summary>
        public ObservableCollection<string> SortingCollection
        {
            get
            {
                if (_sortingCollection == null)
                {
                    // Built once; its first entry is the default that the constructor picks.
                    _sortingCollection = new ObservableCollection<string>();
                    _sortingCollection.Add(Strings.Vehicle_History_Window_Sort_Date_Recorded);
                    _sortingCollection.Add(Strings.Vehicle_History_Window_Sort_Date_Vin_Recorded);
                    _sortingCollection.Add(Strings.Vehicle_History_Window_Sort_Vin_Date_Recorded);
                    _sortingCollection.Add(Strings.Vehicle_History_Window_Sort_Unit_Number_Date_Recorded);
                    _sortingCollection.Add(Strings.Vehicle_History_Window_Sort_Unit_Number_Vin_Date_Recorded);
                    _sortingCollection.Add(Strings.Vehicle_History_Window_Sort_Vin_Unit_Number_Date_Recorded);
                }

                return _sortingCollection;
            }
        }

        /// <summary>
        /// VIN that is selected in the drop down
        /// </summary>
        public string SelectedSearchedVin
        {
            get
            {
                return _selectedVIN;
            }

            set
            {
                _selectedVIN = value;
                RaisePropertyChanged("SelectedSearchedVin");
            }
        }

        /// <summary>
        /// VIN to search
        /// </summary>
        public string SearchVin
        {
            get { return _vin; }
            set
            {
                // Changing the search text clears make and model but does not filter;
                // SearchByVINCommand applies the search.
                if (_vin == value)
                    return;

                _vin = value;
                _make = null;
                _model = null;
                RaisePropertyChanged("SearchVin");
            }

        }

        /// <summary>
        /// List of vehicle history model details
        /// </summary>
        public ObservableCollection<VehicleHistoryModel> VehicleHistoryModels
        {
            get
            {
                // A new collection is built on each read; it is null before the first refresh.
                return vehicleHistoryModelList == null ? null : new ObservableCollection<VehicleHistoryModel>(vehicleHistoryModelList);
            }
        }
    }
}
