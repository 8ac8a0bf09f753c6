using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using Dorvodor.Vehicle;
using System;

namespace Dorvodor.Hds.Shell.Services;

/// <summary>
/// Holds per-vehicle identity (unit number, vehicle id, VIN) and data display options, with change
/// events for the unit number and the VIN.
/// </summary>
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
            // Raises the event only on a real change, so assigning the same value twice notifies
            // once.
            if (unitNumber != value)
            {
                unitNumber = value;
                // Sender is this service; VinChanged below passes null instead, so handlers must
                // not rely on the sender.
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
            // Unlike UnitNumber and Vin, this raises no event.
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
            // Comparison is ordinal string equality, so a case-only difference counts as a change.
            if (vin != value)
            {
                vin = value;
                vinChanged?.Invoke(null, EventArgs.Empty);
            }
        }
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
    #endregion
}
