using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Utilities;
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Constants = Dorvodor.Hds.Shell.Constants.Constants;
using Dorvodor.Hds.Shell.Services.LMT;
using Dorvodor.Hds.Shell.Models;
using System.Windows;
using Dorvodor.Hds.Shell;
using Dorvodor.Hds.Shell.Constants;
using Dorvodor.Hds.Shell.HdsException;
using Dorvodor.Hds.Common.Logging;
using Dorvodor.Hds.Shell.Models.LMT;
using Dorvodor.Hds.Shell.Models.Vehicle;
using Dorvodor.Hds.Shell.UnitNumber;
using Dorvodor.Hds.Shell.Services.VehicleHistory;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.VehicleHistory.Data.Models;
using Dorvodor.VehicleHistory.Data.Services;
using Dorvodor.Vehicle;
using Dorvodor.Vehicle.Lmt;
using Dorvodor.Vehicle.Smart;
using Dorvodor.Vehicle.Xml;
using Dorvodor.Hds.Shell.ViewModel.Sps;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Services.About;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Start screen for choosing an adapter vendor and device, connecting, picking modules or
    /// selections, and starting a vehicle scan.
    /// </summary>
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
        /// Nullable field behind a non-nullable property; null stands for readiness not yet
        /// determined.
        /// </summary>
        private bool? isReadyForScanning = null;
        private bool showLmtSelections = false;
        private bool showHdSelections = false;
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

        public ICommand ConnectCommand { get; }

        public ICommand ComponentCheckedStateChangedCommand { get; }

        public ICommand ViewActivatedCommand { get; }

        /// <summary>
        /// Callback the view can assign; it is null until set, so any invocation must allow for no
        /// handler.
        /// </summary>
        public Action ScanFailedAction { get; set; } = null;

        /// <summary>
        /// Nullable so a tri-state "select all" box can show a mixed state when only some
        /// components are checked.
        /// </summary>
        public bool? SelectAllComponents { get; set; } = null;

        /// <summary>
        /// Get-only here; readiness derives from connection and selection state, not from the view.
        /// </summary>
        public bool IsReadyForScanning { get; }

        public bool CanUserSelectModules { get; }

        public ICommand DemoModeCommand { get; }

        public ICommand ScanCommand { get; }

        public ObservableCollection<AutoIdItemModel> AutoIdItems { get; private set; }

        public List<LmtSelectionListModel> LmtSelectionLists { get; private set; }

        public LmtSelectionListModel LmtLastSelectedList { get; }

        public ObservableCollection<LmtSelectionListModel> LmtSelectionListCrumbs { get; }

        public LmtSelectionListModel LmtSelectedCrumb { get; set; }

        /// <summary>
        /// Connected and Disconnected are separate get-only flags so the view can bind each
        /// directly without a converter.
        /// </summary>
        public bool Connected { get; }

        public bool Disconnected { get; }

        public bool Scanning { get; }

        /// <summary>
        /// Devices and Vendors are replaced only inside this class; SelectedDevice and
        /// SelectedVendor are expected to come from these lists.
        /// </summary>
        public IList<IDeviceInfo> Devices { get; private set; }

        public IList<IVendorInfo> Vendors { get; private set; }

        public IVendorInfo SelectedVendor { get; set; }

        public ICommand LoadLastLmtVehicleCommand { get; }

        public ICommand ResetLmtSelectionsCommand { get; }

        public bool IsLmtModuleOrVehicleSelected { get; }

        public bool IsLmtModuleSelected { get; }

        public bool ShowLmtSelections { get; set; }
        public bool ShowHdSelections { get; set; }

        public bool IsDeviceSelected { get; }

        public IDeviceInfo SelectedDevice { get; set; }

        /// <summary>
        /// Starts false so no busy indicator shows until work begins; only this class may set it.
        /// </summary>
        public bool ShowBusyIndicator { get; private set; } = false;

        public string StatusText { get; private set; }
    }
}
