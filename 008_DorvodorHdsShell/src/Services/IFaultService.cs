using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Dorvodor.Hds.Common.Models;
using FaultModel = Dorvodor.Hds.Shell.Models.FaultModel;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	/// <summary>
	/// Holds the selected fault and its RepairConnect components.
	/// </summary>
	public interface IFaultService
	{
		/// <summary>
		/// Raised when the component list is replaced.
		/// </summary>
		event EventHandler RepairConnectComponentsChanged;

		event EventHandler RepairConnectSelectedComponentChanged;

		List<ComponentModel> RepairConnectComponents { get; set; }

		/// <summary>
		/// Nullable: no system when no fault is selected or it has no RepairConnect mapping.
		/// </summary>
		SystemTypes? SelectedFaultRepairConnectSystem { get; }

		FaultModel SelectedFaultModel { get; set; }

		List<Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component> CurrentComponentCollection { get; }

		string FaultDetails { get; }

		string FaultDescription { get; }

		/// <summary>
		/// Protocol and source address of the selected fault, together naming the module that
		/// reported it.
		/// </summary>
		Protocol GetSelectedFaultProtocol();

		int GetSelectedFaultSourceAddress();

		void SetSelectedRepairConnectComponent(ComponentModel component);

		/// <summary>
		/// How the protocol's faults are written as codes.
		/// </summary>
		FaultFormat CreateFormat(IXvdsVehicleProtocol protocol);
	}

	/// <summary>
	/// Writes a fault as its protocol names it: J1708 PID/SID and FMI, otherwise SPN and FMI; the repair
	/// lookup's code where it has one.
	/// </summary>
	public class FaultFormat
	{
		private readonly bool j1708;

		public FaultFormat(IXvdsVehicleProtocol protocol)
		{
			j1708 = protocol?.Name == Dorvodor.Xvds.Constants.Protocols.J1708;
		}

		public string Build(IXvdsFaultCode fault, Models.RepairConnectDiagnosticTroubleCode lookupItem)
		{
			if (!string.IsNullOrEmpty(lookupItem?.Code))
				return lookupItem.Code;
			return j1708
				? $"{(fault.IsPid ? "PID" : "SID")} {fault.Id.Value} FMI {fault.Fmi.Value}"
				: $"SPN {fault.Spn.Value} FMI {fault.Fmi.Value}";
		}
	}
}
