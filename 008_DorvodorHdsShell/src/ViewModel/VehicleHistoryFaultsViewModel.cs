/*
 * Lets the user pick a fault from the vehicle-history components and open its details. Selecting a
 * fault also records the first component that contains it and re-evaluates whether the details
 * command can run. The details command first checks that the repair service has an identified
 * vehicle; if not, it asks for a vehicle lookup and runs itself again once the lookup reports
 * success. Otherwise it builds a FaultModel, fills in the repair-service lookups, decides whether
 * the fault counts as active, hands the model to the fault service and navigates to the fault
 * sub-menu. The parameterless constructor resolves the four services from ServiceLocator; the
 * other takes them directly.
 */
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class VehicleHistoryFaultsViewModel : ViewModelBase
    {
        private const string Oem = "OEM";
        private readonly IRepairConnectService _repairConnectService;
        private readonly IModuleService _moduleService;
        private readonly ILogService _logService;
        private readonly IConnectionService _connectionService;

        private List<VehicleHistoryComponentModel> _componentModels;
        private VehicleHistoryFaultModel _selectedFault;
        private string _vehicleVin;
        private RelayCommand _showFaultDetailsCommand;
        private FaultModel _faultModel;
        private bool? _closeWindow;
        private bool _canClearIndividualFaults;
        private bool _canClearAllFaults;
        private string _oemName;
        private VehicleHistoryComponentModel _selectedComponent;
        private Renrizo.Sdk.DataServices.SystemTypes? _selectedFaultRepairConnectSystem;

        public List<VehicleHistoryComponentModel> ComponentModels
        {
            get { return _componentModels; }
            set { _componentModels = value; }
        }

        public string VehicleVin
        {
            get { return _vehicleVin; }
            set { _vehicleVin = value; }
        }

        public RelayCommand ShowFaultDetailsCommand => _showFaultDetailsCommand ?? (_showFaultDetailsCommand = new RelayCommand(() =>
                                                           {
                                                               // The repair service finds the fault only for an identified
                                                               // vehicle: without one the vehicle lookup is opened first, with
                                                               // the VIN from vehicle history, and the details follow once it
                                                               // has identified the vehicle.
                                                               if (_repairConnectService != null && _repairConnectService.IdentifiedM1VehicleDetails == null)
                                                               {
                                                                   MessengerInstance.Send(new NotificationMessage<VehicleLookupOptions>(new VehicleLookupOptions
                                                                   {
                                                                       Callback = identified => { if (identified) ShowFaultDetailsCommand.Execute(null); },
                                                                       VehicleQualifyingOptions = new VehicleQualifyingOptions(),
                                                                       VehicleHistoryDisconnectedVin = _vehicleVin
                                                                   }, NotificationTokens.VehicleLookupDialog));
                                                                   return;
                                                               }
                                                               // The model is built from the selected
                                                               // vehicle-history fault. The command's CanExecute
                                                               // needs a selected fault.
                                                               _faultModel = new FaultModel(_selectedFault);
                                                               if (_repairConnectService != null)
                                                               {
                                                                   // Looks up the fault for this VIN. The system type
                                                                   // is copied only when a trouble code came back.
                                                                   _repairConnectService.TryGetFault(_vehicleVin, _faultModel.RepairConnectFault);
                                                                   if (_faultModel.RepairConnectDiagnosticTroubleCode != null)
                                                                   {
                                                                       _faultModel.SystemType =
                                                                           (Renrizo.Sdk.DataServices.SystemTypes)_faultModel
                                                                               .RepairConnectDiagnosticTroubleCode.System;
                                                                   }
                                                               }
                                                               _faultModel.CanClearIndividually = _canClearIndividualFaults;
                                                               _faultModel.CanClearAll = _canClearAllFaults;
                                                               // These lookups need the repair-connect service.
                                                               if (_repairConnectService != null)
                                                               {
                                                                   _faultModel.SystemIDs = _repairConnectService.GetSystemIDs();
                                                                   _selectedFaultRepairConnectSystem = _repairConnectService.GetSystemId(_vehicleVin, _selectedFault.Name, _selectedFault.Description);
                                                               }

                                                               // ComponentModel exposes the component found when
                                                               // the fault was selected.
                                                               ComponentModel = _selectedComponent;
                                                               // True when exactly one component lists this fault,
                                                               // matched by name and description, with occurrences
                                                               // above zero.
                                                               var activeInOneComponentOnly = _componentModels.Count(c=> c.Faults.Any(f => f.Name == _selectedFault.Name && f.Description == _selectedFault.Description && f.Occurrences > 0)) == 1;
                                                               // A fault with occurrences is always active. A fault
                                                               // with zero occurrences is active only when its
                                                               // component holds just this fault and exactly one
                                                               // component has it active. For example, components A
                                                               // {F, 0 occurrences} and B {F, 3 occurrences}:
                                                               // selecting F in A marks it active.
                                                               if (_selectedFault.Occurrences > 0 || (_selectedFault.Occurrences == 0 && _selectedComponent.Faults.Count == 1 && activeInOneComponentOnly))
                                                                   _faultModel.IsActive = true;
                                                               // IsCloseWindow exposes this flag and raises no
                                                               // notification.
                                                               _closeWindow = true;
                                                               // The model is stored in the fault service before
                                                               // the sub-menu is opened.
                                                               ServiceLocator.GetService<IFaultService>().SelectedFaultModel = _faultModel;
                                                               ServiceLocator.GetService<INavigationService>().NavigateTo<FaultSubMenuViewModel>();
                                                           }, () => _selectedFault != null));

        public VehicleHistoryComponentModel ComponentModel { get; set; }

        public Renrizo.Sdk.DataServices.SystemTypes? SelectedFaultRepairConnectSystem
        {
            get
            {
                return _selectedFaultRepairConnectSystem;
            }
            private set
            {
                _selectedFaultRepairConnectSystem = value;
            }
        }

        public bool? IsCloseWindow { get { return _closeWindow; } set { _closeWindow = value; } }
        public VehicleHistoryFaultModel SelectedFault
        {
            get { return _selectedFault; }
            set
            {
                _selectedFault = value;
                // The first component whose Faults contain the value, or null when no list is set
                // or none contains it.
                _selectedComponent = _componentModels?.FirstOrDefault(c => c.Faults.Contains(value));
                // The details command's CanExecute depends on the selection, so it is re-evaluated
                // on every change.
                RefreshCommands();
            }
        }

        /// <summary>
        /// Resolves the services and passes them to the main constructor.
        /// </summary>
        public VehicleHistoryFaultsViewModel()
            : this(ServiceLocator.GetService<IRepairConnectService>(), ServiceLocator.GetService<IModuleService>(), ServiceLocator.GetService<ILogService>(), ServiceLocator.GetService<IConnectionService>())
        {
        }

        public VehicleHistoryFaultsViewModel(IRepairConnectService repairConnectService, IModuleService moduleService, ILogService logService, IConnectionService connectionService)
        {
            _repairConnectService = repairConnectService;
            _moduleService = moduleService;
            _logService = logService;
            _connectionService = connectionService;
        }

        private void RefreshCommands()
        {
            ShowFaultDetailsCommand.RaiseCanExecuteChanged();
        }
    }
}
