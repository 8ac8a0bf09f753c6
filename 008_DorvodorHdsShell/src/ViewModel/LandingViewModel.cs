/*
 * Drives the landing screen: it lists the RP1210 adapters, scans the vehicle for its components
 * through the chosen adapter or in demo mode, and connects to the components the user checks. The
 * scan and connection services do the work; their state-change events come back on the UI thread
 * and end the busy state that SetScanning starts. The private scanning flag and the connection
 * state gate the commands. Computed properties such as IsReadyForScanning and CanUserSelectModules
 * have no store, so each change that affects them raises their names by hand. The chosen adapter
 * and device are written to the app config, so later LoadVendors calls pick them again.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Dorvodor.Hds.Shell.Models;
using System.Windows;
using Dorvodor.Hds.Shell;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Vehicle;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class LandingViewModel : ViewModelBase
    {
        private readonly IConnectionService connectionService;
        private readonly IModuleService moduleService;
        private readonly ISettingsService settings;
        private readonly IRp1210Service rp1210Service;
        private readonly IAppConfigReaderWriter appConfigReaderWriter;
        private readonly IScanVehicleService scanVehicleService;
        private readonly IRepairConnectService repairConnectService;
        private readonly IVehicleSummaryReportService vehicleHistoryReportService;

        private bool scanning = false;
        /// <summary>
        /// Null before any scan and while one runs, true only after a successful scan and false
        /// after any other final state; IsReadyForScanning needs it to be true.
        /// </summary>
        private bool? isReadyForScanning = null;
        private bool showLmtSelections = false;
        private bool showHdSelections = false;
        private bool showBusyIndicator = false;
        private string statusText = string.Empty;
        private IDeviceInfo selectedDevice = null;
        private IVendorInfo selectedVendor = null;
        private ILmtConfigItem lmtLastSelectedItem = null;
        private LmtSelectionListModel lmtSelectedCrumb = null;
        private ICommand connectCommand = null;
        private ICommand componentCheckedStateChangedCommand = null;
        private ICommand viewActivatedCommand = null;
        private ICommand loadlastScanningVehicleCommand = null;
        private ICommand resetLmtSelectionslCommand = null;
        private ICommand scanCommand = null;
        private ICommand demoModeCommand = null;
        private Action scanFailedAction = null;
        private ObservableCollection<AutoIdItemModel> autoIdItems;
        private List<LmtSelectionListModel> lmtSelectionLists = null;
        private IList<IDeviceInfo> devices = null;
        private IList<IVendorInfo> vendors = null;

        public LandingViewModel()
        {
            connectionService = ServiceLocator.GetService<IConnectionService>();
            moduleService = ServiceLocator.GetService<IModuleService>();
            settings = ServiceLocator.GetService<ISettingsService>();
            rp1210Service = ServiceLocator.GetService<IRp1210Service>();
            appConfigReaderWriter = ServiceLocator.GetService<IAppConfigReaderWriter>();
            scanVehicleService = ServiceLocator.GetService<IScanVehicleService>();
            repairConnectService = ServiceLocator.GetService<IRepairConnectService>();
            vehicleHistoryReportService = ServiceLocator.GetService<IVehicleSummaryReportService>();
            autoIdItems = new ObservableCollection<AutoIdItemModel>();
            LmtSelectionListCrumbs = new ObservableCollection<LmtSelectionListModel>();

            // CheckBeginInvokeOnUI runs the handler at once on the UI thread or queues it there,
            // so the collections and bound properties are changed only on the UI thread even when
            // the services raise their events elsewhere.
            scanVehicleService.ScanVehicleStateChanged += (s, e) => DispatcherHelper.CheckBeginInvokeOnUI(() => OnScanVehicleStateChanged(e.State));
            connectionService.ConnectVehicleStateChanged += (s, e) => DispatcherHelper.CheckBeginInvokeOnUI(() => OnConnectVehicleStateChanged(e.State));
        }

        /// <summary>
        /// Connects to the vehicle's checked components.
        /// </summary>
        public ICommand ConnectCommand => connectCommand ?? (connectCommand = new RelayCommand(Connect, () => IsReadyForScanning && !scanning));

        /// <summary>
        /// The view runs this when a component's check box changes, because the selection-derived
        /// properties have no store of their own and must be raised by hand.
        /// </summary>
        public ICommand ComponentCheckedStateChangedCommand => componentCheckedStateChangedCommand ?? (componentCheckedStateChangedCommand = new RelayCommand(UpdateSelectAllComponents));

        public ICommand ViewActivatedCommand => viewActivatedCommand ?? (viewActivatedCommand = new RelayCommand(LoadVendors));

        public Action ScanFailedAction { get => scanFailedAction; set => scanFailedAction = value; }

        public bool? SelectAllComponents
        {
            // Tri-state summary of the check boxes: none checked, or no items at all, gives false,
            // all checked gives true and some gives null; e.g. 1 of 3 checked yields null.
            get
            {
                var selected = autoIdItems.Count(i => i.IsSelected);
                return selected == 0 ? false : selected == autoIdItems.Count ? (bool?)true : null;
            }
            set
            {
                foreach (var item in autoIdItems)
                {
                    // Only true checks every item; false and null both clear every item.
                    item.IsSelected = value == true;
                }

                UpdateSelectAllComponents();
            }
        }

        /// <summary>
        /// Joins the scan outcome with the selection: after a failed scan or with nothing checked
        /// it is false, which keeps ConnectCommand disabled.
        /// </summary>
        public bool IsReadyForScanning => isReadyForScanning == true && autoIdItems.Any(i => i.IsSelected);

        /// <summary>
        /// Modules can be picked only when a scan produced items, no scan or connect is running and
        /// no connection is established.
        /// </summary>
        public bool CanUserSelectModules => autoIdItems.Count > 0 && !scanning && Disconnected;

        /// <summary>
        /// Scans in demo mode, without an adapter.
        /// </summary>
        public ICommand DemoModeCommand => demoModeCommand ?? (demoModeCommand = new RelayCommand(() => Scan(AutoIdScanMode.Demo), () => !scanning && Disconnected));

        /// <summary>
        /// Scans the vehicle through the selected adapter device for its components.
        /// </summary>
        public ICommand ScanCommand => scanCommand ?? (scanCommand = new RelayCommand(() => Scan(ShowLmtSelections ? AutoIdScanMode.Lmt : AutoIdScanMode.Auto), () => IsDeviceSelected && !scanning && Disconnected));

        public ObservableCollection<AutoIdItemModel> AutoIdItems { get => autoIdItems; private set => Set(ref autoIdItems, value); }

        public List<LmtSelectionListModel> LmtSelectionLists { get => lmtSelectionLists; private set => Set(ref lmtSelectionLists, value); }

        /// <summary>
        /// The last list in LmtSelectionLists, or null when that list is null or empty.
        /// </summary>
        public LmtSelectionListModel LmtLastSelectedList => lmtSelectionLists?.LastOrDefault();

        public ObservableCollection<LmtSelectionListModel> LmtSelectionListCrumbs { get; }

        public LmtSelectionListModel LmtSelectedCrumb { get => lmtSelectedCrumb; set => Set(ref lmtSelectedCrumb, value); }

        /// <summary>
        /// Read live from the connection service, so the view only sees a change when
        /// OnConnectVehicleStateChanged raises it.
        /// </summary>
        public bool Connected => connectionService.ConnectVehicleState == ConnectVehicleState.Success;

        public bool Disconnected => !Connected;

        public bool Scanning => scanning;

        public IList<IDeviceInfo> Devices { get => devices; private set => Set(ref devices, value); }

        public IList<IVendorInfo> Vendors { get => vendors; private set => Set(ref vendors, value); }

        public IVendorInfo SelectedVendor
        {
            get => selectedVendor;
            set
            {
                // Set returns false when the same vendor is assigned again, so the device list and
                // device choice are rebuilt only on a real change.
                if (Set(ref selectedVendor, value))
                {
                    // A null vendor gives an empty device array rather than null, so the
                    // FirstOrDefault calls below still work and SelectedDevice becomes null.
                    Devices = value?.Devices ?? new IDeviceInfo[0];
                    // Prefers the device whose id is stored for this vendor's implementation under
                    // J1939, then the first device, then null when there are none; e.g. a stored
                    // id of 2 among devices 1 and 2 picks device 2.
                    SelectedDevice = Devices.FirstOrDefault(d => d.DeviceId == appConfigReaderWriter.GetDeviceId(value?.Implementation, "J1939")) ?? Devices.FirstOrDefault();
                }
            }
        }

        public ICommand LoadLastLmtVehicleCommand => loadlastScanningVehicleCommand;

        /// <summary>
        /// Clears the breadcrumb trail, the selected crumb and the last picked item, which makes
        /// IsLmtModuleOrVehicleSelected and IsLmtModuleSelected false.
        /// </summary>
        public ICommand ResetLmtSelectionsCommand => resetLmtSelectionslCommand ?? (resetLmtSelectionslCommand = new RelayCommand(() =>
        {
            LmtSelectionListCrumbs.Clear();
            LmtSelectedCrumb = null;
            lmtLastSelectedItem = null;
        }));

        public bool IsLmtModuleOrVehicleSelected => lmtLastSelectedItem != null;

        public bool IsLmtModuleSelected => lmtLastSelectedItem is ILmtConfigModule;

        public bool ShowLmtSelections { get => showLmtSelections; set => Set(ref showLmtSelections, value); }
        public bool ShowHdSelections { get => showHdSelections; set => Set(ref showHdSelections, value); }

        /// <summary>
        /// Both a vendor and a device are needed before ScanCommand can run.
        /// </summary>
        public bool IsDeviceSelected => selectedVendor != null && selectedDevice != null;

        public IDeviceInfo SelectedDevice
        {
            get => selectedDevice;
            set
            {
                if (Set(ref selectedDevice, value))
                {
                    // IsDeviceSelected is computed, so it is raised by hand whenever the device
                    // changes.
                    RaisePropertyChanged(nameof(IsDeviceSelected));
                }
            }
        }

        public bool ShowBusyIndicator { get => showBusyIndicator; private set => Set(ref showBusyIndicator, value); }

        public string StatusText { get => statusText; private set => Set(ref statusText, value); }

        /// <summary>
        /// Lists the installed adapters and selects the default one.
        /// </summary>
        private void LoadVendors()
        {
            // Runs each time the view is activated; assigning SelectedVendor also rebuilds Devices
            // and SelectedDevice through its setter.
            Vendors = rp1210Service.ReadAllVendorInfo();
            var implementation = appConfigReaderWriter.GetDefaultImplementation();
            SelectedVendor = Vendors.FirstOrDefault(v => v.Implementation == implementation) ?? Vendors.FirstOrDefault();
            // The status clears when adapters exist, so an earlier message does not stay on
            // screen.
            StatusText = Vendors.Count == 0 ? Strings.NoRP1210AdaptersInstalled : string.Empty;
        }

        private void Scan(AutoIdScanMode mode)
        {
            // Demo mode skips the adapter entirely, which is why DemoModeCommand does not need a
            // selected vendor or device.
            if (mode != AutoIdScanMode.Demo)
            {
                // The choice is saved before the VCI check, so even a failed attempt becomes the
                // default that LoadVendors picks next time.
                appConfigReaderWriter.SetDefaultImplementation(selectedVendor.Implementation);
                appConfigReaderWriter.SetDeviceIds(selectedVendor.Implementation, selectedVendor.Protocols, selectedDevice);
                StatusText = Strings.ConnectingToVCI;
                // On failure the method returns before clearing items or setting the busy state,
                // so the previous scan results and readiness stay as they were.
                if (!rp1210Service.GetVciStatus(selectedVendor, selectedDevice))
                {
                    StatusText = Strings.UnableConnectToVCI;
                    return;
                }

                // Both services get the same implementation, so the scan and the later connect go
                // through the same adapter.
                scanVehicleService.Rp1210Implementation = selectedVendor.Implementation;
                connectionService.Rp1210Implementation = selectedVendor.Implementation;
            }

            // Clearing the items and resetting readiness to null keeps Connect disabled until the
            // scan reports a final state.
            AutoIdItems.Clear();
            isReadyForScanning = null;
            SetScanning(true, Strings.ScanningVehicle);
            scanVehicleService.BeginScan(mode);
        }

        private void OnScanVehicleStateChanged(ScanVehicleState state)
        {
            // Progress reports are ignored; only a final state ends the busy state.
            if (state == ScanVehicleState.Scanning)
            {
                return;
            }

            isReadyForScanning = state == ScanVehicleState.Success;
            if (state == ScanVehicleState.Success)
            {
                // Items are added only on Success; any other final state leaves the list empty, as
                // Scan cleared it, so CanUserSelectModules stays false.
                foreach (var item in scanVehicleService.SortAutoIdItems(scanVehicleService.AutoIdItems))
                {
                    AutoIdItems.Add(new AutoIdItemModel(item));
                }
            }

            // Any final state other than Success shows the failed text, but only Failure runs
            // ScanFailedAction below.
            SetScanning(false, state == ScanVehicleState.Success ? Strings.VehicleScanPassed : Strings.VehicleScanFailed);
            UpdateSelectAllComponents();
            if (state == ScanVehicleState.Failure)
            {
                ScanFailedAction?.Invoke();
            }
        }

        private void Connect()
        {
            SetScanning(true, Strings.RegisteringModule);
            // The checked items are copied into a new list when the command runs, so later check
            // changes do not alter what is being connected.
            connectionService.BeginConnect(AutoIdItems.Where(i => i.IsSelected).Select(i => i.AutoIdItem).ToList());
        }

        private void OnConnectVehicleStateChanged(ConnectVehicleState state)
        {
            // Success, Failure and None end the busy state, Failure with the unable-to-connect
            // text and the others with an empty status; any other state leaves the busy indicator
            // on.
            if (state == ConnectVehicleState.Success || state == ConnectVehicleState.Failure || state == ConnectVehicleState.None)
            {
                SetScanning(false, state == ConnectVehicleState.Failure ? Strings.UnableConnectToVCI : string.Empty);
            }

            // Connected, Disconnected and CanUserSelectModules read the service state live, so
            // they are raised on every state change.
            RaisePropertyChanged(nameof(Connected));
            RaisePropertyChanged(nameof(Disconnected));
            RaisePropertyChanged(nameof(CanUserSelectModules));
        }

        private void SetScanning(bool value, string status)
        {
            // scanning raises nothing itself; this method changes it together with the busy
            // indicator and status and then raises the properties that read it.
            scanning = value;
            ShowBusyIndicator = value;
            StatusText = status;
            RaisePropertyChanged(nameof(Scanning));
            RaisePropertyChanged(nameof(CanUserSelectModules));
        }

        private void UpdateSelectAllComponents()
        {
            // These three properties are computed from autoIdItems, so they are raised after any
            // selection or item change.
            RaisePropertyChanged(nameof(SelectAllComponents));
            RaisePropertyChanged(nameof(IsReadyForScanning));
            RaisePropertyChanged(nameof(CanUserSelectModules));
        }
    }
}
