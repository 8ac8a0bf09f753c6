/*
 * Carries the state of a vehicle scan: the auto-id items found and those awaiting confirmation,
 * the scan mode and state, the RP1210 implementation, and the VIN with its validity flag. lcs is
 * this file's alias for List<AutoIdItem>. Every property except Rp1210Implementation has a private
 * setter, so only this class changes them. ScanVehicleStateChanged stores its subscribers in a
 * private delegate field.
 */
using lcs = System.Collections.Generic.List<Dorvodor.Xvds.AutoIdItem>;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;
using Dorvodor.Rp1210Api;

namespace Dorvodor.Hds.Shell.Services;

class ScanVehicleService : IScanVehicleService
{
    #region Attributes
    private readonly IAutoId autoId;

    private lcs autoIdItems;

    private ScanVehicleEventHandler scanVehicleStateChanged;

    /// <summary>
    /// Auto-id items that still need confirmation, kept apart from AutoIdItems.
    /// </summary>
    private lcs autoIdToConfirm;

    private string rp1210Implementation;

    private AutoIdScanMode autoScanMode;

    private ScanVehicleState scanVehicleState;

    private string vin;

    private bool isVinValid;
    #endregion

    #region Properties
    public lcs AutoIdItems
    {
        get
        {
            return autoIdItems;
        }
        private set
        {
            autoIdItems = value;
        }
    }

    /// <summary>
    /// Gets or sets the Rp1210 implementation.
    /// </summary>
    public string Rp1210Implementation
    {
        get
        {
            return rp1210Implementation;
        }
        set
        {
            rp1210Implementation = value;
        }
    }

    public AutoIdScanMode ScanMode
    {
        get
        {
            return autoScanMode;
        }
        private set
        {
            autoScanMode = value;
        }
    }

    public ScanVehicleState ScanState
    {
        get
        {
            return scanVehicleState;
        }
        private set
        {
            scanVehicleState = value;
        }
    }

    public string Vin
    {
        get
        {
            return vin;
        }
        private set
        {
            vin = value;
        }
    }

    public bool VinIsValid
    {
        get
        {
            return isVinValid;
        }
        private set
        {
            isVinValid = value;
        }
    }
    #endregion

    #region Events
    public event ScanVehicleEventHandler ScanVehicleStateChanged
    {
        add
        {
            scanVehicleStateChanged += value;
        }

        remove
        {
            scanVehicleStateChanged -= value;
        }
    }
    #endregion
}
