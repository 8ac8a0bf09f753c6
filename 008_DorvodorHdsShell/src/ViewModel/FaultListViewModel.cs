/*
 * Holds the fault list as ModuleFaultsModel groups, each with its description and its fault
 * models.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Renrizo.RepairConnect.Sdk.ServiceProxy.Models;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class FaultListViewModel : ViewModelBase
    {
        private List<ModuleFaultsModel> _moduleFaultsModels;
        public List<ModuleFaultsModel> ModuleFaultsModels
        {
            get { return _moduleFaultsModels; }
            set
            {
                // Assigning the same list instance again leaves the field unchanged.
                if (value != _moduleFaultsModels)
                {
                    _moduleFaultsModels = value;
                }
            }
        }
    }
}
