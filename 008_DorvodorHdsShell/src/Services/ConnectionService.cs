using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services.Countly;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// This class held the functions to handle all the events, and
    /// description of connection service interface for fast data read, final version
    /// </summary>
    internal class ConnectionService : IConnectionService
    {
        /// <summary>
        /// Xvds object used for communication
        /// </summary>
        private readonly IXvdsClient _xvdsClient;

        /// <summary>
        /// Module helper object
        /// </summary>
        private readonly IModuleService _moduleService;

        /// <summary>
        /// settings service object
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Globel user settings object
        /// </summary>
        private readonly IGlobalUserSettings _globalUserSettings;

        /// <summary>
        /// Summary report service object
        /// </summary>
        private readonly IVehicleSummaryReportService _vehicleSummaryReportService;

        /// <summary>
        /// Analytics of the connected modules and of their security-access failures
        /// </summary>
        private readonly ICountlyModuleTrackingService _countlyModuleTrackingService;
        private readonly ICountlyFordSecurityService _countlyFordSecurityService;

        /// <summary>
        /// Contains the connection type last connected, 0 none, 1 ECM, 2 Single Host, 3 Multihost
        /// Connection type enumeration defined in IConnectionSerivce (IConnectionService.cs)
        /// </summary>
        private ConnectionType _connectionType;

        /// <summary>
        /// Event handler for when we are connected.
        /// </summary>
        private ConnectVehicleEventHandler _connectVehicleStateChangedEvent;

        /// <summary>
        /// event handler for when connection type was changed with ComConfig window.
        /// </summary>
        private EventHandler _connectionTypeChangedEvent;

        /// <summary>
        /// event handler for when each module is initialized.
        /// </summary>
        private EventHandler<IXvdsModule> _moduleInitializedEvent;

        /// <summary>
        /// event handler for when a module failed to load.
        /// </summary>
        private ModulesFailedToLoadEventHandler _modulesFailedToLoadEvent;

        /// <summary>
        /// event handler for when a module failed to load.
        /// </summary>
        private ProceedWithFailedModulesEventHandler _proceedWithFailedModulesEvent;

        ///<summary>
        /// value for RP 1210
        ///</summary>
        private string _Rp1210Implementation;

        ///<summary>
        /// value for shell session id
        ///</summary>
        private Guid _sessionId;

        ///<summary>
        /// Event for connection state changed
        ///</summary>
        public event ConnectVehicleEventHandler ConnectVehicleStateChanged;

        ///<summary>
        /// Event for connection state changed
        ///</summary>
        public event EventHandler ConnectionTypeChanged;

        ///<summary>
        /// Event for module initialized
        ///</summary>
        public event EventHandler<IXvdsModule> ModuleInitialized;

        ///<summary>
        /// Event for module failed to load
        ///</summary>
        public event ModulesFailedToLoadEventHandler ModulesFailedToLoad;

        ///<summary>
        /// Event for module failed to load
        ///</summary>
        public event ProceedWithFailedModulesEventHandler ProceedWithFailedModules;

        /// <summary>
        /// Wrapper for the connection type. 
        /// 0 None
        /// 1 Single Host
        /// 2 Multihost
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            private set { _connectionType = value; }
        }

        /// <summary>
        /// returns previously saved vehicle comm adapter and is used with the HDS service
        /// </summary>
        public string Rp1210Implementation
        {
            get { return _Rp1210Implementation; }
            set { _Rp1210Implementation = value; }
        }

        public ConnectionService(IXvdsClient xvdsClient, IModuleService moduleService, ISettingsService settingsService, IGlobalUserSettings globalUserSettings,
                                 ICountlyModuleTrackingService countlyModuleTrackingService, ICountlyFordSecurityService countlyFordSecurityService)
        {
            _xvdsClient = xvdsClient;
            _moduleService = moduleService;
            _settingsService = settingsService;
            _globalUserSettings = globalUserSettings;
            _countlyModuleTrackingService = countlyModuleTrackingService;
            _countlyFordSecurityService = countlyFordSecurityService;
            SessionId = Guid.NewGuid();
            ConnectionType = ConnectionType.Disconnected;
        }

        public ConnectVehicleState ConnectVehicleState { get; private set; }

        public void BeginConnect(IList<AutoIdItem> autoIdItems)
        {
            Task.Run(() => Connect(autoIdItems));
        }

        /// <summary>
        /// Registers a module for each item; when some fail, asks whether to go on with the others.
        /// </summary>
        internal void Connect(IList<AutoIdItem> autoIdItems)
        {
            SetConnectionType(ConnectionType.Connecting);
            SetState(ConnectVehicleState.RegisteringModules, null);
            var failed = new List<IXvdsModule>();
            foreach (AutoIdItem item in autoIdItems)
            {
                IXvdsModule module = _xvdsClient.CreateModule(item);
                module.Rp1210Name = Rp1210Implementation;
                if (!module.Register())
                {
                    failed.Add(module);
                    continue;
                }

                module.UpdateModuleInformation();
                module.UnitType = _settingsService?.UseMetricUnits == true ? UnitType.Metric : UnitType.English;
                ModuleInitialized?.Invoke(this, module);
            }

            if (failed.Count > 0)
            {
                ModulesFailedToLoad?.Invoke(failed);
                bool proceed = ProceedWithFailedModules?.Invoke(failed) ?? false;
                if (!proceed || failed.Count == autoIdItems.Count)
                {
                    Disconnect();
                    SetState(ConnectVehicleState.Failure, failed);
                    return;
                }
            }

            (_xvdsClient as XvdsClient)?.SetPostRegistrationCallbacks();
            _xvdsClient.StartVehicleApplicationQueryThreads();
            _xvdsClient.SubscribeFaultCodeGroups();
            _moduleService.Vin = _moduleService.GetVin();
            SetConnectionType(ConnectionType.Connected);
            SetState(ConnectVehicleState.Success, _xvdsClient.Modules);
            _ = _countlyModuleTrackingService.TrackAllModuleDataAsync(_xvdsClient.Modules.Select(m => new ModuleModel(m, false)).ToList());
            _ = _countlyFordSecurityService.TrackFordSecurityFailures();
        }

        public void BeginDisconnect()
        {
            Task.Run(() =>
            {
                Disconnect();
                SetState(ConnectVehicleState.None, null);
            });
        }

        private void Disconnect()
        {
            SetConnectionType(ConnectionType.Disconnecting);
            foreach (IXvdsModule module in _xvdsClient.Modules.ToList())
            {
                module.UnsubscribeDatapoints();
                module.Unregister();
            }

            _moduleService.Vin = null;
            _moduleService.UnitNumber = null;
            SetConnectionType(ConnectionType.Disconnected);
        }

        private void SetConnectionType(ConnectionType connectionType)
        {
            if (ConnectionType != connectionType)
            {
                ConnectionType = connectionType;
                ConnectionTypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void SetState(ConnectVehicleState state, IList<IXvdsModule> modules)
        {
            ConnectVehicleState = state;
            ConnectVehicleStateChanged?.Invoke(this, new ConnectVehicleEventArgs(state, modules));
        }

        /// <summary>
        /// Normally, a Guid is unique per application(process). This creates an issue with HDS as there are currently
        /// 3 processes that can exist simultaneously (Shell, Service and Voltage).  Session is a unique Guid assigned 
        /// when the Shell launches. This is done to ensure the service can correctly identify and process request
        /// from Shell or Voltage 
        /// </summary>
        public Guid SessionId
        {
            get { return _sessionId; }
            private set
            {
                if (value != null)
                {
                    _sessionId = value;
                }
            }
        }

        public bool UsingWifi => (Rp1210Implementation ?? string.Empty).IndexOf("wifi", StringComparison.OrdinalIgnoreCase) >= 0;

        public ConnectionMode CurrentConnectionType => _xvdsClient.Modules.Any(m => m.AutoIdItem?.IsPlayback == true) ? ConnectionMode.Playback : ConnectionMode.Rp1210;

        /// <summary>
        /// The adapter's maker, read from the RP1210 implementation's name.
        /// </summary>
        public OemName DeviceType => (Rp1210Implementation ?? string.Empty).IndexOf(nameof(OemName.Dalnemex), StringComparison.OrdinalIgnoreCase) >= 0 ? OemName.Dalnemex : OemName.Other;

        /// <summary>
        /// The vehicle's VIN, its decode and the state of the last request.
        /// </summary>
        public Communications Communications { get; } = new Communications();
    }
}
