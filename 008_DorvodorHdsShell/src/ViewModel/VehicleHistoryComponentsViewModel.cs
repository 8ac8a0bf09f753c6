/*
 * Holds the vehicle-history component models for a view to bind. The setter raises no change
 * notification, so a bound view sees a new list only when it reads the property again.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Models.VehicleHistory;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class VehicleHistoryComponentsViewModel : ViewModelBase
    {
        private List<VehicleHistoryComponentModel> _componentModels;

        public List<VehicleHistoryComponentModel> ComponentModels
        {
            get { return _componentModels; }
            set 
            {
                _componentModels = value;
            }
        }
    }
}
