/*
 * Builds and keeps up to date the fault list of the connected vehicle: module models hold groups,
 * and each group splits its fault models into active (occurrences above 0), pending (below 0),
 * single-occurrence (exactly 0) and inactive lists. Activation reads the current faults, queues
 * them and subscribes to module fault events. Client_FaultCodeReceived runs on a worker task. It
 * updates known models in place, adds models and groups for new faults, drops faults the protocol
 * no longer reports, and moves manufacturer faults out of module groups into one consolidated OEM
 * module described by a count. The clear commands clear faults on the vehicle, log the clear and
 * queue the faults that remain.
 */
using Renrizo.Sdk.DataServices.RepairConnect.Entities;

namespace Dorvodor.Hds.Shell.ViewModel
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using Dorvodor.Hds.Shell.Entities;
    using Dorvodor.Hds.Shell.Models;
    using Dorvodor.Hds.Shell.Repositories;
    using Dorvodor.Hds.Shell.Services;
    using Dorvodor.Xvds;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using Xvds = Dorvodor.Xvds.Constants;
    using FaultModel = Dorvodor.Hds.Shell.Models.FaultModel;
    using Dorvodor.Hds.Common.Services;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using Dorvodor.Hds.Shell.VehicleHistorySync.Cloud;
    using Dorvodor.Hds.VehicleHistoryApi.Client;
    using System.Windows;

    public partial class FaultsViewModel : ViewModelBase
    {
        /// <summary>
        /// The short name of the consolidated manufacturer module. OemGroupModel lists of module
        /// models with this name are gathered as manufacturer groups.
        /// </summary>
        private const string Oem = "OEM";
        private readonly char[] SpaceChar = { ' ' };
        private readonly IXvdsClient _xvdsClient;
        private readonly IConnectionService _connectionService;
        private readonly IRepairConnectService _repairConnectService;
        private readonly IModuleService _moduleService;
        private readonly IOemApplicationService _oemApplicationService;
        private readonly ILaunchAppOnDisconnectService _launchAppOnDisconnectService;
        private readonly Dictionary<IXvdsModule, OemGroupModel> _moduleLookup;
        private readonly IVehicleHistoryStorageService _vehicleHistoryStorageService;
        private readonly IFaultService _faultService;
        private readonly ILogService _logService;
        private readonly ObservableCollection<ModuleModel> _moduleModels;
        private RelayCommand _clearAllFaultsCommand;
        private RelayCommand<FaultModel> _clearFaultCommand;
        private RelayCommand _viewActivatedCommand;
        private RelayCommand _viewDeactivatedCommand;
        private RelayCommand _printCommand;
        private RelayCommand _showFaultDetailsCommand;
        private FaultModel _faultModel;
        private bool _canClearIndividualFaults;
        private bool _canClearAllFaults;
        private string _oemName;
        private readonly BackgroundWorker _updateWorker;
        private readonly FaultCodeUndefinedParameterRepository _faultCodeUndefinedParameterRepository = new FaultCodeUndefinedParameterRepository();
        private readonly IActivationCodeManagerService _activationCodeManagerService;
        private readonly TimeSpan _timeout = TimeSpan.FromMinutes(1);
        private readonly VehicleHistoryHttpClient _vehicleHistoryHttpClient;
        /// <summary>
        /// Holds the last undefined-parameter list that Client_FaultCodeReceived chose to keep.
        /// </summary>
        private readonly List<UndefinedParameter> _cachedUndefinedParameters = new List<UndefinedParameter>();
        private CancellationTokenSource _faultTokenSource;
        private Task _faultTask;
        private int _undefinedParameterCount;

        public ObservableCollection<ModuleModel> Modules => _moduleModels;
        public RelayCommand ViewActivatedCommand => _viewActivatedCommand ?? (_viewActivatedCommand = new RelayCommand(
            () =>
            {

                // With no connected protocol the view does nothing and subscribes to no fault
                // events.
                var protocol = _xvdsClient.GetConnectedVehicleProtocol();

                if (protocol == null)
                    return;

                // RAM-1134: ODBC requires a smarter way to query.
                if (protocol.Datapoints.Count == 0 && _xvdsClient.IsProtocolQueryBusy == false)
                {
                    // The protocol has no datapoints yet and no query is running, so a query is
                    // started instead of reading faults. When a query is already busy, the else
                    // branch reads whatever faults exist.
                    _xvdsClient.QueryProtocolAsync();
                }
                else
                {
                    // ReSharper disable once UseObjectOrCollectionInitializer - This is more debuggable.
                    var args = new FaultCodeReceivedEventArgs();
                    // Active faults are read only when GetClientFaultCount reports some. Otherwise
                    // an empty list is queued.
                    args.FaultCodes = GetClientFaultCount(protocol) > 0 ? _xvdsClient.GetActiveVehicleFaults().ToList() : new List<IXvdsFaultCode>();
                    QueueFaultCodes(protocol, args);
                    _moduleService.Populate();
                }

                // Counts are refreshed before the handlers are attached and again after them.
                UpdateFaultCounts();
                
                // Every client module, as in ViewDeactivatedCommand: the module models are built on
                // the fault task, after this. The handler is removed again in ViewDeactivatedCommand.
                foreach (var module in _xvdsClient.Modules)
                {
                    // Each activation adds the handler to every client module, and
                    // ViewDeactivatedCommand removes it from every one, so activations paired with
                    // deactivations leave one subscription per module.
                    module.FaultCodeReceived += Module_FaultCodeReceived;
                }
                UpdateFaultCounts();
            }));

        public RelayCommand ViewDeactivatedCommand => _viewDeactivatedCommand ?? (_viewDeactivatedCommand = new RelayCommand(
            () =>
            {
                foreach (var module in _xvdsClient.Modules)
                    module.FaultCodeReceived -= Module_FaultCodeReceived;
            }));

        public RelayCommand ClearAllFaultsCommand => _clearAllFaultsCommand ?? (_clearAllFaultsCommand = new RelayCommand(
            () =>
            {
                // The vehicle is cleared first. The activity log then records the faults
                // CreateFaultList still holds, and an empty list is queued under the name "N/A",
                // so no incoming fault matches an existing model.
                _xvdsClient.ClearActiveVehicleFaults();
                ServiceLocator.GetService<IActivityLogService>().AddClearFaults(CreateFaultList().ModuleFaultsModels.SelectMany(m => m.FaultModels).Select(f => f.Fault));
                var protocol = _xvdsClient.GetConnectedVehicleProtocol();
                QueueFaultCodes(protocol, new FaultCodeReceivedEventArgs { FaultCodes = new List<IXvdsFaultCode>(), ModuleShortName = "N/A" });
            }, () => CanClearAllFaults));

        public RelayCommand<FaultModel> ClearFaultCommand => _clearFaultCommand ?? (_clearFaultCommand = new RelayCommand<FaultModel>(
        async faultModel =>
        {
            if (faultModel == null)
                return;

            // Kept in _faultModel, which ShowFaultDetailsCommand shows later.
            _faultModel = faultModel;
          
            var moduleShortName = _faultModel.Fault.Module.ShortName;
            var faultIdentifier = _faultModel.Fault.FaultId;
            var protocol = _xvdsClient.GetConnectedVehicleProtocol();

            if (protocol == null)
                return;

            // A missing source address is taken from the EcuId of the protocol module with the
            // same short name. If no module matches, it stays null.
            if (_faultModel.Fault.SourceAddress == null)
            { 
                var module = protocol.Modules.FirstOrDefault(m => m.ShortName == moduleShortName);
                if (module != null)
                {
                    _faultModel.Fault.SourceAddress = module.EcuId;
                }
            }

            // Only the table check sits inside the try block. An exception in it is logged and the
            // clear goes ahead.
            try
            {
                // If the user selected clear all faults from the main toolbar an event handler got involved and
                // deleted the fault code table making this code stumble over a possible null reference exception.
                if (faultModel.Fault.Table == null)
                {
                    DiagnosticLogger.Log("Clearing a specific fault with FaultCodeTable being null!");
                    return;
                }
            }
            catch (Exception ex1)
            {
                DiagnosticLogger.Log("Exception occurs when clearing a specific fault: {0}", ex1);
            }
            
            // Clears by module short name and fault id, then logs this single fault as cleared.
            _xvdsClient.ClearVehicleFaults(moduleShortName, faultIdentifier);
            ServiceLocator.GetService<IActivityLogService>().AddClearFaults(new[] { faultModel.Fault });

            // Get all faults for the given client.
            var faultCodes = _xvdsClient.GetActiveVehicleFaults();
           
            // Grab the fault code table for re-use below if available.
            var aFaultCodeTable = faultCodes.Select(fc => fc.Table).FirstOrDefault();
            // When no remaining active fault has a table, the client is asked for the table of the
            // fault's protocol and module.
            if (aFaultCodeTable == null)
            {
                aFaultCodeTable = _xvdsClient.GetVehicleFaultCodeTable(faultModel.Fault.VehicleProtocol, faultModel.Fault.Module.ShortName);
            }

            // Do not store faults for the Vehicle History API if the API key is absent.
            if (_vehicleHistoryHttpClient.IsAuthorized && (OemUtil.IsOemFaultTable(_xvdsClient.GetConnectedVehicleProtocol(), aFaultCodeTable) || OemUtil.IsOemModule(_xvdsClient.GetConnectedVehicleProtocol(), faultModel.Fault.Module.ShortName) ))
            {
                var fullList = faultCodes.ToList();

                // OEM faults appear twice: first flagged true, then every fault flagged false. For
                // example, faults A (OEM) and B give [A true, A false, B false]. The manufacturer
                // write gets [A] and the general write gets [A, B].
                var faultsToCache = (fullList.Where(OemUtil.IsOemFaultCode).Select(f => new { Identifier = f, IsOemFaultCode = true }).Concat(faultCodes.Select(f => new { Identifier = f, IsOemFaultCode = false }))).ToList();
                await _vehicleHistoryStorageService.WriteManufacturerFaultCodes(_moduleService.Vin, faultsToCache.Where(f => f.IsOemFaultCode).Select(f => f.Identifier));
                await _vehicleHistoryStorageService.WriteFaultCodes(_moduleService.Vin, faultCodes, false);
            }

            // The remaining faults are queued under the cleared fault's module short name, so
            // models of that module that are no longer reported can be removed.
            QueueFaultCodes(protocol, new FaultCodeReceivedEventArgs { FaultCodes = faultCodes.ToList(), ModuleShortName = moduleShortName });
            Debug.Print($"FaultsViewModel.ClearFaultCommand, About to call m_moduleService.Populate(), about to call UpdateFaultCounts");
            _moduleService.Populate();
            UpdateFaultCounts();

            // The refresh flag passed to the info message is false only for the J1708 protocol.
            var refresh = protocol.Name != Xvds.Protocols.J1708;
            MessageService.ShowInfoMessage(_oemApplicationService, faultModel.Fault, _activationCodeManagerService.Activated, refresh);

        }, faultModel => CanClearIndividualFaults && faultModel != null && faultModel.Fault.CanClear && faultModel.Fault.Occurrences == 0));

        public FaultModel SelectedFault { get; set; }
        public bool CanClearAllFaults => _canClearAllFaults;
        public bool CanClearIndividualFaults => _canClearIndividualFaults;
        public bool ShowCount { get; }
        public bool ShowQuickLaunch { get; }
        public string ActiveFaultCount { get; }
        public string InactiveFaultCount { get; }
        public RelayCommand PrintCommand => _printCommand;
        public bool IsPrintSupported { get; }
        public RelayCommand ShowFaultDetailsCommand => _showFaultDetailsCommand ?? (_showFaultDetailsCommand = new RelayCommand(() =>
                                                           {
                                                               var printArgs = new PrintFaultCommandExecuteEventArgs
                                                                               {
                                                                                   FaultModel = _faultModel
                                                                               };
                                                               // The current clear permissions and system IDs are
                                                               // copied onto the model before the dialog shows it.
                                                               _faultModel.CanClearIndividually = _canClearIndividualFaults;
                                                               _faultModel.CanClearAll = _canClearAllFaults;
                                                               _faultModel.SystemIDs = _repairConnectService.GetSystemIDs();

                                                               Debug.Print($@"FaultsViewModel - ShowFaultDetailsCommand");
                                                               DialogService.Show(printArgs, "FaultDetails");
                                                           }, () => _showFaultDetailsCommand != null && (_canClearAllFaults || _canClearIndividualFaults)));

        /// <summary>
        /// The sender must be the vehicle protocol, because it is cast directly.
        /// </summary>
        private async Task Client_FaultCodeReceived(object sender, FaultCodeReceivedEventArgs e)
        {
            var protocol = (IXvdsVehicleProtocol)sender;

            // All of the reconciliation runs inside one thread-pool task, and the returned Task
            // completes when that task finishes.
            await Task.Run(async () =>
            {
                // Build a list of faults from each module model group.
                var allFaults = _moduleModels.SelectMany(m => m.Groups).SelectMany(g =>
                    g.Faults.Select(f => new { Fault = f, Description = f.Description })
                    .Concat(g.PendingFaults.Select(f => new { Fault = f, Description = f.Description }))
                    .Concat(g.SingleOccurrenceFaults.Select(f => new { Fault = f, Description = f.Description }))
                    .Concat(g.InactiveFaults.Select(f => new { Fault = f, Description = f.Description })))
                    .ToList();

                // Create a fault from the given faultCode in the event args.
                var faultFormat = _faultService.CreateFormat(protocol);
                // Active faults on the client that the incoming list does not contain, matched by
                // name and description. They are handed to every new module model built below.
                var allFaultsExceptSent = _xvdsClient.GetActiveVehicleFaults().Where(f => !e.FaultCodes.Any(fc => f.Name == fc.Name && f.Description == fc.Description)).ToArray();

                // If the module the fault occurred on already had faults, remove old and just keep the new faults.
                var faultModule = _moduleModels.FirstOrDefault(m => e.ModuleShortName == m.ShortName);
                // Runs only when the event names a known module. allFaults covers every module, so
                // removedFaults can hold faults of other modules, but the removal loop below acts
                // only on the named module.
                if (faultModule != null)
                {
                    // Find faults that don't exist anymore and remove them.
                    var removedFaults = new List<FaultModel>();
                    foreach (var fi in allFaults)
                    {
                        // Models are matched to incoming codes by name plus description.
                        var compareFault = e.FaultCodes.FirstOrDefault(fc => fi.Fault.Name == fc.Name && fi.Fault.Description == fc.Description);
                        // If the fault no longer exists, remove it below...
                        if (compareFault == null)
                        {
                            removedFaults.Add(fi.Fault);
                        }
                        else
                        {
                            fi.Fault.Occurrences = compareFault.Occurrences;
                            fi.Fault.LampStatus = compareFault.Status;
                            fi.Fault.Identifier = compareFault.FaultId;
                            fi.Fault.Description = compareFault.Description;
                            fi.Fault.Module = compareFault.Module;
                            fi.Fault.Table = compareFault.Table;

                            // Get the actual source name from the table, but don't overwrite what's set by the module if using a spoofer.
                            if (fi.Fault.Table != null)
                                fi.Fault.SourceName = fi.Fault.Table.Source.Name;

                            // The model takes the event's module short name when it differs.
                            if (fi.Fault.ModuleShortName != e.ModuleShortName)
                                fi.Fault.ModuleShortName = e.ModuleShortName;
                        }
                    }

                    // Remove all faults we found in validation above...
                    foreach (var module in _moduleModels.Where(m => m.ShortName == e.ModuleShortName && m.Faults != null))
                    {
                        // Only each group's active Faults list is searched here. The pending,
                        // single-occurrence and inactive lists are handled by the sweep further
                        // down.
                        foreach (var removedFault in removedFaults)
                        {
                            foreach (var faultGroup in module.Groups)
                            {
                                var moduleFault = faultGroup.Faults.FirstOrDefault(xdf => removedFault.Name == xdf.Name && removedFault.Description == xdf.Description);
                                if (moduleFault != null)
                                {
                                    faultGroup.Faults.Remove(moduleFault);
                                }
                            }
                        }
                    }
                }

                var oemGroups = new List<Models.OemGroupModel>();
                // OEM groups start out as the groups of any existing OEM module, so new
                // manufacturer faults can join them.
                if (_moduleModels.Any(m => m.ShortName == Oem))
                    oemGroups.AddRange(_moduleModels.Where(m => m.ShortName == Oem).SelectMany(m => m.Groups));

                // Up to 6 undefined parameters are collected when activated and connected to the
                // repair service, 3 otherwise. The limit is compared with
                // _undefinedParameterCount.
                var undefinedParametersLimit = _activationCodeManagerService.Activated && _repairConnectService.Connected ? 6 : 3;

                var undefinedParameters = new List<UndefinedParameter>();

                // Get the protocol device info so we can filter manufacturer faults from base faults.
                var deviceInfo = _connectionService.DeviceType;

                // Loop through all faults that arrived...if the fault already exists in the model group, just update the necessary items
                // otherwise, create a new model and carry on.
                foreach (var fault in e.FaultCodes)
                {
                    var name = fault.Name;
                    // An incoming fault whose name and description match a known model updates
                    // that model in place and is not added again.
                    var existing = allFaults.FirstOrDefault(f => f.Fault.Name == name && f.Description == fault.Description);
                    // A match is updated in place and skips creating any model or group.
                    if (existing != null)
                    {
                        // A parameter is collected only under the limit, while the repair service
                        // is connected, when the model has an empty description and when the cause
                        // text is exactly "Undefined Parameter".
                        if(_undefinedParameterCount < undefinedParametersLimit && (_repairConnectService.Connected && string.IsNullOrEmpty(existing.Description)) && (existing.Fault.CauseDescription == "Undefined Parameter"))
                        {
                            undefinedParameters.Add(existing.Fault.ToUndefinedParameter(_repairConnectService.Connected && _activationCodeManagerService.Activated));
                        }

                        fault.VehicleProtocol = protocol;
                        // The incoming code is formatted with the repair lookup for the existing
                        // model's name and description.
                        faultFormat.Build(fault, _repairConnectService.GetLookupItemForFault(protocol, existing.Fault.Name, existing.Fault.Description));

                        // Usage is counted for both matched and new faults.
                        protocol.IncrementFaultCodeUsage(fault.Id.Value);

                        existing.Fault.Occurrences = fault.Occurrences;
                        existing.Fault.LampStatus = fault.Status;
                        existing.Fault.Identifier = fault.FaultId;
                        existing.Fault.Description = fault.Description;
                        existing.Fault.Table = fault.Table;
                        existing.Fault.TableIndex = fault.FaultIndex;
                        existing.Fault.Module = fault.Module;
                        // A fault without a table keeps the source name it has.
                        if (fault.Table != null)
                            existing.Fault.SourceName = fault.Table.Source.Name;
                        continue;
                    }
                    // Create a module model for the fault.
                    var moduleModel = new ModuleModel(fault.Module.Name, fault.Module.ShortName, allFaultsExceptSent);
                    var existingModule = _moduleModels.FirstOrDefault(m => m.ShortName == fault.Module.ShortName);
                    if (existingModule == null)
                    {
                        _moduleModels.Add(moduleModel);
                        existingModule = moduleModel;
                    }

                    // When more than one module is listed, all collapse; a single module is
                    // expanded.
                    if (_moduleModels.Count > 1)
                        _moduleModels.OnEach(mod => mod.IsExpanded = false);
                    else
                        existingModule.IsExpanded = true;


                    fault.VehicleProtocol = protocol;
                    faultFormat.Build(fault, _repairConnectService.GetLookupItemForFault(protocol, fault.Name, fault.Description));

                    protocol.IncrementFaultCodeUsage(fault.Id.Value);

                    // IncludeInManufacturerList is used here to overwrite defaults with "whitelist" here...causes some manufacturer faults
                    // to not be placed into the manufacturer group (but logged by default).
                    var isOem = OemUtil.IsOemFaultCode(fault, IncludeInManufacturerList.LogAndShow) ||
                                OemUtil.IsOemInterface(_connectionService.Rp1210Implementation) ||
                                OemUtil.IsOemModuleFaultCode(existingModule.ShortName, fault);


                    // The first OEM group that has a visible active fault, or null. It is used
                    // only when isOem holds, which happens when any of the three manufacturer
                    // checks above holds.
                    var vhOemGroup = oemGroups.FirstOrDefault(m => m.Faults.FirstOrDefault(f => f.Visibility == System.Windows.Visibility.Visible) != null);
                    // Non-OEM faults join a group by fault kind. A base fault joins the group
                    // whose SpnDescription equals its description, and any other fault joins the
                    // group with the same table.
                    var existingGroup = isOem ? vhOemGroup : existingModule.Groups.FirstOrDefault(g => (fault.IsBaseFault == false && g.FaultCodeTable == fault.Table) || (fault.IsBaseFault == true && g.SpnDescription == fault.Description));
                    // If no group fits, a new one of the fault's table goes to the OEM list or
                    // to the module as appropriate.
                    if (existingGroup == null)
                    {
                        // A new group takes the fault's table. OEM groups go into the local
                        // oemGroups list, not into a module.
                        existingGroup = new Models.OemGroupModel { FaultCodeTable = fault.Table };
                        if (isOem)
                            oemGroups.Add(existingGroup);
                        else
                            existingModule.Groups.Add(existingGroup);
                    }

                    // Faults without a table skip the suggestion analysis.
                    fault.Table?.Analyze(_xvdsClient.FaultSuggestionManager);

                    var modelForFault = new FaultModel(fault, fault.Description);
                    modelForFault.RepairConnectDiagnosticTroubleCode = _repairConnectService.GetLookupItemForFault(protocol, fault.Name, fault.Description);

                    // The same undefined-parameter rule as above, applied to the new model.
                    if (_undefinedParameterCount < undefinedParametersLimit && (_repairConnectService.Connected && string.IsNullOrEmpty(modelForFault.Description)) && (modelForFault.CauseDescription == "Undefined Parameter"))
                    {
                        undefinedParameters.Add(fault.ToUndefinedParameter(_repairConnectService.Connected && _activationCodeManagerService.Activated));
                    }
                    modelForFault.CanClearIndividually = _canClearIndividualFaults;
                    modelForFault.CanClearAll = _canClearAllFaults;
                    modelForFault.SystemIDs = _repairConnectService.GetSystemIDs();
                    // The system type comes from the trouble code's System, or 0 when there is no
                    // lookup.
                    modelForFault.SystemType = (Renrizo.Sdk.DataServices.SystemTypes)(modelForFault.RepairConnectDiagnosticTroubleCode?.System ?? 0);

                    modelForFault.Fault.SourceName = modelForFault.SourceName;

                    // If we are not an OEM fault, add to the list.
                    if (!isOem)
                    {
                        // OEM fault models are not added to any list here. Other faults are placed
                        // by occurrences, e.g. 2 goes to Faults, -1 to PendingFaults and 0 to
                        // SingleOccurrenceFaults.
                        if (modelForFault.Fault.Occurrences > 0)
                            existingGroup.Faults.Add(modelForFault);
                        else if (modelForFault.Fault.Occurrences < 0)
                            existingGroup.PendingFaults.Add(modelForFault);
                        else
                            existingGroup.SingleOccurrenceFaults.Add(modelForFault);
                    }

                    // The repair-service description replaces the model's own only for non-OEM
                    // faults, and only when a trouble code was found. This happens after the model
                    // was added, on the same object.
                    if (_repairConnectService.Connected)
                    {
                        if (!isOem)
                        {
                            if (modelForFault.RepairConnectDiagnosticTroubleCode != null)
                            {
                                modelForFault.Description = modelForFault.RepairConnectDiagnosticTroubleCode.Description;
                            }
                        }
                    }
                }

               

                // The cache is replaced only when some collected parameter has a cached entry that
                // differs in protocol, module, id, SPN or FMI, or whose id is blank on either
                // side. An empty collection or an empty cache leaves it unchanged.
                var updateUndefinedParameters = !undefinedParameters.Any(up => _cachedUndefinedParameters.Exists(cup => cup.VehicleProtocol != up.VehicleProtocol || cup.ModuleName != up.ModuleName || string.IsNullOrEmpty(up.Id) || string.IsNullOrEmpty(cup.Id) || up.Id != cup.Id || up.FaultCodeSpn != cup.FaultCodeSpn || up.FaultCodeFmi != cup.FaultCodeFmi));

                if (!updateUndefinedParameters)
                    _cachedUndefinedParameters.ReplaceItemsWith(undefinedParameters);




                // The VIN is decoded only when _undefinedParameterCount is not zero. The result is
                // kept only when its length equals that count, and is empty otherwise.
                var vehicleConfigurations = _undefinedParameterCount == 0
                    ? new VehicleConfiguration[] {}
                    : _repairConnectService.DecodeVin(_moduleService.Vin);
                
                if (vehicleConfigurations.Length != _undefinedParameterCount)
                    vehicleConfigurations = new VehicleConfiguration[] {};

                // Go over all the fault group and remove faults that have been cleared.
                foreach (var module in _moduleModels)
                {
                    // Each group's names are checked against the names of the protocol's
                    // Fault-type datapoints, and any name missing there is removed from its list.
                    foreach (var faultGroup in module.Groups)
                    {
                        // Removing a fault from a collection while enumerating over the collection?!
                        // Need to make a copy of the collection before enumerating to avoid collection changed exceptions. 
                        // https://stackoverflow.com/questions/604831/collection-was-modified-enumeration-operation-may-not-execute
                        var faultClone = faultGroup.Faults.Select(fg => fg.Name).Distinct().ToList();
                        // The distinct names are copied first, so nothing is enumerated while
                        // RemoveAll changes the lists.
                        var pendingFaultClone = faultGroup.PendingFaults.Select(fg => fg.Name).Distinct().ToList();
                        var singleOccurenceFaultClone = faultGroup.SingleOccurrenceFaults.Select(fg => fg.Name).Distinct().ToList();
                        var inactiveFaultClone = faultGroup.InactiveFaults.Select(fg => fg.Name).Distinct().ToList();

                        var deletedFaults = faultClone?.Where(fg => !protocol.Datapoints.OfDataType(Xvds.DataPointType.Fault).Select(f => f.Name).ToList().Contains(fg)).ToList();
                        var pendingFaults = pendingFaultClone?.Where(fg => !protocol.Datapoints.OfDataType(Xvds.DataPointType.Fault).Select(f => f.Name).ToList().Contains(fg)).ToList();
                        var singleOccurenceFaults = singleOccurenceFaultClone?.Where(fg => !protocol.Datapoints.OfDataType(Xvds.DataPointType.Fault).Select(f => f.Name).ToList().Contains(fg)).ToList();
                        var inactiveFaults = inactiveFaultClone?.Where(fg => !protocol.Datapoints.OfDataType(Xvds.DataPointType.Fault).Select(f => f.Name).ToList().Contains(fg)).ToList();

                        // Active, pending and single-occurrence faults are kept when the
                        // protocol's fault datapoint names are exactly "No Read" then "No Faults".
                        // Inactive faults are removed regardless.
                        if ((deletedFaults?.Any() ?? false) && !protocol.Datapoints.OfDataType(Xvds.DataPointType.Fault).Select(f => f.Name).ToList().SequenceEqual(new [] { "No Read", "No Faults"}))
                            faultGroup.Faults.RemoveAll(f => deletedFaults.Contains(f.Fault?.Name ?? ""));

                        if ((pendingFaults?.Any() ?? false) && !protocol.Datapoints.OfDataType(Xvds.DataPointType.Fault).Select(f => f.Name).ToList().SequenceEqual(new [] { "No Read", "No Faults"}))
                            faultGroup.PendingFaults.RemoveAll(f => pendingFaults.Contains(f.Fault?.Name ?? ""));
                        
                        if ((singleOccurenceFaults?.Any() ?? false) && !protocol.Datapoints.OfDataType(Xvds.DataPointType.Fault).Select(f => f.Name).ToList().SequenceEqual(new [] { "No Read", "No Faults"}))
                            faultGroup.SingleOccurrenceFaults.RemoveAll(f => singleOccurenceFaults.Contains(f.Fault?.Name ?? ""));

                        if (inactiveFaults?.Any() ?? false)
                            faultGroup.InactiveFaults.RemoveAll(f => inactiveFaults.Contains(f.Fault?.Name ?? ""));
                
                    }

                    // Sort faults.
                    foreach (var faultGroup in module.Groups)
                        faultGroup.SortFaults();
                    module.Groups.SortFaults();
                    foreach (var faultGroup in oemGroups)
                        faultGroup.SortFaults();
                }

                foreach (var faultGroup in oemGroups)
                    faultGroup.SortFaults();

                    

                // Go over all modules and add any groups that have faults
                // to the consolidated OEM group.
                foreach (var module in _moduleModels)
                {
                    // Each module group is paired with a new OemGroupModel that shares its table,
                    // inactive list, snapshot data, SPN and SPN description. A group with no OEM
                    // faults adds no OEM group.
                    foreach (var groupModel in module.Groups)
                    {
                        var oemGroupModel = new Models.OemGroupModel
                        {
                            FaultCodeTable = groupModel.FaultCodeTable,
                            InactiveFaults = groupModel.InactiveFaults,
                            SnapshotData = groupModel.SnapshotData,
                            Spn = groupModel.Spn,
                            SpnDescription = groupModel.SpnDescription
                        };

                        var ownsFaults = false;

                        foreach (var fault in groupModel.Faults)
                        {
                            // A fault counts as OEM if any of these five checks holds. The last
                            // depends only on the interface, so with an OEM interface every active
                            // fault of every group moves.
                            if (OemUtil.IsOemFaultCode(fault.Fault) || fault.Fault.Module.ShortName == Oem ||
                                OemUtil.IsTorlalorRapidRelayIgnitionControllerInterface(_moduleService, fault.Fault.Module.Rp1210Name) ||
                                OemUtil.IsOemFault(fault.Fault.Module.ShortName, fault.Fault.Spn.ToString(), fault.Fault.Fmi.ToString()) ||
                                OemUtil.IsOemInterface(_connectionService.Rp1210Implementation))
                            {
                                ownsFaults = true;

                                // The same occurrences split as above, into the new OEM group.
                                if (fault.Fault.Occurrences > 0)
                                    oemGroupModel.Faults.Add(fault);
                                else if (fault.Fault.Occurrences < 0)
                                    oemGroupModel.PendingFaults.Add(fault);
                                else
                                    oemGroupModel.SingleOccurrenceFaults.Add(fault);
                            }
                        }

                        // Remove OEM faults for full validation.
                        if (ownsFaults)
                        {
                            // Each removal works on a ToList copy of the matches, so the list
                            // being changed is not the one being enumerated.
                            foreach (var p in groupModel.Faults.Where(f => oemGroupModel.Faults.Contains(f)).ToList())
                                groupModel.Faults.Remove(p);

                            foreach (var p in groupModel.PendingFaults.Where(f => oemGroupModel.PendingFaults.Contains(f)).ToList())
                                groupModel.PendingFaults.Remove(p);

                            foreach (var p in groupModel.SingleOccurrenceFaults.Where(f => oemGroupModel.SingleOccurrenceFaults.Contains(f)).ToList())
                                groupModel.SingleOccurrenceFaults.Remove(p);
                        }

                        // Do not add groups that do not have faults.
                        if (ownsFaults)
                            oemGroups.Add(oemGroupModel);
                    }
                }

                _moduleModels.ToList().ForEach(module => module.Groups.SortFaults());
                oemGroups.ForEach(group => group.SortFaults());

                // The OEM module that existed before this pass, if any. Its groups were added to
                // oemGroups at the start.
                var oemModuleModel = _moduleModels.FirstOrDefault(m => m.ShortName == Oem);
                if (oemModuleModel != null)
                {
                    foreach (var group in oemModuleModel.Groups)
                        group.SortFaults();
                }

                // Remove groups that have no faults, but don't remove all of them
                // when removing the base, as newly added faults must have the
                // manufacturer group model removed as well.
                if (oemGroups.Any() == false)
                    _moduleModels.RemoveAll(m => m.ShortName == Oem);

                // This still points to the OEM module even if the line above just removed it from
                // _moduleModels.
                if (oemModuleModel != null)
                {
                    foreach (var group in oemModuleModel.Groups)
                        group.SortFaults();
                }

                // Validate manufacturer faults.
                var allOemFaults = oemGroups.SelectMany(g => g.Faults.Concat(g.PendingFaults).Concat(g.SingleOccurrenceFaults).Concat(g.InactiveFaults));
                // Each group's active list is passed as a copy, together with all OEM faults
                // across the groups.
                foreach (var group in oemGroups)
                    OemUtil.FilterInvalidFaults(deviceInfo, allOemFaults, group.Faults.ToList());

                // Find the manufacturer module model.
                if (oemGroups.Count == 0)
                    return;

                // Reached only when OEM groups exist. The early return above also skips the final
                // sort and UpdateFaultCounts.
                oemModuleModel = _moduleModels.FirstOrDefault(m => m.ShortName == Oem);
                // The OEM module's groups are added again here, so the same fault models can
                // appear twice. The Distinct calls below drop those repeats.
                if (oemModuleModel != null && oemModuleModel.Groups.Count > 0)
                    oemGroups.AddRange(oemModuleModel.Groups);

                // All tables feed one manufacturerGroup, which ends with the table and description
                // of the last table processed. For example, tables T1 and T2 give a single group
                // holding all faults and described with T2.
                var groupedByFaultTable = oemGroups.GroupBy(g => g.FaultCodeTable);
                var manufacturerGroup = new Models.OemGroupModel();

                foreach (var group in groupedByFaultTable)
                {
                    // Alerts run against the faults gathered from earlier tables. For the first
                    // table the group is still empty, so the method returns at once.
                    GetAlertsFoManufacturerFaults(group.Key, manufacturerGroup);

                    manufacturerGroup.Faults.AddRange(group.SelectMany(g=> g.Faults));
                    manufacturerGroup.PendingFaults.AddRange(group.SelectMany(g => g.PendingFaults));
                    manufacturerGroup.SingleOccurrenceFaults.AddRange(group.SelectMany(g => g.SingleOccurrenceFaults));
                    manufacturerGroup.InactiveFaults.AddRange(group.SelectMany(g => g.InactiveFaults));

                    manufacturerGroup.Faults = manufacturerGroup.Faults.Distinct().ToObservableCollection();
                    manufacturerGroup.PendingFaults = manufacturerGroup.PendingFaults.Distinct().ToObservableCollection();
                    manufacturerGroup.SingleOccurrenceFaults = manufacturerGroup.SingleOccurrenceFaults.Distinct().ToObservableCollection();
                    manufacturerGroup.InactiveFaults = manufacturerGroup.InactiveFaults.Distinct().ToObservableCollection();
                    manufacturerGroup.FaultCodeTable = group.Key;

                    // Both sums include every pending, single-occurrence and inactive fault, so
                    // the count is 0 only when those lists are empty. For example, 2 active faults
                    // with occurrences and 1 pending give "3 manufacturer faults", while one
                    // active-list fault with 0 occurrences alone gives "1 manufacturer inactive
                    // fault".
                    var oemFaultCodeTableZeroCount = manufacturerGroup.Faults.Count(f => f.Occurrences == 0) +
                                                     manufacturerGroup.PendingFaults.Count +
                                                     manufacturerGroup.SingleOccurrenceFaults.Count +
                                                     manufacturerGroup.InactiveFaults.Count;
                    var oemFaultCodeTableCount = manufacturerGroup.Faults.Count(f => f.Occurrences != 0) +
                                                 manufacturerGroup.PendingFaults.Count +
                                                 manufacturerGroup.SingleOccurrenceFaults.Count +
                                                 manufacturerGroup.InactiveFaults.Count;
                    switch (oemFaultCodeTableCount)
                    {
                        case 0 when oemFaultCodeTableZeroCount == 1:
                            // The manufacturer name comes from the OEM info found by table name,
                            // written as the enum member's name.
                            manufacturerGroup.Description = $"1 manufacturer inactive fault was found using fault code table {manufacturerGroup.FaultCodeTable?.Name} ({Enum.GetName(typeof(OemManufacturerType), OemUtil.FindOemInfo(manufacturerGroup.FaultCodeTable?.Name).Manufacturer)})";
                            break;
                        case 0:
                            manufacturerGroup.Description = $"{oemFaultCodeTableZeroCount} manufacturer inactive faults were found using fault code table {manufacturerGroup.FaultCodeTable?.Name} ({Enum.GetName(typeof(OemManufacturerType), OemUtil.FindOemInfo(manufacturerGroup.FaultCodeTable?.Name).Manufacturer)})";
                            break;
                        case 1:
                            manufacturerGroup.Description = $"1 manufacturer fault was found using fault code table {manufacturerGroup.FaultCodeTable?.Name} ({Enum.GetName(typeof(OemManufacturerType), OemUtil.FindOemInfo(manufacturerGroup.FaultCodeTable?.Name).Manufacturer)})";
                            break;
                        default:
                            manufacturerGroup.Description = $"{oemFaultCodeTableCount} manufacturer faults were found using fault code table {manufacturerGroup.FaultCodeTable?.Name} ({Enum.GetName(typeof(OemManufacturerType), OemUtil.FindOemInfo(manufacturerGroup.FaultCodeTable?.Name).Manufacturer)})";
                            break;
                    }
                }

                foreach (var module in _moduleModels)
                {
                    foreach (var group in module.Groups)
                        group.SortFaults();
                }

               

                // Remove old.
                oemModuleModel?.Groups.Clear();
                // The existing OEM module's groups were cleared just above, and the single
                // manufacturerGroup replaces them. If there is no OEM module, a new one is added.
                if (oemGroups.Count > 0)
                {
                    if (oemModuleModel == null)
                    {
                        _moduleModels.Add(new ModuleModel { Name = Oem, ShortName = Oem, Groups = new ObservableCollection<Models.OemGroupModel> { manufacturerGroup } });
                    }
                    else
                    {
                        oemModuleModel.Groups.Add(manufacturerGroup);
                        // Writing the same item back at its index raises a Replace notification on
                        // the ObservableCollection, so bound views refresh that entry.
                        _moduleModels[_moduleModels.IndexOf(oemModuleModel)] = oemModuleModel;
                    }
                }
            
                foreach (var module in _moduleModels)
                {
                    foreach (var group in module.Groups)
                        group.SortFaults();
                }
                // Counts are refreshed only when this path reaches the end, not on the early
                // return taken when there are no OEM groups.
                UpdateFaultCounts();
                Debug.Print($"FaultsViewModel - Client_FaultCodeReceived");
            });
        }

        /// <summary>
        /// Gets alerts for the manufacturer faults.
        /// </summary>
        private void GetAlertsFoManufacturerFaults(IXvdsDataSource table, Models.OemGroupModel manufacturerGroup)
        {
            // Returns without change when there is no table, the table has no alerts, there is no
            // group, or all four lists are null or empty.
            if (table == null)
                return;

            var alertKeys = table.Alerts;
            if (alertKeys == null || !alertKeys.Any())
                return;

            if (manufacturerGroup == null)
                return;

            if ((manufacturerGroup.Faults != null && manufacturerGroup.Faults.Count > 0) ||
                manufacturerGroup.PendingFaults != null && manufacturerGroup.PendingFaults.Count > 0 ||
                manufacturerGroup.InactiveFaults != null && manufacturerGroup.InactiveFaults.Count > 0 ||
                manufacturerGroup.SingleOccurrenceFaults != null && manufacturerGroup.SingleOccurrenceFaults.Count > 0)
            {
                // Faults and alerts are coming from the XVDS configuration so they don't have to be unique.
                // Need to create all buckets as what is in the existing group may not belong in the
                // wrong one...this is because alert keys can change, eg alert changes to active fault.
                var faults = manufacturerGroup.Faults == null ? new ObservableCollection<FaultModel>() : new ObservableCollection<FaultModel>(manufacturerGroup.Faults);

                // The three copies below, like the one above, are new collections. Everything
                // moved below changes only these copies, not the group's lists.
                var pendingFaults = manufacturerGroup.PendingFaults == null ? new ObservableCollection<FaultModel>() : new ObservableCollection<FaultModel>(manufacturerGroup.PendingFaults);

                var inactiveFaults = manufacturerGroup.InactiveFaults == null ? new ObservableCollection<FaultModel>() : new ObservableCollection<FaultModel>(manufacturerGroup.InactiveFaults);

                var singleOccurrenceFaults = manufacturerGroup.SingleOccurrenceFaults == null ? new ObservableCollection<FaultModel>() : new ObservableCollection<FaultModel>(manufacturerGroup.SingleOccurrenceFaults);

                // You can have more than one Fault in the collection that have the same SPN | FMI.
                // There will always be one alert.
                // We doon't show the alert itself in the table - we add the alert description
                // to the manufacturer fault.
                foreach (var key in alertKeys)
                {
                    // Alerts and faults are compared by the string forms of their SPN and FMI.
                    var faultKey = (Fault: key.Spn.ToString(), FMI: key.Fmi.ToString());
                    // Only the group's active Faults list is searched. An alert with no match
                    // there is skipped.
                    var fault = manufacturerGroup.Faults.FirstOrDefault(f => f.Fault.Spn.ToString() == faultKey.Fault && f.Fault.Fmi.ToString() == faultKey.FMI);
                    if (fault == null)
                        continue;

                    // The alert text goes onto a clone, and the clone is what gets placed in the
                    // copied lists.
                    var updated = fault.Clone();
                    // The alert counts as active when the matched fault has occurrences.
                    var isActiveAlert = (fault.Fault.Occurrences != 0);
                    // A blank alert description takes the key's cleaned description, or the FMI
                    // description when the key has none.
                    if (string.IsNullOrWhiteSpace(fault.AlertDescription))
                    {
                        if (!string.IsNullOrWhiteSpace(key.Description))
                            updated.AlertDescription = key.Description.CleanAlerts();
                        else if (fault.Fault.FmiDescription.Value.HasText())
                            updated.AlertDescription = fault.Fault.FmiDescription.Value.CleanAlerts();
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(key.Description))
                        {
                            if (!fault.AlertDescription.Contains(key.Description.CleanAlerts()))
                            {
                                // The description here is not blank, so the conditional picks "
                                // alert ", e.g. "Low oil" becomes "Low oil  alert ".
                                updated.AlertDescription = $"{fault.AlertDescription} {(fault.AlertDescription == string.Empty ? key.Description.CleanAlerts() : " alert ")}";
                            }
                        }
                    }

                    // Matches on the fault's SPN and FMI values.
                    bool hasAnyFault(IEnumerable<FaultModel> source) => source.Any(o => o.Fault.Spn == fault.Fault.Spn && o.Fault.Fmi == fault.Fault.Fmi);

                    // An inactive alert replaces the entry in pending, or otherwise in inactive.
                    // If neither holds the fault, the clone is added to pending.
                    if (!isActiveAlert)
                    {
                        if (hasAnyFault(pendingFaults))
                        {
                            var pendingFault = pendingFaults.FirstOrDefault(o => o.Spn == fault.Spn && o.Fmi == fault.Fmi);
                            if (pendingFault != null)
                                pendingFaults.Remove(pendingFault);
                            pendingFaults.Add(updated);
                        }
                        else if (hasAnyFault(inactiveFaults))
                        {
                            var inactiveFault = inactiveFaults.FirstOrDefault(o => o.Spn == fault.Spn && o.Fmi == fault.Fmi);
                            if (inactiveFault != null)
                                inactiveFaults.Remove(inactiveFault);
                            inactiveFaults.Add(updated);
                        }
                        else
                        {
                            pendingFaults.Add(updated);
                        }
                    }
                    else
                    {
                        // An active alert already in faults replaces its entry there. Otherwise an
                        // entry is moved into faults from single-occurrence, pending or inactive,
                        // in that order. For example, a fault found only in pending leaves pending
                        // and its clone joins faults. A fault in none of them adds nothing.
                        var hasActiveFault = hasAnyFault(faults);
                        if (!hasActiveFault)
                        {
                            if (hasAnyFault(singleOccurrenceFaults))
                            {
                                var singleFault = singleOccurrenceFaults.FirstOrDefault(o => o.Spn == fault.Spn && o.Fmi == fault.Fmi);
                                if (singleFault != null)
                                    singleOccurrenceFaults.Remove(singleFault);
                                faults.Add(updated);
                            }
                            else if (hasAnyFault(pendingFaults))
                            {
                                var pendingFault = pendingFaults.FirstOrDefault(o => o.Spn == fault.Spn && o.Fmi == fault.Fmi);
                                if (pendingFault != null)
                                    pendingFaults.Remove(pendingFault);
                                faults.Add(updated);
                            }
                            else if (hasAnyFault(inactiveFaults))
                            {
                                var inactiveFault = inactiveFaults.FirstOrDefault(o => o.Spn == fault.Spn && o.Fmi == fault.Fmi);
                                if (inactiveFault != null)
                                    inactiveFaults.Remove(inactiveFault);
                                faults.Add(updated);
                            }
                        }
                        else
                        {
                            var checkFault = faults.FirstOrDefault(o => o.Spn == fault.Spn && o.Fmi == fault.Fmi);
                            if (checkFault != null)
                                faults.Remove(checkFault);

                            faults.Add(updated);
                        }
                    }
                }
            }
        }
    }
}
