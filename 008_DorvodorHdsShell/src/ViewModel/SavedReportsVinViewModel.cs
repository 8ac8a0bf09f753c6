using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using System.Collections.ObjectModel;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class SavedReportsVinViewModel : SavedReportsViewModelBase
    {
		private readonly IConnectionService connectionService;
        private string vin;
        private RelayCommand<object> deleteReportCommand;
		private VehicleHistoryModel vehicleHistoryModelItem;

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
