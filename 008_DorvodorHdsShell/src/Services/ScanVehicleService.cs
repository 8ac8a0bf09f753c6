using System;
using System.Collections.Generic;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service for preconnect
    /// </summary>
    internal class ScanVehicleService : IScanVehicleService
    {
        /// <summary>
        /// Xvds autoId object
        /// </summary>
        private readonly IAutoId _xvdsAutoId;

        /// <summary>
        /// Connection service object
        /// </summary>
        private readonly IConnectionService _connectionService;

        /// <summary>
        /// VIN auto id item
        /// </summary>
        private List<AutoIdItem> _vinAutoIdItems;

        /// <summary>
        /// Event handler for when the pre connect is done
        /// </summary>
        private ScanVehicleEventHandler _scanVehicleStateChangedEvent;
        private List<AutoIdItem> _uniqueIdBasedAutoIdItems;

        /// <summary>
        /// String to track pre connect validation
        /// </summary>
        private string _smartConnectValidation;

        /// <summary>
        /// Pre connect scan mode
        /// </summary>
        private AutoIdScanMode _smartConnectScanMode;

        /// <summary>
        /// State of the pre connect.
        /// </summary>
        private ScanVehicleState _scanVehicleState;

        /// <summary>
        /// Value to track the vin
        /// </summary>
        private string _vin;

        ///<summary>
        /// Value to track if the VIN is a valid VIN
        ///</summary>
        private bool _vinValid;

        /// <summary>
        /// Event hander
        /// </summary>
        public event ScanVehicleEventHandler ScanVehicleStateChanged;

        /// <summary>
        /// Defines the auto id item list
        /// </summary>
        public List<AutoIdItem> AutoIdItems { get; private set; }

        /// <summary>
        /// Rp1210 implementation.
        /// this was added to support jServer implementation
        /// </summary>
        public string Rp1210Implementation { get; set; }

        /// <summary>
        /// defines the scan mode
        /// </summary>
        public AutoIdScanMode ScanMode { get; private set; }

        /// <summary>
        /// Defines the PreConnect state
        /// </summary>
        public ScanVehicleState ScanState { get; private set; }

        /// <summary>
        /// Defines the Vin value
        /// </summary>
        public string Vin { get; private set; }

        ///<summary>
        /// Defines if the Vin is a valid Vin
        ///</summary>
        public bool VinIsValid { get; private set; }

        public ScanVehicleService(IAutoId xvdsAutoId, IConnectionService connectionService)
        {
            _xvdsAutoId = xvdsAutoId;
            _connectionService = connectionService;
            AutoIdItems = new List<AutoIdItem>();
        }

        public void BeginScan()
        {
            BeginScan(AutoIdScanMode.Auto);
        }

        public void BeginScan(AutoIdScanMode scanMode)
        {
            Task.Run(() => Scan(scanMode));
        }

        public void Scan()
        {
            Scan(AutoIdScanMode.Auto);
        }

        /// <summary>
        /// Scans the vehicle through the adapter chosen in Rp1210Implementation, then reads the VIN.
        /// </summary>
        public void Scan(AutoIdScanMode scanMode)
        {
            ScanMode = scanMode;
            SetState(ScanVehicleState.Scanning);
            try
            {
                _xvdsAutoId.Rp1210Name = Rp1210Implementation;
                if (!_xvdsAutoId.Scan(scanMode))
                {
                    SetState(ScanVehicleState.Failure);
                    return;
                }

                AutoIdItems = _xvdsAutoId.AutoIdItems.ToList();
                _vinAutoIdItems = AutoIdItems.Where(i => !string.IsNullOrEmpty(i.Vin)).ToList();
                _uniqueIdBasedAutoIdItems = AutoIdItems.GroupBy(i => i.Id).Select(g => g.First()).ToList();
                Vin = _xvdsAutoId.GetVin(out bool isValid);
                VinIsValid = isValid;
                SetState(AutoIdItems.Count > 0 ? ScanVehicleState.Success : ScanVehicleState.Failure);
            }
            catch (Exception)
            {
                SetState(ScanVehicleState.Failure);
            }
        }

        /// <summary>
        /// Required modules first, then by protocol and ECU id.
        /// </summary>
        public List<AutoIdItem> SortAutoIdItems(List<AutoIdItem> autoIdItems)
        {
            return autoIdItems.OrderByDescending(i => i.IsRequired).ThenBy(i => i.ProtocolType).ThenBy(i => i.EcuId).ToList();
        }

        private void SetState(ScanVehicleState state)
        {
            ScanState = state;
            ScanVehicleStateChanged?.Invoke(this, new ScanVehicleEventArgs(state));
        }

        private bool _hasInvalidVin;

        public event EventHandler HasInvalidVinChanged;

        public bool HasInvalidVIN
        {
            get => _hasInvalidVin;
            set
            {
                _hasInvalidVin = value;
                HasInvalidVinChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool DecodingVin { get; set; }

        public bool LoadingVehicleProtocols { get; set; }

        public bool ActivatingModules => ScanState == ScanVehicleState.Scanning;

        /// <summary>
        /// With no module found on the vehicle, faults are picked by code instead of read from it.
        /// </summary>
        public bool NonDtcCommunications => AutoIdItems.Count == 0;

        public bool ShowNoVehicleProtocolsAvailableStatus { get; set; }

        public bool IsActivatingMandatoryProtocol { get; set; }

        public TroubleshootingModule TroubleshootingModuleInfo { get; set; }

        public TroubleshootingModule IdentifiedModuleDefinition { get; set; }

        public string ModuleId { get; set; }

        public void FireScanProtocolActivatedFailureEvent(Exception exception)
        {
            SetState(ScanVehicleState.Failure);
        }

        /// <summary>
        /// Marks the troubleshot module's protocols as tried, so a later lookup may offer to skip.
        /// </summary>
        public Task LearnProtocolCompatibility()
        {
            var module = TroubleshootingModuleInfo;
            return Task.Run(() => module?.Protocols.ForEach(p => p.Learned = true));
        }

        public void CancelScanVehicle()
        {
            ModuleId = null;
            TroubleshootingModuleInfo = null;
            SetState(ScanVehicleState.None);
        }
    }
}
