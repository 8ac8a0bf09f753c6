/*
 * Keeps two view-bound lists for a vehicle summary: calibration datapoints read from the connected
 * modules, and the non-redundant modules with their addresses. CalculateGroupsAsync rebuilds both
 * under a one-slot semaphore, calibrations first. It runs when the view activates or when an
 * ApplicationChangedNotification reports the Connect state. The work runs on thread-pool threads,
 * while each change to the bound collections goes through the WPF dispatcher. Fault events make
 * the modules' fault counts re-read, a connection-status event can re-subscribe fault groups and
 * refresh calibration values, and a communication-loss message empties both lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Models;
using DatapointModel = Dorvodor.Hds.Shell.Models.CalibrationDatapointModel;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class SummaryViewModel : ViewModelBase
    {
        #region Commands

        public RelayCommand ViewActivatedCommand { get; }
        public RelayCommand ViewDeactivatedCommand { get; }

        #endregion //Commands

        #region Fields

        private readonly ObservableCollection<DatapointModel> _calibrationData;
        private readonly ObservableCollection<ModuleModel> _modules;

        /// <summary>
        /// Maps each calibration Udi to its display name. UpdateCalibrations looks up a row's name
        /// here to find which Udi to read again.
        /// </summary>
        private static readonly List<KeyValuePair<Udi, string>> _calibrationUdiList;

        private readonly IXvdsClient _xvdsClient;
        private readonly IConnectionService _connectionService;
        private readonly IModuleService _moduleService;
        /// <summary>
        /// Allows one rebuild at a time, so two overlapping CalculateGroupsAsync calls cannot
        /// interleave their clears and adds on the bound collections.
        /// </summary>
        private readonly SemaphoreSlim _groupsLock = new SemaphoreSlim(1, 1);
        private readonly IDatapointService _dataPointService;        

        #endregion //Fields
                
        #region Properties

        /// <summary>
        /// Groups of calibrations.
        /// </summary>
        public ObservableCollection<DatapointModel> CalibrationData => _calibrationData;

        /// <summary>
        /// Collection of vehicle modules.
        /// </summary>
        public ObservableCollection<ModuleModel> Modules => _modules;

        /// <summary>
        /// True when at least one module is not the virtual calibration module. With no modules at
        /// all it is false.
        /// </summary>
        public bool IsCalibrationDataVisible => _xvdsClient.Modules.Any(c => !c.Name.Equals(EnvironmentalData.VIRTUALCAL));

        #endregion //Properties

        #region Static Constructor

        static SummaryViewModel()
        {
            _calibrationUdiList = new List<KeyValuePair<Udi, string>>
            {
                new KeyValuePair<Udi, string>(Udi.SoftwareIdentification, FormatCommonMessages.SwId),
                new KeyValuePair<Udi, string>(Udi.CalibrationId, FormatCommonMessages.CalibrationId),
                new KeyValuePair<Udi, string>(Udi.CalibrationVerificationNumber, FormatCommonMessages.Cvn)
            };
        }

        #endregion //Static Constructor

        #region Constructor

        public SummaryViewModel()
        {
            _xvdsClient = App.SimpleIoc.GetInstance<IXvdsClient>();
            _connectionService = App.SimpleIoc.GetInstance<IConnectionService>();
            _moduleService = App.SimpleIoc.GetInstance<IModuleService>();
            _dataPointService = App.SimpleIoc.GetInstance<IDatapointService>();
            _modules = new ObservableCollection<ModuleModel>();
            _calibrationData = new ObservableCollection<DatapointModel>();

            ViewActivatedCommand = new RelayCommand(ViewActivated);
            ViewDeactivatedCommand = new RelayCommand(ViewDeactivated);

            // Register for DTC data updates
            _xvdsClient.FaultCodeReceived += OnDtcDataReceivedHandler;
            // Handlers are attached for the life of this instance; nothing in the class detaches
            // them.
            _xvdsClient.ConnectionStatusReceived += OnXvdsClientDiagnosticMessageModeSuccessful;

            // Register for communication loss events
            MessengerInstance.Register<EventArgs<bool>>(
                this,
                ! _connectionService.UsingWifi
                    ? NotificationMessageTokenStrings.HardCommunicationLoss
                    : NotificationMessageTokenStrings.SoftCommunicationLoss,
                OnCommunicationLossHandler);

            // Register for application change events
            MessengerInstance.Register<ApplicationChangedNotification>(
                this,
                app =>
                {
                    // Only a change to the Connect state rebuilds the lists. The returned task is
                    // not awaited, so the handler returns before the rebuild ends.
                    if (app != null && app.Application.Equals(AppState.Connect))
                        CalculateGroupsAsync();
                });
        }

        #endregion //Constructor

        #region Helper Functions

        internal async Task CalculateGroupsAsync()
        {
            // Waits asynchronously, so a second caller queues here without blocking its thread.
            await _groupsLock.WaitAsync();
            try
            {
                // Update the calibration grouping
                await CalculateCalibrationsAsync();

                // Update the module grouping
                await RecalculateModuleGroupsAsync();
            }
            finally
            {
                // Released in finally, so a failing rebuild does not leave later calls waiting
                // forever.
                _groupsLock.Release();
            }
        }

        /// <summary>
        /// Calculates displayable module groups.
        /// </summary>
        async Task RecalculateModuleGroupsAsync()
        {
            // The module scan runs on a thread-pool thread, and only the Add is sent to the
            // dispatcher.
            await Task.Run(async () =>
            {
                var modules = _moduleService.GetNotRedundantModules();

                foreach (var m in modules)
                {
                    var ib = _xvdsClient.Modules.FirstOrDefault(ia => ia.Name == m.ModuleName);

                    if (ib == null)
                        continue;

                    // Models are only added, never removed here. Modules already present keep
                    // their entries, and a repeat run adds only new names.
                    if (!_modules.Any(module => ib.Name.Equals(module.Name)))
                    {
                        // BeginInvoke's operation is awaited, so each Add finishes before the next
                        // name is checked. This prevents a module being added twice within one
                        // pass.
                        await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            _modules.Add(new ModuleModel(ib, false));
                        }));
                    }
                }

                // update the address on the module model
                foreach (var m in _modules)
                {
                    // Addresses are refreshed for every listed model, including ones from earlier
                    // runs, as long as the client still has a module of that name.
                    var ib = _xvdsClient.Modules.FirstOrDefault(ia => ia.Name == m.Name);
                    if (ib != null)
                        m.Address = ib.EcuId;
                }
            });
        }

        async Task CalculateCalibrationsAsync()
        {
            await Task.Run(() =>
            {
                // Cleared and filled through the dispatcher because the collection is bound to the view.
                Application.Current.Dispatcher.Invoke(() => _calibrationData.Clear());

                var notRedundantCals = _dataPointService.GetDataPoints(DatapointTypes.Calibration);

                foreach (var cal in notRedundantCals)
                {
                    // Each calibration datapoint is compared against every client module. One
                    // datapoint can add a row for each module whose key matches its Source.
                    foreach (var xvdsModule in _xvdsClient.Modules)
                    {
                        // The match key is the descriptor's unique id and the ECU id joined by a
                        // dash. For example, id "ABC" with ECU id 17 gives "ABC-17", which must
                        // equal cal.Source exactly.
                        var s =
                                string.Concat
                                (
                                    xvdsModule.ModuleDescriptor.UniqueId,
                                    "-",
                                    xvdsModule.EcuId
                                );

                        if (!cal.Source.Equals(s))
                            continue;

                        object o;
                        // Chooses the value by assigned name: "SW ID" reads the software
                        // identification, "CALIBRATION ID" the calibration id, and any other name
                        // the verification number.
                        switch (cal.AssignedName)
                        {
                            case "SW ID":
                                o = xvdsModule.GetValue(Udi.SoftwareIdentification);
                                break;
                            case "CALIBRATION ID":
                                o = xvdsModule.GetValue(Udi.CalibrationId);
                                break;
                            default:
                                o = xvdsModule.GetValue(Udi.CalibrationVerificationNumber);
                                break;
                        }

                        // A null value gives a collapsed row showing a dash. Otherwise the row is
                        // visible and shows the value's text.
                        Application.Current.Dispatcher.Invoke(() => _calibrationData.Add
                        (
                            o == null
                                ? new DatapointModel(Visibility.Collapsed, cal.Index, cal.AssignedName, HdsConstants.Dash, cal.Source)
                                : new DatapointModel(Visibility.Visible, cal.Index, cal.AssignedName, o.ToString(), cal.Source)
                        ));
                    }
                }
            });
        }

        #endregion //Helper Functions

        private void OnXvdsClientDiagnosticMessageModeSuccessful(object sender, EventArgs e)
        {
            // Faults and calibrations are re-requested only in RP1210 testing mode or on an RP1210
            // connection with a Dalnemex device.
            if (App.SimpleIoc.GetInstance<ISettingsService>().TestingRp1210API || (_connectionService.CurrentConnectionType == ConnectionMode.Rp1210 &&
                                                      _connectionService.DeviceType == OemName.Dalnemex))
            {
                // Runs synchronously on the UI thread because UpdateCalibrations changes values on
                // rows bound to the view.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _xvdsClient.SubscribeFaultCodeGroups();
                    UpdateCalibrations();
                });
            }
        }

        private void UpdateCalibrations()
        {
            foreach (var calibrationDict in _calibrationData)
            {
                // Rows are matched to modules by ModuleName. Rows without a matching module keep
                // their old value.
                var xvdsModuleToUpdate = _xvdsClient.Modules.
                                         FirstOrDefault(c => c.Name == calibrationDict.ModuleName);

                if (xvdsModuleToUpdate is null)
                {
                    continue;
                }

                // The row's Name is looked up in the static name list to pick the Udi to read. A
                // missing value becomes a dash before conversion to text.
                var newValue = xvdsModuleToUpdate?.GetValue(_calibrationUdiList.FirstOrDefault(c=> c.Value == calibrationDict.Name).Key) ?? HdsConstants.Dash;
                calibrationDict.Value = newValue.ToString();
            }
        }

        private void ViewActivated()
        {
            // Started without awaiting; the semaphore makes repeated activations run one after
            // another.
            _ = CalculateGroupsAsync();
        }

        private void ViewDeactivated()
        {
        }

        /// <summary>
        /// New faults change the modules' fault counts.
        /// </summary>
        private void OnDtcDataReceivedHandler(object sender, FaultCodeReceivedEventArgs e)
        {
            foreach (var module in _modules)
            {
                // Fault counts are not stored here. The notifications only make bindings read both
                // counts again for every listed module.
                module.RaisePropertyChanged(nameof(ModuleModel.ActiveFaultCount));
                module.RaisePropertyChanged(nameof(ModuleModel.InactiveFaultCount));
            }
        }

        /// <summary>
        /// With the link lost the lists are emptied; they are built again when the summary is shown.
        /// </summary>
        private void OnCommunicationLossHandler(EventArgs<bool> e)
        {
            if (e.Value)
            {
                // Queued rather than run inline, and only when the message value is true; a false
                // value leaves both lists as they are.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    _modules.Clear();
                    _calibrationData.Clear();
                }));
            }
        }
    }
}
