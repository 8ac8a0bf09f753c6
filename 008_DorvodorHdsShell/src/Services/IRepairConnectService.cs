/*
 * Looks up repair information for a vehicle, picked either by VIN decode or by a year, make,
 * model, engine, brakes and transmission cascade. From there, faults and components yield content
 * strings, wiring diagrams and images. The current component, fault, vehicle and system types are
 * shared through settable properties.
 */
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;
using Renrizo.Sdk.DataServices.RepairConnect.Helpers;
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IRepairConnectService
	{
		ComponentModel Component { get; set; }

		bool Connected { get; }

		RepairConnectFault RepairConnectFault { get; set; }

		IdentifiedM1Vehicle IdentifiedM1VehicleDetails { get; set; }

		List<SystemTypes> TruckDiagnosticsSystemTypes { get; set; }

		VehicleConfiguration[] DecodeVin(string vin);

		IList<QualifierModel> GetYears();

		/// <summary>
		/// Each cascade step takes the id of a QualifierModel chosen in the step before, so the
		/// calls run in order: GetYears, then GetMakes, then GetModels, and so on to
		/// GetTransmissions.
		/// </summary>
		IList<QualifierModel> GetMakes(string yearM1VehicleId);

		IList<QualifierModel> GetModels(string makeM1VehicleId);

		IList<QualifierModel> GetEngines(string modelM1VehicleId);

		IList<QualifierModel> GetBrakes(string engineM1VehicleId);

		IList<QualifierModel> GetTransmissions(string brakesM1VehicleId);

		string ApplyCss(string bodyHtml);

		void Clear();

		IList<DtcSelectorModel> GetDtcSelectorProtocols(string m1VehicleId);

		IList<DtcSelectorModel> GetDtcSelectorProtocolDetails(Uri navigationUri);

		IList<ComponentModel> GetComponents(RepairConnectFault fault);

		/// <summary>
		/// noContent is an out flag returned alongside the description, so callers can tell an
		/// empty result apart from a returned one.
		/// </summary>
		String GetDescription(RepairConnectFault fault, out bool noContent);

		string GetTestingStepsForFault(RepairConnectFault fault);

		string GetTestingStepsForComponent(string component);

		string GetSpecifications(string component);

		string GetRemoveAndInstall(string component);

		string GetLocator(string component);

		string GetConnector(string component);

		string GetSubcircuitWiringDiagrams(string component);

		string GetSystemWiringDiagrams(SystemTypes systemType);

		/// <summary>
		/// Returns raw bytes; the out imageType tells the caller how to read them.
		/// </summary>
		byte[] GetImage(ImageEntry imageEntry, out ImageType imageType);

		string GetContentReference(Uri uri);

		/// <summary>
		/// Selects the fault when repair information describes it; true if it does.
		/// </summary>
		bool TryGetFault(string vin, RepairConnectFault fault);

		List<SystemTypes> GetSystemIDs();

		/// <summary>
		/// The system of the selected fault's primary component, or null if repair information names none.
		/// </summary>
		SystemTypes? GetSystemId(string vin, string name, string description);

		/// <summary>
		/// The repair-information trouble code of a fault by its name and description, with its system; null while
		/// not signed in or when the fault has none.
		/// </summary>
		Models.RepairConnectDiagnosticTroubleCode GetLookupItemForFault(Dorvodor.Xvds.IXvdsVehicleProtocol protocol, string name, string description);
	}
}
