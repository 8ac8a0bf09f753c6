/*
 * Lets the user enter or correct the vehicle's VIN and unit number: values come from the module
 * service and the unit number store, Check validates them, and OK writes them back to both. The
 * properties raise nothing themselves, so Check refreshes the whole view at once. Close sets
 * IsCloseWindow and returns navigation to the previous screen.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Common.Services;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Vehicle;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common;
using Dorvodor.VehicleHistory.Data;


namespace Dorvodor.Hds.Shell.ViewModel
{
    public class VehicleIdViewModel : ViewModelBase
    {
        private readonly ISettingsService settings;
        private readonly IUnitNumberService unitNumberService;
        private readonly IVehicleHistoryStorageService vehicleHistoryStorageService;
        private ICommand cancelCommand;
        private ICommand okCommand;
        private ICommand loadWindowCommand;
        private ICommand closeWindowCommand;
        private ICommand closingWindowCommand;
        private bool? isCloseWindow;
        private UnitNumberStatus unitNumberStatus;
        private VinCheckStatus vinStatus;
        private string instructions;
        private string unitNumber;
        private string unitNumberStatusDescription;
        private string vin;
        private string vinStatusDescription;
        private string selectedSearchedVin;
        private string initialVin;
        private string initialUnitNumber;
        private bool showVin;
        private bool unitNumberIsValid;
        private bool unitNumberEntryAllowed;
        private bool vinIsValid;
        private ObservableCollection<string> matchingVins;

        public bool AllowCancel { get; }
        /// <summary>
        /// Get-only and never assigned, so it stays false and OK requires a valid VIN.
        /// </summary>
        public bool AllowInvalidVin { get; }
        public bool AllowProceed { get; }
        public bool ShowVin { get; set; }
        public string Instructions { get; set; }

        public string UnitNumber { get; set; }

        public UnitNumberStatus UnitNumberStatus { get; set; }

        public bool UnitNumberIsValid { get; set; }

        /// <summary>
        /// Read from the unit number service once, when the model is built.
        /// </summary>
        public int UnitNumberMaxLength { get; }

        public bool UnitNumberSupported { get; }

        public string UnitNumberStatusDescription { get; private set; }

        public bool UnitNumberEntryAllowed { get; set; }

        public string Vin { get; set; }

        public ObservableCollection<string> MatchingVins { get; private set; }

        public bool VinIsValid { get; set; }

        public VinCheckStatus VinStatus { get; private set; }

        public string VinStatusDescription { get; private set; }

        public bool? IsCloseWindow { get; set; }

        public string SelectedSearchedVin { get; set; }

        public ICommand CancelCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand LoadWindowCommand { get; }

        public ICommand CloseWindowCommand { get; }
        public ICommand ClosingWindowCommand { get; }

        private readonly IModuleService moduleService;

        /// <summary>
        /// Opened from the toolbar to enter or correct the vehicle's VIN and unit number.
        /// </summary>
        public VehicleIdViewModel()
        {
            unitNumberService = ServiceLocator.GetService<IUnitNumberService>();
            moduleService = ServiceLocator.GetService<IModuleService>();
            vehicleHistoryStorageService = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            AllowCancel = true;
            ShowVin = UnitNumberEntryAllowed = UnitNumberSupported = true;
            UnitNumberMaxLength = unitNumberService.MaximumLength;
            MatchingVins = new ObservableCollection<string>();
            OkCommand = new RelayCommand(Ok);
            CancelCommand = new RelayCommand(() => Close(false));
            LoadWindowCommand = new RelayCommand(Load);
            // Load runs here and again through LoadWindowCommand, so values are read both when the
            // model is built and each time the window loads.
            Load();
        }

        private void Load()
        {
            Vin = moduleService.Vin;
            // The unit number stored for this VIN wins; with no VIN, or no number stored for it,
            // the module service's unit number is used.
            UnitNumber = (string.IsNullOrEmpty(Vin) ? null : unitNumberService.GetUnitNumber(Vin)) ?? moduleService.UnitNumber;
            Check();
        }

        private void Check()
        {
            VinStatus = Dorvodor.Vehicle.Vin.CheckIsValid(Vin);
            // The connected vehicle's own VIN is taken as the program takes it elsewhere: a wrong check digit alone passes unless a valid VIN is forced.
            VinIsValid = VinStatus == VinCheckStatus.Valid || (Vin == moduleService.Vin && Dorvodor.Vehicle.Vin.IsValidVIN(Vin, FleetManagementAccessControl.ForceValidVin));
            // The resource key is built from the enum name, e.g. "VinStatusValid" for Valid; a
            // status with no resource text falls back to the generic invalid-VIN text, and the
            // unit number text below works the same way.
            VinStatusDescription = Strings.ResourceManager.GetString("VinStatus" + VinStatus) ?? Strings.VinIsInvalid;
            UnitNumberStatus = unitNumberService.GetStatus(UnitNumber);
            UnitNumberIsValid = UnitNumberStatus == UnitNumberStatus.Valid;
            UnitNumberStatusDescription = Strings.ResourceManager.GetString("UnitNumberStatus" + UnitNumberStatus) ?? Strings.ValidUnitNumberRequired;
            // An empty property name tells WPF that every property changed, which refreshes all
            // bindings at once.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Keeps a valid unit number for the VIN (a valid VIN unless an invalid one is allowed) and goes back;
        /// a new unit number starts a vehicle-history session under it.
        /// </summary>
        private void Ok()
        {
            // Checks again because the fields may have been edited since the last check; invalid
            // input returns with the window still open and the status texts refreshed.
            Check();
            if (!UnitNumberIsValid || !(VinIsValid || AllowInvalidVin))
                return;
            // Compared before the module service is updated below, so it tells whether the entered
            // number differs from the one in use.
            var unitNumberChanged = UnitNumber != moduleService.UnitNumber;
            // The VIN is trimmed and upper-cased before it keys the unit number store and is
            // handed to the module service.
            Vin = Vin.Trim().ToUpper();
            unitNumberService.SetUnitNumber(Vin, UnitNumber);
            moduleService.Vin = Vin;
            moduleService.UnitNumber = UnitNumber;
            if (unitNumberChanged)
                vehicleHistoryStorageService.CreateSession();
            Close(true);
        }

        private void Close(bool result)
        {
            // Both OK and Cancel end here; the flag is raised by hand because the property raises
            // nothing itself.
            IsCloseWindow = result;
            RaisePropertyChanged(nameof(IsCloseWindow));
            ServiceLocator.GetService<INavigationService>().GetPreviousScreen();
        }
    }
}
