/*
 * Answers questions about the modules the Xvds client holds. It classifies a module as engine,
 * ABS, transmission or emissions unit from its protocol and source address, lists recordable, trip
 * and vehicle-info datapoints, and finds programmable calibration categories. It also carries
 * per-vehicle state (VIN, vehicle id, unit number, selected data category and the high-resolution
 * flag) and raises UnitNumberChanged and VinChanged when those values change. Populate reads the
 * VIN from the modules, engine first, and derives the vehicle id from it. Dispose only drops the
 * two event handler lists.
 */
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;
using Dorvodor.Vehicle;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dorvodor.Hds.Shell.Services;

class ModuleService : IModuleService, IDisposable
{
    #region Attributes
    private readonly IXvdsClient xvdsClient;

    private readonly ISettingsService settingsService;

    private string unitNumber;
    
    private string vehicleId;

    private EventHandler unitNumberChanged;
    
    private EventHandler vinChanged;

    private bool highResolutionDataEnabled;

    private IXvdsCategory selectedDataCategory;

    private string vin;
    #endregion

    #region Constructors
    public ModuleService(IXvdsClient xvdsClient, ISettingsService settingsService)
    {
        this.xvdsClient = xvdsClient;
        this.settingsService = settingsService;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Get high resolution data feature flag.
    /// </summary>
    public bool HighResolutionDataEnabled
    {
        get
        {
            return highResolutionDataEnabled;
        }
        private set
        {
            highResolutionDataEnabled = value;
        }
    }

    public IXvdsCategory SelectedDataCategory
    {
        get
        {
            return selectedDataCategory;
        }
        set
        {
            selectedDataCategory = value;
        }
    }

    public string UnitNumber 
    { 
        get
        {
            return unitNumber;
        }
        set
        {
            // The equality check keeps a repeated assignment of the same number from raising
            // UnitNumberChanged again.
            if (unitNumber != value)
            {
                unitNumber = value;
                unitNumberChanged?.Invoke(this, EventArgs.Empty);
            }
        } 
    }

    public string VehicleId 
    { 
        get
        {
            return vehicleId;
        }
        set
        {
            vehicleId = value;
        }
    }

    public string Vin
    {
        get
        {
            return vin;
        }
        set
        {
            if (vin != value)
            {
                vin = value;
                // Unlike UnitNumberChanged, which passes this service, VinChanged is raised with a
                // null sender.
                vinChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Passed as a batch to module.GetDatapoints; null entries in the result are dropped, so each
    /// module yields only the trip values it returns.
    /// </summary>
    private static readonly List<Udi> TripUdis = new List<Udi> { Udi.TripDistance, Udi.TotalVehicleDistance, Udi.TotalEngineHours, Udi.TotalFuelUsed, Udi.TotalAverageFuelEconomy, Udi.TotalIdleHours, Udi.TotalIdleFuelUsed, Udi.TripIdleHours, Udi.EngineHoursSinceTripReset, Udi.TripIdleFuelUsed, Udi.TotalPtoFuelUsed, Udi.TotalPtoTime, Udi.TotalAverageVehicleSpeed, Udi.TripAverageVehicleSpeed, Udi.TotalAverageEngineSpeed, Udi.TripAverageEngineSpeed, Udi.TripActiveRegenCount, Udi.TotalActiveRegenCount, Udi.TripRegenTime, Udi.TotalRegenTime };

    private static readonly List<Udi> VehicleInfoUdis = new List<Udi> { Udi.Vin, Udi.Make, Udi.Model, Udi.SerialNumber, Udi.SoftwareIdentification, Udi.CalibrationVerificationNumber, Udi.CalibrationId };

    /// <summary>
    /// Both toggles only set the flag; no event is raised.
    /// </summary>
    public void DisableHighResolutionData() => HighResolutionDataEnabled = false;

    public void EnableHighResolutionData() => HighResolutionDataEnabled = true;

    public string GetModuleDescription(IXvdsModule module)
    {
        // Example: Name "Engine" and ApplicationName "Calibration" give "Engine - Calibration"; a
        // null or empty ApplicationName gives just "Engine".
        return string.IsNullOrEmpty(module.ApplicationName) ? module.Name : module.Name + " - " + module.ApplicationName;
    }

    public IXvdsModule FindParentModule(IXvdsModule module)
    {
        // Returns the first module whose Children contains this module, or null when none does;
        // modules with null Children are skipped.
        return xvdsClient.Modules.FirstOrDefault(m => m.Children != null && m.Children.Contains(module));
    }

    public IList<IXvdsCategory> GetCalibrationCategories()
    {
        // Flattens the visible programmable categories of every module into one list.
        return xvdsClient.Modules.SelectMany(m => GetCalibrationCategories(m, true)).ToList();
    }

    public IList<IXvdsCategory> GetCalibrationCategories(IXvdsModule module, bool visibleOnly)
    {
        return module.GetCategories(XvdsCategoryType.Programmable, visibleOnly);
    }

    public IList<IXvdsDatapoint> GetRecordableDatapoints()
    {
        return xvdsClient.Modules.SelectMany(GetRecordableDatapoints).ToList();
    }

    /// <summary>
    /// Every datapoint of the module's data lists, each once.
    /// </summary>
    public IList<IXvdsDatapoint> GetRecordableDatapoints(IXvdsModule module)
    {
        // GroupBy keeps the first datapoint per Id, in order of first appearance, so a datapoint
        // found in two data lists appears once.
        return module.GetCategories(XvdsCategoryType.DataList).SelectMany(c => c.GetDatapoints(DatapointAttributes.Description))
            .GroupBy(d => d.Id).Select(g => g.First()).ToList();
    }

    public IList<IXvdsDatapoint> GetTripDatapoints()
    {
        return xvdsClient.Modules.SelectMany(GetTripDatapoints).ToList();
    }

    public IList<IXvdsDatapoint> GetTripDatapoints(IXvdsModule module)
    {
        return module.GetDatapoints(TripUdis).Where(d => d != null).ToList();
    }

    public IList<IXvdsDatapoint> GetVehicleInfoDatapoints(IXvdsModule module)
    {
        return module.GetDatapoints(VehicleInfoUdis).Where(d => d != null).ToList();
    }

    public IXvdsModule GetEngineModule()
    {
        // Tests each module's EcuId as the source address; the result is null when no module
        // qualifies as an engine.
        return xvdsClient.Modules.FirstOrDefault(m => IsEngine(m.Protocol, m.EcuId));
    }

    /// <summary>
    /// The VIN the engine reports (its GetVin command), else the first module that reports one.
    /// </summary>
    public string GetVin()
    {
        var engine = GetEngineModule();
        // The engine gets sort key 0 and every other module 1; OrderBy is stable, so the rest keep
        // the client's order, and with no engine the order is unchanged.
        foreach (var module in xvdsClient.Modules.OrderBy(m => m == engine ? 0 : 1))
        {
            var vinText = new StringBuilder(64);
            if (module.RunVehicleAppCommand(VehicleAppCommand.GetVin, vinText) == XvdsResult.Success && vinText.Length > 0)
            {
                // The first successful, non-empty answer wins, and surrounding whitespace is
                // trimmed.
                return vinText.ToString().Trim();
            }
        }

        // Returned when no module reports a VIN, so callers get empty text rather than null.
        return string.Empty;
    }

    /// <summary>
    /// The vehicle id is the VIN's last eight characters (model year, plant and serial number).
    /// </summary>
    public string GetVehicleId(string vinNumber)
    {
        // Example: "ABCDEFGHJ12345678" (17 characters) gives Substring(9), "12345678". Null, empty
        // or shorter text such as "12345" is returned unchanged.
        return string.IsNullOrEmpty(vinNumber) || vinNumber.Length < 8 ? vinNumber : vinNumber.Substring(vinNumber.Length - 8);
    }

    /// <summary>
    /// Only J1939 can match here: source address 61 or 85. Every J1708 address returns false.
    /// </summary>
    public bool IsEmission(Protocol protocol, int sourceAddress) => protocol == Protocol.J1939 && (sourceAddress == 61 || sourceAddress == 85);

    /// <summary>
    /// On J1939 the engine is source address 0 or 1, on J1708 128 or 175; any other protocol
    /// returns false.
    /// </summary>
    public bool IsEngine(Protocol protocol, int sourceAddress) => protocol == Protocol.J1939 ? sourceAddress == 0 || sourceAddress == 1 : protocol == Protocol.J1708 && (sourceAddress == 128 || sourceAddress == 175);

    public bool IsAbs(Protocol protocol, int sourceAddress) => protocol == Protocol.J1939 ? sourceAddress == 11 : protocol == Protocol.J1708 && sourceAddress == 136;

    public bool IsTransmission(Protocol protocol, int sourceAddress) => protocol == Protocol.J1939 ? sourceAddress == 3 || sourceAddress == 4 : protocol == Protocol.J1708 && sourceAddress == 130;

    /// <summary>
    /// Clearing the delegate fields detaches every subscriber at once.
    /// </summary>
    public void Dispose()
    {
        unitNumberChanged = null;
        vinChanged = null;
    }
    #endregion

    #region Events
    public event EventHandler UnitNumberChanged
    {
        add
        {
            unitNumberChanged += value;
        }

        remove
        {
            unitNumberChanged -= value;
        }
    }
    public event EventHandler VinChanged
    {
        add
        {
            vinChanged += value;
        }

        remove
        {
            vinChanged -= value;
        }
    }

    public IList<NotRedundantModule> GetNotRedundantModules()
    {
        // Groups modules by Name and keeps the first of each group, giving one entry per distinct
        // name in order of first appearance.
        return xvdsClient.Modules.GroupBy(m => m.Name).Select(g => new NotRedundantModule(g.First())).ToList();
    }
    #endregion

    /// <summary>
    /// Only the module being troubleshot carries vehicle id options and protocols.
    /// </summary>
    public Entities.TroubleshootingModule GetModuleById(string id)
    {
        // The scan service is resolved on every call. A module is returned only when its Id equals
        // the requested id exactly (ordinal, case-sensitive); otherwise the result is null.
        var module = ServiceLocator.GetService<IScanVehicleService>().TroubleshootingModuleInfo;
        return module != null && module.Id == id ? module : null;
    }

    public void Populate()
    {
        // Vin is set first because VehicleId is derived from it; VinChanged handlers therefore run
        // while VehicleId still holds the previous vehicle's value.
        Vin = GetVin();
        VehicleId = GetVehicleId(Vin);
    }

    /// <summary>
    /// Licensed only when the product registration says so.
    /// </summary>
    public bool IsLicensed => ServiceLocator.GetService<IDorvodorRegistrationService>().IsRegistered;

    /// <summary>
    /// True only when the command returns Success; the text the command writes into its buffer is
    /// discarded.
    /// </summary>
    public bool ProgramCalibrations(IXvdsModule module) => module.RunVehicleAppCommand(VehicleAppCommand.ProgramCalibrations, new StringBuilder()) == XvdsResult.Success;
}
