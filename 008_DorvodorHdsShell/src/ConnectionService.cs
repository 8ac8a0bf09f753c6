/*
 * Holds the state of a vehicle connection made through the Xvds client. This covers the module
 * list bound by the UI, the current connection type, the RP1210 implementation, the session id and
 * the connect state, plus the events raised around them. The constructor stores the injected
 * services and creates its own vehicle-history client, repositories and collections. It seeds the
 * fallback undefined parameters from the default packages and calls
 * AttachModuleDatabaseUpdatedEvent last, once every field is assigned. A connection type change
 * reaches ConnectionTypeChanged only when the value differs, while an RP1210 implementation is
 * written through to the settings service on every assignment.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Repositories;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Services.Countly;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Rp1210Api;
using Dorvodor.Vehicle;
using Dorvodor.Xvds;

using GalaSoft.MvvmLight.Views;

namespace Dorvodor.Hds.Shell.Services;

/// <summary>
/// Service that connects HDS to vehicle via the Xvds.
/// </summary>
class ConnectionService : IConnectionService
{
    #region Attributes
    private readonly IXvdsClient xvdsClient;

    private readonly ISettingsService settingsService;

    private readonly IVehicleSummaryReportService vehicleSummaryReportService;

    private readonly IScanVehicleService scanVehicleService;

    private readonly IUnitNumberService unitNumberService;

    private readonly IOemReportService oemReportService;

    private readonly IAuthLinkService authLinkService;

    private readonly IActivationCodeManagerService activationCodeManagerService;

    private readonly IModuleService moduleService;

    private readonly ICountlyModuleTrackingService countlyModuleTrackingService;

    private readonly ICountlyFordSecurityService countlyFordSecurityService;

    private readonly List<UndefinedParameter> fallbackUndefinedParameters;

    private readonly List<UndefinedParameter> fallbackDownloadedUndefinedParameters;

    private readonly VehicleHistoryHttpClient vehicleHistoryHttpClient;

    private readonly TimeSpan removePreviousModuleTextDelay = TimeSpan.FromSeconds(1);

    private readonly ModuleFallbackUndefinedParameterRepository moduleFallbackUndefinedParameterRepository;

    private readonly InvalidCheckDigitVinsRepository invalidCheckDigitVinRepository;

    private ConnectionType connectionType;

    private Task connectTask;

    private Task logFileTask;

    private int totalUdiCount;

    private int completedUdiCount;

    private CancellationTokenSource connectTaskCancellationTokenSource;

    private CancellationTokenSource serviceCancellationTokenSource;

    private static readonly string modificationDateFallbackUdi;

    /// <summary>
    /// Holds a single entry, the high resolution modification date UDI.
    /// </summary>
    private static readonly List<string> UdisThatRequireCategoryToBeDetected = new List<string>() { Udis.HighResolutionModificationDateUdi };

    /// <summary>
    /// Pairs of UDIs; the list starts empty in the constructor.
    /// </summary>
    private readonly List<Tuple<Udi,Udi>> forceModuleUdis;

    /// <summary>
    /// A single readonly instance is returned by Modules, so a view bound to it keeps seeing the
    /// same collection as items change.
    /// </summary>
    private readonly ObservableCollection<ModuleModel> modules;

    private ConnectVehicleEventHandler connectVehicleStateChanged;

    private EventHandler connectionTypeChanged;

    private EventHandler<IXvdsModule> moduleInitialized;

    private ModulesFailedToLoadEventHandler modulesFailedToLoad;

    private ProceedWithFailedModulesEventHandler proceedWithFailedModules;

    private string rp1210Implementation;

    private Guid sessionId;

    private ConnectVehicleState connectVehicleState;
    #endregion

    #region Constructor
    public ConnectionService(IXvdsClient xvdsClient, ISettingsService settingsService, IVehicleSummaryReportService vehicleSummaryReportService,
                             IScanVehicleService scanVehicleService, IUnitNumberService unitNumberService, IOemReportService oemReportService, 
                             IAuthLinkService authLinkService, IActivationCodeManagerService activationCodeManagerService, IModuleService moduleService,
                             ICountlyModuleTrackingService countlyModuleTrackingService, ICountlyFordSecurityService countlyFordSecurityService)
    {
        this.xvdsClient = xvdsClient;
        this.settingsService = settingsService;
        this.vehicleSummaryReportService = vehicleSummaryReportService;
        this.scanVehicleService = scanVehicleService;
        this.unitNumberService = unitNumberService;
        this.oemReportService = oemReportService;
        this.authLinkService = authLinkService;
        this.activationCodeManagerService = activationCodeManagerService;
        this.moduleService = moduleService;
        this.countlyModuleTrackingService = countlyModuleTrackingService;
        this.countlyFordSecurityService = countlyFordSecurityService;
        // The vehicle history client is built on the shared HttpClients.HttpClient rather than a
        // new HttpClient.
        vehicleHistoryHttpClient = new VehicleHistoryHttpClient(HttpClients.HttpClient);
        moduleFallbackUndefinedParameterRepository = new ModuleFallbackUndefinedParameterRepository();
        invalidCheckDigitVinRepository = new InvalidCheckDigitVinsRepository();
        forceModuleUdis = new List<Tuple<Udi, Udi>>();
        modules = new ObservableCollection<ModuleModel>();
        // The fallback list is taken from UndefinedParametersPackages.Default; the downloaded
        // fallback list starts empty.
        fallbackUndefinedParameters = UndefinedParametersPackages.Default;
        fallbackDownloadedUndefinedParameters = new List<UndefinedParameter>();

        // Called after all fields are assigned.
        AttachModuleDatabaseUpdatedEvent();
    }
    #endregion

    #region Properties

    public ObservableCollection<ModuleModel> Modules
    {
        get { return modules; }
    }

    /// <summary>
    /// Gets <see cref="IConnectionService"/>'s current connection type.
    /// </summary>
    public ConnectionType ConnectionType
    {
        get
        {
            return connectionType;
        }
        private set
        {   
            // Handlers fire only on a real change, so assigning the current type again raises
            // nothing.
            if(connectionType != value)
            {
                connectionType = value;
                // The sender is null, so handlers cannot use it to identify this service.
                connectionTypeChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }

    public string Rp1210Implementation
    {
        get
        {
            return rp1210Implementation;
        }
        set
        {
            rp1210Implementation = value;
            // There is no change check: every assignment, even of the same value, is forwarded to
            // settingsService.
            settingsService.Rp1210Implementation = value;
        }
    }

    public Guid SessionId
    {
        get
        {
            return sessionId;
        }
        private set
        {
            sessionId = value;
        }
    }

    public ConnectVehicleState ConnectVehicleState
    {
        get
        {
            return connectVehicleState;
        }
        private set
        {
            connectVehicleState = value;
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Explicit add/remove accessors keep each handler list in a private delegate field, which lets
    /// this class invoke the field directly with the null-conditional operator.
    /// </summary>
    public event ConnectVehicleEventHandler ConnectVehicleStateChanged
    {
        add
        {
            connectVehicleStateChanged += value;
        }

        remove
        {
            connectVehicleStateChanged -= value;
        }
    }

    public event EventHandler ConnectionTypeChanged
    {
        add
        {
            connectionTypeChanged += value;
        }

        remove
        {
            connectionTypeChanged -= value;
        }
    }

    public event EventHandler<IXvdsModule> ModuleInitialized
    {
        add
        {
            moduleInitialized += value;
        }

        remove
        {
            moduleInitialized -= value;
        }
    }

    public event ModulesFailedToLoadEventHandler ModulesFailedToLoad
    {
        add
        {
            modulesFailedToLoad += value;
        }

        remove
        {
            modulesFailedToLoad -= value;
        }
    }

    public event ProceedWithFailedModulesEventHandler ProceedWithFailedModules
    {
        add
        {
            proceedWithFailedModules += value;
        }

        remove
        {
            proceedWithFailedModules -= value;
        }
    }
    #endregion
}
