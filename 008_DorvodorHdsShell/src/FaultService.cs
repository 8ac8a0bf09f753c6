/*
 * Keeps the fault the user selected, plus the RepairConnect components and system tied to it, for
 * views that show fault details and repair content. Setting SelectedFaultModel derives a
 * description and a one-line details string from it. The protocol and source address are later
 * read back from the same selection. A RepairConnect service is resolved from the MvvmLight
 * container only when one is registered, so the field can be null and its single use checks for
 * that.
 */
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.IQ.Platform;
using Dorvodor.Vehicle;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using SystemTypes = Renrizo.Sdk.DataServices.SystemTypes;
using FaultModel = Dorvodor.Hds.Shell.Models.FaultModel;
using System.Linq;

namespace Dorvodor.Hds.Shell.Services;

class FaultService : IFaultService
{
    #region Attributes
    private readonly IRepairConnectService repairConnectService;

    private readonly IModuleService moduleService;

    private FaultModel faultModel;

    private EventHandler repairConnectComponentsChanged;

    private EventHandler repairConnectSelectedComponentChanged;

    private List<ComponentModel> components;

    private SystemTypes? systemTypes;

    private string faultDetails;

    private string faultDescription;
    #endregion

    public FaultService(IModuleService moduleService)
    {
        this.moduleService = moduleService;
        // The RepairConnect service is used where it is registered.
        if (GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<IRepairConnectService>())
        {
            repairConnectService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IRepairConnectService>();
        }
    }

    #region Properties
    public event EventHandler RepairConnectComponentsChanged
    {
        add
        {
            repairConnectComponentsChanged += value;
        }

        remove
        {
            repairConnectComponentsChanged -= value;
        }
    }

    public event EventHandler RepairConnectSelectedComponentChanged
    {
        add
        {
            repairConnectSelectedComponentChanged += value;
        }

        remove
        {
            repairConnectSelectedComponentChanged -= value;
        }
    }

    public List<ComponentModel> RepairConnectComponents
    {
        get
        {
            return components;
        }

        set
        {
            components = value;
        }
    }

    public SystemTypes? SelectedFaultRepairConnectSystem
    {
        get
        {
            return systemTypes;
        }

        private set
        {
            systemTypes = value;
        }
    }

    /// <summary>
    /// Gets or sets the selected fault model.
    /// </summary>
    public FaultModel SelectedFaultModel
    {
        get
        {
            return faultModel;
        }

        // Setting a fault refreshes its description and details.
        set
        {
            // Assigning null clears both the description and the details.
            faultModel = value;
            FaultDescription = value?.Description;
            // Example: ModuleName "Engine", IdType "SPN", Fmi 3, State "Active", FmiDescription
            // "Voltage High", Count 2 gives "Engine SPN FMI 3 Active: Voltage High (2)".
            FaultDetails = value == null ? null : string.Format("{0} {1} FMI {2} {3}: {4} ({5})", value.ModuleName, value.IdType, value.Fmi, value.State, value.FmiDescription, value.Count);
        }
    }

    public string FaultDetails
    {
        get
        {
            return faultDetails;
        }
        private set { faultDetails = value; }
    }

    public string FaultDescription
    {
        get
        {
            return faultDescription;
        }

        private set { faultDescription = value; }
    }
    #endregion

    /// <summary>
    /// Builds a new list on each read, carrying only each component's name; it yields null while
    /// RepairConnectComponents is null.
    /// </summary>
    public List<Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component> CurrentComponentCollection =>
        components?.Select(c => new Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component { Name = c.Component }).ToList();

    public Protocol GetSelectedFaultProtocol()
    {
        // Requires a selected fault; with none, the member access throws NullReferenceException.
        return faultModel.Module.Protocol;
    }

    public int GetSelectedFaultSourceAddress()
    {
        // The reporting ECU source address is stored as text; int.Parse throws FormatException if
        // it is not a plain integer.
        return int.Parse(faultModel.FaultCode.ReportingEcuSourceAddress.Value);
    }

    /// <summary>
    /// Returns a new FaultFormat for the given protocol on every call.
    /// </summary>
    public FaultFormat CreateFormat(IXvdsVehicleProtocol protocol) => new FaultFormat(protocol);

    public void SetSelectedRepairConnectComponent(ComponentModel component)
    {
        // Without a registered RepairConnect service the component is not stored anywhere, yet the
        // change event below still fires.
        if (repairConnectService != null)
        {
            repairConnectService.Component = component;
        }

        repairConnectSelectedComponentChanged?.Invoke(this, EventArgs.Empty);
    }
}
