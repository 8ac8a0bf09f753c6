/*
 * Drives the vehicle identification screen, where the user either picks year, make, model, engine,
 * brakes and transmission qualifiers or, for non-DTC communication, walks protocol, MID, message
 * type and code lists. The constructor resolves services, creates every selector collection empty
 * and builds the commands, and Initialize then fills and hooks one of the two list families
 * depending on NonDtcCommunications. ExecuteViewActivatedCommand subscribes to connection, scan
 * and fleet-management events, loads the VIN and status and starts CommunicateWithVehicle, and
 * ExecuteViewDeactivatedCommand detaches those same handlers. Selection setters cascade to the
 * next list, and the computed enablement properties read live connection state and raise nothing
 * themselves, so SetButtonsEnabled is what refreshes their bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.View;
using Dorvodor.Vehicle;
using Validator = Dorvodor.Vehicle.Vin;
using _strings = Dorvodor.Hds.Shell.Strings;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public partial class VehicleLookupViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// The services are resolved once in the constructor; the computed properties below read
        /// _svcConnection.Communications on every get, so they reflect the connection as it is at
        /// that moment.
        /// </summary>
        private readonly IRepairConnectService _svcRepairConnect;
        private readonly IModuleService _svcModule;
        private readonly IScanVehicleService _svcScanVehicle;
        private readonly IConnectionService _svcConnection;
        private readonly ILogService _svcLog;

        private ICommand decodeVinCommand;
        private ICommand selectQualifiedVehicleCommand;
        private ICommand skipCommand;
        private ICommand submitCommand;
        private ICommand viewActivatedCommand;
        private ICommand viewDeactivatedCommand;

        private ObservableCollection<QualifierModel> years;
        private ObservableCollection<QualifierModel> makes;
        private ObservableCollection<QualifierModel> models;
        private ObservableCollection<QualifierModel> engines;
        private ObservableCollection<QualifierModel> brakes;
        private ObservableCollection<QualifierModel> transmissions;

        private QualifierModel selectedYear;
        private QualifierModel selectedMake;
        private QualifierModel selectedModel;
        private QualifierModel selectedEngine;
        private QualifierModel selectedBrakes;
        private QualifierModel selectedTransmission;

        private Action<bool> callback;
        /// <summary>
        /// While this is null, DecodeVinEnabled, ShowAllVehicleQualifiers,
        /// MultipleEnginesOnVinDecode and the year, make, model, engine and brakes enablements all
        /// read false, ProtocolsEnabled is false unless its invalid-VIN override applies, and
        /// activation attaches no QualifiersChanged handler.
        /// </summary>
        private VehicleQualifyingOptions vehicleQualifyingOptions;

        private bool showFaultLookup;
        private bool j1587Selected;
        private bool j1939Selected;
        private bool obd2Selected;
        private bool oemSelected;
        private bool useVin;

        private string vin;
        /// <summary>
        /// Must be assigned before Initialize, which copies it into the connection and the Vin box;
        /// ExecuteViewActivatedCommand later overwrites it with the connection's value, or an empty
        /// string when that is null.
        /// </summary>
        private string vehicleHistoryDisconnectedVin;

        private bool userCanEnterVin;

        private string statusText;

        private bool isVehicleLookupActivated;
        private ObservableCollection<DtcSelectorModel> protocols;
        private ObservableCollection<DtcSelectorModel> midCodes;
        private ObservableCollection<DtcSelectorModel> messageTypes;
        private ObservableCollection<DtcSelectorModel> pidCodes;
        private ObservableCollection<DtcSelectorModel> sidCodes;
        private ObservableCollection<DtcSelectorModel> j1587FmiCodes;
        private ObservableCollection<DtcSelectorModel> sourceAddressCodes;
        private ObservableCollection<DtcSelectorModel> spnCodes;
        private ObservableCollection<DtcSelectorModel> j1939FmiCodes;
        private ObservableCollection<DtcSelectorModel> systemIdCodes;
        private ObservableCollection<DtcSelectorModel> troubleCodes;
        private ObservableCollection<DtcSelectorModel> obd2SystemTypes;
        private ObservableCollection<DtcSelectorModel> oemCodes;
        private ObservableCollection<DtcSelectorModel> oemSystemTypes;

        private DtcSelectorModel selectedProtocol;
        private DtcSelectorModel selectedMidCode;
        private DtcSelectorModel selectedMessageType;
        private DtcSelectorModel selectedPidCode;
        private DtcSelectorModel selectedSidCode;
        private DtcSelectorModel selectedSourceAddressCode;
        private DtcSelectorModel selectedSpnCode;
        private DtcSelectorModel selectedJ1587FmiCode;
        private DtcSelectorModel selectedJ1939FmiCode;
        private DtcSelectorModel selectedSystemIdCode;
        private DtcSelectorModel selectedTroubleCode;
        private DtcSelectorModel selectedObd2SystemType;
        private DtcSelectorModel selectedOemCode;
        private DtcSelectorModel selectedOemSystemType;

        /// <summary>
        /// Decides the no-protocols outcome in ExecuteViewActivatedCommand: null leads to a failure
        /// event and leaving the screen, a value leads to an automatic submit.
        /// </summary>
        private IdentifiedM1Vehicle identifiedM1VehicleDetails;

        #endregion Private Fields

        #region Construction

        public VehicleLookupViewModel()
        {
            _svcRepairConnect = ServiceLocator.GetService<IRepairConnectService>();
            _svcModule = ServiceLocator.GetService<IModuleService>();
            _svcScanVehicle = ServiceLocator.GetService<IScanVehicleService>();
            _svcConnection = ServiceLocator.GetService<IConnectionService>();
            _svcLog = ServiceLocator.GetService<ILogService>();

            viewActivatedCommand = new RelayCommand<object>(ExecuteViewActivatedCommand);
            viewDeactivatedCommand = new RelayCommand<object>(ExecuteViewDeactivatedCommand);

            Years = new ObservableCollection<QualifierModel>();
            Makes = new ObservableCollection<QualifierModel>();
            Models = new ObservableCollection<QualifierModel>();
            Engines = new ObservableCollection<QualifierModel>();
            Brakes = new ObservableCollection<QualifierModel>();
            Transmissions = new ObservableCollection<QualifierModel>();

            // The DTC selector collections are created empty in every case; Initialize decides
            // through NonDtcCommunications whether these or the qualifier collections above get
            // filled.
            Protocols = new ObservableCollection<DtcSelectorModel>();
            MidCodes = new ObservableCollection<DtcSelectorModel>();
            MessageTypes = new ObservableCollection<DtcSelectorModel>();
            PidCodes = new ObservableCollection<DtcSelectorModel>();
            SidCodes = new ObservableCollection<DtcSelectorModel>();
            J1587FmiCodes = new ObservableCollection<DtcSelectorModel>();
            SourceAddressCodes = new ObservableCollection<DtcSelectorModel>();
            SpnCodes = new ObservableCollection<DtcSelectorModel>();
            J1939FmiCodes = new ObservableCollection<DtcSelectorModel>();
            SystemIdCodes = new ObservableCollection<DtcSelectorModel>();
            TroubleCodes = new ObservableCollection<DtcSelectorModel>();
            Obd2SystemTypes = new ObservableCollection<DtcSelectorModel>();
            OemCodes = new ObservableCollection<DtcSelectorModel>();
            OemSystemTypes = new ObservableCollection<DtcSelectorModel>();

            selectQualifiedVehicleCommand = new RelayCommand(ExecuteSelectQualifiedVehicleCommandCommand);

            skipCommand = new RelayCommand(ExecuteSkipCommand);

            // Submit is allowed when protocols are enabled and either the connection reports an
            // invalid VIN or the year selector is enabled. For example, with the user able to type
            // a VIN and an invalid VIN reported, ProtocolsEnabled is true through its override and
            // ConnectionHasInvalidVin is true, so Submit is available even though YearEnabled is
            // false when the decode gave a single configuration. CommandWpf's RelayCommand
            // re-evaluates this predicate whenever WPF's CommandManager requeries commands.
            submitCommand = new RelayCommand(
                ExecuteSubmitCommand,
                () => ProtocolsEnabled && (ConnectionHasInvalidVin || YearEnabled));

            // Decode VIN needs qualifying options, a non-blank Vin and the fleet-management VIN
            // option checked; a Vin of spaces only keeps it disabled.
            decodeVinCommand = new RelayCommand(
                ExecuteDecodeVinCommand,
                () => DecodeVinEnabled);
        }

        #endregion Construction

        #region Commands

        public ICommand DecodeVinCommand => decodeVinCommand;
        public ICommand SelectQualifiedVehicleCommand => selectQualifiedVehicleCommand;
        public ICommand SkipCommand => skipCommand;
        public ICommand SubmitCommand => submitCommand;
        public ICommand ViewActivatedCommand => viewActivatedCommand;
        public ICommand ViewDeactivatedCommand => viewDeactivatedCommand;
        #endregion Commands

        #region Properties

        /// <summary>
        /// Replacing a whole collection raises PropertyChanged so the bound list switches to the
        /// new instance; items added to the existing instance are reported by ObservableCollection
        /// itself.
        /// </summary>
        public ObservableCollection<QualifierModel> Years
        {
            get => years;
            set
            {
                years = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<QualifierModel> Makes
        {
            get => makes;
            set
            {
                makes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<QualifierModel> Models
        {
            get => models;
            set
            {
                models = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<QualifierModel> Engines
        {
            get => engines;
            set
            {
                engines = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<QualifierModel> Brakes
        {
            get => brakes;
            set
            {
                brakes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<QualifierModel> Transmissions
        {
            get => transmissions;
            set
            {
                transmissions = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each qualifier selection loads the next level: year loads makes, make loads models,
        /// model loads engines, and engine loads both brakes and transmissions. The setters do not
        /// compare with the old value, so assigning the same year again still runs LoadMakes.
        /// </summary>
        public QualifierModel SelectedYear
        {
            get => selectedYear;
            set
            {
                selectedYear = value;
                RaisePropertyChanged();
                LoadMakes();
            }
        }

        public QualifierModel SelectedMake
        {
            get => selectedMake;
            set
            {
                selectedMake = value;
                RaisePropertyChanged();
                LoadModels();
            }
        }

        public QualifierModel SelectedModel
        {
            get => selectedModel;
            set
            {
                selectedModel = value;
                RaisePropertyChanged();
                LoadEngines();
            }
        }

        public QualifierModel SelectedEngine
        {
            get => selectedEngine;
            set
            {
                selectedEngine = value;
                RaisePropertyChanged();
                LoadBrakes();
                LoadTransmissions();
            }
        }

        /// <summary>
        /// Brakes and transmission end the qualifier chain and load nothing further.
        /// </summary>
        public QualifierModel SelectedBrakes
        {
            get => selectedBrakes;
            set
            {
                selectedBrakes = value;
                RaisePropertyChanged();
            }
        }

        public QualifierModel SelectedTransmission
        {
            get => selectedTransmission;
            set
            {
                selectedTransmission = value;
                RaisePropertyChanged();
            }
        }

        public Action<bool> Callback
        {
            get => callback;
            set => callback = value;
        }

        public bool ShowFaultLookup
        {
            get => showFaultLookup;
            set => showFaultLookup = value;
        }

        public VehicleQualifyingOptions VehicleQualifyingOptions
        {
            get => vehicleQualifyingOptions;
            set => vehicleQualifyingOptions = value;
        }

        /// <summary>
        /// Read in ExecuteViewActivatedCommand: when true, typing a VIN is turned off regardless of
        /// the scan service's invalid-VIN flag.
        /// </summary>
        public bool UseVin
        {
            get => useVin;
            set => useVin = value;
        }

        /// <summary>
        /// Set true by ExecuteSubmitCommand after submitting and false on the non-mandatory skip
        /// path; when no protocols are available and no M1 vehicle is identified, activation reads
        /// it to choose between returning to the previous view and closing this one.
        /// </summary>
        public bool IsSubmitButtonInvoked { get; private set; }

        public bool J1587Selected
        {
            get => j1587Selected;
            set => j1587Selected = value;
        }

        public bool J1939Selected
        {
            get => j1939Selected;
            set => j1939Selected = value;
        }

        public bool Obd2Selected
        {
            get => obd2Selected;
            set => obd2Selected = value;
        }

        public bool OemSelected
        {
            get => oemSelected;
            set => oemSelected = value;
        }

        /// <summary>
        /// Raises PropertyChanged for the text box but nothing for properties derived from Vin,
        /// such as DecodeVinEnabled and ShowAllVehicleQualifiers; their bindings refresh when some
        /// other call raises them.
        /// </summary>
        public string Vin
        {
            get => vin;
            set
            {
                vin = value;
                RaisePropertyChanged();
            }
        }

        public string VehicleHistoryDisconnectedVin
        {
            get => vehicleHistoryDisconnectedVin;
            set => vehicleHistoryDisconnectedVin = value;
        }

        /// <summary>
        /// The year, make, model, engine, brakes and protocol enablements all test UserCanEnterVin,
        /// so the setter calls SetButtonsEnabled to re-raise them together with DecodeVinEnabled.
        /// </summary>
        public bool UserCanEnterVin
        {
            get => userCanEnterVin;
            set
            {
                userCanEnterVin = value;
                RaisePropertyChanged();
                SetButtonsEnabled();
            }
        }

        public bool ConnectionHasInvalidVin => _svcConnection.Communications.HasInvalidVIN;
        private bool isAnyModelVisible => vehicleQualifyingOptions != null && vehicleQualifyingOptions.IsAnyModelVisible;
        /// <summary>
        /// True when qualifying options exist and the active decode result's VehicleConfigurations
        /// array has more than one entry: two configurations give true, one gives false, and a
        /// missing result or array gives false. ShowSelectQualifiedVehicleButton and the year
        /// override both follow this value.
        /// </summary>
        public bool MultipleEnginesOnVinDecode => vehicleQualifyingOptions != null && _svcConnection.Communications.ActiveVinDecodeResult != null && _svcConnection.Communications.ActiveVinDecodeResult.VehicleConfigurations != null && _svcConnection.Communications.ActiveVinDecodeResult.VehicleConfigurations.Length > 1;
        public bool DecodeVinEnabled => vehicleQualifyingOptions != null && !string.IsNullOrWhiteSpace(Vin) && FleetManagementAccessControl.IsFormsNeedVinChecked;
        /// <summary>
        /// Worked case for the last alternative: options present, Vin typed, at least one model
        /// visible, selectedModel null so its Value reads as null, the VIN option unchecked, and
        /// one decode configuration; every term holds, so this returns true even with
        /// AreAllModelsVisible false and the middle alternative failing on the unchecked option.
        /// </summary>
        public bool ShowAllVehicleQualifiers
        {
            get
            {
                return
                    (vehicleQualifyingOptions != null && vehicleQualifyingOptions.AreAllModelsVisible) //When all vehicle qualifiers are shown, show all year/make/model/engine
                    || (   //When vehicle detail FM option is checked, show all vehicle qualifiers when there's a vin that does NOT decode properly and the connection is NOT in a bad state like NotReady by ECUs or disconnected.
                           vehicleQualifyingOptions != null //Vehicle Details Options object shouldn't be null.  It SHOULD be set up to show year/make/model/engine qualifiers when vehicle detail option is selected in try mode
                        && !string.IsNullOrWhiteSpace(Vin) //Vin should NOT be null or empty
                        && isAnyModelVisible //At least one model should be visible
                        && !_svcConnection.Communications.HasInvalidVIN //the connection does not have an invalid vin
                        && _svcConnection.Communications.BadRequestState == ConnectStatusCode.OK //request state is OK
                        && FleetManagementAccessControl.IsFormsNeedVinChecked //FM option for vin necessity is checked
                        && !(  //and no vin or an invalid vin.
                               string.IsNullOrEmpty(_svcConnection.Communications.Vin) ||
                               !Validator.IsValidVIN(_svcConnection.Communications.Vin, FleetManagementAccessControl.ForceValidVin)
                               ) //not a valid vin
                        )
                    || (   // or a vin modal can be shown
                           vehicleQualifyingOptions != null //Vehicle Details Options object shouldn't be null.  It SHOULD be set up to show year/make/model/engine qualifiers when vehicle detail option is selected in try mode
                        && !string.IsNullOrWhiteSpace(Vin) //Vin should NOT be null or empty
                        && isAnyModelVisible && string.IsNullOrWhiteSpace(selectedModel?.Value) //any model is visible, but no model currently selected
                        && (!FleetManagementAccessControl.IsFormsNeedVinChecked || _svcConnection.Communications.BadRequestState != ConnectStatusCode.OK)
                        && !MultipleEnginesOnVinDecode //Multiple engines should also force vin modal to be shown
                        );
            }
        }

        /// <summary>
        /// In the override state, where the user can type a VIN and either several decode
        /// configurations exist or the VIN is invalid, Year follows MultipleEnginesOnVinDecode:
        /// enabled with several configurations, disabled for an invalid VIN with one or none.
        /// Outside that state it follows ShowYears.
        /// </summary>
        public bool YearEnabled
        {
            get
            {
                if (UserCanEnterVin && (MultipleEnginesOnVinDecode || ConnectionHasInvalidVin))
                    return MultipleEnginesOnVinDecode;

                return vehicleQualifyingOptions != null && vehicleQualifyingOptions.ShowYears;
            }
        }

        /// <summary>
        /// The same override state disables make, model, engine and brakes outright, unlike year;
        /// otherwise each follows its Show flag, and BrakesTransmissionsEnabled covers the
        /// transmission list too while reading ShowBrakes alone.
        /// </summary>
        public bool MakeEnabled => !(UserCanEnterVin && (MultipleEnginesOnVinDecode || ConnectionHasInvalidVin)) && vehicleQualifyingOptions != null && vehicleQualifyingOptions.ShowMakes;

        public bool ModelEnabled => !(UserCanEnterVin && (MultipleEnginesOnVinDecode || ConnectionHasInvalidVin)) && vehicleQualifyingOptions != null && vehicleQualifyingOptions.ShowModels;

        public bool EngineEnabled => !(UserCanEnterVin && (MultipleEnginesOnVinDecode || ConnectionHasInvalidVin)) && vehicleQualifyingOptions != null && vehicleQualifyingOptions.ShowEngines;

        public bool BrakesTransmissionsEnabled => !(UserCanEnterVin && (MultipleEnginesOnVinDecode || ConnectionHasInvalidVin)) && vehicleQualifyingOptions != null && vehicleQualifyingOptions.ShowBrakes;

        /// <summary>
        /// Visible when either list has at least one item: no brakes but two transmissions gives
        /// true, while a null list gives false.
        /// </summary>
        public bool BrakesTransmissionsVisible => Brakes != null && Transmissions != null && (Brakes.Count > 0 || Transmissions.Count > 0);

        public string StatusText
        {
            get => statusText;
            private set
            {
                statusText = value;
                RaisePropertyChanged();
            }
        }

        public bool ProtocolsEnabled
        {
            get
            {
                // The override state enables protocols outright, before qualifying options are
                // even checked.
                if (UserCanEnterVin && (MultipleEnginesOnVinDecode || ConnectionHasInvalidVin))
                    return true;

                //Effectively, if there's no vehicle qualifying options (not FMC) then protocols should be disabled.  Then it doesn't pass through vehicle details, but tries all protocols.
                if (vehicleQualifyingOptions == null)
                    return false;

                // With options present, protocols open when all models are visible, or when a VIN
                // is entered, the VIN option is checked and the request state is OK; a typed VIN
                // on a connection in a bad request state keeps them closed unless all models are
                // visible.
                return vehicleQualifyingOptions.AreAllModelsVisible || (!string.IsNullOrWhiteSpace(Vin) && FleetManagementAccessControl.IsFormsNeedVinChecked && _svcConnection.Communications.BadRequestState == ConnectStatusCode.OK);
            }
        }

        public bool PidSelected => SelectedPidCode != null;

        public bool SidSelected => SelectedSidCode != null;

        public bool ShowSelectQualifiedVehicleButton => MultipleEnginesOnVinDecode;

        /// <summary>
        /// Set true when a VehicleId view activates and cleared on deactivation, unless the
        /// no-protocols status is still pending at that moment.
        /// </summary>
        public bool IsVehicleLookupActivated
        {
            get => isVehicleLookupActivated;
            set => isVehicleLookupActivated = value;
        }

        public ObservableCollection<DtcSelectorModel> Protocols
        {
            get => protocols;
            private set
            {
                protocols = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> MidCodes
        {
            get => midCodes;
            set
            {
                midCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> MessageTypes
        {
            get => messageTypes;
            set
            {
                messageTypes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> PidCodes
        {
            get => pidCodes;
            set
            {
                pidCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> SidCodes
        {
            get => sidCodes;
            set
            {
                sidCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> J1587FmiCodes
        {
            get => j1587FmiCodes;
            set
            {
                j1587FmiCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> SourceAddressCodes
        {
            get => sourceAddressCodes;
            set
            {
                sourceAddressCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> SpnCodes
        {
            get => spnCodes;
            set
            {
                spnCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> J1939FmiCodes
        {
            get => j1939FmiCodes;
            set
            {
                j1939FmiCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> SystemIdCodes
        {
            get => systemIdCodes;
            set
            {
                systemIdCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> TroubleCodes
        {
            get => troubleCodes;
            set
            {
                troubleCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> Obd2SystemTypes
        {
            get => obd2SystemTypes;
            set
            {
                obd2SystemTypes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> OemCodes
        {
            get => oemCodes;
            set
            {
                oemCodes = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DtcSelectorModel> OemSystemTypes
        {
            get => oemSystemTypes;
            set
            {
                oemSystemTypes = value;
                RaisePropertyChanged();
            }
        }

        public IdentifiedM1Vehicle IdentifiedM1VehicleDetails
        {
            get => identifiedM1VehicleDetails;
            set => identifiedM1VehicleDetails = value;
        }

        /// <summary>
        /// Protocol, MID code and message type form the DTC chain: each setter re-raises the button
        /// enablement, runs InvalidateSelections, and then loads the next list, MID codes, message
        /// types and finally the codes, so the invalidation always comes before that load.
        /// </summary>
        public DtcSelectorModel SelectedProtocol
        {
            get => selectedProtocol;
            set
            {
                selectedProtocol = value;
                RaisePropertyChanged();
                SetButtonsEnabled();
                InvalidateSelections();
                LoadMidCodes();
            }
        }

        public DtcSelectorModel SelectedMidCode
        {
            get => selectedMidCode;
            set
            {
                selectedMidCode = value;
                RaisePropertyChanged();
                SetButtonsEnabled();
                InvalidateSelections();
                LoadMessageTypes();
            }
        }

        public DtcSelectorModel SelectedMessageType
        {
            get => selectedMessageType;
            set
            {
                selectedMessageType = value;
                RaisePropertyChanged();
                SetButtonsEnabled();
                InvalidateSelections();
                LoadCodes();
            }
        }

        /// <summary>
        /// The code-level selections end the DTC chain and only raise PropertyChanged; PidSelected
        /// and SidSelected derive from two of them but are not raised here.
        /// </summary>
        public DtcSelectorModel SelectedPidCode
        {
            get => selectedPidCode;
            set
            {
                selectedPidCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedSidCode
        {
            get => selectedSidCode;
            set
            {
                selectedSidCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedSourceAddressCode
        {
            get => selectedSourceAddressCode;
            set
            {
                selectedSourceAddressCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedSpnCode
        {
            get => selectedSpnCode;
            set
            {
                selectedSpnCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedJ1587FmiCode
        {
            get => selectedJ1587FmiCode;
            set
            {
                selectedJ1587FmiCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedJ1939FmiCode
        {
            get => selectedJ1939FmiCode;
            set
            {
                selectedJ1939FmiCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedSystemIdCode
        {
            get => selectedSystemIdCode;
            set
            {
                selectedSystemIdCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedTroubleCode
        {
            get => selectedTroubleCode;
            set
            {
                selectedTroubleCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedObd2SystemType
        {
            get => selectedObd2SystemType;
            set
            {
                selectedObd2SystemType = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedOemCode
        {
            get => selectedOemCode;
            set
            {
                selectedOemCode = value;
                RaisePropertyChanged();
            }
        }

        public DtcSelectorModel SelectedOemSystemType
        {
            get => selectedOemSystemType;
            set
            {
                selectedOemSystemType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set during activation from the scan service's decoding and loading flags and cleared on
        /// deactivation; its private setter raises no change notification.
        /// </summary>
        public bool ShowBusyIndicator { get; private set; }

        /// <summary>
        /// Joins the decoding and communicating resource strings with one space between them.
        /// </summary>
        private string DecodeOrLoadingVehicleProtocolStatusMessage => _strings.View_ActivationView_DecodingVin + " " + _strings.View_ActivationView_CommunicatingWithVehicle;

        /// <summary>
        /// Read from settings in Initialize; the private setter raises no change notification.
        /// </summary>
        public string VehicleInfoRequired { get; private set; }

        /// <summary>
        /// Should only show the "skip" button for the following cases:
        /// 1 - The Settings > Troubleshoot page option specifies the "skip" button
        /// 2 - The troubleshooted module has vehicle qualifying options but the license data doesn't include module-by-module vehicle qualifying option
        /// </summary>
        public bool SkipVisible
        {
            get
            {
                var currentModuleId = _svcScanVehicle.TroubleshootingModuleInfo.Id;
                var identifiedModule = _svcModule.GetModuleById(currentModuleId);

                var hasVehicleQualifyingOptions = isAnyModelVisible;
                // The license condition passes when the module service is unlicensed, or when an
                // identified module definition exists and includes vehicle identifying options in
                // its license.
                var showSkipBasedOnLicenseData = !_svcModule.IsLicensed || (_svcScanVehicle.IdentifiedModuleDefinition != null && _svcScanVehicle.IdentifiedModuleDefinition.IsVehicleIdentifyingOptionsIncludedLicense);
                // A module counts as having learned protocols when GetModuleById found it and at
                // least one of its protocols is marked Learned.
                var moduleHasLearnedProtocols = identifiedModule != null && identifiedModule.Protocols != null && identifiedModule.Protocols.Any(p => p.Learned);

                // The setting shows Skip on its own; otherwise qualifying options must show a
                // model and either condition above must hold. Example: setting off, a model
                // visible, licensed with a definition lacking the option, and one learned protocol
                // gives true; the same without the learned protocol gives false.
                return Settings.GetValue(Definitions.KEY_VehicleSettingsAlwaysShowSkipButton) ||
                       (hasVehicleQualifyingOptions && (showSkipBasedOnLicenseData || moduleHasLearnedProtocols));
            }
        }
        #endregion Properties

        #region Methods

        public void Initialize()
        {
            VehicleInfoRequired = Settings.GetValue(Constants.KeyVehicleSettingsRequireVehInfoUponConnect);
            // This opening's VIN from vehicle history (null for other lookups) goes where the activation
            // reads it, and into the VIN box.
            Vin = _svcConnection.Communications.VehicleHistoryDisconnectedVin = vehicleHistoryDisconnectedVin;

            // NonDtcCommunications picks the list family here, and ExecuteViewDeactivatedCommand
            // branches on the same flag to remove the matching handlers.
            if (_svcScanVehicle.NonDtcCommunications)
            {
                SetupDtcSelectorLists();
                AddHandlersToDtcSelectorLists();
            }
            else
            {
                SetupQualifierLists();
                AddHandlersToQualifierLists();
            }
        }

        public void ExecuteSelectQualifiedVehicleCommandCommand()
        {
            //Do *NOT* call ExecuteSubmitCommand() instead.  All it does is run the code below and set an extra flag that the user selected buttons
            SubmitWithSelectedQualifier();
        }

        /// <summary>
        /// Exits out of the Vehicle ID screen and returns the user to the previous screen
        /// </summary>
        public void ExecuteSkipCommand()
        {
            // Is the current activation request mandatory?
            if (_svcScanVehicle.IsActivatingMandatoryProtocol)
            {
                // Stays false when the VehicleId entry's view is not a VehicleId, so that case
                // goes on to learning protocol compatibility just as if the user had answered No.
                bool performExitOperation = false;

                // Attempt to get the user controller.
                var userControl = ShellViewController.GetEntry(PageKey.VehicleId).View as VehicleId;

                // Did we receive a valid user controller?
                if (userControl != null)
                {
                    // Obtain the user's response when presenting the given message.
                    var messageResponse = MessageBox.Show(userControl, _strings.View_ActivationView_Mandatory_Exit_Message, Application.Current.MainWindow.Title, MessageBoxButton.YesNo);

                    // Did the user choose to terminate the activation operation?
                    performExitOperation = messageResponse == MessageBoxResult.Yes;

                    // The failure event is raised only on a Yes answer, before the mandatory flag
                    // is cleared and the views are closed.
                    if (performExitOperation)
                    {
                        // Fire off the "failure" event.
                        _svcScanVehicle.FireScanProtocolActivatedFailureEvent(new Exception(_strings.View_ActivationView_Mandatory_Message));
                    }
                }

                // Is the exit operation for mandatory activations happening?
                if (performExitOperation)
                {
                    // Exit out now.
                    _svcScanVehicle.IsActivatingMandatoryProtocol = false;
                    // ToList materialises the open entries first, then each one is closed by key
                    // in the order GetEntriesOpen returned them.
                    var entries = ShellViewController.GetEntriesOpen().ToList();
                    if (entries.Any())
                    {
                        entries.ForEach(topEntry => ShellViewController.CloseView(topEntry.Key));
                    }
                }
                else
                {
                    // Learn the protocols that are not compatible with the running/connected vehicle.
                    // This should be a fallback scenario if the system isn't able to connect.
                    _svcScanVehicle.LearnProtocolCompatibility().ConfigureAwait(true);
                }
            }
            else
            {
                // Clearing the flag means a later no-protocols activation without an identified M1
                // vehicle closes this view through HideView rather than returning to the previous
                // view.
                IsSubmitButtonInvoked = false;

                var module = _svcModule.GetModuleById(_svcScanVehicle.TroubleshootingModuleInfo.Id);

                var openedEntryPageKeys = ShellViewController.GetEntriesOpen().ToList();
                var userControlParent = ShellViewController.GetEntry(PageKey.VehicleId).View;
                var userControl = userControlParent as VehicleId;

                // When the troubleshooting module's options enable skipping to the fault module,
                // this method logs ModuleSkipped and leaves the open views as they are.
                var navigateBackToFaultModule = module != null
                    && module.VehicleIdOptions != null
                    && module.VehicleIdOptions.IsSkipToFaultModuleEnabled;

                // Should we return to the previous fault module screen?
                if (navigateBackToFaultModule)
                {
                    DataLogger.Log(DataLogger.DataElement.ModuleSkipped);
                }
                else
                {
                    // When VehicleId is the topmost open entry the scan is cancelled and logged as
                    // failed; otherwise the module id is cleared and the VehicleId view is closed
                    // by its own page key, which does nothing if that entry's view is not a
                    // VehicleId.
                    if(openedEntryPageKeys.Last().Key == PageKey.VehicleId)
                    {
                        _svcScanVehicle.CancelScanVehicle();
                        DataLogger.Log(DataLogger.DataElement.ModuleFailed);
                    }
                    else
                    {
                        _svcScanVehicle.ModuleId = null;
                        var pageKey = userControl?.PageKey;
                        if(pageKey != null)
                            ShellViewController.CloseView(pageKey.GetValueOrDefault());
                    }
                }
            }
        }

        public void ExecuteSubmitCommand()
        {
            SubmitWithSelectedQualifier();
            // The flag is set after SubmitWithSelectedQualifier returns, so that call still sees
            // the previous value.
            IsSubmitButtonInvoked = true;
        }

        /// <summary>
        /// The setup block runs only when the sender is a VehicleId view; CommunicateWithVehicle at
        /// the end runs for any sender unless the no-protocols branch returns first.
        /// </summary>
        public void ExecuteViewActivatedCommand(object sender)
        {
            // Obtain the reference to the current view.
            var returnView = sender as VehicleId;

            if (returnView != null)
            {
                IsVehicleLookupActivated = true;

                // The handler is called once by hand with null arguments so the screen matches the
                // current fleet-management option before later changes arrive through the event.
                FleetManagementAccessControl_NeedVehicleVinChanged(null, null);
                FleetManagementAccessControl.NeedVehicleVinChanged += FleetManagementAccessControl_NeedVehicleVinChanged;

                // These subscriptions mirror the removals in ExecuteViewDeactivatedCommand; each
                // activation needs a matching deactivation, otherwise a second activation attaches
                // the handlers twice.
                _svcConnection.Communications.BadRequestChanged += Communications_BadRequestChanged;
                _svcScanVehicle.HasInvalidVinChanged += _svcScanVehicle_HasInvalidVinChanged;
                if( vehicleQualifyingOptions != null)
                    vehicleQualifyingOptions.QualifiersChanged += VehicleQualifyingOptions_QualifiersChanged;

                // Typing a VIN is allowed when the scan service reports no invalid VIN and UseVin
                // is false; the setter then re-raises the enablement properties.
                UserCanEnterVin = !_svcScanVehicle.HasInvalidVIN && !useVin;
                // Null VINs become empty strings so the whitespace checks and bindings behave the
                // same way. A lookup opened with a VIN from vehicle history keeps it in the box.
                if (string.IsNullOrEmpty(_svcConnection.Communications.VehicleHistoryDisconnectedVin))
                    Vin = _svcConnection.Communications.Vin ?? string.Empty;
                // Overwrites the field that Initialize copied, so it now mirrors the connection,
                // with null stored as an empty string.
                VehicleHistoryDisconnectedVin = _svcConnection.Communications.VehicleHistoryDisconnectedVin ?? string.Empty;

                UpdateStatusText();
                UpdateSkipButton();

                // Update the busy indicator visibility.
                ShowBusyIndicator = _svcScanVehicle.DecodingVin || _svcScanVehicle.LoadingVehicleProtocols;

                // Did the scan vehicle service show that no protocols are available?
                if (_svcScanVehicle.ShowNoVehicleProtocolsAvailableStatus)
                {
                    // Present the message to the user.
                    MessageBox.Show(_strings.CatastropicConnectionStatus + GlobalConstants.SPACE + _strings.Connection_EcmDefectsInstructions, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Reset the flag to indicate the status has been mitigated.
                    _svcScanVehicle.ShowNoVehicleProtocolsAvailableStatus = false;

                    // With no identified M1 vehicle the activation fails and the screen is left,
                    // to the previous view if Submit was pressed earlier and otherwise through
                    // HideView; RunOnMainThread carries that navigation to the main thread.
                    if(IdentifiedM1VehicleDetails == null)
                    {
                        // Fire off the "failure" event.
                        _svcScanVehicle.FireScanProtocolActivatedFailureEvent(new Exception(_strings.CatastrophicConnection_ModuleActivationErrorMessage));
                        RunOnMainThread(IsSubmitButtonInvoked ? new Action(() => ShellViewController.GetEntry(PageKey.VehicleId).TransitionToPreviousView()) : HideView);
                        return;
                    }
                    else
                    {
                        // With an identified M1 vehicle the selections are marked as changed and
                        // submitted directly, which also sets IsSubmitButtonInvoked; the return
                        // skips CommunicateWithVehicle.
                        User_Selections_Changed(null, null);
                        ExecuteSubmitCommand();
                        return;
                    }
                }
            }

            // If the activation is processing and we don't have a Vin, and the connection made state is Attempted Initial
            if (_svcScanVehicle.ActivatingModules && string.IsNullOrWhiteSpace(_svcConnection.Communications.Vin) && _svcConnection.Communications.ConnectionMadeState == ConnectionNeedsVin.AttemptedInitial)
            {
                // Hide the note about device activation, in favor of showing the highlighted vin box
                StatusText = "";
            }

            // Begin activating the modules.
            CommunicateWithVehicle(Settings.GetValue(Constants.JKEY_HardReset));
        }

        public void ExecuteViewDeactivatedCommand(object sender)
        {
            // Obtain the reference to the current view.
            var returnView = sender as VehicleId;

            // Update the busy indicator visibility.
            ShowBusyIndicator = false;

            if (returnView != null)
            {
                // Did scan vehicle not show any protocols are available?
                if (!_svcScanVehicle.ShowNoVehicleProtocolsAvailableStatus)
                    IsVehicleLookupActivated = false;

                // Detaches the handlers attached on activation; QualifiersChanged is removed from
                // the current vehicleQualifyingOptions, so that object must be the one present at
                // activation for the removal to match.
                _svcConnection.Communications.BadRequestChanged -= Communications_BadRequestChanged;
                _svcScanVehicle.HasInvalidVinChanged -= _svcScanVehicle_HasInvalidVinChanged;
                FleetManagementAccessControl.NeedVehicleVinChanged -= FleetManagementAccessControl_NeedVehicleVinChanged;
                if (vehicleQualifyingOptions != null)
                    vehicleQualifyingOptions.QualifiersChanged -= VehicleQualifyingOptions_QualifiersChanged;

                // The scan service's invalid-VIN flag is reset only after
                // _svcScanVehicle_HasInvalidVinChanged has been detached.
                _svcScanVehicle.HasInvalidVIN = false;
            }

            // List handlers are removed for any sender, choosing the family by the same
            // NonDtcCommunications flag that Initialize used.
            if(_svcScanVehicle.NonDtcCommunications)
            {
                RemoveHandlersFromDtcSelectorLists();
            }
            else
            {
                RemoveHandlersFromQualifierLists();
            }
        }

        /// <summary>
        /// The enablement properties are computed and raise nothing themselves, so any change to
        /// their inputs must come through here to refresh the bindings; SkipVisible and
        /// ShowAllVehicleQualifiers are not part of this set.
        /// </summary>
        private void SetButtonsEnabled()
        {
            SetDecodeVinEnabled();

            RaisePropertyChanged(nameof(YearEnabled));
            RaisePropertyChanged(nameof(MakeEnabled));
            RaisePropertyChanged(nameof(ModelEnabled));
            RaisePropertyChanged(nameof(EngineEnabled));
            RaisePropertyChanged(nameof(BrakesTransmissionsEnabled));
            RaisePropertyChanged(nameof(ProtocolsEnabled));
        }

        private void SetDecodeVinEnabled()
        {
            RaisePropertyChanged(nameof(DecodeVinEnabled));
        }

        private void UpdateStatusText()
        {
            // Initialize the private "status message" member.
            var statusMessage = GlobalConstants.EMPTY_STRING;

            // An invalid VIN on the connection takes priority, then decoding or loading protocols,
            // then activating modules; with none of these the text is empty. For example, an
            // invalid VIN while decoding shows the invalid-VIN text.
            if (_svcConnection.Communications.HasInvalidVIN)
            {
                statusMessage = _strings.ActivationViewInvalidVINDataText;
            }
            else
            {
                if (_svcScanVehicle.DecodingVin || _svcScanVehicle.LoadingVehicleProtocols)
                {
                    statusMessage = _strings.View_ActivationView_DecodeOrProcessDataText;
                }
                else if (_svcScanVehicle.ActivatingModules)
                {
                    statusMessage = _strings.View_ActivationView_DevicesActivating;
                }
            }

            // Update the user interface's contents.
            StatusText = statusMessage;
        }


        private void UpdateSkipButton()
        {
            // SkipVisible reads the module and scan services on each get, so raising it makes the
            // binding evaluate it again with their current state.
            RaisePropertyChanged(nameof(SkipVisible));
        }

        private void HideView()
        {
            // Close this view  and any parents from the stack
            ShellViewController.CloseView(PageKey.VehicleId);
            DataLogger.Log(DataLogger.DataElement.ModuleExited);
        }
        #endregion
    }
}
