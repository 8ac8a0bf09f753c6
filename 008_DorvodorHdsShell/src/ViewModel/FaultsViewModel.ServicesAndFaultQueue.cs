namespace Dorvodor.Hds.Shell.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using GalaSoft.MvvmLight.CommandWpf;
    using Dorvodor.Hds.Common.Services;
    using Dorvodor.Hds.Shell.Entities;
    using Dorvodor.Hds.Shell.Models;
    using Dorvodor.Hds.Shell.Services;
    using Dorvodor.Hds.Shell.View;
    using Dorvodor.Hds.VehicleHistoryApi.Client;
    using Dorvodor.Xvds;

    /// <summary>
    /// The connected vehicle's faults, module by module: built by the container's services, kept up to date from
    /// the modules' fault events, with the fault pages, freeze frame and the floating fault list.
    /// </summary>
    public partial class FaultsViewModel
    {
        /// <summary>
        /// Whether a manufacturer fault is only logged, or logged and shown in the manufacturer list.
        /// </summary>
        public enum IncludeInManufacturerList
        {
            Log,
            LogAndShow
        }

        private readonly IPrintReportService _printReportService;
        private RelayCommand _showFaultListCommand;

        public FaultsViewModel()
            : this(ServiceLocator.GetService<IXvdsClient>(), ServiceLocator.GetService<IConnectionService>(), ServiceLocator.GetService<IRepairConnectService>(),
                   ServiceLocator.GetService<IModuleService>(), ServiceLocator.GetService<IOemApplicationService>(), ServiceLocator.GetService<ILaunchAppOnDisconnectService>(),
                   ServiceLocator.GetService<IVehicleHistoryStorageService>(), ServiceLocator.GetService<IFaultService>(), ServiceLocator.GetService<ILogService>(),
                   ServiceLocator.GetService<IActivationCodeManagerService>(), (VehicleHistoryHttpClient)ServiceLocator.GetService<IVehicleHistoryHttpClient>(),
                   ServiceLocator.GetService<IPrintReportService>())
        {
        }

        public FaultsViewModel(IXvdsClient xvdsClient, IConnectionService connectionService, IRepairConnectService repairConnectService, IModuleService moduleService,
            IOemApplicationService oemApplicationService, ILaunchAppOnDisconnectService launchAppOnDisconnectService, IVehicleHistoryStorageService vehicleHistoryStorageService,
            IFaultService faultService, ILogService logService, IActivationCodeManagerService activationCodeManagerService, VehicleHistoryHttpClient vehicleHistoryHttpClient,
            IPrintReportService printReportService)
        {
            _xvdsClient = xvdsClient;
            _connectionService = connectionService;
            _repairConnectService = repairConnectService;
            _moduleService = moduleService;
            _oemApplicationService = oemApplicationService;
            _launchAppOnDisconnectService = launchAppOnDisconnectService;
            _vehicleHistoryStorageService = vehicleHistoryStorageService;
            _faultService = faultService;
            _logService = logService;
            _activationCodeManagerService = activationCodeManagerService;
            _vehicleHistoryHttpClient = vehicleHistoryHttpClient;
            _printReportService = printReportService;
            _moduleModels = new ObservableCollection<ModuleModel>();
            _moduleLookup = new Dictionary<IXvdsModule, OemGroupModel>();
            _faultTask = Task.CompletedTask;
            IsPrintSupported = printReportService != null;
            _printCommand = new RelayCommand(() => _printReportService.Print(PrintReportType.Fault), () => IsPrintSupported);
        }

        /// <summary>
        /// The fault chosen in the list: its details go to the fault service, which the fault pages and freeze frame read.
        /// </summary>
        public FaultModel SelectedFaultModel
        {
            get { return SelectedFault; }
            set
            {
                SelectedFault = _faultModel = value;
                if (value != null)
                    _faultService.SelectedFaultModel = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Opens the floating fault list: every module's faults in one window.
        /// </summary>
        public RelayCommand ShowFaultListCommand => _showFaultListCommand ?? (_showFaultListCommand = new RelayCommand(() =>
            new FaultListView { DataContext = CreateFaultList() }.Show()));

        internal FaultListViewModel CreateFaultList() => new FaultListViewModel
        {
            ModuleFaultsModels = _moduleModels.ToList().Select(m => new ModuleFaultsModel
            {
                Description = m.Name,
                FaultModels = m.Groups.ToList().SelectMany(g => g.Faults.Concat(g.PendingFaults).Concat(g.SingleOccurrenceFaults).Concat(g.InactiveFaults)).ToList()
            }).ToList()
        };

        /// <summary>
        /// The fault handling queued so far; each fault list is handled after the one before it.
        /// </summary>
        internal Task FaultTask => _faultTask;

        /// <summary>
        /// Queues a fault list for the screen's fault handling, then counts the faults again and, for a module's
        /// fault event, writes its fault codes to the vehicle's history.
        /// </summary>
        private Task QueueFaultCodes(IXvdsVehicleProtocol protocol, FaultCodeReceivedEventArgs e, bool writeToHistory = false)
        {
            lock (_moduleModels)
            {
                return _faultTask = _faultTask.ContinueWith(async _ =>
                {
                    await Client_FaultCodeReceived(protocol, e);
                    UpdateFaultCounts();
                    if (writeToHistory)
                        await _vehicleHistoryStorageService.WriteFaultCodes(_moduleService.Vin, e.FaultCodes, false);
                }).Unwrap();
            }
        }

        /// <summary>
        /// A module reported a fault code: its fault codes as they now stand are queued.
        /// </summary>
        private void Module_FaultCodeReceived(object sender, FaultCodeReceivedEventArgs e)
        {
            var module = (IXvdsModule)sender;
            var protocol = _xvdsClient.GetConnectedVehicleProtocol();
            if (protocol != null)
                QueueFaultCodes(protocol, new FaultCodeReceivedEventArgs { FaultCodes = _xvdsClient.GetActiveVehicleFaults().Where(f => f.Module == module).ToList(), ModuleShortName = module.ShortName }, true);
        }

        /// <summary>
        /// The counts of each module's faults, and whether the connected modules let faults be cleared all at once
        /// or one by one.
        /// </summary>
        private void UpdateFaultCounts()
        {
            var modules = _xvdsClient.GetConnectedVehicleProtocol()?.Modules ?? new List<IXvdsModule>();
            _canClearAllFaults = modules.Any(m => m.CanClearAllFaults);
            _canClearIndividualFaults = modules.Any(m => (m.FaultClearingSupport & FaultClearingSupport.AllIndividual) != 0);
            foreach (var module in _moduleModels.ToList())
            {
                var groups = module.Groups.ToList();
                module.NumberOfCurrentFaults = groups.Sum(g => g.Faults.Count);
                module.NumberOfLoggedFaults = groups.Sum(g => g.PendingFaults.Count);
                module.NumberOfInactiveFaults = groups.Sum(g => g.SingleOccurrenceFaults.Count + g.InactiveFaults.Count);
                module.RaisePropertyChanged(nameof(ModuleModel.NumberOfCurrentFaults));
                module.RaisePropertyChanged(nameof(ModuleModel.NumberOfLoggedFaults));
                module.RaisePropertyChanged(nameof(ModuleModel.NumberOfInactiveFaults));
            }

            RaisePropertyChanged(nameof(CanClearAllFaults));
            RaisePropertyChanged(nameof(CanClearIndividualFaults));
        }

        /// <summary>
        /// The fault codes the connected modules have received.
        /// </summary>
        private static int GetClientFaultCount(IXvdsVehicleProtocol protocol) => protocol.Modules.Sum(m => m.GetFaultCodeCount());
    }
}
