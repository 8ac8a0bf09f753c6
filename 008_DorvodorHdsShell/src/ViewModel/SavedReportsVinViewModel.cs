/*
 * Saved reports of one VIN. RefreshFilter keeps the date-filtered sessions of the set VIN, newest
 * first, and takes the newest one as the source of model year and make. Setting Vin refreshes the
 * list; DeleteReportCommand deletes one session and refreshes.
 */
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class SavedReportsVinViewModel : SavedReportsViewModelBase
    {
		private readonly IConnectionService connectionService;
        private string vin;
        private RelayCommand<object> deleteReportCommand;
		private VehicleHistoryModel vehicleHistoryModelItem;

        public SavedReportsVinViewModel()
        {
            connectionService = ServiceLocator.GetService<IConnectionService>();
            // Deletes a single session by its id, unlike the per-VIN delete of the main list. It
            // refreshes even when the parameter is not a model.
            deleteReportCommand = new RelayCommand<object>(p => { if (p is VehicleHistoryModel m) ActivityLogService.DeleteActivityLog(m); RefreshFilter(); });
            RefreshFilter();
        }

        /// <summary>
        /// The saved reports of this VIN in the dates chosen, newest first.
        /// </summary>
        protected override void RefreshFilter()
        {
            base.RefreshFilter();
            // Until Vin is set, vin is null and only sessions with a null VIN remain.
            VehicleHistoryModelItemList = VehicleHistoryModelItemList.Where(m => m.Vin == vin).OrderByDescending(m => m.CreationDate).ToList();
            // With no sessions, a model holding only the VIN is used, so ModelYear and Make read
            // from it instead of from null.
            vehicleHistoryModelItem = VehicleHistoryModelItemList.FirstOrDefault() ?? new VehicleHistoryModel { Vin = vin };
            RaisePropertyChanged("VehicleHistoryModelItems");
            RaisePropertyChanged("ModelYear");
            RaisePropertyChanged("Make");
        }

		public ICommand DeleteReportCommand
		{
			get
			{
				return deleteReportCommand;
			}
		}

        public string Vin
        {
            private get
            {
                return vin;
            }
            set
            {
                vin = value;
                RefreshFilter();
            }
        }

		public string ModelYear
		{
			get
			{
				return vehicleHistoryModelItem.ModelYear;
			}
		}

		public string Make
		{
			get
			{
				return vehicleHistoryModelItem.Make;
			}
		}

        public ObservableCollection<VehicleHistoryModel> VehicleHistoryModelItems
        {
            get { return new ObservableCollection<VehicleHistoryModel>(VehicleHistoryModelItemList); }
		}
	}
}
