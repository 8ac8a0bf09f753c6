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
	}
}
